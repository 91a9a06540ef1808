/*
 * Base for the per-entity custom-property search filters. The constructor creates an inner
 * custom-properties view model, so CustomPropertiesViewModel is set before any setup runs. Each
 * derived InitCustomPropertyViews calls the protected overload with its own entity key. That
 * overload builds a fresh inner view model in list style with edit mode, checkboxes and right
 * alignment, and copies the current ShowAllFilter flag into it. It attaches the matching search
 * properties if the dictionary has the key, then replaces the property. Later ShowAllFilter
 * changes are forwarded to whichever inner view model is current.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.CustomProperties.ViewModels;

namespace Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;

public abstract class CustomPropertiesFilterViewModel : LibrarySearchConfigFromFilterViewModel
{
    protected CustomPropertiesFilterViewModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
        CustomPropertiesViewModel = objectFactory.Create<CustomPropertiesViewModel>();
    }

    #region Properties

    #region CustomPropertiesViewModel

    private readonly IObjectFactory objectFactory;

    private CustomPropertiesViewModel customPropertiesViewModel;

    public CustomPropertiesViewModel CustomPropertiesViewModel
    {
        get => customPropertiesViewModel;
        private set => SetValue(ref customPropertiesViewModel, value);
    }

    #endregion CustomPropertiesViewModel

    #region ShowAllFilter

    private bool showAllFilter;

    public override bool ShowAllFilter
    {
        get => showAllFilter;
        set
        {
            // Forwarded only when SetValue returns true.
            if (SetValue(ref showAllFilter, value))
            {
                // InitCustomPropertyViews copies this flag into each new inner view model, so the
                // new one also gets the current value.
                CustomPropertiesViewModel.ShowAllFilter = value;
            }
        }
    }

    #endregion ShowAllFilter

    #endregion Properties

    public abstract void InitCustomPropertyViews(
        Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>> searchCustomProperties);

    protected void InitCustomPropertyViews(
        Dictionary<CustomPropertyEntityTypeEnum, IReadOnlyCollection<SearchCustomProperty>> searchCustomProperties,
        CustomPropertyEntityTypeEnum typeSearchKey)
    {
        var customPropertiesVm = objectFactory.Create<CustomPropertiesViewModel>();

        customPropertiesVm.RenderStyle = RenderStyle.ListStyle;
        customPropertiesVm.EditMode = true;
        customPropertiesVm.ShowCheckboxes = true;
        customPropertiesVm.RightAligned = true;
        customPropertiesVm.ShowAllFilter = ShowAllFilter;

        // When the key is missing, the new view model gets no container but still replaces the old
        // one.
        if (searchCustomProperties.TryGetValue(typeSearchKey,
                                               out IReadOnlyCollection<SearchCustomProperty> customPropertiesFilterData))
        {
            var container = new CustomPropertiesContainer();
            // The collection expression builds a new collection from the entries instead of
            // storing the source collection itself.
            container.Properties = [.. customPropertiesFilterData];

            customPropertiesVm.CustomPropertiesContainer = container;
        }

        CustomPropertiesViewModel = customPropertiesVm;
    }

    /// <summary>
    /// The inner view model is disposed and cleared before the base class is disposed.
    /// </summary>
    public override void Dispose()
    {
        CustomPropertiesViewModel?.Dispose();
        CustomPropertiesViewModel = null;
        base.Dispose();
    }
}
