using TelbeTro.Interfaces;

namespace TelbeTro
{
    /// <summary>
    /// Base class for messages to spectrometer.
    /// </summary>
    internal abstract class HostBaseCommand : IMsgParameter
    {
        /// <summary>
        /// Cached because ToString runs twice per message, once for the header count and once for
        /// the checksum.
        /// </summary>
        private string? str;

        public abstract M3ApParameterType ParamType { get; }

        public override string ToString() => str ??= GetString();

        /// <summary>
        /// Must return the complete parameter text starting with the parameter type, as it fixes
        /// the header count.
        /// </summary>
        protected abstract string GetString();
    }
}
