/*
 * Save pipeline for custom properties whose single step is SaveFileCustomPropertyHandler, passed
 * to the generic base as a one-element array.
 */
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Persistence.Common.Handlers.PropertyHandler
{
    public class PropertySavePipeline<TEntity> : GenericSavePipeline<TEntity>
        where TEntity : Property
    {
        public PropertySavePipeline(SaveFileCustomPropertyHandler<TEntity> saveFileCustomPropertyHandler) : base(new GenericHandler<TEntity>[] { saveFileCustomPropertyHandler })
        { }
    }
}
