/*
 * A node in a tree of attribute tags for selection settings. It wraps an AttributeTag, exposes the
 * tag's display name and enum value, and holds a selection flag and a collection of child nodes.
 * Both the flag and the collection are written through SetValue of NotifyingObject.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.Collections;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Widgets.AttributeSelection
{
    public class AttributeSelectionSettingsAttributeTagItem : NotifyingObject
    {
        private bool isSelected;
        private ImprovedObservableCollection<AttributeSelectionSettingsAttributeTagItem> children;
        
        public AttributeSelectionSettingsAttributeTagItem(AttributeTag attributeTag, List<AttributeSelectionSettingsAttributeTagItem>? children = null)
        {
            this.AttributeTag = attributeTag;
            
            // The collection is created before the optional list is copied in, so passing null
            // gives a leaf with an empty collection rather than a null one.
            Children = new ImprovedObservableCollection<AttributeSelectionSettingsAttributeTagItem>();
            if (children != null)
            {
                Children.AddRange(children);
            }
        }

        internal AttributeTag AttributeTag { get; }
        public string DisplayName => this.AttributeTag.DisplayName; 
        
        public AttributeTagEnum TagEnum => this.AttributeTag.TagEnum;
        
        public bool IsSelected
        {
            get => this.isSelected;
            set => this.SetValue(ref this.isSelected, value);
        }

        public ImprovedObservableCollection<AttributeSelectionSettingsAttributeTagItem> Children
        {
            get =>this.children;
            set => this.SetValue(ref this.children, value);
        }
    }
}
