using System.Collections;
using System.Linq;
using System.Reflection;
using ObriLin.Core.Notification;
using ObriLin.Core.Reflection;

namespace ObriLin.Core
{
    /// <summary>
    /// The sync-only and sync-reduced rules of a view-model: which changes below a marked property
    /// or of a reduced type reach the client, and which values are sent in reduced form.
    /// </summary>
    public abstract partial class RamphastosViewModel
    {
        /// <summary>
        /// Finds the property of the view-model (the bubbler) that holds the changed child, and
        /// whether the change came from an element of a collection held there. The property is
        /// null when the bubbler has no property of that name.
        /// </summary>
        internal static void TryCreatePropertyInfo(AdvancedPropertyChangedEventArgs args, out PropertyInfo propertyInfo, out bool isCollectionElement)
        {
            propertyInfo = null;
            isCollectionElement = args.SubBubbler is IEnumerable && !(args.SubBubbler is string);
            if (args.Bubbler == null || args.BubblerPropertyName == null)
                return;

            propertyInfo = PropertyInfoCache.GetPropertyInfo(args.Bubbler.GetType(), args.BubblerPropertyName, true);
        }

        /// <summary>
        /// A property marked [SyncOnly] sends its value (object or collection) reduced to the listed
        /// property names; a change below it reaches the client only when it is one of those names.
        /// </summary>
        internal static void HandleSyncOnlyAttribute(AdvancedPropertyChangedEventArgs args,
            PropertyInfo propertyInfo, bool isCollectionElement)
        {
            var attribute = propertyInfo?.GetCustomAttribute<SyncOnlyAttribute>();
            if (attribute == null)
                return;

            args.SyncOnlyAttribute = attribute;
            if (args.HasNotBubbled)
            {
                args.Flags |= AdvancedPropertyChangedEventArgs.NotificationFlags.CollectionWithSyncOnly;
                return;
            }

            // The path starts at the marked property: "Prop.Name", or "Prop.3.Name" for an element.
            var segments = (args.Path ?? "").Split('.');
            var level = isCollectionElement ? 2 : 1;
            if (segments.Length <= level)
            {
                // The marked collection itself changed below its owner.
                args.Flags |= AdvancedPropertyChangedEventArgs.NotificationFlags.CollectionWithSyncOnly;
                return;
            }

            if (!attribute.PropertyNames.Contains(segments[level]))
            {
                args.Flags |= AdvancedPropertyChangedEventArgs.NotificationFlags.IgnoredWithSyncOnly;
            }
        }

        /// <summary>
        /// [SyncReduced(type, interface)] on the view-model class: a changed property of an object
        /// of that type reaches the client only when the interface names it, and objects and
        /// collections sent whole are reduced the same way.
        /// </summary>
        internal static void HandleSyncReducedAttribute(AdvancedPropertyChangedEventArgs args,
            PropertyInfo propertyInfo)
        {
            var viewModelType = args.Bubbler?.GetType();
            if (viewModelType == null)
                return;

            var attributes = SyncReducedAttribute.GetSyncReducedAttributesForType(viewModelType);
            if (attributes == null || attributes.Length == 0)
                return;

            args.SyncReducedAttributes = attributes;

            if (!args.HasNotBubbled)
            {
                var senderType = args.Sender?.GetType();
                var attribute = attributes.FirstOrDefault(x => x.ObjectType == senderType);
                if (attribute != null && !attribute.ContainsName(args.PropertyName))
                {
                    args.Flags |= AdvancedPropertyChangedEventArgs.NotificationFlags.IgnoredWithSyncReduced;
                    return;
                }
            }

            var value = args.NewValue;
            if (args.CollectionArguments != null || (value != null && !(value is string) && !value.GetType().IsValueType))
            {
                args.Flags |= AdvancedPropertyChangedEventArgs.NotificationFlags.CollectionWithSyncReduced;
            }
        }
    }
}
