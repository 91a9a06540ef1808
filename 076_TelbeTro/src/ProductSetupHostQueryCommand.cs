/*
 * Builds a product setup query: the parameter type, then the query type id formatted with the
 * invariant culture, then the setup number from FromInteger, with no separators.
 */
using TelbeTro.Services;
using System.Globalization;

namespace TelbeTro
{
    internal class ProductSetupHostQueryCommand : HostBaseCommand
    {
        public ProductSetupHostQueryCommand(int setupNumber)
        {
            SetupNumber = setupNumber;
        }

        public override M3ApParameterType ParamType => M3ApParameterType.ProductSetup;

        public M3ApProductSetupCommandType Type => M3ApProductSetupCommandType.Query;

        public int SetupNumber { get; }

        protected override string GetString() =>
            ParamType + Type.TypeId.ToString(CultureInfo.InvariantCulture) + M3ApCommandParser.FromInteger(SetupNumber);
    }
}
