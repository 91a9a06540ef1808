/*
 * Produces a complete version 4.01 SDF file on the given writer: a two-line header with today's
 * date, then the ##1 formula, ##6 collections and ##7 settings tables in that order, and a closing
 * EOF line. Hash1 returns only once the recipe buffer is drained and complete, or the token is
 * cancelled, so the later tables come after every formula line. The writer is flushed but not
 * closed, so the caller keeps ownership of it.
 */
using System;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;
using System.Threading;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.WritersV401;

public static class SdfWriterV401
{
    public static async Task<Tuple<int, int>> WriteSdfFile(SelratiaDataCache selratiaDataCache, StreamWriter prismaProStreamWriter, Stream rejectedRecipesStream,
        UnitSpecificationName unitSpecificationName, UnitSpecificationType unitSpecificationType, double ratio, IProgress<ProgressInformation> progress, CancellationToken cT)
    {
        //Redefine culture decimal separator as, any other culture will result in a corrupt SDF file
        var hackedCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
        // This dot-separator culture is used only for the header date; each section writer formats
        // its own values.
        hackedCulture.NumberFormat.NumberDecimalSeparator = ".";
        hackedCulture.NumberFormat.CurrencyDecimalSeparator = ".";
        hackedCulture.NumberFormat.PercentDecimalSeparator = ".";

        var headerSb = new StringBuilder();
        headerSb.AppendLine("*** SDF file ***");
        headerSb.AppendFormat(hackedCulture, "Version:4.01,{0:yyyy-MM-dd}", DateTime.Now).AppendLine();

        await prismaProStreamWriter.WriteAsync(headerSb.ToString()).ConfigureAwait(false);

        // The PrismaPro cache lives for the whole write and is disposed when the method returns or
        // throws.
        using (var prismaProDataCache = new PrismaProDataCache())
        {
            //Write Hash1 - Formulas...
            var (recipeCounter, rejectedCounter) = await Hash1RecipeWriter.Write(prismaProStreamWriter, selratiaDataCache, prismaProDataCache,
                    ratio, unitSpecificationName, progress, cT, 5);

            //Write Hash6 - Collections...
            await Hash6CollectionsWriter.WriteAsync(prismaProStreamWriter, selratiaDataCache).ConfigureAwait(false);

            //Write Hash7 - Settings...
            await Hash7SettingsWriter.WriteAsync(prismaProStreamWriter, unitSpecificationName, unitSpecificationType,  ratio).ConfigureAwait(false);

            await prismaProStreamWriter.WriteLineAsync("## - EOF").ConfigureAwait(false);

            await prismaProStreamWriter.FlushAsync().ConfigureAwait(false);


            // Returns the counts from the formula table: the number of lines written and
            // rejectedCounter.
            return Tuple.Create(recipeCounter, rejectedCounter);
        }
    }
}
