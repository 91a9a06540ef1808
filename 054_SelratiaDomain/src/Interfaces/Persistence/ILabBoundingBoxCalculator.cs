using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Calculator for lab bounding box.
/// </summary>
public interface ILabBoundingBoxCalculator
{
   /// <summary>
   /// Falls back to a default box when the filter set gives no bounds.
   /// </summary>
   LabBoundingBox GetLabBoundingBoxOrDefault( ExtendedSearchFilterSet filterSet );
}
