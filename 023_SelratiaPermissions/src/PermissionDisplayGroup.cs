/*
 * Defines a fixed registry of permission display groups, each a static instance holding a
 * sequential integer Id and a delegate that yields its display text. Static initializers run in
 * declaration order: AllDisplayGroups is created first, IdCounter is set to 0, and then each group
 * field calls the private constructor. The constructor takes the next counter value and appends
 * the new group to the shared list. Ids therefore run 0, 1, 2 and on in source order, and
 * PermissionDisplayGroups lists the groups in that same order. The text itself is never stored;
 * Literal asks the delegate each time it is read.
 */
using Selratia.Permissions.Globalization;
using Selratia.Framework;

namespace Selratia.Permissions
{
    /// <summary>
    /// The constructor is private, so instances are created only inside this class, and the static
    /// fields below make up the whole set of groups.
    /// </summary>
    public class PermissionDisplayGroup
    {
        /// <summary>
        /// Must stay declared above every group field, because a group initialized earlier would
        /// find this list still null and its constructor's Add would throw.
        /// </summary>
        private static readonly List<PermissionDisplayGroup> AllDisplayGroups = [];
        /// <summary>
        /// The delegate is kept rather than its result, so the text is produced when Literal is
        /// read and not when the group is built.
        /// </summary>
        private readonly Func<string> literalDelegate;
        public int Id { get; }

        /// <summary>
        /// Returns the registry list itself, not a copy, so it holds every group in construction
        /// order and any change made through it is seen by every reader.
        /// </summary>
        public static List<PermissionDisplayGroup> PermissionDisplayGroups => AllDisplayGroups;

        private PermissionDisplayGroup(int id, Func<string> literalDelegate)
        {
            Id = id;
            this.literalDelegate = literalDelegate;
            // Registration is a side effect of construction, so declaring a new static field is
            // all it takes for a group to appear in PermissionDisplayGroups.
            AllDisplayGroups.Add(this);
        }

        /// <summary>
        /// Calls the delegate on every read and trims leading and trailing whitespace from its
        /// result; nothing is cached between reads.
        /// </summary>
        public string Literal => literalDelegate().Trim();

        /// <summary>
        /// Must stay declared above the first group field. If a group were initialized before it,
        /// this initializer would afterwards reset the counter to 0, and the next group would reuse
        /// an Id already taken.
        /// </summary>
        private static int IdCounter = 0;

        /// <summary>
        /// Each IdCounter++ passes the current value and then increments, so this first group gets
        /// Id 0 and the next gets 1. Inserting a field anywhere shifts the Id of every group
        /// declared after it.
        /// </summary>
        public static readonly PermissionDisplayGroup ApplicationCommandPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupApplicationCommand);
        public static readonly PermissionDisplayGroup FolderPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupFolder);
        public static readonly PermissionDisplayGroup StandardPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupStandard);
        public static readonly PermissionDisplayGroup SamplePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupSample);
        public static readonly PermissionDisplayGroup CatalogPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupCatalog);
        public static readonly PermissionDisplayGroup StandardTemplatePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupStandardTemplate);
        public static readonly PermissionDisplayGroup SubstratePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupSubstrate);
        public static readonly PermissionDisplayGroup CalibrationSubstratePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupCalibrationSubstrate);
        public static readonly PermissionDisplayGroup BrandPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupBrand);
        public static readonly PermissionDisplayGroup DesignPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupDesign);
        public static readonly PermissionDisplayGroup JobPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroup_QC_Job);
        public static readonly PermissionDisplayGroup QcTemplatePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupQcTemplate);
        public static readonly PermissionDisplayGroup RecipePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupRecipe);
        public static readonly PermissionDisplayGroup ColormatchTemplatePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupColormatchTemplate);
        public static readonly PermissionDisplayGroup ColorantSetPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupColorantSet);
        public static readonly PermissionDisplayGroup ColorFeasibilityPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupColorFeasibility);
        public static readonly PermissionDisplayGroup CanPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupCan);
        public static readonly PermissionDisplayGroup ProductionDataPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupProductionData);
        public static readonly PermissionDisplayGroup UserPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupUser);
        public static readonly PermissionDisplayGroup PartnerPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupPartner);
        public static readonly PermissionDisplayGroup ReportPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupReport);
        public static readonly PermissionDisplayGroup ReportTemplatePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupReportTemplate);
        public static readonly PermissionDisplayGroup ColorHubPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupPos);
        public static readonly PermissionDisplayGroup DevicePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupDevice);
        public static readonly PermissionDisplayGroup AddOnPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupAddOn);


        // Customer specific permission groups
        public static readonly PermissionDisplayGroup RalletecPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupRalletec);
        /// <summary>
        /// The groups in this block draw their text from CustomerPermissionLiterals instead of
        /// PermissionLiterals. They number on from the same counter, so they share one Id sequence
        /// with the general groups; with the fields as declared, this block takes Ids 25 to 40.
        /// </summary>
        public static readonly PermissionDisplayGroup TalmeviaPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupTalmevia);
        public static readonly PermissionDisplayGroup DravavoPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupDravavo);
        public static readonly PermissionDisplayGroup IxranoPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupIxrano);
        public static readonly PermissionDisplayGroup LanletixPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupLanletix);
        public static readonly PermissionDisplayGroup ColorMatrixPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupColorMatrix);
        public static readonly PermissionDisplayGroup BelveraPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupBelvera);
        public static readonly PermissionDisplayGroup ObranoPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupObrano);
        /// <summary>
        /// Although placed among the customer groups, this one reads PermissionLiterals; its Id,
        /// 33, still comes only from its position in the declarations.
        /// </summary>
        public static readonly PermissionDisplayGroup ProductTemplatePermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupProductTemplate);
        public static readonly PermissionDisplayGroup JalvoLioPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupJalvoLio);
        public static readonly PermissionDisplayGroup BelvatiaPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupBelvatia);
        public static readonly PermissionDisplayGroup ValdalioPermissionGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupValdalio);
        public static readonly PermissionDisplayGroup SelvabexPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupSelvabex);
        public static readonly PermissionDisplayGroup IxdevikPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupIxdevik);
        public static readonly PermissionDisplayGroup BetaPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupBeta);
        public static readonly PermissionDisplayGroup TelviniaPermissionDisplayGroup = new(IdCounter++, () => CustomerPermissionLiterals.DisplayGroupTelvinia);

        /// <summary>
        /// Groups after the customer block continue the same counter, so this one gets Id 41.
        /// </summary>
        public static readonly PermissionDisplayGroup ColorQualityPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupColorQuality);
        public static readonly PermissionDisplayGroup PriceCalculationPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupPriceCalculation);
        public static readonly PermissionDisplayGroup ColorRationalizationDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupColorRationalization);
        public static readonly PermissionDisplayGroup WebMatchingPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupWebMatching);
        public static readonly PermissionDisplayGroup EvaluationPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupEvaluation);
        public static readonly PermissionDisplayGroup ColorantSetManagerPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupColorantSetManager);
        /// <summary>
        /// Last group declared, so it gets the highest Id, 47, and sits at the end of
        /// PermissionDisplayGroups, which then holds 48 groups; a group added below it takes 48
        /// without shifting any existing Id.
        /// </summary>
        public static readonly PermissionDisplayGroup ProductionAssessmentPermissionDisplayGroup = new(IdCounter++, () => PermissionLiterals.DisplayGroupProductionAssessment);
    }
}
