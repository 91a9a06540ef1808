/*
 * Model for one selectable item. The identifier, name, color preview and SKU are fixed at
 * construction, with the SKU defaulting to an empty string. IsSelected stays writable so selection
 * commands can change it in place.
 */
using System;

namespace Selratia.Ui.MultipleSelection.Models
{
    public class SelectionModel
    {
        public SelectionModel(Guid oid, string name, string colorPreview, bool isSelected, string sku = "")
        {
            Oid = oid;
            Name = name;
            ColorPreview = colorPreview;
            IsSelected = isSelected;
            Sku = sku;
        }

        public Guid Oid { get; }
        public string Name { get; }
        public string ColorPreview { get; }
        public bool IsSelected { get; set; }
        public string Sku { get; }
    }
}
