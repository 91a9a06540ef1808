/*
 * Returns which DeltaAttributeType a data source applies when working with recipe corrections.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    // interface for TrendChart DataSources
    public interface IHasRecipeCorrectionDeltaAttributeType
    {
        DeltaAttributeType GetRecipeCorrectionDeltaAttributeType();
    }

}
