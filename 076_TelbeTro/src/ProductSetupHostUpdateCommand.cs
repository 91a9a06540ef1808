/*
 * Builds a product setup update. It uses the same prefix as the query command but with the update
 * type id, then appends the setup's own text after the setup number.
 */
using TelbeTro.Services;
using TelbeTro.Tuples;
using System.Globalization;

namespace TelbeTro
{
    internal class ProductSetupHostUpdateCommand : HostBaseCommand
    {
        public ProductSetupHostUpdateCommand(int setupNumber, M3ApProductSetup productSetup)
        {
            SetupNumber = setupNumber;
            ProductSetup = productSetup;
        }

        public override M3ApParameterType ParamType => M3ApParameterType.ProductSetup;

        public M3ApProductSetupCommandType Type => M3ApProductSetupCommandType.Update;

        public int SetupNumber { get; }

        public M3ApProductSetup ProductSetup { get; }

        /// <summary>
        /// Formatting the type id with the invariant culture keeps the wire text independent of the
        /// machine's culture settings.
        /// </summary>
        protected override string GetString() =>
         $"{ParamType}{Type.TypeId.ToString(CultureInfo.InvariantCulture)}{M3ApCommandParser.FromInteger(SetupNumber)}{ProductSetup}";
    }
}
