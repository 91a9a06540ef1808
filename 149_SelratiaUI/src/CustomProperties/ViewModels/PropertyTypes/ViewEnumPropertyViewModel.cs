/*
 * Computes, once at construction, the text that read-only views show for an enum property, and
 * whether that value is restricted. The stored value is looked up among the type's enumerations.
 * For the matching entry, the enum business service's user-group check decides whether the display
 * value or the Restricted literal is shown. Both results are plain properties with no change
 * notification.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Search;
using Selratia.Localization.Abstractions;
using System;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class ViewEnumPropertyViewModel : BasePropertyViewModel, IViewEnumPropertyBase
    {
        private readonly ICustomPropertyBizService customPropertyBizService = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<ICustomPropertyBizService>();

        public ViewEnumPropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
            foreach (var enumeration in property.Type.PropertyEnumerations ?? Array.Empty<Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyEnumerationReadOnlyModel>())
            {
                // Only the first enumeration carrying the stored value is checked. A failed check
                // shows the Restricted literal in place of the display value.
                if (enumeration.PropertyValue == property.PropertyValue)
                {
                    if (customPropertyBizService.HasValidUserGroup(enumeration, RamphastosCancellationToken))
                    {
                        DisplayValue = Property?.DisplayValue;
                        Restricted = false;
                    }
                    else
                    {
                        DisplayValue = LiteralsResx.Restricted;
                        Restricted = true;
                    }
                    break;
                }
            }

            // Every unrestricted case ends with the property's display value or "". This includes
            // a stored value that matches no enumeration.
            if (!Restricted)
            {
                var displayValue = Property?.DisplayValue ?? "";
                DisplayValue = displayValue;
                DisplayValue = displayValue;
            }
        }

        public string DisplayValue { get; set; }
        public bool Restricted { get; set; }
    }
}
