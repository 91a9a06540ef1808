/*
 * Decides once, in the constructor, what a lookup enumeration property shows and whether it is
 * restricted. The constructor blocks on an asynchronous search for the stored value and keeps only
 * the first match. It then asks the property service whether the user's group may see that entry.
 * The results are left in DisplayValue and Restricted, which nothing here recalculates afterwards.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Localization.Abstractions;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class ViewLookupEnumPropertyViewModel : BasePropertyViewModel, IViewEnumPropertyBase
    {
        private readonly ICustomPropertyBizService customPropertyBizService;
        private readonly ICustomPropertyEnumBizService customPropertyEnumBizService;

        public ViewLookupEnumPropertyViewModel(SearchCustomProperty property) : base(property)
        {
            customPropertyBizService = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<ICustomPropertyBizService>();
            customPropertyEnumBizService = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<ICustomPropertyEnumBizService>();
            // Task.Run moves the async search off the calling thread before .Result blocks, so
            // construction waits until the search finishes; only the first returned entry is used.
            var customPropertyEnumeration = System.Threading.Tasks.Task.Run(() =>
                customPropertyEnumBizService.SearchLookupEnumValuesAsync(Property?.Type?.PropertyTypeId, property?.PropertyValue ?? "", 1, RamphastosCancellationToken)).Result.FirstOrDefault();
            // With no matching entry, the raw stored value is shown and nothing is restricted.
            if (customPropertyEnumeration == null)
            {
                DisplayValue = property?.PropertyValue;
                Restricted = false;
                return;
            }

            if (customPropertyBizService.HasValidUserGroup(customPropertyEnumeration, RamphastosCancellationToken))
            {
                // When the user's group is valid, the text shown is the property type's label, not
                // the stored value.
                DisplayValue = Property?.Type?.DisplayLabel();
                Restricted = false;
            }
            else
            {
                // When access is denied, the localized "restricted" literal replaces any label.
                DisplayValue = LiteralsResx.Restricted;
                Restricted = true;
            }
            if (!Restricted)
                DisplayValue = Property?.Type?.DisplayLabel();
        }

        public string DisplayValue { get; set; }
        public bool Restricted { get; set; }
    }
}
