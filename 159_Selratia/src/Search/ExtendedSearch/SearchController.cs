/*
 * Holds the definition of an extended recipe search and moves the user between the search form,
 * sample-input dialogs, the result list and recipe correction. The default search is read once
 * from a per-user settings file and kept as a static XML string. Each controller parses its own
 * copy, and SaveToDefaultSearch replaces that string. The reference color's sample is bound to the
 * controller's State, and State_StateChanged copies a measured spectrum into it. The subscription
 * made in the constructor is removed only by SearchFormClosed, so the form must call it when it
 * closes. Colorant set lookups are cached for the lifetime of each controller.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Claims;

using DevExpress.XtraEditors;

using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using Selratia.Domain.Constants;
using Selratia.Domain.WinForms.Services;

using Selratia.Biz.Sample;
using Selratia.Biz.Datasets;

using Selratia.BusinessObject;
using Selratia.BusinessLayer;

using Selratia.DataLayer.SharedBlob;

using Selratia.Framework;

using Selratia.Localization.Abstractions;

using Selratia.Search;

using Selratia.Ui.Message.Windows;

using Selratia.Specify.Infrastructure;

using Selratia.DataBrowser.SelectionForms;

using Selratia.Data.DataBrowser;

using Selratia.Client;

using Selratia.Biz.Interfaces;

using Selratia.Auth.Infrastructure.Extensions;


using Selratia.Spectrometer.Legacy.Biz;

namespace Selratia.Search.ExtendedSearch
{
	public class SearchController : ControllerBase, IDisposable
	{
		#region Fields
		/// <summary>
		/// State key under which ToSpectrumMeasureForm stores the spectrum to be measured;
		/// State_StateChanged reads it back from the same key.
		/// </summary>
		private const string SampleSpectrumBOStateKey = "{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}";

		/// <summary>
		/// Shared by every instance; each constructor parses it into a separate object, so edits in
		/// one window reach later windows only after SaveToDefaultSearch.
		/// </summary>
		protected static string defaultSearchBOAsString;
		protected ExtendedSearchBo extendedSearchBO;

		protected ExtendedRecipeSearchForm extendedRecipeSearchForm;

		protected MainController mainController;

		/// <summary>
		/// Target of SaveToDefaultSearch; the constructor reads the same file name from the user
		/// configuration folder.
		/// </summary>
		private readonly SettingsFileType fileType = new SettingsFileType(ColibriPaths.Instance.UserConfigurationPath + @"\RecipeSearch.csf");

		/// <summary>
		/// Filled on first use by GetColorantSetListRow with the whole colorant set list and never
		/// cleared, so it reflects the data as of that first call.
		/// </summary>
		protected IDictionary<Guid, ColorantSetListDS.ColorantSetRow> colorantSetRowCache;
		/// <summary>
		/// Filled one OID at a time by GetColorantSet; an OID with no stored set is kept with a
		/// null value so it is not queried again.
		/// </summary>
		protected IDictionary<Guid, ColorantSetBO> colorantSetCache;
		#endregion Fields

		#region Ctor
		public SearchController() : base(new Selratia.Framework.DummyNavigator())
		{
			// Double-checked lock on the type object, so concurrent first constructions read the
			// file only once.
			if (defaultSearchBOAsString == null)
			{
				lock (typeof(SearchController))
				{
					if (defaultSearchBOAsString == null)
					{
						try
						{
							defaultSearchBOAsString = ExtendedSearchBo.CreateFromFile(ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.UserConfigurationPath, "RecipeSearch.csf")).ToXMLString();
						}
						catch (Exception)
						{
							// Any failure to find, read or parse the file falls back to an empty
							// search, and that fallback is cached, so the file is not retried
							// until SaveToDefaultSearch writes it.
							defaultSearchBOAsString = new ExtendedSearchBo().ToXMLString();//Default;
						}
					}
				}
			}
			// Assigned through the property so the custom result columns get added to the result
			// table.
			ExtendedSearchBO = ExtendedSearchBo.CreateFromXmlString(defaultSearchBOAsString);

			// Connect between SampleBO in SearchController and ReferenceColor
			ExtendedSearchBO.ReferenceColorSet.ReferenceColor.SampleBo.State = base.State;
			// Removed again only in SearchFormClosed; Dispose does not unsubscribe.
			base.State.StateChanged += State_StateChanged;
		}
		#endregion Ctor

		#region IDisposable
		public void Dispose()
		{
		}
		#endregion IDisposable

		/// <summary>
		/// Writes the file first, then refreshes the shared snapshot so controllers created later
		/// start from this search.
		/// </summary>
		internal void SaveToDefaultSearch()
		{
			ExtendedSearchBO.SaveToFile(this.fileType);
			defaultSearchBOAsString = ExtendedSearchBO.ToXMLString();
		}

		/// <summary>
		/// Must run when the form closes; otherwise State keeps a reference to this controller
		/// through the handler.
		/// </summary>
		internal void SearchFormClosed()
		{
			base.State.StateChanged -= State_StateChanged;
		}

		#region Properties
		public ExtendedRecipeSearchForm ExtendedRecipeSearchForm
		{
			get
			{
				return this.extendedRecipeSearchForm;
			}
			internal set
			{
				this.extendedRecipeSearchForm = value;
			}
		}


		public ExtendedSearchBo ExtendedSearchBO
		{
			get
			{
				return this.extendedSearchBO;
			}
			private set
			{
				// Reference comparison: assigning the current instance again adds no columns and
				// raises no event.
				if (extendedSearchBO != value)
				{
					extendedSearchBO = value;

					// Ensures a result-table column named by each result custom property type ID;
					// FillCustomProperties later writes values into columns by these IDs.
					IEnumerator<Selratia.Biz.Interfaces.ICustomPropertyType> customPropertyTypes = ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForTable(CustomPropertiesType.RESULT);
					while (customPropertyTypes.MoveNext())
					{
						Selratia.Biz.Interfaces.ICustomPropertyType customPropertyType = customPropertyTypes.Current;
						if (!extendedSearchBO.SearchResultSet.DataTable.Columns.Contains(customPropertyType.ID))
						{
							extendedSearchBO.SearchResultSet.DataTable.Columns.Add(customPropertyType.ID);
						}
					}
					if (this.ExtendedSearchBOChanged != null)
					{
						this.ExtendedSearchBOChanged(this, new EventArgs());
					}
				}
			}
		}

		public MainController MainController
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return mainController;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				mainController = value;
			}
		}

		/// <summary>
		/// this occurs when a new extended search bo object is loaded
		/// </summary>
		public event System.EventHandler ExtendedSearchBOChanged;

		/// <summary>
		/// The setter copies the given sample into the existing one with Set, so the instance bound
		/// to State in the constructor stays in place.
		/// </summary>
		public SampleBO SampleBO
		{
			get
			{
				return this.ExtendedSearchBO.ReferenceColorSet.ReferenceColor.SampleBo;
			}
			set
			{
				this.ExtendedSearchBO.ReferenceColorSet.ReferenceColor.SampleBo.Set(value);
			}
		}

		internal ReferenceColor.CalculationModeEnum CalculationMode
		{
			get
			{
				return this.ExtendedSearchBO.ReferenceColorSet.ReferenceColor.CalculationMode;
			}
			set
			{
				this.ExtendedSearchBO.ReferenceColorSet.ReferenceColor.CalculationMode = value;
			}
		}
		#endregion

		#region Interface
		public void CloseForm()
		{
			this.ExtendedRecipeSearchForm.Close();
		}

		/// <summary>
		/// Shown modally with the search form as owner and disposed once it closes.
		/// </summary>
		public void ToCatalogShadeSelection()
		{
			var catalogShadeSelectionForm = new CatalogShadeSelectionForm { SampleBO = this.SampleBO, AutoApplyRenderCorrection = true };
			catalogShadeSelectionForm.ShowDialog(this.extendedRecipeSearchForm);
			catalogShadeSelectionForm.Dispose();
		}

		public void ToManualSpectrumInputForm()
		{
			var manualSpectrumInputForm = new Selratia.RecipeCalculation.PopupDialogs.ManualSpectrumInputForm { SampleBO = this.SampleBO };
			manualSpectrumInputForm.ShowDialog(this.extendedRecipeSearchForm);
			manualSpectrumInputForm.Dispose();
		}


		/// <summary>
		/// Starts a measurement whose result lands in State under SampleSpectrumBOStateKey, which
		/// State_StateChanged then applies to the sample.
		/// </summary>
		public void ToSpectrumMeasureForm()
		{
			try
			{
				var literalService = Literals.Instance;

				TaskArgumentContainer taskArgumentContainer = new TaskArgumentContainer
				{
					DataObject = null,
					ParentState = base.State
				};

				// Create spectrum if not already
				if (!base.State.Contains(SampleSpectrumBOStateKey))
				{
					// Created only once per State and reused by later measurements; its name
					// matches the case handled in State_StateChanged.
					var spectrum = new SpectrumBO(base.State, "SearchController.SpectrumBO");

					base.State[SampleSpectrumBOStateKey] = spectrum;
				}

				taskArgumentContainer.ParentObjectKey = SampleSpectrumBOStateKey;

				taskArgumentContainer.Message = literalService.GetLiteral("MEASURE_OVER_WHITE");
				EMeasApi.MeasureSpectrum(taskArgumentContainer);
			}
			catch (Exception e)
			{
				// Any failure is shown as a fatal error dialog and is not rethrown.
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

		/// <summary>
		/// As the name says, here the user is guided to a result page.
		/// </summary>
		public void ToResultPage(ResultDS resultDs)
		{
			// Null means every tab page validated; otherwise the page holding the invalid control
			// is returned and shown.
			RootControl invalidTabPage = this.ExtendedRecipeSearchForm.IsValid();

			if (invalidTabPage == null)
			{
				// One result reruns the form's search filtered to that Result_OID; any other
				// count, including zero, fills the result table directly, and zero leaves it
				// empty.
				if (resultDs.Result.Count == 1)
				{
					this.extendedSearchBO.StandardPropertiesSet.StandardProperties.DataRow.Result_OID = resultDs.Result[0].Result_OID;
					this.extendedRecipeSearchForm.ExecuteSearch(true);
				}
				else
				{
					this.ExtendedRecipeSearchForm.CollectData();
					this.extendedSearchBO.SearchResultSet.Clear();
					var referenceColor = this.extendedSearchBO.ReferenceColorSet.ReferenceColor;
					// Captured once before the loop so every row is render-corrected against the
					// same starting flag.
					var oldRenderCorrectedFlag = referenceColor.SampleBo.RenderCorrected;
					foreach (ResultDS.ResultRow row in resultDs.Result)
					{
						var searchResult = new SearchResult(this.extendedSearchBO.SearchResultSet, row);
						// Deltas against the reference L, a, b only make sense when the reference
						// color is part of the search; otherwise they are cleared.
						if (referenceColor.DataRow.IncludeInSearch)
						{
							searchResult.ApplyRenderCorrection(null, oldRenderCorrectedFlag);
							searchResult.SetDeltaValues(referenceColor.DataRow.L, referenceColor.DataRow.a, referenceColor.DataRow.b);
						}
						else
						{
							searchResult.ClearDeltaValues();
						}
					}
					this.FillColorantSetNames();
					// Accepting changes leaves the freshly built rows unmarked as added or
					// modified.
					this.extendedSearchBO.SearchResultSet.DataTable.AcceptChanges();
					this.extendedRecipeSearchForm.GotoResultTabPage();
				}
			}
			else
			{
				this.extendedRecipeSearchForm.GotoTabPageWithControl(invalidTabPage);
			}
		}

		/// <summary>
		/// Only the first selected result is saved or opened; the rest of the selection only
		/// affects which correction options the dialog enables.
		/// </summary>
		internal void ToRecipeCorrect()
		{
			var selectedSearchResults = this.extendedRecipeSearchForm.recipeSearchResultControl.GetSelectedSearchResults();
			if (selectedSearchResults.Count == 0)
				return;

			var autoCorrectedRecipes = new List<SearchResult>();
			bool differentResults = false;
			Guid lastResult = Guid.Empty;
			int lastResultType = (int)RESULT_TYPE.COLORMATCH_TEMPLATE;
			// Holding Alt keeps auto-corrected results from counting, so the auto-corrected option
			// stays disabled.
			bool altPressed = (Control.ModifierKeys & Keys.Alt) == Keys.Alt;
			foreach (var searchResult in selectedSearchResults)
			{
				if (!altPressed && searchResult.DataRow.AutoCorrectionState == (int)AUTO_CORRECTION_STATE.SUCCESSFULL)
				{
					autoCorrectedRecipes.Add(searchResult);
				}
				if (lastResult != searchResult.DataRow.Result_OID)
				{
					differentResults |= (lastResultType != (int)RESULT_TYPE.COLORMATCH_TEMPLATE);
				}
				lastResultType = searchResult.DataRow.RecipeType;
			}
			// Adds the last row's type, which the loop otherwise only checks on a following
			// iteration. Example: types TEMPLATE then COLORMATCH give false inside the loop and
			// true here.
			differentResults |= (lastResultType != (int)RESULT_TYPE.COLORMATCH_TEMPLATE);

			SelectCorrectionTypeForm selectCorrectionTypeForm = new SelectCorrectionTypeForm();
			SEARCH_AND_CORRECT_TYPE searchAndCorrectType = SEARCH_AND_CORRECT_TYPE.NONE;

			int dialogOptionCounter = 0;
			var _principal = ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal;
			bool correctOriginalRecipeAllowed = _principal.HasColibriPermission(Selratia.Permissions.Permission.RecipeOpenMasterAllowed);

			// The && binds first: correcting the original is offered with the master-recipe
			// permission, or with the correct-recipe permission when the selection holds
			// non-template results.
			if (correctOriginalRecipeAllowed || differentResults && _principal.HasColibriPermission(Selratia.Permissions.Permission.CorrectRecipeAllowed))
			{
				++dialogOptionCounter;
				selectCorrectionTypeForm.EnableOriginal = true;
				if (dialogOptionCounter == 1)
				{
					searchAndCorrectType = SEARCH_AND_CORRECT_TYPE.ORIGINAL;
				}
			}
			else
			{
				selectCorrectionTypeForm.EnableOriginal = false;
			}

			// Copying is always offered, so the dialog never has every option disabled.
			++dialogOptionCounter;
			selectCorrectionTypeForm.EnableCopy = true;
			if (dialogOptionCounter == 1)
			{
				searchAndCorrectType = SEARCH_AND_CORRECT_TYPE.COPY;
			}

			var searchResult0 = selectedSearchResults[0];
			// A physical sample option exists only when the first selected result has a sequence
			// above 1.
			if (searchResult0.DataRow.ResultSequence > 1)
			{
				++dialogOptionCounter;
				selectCorrectionTypeForm.EnablePhysicalSample = true;

				if (dialogOptionCounter == 1)
				{
					searchAndCorrectType = SEARCH_AND_CORRECT_TYPE.PHYSICAL_SAMPLE;
				}
			}
			else
			{
				selectCorrectionTypeForm.EnablePhysicalSample = false;
			}

			if (this.extendedSearchBO.ReferenceColorSet.ReferenceColor.DataRow.IncludeInSearch)
			{
				++dialogOptionCounter;
				selectCorrectionTypeForm.EnableSearchedColor = true;
				if (dialogOptionCounter == 1)
				{
					searchAndCorrectType = SEARCH_AND_CORRECT_TYPE.REFERENCE_COLOR;
				}
			}
			else
			{
				selectCorrectionTypeForm.EnableSearchedColor = false;
			}

			if (autoCorrectedRecipes.Count > 0)
			{
				++dialogOptionCounter;
				selectCorrectionTypeForm.EnableAutoCorrected = true;
				if (dialogOptionCounter == 1)
				{
					searchAndCorrectType = SEARCH_AND_CORRECT_TYPE.AUTO_CORRECTED;
				}
			}
			else
			{
				selectCorrectionTypeForm.EnableAutoCorrected = false;
			}

			var dialogResult = selectCorrectionTypeForm.ShowDialog();
			selectCorrectionTypeForm.Dispose();

			// Any result other than OK, such as closing the dialog, ends the method at the next
			// check without saving anything.
			if (dialogResult == DialogResult.OK)
			{
				searchAndCorrectType = selectCorrectionTypeForm.SearchAndCorrectType;
			}
			else
			{
				searchAndCorrectType = SEARCH_AND_CORRECT_TYPE.NONE;
			}

			if (searchAndCorrectType == SEARCH_AND_CORRECT_TYPE.NONE)
			{
				return;
			}

			// prepare for save
			var resultFolderOID = Guid.Empty;
			string resultName = "";
			// The same new ID keys both the cloned custom properties and the new result saved
			// below, so the two stay linked.
			Guid newUUID = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

			Literals literalService = Literals.Instance;
			var prefix = searchAndCorrectType == SEARCH_AND_CORRECT_TYPE.AUTO_CORRECTED ? literalService["AUTOCORRECTED_PREFIX"] : literalService["COPY_OF_PREFIX"];
			var suffix = searchAndCorrectType == SEARCH_AND_CORRECT_TYPE.AUTO_CORRECTED ? literalService["AUTOCORRECTED_SUFFIX"] : literalService["COPY_OF_SUFFIX"];

			// The first result's custom properties are cloned under the new ID; they are saved
			// only if a new recipe row is created.
			var customPropertiesContainer = ColibriBusinessObjectFactory
				.GetCustomPropertyContainerForResult(searchResult0.DataRow.Result_OID)
				.CloneProperties(newUUID);

			// Every option except ORIGINAL creates a new recipe, so the user picks a name and
			// folder; ORIGINAL reopens the existing result.
			if (searchAndCorrectType != SEARCH_AND_CORRECT_TYPE.ORIGINAL)
			{
				// Save Properties or ask
				var saveRecipeForm = new SaveRecipeForm();
				PropertiesBO customPropertiesBO = new PropertiesBO(customPropertiesContainer.PropertiesDS);

				foreach (var cpRow in customPropertiesBO.DataSet.Property)
				{
					// Marks the cloned rows as new so they are inserted for the new result instead
					// of updating the source's rows.
					cpRow.SetAdded();
				}

				// Apply customPropertyVisibilityProperties
				var ResDS = Results.GetResult(searchResult0.DataRow.Result_OID);
				if (ResDS.Result.Count > 0)
				{
					// The template blob of the last result row supplies the hidden and
					// mandatory-visible property lists for the save dialog.
					InplaceBlobber.Instance.LoadBlob(ResDS.Result[ResDS.Result.Count - 1], BlobType.ResultTemplateData);
					var templateReader = new Biz.Temporary.ColormatchTemplateBO();
					templateReader.Set(ResDS.Result[ResDS.Result.Count - 1].TemplateData);
					customPropertiesBO.UpdateVisibility(
						templateReader.TheCustomPropertiesControlStateRow.ListOfHiddenProperties,
						templateReader.TheCustomPropertiesControlStateRow.ListOfVisibleMandatoryProperties);

					var overwriteCustomPropertiesIds = ColibriStatus.GetOverwriteCustomPropertiesIds();
					if (overwriteCustomPropertiesIds.Count > 0)
					{
						foreach (var cp in customPropertiesBO.PropertySet)
						{
							if (overwriteCustomPropertiesIds.Contains(cp.PropertyType.ID))
							{
								// Properties in the overwrite list start empty, so the copy does
								// not carry the source's value into the dialog.
								cp.DataRow.Value = "";
							}
						}
					}
				}

				saveRecipeForm.CustomProperties = customPropertiesBO;
				saveRecipeForm.RecipeName = prefix + searchResult0.DataRow.Name + suffix;

				var physicalFolderSearchDialogResult = saveRecipeForm.ShowDialog();
				saveRecipeForm.Dispose();

				// Cancel stops here, before any result or property is saved.
				if (physicalFolderSearchDialogResult == DialogResult.Cancel)
				{
					return;
				}

				resultFolderOID = saveRecipeForm.FolderOID;
				resultName = saveRecipeForm.RecipeName;
			}

			// Save copy
			Guid selectedResultOID = Guid.Empty;
			ResultDS correctionRecipe = null;
			switch (searchAndCorrectType)
			{
				case SEARCH_AND_CORRECT_TYPE.ORIGINAL:
					selectedResultOID = searchResult0.DataRow.Result_OID;
					break;
				case SEARCH_AND_CORRECT_TYPE.REFERENCE_COLOR:
					correctionRecipe = searchResult0.SaveOriginalAsNewResult(true, resultFolderOID, resultName, RESULT_TYPE.COLORMATCH, newUUID);
					selectedResultOID = correctionRecipe.Result[0].Result_OID;
					break;
				case SEARCH_AND_CORRECT_TYPE.AUTO_CORRECTED:
					correctionRecipe = searchResult0.SaveCorrectedAsNewResult(resultFolderOID, resultName, RESULT_TYPE.COLORMATCH, newUUID);
					selectedResultOID = correctionRecipe.Result[0].Result_OID;
					break;
				case SEARCH_AND_CORRECT_TYPE.COPY:
					correctionRecipe = searchResult0.SaveOriginalAsNewResult(false, resultFolderOID, resultName, RESULT_TYPE.COLORMATCH, newUUID);
					selectedResultOID = correctionRecipe.Result[0].Result_OID;
					break;
				case SEARCH_AND_CORRECT_TYPE.PHYSICAL_SAMPLE:
					correctionRecipe = searchResult0.SaveOriginalAsNewResultWithPhysicalAsStandard(resultFolderOID, resultName, RESULT_TYPE.COLORMATCH, newUUID);
					// This save can return null, in which case the OID stays empty and nothing is
					// opened.
					if (correctionRecipe != null)
					{
						selectedResultOID = correctionRecipe.Result[0].Result_OID;
					}
					break;
			}

			// A new recipe gets its cloned properties saved and is opened directly; for ORIGINAL
			// the stored result is reloaded by OID.
			if (correctionRecipe != null && selectedResultOID != Guid.Empty)
			{
				customPropertiesContainer.Save();

				this.mainController.ToCorrectRecipe(correctionRecipe);
			}
			else if (selectedResultOID != Guid.Empty)
			{
				var resultDs = Selratia.BusinessLayer.Results.GetResult(selectedResultOID);
				this.mainController.ToCorrectRecipe(resultDs);
			}
		}

		/// <summary>
		/// The first call loads the whole colorant set list in one query; an OID that is not in it
		/// returns null.
		/// </summary>
		internal ColorantSetListDS.ColorantSetRow GetColorantSetListRow(Guid colorantSetOid)
		{
			ColorantSetListDS.ColorantSetRow result;
			if (this.colorantSetRowCache == null)
			{
				var colorantSetDataService = new Selratia.DataLayer.ColorantSetDO();
				var colorantSetListDsTemporary = new ColorantSetListDS();
				colorantSetDataService.GetColorantSetList(colorantSetListDsTemporary);
				this.colorantSetRowCache = new Dictionary<Guid, ColorantSetListDS.ColorantSetRow>(colorantSetListDsTemporary.ColorantSet.Count);
				foreach (ColorantSetListDS.ColorantSetRow colorantSetRow in colorantSetListDsTemporary.ColorantSet)
				{
					this.colorantSetRowCache[colorantSetRow.ColorantSet_OID] = colorantSetRow;
				}
			}
			this.colorantSetRowCache.TryGetValue(colorantSetOid, out result);
			return result;
		}

		internal ColorantSetBO GetColorantSet(Guid colorantSetOid)
		{
			if (this.colorantSetCache == null)
			{
				this.colorantSetCache = new Dictionary<Guid, ColorantSetBO>();
			}
			if (!this.colorantSetCache.ContainsKey(colorantSetOid))
			{
				var colorantSetDataService = new Selratia.DataLayer.ColorantSetDO();
				var colorantSetListDsTemporary = new ColorantSetDS();
				colorantSetDataService.GetColorantSet(colorantSetListDsTemporary, colorantSetOid);
				ColorantSetBO bo = null;
				if (colorantSetListDsTemporary.ColorantSet.Count > 0)
				{
					bo = new ColorantSetBO(colorantSetListDsTemporary);
					// A set whose color calculation changed its data set is written back before it
					// is cached.
					if (bo.ColorCalculationChangedDataSet)
					{
						colorantSetDataService.SaveColorantSet(bo);
					}
				}
				this.colorantSetCache[colorantSetOid] = bo;
			}
			ColorantSetBO result;
			this.colorantSetCache.TryGetValue(colorantSetOid, out result);
			return result;
		}

		/// <summary>
		/// Only rows that have a folder OID but no path yet are filled, so existing paths are kept.
		/// </summary>
		internal void FillFolderPathNames()
		{
			var folderBo = Folders.GetFolders(FolderType.Result, false);
			foreach (ExtendedSearchDS.SearchResultRow row in extendedSearchBO.SearchResultSet.DataTable)
			{
				if (row.IsFolderPathNull() && !row.IsFolder_OIDNull())
				{
					row.FolderPath = folderBo.GetFolderPath(row.Folder_OID);
				}
			}
		}

		/// <summary>
		/// Rows whose colorant set is not in the cached list show "???" instead of staying null.
		/// </summary>
		internal void FillColorantSetNames()
		{
			foreach (ExtendedSearchDS.SearchResultRow row in extendedSearchBO.SearchResultSet.DataTable)
			{
				if (row.IsColorantSetNameNull() && !row.IsColorantSet_OIDNull())
				{
					Biz.Datasets.ColorantSetListDS.ColorantSetRow colorantSetRow = this.GetColorantSetListRow(row.ColorantSet_OID);
					row.ColorantSetName = colorantSetRow != null ? colorantSetRow.Name : "???";
				}
			}
		}

		/// <summary>
		/// Loads the custom properties of all result rows in one query and copies each value into
		/// the column named by its property type ID.
		/// </summary>
		internal void FillCustomProperties()
		{
			PropertiesDS propertiesDs = new PropertiesDS();
			HashSet<Guid> used = new HashSet<Guid>();
			int count = 0;
			foreach (ExtendedSearchDS.SearchResultRow row in extendedSearchBO.SearchResultSet.DataTable)
			{
				// One retrieve criterion per distinct Result_OID, numbered from 0. Example: rows
				// A, A, B give criteria 0:A and 1:B.
				if (!used.Contains(row.Result_OID))
				{
					used.Add(row.Result_OID);
					propertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(count, "Result", row.Result_OID);
					count++;
				}
			}
			using (var customPropertiesDO = new Selratia.DataLayer.CustomPropertiesDO())
			{
				customPropertiesDO.GetProperty(propertiesDs);
			}
			// Groups the returned properties by Record_OID so each row finds its own values with
			// one dictionary lookup.
			var group = new Dictionary<Guid, List<PropertiesDS.PropertyRow>>();
			foreach (PropertiesDS.PropertyRow property in propertiesDs.Property)
			{
				if (!group.ContainsKey(property.Record_OID))
				{
					group.Add(property.Record_OID, new List<PropertiesDS.PropertyRow>());
				}
				var list = group[property.Record_OID];
				list.Add(property);
			}
			foreach (ExtendedSearchDS.SearchResultRow searchResult in extendedSearchBO.SearchResultSet.DataTable)
			{
				List<PropertiesDS.PropertyRow> list;
				if (group.TryGetValue(searchResult.Result_OID, out list))
				{
					foreach (PropertiesDS.PropertyRow property in list)
					{
						searchResult[property.PropertyType_ID] = property.Value;
					}
				}
			}
		}
		#endregion

		#region Private

		protected bool isBusy;
		/// <summary>
		/// Plain flag; nothing here sets or reads it.
		/// </summary>
		public bool IsBusy
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.isBusy;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				this.isBusy = value;
			}
		}

		#endregion Private

		#region Event Handlers
		/// <summary>
		/// Only the spectrum key does work; the other two listed keys are ignored on purpose by
		/// their empty cases.
		/// </summary>
		private void State_StateChanged(object sender, StateChangedEventArgs e)
		{
			switch (e.Key)
			{
				case "SearchController.SampleBO":
					break;

				case SampleSpectrumBOStateKey:
					break;

				case "SearchController.SpectrumBO":
					{
						// Clears the old spectrum tables, puts the measured spectrum in as the
						// over-white spectrum at index 0, then accepts changes so the sample is
						// left unmodified.
						this.SampleBO.ClearSpectrumTables();
						var overWhiteSpectrumBo = this.State[SampleSpectrumBOStateKey] as SpectrumBO;
						this.SampleBO.SetOverWhiteSpectrum((SpectrumDS)overWhiteSpectrumBo, 0);
						this.SampleBO.AcceptChanges();
					}
					break;
			}
		}

		#endregion
	}
}
