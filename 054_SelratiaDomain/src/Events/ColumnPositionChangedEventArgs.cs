/*
 * Carries a list of PositionColumn entries. Unlike the sibling column args, it does not derive
 * from EventArgs.
 */
using Selratia.Domain.Tuples;
using System.Collections.Generic;

namespace Selratia.Domain.Events
{
    public class ColumnPositionChangedEventArgs
    {
        public IList<PositionColumn> NameAndPositions { get; }

        public ColumnPositionChangedEventArgs(IList<PositionColumn> nameAndPositions)
        {
            NameAndPositions = nameAndPositions;
        }
    }

}
