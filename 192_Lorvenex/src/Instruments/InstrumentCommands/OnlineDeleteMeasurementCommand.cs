/*
 * Sends a serialized TSpectroGuideSample to the instrument and returns the reply bytes unparsed.
 * Run rejects a null sample before serializing it.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System.Collections.Generic;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class OnlineDeleteMeasurementCommand : InstrumentBinaryCommand<byte[]>
    {
        public OnlineDeleteMeasurementCommand(Instrument instrument)
            : base(instrument, 408, "OnlineDeleteMeasurment")
        { }

        [ParameterProvider(typeof(RunParameter))]
        public byte[] Run(TSpectroGuideSample parameter)
        {
            Guard.ThrowArgumentNullException(parameter);
            var paramData = StructuresOperations.ToBinary(parameter);
            return DoRunWithReturn(paramData);
        }

        protected override byte[] GetResult(byte[] result)
        {
            return result;
        }

        #region RunParameter-class
        /// <summary>
        /// Inherits from SetStandardCommand.RunParameter but overrides GetParameter without calling
        /// the base version. It yields one freshly created TSpectroGuideSample holding the values
        /// that Create gives.
        /// </summary>
        private class RunParameter : SetStandardCommand.RunParameter
        {
            public override IEnumerable<object> GetParameter()
            {
                var param = TSpectroGuideSample.Create();
                yield return param;
            }
        }
        #endregion
    }
}
