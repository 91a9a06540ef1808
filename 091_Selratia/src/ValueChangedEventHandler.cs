/*
 * Declares a global delegate taking a sender and a ValueChangedEvent.
 */
using Selratia.Domain.Notification;

public delegate void ValueChangedEventHandler(object sender, ValueChangedEvent ev);
