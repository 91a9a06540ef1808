/*
 * Single action that takes a ProductTemplate and returns nothing.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.Interfaces.Biz;

public interface IToNewProductTemplateController
{
    void ToNewProductTemplate(ProductTemplate productTemplate);
}
