/*
 * Pairs a string body with message properties passed to the AbstractCalcNodeServerMessageContent
 * base, and exposes the body read-only through Content once constructed.
 */
using System.Collections.Generic;
using Selratia.Services.Legacy.CalcCommons;

namespace Selratia.Services.Legacy.CalcNetMq
{
    class NetMqCalcNodeServerMessageContent : AbstractCalcNodeServerMessageContent
    {
        public NetMqCalcNodeServerMessageContent(IDictionary<string, object> properties
                                                 , string content) : base(properties)
        {
            Content = content;
        }

        public string Content { get; }
    }
}
