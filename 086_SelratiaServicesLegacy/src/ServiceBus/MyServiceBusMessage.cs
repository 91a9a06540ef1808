/*
 * Wraps a received queue message body and its properties as an IMessage. The completion and
 * abandonment actions supplied by the receiver are invoked when Complete or Abandon is called.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.ServiceBus;

internal class MyServiceBusMessage : IMessage
{
    /// <summary>
    /// The properties and body are passed into a ServiceBusCalcNodeServerMessageContent; no further
    /// checks run.
    /// </summary>
    internal MyServiceBusMessage(IDictionary<string, object> properties, string messageBody, string messageId, Action complete, Action abandon)
    {
        this.complete = complete;
        this.abandon = abandon;

        Content = new ServiceBusCalcNodeServerMessageContent(properties, messageBody);

        MessageId = messageId;
    }

    #region IMessage Members

    public string MessageId { get; }

    public ICalcNodeServerMessageContent Content { get; }

    /// <summary>
    /// Calls the supplied action, so the receiver that created the message decides what abandoning
    /// does.
    /// </summary>
    public void Abandon()
    {
        abandon.Invoke();
    }

    public void Complete()
    {
        complete.Invoke();
    }
    #endregion

    private readonly Action complete;
    private readonly Action abandon;
}
