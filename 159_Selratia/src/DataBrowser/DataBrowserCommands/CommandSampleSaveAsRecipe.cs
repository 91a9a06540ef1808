/*
 * Turns a selected sample into a new saved recipe built on a chosen result template. UserInterface
 * must run first: it asks for the template and then for the recipe name and folder, and keeps the
 * sample dataset, template, folder and name in fields. Execute reads those fields and recalculates
 * the sample's Lab and color values. It adds a result row that copies the template's settings and
 * blobs, then saves the sample twice under fresh OIDs, first as the predicted sample and then as
 * the target, and saves the result last. Both fields are cleared at the end, so a second Execute
 * does nothing until UserInterface runs again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Framework;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandSampleSaveAsRecipe : CommandBase
	{
		private SampleDS sampleDS;
		private Guid folderOID;
		private string recipeName;
		private ResultDS template;

		public CommandSampleSaveAsRecipe(string name) : base(name)
		{
		}

		public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
		{
			// The cast gives null when the selection is not a SampleDS, and the overload then
			// leaves sampleDS null, so Execute skips the work.
			SampleDS mySampleDS = theCtrlDataBrowser.SelectedItem as SampleDS;
			UserInterface(mySampleDS, theCtrlDataBrowser.FindForm());
		}

		public void UserInterface(SampleDS mySampleDS, Form parentForm)
		{
			sampleDS = mySampleDS;
			if ((sampleDS != null) && (sampleDS.Sample.Count > 0))
			{
				TemplateSelectionForm templateSelectionForm = new TemplateSelectionForm();
				templateSelectionForm.ShowDialog(parentForm);
				// An empty template GUID counts as no choice. Clearing sampleDS and template turns
				// the later Execute into a no-op.
				if (templateSelectionForm.TemplateGuid == Guid.Empty)
				{
					templateSelectionForm.Dispose();
					sampleDS = null;
					template = null;
					return;
				}
				template = templateSelectionForm.Template;
				templateSelectionForm.Dispose();

				SaveRecipeForm saveRecipeForm = new SaveRecipeForm();
				// The suggested name is the first sample's name, or "???" when that name is null.
				saveRecipeForm.RecipeName = sampleDS.Sample[0].IsNameNull() ? "???" : sampleDS.Sample[0].Name;
				// Only Cancel aborts this step; any other dialog result accepts the name and
				// folder.
				if (saveRecipeForm.ShowDialog(parentForm) == DialogResult.Cancel)
				{
					saveRecipeForm.Dispose();
					sampleDS = null;
					template = null;
					return;
				}
				folderOID = saveRecipeForm.FolderOID;
				recipeName = saveRecipeForm.RecipeName;
				saveRecipeForm.Dispose();
			}
		}

		public bool Execute(BackgroundWorker worker)
		{
			// Both fields must have survived UserInterface. If either is null, only the reset at
			// the end runs.
			if ((sampleDS != null) && (template != null))
			{
				SampleBO sampleBO = new SampleBO(sampleDS);

				// make sure that the L, C, h, contrast, color preview is current
				sampleBO.CalculateLabAndColorPreview(true);

				// get calculated values
				double precedentContrast = sampleBO.CalculatedContrast;
				// Only the first sample row is turned into a recipe.
				SampleDS.SampleRow sampleRow = sampleBO.Sample[0];

				// add contrast
				sampleRow.Contrast = precedentContrast;

				// clear out ingredient calibrations
				sampleBO.IngredientCalibration.Clear();

				// The first template result row supplies the industry, colorant set, light, report
				// settings and parameter blobs.
				ResultDS.ResultRow templateResultRow = template.Result[0];
				Guid targetSampleId = sampleRow.Sample_OID;

				ResultDS resultDS = new ResultDS();

				// Ok, lets create a recipe and save it
				Guid precedentResultOID = SequentialGuidCreator.NewGuid();

				InplaceBlobber blobber = InplaceBlobber.Instance;
				// The blob columns must be loaded here, before AddResultRow reads them from the
				// template row.
				blobber.PreloadAllBlobs(templateResultRow);
				blobber.LoadBlob(templateResultRow, BlobType.ResultTemplateData);
				blobber.LoadBlob(templateResultRow, BlobType.ResultCombinatoricsParameters);
				blobber.LoadBlob(templateResultRow, BlobType.ResultCalculationParameters);
				blobber.LoadBlob(templateResultRow, BlobType.ResultExpertSystemParameters);
				blobber.LoadBlob(templateResultRow, BlobType.ResultFormulationParameters);

				// The new result starts at version 1 with status 0, UTC timestamps and the current
				// user as creator. One text column takes the last 12 hex digits of the new OID in
				// upper case, because the default Guid string puts its final group at index 24.
				resultDS.Result.AddResultRow(
					precedentResultOID,
					1,  // version
					1,  // NextVersion
					recipeName, // Name
					sampleDS.Sample[0].IsNameNull() ? "???" : sampleDS.Sample[0].Name,    // Description
					folderOID, // Folder_OID
					templateResultRow.Industry_OID, // Industry_OID
					templateResultRow.SubIndustry_OID, // SubIndustry_OID
					templateResultRow.ColorantSet,  // ColorantSet
					templateResultRow.Light,    // Light
					targetSampleId,    // Physical_Sample_OID 
					Guid.Empty,    // Predicted_Sample_OID
					Guid.Empty,    // Target_Sample_OID
					Guid.Empty,    // TOL_Sample_OID
					0,    // Status
					templateResultRow.TemplateData,    // TemplateData
					templateResultRow.CombinatoricsParameters,    // CombinatoricsParameters
					templateResultRow.FormulationParameters,    // FormulationParameters
					templateResultRow.CalculationParameters,    // CalculationParameters
					templateResultRow.ExpertSystemParameters,    // ExpertSystemParameters
					templateResultRow.ReportSettings,    //  ReportSettings
					DateTime.UtcNow,    //  DateCreated
					DateTime.UtcNow,    // DateModified
					ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId(),    // UserCreated
					sampleRow.L,    // L
					sampleRow.a,    // a
					sampleRow.b,    // b
					sampleRow.C,    // C
					sampleRow.h,    // h
					0,    // ColorDifference
					sampleRow.ColorPreview,    // ColorPreview
					false,    // IsCalculated
					false,    // IsMeasured
					false,    // IsPreview
					0,    // PredictedLdiff
					0,    // PredictedCdiff
					"",
					"",
					"",
					0,
					0,
					"",
					0,
					Guid.Empty,
					0,
					templateResultRow.ColorantsetName,    // ColorantsetName
					precedentResultOID.ToString().Substring(24,12).ToUpper(),
					0,
					0,
					0,
					0,
					0,
					"",
					0,
					true,
					3);
				
				ResultDS.ResultRow precedentResultRow = resultDS.Result[0];
				precedentResultRow.SetPhysical_Sample_OIDNull();

				// Register Predicted Sample for inserting in the database
				sampleBO.CreateNewGuids();
				// CreateNewGuids gives the sample new OIDs, so the row is fetched again to get the
				// OID that the result must point to.
				sampleRow = sampleBO.Sample[0];
				precedentResultRow.Predicted_Sample_OID = sampleRow.Sample_OID; 
				sampleRow.SampleType = (int) SAMPLE_TYPE.Predicted;
				Samples.SaveSamples(new SampleBO[] { sampleBO });

				// PhysicalCreated ***
				sampleBO.SolidRecipe.Clear();
				// Fresh GUIDs again keep the target separate from the predicted sample, and the
				// target is saved without the solid recipe cleared just above.
				sampleBO.CreateNewGuids();
				sampleRow = sampleBO.Sample[0];
				precedentResultRow.Target_Sample_OID = sampleRow.Sample_OID; 
				sampleRow.SampleType = (int)SAMPLE_TYPE.Target;
				Samples.SaveSamples(new SampleBO[] { sampleBO });

				// The result is saved after both samples exist, because it refers to their OIDs.
				Results.SaveResults(resultDS);
			}
			// The fields are cleared on every path, so a repeated call cannot save the same recipe
			// twice.
			sampleDS = null;
			template = null;
			return true;
		}
	}
}
