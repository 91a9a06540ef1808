/*
 * Deletes an organizer on the instrument. Run packs the guid and a delete-all flag into a
 * TSpectroGuideDeleteOrganizerParams structure, serializes it with StructuresOperations.ToBinary
 * and hands the bytes to DoRunWithReturn. GetResult reduces the reply byte array to its first
 * byte.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System;
using System.Collections.Generic;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class DeleteOrganizerCommand : InstrumentBinaryCommand<byte>
    {
        public DeleteOrganizerCommand(Instrument instrument)
            : base(instrument, 542, "DeleteOrganizer")
        { }

        [ParameterProvider(typeof(RunParameter))]
        public byte Run(Guid guid, bool deleteAll)
        {
            var param = TSpectroGuideDeleteOrganizerParams.Create();
            param.Guid = guid;
            // The flag is 1 when deleteAll is true and 0 when it is false, cast to ushort to match
            // the structure field.
            param.Flag = (ushort)(deleteAll ? 1 : 0);
            var paramData = StructuresOperations.ToBinary(param);
            return DoRunWithReturn(paramData);
        }

        protected override byte GetResult(byte[] result)
        {
            // Only the first reply byte is kept, so an empty reply throws
            // IndexOutOfRangeException.
            return result[0];
        }

        #region RunParameter-class
        private class RunParameter : IInvokeParameterProvider
        {
            public Guid Guid { get; set; }

            public bool DeleteAll { get; set; }

            public IEnumerable<object> GetParameter()
            {
                // Yields Guid and then DeleteAll, in the same order as Run's guid and deleteAll
                // parameters.
                yield return Guid;
                yield return DeleteAll;
            }
        }
        #endregion
    }
}
