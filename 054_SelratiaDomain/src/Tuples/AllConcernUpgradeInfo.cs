/*
 * Groups a database version state with the concerns that are incompatible with it and with the
 * full concern list, so upgrade status can be reported in one object.
 */
using System.Linq;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Tuples
{
    public class AllConcernUpgradeInfo
    {
        public AllConcernUpgradeInfo(DatabaseVersionState relevantDbVersion,
                                     ConcernUpgradeInfo[] incompatibleConcerns,
                                     ConcernUpgradeInfo[] allConcerns)
        {
            Check.ArgumentNullCheck(incompatibleConcerns, nameof(incompatibleConcerns), ".ctor");
            Check.ArgumentNullCheck(allConcerns, nameof(allConcerns), ".ctor");

            RelevantDbVersion = relevantDbVersion;
            IncompatibleConcerns = incompatibleConcerns;
            AllConcerns = allConcerns;
        }

        public DatabaseVersionState RelevantDbVersion { get; }

        public ConcernUpgradeInfo[] IncompatibleConcerns { get; }

        public ConcernUpgradeInfo[] AllConcerns { get; }

        public override string ToString()
        {
            // Only incompatible concerns are printed, each as its own ToString plus a semicolon:
            // concerns A and B give "<version> (A|<state>;B|<state>;)", and an empty array gives
            // "<version> ()".
            return $"{RelevantDbVersion} ({string.Concat(IncompatibleConcerns.Select(c => c + ";"))})";
        }
    }
}
