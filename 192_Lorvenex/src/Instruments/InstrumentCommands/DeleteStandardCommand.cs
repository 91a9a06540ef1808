/*
 * Deletes a standard on the instrument. Run copies the guid and a delete-all flag into a
 * TSpectroGuideDeleteStandardParams structure, serializes it and passes the bytes to
 * DoRunWithReturn. GetResult keeps only the first byte of the reply.
 */
using System;
using System.Collections.Generic;
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class DeleteStandardCommand : InstrumentBinaryCommand<byte>
    {
        public DeleteStandardCommand(Instrument instrument)
            : base(instrument, 512, "DeleteStandard")
        { }

        [ParameterProvider(typeof(RunParameter))]
        public byte Run(Guid guid, bool deleteAll)
        {
            var param = TSpectroGuideDeleteStandardParams.Create();
            param.Guid = guid;
            // deleteAll maps to 1 when true and 0 when false, stored as a ushort.
            param.Flag = (ushort)(deleteAll ? 1 : 0);
            var paramData = StructuresOperations.ToBinary(param);
            return DoRunWithReturn(paramData);
        }

        protected override byte GetResult(byte[] result)
        {
            // A reply with no bytes throws IndexOutOfRangeException here, and any bytes after
            // index 0 are ignored.
            return result[0];
        }

        #region RunParameter-class
        private class RunParameter : IInvokeParameterProvider
        {
            public Guid Guid { get; set; }

            public bool DeleteAll { get; set; }

            public IEnumerable<object> GetParameter()
            {
                // The yield order, Guid first and DeleteAll second, must match Run(guid,
                // deleteAll).
                yield return Guid;
                yield return DeleteAll;
            }
        }
        #endregion
    }
}
