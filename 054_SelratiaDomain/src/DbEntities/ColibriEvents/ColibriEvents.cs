/*
 * Holds the figures reported when a recipe calculation completes. These are: which recipe,
 * standard and sequential group it concerns; colour-difference, cost and single-letter value
 * fields; filter, warning and error texts; and per-criterion counts of limits exceeded.
 * RecipeCalcCompletedInfo is the summary record and owns a list of RecipeCalcDetailInfo entries,
 * each describing one parallel template and sequential group pair with figures of its best result.
 * Neither class has behaviour of its own: every setter hands the field, the value and the property
 * name to ModelBase.SetValue. Each property carries a short alias through ModelPropertyAttribute,
 * except NumPigmentLoadFixExceeded.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.DbEntities.ColibriEvents
{
    /// <summary>
    /// Summary record for one finished calculation. It has no methods, so anything derived from
    /// these values is computed by callers.
    /// </summary>
    public class RecipeCalcCompletedInfo : ModelBase
    {
        /// <summary>
        /// The obsolete members still have backing fields and setters going through SetValue, so
        /// values can still be stored and read even though the compiler warns at each use.
        /// </summary>
        private string recipeCalcStatus;
        /// <summary>
        /// The recipe, standard and group identifiers are nullable here, while the matching Oids in
        /// RecipeCalcDetailInfo are plain Guid.
        /// </summary>
        private Guid? recipeOid;
        private string recipeName;
        private string colorPreview;
        private string standardName;
        private Guid? standardOid;
        private string parallelTemplateName;
        private Guid? parallelTemplateOid;
        private string sequentialGroupName;
        private Guid? sequentialGroupOid;
        /// <summary>
        /// Nullable, so a missing DeltaE or Cost stays distinct from a real 0. This differs from
        /// the best-result doubles in RecipeCalcDetailInfo, which read 0 when never set.
        /// </summary>
        private double? deltaE;
        private double? cost;
        private double? l;
        private double? a;
        private double? b;
        private double? c;
        private double? h;
        private string numResultsPerTemplateForEachGroup;
        /// <summary>
        /// Starts as an empty list, so a fresh instance never returns null here unless a caller
        /// assigns null through the setter.
        /// </summary>
        private List<RecipeCalcDetailInfo> detailInfos = new List<RecipeCalcDetailInfo>();
        /// <summary>
        /// These text fields start as null and are stored exactly as given; nothing here joins or
        /// checks them.
        /// </summary>
        private string filterOutReason;
        private string warningMessage;
        private string errorMessage;
        private string scientificEngineError;
        /// <summary>
        /// The exceedance counters are plain ints starting at 0. Nothing here limits their range or
        /// keeps them consistent with DetailInfos.
        /// </summary>
        private int numDeltaELimitExceeded;
        private int numContrastLimitExceeded;
        private int numMi1LimitExceeded;
        private int numMi2LimitExceeded;
        private int numCostLimitExceeded;
        private int numPigmentLoadLimitExceeded;
        private int numPigmentLoadFixExceeded;

        [ModelPropertyAttribute(PropertyAlias = "ReCaSt")]
        [Obsolete("You may no longer use this attribute. RecipeCalcStatus has been moved to RecipeCalcCompleted.RecipeCalcStatus")]
        public string RecipeCalcStatus
        {
            get { return this.recipeCalcStatus; }
            set { SetValue(ref recipeCalcStatus, value, "RecipeCalcStatus"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ReOi")]
        public Guid? RecipeOid
        {
            get { return this.recipeOid; }
            set { SetValue(ref recipeOid, value, "RecipeOid"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ReNa")]
        public string RecipeName
        {
            get { return this.recipeName; }
            set { SetValue(ref recipeName, value, "RecipeName"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "CoPr")]
        public string ColorPreview
        {
            get { return this.colorPreview; }
            set { SetValue(ref colorPreview, value, "ColorPreview"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "StNa")]
        public string StandardName
        {
            get { return this.standardName; }
            set { SetValue(ref standardName, value, "StandardName"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "StOi")]
        public Guid? StandardOid
        {
            get { return this.standardOid; }
            set { SetValue(ref standardOid, value, "StandardOid"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "PaTeNa")]
        [Obsolete("Do not use")]
        public string ParallelTemplateName
        {
            get { return this.parallelTemplateName; }
            set { SetValue(ref parallelTemplateName, value, "ParallelTemplateName"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "PaTeOi")]
        [Obsolete("Do not use")]
        public Guid? ParallelTemplateOid
        {
            get { return this.parallelTemplateOid; }
            set { SetValue(ref parallelTemplateOid, value, "ParallelTemplateOid"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "SeGrNa")]
        public string SequentialGroupName
        {
            get { return this.sequentialGroupName; }
            set { SetValue(ref sequentialGroupName, value, "SequentialGroupName"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "SeGrOi")]
        public Guid? SequentialGroupOid
        {
            get { return this.sequentialGroupOid; }
            set { SetValue(ref sequentialGroupOid, value, "SequentialGroupOid"); }
        }

        /// <summary>
        /// Setting the same value twice still passes through SetValue; any equality check is up to
        /// ModelBase.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "DeE")]
        public double? DeltaE
        {
            get { return this.deltaE; }
            set { SetValue(ref deltaE, value, "DeltaE"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "Co")]
        public double? Cost
        {
            get { return this.cost; }
            set { SetValue(ref cost, value, "Cost"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "L")]
        public double? L
        {
            get { return this.l; }
            set { SetValue(ref l, value, "L"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "A")]
        public double? A
        {
            get { return this.a; }
            set { SetValue(ref a, value, "A"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "B")]
        public double? B
        {
            get { return this.b; }
            set { SetValue(ref b, value, "B"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "C")]
        public double? C
        {
            get { return this.c; }
            set { SetValue(ref c, value, "C"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "H")]
        public double? H
        {
            get { return this.h; }
            set { SetValue(ref h, value, "H"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "NuRePeTe")]
        [Obsolete]
        public string NumResultsPerTemplateForEachGroup
        {
            get { return this.numResultsPerTemplateForEachGroup; }
            set { SetValue(ref numResultsPerTemplateForEachGroup, value, "NumResultsPerTemplateForEachGroup"); }
        }

        /// <summary>
        /// Items added to or removed from the returned list bypass SetValue; only assigning a whole
        /// new list passes through the setter.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "DeIn")]
        public List<RecipeCalcDetailInfo> DetailInfos
        {
            get { return this.detailInfos; }
            set { SetValue(ref detailInfos, value, "DetailInfos"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "FiOuRe")]
        public string FilterOutReason
        {
            get { return this.filterOutReason; }
            set { SetValue(ref filterOutReason, value, "FilterOutReason"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "WaMe")]
        public string WarningMessage
        {
            get { return this.warningMessage; }
            set { SetValue(ref warningMessage, value, "WarningMessage"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ErMe")]
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { SetValue(ref errorMessage, value, "ErrorMessage"); }
        }       

        [ModelPropertyAttribute(PropertyAlias = "SeEr")]
        public string ScientificEngineError
        {
            get { return this.scientificEngineError; }
            set { SetValue(ref scientificEngineError, value, "ScientificEngineError"); }
        }

        /// <summary>
        /// Each counter is an independent total for one limit kind, and the alias strings differ
        /// per counter so they can be told apart.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "NuDeELi")]
        public int NumDeltaELimitExceeded
        {
            get { return this.numDeltaELimitExceeded; }
            set { SetValue(ref numDeltaELimitExceeded, value, "NumDeltaELimitExceeded"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "NuCoLiEx")]
        public int NumContrastLimitExceeded
        {
            get { return this.numContrastLimitExceeded; }
            set { SetValue(ref numContrastLimitExceeded, value, "NumContrastLimitExceeded"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "NumMi1Li")]
        public int NumMi1LimitExceeded
        {
            get { return this.numMi1LimitExceeded; }
            set { SetValue(ref numMi1LimitExceeded, value, "NumMi1LimitExceeded"); }
        }
        [ModelPropertyAttribute(PropertyAlias = "NumMi2Li")]
        public int NumMi2LimitExceeded
        {
            get { return this.numMi2LimitExceeded; }
            set { SetValue(ref numMi2LimitExceeded, value, "NumMi2LimitExceeded"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "NuCostLiEx")]
        public int NumCostLimitExceeded
        {
            get { return this.numCostLimitExceeded; }
            set { SetValue(ref numCostLimitExceeded, value, "NumCostLimitExceeded"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "NuPiLoLi")]
        public int NumPigmentLoadLimitExceeded
        {
            get { return this.numPigmentLoadLimitExceeded; }
            set { SetValue(ref numPigmentLoadLimitExceeded, value, "NumPigmentLoadLimitExceeded"); }
        }

        /// <summary>
        /// Like the other counters it defaults to 0 and goes through SetValue.
        /// </summary>
        public int NumPigmentLoadFixExceeded
        {
            get { return this.numPigmentLoadFixExceeded; }
            set { SetValue(ref numPigmentLoadFixExceeded, value, "NumPigmentLoadFixExceeded"); }
        }
    }

    /// <summary>
    /// One entry per parallel template and sequential group pair inside
    /// RecipeCalcCompletedInfo.DetailInfos. All numeric fields are non-nullable, so a value never
    /// set reads as 0 rather than as missing.
    /// </summary>
    public class RecipeCalcDetailInfo : ModelBase
    {
        /// <summary>
        /// The Oid and name pairs are kept side by side, and nothing here checks that a name
        /// matches its Oid.
        /// </summary>
        private Guid parallelTemplateOid;
        private string parallelTemplateName;
        private Guid sequentialGroupOid;
        private string sequentialGroupName;
        /// <summary>
        /// Plain count with no lower or upper bound enforced; a negative value would be stored as
        /// given.
        /// </summary>
        private int numResultsFromSe;
        /// <summary>
        /// The five best-result figures are independent doubles. Nothing here requires them to come
        /// from the same result or to agree with the summary's DeltaE and Cost.
        /// </summary>
        private double deltaEOfBestResult;
        private double contrastOfBestResult;
        private double mi1OfBestResult;
        private double mi2OfBestResult;
        private double costPerUnitOfBestResult;

        /// <summary>
        /// The alias strings here repeat ones used in RecipeCalcCompletedInfo ("PaTeOi", "PaTeNa",
        /// "SeGrOi", "SeGrNa"), so aliases only need to be distinct within one class.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "PaTeOi")]
        public Guid ParallelTemplateOid
        {
            get { return this.parallelTemplateOid; }
            set { SetValue(ref parallelTemplateOid, value, "ParallelTemplateOid"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "PaTeNa")]
        public string ParallelTemplateName
        {
            get { return this.parallelTemplateName; }
            set { SetValue(ref parallelTemplateName, value, "ParallelTemplateName"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "SeGrOi")]
        public Guid SequentialGroupOid
        {
            get { return this.sequentialGroupOid; }
            set { SetValue(ref sequentialGroupOid, value, "SequentialGroupOid"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "SeGrNa")]
        public string SequentialGroupName
        {
            get { return this.sequentialGroupName; }
            set { SetValue(ref sequentialGroupName, value, "SequentialGroupName"); }
        }

        /// <summary>
        /// Stored as given, without comparison to the number of entries or counters in the owning
        /// summary.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "NuReFrSe")]
        public int NumResultsFromSe
        {
            get { return this.numResultsFromSe; }
            set { SetValue(ref numResultsFromSe, value, "NumResultsFromSe"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "DeEOfBe")]
        public double DeltaEOfBestResult
        {
            get { return this.deltaEOfBestResult; }
            set { SetValue(ref deltaEOfBestResult, value, "DeltaEOfBestResult"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "CoOfBeRe")]
        public double ContrastOfBestResult
        {
            get { return this.contrastOfBestResult; }
            set { SetValue(ref contrastOfBestResult, value, "ContrastOfBestResult"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "Mi1OfBe")]
        public double Mi1OfBestResult
        {
            get { return this.mi1OfBestResult; }
            set { SetValue(ref mi1OfBestResult, value, "Mi1OfBestResult"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "Mi2OfBe")]
        public double Mi2OfBestResult
        {
            get { return this.mi2OfBestResult; }
            set { SetValue(ref mi2OfBestResult, value, "Mi2OfBestResult"); }
        }

        /// <summary>
        /// Holds the cost of the best result for this template and group; it is not the total cost
        /// held in the summary's nullable Cost.
        /// </summary>
        [ModelPropertyAttribute(PropertyAlias = "CoPeUnOf")]
        public double CostPerUnitOfBestResult
        {
            get { return this.costPerUnitOfBestResult; }
            set { SetValue(ref costPerUnitOfBestResult, value, "CostPerUnitOfBestResult"); }
        }
    }
}
