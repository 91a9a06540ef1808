/*
 * Builds standardization commands. The private constructor limits them to two instances: level 0
 * for bottom of scale and 1 for top. Each level is encoded as a nibble after the parameter type.
 */
using TelbeTro.Services;

namespace TelbeTro
{
    internal class StandardizationHostCommand : HostBaseCommand
    {
        private StandardizationHostCommand(byte level)
        {
            Level = level;
        }

        public static readonly StandardizationHostCommand BottomOfScale = new StandardizationHostCommand(0);
        public static readonly StandardizationHostCommand TopOfScale = new StandardizationHostCommand(1);
        public byte Level { get; }

        public override M3ApParameterType ParamType => M3ApParameterType.Standardization;

        protected override string GetString() => ParamType + M3ApCommandParser.FromNibbleItem(Level);
    }
}
