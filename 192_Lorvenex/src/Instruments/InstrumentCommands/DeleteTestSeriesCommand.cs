/*
 * Deletes a test series on the instrument. Run builds a TSpectroGuideDeleteTestSeriesParams from
 * the guid and a delete-all flag, converts it to bytes and sends them through DoRunWithReturn.
 * GetResult returns the reply's first byte.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System;
using System.Collections.Generic;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class DeleteTestSeriesCommand : InstrumentBinaryCommand<byte>
    {
        public DeleteTestSeriesCommand(Instrument instrument)
            : base(instrument, 518, "DeleteTestSeries")
        { }

        [ParameterProvider(typeof(RunParameter))]
        public byte Run(Guid guid, bool deleteAll)
        {
            var param = TSpectroGuideDeleteTestSeriesParams.Create();
            param.Guid = guid;
            // true becomes 1 and false becomes 0; the cast to ushort fits the Flag field.
            param.Flag = (ushort)(deleteAll ? 1 : 0);
            var paramData = StructuresOperations.ToBinary(param);
            return DoRunWithReturn(paramData);
        }

        protected override byte GetResult(byte[] result)
        {
            // Reads index 0 only, so an empty reply throws IndexOutOfRangeException.
            return result[0];
        }

        #region RunParameter-class
        private class RunParameter : IInvokeParameterProvider
        {
            public Guid Guid { get; set; }

            public bool DeleteAll { get; set; }

            public IEnumerable<object> GetParameter()
            {
                // The two values come out in Run's parameter order: Guid, then DeleteAll.
                yield return Guid;
                yield return DeleteAll;
            }
        }
        #endregion
    }
}
