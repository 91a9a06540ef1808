using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Computation;
using Selratia.Computation;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.Data.DataBrowser;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Data;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.SequentialGuids;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Ui.Message.Windows;
using Selratia.XSLT;
using ExportSampleTypeEnum = Selratia.Library.Backend.Abstractions.Enums.ExportSampleTypeEnum;

namespace Selratia.ImportExportUI
{
	/// <summary>
	/// This class handles the import and export of samples and recipes.
	/// </summary>
	public partial class ImporterExporter
	{
		#region Import Methods for Recipe .xml file

		/// <summary>
		/// Determines whether [is the concentration volumetric] [the specified ingredient list].
		/// </summary>
		/// <param name="hasPhysicalSample">
		/// if set to <c>true</c> [has physical sample].
		/// </param>
		/// <param name="ingredientList">
		/// The ingredient list.
		/// </param>
		/// <returns>
		///   <c>true</c> if [is the concentration volumetric] [the specified ingredient list]; otherwise, <c>false</c>.
		/// </returns>
		private bool ConcentrationIsVolumetric(bool hasPhysicalSample, List<IngredientRowSet> ingredientList)
		{
			bool isVolumnetric = false;
			// An empty list gives null here, and the null-conditional passes that null on. The
			// IsAmountNull call below then dereferences null, so callers must pass at least one
			// ingredient.
			IngredientRowSet firstIngredient = ingredientList.FirstOrDefault();
			if (hasPhysicalSample)
			{
				ExportRecipeDS.SampleRow physicalSampleRow = firstIngredient?.PhysicalSampleIngredientRow;

				// The first amount field that is set decides the result. Amount and AmountWeight
				// both count as not volumetric, even when AmountVolume is also set.
				if (!physicalSampleRow.IsAmountNull())
				{
					isVolumnetric = false;
				}
				else if (!physicalSampleRow.IsAmountWeightNull())
				{
					isVolumnetric = false;
				}
				else if (!physicalSampleRow.IsAmountVolumeNull())
				{
					// Concentration is volumetric
					isVolumnetric = true;
				}
			}
			else
			{
				ExportRecipeDS.IngredientRow predictedSampleRow = firstIngredient?.PredictedSampleIngredientRow;
				if (!predictedSampleRow.IsAmountNull())
				{
					isVolumnetric = false;
				}
				else if (!predictedSampleRow.IsAmountWeightNull())
				{
					isVolumnetric = false;
				}
				else if (!predictedSampleRow.IsAmountVolumeNull())
				{
					// Concentration is volumetric
					isVolumnetric = true;
				}
			}
			return isVolumnetric;
		}



		/// <summary>
		/// Determines whether [is the solid is the same] [the specified sample bo].
		/// </summary>
		/// <param name="sampleBo">
		/// The sample bo.
		/// </param>
		/// <param name="resultBo">
		/// The result bo.
		/// </param>
		/// <returns>
		///   <c>true</c> if [ is the solid is the same] [the specified sample bo]; otherwise, <c>false</c>.
		/// </returns>
		private bool AreTheSolidRecipesTheSame(SampleBO sampleBo, ResultDS resultBo)
		{
			if (resultBo.Result.Count == 0)
				return false;

			// Only the last result row is compared. Its predicted sample wins over the physical
			// one when both are set.
			ResultDS.ResultRow physicalOrPredictResultRow = resultBo.Result[resultBo.Result.Count - 1];


			Guid physicalOrPredictOid = Guid.Empty;
			if (!physicalOrPredictResultRow.IsPredicted_Sample_OIDNull())
			{
				physicalOrPredictOid = physicalOrPredictResultRow.Predicted_Sample_OID;
			}
			else if (!physicalOrPredictResultRow.IsPhysical_Sample_OIDNull())
			{
				physicalOrPredictOid = physicalOrPredictResultRow.Physical_Sample_OID;
			}

			// Without a sample OID there is nothing to compare against, so the recipes are treated
			// as different.
			if (physicalOrPredictOid == Guid.Empty)
				return false;



			SampleDS physicalOrPredictSampleDs = Selratia.BusinessLayer.Samples.GetSample(physicalOrPredictOid);

			return sampleBo.AreTheSolidRecipesTheSame(physicalOrPredictSampleDs);

		}



		/// <summary>
		/// Adds the result row.
		/// </summary>
		/// <param name="folderOid">
		/// The folder oid.
		/// </param>
		/// <param name="resultOid">
		/// The result oid.
		/// </param>
		/// <param name="predictedSampleDs">
		/// The predicted sample ds.
		/// </param>
		/// <param name="exportRecipeRow">
		/// The export recipe row.
		/// </param>
		/// <param name="resultBo">
		/// The result bo.
		/// </param>
		/// <param name="standardDs">
		/// The standard ds.
		/// </param>
		/// <param name="targetDs">
		/// The target ds.
		/// </param>
		/// <param name="templateRow">
		/// The template row.
		/// </param>
		/// <param name="combinatoricsParameters">
		/// The combinatorics Parameters.
		/// </param>
		/// <param name="physicalSampleDs">
		/// The physical Sample Ds.
		/// </param>
		/// <param name="sequence">
		/// The sequence.
		/// </param>
		private static void AddResultRow(Guid folderOid, Guid resultOid, SampleDS predictedSampleDs, ExportRecipeDS.RecipeRow exportRecipeRow, ResultDS resultBo, SampleDS standardDs, SampleDS targetDs, ResultDS.ResultRow templateRow, CombinatoricsParametersBO combinatoricsParameters, FormulationParametersBO formulationParameters, SampleDS physicalSampleDs, int sequence)
		{
			IUserState userState = ObjectFactory.Create<IUserState>();

			string colorPreview;
			Guid physicalSampleOid;
			// When no physical sample is given, a generated OID is passed to AddResultRow because
			// that argument cannot be null. Once the row exists the column is set to null below,
			// so the generated value is never kept.
			if (physicalSampleDs == null)
			{
				colorPreview = string.Empty;
				physicalSampleOid = SequentialGuidCreator.NewGuid();	// This is circumventing the issue where phyiscal_sample_oid cannot be null
			}
			else
			{
				colorPreview = physicalSampleDs.Sample[0].ColorPreview;
				physicalSampleOid = physicalSampleDs.Sample[0].Sample_OID;
			}

			DateTime currentTime = DateTime.UtcNow;

			SampleDS.SampleRow predictedSampleRow = predictedSampleDs.Sample[0];
			// The row is built from the template row's industry, colorant set and parameters. Its
			// color fields come from the predicted sample, and its create and modify times share
			// the same UTC value.
			ResultDS.ResultRow resultRow = resultBo.Result.AddResultRow(resultOid, sequence, 1, exportRecipeRow.RecipeName, exportRecipeRow.IsMemoNull() ? "" : exportRecipeRow.Memo, folderOid, templateRow.Industry_OID, templateRow.SubIndustry_OID, templateRow.ColorantSet, ColorimetryGlobals.ILLUMINANT, standardDs != null ? standardDs.Sample[0].Sample_OID : Guid.Empty, targetDs != null ? targetDs.Sample[0].Sample_OID : Guid.Empty, predictedSampleRow.Sample_OID, physicalSampleOid, 0, templateRow.IsTemplateDataNull() ? string.Empty : templateRow.TemplateData, combinatoricsParameters.GetCompressedData(), formulationParameters.GetCompressedData(), templateRow.CalculationParameters, templateRow.ExpertSystemParameters, templateRow.ReportSettings, currentTime, currentTime, userState.GetUserId(), predictedSampleRow.L, predictedSampleRow.a, predictedSampleRow.b, predictedSampleRow.C, predictedSampleRow.h, 0, predictedSampleRow.ColorPreview, false, false, false, 0, 0, targetDs != null ? targetDs.Sample[0].ColorPreview : "", colorPreview, predictedSampleRow.ColorPreview, 0, 0, "FolderName", 5, Guid.Empty, 0, "", exportRecipeRow.RecipeID, 0, 0, 0, 0, 0, "", 0, true, 3);
			if (physicalSampleDs == null)
			{
				resultRow.SetPhysical_Sample_OIDNull();
			}

			if (targetDs == null)
			{
				resultRow.SetTarget_Sample_OIDNull();
			}

			if (standardDs == null)
			{
				resultRow.SetStandard_Sample_OIDNull();
			}

			// Note - we do not have a spectro at import time, assuming that we dont want folder matching anyway
			// Anyway, cannot match the spectro oids because two spectros can have the same serialnumber
			resultRow.SetSearchSample_OIDNull();
		}



		/// <summary>
		/// Adds a sample row to ds sample with the information supplied.
		/// </summary>
		/// <param name="recipeRow">
		/// The Recipe Row.
		/// </param>
		/// <param name="sampleBo">
		/// Business object holding the sample data.
		/// </param>
		/// <param name="targetBo">
		/// The Target Bo.
		/// </param>
		/// <returns>
		/// Newly created sample row.
		/// </returns>
		private static SampleDS.SampleRow AddSampleRow(ExportRecipeDS.RecipeRow recipeRow, SampleDS sampleBo, SampleDS targetBo)
		{
			DateTime currentTime = DateTime.UtcNow;
			Guid sampleOid = SequentialGuidCreator.NewGuid();
			SampleDS.SampleRow targetRow = null;
			if (targetBo != null && targetBo.Sample.Count > 0)
			{
				targetRow = targetBo.Sample[0];
			}

			// Backing sample, contrast and thickness are copied from the first target sample when
			// it has them. Otherwise Guid.Empty or 0 is used, and the backing OID is cleared
			// below.
			SampleDS.SampleRow sampleRow = sampleBo.Sample.AddSampleRow(sampleOid, 5, targetRow != null && !targetRow.IsBacking_Sample_OIDNull() ? targetRow.Backing_Sample_OID : Guid.Empty, Guid.Empty, recipeRow.RecipeName, recipeRow.IsMemoNull() ? "" : recipeRow.Memo, targetRow != null && !targetRow.IsContrastNull() ? targetRow.Contrast : 0, targetRow != null && !targetRow.IsThicknessNull() ? targetRow.Thickness : 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, currentTime, currentTime, 0, 0, false, 100, false, 100, "", 0, currentTime, 0, 0, 0, "", 0, 0, false, "");
			sampleRow.SetWhitebase_SampleOIDNull();
			sampleRow.SetFulltone_Sample_OIDNull();
			sampleRow.SetGrouping_Sample_OIDNull();
            // These links and the ID are always null for an imported recipe sample, so the values
            // placed in the AddSampleRow arguments for them do not last.
            sampleRow.SetIDNull();
			sampleRow.SetMaster_Sample_OIDNull();
			sampleRow.SetExpirationDateNull();
			if (targetRow == null)
			{
				sampleRow.SetBacking_Sample_OIDNull();
			}
			return sampleRow;
		}

		#endregion

		#region Export Methods for Sample .xml file

		/// <summary>
		/// Sample to XML.
		/// </summary>
		/// <param name="sampleDs">
		/// The sample ds.
		/// </param>
		/// <param name="folderDs">
		/// The folder ds.
		/// </param>
		public void SampleToXml(SampleDS sampleDs, FolderDS folderDs, BackgroundWorker worker)
		{
			SampleToXml(sampleDs, folderDs, worker, null);
		}


		/// <summary>
		/// Samples to XML.
		/// </summary>
		/// <param name="sampleDs">
		/// The sample ds.
		/// </param>
		/// <param name="folderDs">
		/// The folder ds.
		/// </param>
		/// <param name="worker">
		/// The worker.
		/// </param>
		/// <param name="sampleSearchDs">
		/// The sample search ds.
		/// </param>
		/// <param name="silent">
		/// 1 = export without warning messages (for library export)
		/// </param>
		public void SampleToXml(SampleDS sampleDs, FolderDS folderDs, BackgroundWorker worker, SampleSearchDS sampleSearchDs, bool silent = false)
		{
			UserSettings userSettings = UserSettings.Instance;
			SampleToXml(sampleDs, folderDs, worker, sampleSearchDs, userSettings.ExportSampleType, userSettings.ExportSampleFile, userSettings.ExportSampleStyleSheet, silent);
		}

		public void SampleToXml(SampleDS sampleDs, FolderDS folderDs, BackgroundWorker worker, SampleSearchDS sampleSearchDs, EXPORT_SAMPLE_TYPE exportSampleType, string exportFile, string exportStyleSheet, bool silent = false)
		{
			MessageBoxHelper mBox = MessageBoxHelper.Instance;
			// This stays null and the same local goes into the core call, so nothing is ever
			// written to a debug stream from this overload.
			global::System.IO.Stream errorDump = null;
			Stream exportFileStream;
			Stream exportStyleSheetStream;
			// Each stream is opened before the core overload runs and closed afterwards, even when
			// the core overload returns early or catches an error. The ref arguments let each
			// EnsureStreamExists call also see and change the other path, so the file is opened
			// first and the stylesheet second.
			SampleToXml(sampleDs, folderDs, worker, sampleSearchDs, messageArgs => mBox.Information(messageArgs), (ex, messageKey) => mBox.Information(messageKey, ex.Message), Selratia.Domain.Constants.ExportSampleTypeMap.Reverse(exportSampleType), exportFileStream = EnsureStreamExists(exportFile, ref exportStyleSheet), exportStyleSheetStream = EnsureStreamExists(exportStyleSheet, ref exportFile), errorDump, silent);
			if (exportFileStream != null)
			{
				exportFileStream.Close();
			}
			if (exportStyleSheetStream != null)
			{
				exportStyleSheetStream.Close();
			}
			if (errorDump != null)
			{
				errorDump.Close();
			}
		}

		/// <summary>
		/// The style sheet path the export file call of <see cref="EnsureStreamExists"/> handed on:
		/// the next call for that path opens it for reading. Null while no export file call is pending.
		/// </summary>
		private string pendingExportStyleSheet;

		/// <summary>
		/// Opens one of the two streams of an export: called first with the export file (ref the style
		/// sheet) and then with the style sheet (ref the export file). The first call opens the export
		/// file for writing (created or truncated) and hands the style sheet path on; the second call
		/// recognises that path and opens it for reading. An empty path gives null ("no export file" /
		/// "no style sheet"). When both paths name the same file the style sheet is dropped, since the
		/// file has just been truncated for writing.
		/// </summary>
		private Stream EnsureStreamExists(string path, ref string otherPath)
		{
			if (pendingExportStyleSheet != null && pendingExportStyleSheet == (path ?? string.Empty))
			{
				pendingExportStyleSheet = null;
				return string.IsNullOrEmpty(path) ? null : new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
			}

			if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(otherPath)
			    && string.Equals(Path.GetFullPath(path), Path.GetFullPath(otherPath), StringComparison.OrdinalIgnoreCase))
			{
				otherPath = string.Empty;
			}
			// The style sheet path is handed on only once the export file is open, so a failed open
			// leaves no pending role behind for the next export.
			var exportFileStream = string.IsNullOrEmpty(path) ? null : new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
			pendingExportStyleSheet = otherPath ?? string.Empty;
			return exportFileStream;
		}

		public void SampleToXml(SampleDS sampleDs, FolderDS folderDs, BackgroundWorker worker, SampleSearchDS sampleSearchDs, Selratia.Library.Backend.Abstractions.Interfaces.OverrideInfoMessageBox overrideInfoMessageBox, Selratia.Library.Backend.Abstractions.Interfaces.OverrideErrorWithMessage overrideErrorWithMessage, Selratia.Library.Backend.Abstractions.Enums.ExportSampleTypeEnum exportSampleType, Stream exportFileStream, Stream exportStyleSheetStream, Stream debugStream = null, bool silent = false)
		{
			if (sampleDs.Sample.Count == 0)
			{
				return;
			}

			ExportSampleDS expSample = new ExportSampleDS();

			//sample export should only include the samples of the sample type corresponding to the folder that the user selected
			Selratia.Data.DataBrowser.Folder sampleTree = null;
			if (folderDs != null)
				sampleTree = Selratia.Data.DataBrowser.Folder.CreateFolderTree(folderDs, FolderType.GetFolderType(sampleDs.Sample[0].SampleType));

			try
			{
			    // The log line reads sample 0 inside a try because it must never stop the export.
			    // Count is known to be above 0 here, since the method returned earlier on an empty
			    // set.
			    Log?.Info("SampleToXML " + sampleDs.Sample.Count + " " + sampleDs.Sample[0].Name);
			}
			catch { }
			int numMasterStdsExported = 0;  int numDependentStdsExported = 0;  // track results
			int i = 0;

			// check whether to add delta E and/or contrast deltas
			SampleSearchDS.ReferenceColorRow referenceColor = null;
			if (sampleSearchDs != null && sampleSearchDs.ReferenceColor.Count > 0)
			{
				referenceColor = sampleSearchDs.ReferenceColor[0];
			}

			// Delta columns are added to the caller's sampleDs itself, not to a copy, so after the
			// export the caller sees the extra columns.
			if (referenceColor != null)
			{
				if (referenceColor.IncludeInSearch)
					sampleDs.Sample.AddDeltaColumns(sampleSearchDs.ReferenceColor[0]);
				if (referenceColor.IncludeContrastInSearch)
					sampleDs.Sample.AddDeltaContrastColumn(sampleSearchDs.ReferenceColor[0]);
			}

			foreach (SampleDS.SampleRow sampleRow in sampleDs.Sample)
			{
				// update progress bar
				if ((worker != null) && (worker.WorkerReportsProgress))
				{
					// Progress is worked out before i is incremented, so it runs from 0 up to just
					// under 100. With 4 samples it reports 0, 25, 50 and 75, and it never reports
					// 100.
					worker.ReportProgress(100 * i / sampleDs.Sample.Count);
				}					

				switch (exportSampleType)
				{
					case ExportSampleTypeEnum.Master:
					{
						AddSampleRowToExportSampleDs(expSample, sampleRow, sampleTree, referenceColor);
						numMasterStdsExported++;
						break;
					}
					         
					case ExportSampleTypeEnum.Dependant:
					{
						// Only the dependents of each selected sample are exported here. The
						// selected sample itself is left out, so numMasterStdsExported stays 0.
						numDependentStdsExported += AddDependentStandardsToExportSampleDs(expSample, sampleRow.Sample_OID, sampleTree, referenceColor);
						break;
					}
					         
					case ExportSampleTypeEnum.MasterAndDependant:
						AddSampleRowToExportSampleDs(expSample, sampleRow, sampleTree, referenceColor);
						numMasterStdsExported++;
						numDependentStdsExported += AddDependentStandardsToExportSampleDs(expSample, sampleRow.Sample_OID, sampleTree, referenceColor);
						break;
				}
				i++;
			} // end foreach (SampleDS.SampleRow sampleRow in sampleDs.Sample)

			// The stream is checked only after the whole export dataset has been built. When no
			// file is set, all of that work is thrown away and the user is told, unless silent is
			// true.
			if (exportFileStream == null)
			{
			    // The first element is a message key and the second is a caption key. Any further
			    // elements are the counts that fill the message.
			    if (!silent) overrideInfoMessageBox(new[] { "NO_EXPORTFILE_DEFINED", "INFORMATION" }); 
				return;
			}
			
			if (exportStyleSheetStream == null)
			{
				// No style sheet - we simply wrote to the result address and be done!
				XmlTextWriter xmlWriter = new XmlTextWriter(exportFileStream, null);
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.WriteStartDocument(true);
				// The schema is written along with the data, so a DataSet can read the file back
				// with the same column types.
				expSample.WriteXml(xmlWriter, XmlWriteMode.WriteSchema);
				xmlWriter.Close();

				switch (exportSampleType)
				{
					case ExportSampleTypeEnum.Master:
						if (!silent) overrideInfoMessageBox(new[] { "MASTER_STANDARDS_EXPORT_SUCCESSFUL", "INFORMATION", numMasterStdsExported.ToString(System.Globalization.CultureInfo.CurrentCulture) });
						break;
					case ExportSampleTypeEnum.Dependant:
						if (!silent) overrideInfoMessageBox(new[] { "DEPENDENT_STANDARDS_EXPORT_SUCCESSFUL", "INFORMATION", numDependentStdsExported.ToString(System.Globalization.CultureInfo.CurrentCulture) });
						break;
					case ExportSampleTypeEnum.MasterAndDependant:
						if (!silent) overrideInfoMessageBox(new[] { "MASTER_AND_DEPENDENT_STANDARDS_EXPORT_SUCCESSFUL", "INFORMATION", numMasterStdsExported.ToString(System.Globalization.CultureInfo.CurrentCulture), numDependentStdsExported.ToString(System.Globalization.CultureInfo.InvariantCulture) });
						break;
				}
				if ((worker != null) && (worker.WorkerReportsProgress))
				{
					worker.ReportProgress(0);
				}
				return;
			}

			DataSetXSLTransformer xslTransformer = new DataSetXSLTransformer();
			try
			{
				// A stylesheet that fails to load ends the export without writing the export file.
				// Progress is also not reset on this path.
				xslTransformer.Load(exportStyleSheetStream);
			}
			catch (Exception ex)
			{
			    Log?.LogException(ex);
				if (!silent) overrideErrorWithMessage(ex, "ERROR_IN_XML_STYLESHEET");
				return;
			}

			// Wrote debug file so errors can be spotted
			if (debugStream != null)
			{
				var xmlWriter = new XmlTextWriter(debugStream, null);
				xmlWriter.Formatting = Formatting.Indented;
				xmlWriter.WriteStartDocument(true);				
				// The dataset is written straight to debugStream, not through xmlWriter. The
				// writer is never flushed, so whether its document declaration reaches the stream
				// depends on XmlTextWriter buffering.
				expSample.WriteXml(debugStream, XmlWriteMode.WriteSchema);
			}

			try
			{
				// Perform XML transformation
				xslTransformer.Transform(expSample, exportFileStream);
                Log?.Info("MASTER_STANDARDS_EXPORT_SUCCESSFUL " + numMasterStdsExported);
                Log?.Info("DEPENDENT_STANDARDS_EXPORT_SUCCESSFUL" + numDependentStdsExported);
				switch (exportSampleType)
				{
					case ExportSampleTypeEnum.Master:
						if (!silent) overrideInfoMessageBox(new[] { "MASTER_STANDARDS_EXPORT_SUCCESSFUL", "INFORMATION", numMasterStdsExported.ToString(System.Globalization.CultureInfo.CurrentCulture) });
						break;
					case ExportSampleTypeEnum.Dependant:
						if (!silent) overrideInfoMessageBox(new[] { "DEPENDENT_STANDARDS_EXPORT_SUCCESSFUL", "INFORMATION", numDependentStdsExported.ToString(System.Globalization.CultureInfo.CurrentCulture) });
						break;
					case ExportSampleTypeEnum.MasterAndDependant:
						if (!silent) overrideInfoMessageBox(new[] { "MASTER_AND_DEPENDENT_STANDARDS_EXPORT_SUCCESSFUL", "INFORMATION", numMasterStdsExported.ToString(System.Globalization.CultureInfo.CurrentCulture), numDependentStdsExported.ToString(System.Globalization.CultureInfo.InvariantCulture) });
						break;
				}
			}
			catch (Exception ex)
			{
				Log?.Error(ex.Message, ex);
				if (!silent) overrideErrorWithMessage(ex, "CANNOT_WRITE_EXPORTFILE");
			}
			if ((worker != null) && (worker.WorkerReportsProgress))
			{
				worker.ReportProgress(0);
			}
		}

		/// <summary>
		/// Adds the dependent standards to the sample.
		/// </summary>
		/// <param name="expSample">
		/// The exp sample.
		/// </param>
		/// <param name="sampleOid">
		/// The sample row.
		/// </param>
		/// <param name="folder">
		/// The folder.
		/// </param>
		/// <param name="referenceColor">
		/// The reference Color.
		/// </param>
		/// <returns>
		/// The number of dependent standards exported.
		/// </returns>
		private int AddDependentStandardsToExportSampleDs(ExportSampleDS expSample, Guid sampleOid, Folder folder, SampleSearchDS.ReferenceColorRow referenceColor)
		{
			SampleDS dependentSamplesDs = Selratia.BusinessLayer.Samples.GetSamplesByMasterSample(sampleOid);
			AddDeltaColumns(dependentSamplesDs, referenceColor);
			// Count with a predicate adds every dependent row while counting. The result is the
			// number of rows the helper returned true for, not the number of dependents found.
			return dependentSamplesDs.Sample.Count(sampleRow => AddSampleRowToExportSampleDs(expSample, sampleRow, folder, referenceColor));
		}
		#endregion

        private void AddDeltaColumns(SampleDS sampleDs, SampleSearchDS.ReferenceColorRow referenceColor)
        {
			if (referenceColor != null)
			{
				if (referenceColor.IncludeInSearch)
					sampleDs.Sample.AddDeltaColumns(referenceColor);
				if (referenceColor.IncludeContrastInSearch)
					sampleDs.Sample.AddDeltaContrastColumn(referenceColor);
			}
        }

	} // end class ImporterExporter
} // end namespace Colibri.ImportExportUI
