/*
 * Immutable TVI result for one process color at a given percentage. The ModelProperty attributes
 * give each property a short alias.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Attributes.Clusters;

public class TviResult
{
    internal TviResult ( double percent, ProcessColorIndex processColorIndex, double tvi )
    {
        // The process color index is checked for null before any property is assigned.
        Check.ArgumentNullCheck ( processColorIndex, nameof ( processColorIndex ), ".ctor" );

        Percent = percent;

        ProcessColorIndex = processColorIndex;
        Tvi = tvi;
    }

    #region Wrapped Results

    [ModelProperty ( PropertyAlias = "Pe" )]
    public double Percent { get; }

    [ModelProperty ( PropertyAlias = "Cm" )]
    public ProcessColorIndex ProcessColorIndex { get; }

    [ModelProperty ( PropertyAlias = "DoGa" )]
    public double Tvi { get; }

    #endregion
}
