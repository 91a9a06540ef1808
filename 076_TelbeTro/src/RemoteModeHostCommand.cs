/*
 * Builds remote mode commands whose text is the parameter type followed by the mode's text. Three
 * shared instances cover querying, deactivating and activating remote mode. The public constructor
 * also allows any other mode value.
 */
namespace TelbeTro
{
    internal class RemoteModeHostCommand : HostBaseCommand
    {
        public RemoteModeHostCommand(M3ApRemoteModeType mode)
        {
            Mode = mode;
        }

        public M3ApRemoteModeType Mode { get; }

        public static readonly RemoteModeHostCommand QueryCurrentMode =
            new RemoteModeHostCommand(M3ApRemoteModeType.QueryCurrentMode);

        public static readonly RemoteModeHostCommand RemoteModeInactive =
            new RemoteModeHostCommand(M3ApRemoteModeType.RemoteModeInactive);

        public static readonly RemoteModeHostCommand RemoteModeActive =
            new RemoteModeHostCommand(M3ApRemoteModeType.RemoteModeActive);

        public override M3ApParameterType ParamType => M3ApParameterType.RemoteMode;

        protected override string GetString() => ParamType + this.Mode.ToString();
    }
}
