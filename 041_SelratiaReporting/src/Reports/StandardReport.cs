/*
 * Builds the report for one standard by filling Blocks and then handing layout to the base
 * CreateReport. It first adds one block for each visible building block that belongs to the whole
 * standard: attributes, custom properties, illuminant limits and the change log. It then adds one
 * block for each spectrum measurement, holding a subreport for every visible measurement-level
 * building block. All three constructors set ReportImpl to a StandardReportSettingsImpl, whose
 * section settings are passed to the subreports.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Reporting.Subreports;
using Selratia.Framework.Collections;
using Selratia.Services.Enumerations;

namespace Selratia.Reporting.Reports
{
	public class StandardReport : Report
	{
		#region Constructors

		public StandardReport(IStandard standard, StandardReportSettingsImpl standardReportSettingsImpl)
		{
			Standard = standard;
			StandardReportSettings = standardReportSettingsImpl;

			ReportImpl = StandardReportSettings;
		}

		public StandardReport(IStandard standard)
		{
			Standard = standard;
			// The standard must be a SampleImpl or the cast throws. The settings come from the
			// standard itself.
			StandardReportSettings = ((SampleImpl)standard).StandardReportSettingsImpl;

			ReportImpl = StandardReportSettings;
		}

		public StandardReport(IStandard standard, ReportSettingsImpl reportSettingsImpl)
		{
			Standard = standard;
			// Wraps general report settings so the standard-specific section settings can be
			// reached.
			StandardReportSettings = new StandardReportSettingsImpl(reportSettingsImpl);

			ReportImpl = StandardReportSettings;
		}

		#endregion // Constructors

		#region Properties

		private IStandard standard = null;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IStandard Standard
		{
			set { this.standard = value; }
			get { return this.standard; }
		}

		private StandardReportSettingsImpl standardReportSettings = null;
		private StandardReportSettingsImpl StandardReportSettings
		{
			set { this.standardReportSettings = value; }
			get { return this.standardReportSettings; }
		}

		#endregion // Properties

		#region CreateReport

		public override string ReportID
		{
			get
			{
				// Supplies the <ID> placeholder value; it needs a non-null standard.
				return standard.ID;
			}
		}
		public override string ReportName
		{
			get
			{
				return standard.Name;
			}
		}
		public override void CreateReport()
		{
			IEnumerator<ISpectrumMeas> spectrumMeasCollection;

			// Blocks follow the order of BuildingBlockList. Building blocks that are hidden, or
			// that do not belong to the whole standard, add nothing in this loop.
			foreach (IBuildingBlock block in ReportImpl.BuildingBlockList)
			{
				if (block.Visible)
				{
					if (block.BuildingBlockId == BuildingBlock.STANDARD_ATTRIBUTES.BuildingBlockId ||
						block.BuildingBlockId == BuildingBlock.STANDARD_CUSTOM_PROPERTIES.BuildingBlockId ||
						block.BuildingBlockId == BuildingBlock.ILLUMINANTS_LIMITS.BuildingBlockId ||
						block.BuildingBlockId == BuildingBlock.ChangeLog.BuildingBlockId)
					{

						var bl = new Block(ReportImpl);
						bl.MajorTitle = block.DisplayName;
						bl.Subreports.AddRange(
							CreateSubreports(block)
						);

						Blocks.Add(bl);
					}
				}
			}

			spectrumMeasCollection = standard.SpectrumMeasCollection.AllSpectrumMeasEnum;

			// Every measurement gets a block, even one whose subreport list ends up empty.
			while (spectrumMeasCollection.MoveNext())
			{
				var bl = new Block(ReportImpl);
				var spectrumConditions = spectrumMeasCollection.Current.SpectrumConditions.SpectrumConditionsRow;
				// For example, an instrument type of X with geometry 45/0 gives "X (45/0)". A null
				// instrument type gives " (45/0)".
				var title = (spectrumConditions.IsInstrumentTypeNull() ? "" : spectrumConditions.InstrumentType) + " (" + spectrumConditions.Geometry + ")";
				bl.MajorTitle = title;
				bl.Subreports.AddRange(
					CreateSubreports(spectrumMeasCollection.Current)
				);

				Blocks.Add(bl);
			}

			// Blocks must be complete before the base method lays them out.
			base.CreateReport();
		}

		private IEnumerable<Subreport> CreateSubreports(ISpectrumMeas spectrumMeas)
		{
			var list = new List<Subreport>();
			// Every visible building block is offered, but only the measurement-level ids match.
			// Standard-level ids contribute nothing here.
			foreach (IBuildingBlock block in ReportImpl.BuildingBlockList)
			{
				if (block.Visible)
				{
					list.AddRange(
						CreateSubreports(block, spectrumMeas)
					);
				}
			}
			return list;
		}

		private IEnumerable<Subreport> CreateSubreports(IBuildingBlock block, ISpectrumMeas spectrumMeas)
		{
			var list = new List<Subreport>();
			// Each measurement-level subreport takes the building block's display name as its
			// minor title.
			if (block.BuildingBlockId == BuildingBlock.STANDARD_MEASUREMENT_INFO.BuildingBlockId)
			{
				var subreport = new KeyValuePairsSubreport(block, standardReportSettings.StandardMeasurementInfo);
				subreport.KeyValuePairs = spectrumMeas.GetAttributes();
				subreport.MinorTitle = block.DisplayName;
				list.Add(subreport);
			}
			else if (block.BuildingBlockId == BuildingBlock.SPECTRAL_CURVES.BuildingBlockId)
			{
				var subreport = new SpectrumChartSubreport(block, spectrumMeas, standardReportSettings.SpectrumChartSettings);
				subreport.MinorTitle = block.DisplayName;
				list.Add(subreport);
			}
			else if (block.BuildingBlockId == BuildingBlock.SPECTRA_DATA.BuildingBlockId)
			{
				var subreport = new SpectrumDataSubreport(block, spectrumMeas);
				subreport.MinorTitle = block.DisplayName;
				list.Add(subreport);
			}
			else if (block.BuildingBlockId == BuildingBlock.COLOR_COORDINATES.BuildingBlockId)
			{
				var subreport = new ColorCoordinatesSubreport(block, spectrumMeas, standardReportSettings.ColorCoordinates);
				subreport.MinorTitle = block.DisplayName;
				list.Add(subreport);
			}
			else if (block.BuildingBlockId == BuildingBlock.STANDARD_TEXTURE.BuildingBlockId)
			{
				var subreport = new KeyValuePairsSubreport(block, standardReportSettings.StandardTexture);
				subreport.KeyValuePairs = spectrumMeas.Texture;
				subreport.MinorTitle = block.DisplayName;
				list.Add(subreport);
			}

			return list;
		}

		private IEnumerable<Subreport> CreateSubreports(IBuildingBlock block)
		{
			var list = new List<Subreport>();
			if (block.BuildingBlockId == BuildingBlock.STANDARD_ATTRIBUTES.BuildingBlockId)
			{
				var subreport = new KeyValuePairsSubreport(block, standardReportSettings.StandardAttributesSettings);
				// A null standard gives an empty attribute list here. The other branches use the
				// standard directly.
				subreport.KeyValuePairs = standard == null ? new KeyValuePairs() : ((SampleImpl)standard).GetAttributes();
				list.Add(subreport);
			}
			else if (block.BuildingBlockId == BuildingBlock.STANDARD_CUSTOM_PROPERTIES.BuildingBlockId)
			{
				var subreport = new KeyValuePairsSubreport(block, standardReportSettings.CustomPropertiesSettings);
				subreport.KeyValuePairs = ((SampleImpl)standard).GetCustomProperties(new KeyValuePairs(), true, true);
				list.Add(subreport);
			}
			else if (block.BuildingBlockId == BuildingBlock.ChangeLog.BuildingBlockId)
			{
				var subreport = new ChangeLogSubreport(block, standard.ChangeLog);
				list.Add(subreport);
			}
			else if (block.BuildingBlockId == BuildingBlock.ILLUMINANTS_LIMITS.BuildingBlockId)
			{
				// Each limit gets its own subreport, titled with the limit's name and using
				// CustomPropertiesSettings. A standard with no limits produces none.
				foreach (var limit in standard.Limits)
				{
					var subreport = new KeyValuePairsSubreport(block, standardReportSettings.CustomPropertiesSettings);
					subreport.KeyValuePairs = limit.KeyValuePairs;
					subreport.MinorTitle = limit.DisplayName;
					list.Add(subreport);
				}
			}

			return list;
		}

		#endregion
	}
}
