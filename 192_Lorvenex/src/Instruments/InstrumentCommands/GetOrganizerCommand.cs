/*
 * Fetches one organizer by guid. Run converts the guid to the device byte layout with
 * ToDeviceGuidBytes, and GetResult decodes the reply as UTF-8 text and loads it as an Organizer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetOrganizerCommand : InstrumentBinaryCommand<Organizer>
    {
        public GetOrganizerCommand(Instrument instrument)
            : base(instrument, 541, "GetOrganizer")
        { }

        [ParameterProvider(typeof(RunParameter))]
        public Organizer Run(Guid guid)
        {
            var paramData = StructuresOperations.ToDeviceGuidBytes(guid);
            return DoRunWithReturn(paramData);
        }

        protected override Organizer GetResult(byte[] result)
        {
            // This reply is text rather than a binary structure: its bytes are decoded as UTF-8
            // and the resulting string is parsed by XmlDocumentOperations.Load.
            return XmlDocumentOperations.Load<Organizer>(Encoding.UTF8.GetString(result));
        }

        #region RunParameter-class
        private class RunParameter : IInvokeParameterProvider
        {
            public Guid Guid { get; set; }

            public IEnumerable<object> GetParameter()
            {
                // Yields only the guid, matching Run's single parameter.
                yield return Guid;
            }
        }
        #endregion
    }
}
