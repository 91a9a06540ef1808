/*
 * Holds context-menu parameters for opening a single library preview element. The shared base
 * carries the main view model and an optional folder type, and maps an element to the route of its
 * editor. A colour quality goes to the wizard route when it is a template and to the main
 * colour-quality route otherwise, a brand goes to the brand-and-design editor, and any other
 * element gets a null link.
 */
namespace Selratia.Ui.Commands
{
    using Selratia.Domain.Constants;
    using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
    using Selratia.Ui.ColorQualityEditor.ViewModels;
    using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
    using Selratia.Ui.ContextMenu;
    using Selratia.Ui.BrandAndDesign.ViewModels;
    using Selratia.Ui.Interfaces;

    /// <summary>
    /// Single-element variant; its menu link comes straight from Element.
    /// </summary>
    public class OpenPreviewElementCommandParameters : OpenPreviewElementCommandParametersBase
    {
        public OpenPreviewElementCommandParameters(
            IPreviewElement element,
            IModalStackProviderAndMainViewModel mainViewModel,
            FolderType optionalFolderType)
            : base(mainViewModel, optionalFolderType)
        {
            this.Element = element;
        }

        public IPreviewElement Element { get; }

        /// <summary>
        /// Computed on every read. Element is not null-checked; a null element falls through to the
        /// discard arm and yields null, because type patterns do not match null.
        /// </summary>
        public override MenuLink MenuLink => GetMenuLink(this.Element);
    }

    /// <summary>
    /// Shared by the single-element and multi-element parameter types, which differ only in how
    /// they choose the element for the link.
    /// </summary>
    public abstract class OpenPreviewElementCommandParametersBase : ContextMenuParameters
    {
        protected OpenPreviewElementCommandParametersBase(
            IModalStackProviderAndMainViewModel mainViewModel,
            FolderType optionalFolderType)
        {
            this.MainViewModel = mainViewModel;
            this.OptionalFolderType = optionalFolderType;
        }

        public IModalStackProviderAndMainViewModel MainViewModel { get; }

        public FolderType OptionalFolderType { get; }

        /// <summary>
        /// Arms are tested in order, so an element implementing both preview interfaces gets a
        /// colour-quality route. Each route is built from element.Oid; a template colour quality
        /// uses the wizard route.
        /// </summary>
        protected static MenuLink GetMenuLink(IPreviewElement element) =>
            element switch
            {
                IPreviewColorQuality colorQuality => colorQuality.IsTemplate
                    ? new MenuLink(ColorQualityWizardMainViewModel.BuildRoute(element.Oid))
                    : new MenuLink(ColorQualityMainViewModel.BuildRoute(element.Oid)),
                IPreviewBrand => new MenuLink(EditBrandAndDesignViewModel.BuildRoute(element.Oid)),
                _ => null,
            };
    }
}
