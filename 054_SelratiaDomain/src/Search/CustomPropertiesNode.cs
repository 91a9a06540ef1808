/*
 * Wraps one search custom property as a tree node whose Id comes from the property's type id and
 * whose ParentId comes from its model's type. Callers can use the two ids to link nodes, and
 * AppendChild also records this node as the child's Parent.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;

namespace Selratia.Domain.Search;

public class CustomPropertiesNode(SearchCustomProperty customProperty)
{
    public SearchCustomProperty CustomProperty { get; } = customProperty ?? throw new ArgumentNullException(nameof(customProperty));
    public List<CustomPropertiesNode> ChildProperties { get; } = [];
    public void AppendChildren(IEnumerable<CustomPropertiesNode> newChildren) => ChildProperties.AddRange(newChildren);
    public void AppendChild(CustomPropertiesNode newChild)
    {
        newChild.Parent = this;
        ChildProperties.Add(newChild);
    }
    public CustomPropertiesNode? Parent { get; private set; }
    public string? Id => CustomProperty.PropertyTypeId;
    public string? ParentId => CustomProperty.Model?.Type?.ParentId;
    public override string ToString() => Id!;
}
