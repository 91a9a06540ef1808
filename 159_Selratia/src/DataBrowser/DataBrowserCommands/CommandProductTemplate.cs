/*
 * Static helpers shared by the product-template commands. They read the grid's data source as
 * IList<ProductTemplate> and map view rows to data-source indices through GetDataSourceRowIndex,
 * so a sorted or filtered view still picks the right item. ReloadProductTemplates fetches the
 * templates again from the repository by OID, so callers work on stored copies rather than on the
 * grid's objects.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System.Threading;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    internal static class CommandProductTemplate
    {
        internal static ProductTemplate GetSelectedProductTemplate(ColumnView gv)
        {
            // Uses only the first selected row; at least one row must be selected or the [0] index
            // throws.
            int selectedRowIndex = gv.GetSelectedRows()[0];

            // If the data source is not an IList<ProductTemplate>, the as-cast gives null and the
            // indexing throws.
            ProductTemplate productTemplate = (((BaseView)gv).DataSource
                as IList<ProductTemplate>)[gv.GetDataSourceRowIndex(selectedRowIndex)];

            return productTemplate;
        }

        internal static IList<ProductTemplate> GetSelectedProductTemplates(ColumnView gv)
        {
            IList<ProductTemplate> productTemplates = new List<ProductTemplate>();

            var selectedProductTemplates = ((BaseView)gv).DataSource
                as IList<ProductTemplate>;

            // Unlike GetSelectedProductTemplate, a data source of another type gives an empty list
            // here instead of an exception.
            if (selectedProductTemplates is not null)
            {
                foreach (int actualRow in gv.GetSelectedRows())
                {
                    productTemplates.Add(selectedProductTemplates[gv.GetDataSourceRowIndex(actualRow)]);
                }
            }

            return productTemplates;
        }

        internal static IList<ProductTemplate> GetProductTemplates(ColumnView gv)
        {
            // Null when the data source is not an IList<ProductTemplate>.
            IList<ProductTemplate> productTemplates = ((BaseView)gv).DataSource
                as IList<ProductTemplate>;
            return productTemplates;
        }

        internal static IList<ProductTemplate> ReloadProductTemplates(IList<ProductTemplate> productTemplates)
        {
            // Every input OID becomes a primary-key filter entry; the order and count of the
            // result come from the repository, not from the input list.
            ProductTemplateFilterSet productTemplateFilterSet = new ProductTemplateFilterSet();
            foreach (var productTemplate in productTemplates)
            {
                productTemplateFilterSet.AddPrimaryKeys(productTemplate.Oid);
            }

            // Runs synchronously with no cancellation.
            return ServiceLocator.ObjectFactory
                .Create<IProductTemplateRepository>()
                .GetByFilter(productTemplateFilterSet, CancellationToken.None);
        }
    }
}
