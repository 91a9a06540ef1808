using System;

namespace Selratia.Domain.Tuples.ColorManager
{
    /// <summary>
    /// Product id and name, with the template it was created from.
    /// </summary>
    public class ProductPreview
    {
        public ProductPreview(Guid productId, string name, Guid sourceProductTemplateOid)
        {
           this.ProductId = productId;
           this.Name = name;
           this.SourceProductTemplateOid = sourceProductTemplateOid;
        }

        public Guid ProductId { get; }

        public string Name { get; }

        /// <summary>
        /// Needed for reconstructing the ColorHub 'Artikel-Nummer'.
        /// </summary>
        /// <remarks>See <see cref="ColorListProduct.TemplateReference"/> for more details regarding the templates' purpose.</remarks>
        public Guid SourceProductTemplateOid { get; }
    }
}
