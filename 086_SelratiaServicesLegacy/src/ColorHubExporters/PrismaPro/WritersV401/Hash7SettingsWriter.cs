/*
 * Writes the ##7 settings table of an SDF file: fixed formula type and set, today's date, the
 * formula quantity unit name, type and ratio, an empty comment, zero surcharge and VAT, and a
 * colourant price unit block, ending with an empty hash line. All lines are assembled in a
 * StringBuilder and written in a single call, so nothing reaches the writer if formatting throws.
 */
using System;
using System.Globalization;
using System.Text;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Framework.Enum;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using Selratia.Services.Legacy.ColorHubExporters.PrismaPro;
using Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.WritersV401;

public static class Hash7SettingsWriter
{
    public static async Task WriteAsync(StreamWriter prismaProStreamWriter, UnitSpecificationName unitSpecificationName,
        UnitSpecificationType unitSpecificationType, double ratio)
    {
        // Uses local time; only the date part is written, as yyyy-MM-dd.
        var today = DateTime.Now;

        var unitSpecificationNameString = unitSpecificationName.GetStringValue();
        var unitSpecificationTypeString = unitSpecificationType.GetStringValue();
        // The ratio is formatted with the invariant culture, so it always gets a dot
        // separator. For example, 0.5 prints as "0.5".
        var unitSpecificationRatioString = ratio.ToString("##0.########", CultureInfo.InvariantCulture);

        // The price unit block reuses the name, type and ratio of the quantity unit block, so both
        // blocks always print identical values.
        var currencyUnitSpecificationNameString = unitSpecificationName.GetStringValue();
        var currencyUnitSpecificationTypeString = unitSpecificationType.GetStringValue();
        var currencyUnitSpecificationRatioString = ratio.ToString("##0.########", CultureInfo.InvariantCulture);

        //Redefine culture decimal separator as, any other culture will result in a corrupt SDF file
        var hackedCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
        // The clone leaves the thread's culture unchanged. It only affects the numeric and date
        // placeholders below, because the unit and ratio strings are already formatted.
        hackedCulture.NumberFormat.NumberDecimalSeparator = ".";
        hackedCulture.NumberFormat.CurrencyDecimalSeparator = ".";
        hackedCulture.NumberFormat.PercentDecimalSeparator = ".";


        var sb = new StringBuilder();
        sb.AppendLine("##7 - Settings");
        // Formula type and set are fixed to STANDARD and COMPLETE whatever the arguments are.
        sb.AppendFormat(hackedCulture, "Formula Type:,{0}", FormulaType.STANDARD.GetStringValue()).AppendLine();
        sb.AppendFormat(hackedCulture, "Formula Set:,{0}", FormulaSet.COMPLETE.GetStringValue()).AppendLine();
        sb.AppendFormat(hackedCulture, "Creation Date:,{0:yyyy-MM-dd}", today).AppendLine();

        sb.AppendLine("Formula quantity unit specification:");
        sb.AppendFormat(hackedCulture, "Name:,{0}", unitSpecificationNameString).AppendLine();
        sb.AppendFormat(hackedCulture, "Type:,{0}", unitSpecificationTypeString).AppendLine();
        sb.AppendFormat(hackedCulture, "Ratio:,{0}", unitSpecificationRatioString).AppendLine();

        sb.AppendFormat(hackedCulture, "Comment:,{0}", PrismaProHelper.TrimValueToSize("", 30)).AppendLine();

        sb.AppendLine("Price calculation model:");

        // Both values are the literal 0, which "##0.##" renders as "0".
        sb.AppendFormat(hackedCulture, "Surcharge:,{0:##0.##}", 0).AppendLine();
        sb.AppendFormat(hackedCulture, "VAT Precentage:,{0:##0.##}", 0).AppendLine();

        sb.AppendLine("Colourant price unit specification: Price per");
        sb.AppendFormat(hackedCulture, "Name:,{0}", currencyUnitSpecificationNameString).AppendLine();
        sb.AppendFormat(hackedCulture, "Type:,{0}", currencyUnitSpecificationTypeString).AppendLine();
        sb.AppendFormat(hackedCulture, "Ratio:,{0}", currencyUnitSpecificationRatioString).AppendLine();
        sb.AppendLine("Hash:,");
        sb.AppendLine("##7 - END TABLE");

        await prismaProStreamWriter.WriteAsync(sb.ToString()).ConfigureAwait(false);
    }
}
