/*
 * Describes one attribute as a selectable column: display name, description, selection state, and
 * width and position for both the main and the target column. It also carries a nullable Priority,
 * a Direction string, a precision getter, tags and the attribute type.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IAttributeSelectionColumnItem
    {
        string DisplayName { get;  }

        string Description { get;  }

        bool IsSelected { get; }

        string ColumnWidth { get; set; }

        int Position { get; set; }

        bool IsTargetSelected { get; }

        string TargetColumnWidth { get; set; }

        int TargetColumnPosition { get; set; }

        int? Priority { get; set; }

        string Direction { get; set; }

        int GetPrecisionOrDefault();
        IReadOnlyList<AttributeTag> Tags { get; }
        IAttributeType GetAttributeType();
    }
}
