/*
 * Holds a list of search custom properties, whether they are shown, and a tree of nodes built from
 * that list. Setting Properties stores the list and then asks the custom property business service
 * to rebuild Roots from it, so the tree always follows the latest list unless building fails.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Search;

public class CustomPropertiesContainer : ModelBase, IDisposable
{

    /// <summary>
    /// Both the business service and the logger are resolved from the service locator once for each
    /// new container.
    /// </summary>
    private readonly ICustomPropertyBizService customPropertyBizService =
        ServiceLocator.ObjectFactory.Create<ICustomPropertyBizService>();
    private readonly IColibriLogger logger = ServiceLocator.ObjectFactory.CreateLogger(typeof(CustomPropertiesContainer));

    private List<SearchCustomProperty> properties = new List<SearchCustomProperty>();
    private bool visible;

    public List<SearchCustomProperty> Properties
    {
        get => properties;
        set
        {
            SetValue(ref properties, value, nameof(Properties));

            try
            {
                // If BuildTree throws, the error is only logged and Roots keeps the tree from the
                // previous list, even though Properties already holds the new one.
                Roots = BuildTree(value);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
    }
    
    public bool Visible
    {
        get => visible;
        set => SetValue(ref this.visible, value, nameof(Visible));
    } 

    public IList<CustomPropertiesNode> Roots { get; set; } = new List<CustomPropertiesNode>();

    private List<CustomPropertiesNode> BuildTree(List<SearchCustomProperty> newProperties)
    {
        // A null list is replaced by an empty one before it reaches the service.
        return customPropertyBizService.BuildTree(newProperties ?? new List<SearchCustomProperty>());
    }

    public void Dispose()
    {
        // Assigning through the Properties setter rebuilds Roots from an empty list; Roots must be
        // nulled afterwards, otherwise that rebuild would overwrite the null.
        Properties = new List<SearchCustomProperty>();
        Roots = null;
    }
    
    public CustomPropertiesContainer()
    {
    }
}
