/*
 * Holds the member paths that grid columns use for search result fields. Every value is
 * "Properties." followed by one property name; the constant names only label those paths.
 */
namespace Selratia.Ui.Grid.GridOptionsProviders
{
    //do not change on refactor, as this is direct UI requirement
    public static class SearchResultUiConstants
    {
        public const string NameOfCieL = "Properties.L";

        /// <summary>
        /// Suffix case follows each property as written: a, b and h are lowercase while L and C are
        /// uppercase, so values must be copied exactly.
        /// </summary>
        public const string NameOfCieA = "Properties.a";

        public const string NameOfCieB = "Properties.b";

        public const string NameOfCieC = "Properties.C";

        public const string NameOfCieH = "Properties.h";

        public const string NameOfDeltaL = "Properties.deltaL";

        public const string NameOfDeltaA = "Properties.deltaa";

        public const string NameOfDeltaB = "Properties.deltab";

        public const string NameOfDeltaC = "Properties.deltaC";

        public const string NameOfDeltaH = "Properties.deltaH";

        public const string NameOfDeltaE = "Properties.deltaE";

        /// <summary>
        /// Unlike the other delta paths, this one and the next start with an uppercase D.
        /// </summary>
        public const string NameOfDeltaE2000 = "Properties.DeltaE2000";

        public const string NameOfDeltaECmc = "Properties.DeltaECmc";

        public const string NameOfBusinessId = "Properties.BusinessId";
        
        public const string NameOfPassed = "Properties.Passed";
        public const string NameOfPassedStatus = "Properties.PassedStatus";

        public const string NameOfJobStatusDisplayString = "Properties.JobStatusDisplayString";

        public const string NameOfSampleStatusDisplayString = "Properties.SampleStatusDisplayString";

        /// <summary>
        /// This constant and the next drop the NameOf prefix, but their values keep the same
        /// "Properties." pattern.
        /// </summary>
        public const string SubstrateNameDisplayString = "Properties.SubstrateName";

        public const string SubstrateTechnologyDisplayString = "Properties.SubstrateTechnologyDisplayString";

        public const string NameOfBrandStatusDisplayString = "Properties.BrandStatusDisplayString";
        public const string NameOfColorantSetName = "Properties.ColorantSetName";
    }
}
