using Lorvenex.Data;
using Lorvenex.Data.Communication;

namespace Lorvenex.Instruments.InstrumentCommands
{
    /// <summary>
    /// This command is used to reset some parameters in the instrument.
    /// </summary>
    /// <remarks>
    /// This command can be used to reset some parameters in the instrument
    /// to their default values or to the last stored values.
    /// </remarks>
    internal class ResetCommand : InstrumentXmlCommand<bool, DataValueCollection>
    {
        /// <summary>
        /// The numeric argument is the device command identifier; the name is used to identify the
        /// command.
        /// </summary>
        public ResetCommand(Instrument instrument)
            : base(instrument, 89, "Reset") { }

        /// <summary>
        /// Reset the device.
        /// </summary>
        /// <param name="factoryReset">If true, the device will be reset to its default values.</param>
        /// <param name="calibrationReset">If true, the device will be reset to the last stored calibration values.</param>
        public bool Run(bool factoryReset, bool calibrationReset)
        {
            // A false flag sends no parameter at all rather than a parameter set to false, so the
            // device receives only the resets actually requested.
            return DoRun(
                factoryReset ? new ParameterBool(INSTRUMENT_COMMAND_RESET_PARAMETER_FACTORYRESET, factoryReset) : null,
                calibrationReset ? new ParameterBool(INSTRUMENT_COMMAND_RESET_PARAMETER_CALIBRATIONRESET, calibrationReset) : null
            );
        }

        protected override bool HandleResultReturn(DataValueCollection items)
        {
            // Throws when the device reports a result other than OK; reaching the next line means
            // the reset was accepted.
            ThrowResultNOK(items.GetItem<DataValueString>("Result"));
            return true;
        }
    }
}
