/*
 * Saves copies of the selected recipes, with a name, folder, recipe type, pigment factor, amount
 * and custom property values that the user can edit. UserInterface shows one prefilled
 * SaveRecipeForm for each selected result row and, for each dialog that is not cancelled, records
 * the choices in selectedWithNewProps. Execute then works through that list. It creates and saves
 * each copy, copies the edited custom property values onto the new result and saves them, and can
 * open the new recipe in the editor. A failure while saving properties only shows a warning; any
 * other failure stops the remaining copies and returns false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.Client;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain;
using Selratia.Domain.Interfaces;
using Selratia.Framework;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Framework.StringUtils;
using Selratia.Framework.Windows;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message;
using Selratia.Ui.Message.Windows;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandSaveRecipeCopy : CommandBase
	{
		/// <summary>
		/// Holds one original recipe together with the values confirmed for its copy. The recipe
		/// type defaults to DEVELOPMENT and the pigment factor to 1.
		/// </summary>
		class OriginalAndDestinationParametersHolder
		{
			private RECIPE_TYPE recipeType = RECIPE_TYPE.DEVELOPMENT;
			private double pigmentFactor = 1;

			private ResultImpl origRecipe;
			private Guid folderOid;
			private string recipeName;
			private double amount;
			private bool openEditorAfterSave;

			public string RecipeName
			{
				get { return recipeName; }
				set { recipeName = value; }
			}

			public Guid FolderOID
			{
				get { return folderOid; }
				set { folderOid = value; }
			}

			public ResultImpl OrigRecipe
			{
				get { return origRecipe; }
				set { origRecipe = value; }
			}

			public RECIPE_TYPE RecipeType
			{
				get { return recipeType; }
				set { recipeType = value; }
			}

			public double PigmentFactor
			{
				get { return pigmentFactor; }
				set { pigmentFactor = value; }
			}

			public double Amount
			{
				get { return amount; }
				set { amount = value; }
			}

			public bool OpenEditorAfterSave
			{
				get { return openEditorAfterSave; }
				set { openEditorAfterSave = value; }
			}

			public PropertiesBO CustomProperties { get; set; }
		}

		/// <summary>
		/// UserInterface fills this list and Execute reads it. It is cleared at the start of each
		/// UserInterface, so only the latest choices are copied.
		/// </summary>
		private readonly IList<OriginalAndDestinationParametersHolder> selectedWithNewProps = new List<OriginalAndDestinationParametersHolder>();

		/// <summary>
		/// The factory may be missing, so Log can be null, and every use goes through ?.
		/// </summary>
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
		

		public CommandSaveRecipeCopy(string name) : base(name)
		{
		}

		public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
		{
			ResultDS bo = theCtrlDataBrowser.SelectedItem as ResultDS;
			selectedWithNewProps.Clear();

			// Each selected row gets its own dialog, and cancelling one skips only that recipe.
			foreach (ResultDS.ResultRow row in bo.Result)
			{
				OriginalAndDestinationParametersHolder holder  = new OriginalAndDestinationParametersHolder();
				ResultImpl recipe = new ResultImpl(row.Result_OID);
				holder.OrigRecipe = recipe;

				SaveRecipeForm saveRecipeForm = new SaveRecipeForm();

				string copyOfPrefix = Literals.Instance["COPY_OF_PREFIX"];
				string copyOfSuffix = Literals.Instance["COPY_OF_SUFFIX"];

				string recipeName = recipe.Name ?? "";
				// Control characters are logged and then replaced with an empty string before the
				// name is wrapped in the localized copy prefix and suffix.
				if (StringHelper.NrControlCharacters(recipeName) > 0)
				{
					Log?.Warn("name contains control character! '" + recipeName + "'");
					recipeName = StringHelper.ReplaceControlCharacters(recipeName, "");
				}
				
				saveRecipeForm.RecipeName = copyOfPrefix + recipeName + copyOfSuffix;
				saveRecipeForm.FolderOID = recipe.Folder.OID;
				saveRecipeForm.RecipeCopyAdjustmentsVisible = true;
				saveRecipeForm.PigmentFactor = 1.0;

				// Falls back to Development when there is no last result sequence or its recipe type
				// is null.
				if (recipe.LastResultSequence != null && recipe.LastResultSequence.ResultRow != null && !recipe.LastResultSequence.ResultRow.IsRecipeTypeNull())
				{
					saveRecipeForm.RecipeType = (RECIPE_TYPE) recipe.LastResultSequence.ResultRow.RecipeType;
				}
				else
				{
					saveRecipeForm.RecipeType = RECIPE_TYPE.DEVELOPMENT;
				}
				
				if (recipe.LastResultSequence != null && recipe.LastResultSequence.FormulationParameters != null)
				{
					FormulationParametersBO formulationParameters = new FormulationParametersBO(recipe.LastResultSequence.FormulationParameters);
					FormulationParametersDS.FormulationParameterRow formulationParameterRow = formulationParameters.FormulationParameter[0];
					// The amount is the larger of volume and weight in the first formulation row,
					// so volume 0 and weight 2.5 give 2.5. Without formulation parameters the form
					// keeps its own default amount.
					saveRecipeForm.Amount = Math.Max(formulationParameterRow.Volume, formulationParameterRow.Weight);
				}

				bool openEditorFlagParseResult;
				// TryParse leaves false when the stored flag is missing or cannot be parsed, so
				// the editor option then starts unticked.
				bool.TryParse(UIFormsBO.DefaultInstance.UISettingsSet.SaveRecipeFormOpenEditorFlag.Value, out openEditorFlagParseResult);
				saveRecipeForm.OpenEditorAfterSave = openEditorFlagParseResult;

				PropertiesBO customProperties = PropertiesBO.LoadPropertiesFromDatabase("Result", row.Result_OID);
				customProperties.CreateMissingProperties(Guid.Empty);

				// The template blob must be loaded before TemplateData is read. Its hidden and
				// mandatory-visible lists decide which properties the form shows.
				InplaceBlobber.Instance.LoadBlob(row, BlobType.ResultTemplateData);
				ColormatchTemplateBO colormatchTemplateBo = new ColormatchTemplateBO();
				colormatchTemplateBo.Set(row.TemplateData);
				customProperties.UpdateVisibility(colormatchTemplateBo.TheCustomPropertiesControlStateRow.ListOfHiddenProperties, colormatchTemplateBo.TheCustomPropertiesControlStateRow.ListOfVisibleMandatoryProperties);

				// Values of the property types that ColibriStatus lists are blanked, so the copy
				// does not inherit them.
				IList<string> idListOfCustomPropertyTypesToClear = ColibriStatus.GetOverwriteCustomPropertiesIds();
				if (idListOfCustomPropertyTypesToClear.Count > 0)
				{
					foreach(Property p in customProperties.PropertySet)
					{
						if (idListOfCustomPropertyTypesToClear.Contains(p.PropertyType.ID))
						{
							p.DataRow.Value = ""; //empty string for property values
						}
					}
				}

				saveRecipeForm.CustomProperties = customProperties;

				// Cancel drops this recipe only; any other result records the choices.
				if (saveRecipeForm.ShowDialog(theCtrlDataBrowser.FindForm()) == DialogResult.Cancel)
				{
					saveRecipeForm.Dispose();
				}
				else
				{
					holder.FolderOID = saveRecipeForm.FolderOID;
					holder.RecipeName = saveRecipeForm.RecipeName;
					holder.PigmentFactor = saveRecipeForm.PigmentFactor;
					holder.RecipeType = saveRecipeForm.RecipeType;
					holder.Amount = saveRecipeForm.Amount;
					holder.OpenEditorAfterSave = saveRecipeForm.OpenEditorAfterSave;
					holder.CustomProperties = customProperties;

					// The last confirmed dialog's editor choice becomes the stored default for the
					// next copy.
					UIFormsBO.DefaultInstance.UISettingsSet.SaveRecipeFormOpenEditorFlag.Value = holder.OpenEditorAfterSave.ToString();
	
					selectedWithNewProps.Add(holder);
					saveRecipeForm.Dispose();
				}
			}
		}

		public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
		{
			try
			{
				foreach (OriginalAndDestinationParametersHolder holder in selectedWithNewProps)
				{
					// The copy is saved before its properties are handled, because those
					// properties are loaded by the new OID.
					ResultImpl createdRecipe = holder.OrigRecipe.CreateCopyAndSave(
						holder.FolderOID, 
						holder.RecipeName, 
						true, 
						holder.RecipeType, 
						holder.PigmentFactor, 
						holder.Amount);
					// Properties
					try
					{
						// The properties are reloaded for the copy, and each original value is
						// matched by property type ID. A value is written only when it differs,
						// and the inner loop stops at the first match.
						PropertiesBO updatedProperties = PropertiesBO.LoadPropertiesFromDatabase("Result", createdRecipe.OID);
						updatedProperties.CreateMissingProperties(createdRecipe.OID);
						foreach (Property origProp in holder.CustomProperties.PropertySet)
						{
							foreach (Property newProp in updatedProperties.PropertySet)
							{
								if (origProp.PropertyType.ID == newProp.PropertyType.ID)
								{
									if (newProp.Value == origProp.Value)
									{
										break; //values are the same, so no need to set the value
									}
									newProp.Value = origProp.Value;
									break;
								}
							}
						}
						using (CustomPropertiesDO dataLayer = new CustomPropertiesDO())
						{
							dataLayer.SaveProperty(updatedProperties.DataSet);
						}
					}
					catch (Exception ex2)
					{
						Log?.Error(ex2);
						MessageBoxHelper.Instance.Warning(LiteralsResx.SavingCustomPropertiesFailed);
					}
					
					if (holder.OpenEditorAfterSave)
					{
						// The new OID is passed to the main controller through the main form's
						// thread.
						ColibriMainForm.Instance.InvokeInMainThread(ColibriMainForm.GetMainController(), "ToCorrectRecipeWithLoading", createdRecipe.OID);
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				Log?.Error(ex.Message + "-->" + ex.StackTrace);
				MessageBoxHelper.Instance.FatalError(ex);
			}
			return false;
		}
	}
}
