/*
 * Builds a remote display command for one parameter set: the parameter type followed by the
 * display parameters' own text.
 */
using TelbeTro.Tuples;

namespace TelbeTro
{
    internal class RemoteDisplayHostCfezCommand : HostBaseCommand
    {
        public RemoteDisplayHostCfezCommand(
            M3ApCfezRemoteDisplayParameters display
        )
        {
            Display = display;
        }

        public override M3ApParameterType ParamType => M3ApParameterType.RemoteDisplay;

        public M3ApCfezRemoteDisplayParameters Display { get; }

        protected override string GetString() =>
            ParamType
            + Display.ToString();
    }
}
