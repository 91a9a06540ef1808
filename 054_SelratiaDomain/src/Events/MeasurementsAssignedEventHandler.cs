/*
 * Senderless void handler receiving the measurements-assigned event arguments.
 */
namespace Selratia.Domain.Events;

public delegate void MeasurementsAssignedEventHandler(
    MeasurementsAssignedEventArgs measurementsAssignedEventArgs);
