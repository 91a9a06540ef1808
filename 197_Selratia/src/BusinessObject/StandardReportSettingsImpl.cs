/*
 * Holds the settings of a standard report as a StandardReportSettingsDS, kept compressed in the
 * inherited Blob, with each report section stored as its own compressed column in that dataset's
 * single settings row. Each section getter decompresses its column into a typed dataset the first
 * time it is read, or creates an empty one when the column is null. It keeps the result in a
 * field, so later edits go to the same object. Apply compresses every section back into the row
 * before calling the base Apply, and Save calls Apply before the base Save. ReportDataSet returns
 * the outer dataset, loading it if needed.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Services;
using System.Data;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework;
using Selratia.Biz.Interfaces;
using Selratia.Services.Compressors;

using Enumerable = System.Linq.Enumerable;
namespace Selratia.BusinessObject
{
	public class StandardReportSettingsImpl : ReportImpl
	{
		// -------------------------------------------------
		private StandardReportSettingsDS standardReportSettingsDs;
		/// <summary>
		/// Cached first row of the settings table, created on demand by the
		/// StandardReportSettingsRow property.
		/// </summary>
		private StandardReportSettingsDS.StandardReportSettingsRow standardReportSettingsRow;
		/// <summary>
		/// Decompressed section caches: each is null until its getter first runs and is then reused
		/// for the life of this object.
		/// </summary>
		private KeyValuePairsSettingsDS customPropertiesSettings;
		private KeyValuePairsSettingsDS standardAttributesSettings;
		private KeyValuePairsSettingsDS standardMeasurementInfo;
		private KeyValuePairsSettingsDS standardTexture;
		private TableSettingsDS colorCoordinates;
		private SpectrumChartSettingsDS spectrumChartSettings;

		// ------------------------------------------------------
		public StandardReportSettingsImpl() : base(ReportTypeEnum.StandardReport) {}

		// ------------------------------------------------------
		public StandardReportSettingsImpl(ReportSettingsDS reportSettingsDs, ReportSettingsDS.ReportSettingsRow reportSettingsRow) : base(reportSettingsDs, reportSettingsRow) {}
		// ------------------------------------------------------
		public StandardReportSettingsImpl(ReportSettingsDS.ReportSettingsRow reportSettingsRow) : base(reportSettingsRow) {}
		// ------------------------------------------------------
		public StandardReportSettingsImpl(Guid folderOID) : base(folderOID, ReportTypeEnum.StandardReport) {}
		// ------------------------------------------------------
		public StandardReportSettingsImpl(ReportSettingsDS reportSettingsDs) : base(reportSettingsDs, ReportTypeEnum.StandardReport) {}
		// ------------------------------------------------------
		public StandardReportSettingsImpl(ReportSettingsImpl reportSettingsImpl) : base(reportSettingsImpl) {}

		// ------------------------------------------------------
		public override DataSet ReportDataSet
		{
			get
			{
				// Reading this property forces the lazy load of the outer dataset from Blob.
				return StandardReportSettingsDs;
			}
		}

		// ------------------------------------------------------
		public override void Apply()
		{
			// Each cached section is compressed back into its column first; sections never read
			// are decompressed and compressed again through their getters.
			StandardReportSettingsRow.StandardAttributes = StreamCompressor.Compress(StandardAttributesSettings);
			StandardReportSettingsRow.CustomProperties = StreamCompressor.Compress(CustomPropertiesSettings);
			StandardReportSettingsRow.StandardMeasurementInfo = StreamCompressor.Compress(StandardMeasurementInfo);
			StandardReportSettingsRow.StandardTexture = StreamCompressor.Compress(StandardTexture);
			StandardReportSettingsRow.ColorCoordinates = StreamCompressor.Compress(ColorCoordinates);
			StandardReportSettingsRow.SpectrumChart = StreamCompressor.Compress(SpectrumChartSettings);
			// The base Apply runs last, after every section column holds its compressed form.
			base.Apply();
		}
		// ------------------------------------------------------
		public override void Save()
		{
			// Apply must come first, so that section edits are compressed into the row before the
			// base class saves.
			Apply();
			base.Save();
		}

		// ------------------------------------------------------
		// ------------------------------------------------------
		public StandardReportSettingsDS.StandardReportSettingsRow StandardReportSettingsRow
		{
			get
			{
				if (standardReportSettingsRow == null)
				{
					// Uses the first row when the table has any. Otherwise it adds one with a new
					// sequential GUID and all seven other columns null, so every section getter
					// then sees a null column and starts empty.
					if (StandardReportSettingsDs.StandardReportSettings.Rows.Count > 0)
					{
						standardReportSettingsRow = (StandardReportSettingsDS.StandardReportSettingsRow)StandardReportSettingsDs.StandardReportSettings.Rows[0];
					}
					else
					{
						standardReportSettingsRow = StandardReportSettingsDs.StandardReportSettings.AddStandardReportSettingsRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), null, null, null, null, null, null, null);
					}

				}

				return standardReportSettingsRow;
			}
		}

		// ------------------------------------------------------
		public StandardReportSettingsDS StandardReportSettingsDs
		{
			get
			{
				if (standardReportSettingsDs != null) return standardReportSettingsDs;

				string blob = Blob;
				// With no blob a new empty dataset is used; otherwise the blob is decompressed
				// once and kept, so later reads return the same instance even if Blob changes.
				standardReportSettingsDs = blob == null ? new StandardReportSettingsDS() : StreamCompressor.DeCompressToDataSet<StandardReportSettingsDS>(blob);

				return standardReportSettingsDs;
			}
		}

		// ------------------------------------------------------
		public KeyValuePairsSettingsDS StandardAttributesSettings
		{
			get
			{
				if (standardAttributesSettings != null) return standardAttributesSettings;
				// The null test goes through StandardReportSettingsRow, which creates the row when
				// the table is empty, so the [0] index that follows always finds a row.
				standardAttributesSettings = StandardReportSettingsRow.IsStandardAttributesNull() ? new KeyValuePairsSettingsDS() : StreamCompressor.DeCompressToDataSet<KeyValuePairsSettingsDS>(this.StandardReportSettingsDs.StandardReportSettings[0].StandardAttributes);
				return standardAttributesSettings;
			}
		}

		// ------------------------------------------------------
		public KeyValuePairsSettingsDS CustomPropertiesSettings
		{
			get
			{
				if (customPropertiesSettings != null) return customPropertiesSettings;
				customPropertiesSettings = StandardReportSettingsRow.IsCustomPropertiesNull() ? new KeyValuePairsSettingsDS() : StreamCompressor.DeCompressToDataSet<KeyValuePairsSettingsDS>(this.StandardReportSettingsDs.StandardReportSettings[0].CustomProperties);
				return customPropertiesSettings;
			}
		}

		// ------------------------------------------------------
		public KeyValuePairsSettingsDS StandardMeasurementInfo
		{
			get
			{
				if (standardMeasurementInfo != null) return standardMeasurementInfo;
				standardMeasurementInfo = StandardReportSettingsRow.IsStandardMeasurementInfoNull() ? new KeyValuePairsSettingsDS() : StreamCompressor.DeCompressToDataSet<KeyValuePairsSettingsDS>(this.StandardReportSettingsDs.StandardReportSettings[0].StandardMeasurementInfo);
				return standardMeasurementInfo;
			}
		}

		// ------------------------------------------------------
		public KeyValuePairsSettingsDS StandardTexture
		{
			get
			{
				if (standardTexture != null) return standardTexture;
				standardTexture = StandardReportSettingsRow.IsStandardTextureNull() ? new KeyValuePairsSettingsDS() : StreamCompressor.DeCompressToDataSet<KeyValuePairsSettingsDS>(this.StandardReportSettingsDs.StandardReportSettings[0].StandardTexture);
				return standardTexture;
			}
		}

		// ------------------------------------------------------
		public TableSettingsDS ColorCoordinates
		{
			get
			{
				if (colorCoordinates != null) return colorCoordinates;
				colorCoordinates = StandardReportSettingsRow.IsColorCoordinatesNull() ? new TableSettingsDS() : StreamCompressor.DeCompressToDataSet<TableSettingsDS>(this.StandardReportSettingsDs.StandardReportSettings[0].ColorCoordinates);
				return colorCoordinates;
			}
		}

		// ------------------------------------------------------
		public bool IsDefaultStandardReportTemplate
		{
			get
			{
				// Compares this template's OID with the template of the default standard from the
				// factory; the default standard must be a SampleImpl for the cast to succeed.
				return ((SampleImpl)(ColibriBusinessObjectFactory.GetDefaultStandard())).StandardReportSettingsImpl.OID == this.OID;
			}
		}
		// ------------------------------------------------------
		public SpectrumChartSettingsDS SpectrumChartSettings
		{
			get
			{
				if (spectrumChartSettings != null) return spectrumChartSettings;
				// Reads the column from the cached row directly, which is the same row the other
				// getters reach through index 0.
				spectrumChartSettings = StandardReportSettingsRow.IsSpectrumChartNull() ? new SpectrumChartSettingsDS() : StreamCompressor.DeCompressToDataSet<SpectrumChartSettingsDS>(StandardReportSettingsRow.SpectrumChart);
				return spectrumChartSettings;
			}
		}
	}
	}
