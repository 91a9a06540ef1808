/*
 * Runs the colorant set administration screens by keeping all working data in the navigator's
 * shared State dictionary, under the string keys declared beside each property. That data covers
 * the open set, spectrum conditions, backings, calibration samples, the selected ingredient,
 * expert system tables and edit modes, and the To... methods move between views by name through
 * Navigate. A set must be opened or created first: that step merges spectrum conditions from the
 * current driver, the set and its calibration samples, then selects one. The selected condition
 * filters the set and scopes how calibration samples are loaded and saved, while ingredient edits,
 * backing edits and measurements read and write the same State entries.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Selratia.BusinessObject;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;
using Selratia.Framework;
using Selratia.Ui.Message;
using Selratia.Ui.Message.Windows;
using Selratia.BusinessLayer;
using Selratia.Data;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Specify.Domain;
using Selratia.Localization.Abstractions;
using Selratia.Biz.Datasets;
using Selratia.Data.ColorantSet;
using Selratia.Services;


namespace Selratia.Admin
{
    public class ColorantSetAdminController : ControllerBase
    {
        private readonly Literals literals;
        /// <summary>
        /// Resolved once for the whole type; if ServiceLocator.ObjectFactory is null when the type
        /// initializes, the field stays null for the process lifetime. It is passed to every
        /// spectrum condition compatibility check in ToEditBacking.
        /// </summary>
        private static readonly Selratia.Spectrometer.Abstractions.Interfaces.IInstrumentTypeService InstrumentTypeService = ServiceLocator.ObjectFactory?.Create<Selratia.Spectrometer.Abstractions.Interfaces.IInstrumentTypeService>();

        public ColorantSetAdminController(Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators.Navigator nav) : base(nav)
        {
            // Source of the localized captions and texts shown in this controller's message boxes.
            literals = Literals.Instance;
        }

        public const string INDUSTRY_SUB_INDUSTRY = "IndustrySubIndustry";

        /// <summary>
        /// Loaded lazily: the first read with no State entry calls setIndustriesSubIndustries,
        /// which stores the loaded dataset through the setter below, and later reads return the
        /// cached entry. If the loader stores null, every read triggers a new load.
        /// </summary>
        public Selratia.Biz.Datasets.IndustrySubIndustryDS IndustrySubIndustry
        {
            get
            {
                if (State[INDUSTRY_SUB_INDUSTRY] == null)
                {
                    this.setIndustriesSubIndustries();
                }
                return State[INDUSTRY_SUB_INDUSTRY] as Selratia.Biz.Datasets.IndustrySubIndustryDS;
            }
            set { State[INDUSTRY_SUB_INDUSTRY] = value; }
        }


        public const string BACKINGS = "Backings";

        /// <summary>
        /// Lazy in the same way as IndustrySubIndustry; setBackings fills the entry on first read,
        /// and ToEditBacking reloads it after the backing dialog closes.
        /// </summary>
        public Selratia.BusinessObject.SampleBO Backings
        {
            get
            {
                if (State[BACKINGS] == null)
                {
                    this.setBackings();
                }
                return State[BACKINGS] as Selratia.BusinessObject.SampleBO;
            }
            set { State[BACKINGS] = value; }
        }


        public const string SELECTED_BACKING = "SelectedBacking";

        public Selratia.BusinessObject.SampleBO SelectedBacking
        {
            get { return State[SELECTED_BACKING] as Selratia.BusinessObject.SampleBO; }
            set { State[SELECTED_BACKING] = value; }
        }


        public const string BACKING_WHITE_SPECTRUM = "BackingWhiteSpectrum";

        public Selratia.BusinessObject.SpectrumBO BackingWhiteSpectrum
        {
            get { return State[BACKING_WHITE_SPECTRUM] as Selratia.BusinessObject.SpectrumBO; }
            set { State[BACKING_WHITE_SPECTRUM] = value; }
        }


        public const string BACKING_BLACK_SPECTRUM = "BackingBlackSpectrum";

        public Selratia.BusinessObject.SpectrumBO BackingBlackSpectrum
        {
            get { return State[BACKING_BLACK_SPECTRUM] as Selratia.BusinessObject.SpectrumBO; }
            set { State[BACKING_BLACK_SPECTRUM] = value; }
        }

        
        public const string COLORANT_SET = "ColorantSet";

        public Selratia.BusinessObject.ColorantSetBO ColorantSet
        {
            get { return State[COLORANT_SET] as Selratia.BusinessObject.ColorantSetBO; }
            set { State[COLORANT_SET] = value; }
        }


        public const string SPECTRUM_CONDITIONS = "SpectrumConditions";

        public Selratia.BusinessObject.SpectrumConditionsBO SpectrumConditions
        {
            get { return State[SPECTRUM_CONDITIONS] as Selratia.BusinessObject.SpectrumConditionsBO; }
            set { State[SPECTRUM_CONDITIONS] = value; }
        }


        public const string SELECTED_SPECTRUM_CONDITION = "SelectedSpectrumCondition";
        /// <summary>
        /// The selected condition is the one used to load, save and filter calibration data and
        /// ingredients.
        /// </summary>
        public Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow SelectedSpectrumCondition
        {
            get { return State[SELECTED_SPECTRUM_CONDITION] as Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow; }
            // Storing a condition also filters the open ColorantSet, so ColorantSet must already
            // be in State before any assignment. OpenColorantSet and InitNewColorantSet store the
            // set first for this reason. Null is passed through to ApplyFilter as well.
            set { State[SELECTED_SPECTRUM_CONDITION] = value;
                ColorantSet.ApplyFilter(value);
            }
        }


        public const string CALIBRATION_SAMPLES = "CalibrationSamples";

        public Selratia.BusinessObject.CalibrationSampleBO CalibrationSamples
        {
            get { return State[CALIBRATION_SAMPLES] as Selratia.BusinessObject.CalibrationSampleBO; }
            set { State[CALIBRATION_SAMPLES] = value; }
        }


        public const string CALIBRATION_SAMPLE_WHITE_SPECTRUM = "CalibrationSampleWhiteSpectrum";

        public Selratia.BusinessObject.SpectrumBO CalibrationSampleWhiteSpectrum
        {
            get { return State[CALIBRATION_SAMPLE_WHITE_SPECTRUM] as Selratia.BusinessObject.SpectrumBO; }
            set { State[CALIBRATION_SAMPLE_WHITE_SPECTRUM] = value; }
        }


        public const string CALIBRATION_SAMPLE_BLACK_SPECTRUM = "CalibrationSampleBlackSpectrum";

        public Selratia.BusinessObject.SpectrumBO CalibrationSampleBlackSpectrum
        {
            get { return State[CALIBRATION_SAMPLE_BLACK_SPECTRUM] as Selratia.BusinessObject.SpectrumBO; }
            set { State[CALIBRATION_SAMPLE_BLACK_SPECTRUM] = value; }
        }


        public const string INGREDIENTS_OF_CALIBRATION_SAMPLES = "IngredientsOfCalibrationSamples";

        public Selratia.Biz.Datasets.ColorantSetDS.IngredientRow[] IngredientsOfCalibrationSamples
        {
            get { return State[INGREDIENTS_OF_CALIBRATION_SAMPLES] as Selratia.Biz.Datasets.ColorantSetDS.IngredientRow[]; }
            set { State[INGREDIENTS_OF_CALIBRATION_SAMPLES] = value; }
        }

        public const string CURRENT_INGREDIENT_TYPE = "CurrentIngredientType";
        /// <summary>
        /// This is an unboxing cast, so reading it before a value has been stored throws
        /// NullReferenceException. The same holds for CurrentIngredientColor, EditMode, EditorMode,
        /// ForceAsDefaultIngredient and PreferredScientificEngineModel.
        /// </summary>
        public IngredientType CurrentIngredientType
        {
            get { return (IngredientType)State[CURRENT_INGREDIENT_TYPE]; }
            set { State[CURRENT_INGREDIENT_TYPE] = value; }
        }


        public const string CURRENT_INGREDIENT_COLOR = "CurrentIngredientColor";

        public IngredientColor CurrentIngredientColor
        {
            get { return (IngredientColor)State[CURRENT_INGREDIENT_COLOR]; }
            set { State[CURRENT_INGREDIENT_COLOR] = value; }
        }


        public const string SELECTED_INGREDIENT = "SelectedIngredient";

        public DataRowView SelectedIngredient
        {
            get { return State[SELECTED_INGREDIENT] as DataRowView; }
            set { State[SELECTED_INGREDIENT] = value; }
        }

        /// <summary>
        /// Derived from SelectedIngredient rather than stored separately. It returns null when
        /// nothing is selected or when the selected view's row is not an IngredientRow.
        /// </summary>
        public Selratia.Biz.Datasets.ColorantSetDS.IngredientRow SelectedIngredientRow
        {
            get
            {
                DataRowView drv = this.State[SELECTED_INGREDIENT] as DataRowView;
                
                return drv != null ? drv.Row as Selratia.Biz.Datasets.ColorantSetDS.IngredientRow : null;
            }
        }

        
        

        public const string EXPERT_DATA = "ExpertData";
        /// <summary>
        /// Expert system data for the open colorant set, filled by setExpertData. ExpertSystem
        /// below holds the unscoped administration data from setExpertSystem.
        /// </summary>
        public ExpertSystemAdminDS ExpertData
        {
            get { return State[EXPERT_DATA] as ExpertSystemAdminDS; }
            set { State[EXPERT_DATA] = value; }
        }


        public const string EXPERT_SYSTEM = "ExpertSystem";
        /// <summary>
        /// Filled by setExpertSystem when the expert system editor opens, and written back by
        /// SaveExpertSystem.
        /// </summary>
        public ExpertSystemAdminDS ExpertSystem
        {
            get { return State[EXPERT_SYSTEM] as ExpertSystemAdminDS; }
            set { State[EXPERT_SYSTEM] = value; }
        }


        public const string EXPERT_GROUP = "ExpertGroup";
        public ArrayList ExpertGroup
        {
            get { return State[EXPERT_GROUP] as ArrayList; }
            set { State[EXPERT_GROUP] = value; }
        }


        public const string EXPERT_ASSIGNED_GROUP = "ExpertAssignedGroup";
        public ArrayList ExpertAssignedGroup
        {
            get { return State[EXPERT_ASSIGNED_GROUP] as ArrayList; }
            set { State[EXPERT_ASSIGNED_GROUP] = value; }
        }


        public const string EXPERT_OPTION = "ExpertOption";
        public ArrayList ExpertOption
        {
            get { return State[EXPERT_OPTION] as ArrayList; }
            set { State[EXPERT_OPTION] = value; }
        }


        public const string EXPERT_ASSIGNED_OPTION = "ExpertAssignedOption";
        public ArrayList ExpertAssignedOption
        {
            get { return State[EXPERT_ASSIGNED_OPTION] as ArrayList; }
            set { State[EXPERT_ASSIGNED_OPTION] = value; }
        }


        public const string EXPERT_KEY = "ExpertKey";
        public ArrayList ExpertKey
        {
            get { return State[EXPERT_KEY] as ArrayList; }
            set { State[EXPERT_KEY] = value; }
        }


        public const string EXPERT_ASSIGNED_KEY = "ExpertAssignedKey";
        public ArrayList ExpertAssignedKey
        {
            get { return State[EXPERT_ASSIGNED_KEY] as ArrayList; }
            set { State[EXPERT_ASSIGNED_KEY] = value; }
        }


        public const string SELECTED_EXPERT_ITEM = "SelectedExpertItem";
        public object SelectedExpertItem
        {
            get { return State[SELECTED_EXPERT_ITEM]; }
            set { State[SELECTED_EXPERT_ITEM] = value; }
        }


        public const string EDIT_MODE = "EditMode";

        public COLORANTSET_EDIT_MODE EditMode
        {
            get { return (COLORANTSET_EDIT_MODE)State[EDIT_MODE]; }
            set { State[EDIT_MODE] = value; }
        }


        public const string EDITOR_MODE = "EditorMode";

        public COLORANTSET_EDITOR_MODE EditorMode
        {
            get { return (COLORANTSET_EDITOR_MODE)State[EDITOR_MODE]; }
            set { State[EDITOR_MODE] = value; }
        }

        public const string FORCE_AS_DEFAULT_INGREDIENT = "ForceAsDefaultIngredient";

        /// <summary>
        /// ToEditIngredient resets this to ColorGroup.None before opening the ingredient editor.
        /// </summary>
        public ColorGroup ForceAsDefaultIngredient
        {
            get { return (ColorGroup)State[FORCE_AS_DEFAULT_INGREDIENT]; }
            set { State[FORCE_AS_DEFAULT_INGREDIENT] = value; }
        }


        public const string PREFERRED_MODEL = "PreferredModel";

        public ScientificEngineModel PreferredScientificEngineModel
        {
            get { return (ScientificEngineModel)State[PREFERRED_MODEL]; }
            set { State[PREFERRED_MODEL] = value; }
        }


        public void ToColorantSetEditor()
        {
            this.Navigate("ColorantSetEditor");
        }

        public void ToColorantSetProperties()
        {
            this.Navigate("ColorantSetProperties");
        }

        /// <summary>
        /// EditorMode is stored before navigating so the target view can read which mode it was
        /// opened in.
        /// </summary>
        public void ToOpenColorantSet()
        {
            this.EditorMode = COLORANTSET_EDITOR_MODE.EDIT_COLORANTSET;
            Navigate("OpenColorantSet");
        }
        public void ToNewColorantSet()
        {
            EditorMode = COLORANTSET_EDITOR_MODE.NEW_COLORANTSET;
            Navigate("NewColorantSet");
        }
        
        /// <summary>
        /// Requires an open ColorantSet and a SelectedIngredient whose row is an IngredientRow.
        /// Expert data and the calibration samples for that ingredient, under the current spectrum
        /// condition, are loaded into State before the view opens.
        /// </summary>
        public void ToEditIngredient()
        {
            EditMode = COLORANTSET_EDIT_MODE.EDIT_INGREDIENT;
            ForceAsDefaultIngredient = ColorGroup.None;
            setExpertData(ColorantSet.ColorantSet_OID);
            LoadCalibrationSamples(SelectedIngredientRow.Ingredient_OID);
            Navigate("EditIngredient");
        }
        public void ToEditIngredientExpertSystem()
        {
            Navigate("EditIngredientExpertSystem");
        }
        /// <summary>
        /// Returns true when adding must stop: a non-binder ingredient while the set has no binder,
        /// after a message is shown. For example, CurrentIngredientType Colorant with HasBinder
        /// false shows the message and returns true. A binder always returns false.
        /// </summary>
        public bool ToNewIngredientCheck()
        {
            if ((CurrentIngredientType != IngredientType.Binder) && (ColorantSet.HasBinder == false))
            {
                MessageBox.Show(
                    literals.GetLiteral("NO_BINDER_DEFINED"),
                    literals.GetLiteral("EMPTY_COLORANT_SET"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                    );
                return true;
            }
            
            return false;
        }
        /// <summary>
        /// Fills defaults into the row that SelectedIngredient already wraps, rather than creating
        /// one. The context is disposed when the method returns, which is after Navigate.
        /// </summary>
        public void ToNewIngredient()
        {
            using var context = new EditIngredientForm.AddIngredientContext();

            EditMode = COLORANTSET_EDIT_MODE.NEW_INGREDIENT;

            // If SelectedIngredient is null or its row is not an IngredientRow, the following
            // assignments throw.
            Selratia.Biz.Datasets.ColorantSetDS.IngredientRow newIngredient = this.SelectedIngredient.Row as Selratia.Biz.Datasets.ColorantSetDS.IngredientRow;            

            // Every new ingredient gets a fresh sequential GUID as its key.
            newIngredient.Ingredient_OID = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            newIngredient.IngredientType = (int) CurrentIngredientType;
            newIngredient.ApprovedForDALTELIX = false;

            var objectFactory = ServiceLocator.ObjectFactory.Create<IColibriStatusPoco>();

            // Visibility is copied from the configured default user group visibility, stored as
            // its integer enum value.
            newIngredient.Visibility = (int)objectFactory.DefaultIngredientUserGroupVisibility.TypeEnum;

            newIngredient.Recommended = false;
            newIngredient.CreationDate = DateTime.UtcNow;
            newIngredient.Density = 1;
            newIngredient.IsConcCorr = false;

            // Binders get a binder concentration of 100, and the first binder added to a set
            // becomes the recommended one. When the set uses titer, the first ColorantSet row's
            // DefaultTiter is used; if that is null, the sub-industry default is used instead.
            if (CurrentIngredientType == IngredientType.Binder)
            {
                newIngredient.BindConc = 100;
                if (ColorantSet.HasBinder == false)
                    newIngredient.Recommended = true;                

                if (this.ColorantSet.HasTiter)
                {
                    if (this.ColorantSet.ColorantSet[0].IsDefaultTiterNull())
                        newIngredient.Titer = this.ColorantSet.ColorantSet[0].GetSubIndustryOrDefault().DefaultTiter;
                    else
                        newIngredient.Titer = this.ColorantSet.ColorantSet[0].DefaultTiter;
                }
            }
            else
            {
                // Colorants start at concentration 100, with an allowed range of 0 to 100 and no
                // binder share.
                newIngredient.Conc = 100;                
                newIngredient.BindConc = 0;
                newIngredient.MinConc = 0;
                newIngredient.MaxConc = 100;
            }

            // the data have to be prepared before we show the dialog, since DataGridViews etc. are connected (see UserIngredientData...)
            setExpertData(ColorantSet.ColorantSet_OID);

            this.Navigate("EditIngredient");
        }

        /// <summary>
        /// Pending changes to the set are saved first. This happens even when the method then
        /// returns at one of the default white or default black checks below.
        /// </summary>
        public void ToEditCalibrationSamples()
        {
            if (ColorantSet.HasChanges())
            {
                SaveColorantSet();
            }
            // When the set works with a default white and the selected ingredient is that default
            // white, its samples cannot be edited here. A message is shown and nothing is loaded
            // or navigated.
            if (ColorantSet.IsWorkWithDefaultWhite && this.SelectedIngredientRow.IsDefaultWhite())
            {
                MessageBox.Show(
                    literals.GetLiteral("PLEASE_EDIT_SAMPLES_OF_DEFAULT_BINDER"),
                    literals.GetLiteral("EDIT_SAMPLES_OF_DEFAULT_WHITE_NOT_POSSIBLE"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                    );
                return;
            }
            // Same rule for the default black ingredient.
            if (this.ColorantSet.IsWorkWithDefaultBlack && this.SelectedIngredientRow.IsDefaultBlack())
            {
                MessageBox.Show(
                    literals.GetLiteral("PLEASE_EDIT_SAMPLES_OF_DEFAULT_BINDER"),
                    literals.GetLiteral("EDIT_SAMPLES_OF_DEFAULT_BLACK_NOT_POSSIBLE"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                    );
                return;
            }

            // Loads the samples under the current spectrum condition; without a selected condition
            // the editor receives an empty CalibrationSampleBO.
            LoadCalibrationSamples(this.SelectedIngredientRow.Ingredient_OID);

            Navigate("EditCalibrationSamples");
        }

        public void ToAddIngredient()
        {
            Navigate("AddIngredient");
        }

        /// <summary>
        /// Passes the shared State and the key that CalibrationSampleWhiteSpectrum reads, and gives
        /// no data object of its own.
        /// </summary>
        public void ToMeasureOverWhite()
        {
            var taskArgs = new TaskArgumentContainer
            {
                DataObject = null,
                ParentState = State,
                ParentObjectKey = CALIBRATION_SAMPLE_WHITE_SPECTRUM
            };
            EMeasApi.MeasureSpectrum(taskArgs);
        }

        /// <summary>
        /// One measurement call with two messages and two keys, the white and black calibration
        /// sample spectrum entries, paired in that order.
        /// </summary>
        public void ToMeasureOverWhiteAndBlack()
        {
            var taskArgs = new TaskArgumentContainer
            {
                DataObject = null,
                ParentState = State,
                Message = literals.GetLiteral("MEASURE_OVER_WHITE"),
                Message2 = literals.GetLiteral("MEASURE_OVER_BLACK"),
                ParentObjectKey = CALIBRATION_SAMPLE_WHITE_SPECTRUM,
                ParentObjectKey2 = CALIBRATION_SAMPLE_BLACK_SPECTRUM
            };
            EMeasApi.MeasureSpectrum(taskArgs);
        }

        /// <summary>
        /// Generic form for any State key, such as BACKING_WHITE_SPECTRUM or
        /// BACKING_BLACK_SPECTRUM.
        /// </summary>
        public void ToMeasure(String objectKey)
        {
            var taskArgs = new TaskArgumentContainer
            {
                DataObject = null,
                ParentState = State,
                ParentObjectKey = objectKey
            };
            EMeasApi.MeasureSpectrum(taskArgs);
        }

        public void ToEditColorantSet()
        {
            Navigate("EditColorantSet");
        }

        public void ToEditBacking()
        {
            ToEditBacking(false);
        }

        /// <summary>
        /// Shows the backing dialog modally. If the chosen backing's first spectrum condition is
        /// not compatible with the selected one, the outcome depends on the flag. When the flag is
        /// false, a warning is shown and the old backing is kept. When it is true, the user is
        /// asked to confirm, and then a compatible existing condition is selected or a copy is
        /// added. SelectedBacking changes only when the dialog returns OK and no branch returned
        /// early.
        /// </summary>
        public void ToEditBacking(bool allowChangeOfSpectrumConditions)
        {
            BackingForm backingForm = new BackingForm();

            DialogResult okResult = backingForm.ShowDialog();

            // Reloads backings whatever the dialog result, so any changes saved inside the dialog
            // are picked up even on cancel.
            setBackings();

            if (okResult != DialogResult.OK)
                return;

            if (!BusinessLayerHelper.IsSpectrumConditionCompatible(BusinessLayerHelper.GetSpectrumConditions(backingForm.SelectedBacking).SpectrumConditions[0], this.SelectedSpectrumCondition, BusinessObject.ColibriStatus.GetCompatibleWarningLevel(), InstrumentTypeService))
            {
                if (!allowChangeOfSpectrumConditions)
                {
                    MessageBoxHelper.Instance.Warning("CHANGE_IN_SPECTRUMCONDITIONS_NOT_ALLOWED");
                    return;
                }
                if (MessageBoxHelper.Instance.YesNoQuestion("CHANGE_IN_SPECTRUMCONDITIONS_ARE_YOU_SURE") == DialogResult.No)
                {
                    return; //we are not doing anything, because we want to return the backing before
                }

                Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow newSpectrumConditions =
                        BusinessLayerHelper.GetSpectrumConditions(backingForm.SelectedBacking).SpectrumConditions[0];

                bool newSpectrumConditionFound = false;
                // The first compatible condition in table order wins. Selecting it goes through
                // the property setter and therefore also refilters the colorant set.
                foreach (Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow existingSpectrumCondition in this.SpectrumConditions.SpectrumConditions)
                {
                    if (BusinessLayerHelper.IsSpectrumConditionCompatible(
                        newSpectrumConditions, existingSpectrumCondition, BusinessObject.ColibriStatus.GetCompatibleWarningLevel(), InstrumentTypeService))
                    {
                        newSpectrumConditionFound = true;
                        this.SelectedSpectrumCondition = existingSpectrumCondition;
                        break;
                    }
                }
                if (!newSpectrumConditionFound)
                {
                    // No compatible condition exists, so the backing's condition is copied into a
                    // new row of the current SpectrumConditions table and then selected.
                    SpectrumConditionsDS.SpectrumConditionsRow newSpectrumCondition =  this.SpectrumConditions.SpectrumConditions.NewSpectrumConditionsRow();
                    BusinessLayerHelper.CopyRow(SpectrumConditionsBO.ToSpectrumConditionsRow(newSpectrumConditions), newSpectrumCondition);
                    this.SpectrumConditions.SpectrumConditions.AddSpectrumConditionsRow(newSpectrumCondition);
                    this.SpectrumConditions = this.SpectrumConditions; // kick observers
                    this.SelectedSpectrumCondition = newSpectrumCondition;
                }
            }

            // Reached when the conditions were compatible, or after the selected condition was
            // switched to match the backing.
            SelectedBacking = backingForm.SelectedBacking;
        }

        public void ToEditExpertSystem()
        {
            setExpertSystem();
           
            this.Navigate("EditExpertSystem");
        }

        public void ToEditExpertSystemItem()
        {
            this.Navigate("EditExpertSystemItem");
        }

        
        /// <summary>
        /// Duplicates are removed before the set is stored, and the set is stored before spectrum
        /// conditions are merged and selected, because selecting one filters ColorantSet.
        /// </summary>
        public void OpenColorantSet(Selratia.BusinessObject.ColorantSetBO colorantSet)
        {
            colorantSet.RemoveDoublets();            
            ColorantSet = colorantSet;

            CalibrationSampleBO calibrationSamples = this.getAllCalibrationSamples(colorantSet.ColorantSet_OID);
            this.SetUniqueSpectrumConditions(colorantSet, calibrationSamples);

            Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow selectedSpectrumConditions = null;
            SpectrumConditionsDS.SpectrumConditionsDataTable spectrumConditionDataTable = SpectrumConditions.SpectrumConditions;
            // Prefers the first condition whose Origin does not contain "simulation", compared in
            // lower case. With origins "Simulation A", "simulation B", "Measured", i moves to 2. A
            // null Origin stops the loop at that row, and if all are simulated the last row is
            // chosen. An empty table leaves the selection null.
            if (spectrumConditionDataTable.Count > 0)
            {
                int i = 0;
                selectedSpectrumConditions = spectrumConditionDataTable[i];
                //preselect non simulated.
                while (i < spectrumConditionDataTable.Count - 1 && !spectrumConditionDataTable[i].IsOriginNull() && spectrumConditionDataTable[i].Origin.ToLower().Contains("simulation"))
                {
                    i++;
                    selectedSpectrumConditions = spectrumConditionDataTable[i];
                }
            }
            SelectedSpectrumCondition = selectedSpectrumConditions;
        }

        /// <summary>
        /// An unknown oid keeps the current selection, but it is still reassigned, so ApplyFilter
        /// runs again on the set.
        /// </summary>
        public void SelectSpectrumCondition(Guid spectrumConditionOid)
        {
            SelectedSpectrumCondition = SpectrumConditions.SpectrumConditions.FirstOrDefault(s => s.Oid == spectrumConditionOid) ?? SelectedSpectrumCondition;
        }

        /// <summary>
        /// The set is saved before anything else, so ColorantSet in State is the saved object. Then
        /// conditions are merged and the first row is selected, or null when there is none.
        /// </summary>
        public void InitNewColorantSet(Selratia.BusinessObject.ColorantSetBO colorantSetBO)
        {
            this.saveColorantSet(colorantSetBO);

            CalibrationSampleBO calibrationSamples = this.getAllCalibrationSamples(ColorantSet.ColorantSet_OID);
            this.SetUniqueSpectrumConditions(this.ColorantSet, calibrationSamples);

            if (SpectrumConditions.SpectrumConditions.Count > 0)
                SelectedSpectrumCondition = SpectrumConditions.SpectrumConditions.Rows[0] as Selratia.Biz.Datasets.SpectrumConditionsDS.SpectrumConditionsRow;
            else
                SelectedSpectrumCondition = null;
        }

        /// <summary>
        /// Both overloads save and then store the saved object as ColorantSet, so passing a
        /// different object replaces the open set.
        /// </summary>
        public void SaveColorantSet()
        {
            this.saveColorantSet(ColorantSet);
        }
        public void SaveColorantSet(Selratia.BusinessObject.ColorantSetBO colorantSet)
        {
            this.saveColorantSet(colorantSet);
        }
        /// <summary>
        /// Requires CalibrationSamples in State, which LoadCalibrationSamples provides. Missing
        /// entries for the selected ingredient are added first, and the save runs only when the
        /// samples then report changes.
        /// </summary>
        public void SaveCalibrationSamples()
        {
            // don't forget biz has to calculate, whether ingredients are added.
            if (SelectedIngredientRow != null)
            { // auto add is only necessary, if an Ingredient is selected (nor for backing)
                CalibrationSamples.AddMissingEntries(SelectedIngredientRow);
            }
            if (CalibrationSamples.HasChanges())
                SaveCalibrationSamples(CalibrationSamples);
        }
        public void SaveBackings(Selratia.Biz.Datasets.SampleDS backings)
        {
            this.saveBackings(backings);
        }
        public void SaveExpertSystem()
        {
            this.saveExpertSystem(ExpertSystem);
        }

        /// <summary>
        /// Marks exactly one ingredient as recommended within its group and clears the flag on the
        /// others; the recommended one is also approved for DALTELIX. Only binders, and colorants in the
        /// default white or default black group, apply. Other rows return without changes.
        /// </summary>
        public static void SetIngredientAsDefault(Selratia.Biz.Datasets.ColorantSetDS.IngredientRow ingredientRow)
        {
            // Binders are grouped with all binders. Colorants are grouped only within the White or
            // Black color group, so a colorant in any other group yields null and the method
            // returns.
            DataView ingredientView =
                ingredientRow.IngredientType switch
                {
                    (int)IngredientType.Binder => ColorantSetBO.GetIngredientDataView(ingredientRow.Table as Selratia.Biz.Datasets.ColorantSetDS.IngredientDataTable, IngredientType.Binder),
                        (int)IngredientType.Colorant when ingredientRow.ColorGroup == (int)ColorGroup.White || ingredientRow.ColorGroup == (int)ColorGroup.Black => ColorantSetBO.GetIngredientDataView(ingredientRow.Table as Selratia.Biz.Datasets.ColorantSetDS.IngredientDataTable, IngredientType.Colorant,
                            (ColorGroup)ingredientRow.ColorGroup),
                    _ => null
                };
            if (ingredientView == null)
                return;

            foreach (DataRowView row in ingredientView)
            {
                Selratia.Biz.Datasets.ColorantSetDS.IngredientRow iRow = row.Row as Selratia.Biz.Datasets.ColorantSetDS.IngredientRow;
                // Exactly one row in the view ends up recommended: with binders A, B and C and B
                // passed in, A and C become false and B true. The first ColorantSet_Ingredient
                // link row mirrors the flag. Approval is only ever set to true here, so rows that
                // lose the flag keep their previous approval.
                iRow.Recommended = iRow.Ingredient_OID == ingredientRow.Ingredient_OID;

                Selratia.Biz.Datasets.ColorantSetDS.ColorantSet_IngredientRow[] csiRows = iRow.GetColorantSet_IngredientRows();
                if (csiRows.Length > 0)
                    csiRows[0].Recommended = iRow.Recommended;

                if (iRow.Recommended)
                {
                    iRow.ApprovedForDALTELIX = true;
                }
            }
        }


        private void setIndustriesSubIndustries()
        {
            // The loader is called with a newly generated sequential GUID, and its dataset is
            // stored through the property setter.
            Selratia.Biz.Datasets.IndustrySubIndustryDS industriesDS = new Selratia.BusinessLayer.IndustriesBO().GetIndustrSubIndustry(Framework.SequentialGuids.SequentialGuidCreator.NewGuid());
            IndustrySubIndustry = industriesDS;
        }


        /// <summary>
        /// Only loads and stores the set; unlike OpenColorantSet it neither merges spectrum
        /// conditions nor selects one.
        /// </summary>
        public void SetColorantSet(Guid colorantSetOID, Guid industryOID, Guid subIndustryOID)
        {
            Selratia.BusinessObject.ColorantSetBO colorantSet = ColorantSets.GetColorantSetBo(colorantSetOID, industryOID, subIndustryOID);
            this.ColorantSet = colorantSet;
        }
        /// <summary>
        /// Persists through ColorantSets, then stores the same object in State. If the save throws,
        /// State keeps the previous set.
        /// </summary>
        private void saveColorantSet(Selratia.BusinessObject.ColorantSetBO colorantSetBO)
        {
            ColorantSets.SaveColorantSet(colorantSetBO);
            this.ColorantSet = colorantSetBO;          
        }


        /// <summary>
        /// Convenience overload that first loads all calibration samples of the set.
        /// </summary>
        public void SetUniqueSpectrumConditions(Selratia.BusinessObject.ColorantSetBO colorantSet)
        {
            CalibrationSampleBO calibrationSamples = this.getAllCalibrationSamples(colorantSet.ColorantSet_OID);
            this.SetUniqueSpectrumConditions(colorantSet, calibrationSamples);

        }
        /// <summary>
        /// Builds a new conditions object: the current driver's conditions, or an empty set when
        /// there is no driver or no conditions, merged with the set's unique conditions and then
        /// with those of the calibration samples. SelectedSpectrumCondition is not changed here, so
        /// callers select a row afterwards.
        /// </summary>
        public void SetUniqueSpectrumConditions(Selratia.BusinessObject.ColorantSetBO colorantSet, Selratia.BusinessObject.CalibrationSampleBO calibrationSamples)
        {
            var currentDriver = CurrentSpectroDriverHelperClass.GetCurrentDriver();
            var spectrumConditions = currentDriver?.SpectrumConditions;
            
            SpectrumConditionsBO scBO = spectrumConditions == null ? new SpectrumConditionsBO() : new SpectrumConditionsBO(spectrumConditions.SpectrumConditions);
            
            scBO.MergeUniqueSpectrumConditions(colorantSet.UniqueSpectrumConditions);
            
            if (calibrationSamples != null)
            {
                scBO.MergeUniqueSpectrumConditions(calibrationSamples.GetUniqueSpectrumConditions()); //calibration samples can be null, if we try to open a non-existing colorant set
            }
            SpectrumConditions = scBO;
        }

        /// <summary>
        /// Without a selected condition an empty CalibrationSampleBO is stored. Otherwise the
        /// samples are loaded for the ingredient, the set and the condition, and if
        /// FixSolidRecipeTable reports a change the samples are saved at once, before being stored
        /// in State.
        /// </summary>
        public void LoadCalibrationSamples(Guid ingredientOID)
        {
            CalibrationSampleBO calibrationSampleBO = new CalibrationSampleBO();

            if (SelectedSpectrumCondition != null)
            {
                calibrationSampleBO.LoadCalibrationSamples(ingredientOID, this.ColorantSet, SelectedSpectrumCondition);
                if (calibrationSampleBO.FixSolidRecipeTable())
                    SaveCalibrationSamples(calibrationSampleBO);
            }

            CalibrationSamples = calibrationSampleBO;
        }

        /// <summary>
        /// Returns samples for every ingredient of the set, not filtered by spectrum condition,
        /// which makes it suitable for collecting the set's unique conditions.
        /// </summary>
        private CalibrationSampleBO getAllCalibrationSamples(Guid colorantSetOID)
        {
            return new CalibrationSampleBO(new Selratia.BusinessLayer.Calibration().GetCalibrationSamplesByColorantSetWithIngredientCalibration(colorantSetOID));
        }

        /// <summary>
        /// The usage list is updated against the selected condition and the timestamps are
        /// refreshed before the data is persisted, so both go into the same save.
        /// </summary>
        private void SaveCalibrationSamples(CalibrationSampleBO calibrationSamples)
        {
            calibrationSamples.UpdateUsageList(SelectedSpectrumCondition);
            Samples.UpdateTimestamps(calibrationSamples);            
            new Selratia.BusinessLayer.Calibration().SaveCalibrationSamples(calibrationSamples);
        }

        /// <summary>
        /// Uses a short-lived Backings instance that is disposed once the calibration backings are
        /// stored in State.
        /// </summary>
        private void setBackings()
        {
            Selratia.BusinessLayer.Backings backings = new Selratia.BusinessLayer.Backings();
            Backings = backings.GetCalibrationBackings();
            backings.Dispose();
        }
        private void saveBackings(Selratia.Biz.Datasets.SampleDS backingSampleDS)
        {
            Selratia.BusinessLayer.Backings backings = new Selratia.BusinessLayer.Backings();
            backings.SaveBackings(backingSampleDS);
            backings.Dispose();
        }

        private void setExpertSystem()
        {
            // Loads the expert system administration data without a colorant set argument, unlike
            // setExpertData.
            ExpertSystemAdminDS expertSystemDS = Selratia.Data.Recipe.ExpertSystem.GetExpertSystemForAdministration();
            ExpertSystem = expertSystemDS;
        }

        /// <summary>
        /// Loads the expert data for one colorant set into State as ExpertData; ToEditIngredient
        /// and ToNewIngredient call it before navigating.
        /// </summary>
        public void setExpertData(Guid colorantSetOID) 
        {
            ExpertSystemAdminDS expertSystemDS = Selratia.Data.Recipe.ExpertSystem.GetExpertSystemForAdministration(colorantSetOID);
            ExpertData = expertSystemDS;
        }
        /// <summary>
        /// SaveExpertSystem passes ExpertSystem here, so changes held only in ExpertData are not
        /// written by it.
        /// </summary>
        private void saveExpertSystem(ExpertSystemAdminDS expertSystemDS)
        {
            Selratia.Data.Recipe.ExpertSystem.SaveExpertSystemForAdministration(expertSystemDS);
        }
    }
}
