/*
 * Describes a column sort as a direction and a priority. The nested Direction class limits
 * directions to two shared instances, and the direction property exposes their string form.
 */
using Selratia.Domain.Abstractions.Notification;

namespace Selratia.Ui.Grid.uiGrid
{
    public class SortOptions : NotifyingObject
    {
        public class Direction
        {
            internal string Dir { get; }

            private Direction(string dir)
            {
                this.Dir = dir;
            }

            public const string AscendingString = "asc";
            public const string DescendingString = "desc";

            /// <summary>
            /// Matching is case-sensitive. "asc" and "desc" map to the shared instances, while
            /// "ASC", an empty string or null all return null.
            /// </summary>
            public static Direction GetByString(string s)
            {
                switch (s)
                {
                    case AscendingString:
                        return Ascending;
                    case DescendingString:
                        return Descending;
                    default:
                        return null;
                }
            }

            public static Direction Ascending = new Direction("asc");
            public static Direction Descending = new Direction("desc");
        };

        /// <summary>
        /// For example, CreateAscending(0) yields direction "asc" with priority 0.
        /// </summary>
        public static SortOptions CreateAscending(int sortPriority)
        {
            return new SortOptions
            {
                SortDirection = Direction.Ascending,
                priority = sortPriority
            };
        }

        /// <summary>
        /// Returns null while SortDirection is unset, otherwise "asc" or "desc".
        /// </summary>
        public string direction { get { return SortDirection?.Dir; } }

        Direction sortDirection;
        public Direction SortDirection
        {
            get { return sortDirection; }
            set
            {
                SetValue(ref sortDirection, value);
            }
        }

        private int privatePriority;
        public int priority
        {
            get
            {
                return privatePriority;
            }
            set
            {
                SetValue(ref privatePriority, value);
            }
        }
    }
}
