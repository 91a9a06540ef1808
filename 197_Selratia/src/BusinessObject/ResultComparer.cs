/*
 * Orders results by the SortOrder of each result's first sequence, breaking ties by standard name
 * and then by breakdown level.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using System.Collections;
using System.Collections.Generic;

namespace Selratia.BusinessObject {

    internal class ResultComparer: IComparer<IResult> {

        /// <summary>
        /// Set to true once two compared results share a SortOrder, and never reset.
        /// </summary>
        public bool containsUnsortedEntries = false;

        public int Compare(IResult x, IResult y) {
            if (x.OID == y.OID)
                return 0;

            IEnumerator<IResultSequence> enumX = x.GetResultSequenceEnum();
            IEnumerator<IResultSequence> enumY = y.GetResultSequenceEnum();

            // A result without any sequence compares equal to every other result.
            if (!enumX.MoveNext() || !enumY.MoveNext())
                return 0;

            if (enumX.Current.SortOrder == enumY.Current.SortOrder) {
                containsUnsortedEntries = true;

                IDependentStandard standardX = enumX.Current.DependentStandard;
                IDependentStandard standardY = enumY.Current.DependentStandard;

                if (standardX != null && standardY != null) {
                    // The fulltone's name is used when one is present.
                    string nameA = standardX.Fulltone == null ? standardX.Name : standardX.Fulltone.Name;
                    string nameB = standardY.Fulltone == null ? standardY.Name : standardY.Fulltone.Name;

                    if (nameA == nameB) {
                        // Among standards sharing a name, the higher breakdown level comes first;
                        // equal levels return 0.
                        return standardY.BreakdownLevel.CompareTo(standardX.BreakdownLevel);
                    }
                    return nameA.CompareTo(nameB);
                }
            }
            // Example: SortOrder 3 against 5 gives -2, so x sorts first; equal orders without two
            // standards give 0.
            return enumX.Current.SortOrder - enumY.Current.SortOrder;
        }
    }
}
