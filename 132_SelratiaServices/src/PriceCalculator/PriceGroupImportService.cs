/*
 * Imports price groups from semicolon-separated text, one entry per line in the form
 * name;price;colorant set name. ImportAsync reads the whole input into a string, PriceGroupsAsync
 * copies that string into a memory stream, and ReadFile parses it line by line. Each created price
 * group is paired with the Oid of its colorant set. Invalid lines are skipped and reported as
 * error entries with their line number, so the result carries both the accepted groups and the
 * problems found.
 */
namespace Selratia.Services.PriceCalculator;

using System.Globalization;
using System.Linq;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Localization.Abstractions;

public class PriceGroupImportService : IPriceGroupImportService
{
	private readonly IColibriLoggerSingleton logger;
	private readonly IPriceGroupFactory priceGroupFactory;

	public PriceGroupImportService(IColibriLoggerSingleton logger, IPriceGroupFactory priceGroupFactory)
	{
		this.logger = logger;
		this.priceGroupFactory = priceGroupFactory;
	}

	private ImportResult<Tuple<Guid, PriceGroup>> ReadFile(Stream stream, IList<ColorantSet> colorantSets)
	{
		IList<Tuple<Guid, PriceGroup>> priceGroups = new List<Tuple<Guid, PriceGroup>>();
		IList<ImportInformation> importInformation = new List<ImportInformation>();

		using (StreamReader reader = new StreamReader(stream))
		{
			string? line = reader.ReadLine();
			// Line numbers start at 1 and count every line, including skipped ones, so the
			// reported numbers match the file.
			int count = 1;
			logger.Info("Starting import of Products");
			while (line != null)
			{
				bool cancel = false;
				// Runs exactly once; it lets break leave the checks for the current line so
				// parsing continues with the next line.
				for (int i = 0; i < 1; i++)
				{
					string[] lineContent = line.Split(';');
					// Fields after the third are ignored; a blank line splits into one field and
					// is reported as a format error.
					cancel |= ValidateCondition(lineContent.Length >= 3, LiteralsResx.TheContentDoesntFitTheRequiredFormat, count, importInformation);
					if (cancel) { break; }

					string? priceGroupName = lineContent[0]?.Trim();
					cancel |= ValidateCondition(!string.IsNullOrEmpty(priceGroupName), LiteralsResx.CantReadTheField + ": " + LiteralsResx.PriceGroup, count, importInformation);
					if (cancel) { break; }

					// Example: 12,50 and 12.50 both give 12.50, because commas become dots before
					// parsing.
					decimal? price = TryToGetNumber(lineContent[1]?.Trim());
					cancel |= ValidateCondition(price != null, LiteralsResx.CantReadTheField + ": " + LiteralsResx.PRICE, count, importInformation);
					if (cancel) { break; }

					string? colorantSetName = lineContent[2]?.Trim();
					cancel |= ValidateCondition(colorantSetName != null, LiteralsResx.TheProductHasNoColorantSet, count, importInformation);
					if (cancel) { break; }

					// Colorant set names are compared case-insensitively and the first match is
					// used; Guid.Empty stands for no match.
					Guid colorantSetOid = colorantSets.FirstOrDefault(i => i.Name.ToUpperInvariant() == colorantSetName?.ToUpperInvariant())?.Oid ?? Guid.Empty;
					cancel |= ValidateCondition(colorantSetOid != Guid.Empty, LiteralsResx.TheProductHasNoColorantSet, count, importInformation);
					if (cancel) { break; }

					// Reached only when every check has passed, so price is known to be non-null
					// here.
					PriceGroup priceGroup = this.priceGroupFactory.Create(priceGroupName, price!.Value);
					priceGroups.Add(new Tuple<Guid, PriceGroup>(colorantSetOid, priceGroup));
				}

				line = reader.ReadLine();
				count++;
			}
		}

		logger.Info("Finished import of Products");
		return new ImportResult<Tuple<Guid, PriceGroup>>(priceGroups, importInformation);
	}

	/// <summary>
	/// Commas become dots before parsing with the invariant culture, so a value with a thousands
	/// separator such as 1.234,50 turns into 1.234.50, fails to parse and gives null.
	/// </summary>
	private static decimal? TryToGetNumber(string? s)
	{
		if (decimal.TryParse(
				s?.Replace(',', '.'),
				NumberStyles.Float,
				CultureInfo.InvariantCulture,
				out decimal result))
		{
			return result;
		}

		return null;
	}

	/// <summary>
	/// When the condition fails, adds one error entry for the line and returns true, which tells
	/// the caller to stop processing that line.
	/// </summary>
	private static bool ValidateCondition(bool condition, string message, int lineNumber, ICollection<ImportInformation> importInformation)
	{
		if (!condition)
		{
			importInformation.Add(new ImportInformation(message, lineNumber, Selratia.Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastError));
		}

		return !condition;
	}

	public async Task<ImportResult<Tuple<Guid, PriceGroup>>> ImportAsync(Stream fileStream, IList<ColorantSet> colorantSets)
	{
		string fileAsString;
		// Disposing the reader also disposes fileStream, so the caller cannot use the stream after
		// the import.
		using (StreamReader streamReader = new StreamReader(fileStream))
		{
			// Rewinds to the start, which needs a seekable stream; any content the caller has
			// already consumed is read again.
			fileStream.Position = 0;
			fileAsString = await streamReader.ReadToEndAsync().ConfigureAwait(false);
		}

		return await this.PriceGroupsAsync(fileAsString, colorantSets).ConfigureAwait(false);
	}

	private async Task<ImportResult<Tuple<Guid, PriceGroup>>> PriceGroupsAsync(string file, IList<ColorantSet> colorantSets)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (StreamWriter streamWriter = new StreamWriter(stream))
			{
				await streamWriter.WriteAsync(file).ConfigureAwait(false);
				// Flushing moves the written text into the memory stream, and the rewind that
				// follows lets ReadFile start at the first byte.
				await streamWriter.FlushAsync().ConfigureAwait(false);
				stream.Position = 0;
				return this.ReadFile(stream, colorantSets);
			}
		}
	}
}
