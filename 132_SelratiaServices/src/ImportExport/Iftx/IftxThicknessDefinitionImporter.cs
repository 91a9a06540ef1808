/*
 * Turns a deserialized IFTX ink formulation into a list of thickness definitions built by the
 * injected factory. Import walks each thickness object and skips, with a debug log, any null entry
 * or missing header. From each remaining object it reads the name, info, date, time and print
 * process. An object without calibrations yields one definition from its own thickness. An object
 * with calibrations yields one definition per usable calibration instead. Thickness text goes
 * through TryGetThicknessFromString, so unparsable values reach the factory as null.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.ImportExport.InkFormulation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using System.Collections.Generic;

namespace Selratia.Services.ImportExport.Iftx
{
	public class IftxThicknessDefinitionImporter : IIftxThicknessDefinitionImporter
	{
		private readonly IColibriLoggerSingleton logger;
		private readonly IThicknessDefinitionFactory thicknessDefinitionFactory;
		private readonly IIfDateTimeParser ifDateTimeParser;

		public IftxThicknessDefinitionImporter(IColibriLoggerSingleton logger, IThicknessDefinitionFactory thicknessDefinitionFactory,
			IIfDateTimeParser ifDateTimeParser)
		{
			this.logger = logger;
			this.thicknessDefinitionFactory = thicknessDefinitionFactory;
			this.ifDateTimeParser = ifDateTimeParser;
		}

		/// <summary>
		/// Returns an empty list, not null, when the formulation holds no thickness array; a null
		/// formulation is rejected first by Check.ArgumentNullCheck.
		/// </summary>
		public List<ThicknessDefinition> Import(Domain.ImportExport.Iftx.InkFormulation inkFormulationThicknessObjects)
		{
			Check.ArgumentNullCheck(inkFormulationThicknessObjects, nameof(inkFormulationThicknessObjects), nameof(Import));

			var importedThicknesses = new List<ThicknessDefinition>();
			if (inkFormulationThicknessObjects.ThicknessObject == null)
			{
				logger.Debug("No thickness objects inside file.");
				return importedThicknesses;
			}

			foreach (var thicknessObject in inkFormulationThicknessObjects.ThicknessObject)
			{
				if (thicknessObject == null)
				{
					logger.Debug("ThicknessObject is null.");
					continue;
				}

				var header = thicknessObject.Header;
				if (header == null)
				{
					logger.Debug("Header is null.");
					continue;
				}
				var thicknessName = header.Name;
				var info = header.Info;
				var dateTime = ifDateTimeParser.TryParseDateTime(header.Date, header.Time);

				// The print process code maps through FromInkFormulationCodeOrDefault, so an
				// unknown code yields the default process type rather than skipping the object.
				var printProcess = Domain.ImportExport.InkFormulation.InkFormulationPrintProcessType.FromInkFormulationCodeOrDefault(thicknessObject.PrintProcess)
					.Process;

				var thickness = TryGetThicknessFromString(thicknessObject.Thickness);

				// A null calibration array and an empty one are treated alike: the object then
				// stands for a single definition built from its own values.
				if (thicknessObject.ThicknessCalibrations == null || thicknessObject.ThicknessCalibrations.Length == 0)
				{
					// As the logged message says, a non-blank unit marks a non-relative thickness,
					// and the object is skipped without adding any definition.
					if (!string.IsNullOrWhiteSpace(thicknessObject.Unit))
					{
						logger.Debug("Only relative thickness definitions are supported.");
						continue;
					}

					var thicknessDefinition = thicknessDefinitionFactory.CreateFromInkFormulation(thicknessName, info, dateTime, printProcess, thickness);
					importedThicknesses.Add(thicknessDefinition);
				}
				else
				{
					// In this branch the parent's own name, info and thickness are not used: each
					// calibration supplies its name, date and ratio, while the parent supplies
					// only the print process.
					foreach (var thicknessCalibration in thicknessObject.ThicknessCalibrations)
					{
						if (thicknessCalibration == null)
						{
							logger.Debug("ThicknessCalibration is null.");
							continue;
						}

						var calibrationHeader = thicknessCalibration.Header;
						if (calibrationHeader == null)
						{
							logger.Debug("Missing header of calibration.");
							continue;
						}

						var calibrationName = thicknessCalibration.ThicknessObject;
						var calibrationDateTime = ifDateTimeParser.TryParseDateTime(calibrationHeader.Date, calibrationHeader.Time);
						var calibrationThickness = TryGetThicknessFromString(thicknessCalibration.Ratio);

						// The calibration's ThicknessObject text serves as both the name and the
						// info of the new definition.
						var calibrationThicknessDefinition = thicknessDefinitionFactory.CreateFromInkFormulation(calibrationName, calibrationName, calibrationDateTime,
							printProcess, calibrationThickness);
						importedThicknesses.Add(calibrationThicknessDefinition);
					}
				}
			}
			return importedThicknesses;
		}

		/// <summary>
		/// returns null if it thicknessString is no valid double
		/// </summary>
		private static double? TryGetThicknessFromString(string? thicknessString)
		{
			// A null string is replaced before parsing, so null input and unparsable input both
			// end at the null return; parsing goes through the TryParseInvariant extension.
			if (!(thicknessString ?? "").TryParseInvariant(out double thickness))
			{
				return null;
			}

			return thickness;
		}
	}
}
