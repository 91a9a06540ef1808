using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    /// <summary>
    /// Set Online Status.
    /// </summary>
    internal class SetOnlineStatusCommand : InstrumentBinaryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetOnlineStatusCommand"/> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        internal SetOnlineStatusCommand(Instrument instrument)
            : base(instrument, 405, "SetOnlineStatus")
        {
        }

        /// <summary>
        /// Runs the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public byte[] Run(TSpectroGuideSetStatusParameter parameter)
        {
            // The parameter is checked before serialization so a missing structure fails here
            // instead of inside the binary conversion.
            Guard.ThrowArgumentNullException(parameter);

            // The structure is sent as its raw binary layout, so its field order and sizes must
            // match what the device expects.
            byte[] data = StructuresOperations.ToBinary(parameter);

            return DoRun(data);
        }
    }
}
