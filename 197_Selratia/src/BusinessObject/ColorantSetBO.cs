/*
 * Wraps a colorant-set dataset with business rules: reading settings from the first ColorantSet
 * row, selecting ingredients by type and color group, and keeping optical data, viscosity and
 * identifiers consistent. The constructor that takes a source dataset merges it, rebuilds every
 * table in a fixed order through RearrangeAll, accepts changes and then asks the preview
 * calculator for colors. ApplyFilter and RemoveFilter move OpticalData rows in and out of the
 * private filteredOpticalData list and set the target spectrum conditions used for the preview.
 * Several edits first note HasChanges and call AcceptChanges afterwards only if the set was clean
 * before, so their own edits leave a clean set clean. Most instance properties index
 * ColorantSet[0] directly and so need at least one ColorantSet row; the static helpers work on any
 * ColorantSetDS.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.CustomProperties.Abstractions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Wrapper for the ColorantSetDS.
    /// </summary>
    [Serializable]
    public class ColorantSetBO : ColorantSetDS, IColorantSetData
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ColorantSetBO));
        /// <summary>
        /// Shared localization instance; ToClipboardString reads its YES, NO and COPY_OF literals,
        /// and CloneIngredients reads COPY_OF for the copy's name.
        /// </summary>
        private static readonly Literals Literals = Literals.Instance;
        /// <summary>
        /// Target spectrum conditions for the color preview. The constructors reset it to null,
        /// SetTargetSpectrumConditions (also reached through ApplyFilter) replaces it, and
        /// GetTargetSprectrumCondition returns it.
        /// </summary>
        private SpectrumConditionsDS targetSpectrumConditions;

        /// <summary>
        /// Held only in this field and in no table row, so the dataset copy built by ColorantSetDs
        /// does not carry it.
        /// </summary>
        private FORMULATION_TYPE formulationType;
        /// <summary>
        /// Detached copies of OpticalData rows that ApplyFilter took out of the table. RemoveFilter
        /// and the next ApplyFilter add them back, and RemoveIngredient_ByIngredient_OID drops the
        /// copies that belong to a removed ingredient. Items are cast back to OpticalDataRow
        /// wherever they are read.
        /// </summary>
        private readonly ArrayList filteredOpticalData = new ArrayList();
        /// <summary>
        /// Resolved once per type when the class initializes; the null-conditional leaves it null
        /// if the object factory is not set up yet. It is passed to every spectrum-condition
        /// compatibility check in RemoveDoublets and UniqueSpectrumConditions.
        /// </summary>
        private static readonly IInstrumentTypeService InstrumentTypeService =
            ServiceLocator.ObjectFactory?.Create<IInstrumentTypeService>();

        /// <summary>
        /// Deserialization constructor; it only hands the stream to the base dataset constructor.
        /// </summary>
        [Obsolete("Obsolete")]
        // ReSharper disable once UnusedParameter.Global
        public ColorantSetBO(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        
        /// <summary>
        /// Leaves every table empty, so the properties that index ColorantSet[0] throw until a row
        /// exists, for example after AddDummyEntry.
        /// </summary>
        public ColorantSetBO()
        {
            targetSpectrumConditions = null;
        }

        /// <summary>
        /// Passes Guid.Empty for both industry IDs, so they come only from the source row when that
        /// row has them.
        /// </summary>
        public ColorantSetBO(ColorantSetDS colorantSet) : this(colorantSet, Guid.Empty, Guid.Empty)
        {
        }
    
        /// <summary>
        /// Order matters: merge, pick the industry IDs, rearrange, accept, then compute the
        /// preview, so the new object starts with no pending changes from its own setup.
        /// </summary>
        public ColorantSetBO(ColorantSetDS colorantSet, Guid industry_OID, Guid subIndustry_OID)
        {
            // Merge copies the source rows into this instance; the rows of the passed dataset stay
            // in that dataset.
            Merge(colorantSet);
            // The source row's own industry wins; the parameter is used only when there is no row
            // or its column is DBNull. With no ColorantSet row the fallback value is lost, because
            // the Industry_OID setter does nothing on an empty table.
            if (colorantSet.ColorantSet.Count > 0 && !colorantSet.ColorantSet[0].IsIndustry_OIDNull())
            {
                Industry_OID = colorantSet.ColorantSet[0].Industry_OID;
            }
            else
            {
                Industry_OID = industry_OID;
            }

            // Same rule as above for the sub-industry: the source row's value wins over the
            // parameter.
            if (colorantSet.ColorantSet.Count > 0 && !colorantSet.ColorantSet[0].IsSubIndustry_OIDNull())
            {
                SubIndustry_OID = colorantSet.ColorantSet[0].SubIndustry_OID;
            }
            else
            {
                SubIndustry_OID = subIndustry_OID;
            }
            // Rebuilds all tables from a copy so that ingredients are stored in the sorted order
            // RearrangeAll produces.
            RearrangeAll();
            targetSpectrumConditions = null;
            // Marks every merged and rearranged row Unchanged, so HasChanges is false right after
            // construction.
            AcceptChanges();
            // Runs after AcceptChanges, so any edits the calculator makes to rows show up as
            // pending changes. Its return value is discarded here and does not reach
            // ColorCalculationChangedDataSet.
            ServiceLocator.ObjectFactory.Create<IColorPreviewCalculator>().CalculateColorPreview(this, false);
        }

        /// <summary>
        /// Clears the contents of 'this' if any and sets the passed colorantSet as 'this'.
        /// </summary>
        /// <param name="colorantSet"></param>
        public void Set(ColorantSetDS colorantSet)
        {
            // Clear empties every table; with a null argument the set stays empty. The filtered
            // optical rows and the target spectrum conditions are left as they were.
            Clear();
            if (colorantSet != null)
            {
                Merge(colorantSet);
            }
        }
     
        /// <summary>
        /// This is the formulation Type (see FORMULATION_TYPE)
        /// </summary>
        public FORMULATION_TYPE FormulationType
        {
            [DebuggerStepThrough]
            get { return formulationType; }
            [DebuggerStepThrough]
            set { formulationType = value; }
        }

        /// <summary>
        /// The getter throws when ColorantSet has no rows, while the setter silently does nothing
        /// in that case.
        /// </summary>
        public Guid Industry_OID
        {
            [DebuggerStepThrough]
            get { return ColorantSet[0].Industry_OID; }
            [DebuggerStepThrough]
            set
            {
                if (ColorantSet != null && ColorantSet.Any())
                {
                    ColorantSet[0].Industry_OID = value;
                }
            }
        }

        /// <summary>
        /// Same contract as Industry_OID: the getter needs a row, the setter is ignored on an empty
        /// table.
        /// </summary>
        public Guid SubIndustry_OID
        {
            [DebuggerStepThrough]
            get { return ColorantSet[0].SubIndustry_OID; }
            [DebuggerStepThrough]
            set
            {
                if (ColorantSet != null && ColorantSet.Any())
                {
                    ColorantSet[0].SubIndustry_OID = value;
                }
            }
        }

        /// <summary>
        /// Gets the ID of the colorant set
        /// </summary>
        /// <value></value>
        /// <returns>The ID of the colorant set</returns>
        public Guid ColorantSet_OID
        {
            // Both the getter and the setter index ColorantSet[0], so both need a row.
            [DebuggerStepThrough]
            get { return ColorantSet[0].ColorantSet_OID; }
            [DebuggerStepThrough] set { ColorantSet[0].ColorantSet_OID = value; }
        }

        /// <summary>
        /// Result of the last CalculateColorPreview call; false until that method runs. Preview
        /// calculations started by the constructor and by SetTargetSpectrumConditions do not update
        /// it.
        /// </summary>
        private bool colorCalculationChangedDataSet;

        public bool ColorCalculationChangedDataSet
        {
            [DebuggerStepThrough]
            get { return colorCalculationChangedDataSet; }
        }

        /// <summary>
        /// True only for the fibers sub-industry; it is the same test as IsFibers and the static
        /// GetHasTiter.
        /// </summary>
        public bool HasTiter
        {
            get
            {
                return (ColorantSet[0].SubIndustry_OID == SUB_INDUSTRY_GUID.FIBERS);
            }
        }

        /// <summary>
        /// Static form of HasTiter for a plain dataset; it also needs at least one ColorantSet row.
        /// </summary>
        public static bool GetHasTiter(ColorantSetDS colorantSetDS)
        {
            return colorantSetDS.ColorantSet[0].SubIndustry_OID == SUB_INDUSTRY_GUID.FIBERS;
        }

        public bool IsPlastics
        {
            // The industry flags compare the first row's Industry_OID with fixed constants, so at
            // most one of IsPlastics, IsInks and IsPaintsCoatings is true.
            get { return (ColorantSet[0].Industry_OID == INDUSTRY_GUID.PLASTICS); }
        }

        public bool IsInks
        {
            get { return (ColorantSet[0].Industry_OID == INDUSTRY_GUID.INKS); }
        }

        public bool IsPaintsCoatings
        {
            get { return (ColorantSet[0].Industry_OID == INDUSTRY_GUID.PAINTS_COATINGS); }
        }

        public bool IsFibers
        {
            get { return ColorantSet[0].SubIndustry_OID == SUB_INDUSTRY_GUID.FIBERS; }
        }

        /// <summary>
        /// Surface only present for paints
        /// </summary>
        public bool HasSurfaceCorrection
        {
            // Same test as IsPaintsCoatings.
            get { return (ColorantSet[0].Industry_OID == INDUSTRY_GUID.PAINTS_COATINGS); }
        }

        public bool HasViscosity
        {
            // A DBNull HasViscosity reads as false, with no fallback to the sub-industry default,
            // unlike HasSolvent and HasTechnicalBinder.
            get { return !this.ColorantSet[0].IsHasViscosityNull() && ColorantSet[0].HasViscosity; }
        }
        
        public double? DefaultViscosity
        {
            // Returns null instead of throwing when the column is DBNull.
            get { return this.ColorantSet[0].IsDefaultViscosityNull() ? (double?)null : this.ColorantSet[0].DefaultViscosity; }
        }

        public VISCOSITY_UNIT? DefaultViscosityUnit
        {
            // The stored int is cast to the enum without a range check, so an unknown number gives
            // an undefined enum value rather than null.
            get { return this.ColorantSet[0].IsDefaultViscosityUnitNull() ? (VISCOSITY_UNIT?)null : (VISCOSITY_UNIT)this.ColorantSet[0].DefaultViscosityUnit; }
        }

        public ViscosityUnitObject DefaultViscosityUnitObject
        {
            // A null unit is handed on to FromEnumOrDefault, which decides what to return for it.
            get { return ViscosityUnitObject.FromEnumOrDefault(this.DefaultViscosityUnit); }
        }
        
        [Obsolete("Please use 'HasViscosity' instead.")]
        public bool HasSolvent
        {
            get
            {
                // A stored flag wins; only when it is DBNull does the sub-industry's viscosity
                // default decide.
                if (!this.ColorantSet[0].IsHasSolventNull())
                {
                    return this.ColorantSet[0].HasSolvent;
                }
                return SubIndustryTypeSafe.FromGuid(this.SubIndustry_OID).HasViscosity;
            }
        }
        
        public bool HasTechnicalBinder
        {
            get
            {
                // A stored flag wins; otherwise the sub-industry's CanHaveTechnicalBinder decides.
                if (!this.ColorantSet[0].IsHasTechnicalBinderNull())
                {
                    return this.ColorantSet[0].HasTechnicalBinder;
                }
                return SubIndustryTypeSafe.FromGuid(this.SubIndustry_OID).CanHaveTechnicalBinder;
            }
        }

        public SubIndustryTypeSafe GetSubIndustryOrDefault()
        {
            return this.ColorantSet[0].GetSubIndustryOrDefault();
        }

        public bool IsWorkWithDefaultWhite
        {
            // DBNull counts as true, which matches the true that SetDefaultProperties writes into
            // an empty column.
            get { return ColorantSet[0].IsWorkWithDefaultWhiteNull() || ColorantSet[0].WorkWithDefaultWhite; }
        }

        public bool IsWorkWithDefaultBlack
        {
            get { return ColorantSet[0].IsWorkWithDefaultBlackNull() || ColorantSet[0].WorkWithDefaultBlack; }
        }

        public InkDisplayTypeSafe GetInkDisplayTypeOrDefault()
        {
            // A DBNull column gives the type's default; a stored int goes through
            // FromIntOrDefault.
            return this.ColorantSet[0].IsDefaultInkDisplayTypeNull() 
                ? InkDisplayTypeSafe.Default()
                : InkDisplayTypeSafe.FromIntOrDefault(this.ColorantSet[0].DefaultInkDisplayType);
        }

        /// <summary>
        /// Adds a row with only its OID and sub-industry set, then fills the remaining columns.
        /// SetDefaultProperties works on ColorantSet[0], so the new row is the one filled only when
        /// the table was empty before.
        /// </summary>
        public void AddDummyEntry(Guid colorantSetOid, Guid subIndustryOid)
        {
            ColorantSetRow colSetRow = ColorantSet.NewColorantSetRow();
            colSetRow.ColorantSet_OID = colorantSetOid;
            colSetRow.SubIndustry_OID = subIndustryOid;
            ColorantSet.AddColorantSetRow(colSetRow);
            SetDefaultProperties(subIndustryOid);
        }

        /// <summary>
        /// Industry and sub-industry are always overwritten; every other column is filled only when
        /// it is DBNull, so values already set survive. For a row with a Name already set, only the
        /// empty columns such as the thickness get the sub-industry defaults.
        /// </summary>
        public void SetDefaultProperties(Guid subIndustryOid)
        {
            // With no ColorantSet row there is nothing to fill, and the call returns without
            // error.
            if (ColorantSet.Count == 0)
            {
                return;
            }
            
            SubIndustryTypeSafe subIndustry = SubIndustryTypeSafe.FromGuid(subIndustryOid);
            // The industry is derived from the sub-industry, so the two IDs on the row always
            // agree after this call.
            Guid industryOid = subIndustry.Industry().IndustryGuid;

            ColorantSetRow colSetRow = ColorantSet[0];
            colSetRow.Industry_OID = industryOid;
            colSetRow.SubIndustry_OID = subIndustryOid;

            if (colSetRow.IsNameNull())
            {
                colSetRow.Name = subIndustry.DisplayName;
            }

            if (colSetRow.IsDefaultThicknessNull())
            {
                colSetRow.DefaultThickness = subIndustry.DefaultThickness;
            }

            if (colSetRow.IsDefaultThicknessUnitNull())
            {
                colSetRow.DefaultThicknessUnit = (int)subIndustry.DefaultThicknessUnit.UnitEnum;
            }
            
            if (colSetRow.IsDefaultFormulationTypeNull())
            {
                // Written as a plain 0 and not taken from the sub-industry.
                colSetRow.DefaultFormulationType = 0;
            }

            if (colSetRow.IsDefaultTiterNull())
            {
                colSetRow.DefaultTiter = subIndustry.DefaultTiter;
            }

            if (colSetRow.IsHasViscosityNull())
            {
                colSetRow.HasViscosity = subIndustry.HasViscosity;
            }

            if (colSetRow.IsHasTechnicalBinderNull())
            {
                colSetRow.HasTechnicalBinder = subIndustry.CanHaveTechnicalBinder;
            }

            if (colSetRow.IsTopcoatThicknessNull())
            {
                colSetRow.TopcoatThickness = subIndustry.DefaultTopcoatThickness;
            }

            if (colSetRow.IsWorkWithDefaultWhiteNull())
            {
                colSetRow.WorkWithDefaultWhite = true;
            }

            if (colSetRow.IsWorkWithDefaultBlackNull())
            {
                colSetRow.WorkWithDefaultBlack = true;
            }
        }

        /// <summary>
        /// Passes 0 as the color group, which turns the color-group filter off.
        /// </summary>
        public DataView GetIngredientDataView(IngredientType ingredientType)
        {
            return GetIngredientDataView(ingredientType, 0);
        }

        public DataView GetIngredientDataView(IngredientType ingredientType, ColorGroup colorGroup)
        {
            // Builds a DataView RowFilter from the enum's integer values. The ColorGroup condition
            // is added only for colorants with a nonzero group; for any other ingredient type the
            // colorGroup argument is ignored.
            string filter = "IngredientType=" + (int)ingredientType;
            if ((ingredientType == IngredientType.Colorant) && (colorGroup != 0))
            {
                filter += " AND ColorGroup=" + (int)colorGroup;
            }
            // CurrentRows leaves out rows marked Deleted and includes added and modified rows. The
            // view stays live over the Ingredient table.
            DataView dview = new DataView(Ingredient, filter, "", DataViewRowState.CurrentRows);
            return dview;
        }

        /// <summary>
        /// Null unless ApplyFilter or SetTargetSpectrumConditions has run since construction.
        /// </summary>
        public SpectrumConditionsDS GetTargetSprectrumCondition()
        {
            return targetSpectrumConditions;
        }

        #region Static Methods

        public static DataView GetIngredientDataView(IngredientDataTable ingredientTable, IngredientType ingredientType)
        {
            return GetIngredientDataView(ingredientTable, ingredientType, 0);
        }

        /// <summary>
        /// Same filter as the instance overload, but it works on any ingredient table.
        /// </summary>
        public static DataView GetIngredientDataView(IngredientDataTable ingredientTable, IngredientType ingredientType, ColorGroup colorGroup)
        {
            string filter = "IngredientType=" + (int)ingredientType;
            if ((ingredientType == IngredientType.Colorant) && (colorGroup != 0))
            {
                filter += " AND ColorGroup=" + (int)colorGroup;
            }
            DataView dview = new DataView(ingredientTable, filter, "", DataViewRowState.CurrentRows);
            return dview;
        }
        #endregion

        /// <summary>
        /// Counts come from views, so deleted ingredients are not counted.
        /// </summary>
        public int WhiteCount => GetIngredientDataView(IngredientType.Colorant, ColorGroup.White).Count;

        public int BlackCount => GetIngredientDataView(IngredientType.Colorant, ColorGroup.Black).Count;

        public bool HasBinder => GetIngredientDataView(IngredientType.Binder).Count > 0;

        /// <summary>
        /// Passing 0 as the color group counts every colorant.
        /// </summary>
        public bool HasColorant(ColorGroup color)
        {
            return GetIngredientDataView(IngredientType.Colorant, color).Count > 0;
        }

        /// <summary>
        /// Counts undeleted ingredients whose type and effect columns hold the numeric codes
        /// written here and whose approval flag is set.
        /// </summary>
        public bool HasMetallicPigments => GetUnDeletedIngredients().Count(i => i.IngredientType == 4 && i.Effect == 1 && i.ApprovedForDALTELIX) >
                                           0;

        /// <summary>
        /// Needs a recommended binder that has optical data. Whites and blacks are optional, but a
        /// recommended one must also have optical data. The Default getters throw when two rows are
        /// marked recommended.
        /// </summary>
        public bool HasOpticalDataForDefaultIngredients
        {
            get
            {
                IngredientRow binderRow = DefaultBinder;
                if (binderRow == null)
                {
                    return false;
                }

                // GetOpticalDataRows only sees rows still in OpticalData, so data hidden by
                // ApplyFilter counts as missing.
                if (binderRow.GetOpticalDataRows().Length == 0)
                {
                    return false;
                }

                IngredientRow whiteRow = DefaultWhite;
                if (whiteRow != null && whiteRow.GetOpticalDataRows().Length == 0)
                {
                    return false;
                }

                // The variable is reused for the black check.
                whiteRow = DefaultBlack;
                if (whiteRow != null && whiteRow.GetOpticalDataRows().Length == 0)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Looks for binders with Recommended = true among current rows. Zero gives null, one gives
        /// that row, and more than one throws ApplicationException.
        /// </summary>
        public IngredientRow DefaultBinder
        {
            get
            {
                string strSelection = "IngredientType = " + ((int)IngredientType.Binder).ToString() + " AND Recommended = true";

                DataView dv = new DataView(Ingredient, strSelection, "", DataViewRowState.CurrentRows);

                if (dv.Count == 0)
                {
                    return null;
                }
                else if (dv.Count == 1)
                {
                    return (dv[0].Row as IngredientRow);
                }
                else
                {
                    throw new ApplicationException("Two default Binders in Colorant Set.");
                }
            }
        }

        /// <summary>
        /// Returns true when a recommended binder exists, when there are no binders, or when there
        /// is exactly one binder, which this call then marks as recommended. Returns false for
        /// several binders with none recommended. It throws if DefaultBinder finds two recommended
        /// binders.
        /// </summary>
        public bool CheckDefaultBinder()
        {
            if (DefaultBinder != null)
            {
                return true;
            }

            DataView binderView = GetIngredientDataView(IngredientType.Binder);

            if (binderView.Count == 0)
            {
                return true;
            }
            if (binderView.Count > 1)
            {
                return false;
            }
            var onlyBinder = binderView[0].Row as IngredientRow;
            if (onlyBinder != null)
            {
                // Side effect: the row is edited, so the set gains a pending change.
                onlyBinder.Recommended = true;
            }

            return true;
        }

        /// <summary>
        /// Same zero, one or throw rule as DefaultBinder, limited to colorants in the white group.
        /// </summary>
        public IngredientRow DefaultWhite
        {
            get
            {
                string strSelection = "IngredientType = " + ((int)IngredientType.Colorant).ToString()
                                      + " AND ColorGroup = " + ((int)ColorGroup.White).ToString() + " AND Recommended = true";
                DataView dv = new DataView(Ingredient, strSelection, "", DataViewRowState.CurrentRows);

                if (dv.Count == 0)
                {
                    return null;
                }

                if (dv.Count == 1)
                {
                    return (dv[0].Row as IngredientRow);
                }

                throw new ApplicationException("Two Default Whites in Colorant Set.");
            }
        }

        /// <summary>
        /// Same rule for colorants in the black group.
        /// </summary>
        public IngredientRow DefaultBlack
        {
            get
            {
                string strSelection = "IngredientType = " + ((int)IngredientType.Colorant).ToString()
                                                          + " AND ColorGroup = " + ((int)ColorGroup.Black).ToString() +
                                                          " AND Recommended = true";
                DataView dv = new DataView(Ingredient, strSelection, "", DataViewRowState.CurrentRows);

                if (dv.Count == 0)
                {
                    return null;
                }
                if (dv.Count == 1)
                {
                    return (dv[0].Row as IngredientRow);
                }

                throw new ApplicationException("Two Default Blacks in Colorant Set.");
            }
        }

        /// <summary>
        /// Test to make sure all ingredients have a viscosity (or that visc is not needed)
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> IsViscosityDefinedForEveryApprovedIngredient()
        {
            // With no ColorantSet row the check fails with an empty message instead of throwing.
            var colSetRow = this.TryGetThisColorantSetRow();
            if (colSetRow == null)
            {
                return new Tuple<bool, string>(false, LiteralsResx.EMPTY);
            }
            var ingredientOidsWithViscosity = new HashSet<Guid>();
            // Collects the ingredients that have at least one undeleted viscosity row; the HashSet
            // collapses several rows of one ingredient into one entry.
            foreach (var viscosity in this.Viscosity.Where(v => v.RowState != DataRowState.Deleted))
            {
                ingredientOidsWithViscosity.Add(viscosity.Ingredient_OID);
            }

            // The decision and its message come from the row's domain method, which receives the
            // undeleted ingredients and the OIDs collected above.
            return colSetRow.IsViscosityDefinedForEveryApprovedIngredient(this.GetUnDeletedIngredients().ToList(), ingredientOidsWithViscosity, ServiceLocator.ObjectFactory.CreateLogger(typeof(ColorantSetBO)));
        }

        /// <summary>
        /// Deferred LINQ query over the typed table, so it is evaluated again each time it is
        /// enumerated.
        /// </summary>
        EnumerableRowCollection<IngredientRow> GetUnDeletedIngredients()
        {
            return this.Ingredient.Where(i => i.RowState!=DataRowState.Deleted);
        }

        /// <summary>
        /// Adds every held row back to OpticalData and empties the list. The target spectrum
        /// conditions and the Model column are not reset.
        /// </summary>
        public void RemoveFilter()
        {
            if (filteredOpticalData.Count == 0)
            {
                return;
            }

            // If the set was clean before, the re-added rows are accepted and stay invisible as
            // changes; otherwise they stay in the Added state.
            bool dataChanged = HasChanges();
            foreach (var o in filteredOpticalData)
            {
                OpticalData.AddOpticalDataRow(o as OpticalDataRow);
            }

            filteredOpticalData.Clear();

            if (!dataChanged)
            {
                AcceptChanges();
            }
        }
        
        /// <summary>
        /// A null row leaves both the table and the filter list untouched.
        /// </summary>
        public void ApplyFilter(SpectrumConditionsDS.SpectrumConditionsRow spectrumConditionsRow)
        {
            if (spectrumConditionsRow == null)
            {
                return;
            }

            bool dataChanged = HasChanges();

            // Restores the previous filter's rows first, so filters never stack: each call filters
            // from the full data. Held copies in the Deleted state are skipped.
            foreach (var o in filteredOpticalData)
            {
                var opticalDataRow = o as OpticalDataRow;
                if (opticalDataRow != null && opticalDataRow.RowState != DataRowState.Deleted)
                {
                    OpticalData.AddOpticalDataRow(o as OpticalDataRow);
                }
            }

            filteredOpticalData.Clear();

            // The IDs of spectrum conditions in this set that count as compatible with the given
            // row; optical data under any other ID is hidden.
            var baseSpectrumConditionsOIDs = new SpectrumConditionsBO(SpectrumConditions)
                .GetCompatibleSpectrumConditionOIDs(spectrumConditionsRow);

            foreach (var ingredientR in Ingredient)
            {
                //check if current ingredientrow is not deleted
                if (ingredientR.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                //iterate opticalDatarows of current ingredientrow
                foreach (var opticalDataRow in ingredientR.GetOpticalDataRows())
                {
                    //check if opticalDataRow.SpectrumConditions is not in baseSpectrumConditions
                    if (!baseSpectrumConditionsOIDs.Contains(opticalDataRow.SpectrumConditions_OID))
                    {
                        //move opticalDataRow from OpticalData to filteredOpticalData
                        filteredOpticalData.Add(BusinessLayerHelper.CopyRow(opticalDataRow));
                        OpticalData.Rows.Remove(opticalDataRow);
                    }
                }
            }

            // With no undeleted ingredients the call returns here, before it sets the target
            // conditions, rebuilds the Model column or runs the clean-state AcceptChanges.
            if (Ingredient.Count(irow => irow.RowState != DataRowState.Deleted) == 0)
            {
                return;
            }

            // The row is copied into a new dataset, so the stored target does not reference the
            // caller's dataset.
            SpectrumConditionsDS targetSc = new SpectrumConditionsDS();
            var targetScR = targetSc.SpectrumConditions.NewSpectrumConditionsRow();
            BusinessLayerHelper.CopyRow(spectrumConditionsRow, targetScR);
            targetSc.SpectrumConditions.AddSpectrumConditionsRow(targetScR);

            // The old preview is cleared before SetTargetSpectrumConditions computes it again for
            // the new target.
            ClearColorPreview();

            SetTargetSpectrumConditions(targetSc);
            // The Model summary is rebuilt because the visible optical rows have just changed.
            AddAndSetModelColumn();

            if (!dataChanged)
            {
                AcceptChanges();
            }
        }

        private void ClearColorPreview()
        {
            ServiceLocator.ObjectFactory.Create<IColorPreviewCalculator>().ClearColorPreview(this);
        }

        /// <summary>
        /// This method sets the target spectrum conditions
        /// and calculates the preview color.
        /// </summary>
        /// <param name="targetSc"></param>
        public void SetTargetSpectrumConditions(SpectrumConditionsDS targetSc)
        {
            // Stores the reference as passed, without copying, then runs the preview calculation
            // and discards its result.
            targetSpectrumConditions = targetSc;
            ServiceLocator.ObjectFactory.Create<IColorPreviewCalculator>().CalculateColorPreview(this, false);
        }

        /// <summary>
        /// Removes Ingredients without OpticalData.
        /// </summary>
        public void RemoveColorantsWithoutOpticalData()
        {
            // Collects first and removes afterwards, so the Ingredient table is not changed while
            // it is being enumerated.
            var colorantRemoveList = new List<IngredientRow>();

            foreach (IngredientRow ir in Ingredient)
            {
                if (ir.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // Applies to every ingredient type, not only colorants. Optical rows hidden by
                // ApplyFilter do not count, so an ingredient whose data is all filtered out is
                // removed as well.
                if (ir.GetOpticalDataRows().Length == 0)
                {
                    colorantRemoveList.Add(ir);
                }
            }

            foreach (var ir in colorantRemoveList)
            {
                // RemoveIngredientRow takes the row out of the table instead of leaving it in the
                // Deleted state.
                Ingredient.RemoveIngredientRow(ir);
            }
        }

        // important: Do not use "MarkAsDeleted" because after the first clean up we accept the changes...
        public bool RemoveDoublets()
        {
            // Removes duplicate optical data. Rows are grouped by ingredient and model; within a
            // group, two rows with the same or compatible spectrum conditions count as a pair, and
            // one row of each pair is marked Deleted. Returns whether anything was deleted.
            bool dataChanged = false;
            // Two different spectrum conditions count as compatible when their warning level is at
            // or below this configured level.
            SPECTRUM_COMPATIBILITY_WARNING warningLevel = ColibriStatus.GetCompatibleWarningLevel();

            IDictionary<int, IList<OpticalDataRow>> opticalDataList = new Dictionary<int, IList<OpticalDataRow>>();
            IDictionary<Guid, int> usedSpectrumConditionOccurences = new Dictionary<Guid, int>();

            foreach (OpticalDataRow odr in OpticalData)
            {
                // A null Model is written as -3 so the grouping below has a number; this write is
                // itself a change to the row.
                if (odr.IsModelNull())
                {
                    odr.Model = -3;
                }

                // Group key is the ingredient Guid's hash plus the model number, so rows of one
                // ingredient with different models land in different groups.
                int hashCode = odr.Ingredient_OID.GetHashCode() + odr.Model;
                if (!opticalDataList.ContainsKey(hashCode))
                {
                    opticalDataList[hashCode] = new List<OpticalDataRow>();
                }

                opticalDataList[hashCode].Add(odr);

                var scOid = odr.SpectrumConditions_OID;
                if (!usedSpectrumConditionOccurences.ContainsKey(scOid))
                {
                    usedSpectrumConditionOccurences[scOid] = 0;
                }

                usedSpectrumConditionOccurences[scOid]++;
            }

            foreach (IList<OpticalDataRow> odrList in opticalDataList.Values)
            {
                if (odrList.Count <= 1)
                {
                    continue;
                }

                // Walks each row from the last to the second and compares it with every earlier
                // row.
                for (var i = odrList.Count - 1; i >= 1; i--)
                {
                    if (odrList[i].RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    for (int j = i - 1; j >= 0; j--)
                    {
                        if (odrList[i].RowState == DataRowState.Deleted)
                        {
                            continue;
                        }

                        var spectrumConditionsRow = odrList[i].SpectrumConditionsRow;
                        // Pairs with a missing or deleted spectrum conditions row, or whose
                        // earlier row is already deleted, are skipped.
                        if (spectrumConditionsRow == null || spectrumConditionsRow.RowState == DataRowState.Deleted ||
                            odrList[j].RowState == DataRowState.Deleted)
                        {
                            continue;
                        }

                        var spectrumConditionsRowInner = odrList[j].SpectrumConditionsRow;
                        if (spectrumConditionsRowInner == null ||
                            spectrumConditionsRowInner.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }

                        // A pair is a doublet when both rows use the same spectrum conditions OID,
                        // or when the warning level between them, compared as an int, does not
                        // exceed the configured level.
                        if (spectrumConditionsRowInner.SpectrumConditions_OID ==
                            spectrumConditionsRow.SpectrumConditions_OID
                            || (int)BusinessLayerHelper.GetSpectrumConditionsWarningLevel(
                                spectrumConditionsRowInner, spectrumConditionsRow, InstrumentTypeService) <=
                            (int)warningLevel)
                        {
                            // Omega is a spectrum string; its values are summed, and an absolute
                            // sum below 1e-7 counts as zero.
                            var omegaSumInner = SpectrumHelper.SpectrumStringToArray(odrList[j].Omega).Sum();
                            var omegaSumOuter = SpectrumHelper.SpectrumStringToArray(odrList[i].Omega).Sum();
                            // If both sums are zero or both nonzero, the earlier row goes;
                            // otherwise the row with the zero sum goes. For example, with an
                            // earlier sum of 0 and a later sum of 2.5, the earlier row is deleted,
                            // and with those sums swapped, the later row is deleted.
                            if (Math.Abs(omegaSumInner) < 1.0e-7 && Math.Abs(omegaSumOuter) < 1.0e-7 ||
                                Math.Abs(omegaSumInner) > 1.0e-7 && Math.Abs(omegaSumOuter) > 1.0e-7)
                            {
                                odrList[j].Delete();
                            }
                            else if (Math.Abs(omegaSumInner) < 1.0e-7)
                            {
                                //delete inner
                                odrList[j].Delete();
                            }
                            else
                            {
                                odrList[i].Delete();
                            }

                            // Set for every deleted pair, so the result is true as soon as one row
                            // was removed.
                            dataChanged = true;
                        }
                    }
                }
            }

            return dataChanged;
        }

        public void RemoveIngredient_ByIngredient_OID(Guid ingredientOid)
        {
            // The OID must exist; FindByIngredient_OID returns null for an unknown key, and the
            // next line then throws.
            IngredientRow iRow = Ingredient.FindByIngredient_OID(ingredientOid);
            // Child rows are marked Deleted before the ingredient itself; each array is walked
            // backwards.
            ViscosityRow[] viscRows = iRow.GetViscosityRows();
            for (int i = viscRows.Length - 1; i >= 0; i--)
            {
                viscRows[i].Delete();
            }

            OpticalDataRow[] odRows = iRow.GetOpticalDataRows();
            for (int i = odRows.Length - 1; i >= 0; i--)
            {
                odRows[i].Delete();
            }

            Ingredient_ExpertKeyRow[] eksRows = iRow.GetIngredient_ExpertKeyRows();
            for (int i = eksRows.Length - 1; i >= 0; i--)
            {
                eksRows[i].Delete();
            }

            ColorantSet_IngredientRow[] csiRows = iRow.GetColorantSet_IngredientRows();
            // Only the first link row to a colorant set is marked Deleted.
            if (csiRows.Length > 0)
            {
                csiRows[0].Delete();
            }

            iRow.Delete();

            // The held filtered copies belong to no table, so copies for this ingredient are
            // dropped here; otherwise RemoveFilter would add its optical data back.
            if (filteredOpticalData.Count == 0)
            {
                return;
            }

            // Walks backwards so RemoveAt does not shift the entries still to be checked.
            for (int j = filteredOpticalData.Count - 1; j >= 0; j--)
            {
                var odr = filteredOpticalData[j] as OpticalDataRow;
                if (odr != null)
                {
                    if (odr.Ingredient_OID.Equals(ingredientOid))
                    {
                        filteredOpticalData.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an independent plain copy by writing this set to XML in memory and reading it
        /// back. WriteXml without DiffGram writes current values only, so deleted rows and rows
        /// hidden by ApplyFilter are absent. AcceptChanges marks every copied row Unchanged.
        /// </summary>
        public ColorantSetDS ColorantSetDs
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                WriteXml(ms);
                ms.Seek(0, SeekOrigin.Begin);
                ColorantSetDS tmpColorSet = new ColorantSetDS();
                tmpColorSet.ReadXml(ms);
                tmpColorSet.AcceptChanges();
                return tmpColorSet;
            }
        }

        /// <summary>
        /// Each sample spectrum conditions row is converted to this dataset's row type and added;
        /// rows already in the table are not checked for first.
        /// </summary>
        public void ImportSpectrumConditionsFrom(SampleDS sampleDs)
        {
            foreach (SampleDS.SpectrumConditionsRow solidSpectrumConditionsRow in sampleDs.SpectrumConditions)
            {
                SpectrumConditionsRow tmpRow = SpectrumConditions.NewSpectrumConditionsRow();
                BusinessLayerHelper.CopyRow(SpectrumConditionsBO.ToSpectrumConditionsRowCS(solidSpectrumConditionsRow), tmpRow);
                SpectrumConditions.AddSpectrumConditionsRow(tmpRow);
            }
        }

        /// <summary>
        /// Builds one representative for each group of compatible spectrum conditions used by
        /// undeleted ingredients' optical data. The first condition met in ingredient order becomes
        /// the representative; later compatible ones are skipped. For example, conditions A, then a
        /// B compatible with A, then an incompatible C give a result of A and C.
        /// </summary>
        public SpectrumConditionsBO UniqueSpectrumConditions
        {
            get
            {
                var result = new SpectrumConditionsBO();
                foreach (var irow in Ingredient)
                {
                    if (irow.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    foreach (var opticalDataRow in irow.GetOpticalDataRows())
                    {
                        var scRow = SpectrumConditions.FindBySpectrumConditions_OID(opticalDataRow
                            .SpectrumConditions_OID);
                        bool scCompatibleWithResult = false;
                        foreach (SpectrumConditionsDS.SpectrumConditionsRow compatibleSc in result.SpectrumConditions)
                        {
                            // Compatibility uses the same configured warning level and instrument
                            // service as RemoveDoublets.
                            if (BusinessLayerHelper.IsSpectrumConditionCompatible(
                                SpectrumConditionsBO.ToSpectrumConditionsRow(scRow),
                                compatibleSc,
                                ColibriStatus.GetCompatibleWarningLevel(),
                                InstrumentTypeService
                            ))
                            {
                                scCompatibleWithResult = true;
                                break;
                            }
                        }

                        if (!scCompatibleWithResult)
                        {
                            var rowR = result.SpectrumConditions.NewSpectrumConditionsRow();
                            BusinessLayerHelper.CopyRow(SpectrumConditionsBO.ToSpectrumConditionsRow(scRow), rowR);
                            result.SpectrumConditions.AddSpectrumConditionsRow(rowR);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Packs Name, Display Name, Color Index etc into a clipboard string
        /// </summary>
        /// <returns></returns>
        public string ToClipboardString(ExpertSystemAdminDS expertData)
        {
            // Builds tab-separated text: a header line, then one line for each current ingredient
            // sorted by type, color group and name, and one trailing column for each expert key.
            var sb = new StringBuilder();

            var dview = new DataView(Ingredient, "", "IngredientType, ColorGroup, Name",
                DataViewRowState.CurrentRows);

            sb.Append("Type\tColor Group\tName\tDisplay Name\tColor Index\tApproved\tConc\tBinder Conc" +
                      "\tDensity\tw/Scattering\tConc Correction\tBinder Opaque\tMin Conc\tMax Conc\tDefault Price" +
                      "\tRemarks\tProduct Code");
            // The keys are stored in header order so that each ingredient line can write its
            // values into the same columns.
            Guid[] ekRows = new Guid[expertData.ExpertKey.Rows.Count];
            int iek = 0;
            foreach (var ekr in expertData.ExpertKey)
            {
                ekRows[iek++] = ekr.ExpertKey_OID;
                sb.Append("\t");
                sb.Append(ekr.ExpertKey);
            }

            sb.Append(Environment.NewLine);

            /*
             * Konstruiert einen ClipboardString mit allen Farbmittelinformationen.
             * Je nach zulässiger Werte in der Datentabelle IngredientRow, kann dieser Inhalt geschaltet oder geändert werden.
             */

            try
            {
                foreach (DataRowView drv in dview)
                {
                    if (drv.Row is IngredientRow ir)
                    {
                        sb.Append(IngredientTypeSafe.FromEnumOrDefault((IngredientType)ir.IngredientType).DisplayName);
                        sb.Append("\t");
                        if (!ir.IsColorGroupNull())
                        {
                            sb.Append(ColorGroupTypeSafe.FromEnum((ColorGroup)ir.ColorGroup).DisplayString);
                        }

                        sb.Append("\t");
                        sb.Append(ir.Name);
                        sb.Append("\t");
                        if (!ir.IsTradeNameNull())
                        {
                            sb.Append(ir.TradeName);
                        }

                        sb.Append("\t");
                        if (!ir.IsColorIndexNull())
                        {
                            sb.Append(ir.ColorIndex);
                        }

                        sb.Append("\t");
                        // The approval flag prints as a localized YES or NO.
                        if (!ir.ApprovedForDALTELIX)
                        {
                            sb.Append(Literals.GetLiteral("NO"));
                        }
                        else
                        {
                            sb.Append(Literals.GetLiteral("YES"));
                        }

                        sb.Append("\t");
                        // Concentration is left empty for binders.
                        if (ir.IngredientType != (int)IngredientType.Binder && !ir.IsConcNull())
                        {
                            sb.Append(ir.Conc);
                        }

                        sb.Append("\t");
                        if (!ir.IsBindConcNull())
                        {
                            sb.Append(ir.BindConc);
                        }

                        sb.Append("\t");
                        if (!ir.IsDensityNull())
                        {
                            sb.Append(ir.Density);
                        }

                        sb.Append("\t");
                        // A DBNull transparency flag prints as YES.
                        if (ir.IsIsTransparentNull())
                        {
                            sb.Append(Literals.GetLiteral("YES"));
                        }
                        else
                        {
                            sb.Append(!ir.IsTransparent
                                ? Literals.GetLiteral("NO")
                                : Literals.GetLiteral("YES"));
                        }

                        sb.Append("\t");
                        //BinderOpaque
                        if (ir.IngredientType == (int)IngredientType.Binder)
                        {
                            sb.Append("\t");
                        }

                        // A DBNull concentration-correction flag prints as NO.
                        if (ir.IsIsConcCorrNull())
                        {
                            sb.Append(Literals.GetLiteral("NO"));
                        }
                        else
                        {
                            sb.Append(ir.IsConcCorr ? Literals.GetLiteral("YES") : Literals.GetLiteral("NO"));
                        }

                        if (ir.IngredientType != (int)IngredientType.Binder)
                        {
                            sb.Append("\t");
                        }

                        sb.Append("\t");
                        if (!ir.IsMinConcNull())
                        {
                            sb.Append(ir.MinConc);
                        }

                        sb.Append("\t");
                        if (!ir.IsMaxConcNull())
                        {
                            sb.Append(ir.MaxConc);
                        }

                        sb.Append("\t");
                        if (!ir.IsGlobalPriceNull())
                        {
                            sb.Append(ir.GlobalPrice);
                        }

                        sb.Append("\t");
                        if (!ir.IsMemoNull())
                        {
                            // CRLF pairs become spaces, so a multi-line memo stays on one line.
                            sb.Append(ir.Memo.Replace("\r\n", " "));
                        }

                        sb.Append("\t");
                        if (!ir.IsProductCodeNull())
                        {
                            sb.Append(ir.ProductCode.Replace("\r\n", " "));
                        }

                        sb.Append("\t");
                        for (iek = 0; iek < ekRows.Length; iek++)
                        {
                            // Looks up this ingredient's value for one expert key; a value is
                            // written only when exactly one current row matches, and a tab follows
                            // in every case.
                            DataView dview2 = new DataView(Ingredient_ExpertKey,
                                "ExpertKey_OID = '" + ekRows[iek] + "' AND Ingredient_OID = '" +
                                ir.Ingredient_OID + "'", "",
                                DataViewRowState.CurrentRows);
                            if (dview2.Count == 1)
                            {
                                sb.Append(dview2[0].Row["Value"]);
                            }

                            sb.Append("\t");
                        }
                    }

                    // Written even for rows that are not ingredient rows, so the line count
                    // follows the view.
                    sb.Append(Environment.NewLine);
                }
            }
            catch
            {
                // ignored
            }

            return sb.ToString();
        }

        public void CalculateColorPreview()
        {
            // Same as CalculateColorPreview(false).
            CalculateColorPreview(false);
        }

        public void CalculateColorPreview(bool force)
        {
            // Locks on the Type object, so preview calculations of all ColorantSetBO instances run
            // one at a time. The calculator's result is stored for ColorCalculationChangedDataSet.
            lock (this.GetType())
            {
                colorCalculationChangedDataSet = ServiceLocator.ObjectFactory.Create<IColorPreviewCalculator>().CalculateColorPreview(this, false);
            }
        }

        /// <summary>
        /// Clamps a value to 0 to 255; for example -5 gives 0, 300 gives 255 and 128 stays 128.
        /// </summary>
        private static int CheckRgb(int v)
        {
            try
            {
                if (v < 0)
                {
                    return 0;
                }

                return v > 255 ? 255 : v;
            }
            catch
            {
                return 0;
            }
        }

        public void RearrangeAll()
        {
            // Snapshot taken before clearing; Copy keeps the row versions and states, which
            // ImportRow carries over below.
            ColorantSetDS newColorantSetDs = (ColorantSetDS)Copy();
            // Child tables are emptied before Ingredient, which is cleared last.
            ColorantSet.Clear();
            Ingredient_ExpertKey.Clear();
            Viscosity.Clear();
            OpticalData.Clear();
            SpectrumConditions.Clear();
            IngredientComposition.Clear();
            Ingredient.Clear();
            // No combinatorics parameters are passed, so ingredients are sorted by the
            // comparator's rules for a null parameter set.
            RearrangeAll(this, newColorantSetDs, null);
        }

        public static void RearrangeAll(ColorantSetDS destColorantSetDs, ColorantSetDS sourceColorantSetDs,
            CombinatoricsParametersDS combiParamsDs)
        {
            //Importiert alle Elemente aus der Colorant Set Datatable
            foreach (ColorantSetDS.ColorantSetRow colorantSetRow in sourceColorantSetDs.ColorantSet)
            {
                // Parents are imported before the tables that refer to them, so child rows can
                // find their parent rows.
                destColorantSetDs.ColorantSet.ImportRow(colorantSetRow);
            }

            var ingredientComparator = new ColorantSetIngredientComparator(combiParamsDs);
            // Only the ingredients that FilterColorantSetIngredients yields are imported, in the
            // order the comparator gives; ImportRow keeps each row's state and versions.
            foreach (var ingredientR in sourceColorantSetDs.FilterColorantSetIngredients().OrderBy(i => i, ingredientComparator))
            {
                destColorantSetDs.Ingredient.ImportRow(ingredientR);
            }

            foreach (var scRow in sourceColorantSetDs.SpectrumConditions)
            {
                destColorantSetDs.SpectrumConditions.ImportRow(scRow);
            }

            foreach (var opticalDataRow in sourceColorantSetDs.OpticalData)
            {
                try
                {
                    // A row whose parent is missing in the destination raises
                    // InvalidConstraintException and is skipped, so data of ingredients left out
                    // above is dropped silently.
                    destColorantSetDs.OpticalData.ImportRow(opticalDataRow);
                }
                catch (InvalidConstraintException)
                {
                    // ignore
                }
            }

            foreach (var viscosityRow in sourceColorantSetDs.Viscosity)
            {
                try
                {
                    destColorantSetDs.Viscosity.ImportRow(viscosityRow);
                }
                catch (InvalidConstraintException)
                {
                    // ignore
                }
            }

            foreach (var ingredient_ExpertKeyRow in sourceColorantSetDs.Ingredient_ExpertKey)
            {
                try
                {
                    destColorantSetDs.Ingredient_ExpertKey.ImportRow(ingredient_ExpertKeyRow);
                }
                catch (InvalidConstraintException)
                {
                    // ignore
                }
            }

            foreach (var ingredientCompositionRow in sourceColorantSetDs.IngredientComposition)
            {
                try
                {
                    destColorantSetDs.IngredientComposition.ImportRow(ingredientCompositionRow);
                }
                catch (InvalidConstraintException)
                {
                    // ignore
                }
            }
        }

        public static ColorantSetDS CloneIngredients(ColorantSetDS colSetSource, Guid[] ingredientsToClone)
        {
            // Returns a new dataset holding copies of the chosen ingredients under new Guids,
            // together with their optical and viscosity data and all spectrum conditions of the
            // source.
            ColorantSetDS colSetDestination = new ColorantSetDS();
            foreach (ColorantSetDS.SpectrumConditionsRow scRow in colSetSource.SpectrumConditions)
            {
                // LoadDataRow with false adds the rows in the Added state.
                colSetDestination.SpectrumConditions.LoadDataRow(scRow.ItemArray, false);
            }

            for (int i = 0; i < ingredientsToClone.Length; i++)
            {
                var guid = SequentialGuidCreator.NewGuid();

                // Every OID must exist in the source; an unknown one gives null and the next line
                // throws.
                var iRow = colSetSource.Ingredient.FindByIngredient_OID(ingredientsToClone[i]);
                var odrs = iRow.GetOpticalDataRows();
                var vrs = iRow.GetViscosityRows();

                colSetDestination.Ingredient.ImportRow(iRow);
                // Ingredient[i] is the row just imported, because the destination's Ingredient
                // table holds only the rows added by this loop, one per index.
                colSetDestination.Ingredient[i].Ingredient_OID = guid;
                // The copy's name is the localized COPY_OF literal followed by the source name.
                colSetDestination.Ingredient[i].Name = Literals.GetLiteral("COPY_OF") + iRow.Name;

                foreach (ColorantSetDS.OpticalDataRow vr in odrs)
                {
                    // Works by column position: position 0 gets a new Guid and position 2 the new
                    // ingredient Guid, so the copy points at the cloned ingredient, which already
                    // exists.
                    var values = vr.ItemArray;
                    values.SetValue(SequentialGuidCreator.NewGuid(), 0);
                    values.SetValue(guid, 2);
                    colSetDestination.OpticalData.LoadDataRow(values, false);
                }

                foreach (ColorantSetDS.ViscosityRow odr in vrs)
                {
                    // Same approach for viscosity rows, with the ingredient Guid at position 1.
                    var values = odr.ItemArray;
                    values.SetValue(SequentialGuidCreator.NewGuid(), 0);
                    values.SetValue(guid, 1);
                    colSetDestination.Viscosity.LoadDataRow(values, false);
                }
            }

            return colSetDestination;
        }

        public static THICKNESS_UNIT GetThicknessUnit(ColorantSetDS colorantSetDs)
        {
            // Returns 0 for a null dataset, an empty ColorantSet table or a DBNull column; a
            // stored int is cast without a range check.
            THICKNESS_UNIT thicknessUnit = 0;
            if (colorantSetDs != null && colorantSetDs.ColorantSet.Count > 0)
            {
                var colSetRow = colorantSetDs.ColorantSet[0];
                thicknessUnit = (THICKNESS_UNIT)(colSetRow.IsDefaultThicknessUnitNull()
                    ? 0
                    : colSetRow.DefaultThicknessUnit);
            }

            return thicknessUnit;
        }

        public THICKNESS_UNIT ThicknessUnit
        {
            get { return GetThicknessUnit(this); }
        }

        public void AddAndSetModelColumn()
        {
            // Clean-state check, so filling the display column does not make a clean set dirty.
            bool dataChanged = HasChanges();
            if (!Ingredient.Columns.Contains("Model"))
            {
                // The column is added at run time as an untyped string; later calls reuse it.
                Ingredient.Columns.Add("Model", typeof(string));
            }

            foreach (IngredientRow iRow in Ingredient)
            {
                if (iRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // Flags are reset for each ingredient and accumulate over its optical rows.
                var gravimetricCkm = false;
                var volumetricCkm = false;
                var gravimetricCkmAnisotrop = false;
                var volumetricCkmAnisotrop = false;
                var gravimetricPSCkm = false;
                var volumetricPSCkm = false;
                var gravimetricPSCkmAnisotrop = false;
                var volumetricPSCkmAnisotrop = false;
                foreach (OpticalDataRow odRow in iRow.GetOpticalDataRows())
                {
                    if (odRow.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    // Rows without a model add nothing; an ingredient whose rows all lack one
                    // keeps its previous Model value.
                    if (odRow.IsModelNull())
                    {
                        continue;
                    }

                    ScientificEngineModel model = odRow.ScientificEngineModel;
                    bool volumetric = odRow.Volumetric;
                    switch (model)
                    {
                        case ScientificEngineModel.Na:
                            break;
                        case ScientificEngineModel.Ckm:
                            // Any row of a model sets the gravimetric flag; the volumetric flag is
                            // only added on top. So a single volumetric Ckm row gives "6
                            // (Gravimetric), 6 (Volumetric)", with the localized words.
                            gravimetricCkm = true;
                            if (volumetric)
                            {
                                volumetricCkm = true;
                            }

                            break;
                        case ScientificEngineModel.CkmAnisotrop:
                            gravimetricCkmAnisotrop = true;
                            if (volumetric)
                            {
                                volumetricCkmAnisotrop = true;
                            }

                            break;
                        case ScientificEngineModel.CkmPSPigment:
                            gravimetricPSCkm = true;
                            if (volumetric)
                            {
                                volumetricPSCkm = true;
                            }

                            break;
                        case ScientificEngineModel.CkmPSPigmentAnisotrop:
                            gravimetricPSCkmAnisotrop = true;
                            if (volumetric)
                            {
                                volumetricPSCkmAnisotrop = true;
                            }

                            break;
                    }

                    // Rebuilt after every optical row from the flags collected so far, so the
                    // value left after the last row covers all of them.
                    var stringBuilder = new StringBuilder();
                    if (gravimetricCkm)
                    {
                        stringBuilder.Append("6 (" + LiteralsResx.Gravimetric + ")");
                        if (volumetricCkm)
                        {
                            stringBuilder.Append(", 6 (" + LiteralsResx.Volumetric + ")");
                        }
                    }

                    if (gravimetricCkmAnisotrop)
                    {
                        stringBuilder.Append(", 16 (" + LiteralsResx.Gravimetric + ")");
                        if (volumetricCkmAnisotrop)
                        {
                            stringBuilder.Append(", 16 (" + LiteralsResx.Volumetric + ")");
                        }
                    }

                    if (gravimetricPSCkm)
                    {
                        stringBuilder.Append(", 32 (" + LiteralsResx.Gravimetric + ")");
                        if (volumetricPSCkm)
                        {
                            stringBuilder.Append(", 32 (" + LiteralsResx.Volumetric + ")");
                        }
                    }

                    if (gravimetricPSCkmAnisotrop)
                    {
                        stringBuilder.Append(", 128 (" + LiteralsResx.Gravimetric + ")");
                        if (volumetricPSCkmAnisotrop)
                        {
                            stringBuilder.Append(", 128 (" + LiteralsResx.Volumetric + ")");
                        }
                    }

                    // "-" is written when no collected flag matches, for example when every model
                    // is Na.
                    if (stringBuilder.Length == 0)
                    {
                        stringBuilder.Append("-");
                    }

                    iRow["Model"] = stringBuilder.ToString();
                }
            }

            if (!dataChanged)
            {
                AcceptChanges();
            }
        }

        public void DeleteIngredientsNotInRecipe(SampleDS sampleDs)
        {
            // Ingredient OIDs used by undeleted recipe rows; an ingredient used by several rows
            // counts once.
            ISet<Guid> ingredientsUsedInRecipes = new HashSet<Guid>();
            foreach (SampleDS.SolidRecipeRow solidRecipeRow in sampleDs.SolidRecipe)
            {
                if (solidRecipeRow.RowState == DataRowState.Deleted) continue;

                ingredientsUsedInRecipes.Add(solidRecipeRow.Ingredient_OID);
            }

            // Walks backwards by index while marking rows Deleted.
            for (int i = Ingredient.Count - 1; i >= 0; --i)
            {
                if (Ingredient[i].RowState == DataRowState.Deleted) continue;
                var ingredientOid = Ingredient[i].Ingredient_OID;
                if (!ingredientsUsedInRecipes.Contains(ingredientOid))
                {
                    Ingredient[i].Delete();
                }
            }

            // Commits the Ingredient table only: the deleted rows leave the table for good, and
            // any other pending edits to ingredients are accepted as well.
            Ingredient.AcceptChanges();
        }

        public IngredientRow AddEmptyIngredientRow()
        {
            // Adds a row with a new sequential Guid and fixed starting values; the row stays in
            // the Added state.
            var result = Ingredient.AddIngredientRow(SequentialGuidCreator.NewGuid(), 2, 0, "", "", "", "",
                decimal.Zero, 1, 0, 100, 0, 0, 100, 0, false, false, DateTime.UtcNow, DateTime.UtcNow,
                decimal.Zero, true, true, "", "", "", "", "",
                Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, "", "",
                Guid.Empty, Guid.Empty, Guid.Empty, false, "", "",
                true, 0, 100, 1, "",
                100.0, "",
                (int)IngredientUserGroupVisibility.Default().TypeEnum);
            // Optional columns are set back to DBNull after the row is created.
            result.SetColorIndexNull();
            result.SetSupplierCodeNull();
            result.SetSupplierNull();
            result.SetItemNumberNull();
            result.SetColibriUserGroup_OIDNull();
            result.SetIngredient_UserGroup_Price_OIDNull();
            result.SetSupplier_OIDNull();
            result.SetItem_OIDNull();
            result.SetColorantSet_Ingredient_OIDNull();
            result.SetItem_Ingredient_OIDNull();
            result.SetSupplier_Item_OIDNull();
            result.SetTiterNull();
            result.SetExpertRatingNull();
            result.SetInkPasteConcNull();
            result.SetConcentrationFactorNull();
            result.SetPartnerStatusNull();
            result.SetPriceNull();
            result.SetItemNameNull();
            result.SetTradeNameNull();
            result.SetTranslationCodeNull();
            result.SetColibriUserGroup_OIDNull();
            result.SetVisibilityNull();
            // The visibility passed to the row is replaced by the default visibility that the
            // status service provides.
            result.Visibility = (int)ServiceLocator.ObjectFactory.Create<IColibriStatusPoco>().DefaultIngredientUserGroupVisibility.TypeEnum;
            return result;
        }

        public void CreateNewGuids()
        {
            // Constraints are off while keys change, because parent and child keys are updated one
            // after the other.
            EnforceConstraints = false;
            foreach (ColorantSetDS.ColorantSetRow colorantSetR in ColorantSet)
            {
                // Child rows are fetched before the parent key changes, since the relations find
                // children by the current key value.
                ColorantSetDS.ColorantSet_IngredientRow[] cSetIngRows = colorantSetR.GetColorantSet_IngredientRows();

                colorantSetR.ColorantSet_OID = SequentialGuidCreator.NewGuid();
                foreach (ColorantSetDS.ColorantSet_IngredientRow csiRow in cSetIngRows)
                {
                    csiRow.ColorantSet_OID = colorantSetR.ColorantSet_OID;
                    csiRow.ColorantSet_Ingredient_OID = SequentialGuidCreator.NewGuid();
                }
            }

            foreach (ColorantSetDS.IngredientRow ingredientR in Ingredient)
            {
                ColorantSetDS.ColorantSet_IngredientRow[] cSetIngRows = ingredientR.GetColorantSet_IngredientRows();
                ColorantSetDS.OpticalDataRow[] opticalDataRows = ingredientR.GetOpticalDataRows();
                ColorantSetDS.ViscosityRow[] viscosityRows = ingredientR.GetViscosityRows();
                ColorantSetDS.Ingredient_ExpertKeyRow[] iEkRows = ingredientR.GetIngredient_ExpertKeyRows();
                // An ingredient takes part in compositions through two relations: as the owner
                // through Ingredient_OID and as an element through Element_Ingredient_OID. Both
                // are updated below.
                ColorantSetDS.IngredientCompositionRow[] iCoIdsRows =
                    ingredientR.GetIngredientCompositionRowsByIngredientIngredientComposition();
                ColorantSetDS.IngredientCompositionRow[] iCoIeRows =
                    ingredientR.GetIngredientCompositionRowsByIngredientIngredientComposition1();
                ColorantSetDS.Ingredient_UserGroup_PriceRow[] ingrediendUserPriceRows = ingredientR.GetIngredient_UserGroup_PriceRows();

                // Every child table gets the new ingredient key, and each child row gets a fresh
                // key of its own.
                ingredientR.Ingredient_OID = SequentialGuidCreator.NewGuid();

                foreach (var csiRow in cSetIngRows)
                {
                    csiRow.Ingredient_OID = ingredientR.Ingredient_OID;
                    csiRow.ColorantSet_Ingredient_OID = SequentialGuidCreator.NewGuid();
                }

                foreach (var odRow in opticalDataRows)
                {
                    odRow.Ingredient_OID = ingredientR.Ingredient_OID;
                    odRow.OpticalData_OID = SequentialGuidCreator.NewGuid();
                }

                foreach (var viscRow in viscosityRows)
                {
                    viscRow.Ingredient_OID = ingredientR.Ingredient_OID;
                    viscRow.Viscosity_OID = SequentialGuidCreator.NewGuid();
                }

                foreach (var iEkRow in iEkRows)
                {
                    iEkRow.Ingredient_OID = ingredientR.Ingredient_OID;
                    iEkRow.Ingredient_ExpertKey_OID = SequentialGuidCreator.NewGuid();
                }

                foreach (var coRow in iCoIdsRows)
                {
                    coRow.Ingredient_OID = ingredientR.Ingredient_OID;
                    coRow.IngredientComposition_OID = SequentialGuidCreator.NewGuid();
                }

                foreach (var coRow in iCoIeRows)
                {
                    coRow.Element_Ingredient_OID = ingredientR.Ingredient_OID;
                    coRow.IngredientComposition_OID = SequentialGuidCreator.NewGuid();
                }

                foreach (var iURow in ingrediendUserPriceRows)
                {
                    iURow.Ingredient_OID = ingredientR.Ingredient_OID;
                    iURow.Ingredient_UserGroup_Price_OID = SequentialGuidCreator.NewGuid();
                }
            }

            // Runs after all keys are replaced and before constraints are turned back on.
            DataSetHelper.SetAllRowsToAdded(this);

            // Turning EnforceConstraints back on checks every constraint again and throws if a key
            // or relation no longer holds.
            EnforceConstraints = true;
        }

        public ViscosityRow GetViscosityRow(IngredientRow iRow, VISCOSITY_UNIT targetUnit, double targetViscosity)
        {
            // Picks the viscosity row whose value, after conversion to the target unit, lies
            // closest to the target.
            IViscosityService viscosityService = ServiceLocator.ObjectFactory.Create<IViscosityService>();
            ViscosityRow retVal = null;
            var viscosityRows = iRow.GetViscosityRows();
            // Starts at double.MaxValue, so the first convertible row always wins the first
            // comparison. On ties the earlier row stays; with no usable row the result is null.
            double abweichung = double.MaxValue;
            foreach (ViscosityRow vr in viscosityRows)
            {
                if (vr.IsViscosityNull())
                {
                    continue;
                }

                var originalUnit = ViscosityUnitObject.ViscosityUnitFromInt(vr.Unit).Unit;
                // For example, with a target of 100 and rows converting to 90 and 120, the
                // deviations are 10 and 20, so the first row is returned.
                double singleAbweichung = Math.Abs(viscosityService.ConvertViscosityUnit(vr.Viscosity, originalUnit, targetUnit, null) - targetViscosity);
                if (singleAbweichung < abweichung)
                {
                    retVal = vr;
                    abweichung = singleAbweichung;
                }
            }

            return retVal;
        }

        public IngredientRow CreateIngredientRow(SampleDS.SolidRecipeRow recipeRow)
        {
            // Reuses the recipe's ingredient OID as the ingredient's key, so an OID already in the
            // Ingredient table clashes with that key.
            IngredientRow ingD = Ingredient.AddIngredientRow(recipeRow.Ingredient_OID, recipeRow.Ingredient_Type, 0,
                recipeRow.IngredientName,
                /*Katalognummer*/
                "",
                /*Lieferant etc*/
                "",
                "", decimal.Zero, 1, recipeRow.IngredientBindConc, recipeRow.IngredientConc,
                0, 0, 100, 0, true, false, DateTime.UtcNow, DateTime.UtcNow, decimal.Zero, true, true,
                /*ExpectColorPreview*/
                "",
                /*ModifyColorPreview*/
                "",
                recipeRow.IngredientName, /*trade name*/
                recipeRow.IngredientName, /*ExpertDescription*/
                /*ColorantInIngredients*/
                recipeRow.IngredientName,
                Guid.Empty, Guid.Empty, Guid.Empty, recipeRow.Ingredient_OID,
                /*Item_Name*/
                recipeRow.IngredientName, /*Prod_Descr*/
                "",
                Guid.Empty,
                /*Supplier_OID*/
                recipeRow.Ingredient_OID,
                Guid.Empty,
                false, /*ignore*/
                "", /*memo*/
                recipeRow.ColorPreview,
                false, 0,
                recipeRow.InkPasteConc,
                1,
                recipeRow.Ingredient_OID.ToString().Substring(24, 12).ToUpper(),
                1,
                "",
                (int)IngredientUserGroupVisibility.Default().TypeEnum
            );
            ((DataRow)ingD).AcceptChanges();
            // The row was accepted above, so it is Unchanged and does not count as a new row.
            return ingD;
        }

        public string Name
        {
            get
            {
                // Returns null when there is no ColorantSet row, where the properties that index
                // ColorantSet[0] throw.
                var colSetRow = this.TryGetThisColorantSetRow();
                return colSetRow?.Name;
            }
        }

        private ColorantSetRow TryGetThisColorantSetRow()
        {
            return this.ColorantSet.Count > 0 ? this.ColorantSet[0] : null;
        }

        public string GetSolventName()
        {
            // These FirstOrDefault helpers return null, NaN, a default or false when there is no
            // row, instead of throwing.
            var colSetRow = this.ColorantSet.FirstOrDefault();
            return colSetRow?.GetSolventName();
        }

        public string GetTechnicalBinderName()
        {
            var colSetRow = this.ColorantSet.FirstOrDefault();
            return colSetRow?.GetTechnicalBinderName();
        }

        public double GetDefaultViscosity()
        {
            var colSetRow = this.ColorantSet.FirstOrDefault();
            // NaN marks a missing value, so callers must test it with double.IsNaN; an equality
            // test never matches NaN.
            return colSetRow != null && !colSetRow.IsDefaultViscosityNull() ? colSetRow.DefaultViscosity : double.NaN;
        }

        public ViscosityUnitObject GetDefaultViscosityUnit()
        {
            var colSetRow = this.ColorantSet.FirstOrDefault();
            // A missing row or unit gives ViscosityUnitObject.Default().
            return colSetRow != null && !colSetRow.IsDefaultViscosityUnitNull()
                ? ViscosityUnitObject.FromEnumOrDefault((VISCOSITY_UNIT?)colSetRow.DefaultViscosityUnit)
                : ViscosityUnitObject.Default();
        }

        public bool GetHasViscosity()
        {
            var colSetRow = this.ColorantSet.FirstOrDefault();
            // A missing row gives false; otherwise the row's own GetHasViscosity decides.
            return colSetRow?.GetHasViscosity() ?? false;
        }
    }
}
