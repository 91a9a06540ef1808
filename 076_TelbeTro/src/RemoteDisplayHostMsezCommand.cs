/*
 * Builds a remote display command from the other display parameter type: the parameter type
 * followed by the parameters' text.
 */
using TelbeTro.Tuples;

namespace TelbeTro
{
    internal class RemoteDisplayHostMsezCommand : HostBaseCommand
    {
        public RemoteDisplayHostMsezCommand(M3ApMsezRemoteDisplayParameters display)
        {
            Display = display;
        }

        public override M3ApParameterType ParamType => M3ApParameterType.RemoteDisplay;

        public M3ApMsezRemoteDisplayParameters Display { get; }

        protected override string GetString() => ParamType + Display.ToString();
    }
}
