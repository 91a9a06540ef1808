/*
 * Holds a received message body string next to the property dictionary, which goes to the base
 * content class.
 */
using System.Collections.Generic;
using Selratia.Services.Legacy.CalcCommons;

namespace Selratia.Services.Legacy.ServiceBus
{
    internal class ServiceBusCalcNodeServerMessageContent : AbstractCalcNodeServerMessageContent
    {
        public string MessageBody { get; }

        public ServiceBusCalcNodeServerMessageContent(IDictionary<string, object> properties, string messageBody) : base(properties)
        {
            MessageBody = messageBody;
        }
    }
}
