/*
 * Serializes a set of report settings and the images of some report types into the string
 * "key|settings|images", which ReportTemplatePaste splits on the pipe separator.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Services.Compressors;
using System;
using System.Collections.Generic;
using Constants = Selratia.Domain.Constants;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class ReportTemplateCopy
	{
		public string ExecuteString(ISet<Guid> reportSettingsOids, string stringKey, Library.Backend.Abstractions.Interfaces.OverrideFatalError overrideFatalError)
		{
			try
			{
				// All OIDs are loaded into one dataset through a single ReportSettingsDO. Because
				// the input is a set, no OID is fetched twice.
				ReportSettingsDS reportSettingsDs = new ReportSettingsDS();
				using (ReportSettingsDO reportSettingsDo = new ReportSettingsDO())
				{
					foreach (Guid reportSettingsOid in reportSettingsOids)
					{
						reportSettingsDo.GetReportSettingsByReportSettings(reportSettingsDs, reportSettingsOid);
					}
				}

				using (ImageDO imageDO = new ImageDO())
				{
					ImageDS imageDs = new ImageDS();
					// Blobs are preloaded for all rows in one go before the loop reads them.
					InplaceBlobber.Instance.PreloadAllBlobs(reportSettingsDs.ReportSettings);
					foreach (ReportSettingsDS.ReportSettingsRow reportSettingsRow in reportSettingsDs.ReportSettings)
					{
						// Only FiguresOut, ProtocolOut and SingleSpectra settings fetch images.
						// When no row has one of these types, the third part is an empty
						// compressed ImageDS.
						if (reportSettingsRow.ReportType == (int)Constants.ReportTypeEnum.FiguresOut ||
							reportSettingsRow.ReportType == (int)Constants.ReportTypeEnum.ProtocolOut ||
							reportSettingsRow.ReportType == (int)Constants.ReportTypeEnum.SingleSpectra)
						{
							imageDO.GetImages(imageDs, reportSettingsRow.ReportSettings_OID);
						}
					}

					return
						stringKey + "|" +
						StreamCompressor.Compress(reportSettingsDs) + "|" +
						StreamCompressor.Compress(imageDs);
				}
			}
			catch (Exception ex)
			{
				// Any failure goes to the caller's handler, and the method then returns an empty
				// string instead of a copy string.
				overrideFatalError.Invoke(ex);
			}

			return "";
		}
	}
}
