/*
 * Wraps a container of custom properties as a tree of CustomPropertyViewModel items for display
 * and editing. Assigning a container unhooks change handlers from the previous one, hooks every
 * property in the new one, builds one view model per root node with nested child view models, and
 * then recomputes visibility and enum constraints. Later property changes re-run that
 * recomputation, which counts checked properties and hides or narrows child values whose parent
 * value does not fit. Display flags set on this object are copied onto the top-level view models,
 * and validation is delegated to each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Search;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.CustomProperties.Models;
using Selratia.Ui.CustomProperties.ViewModels.PropertyTypes;

namespace Selratia.Ui.CustomProperties.ViewModels
{
    public class CustomPropertiesViewModel : ColibriViewModel, IDisposable
    {
        /// <summary>
        /// Supplies Roots for the tree and the flat Properties list used for event wiring and
        /// counting; replace it only through CustomPropertiesContainer so handlers stay paired.
        /// </summary>
        private CustomPropertiesContainer customPropertiesContainer;
        /// <summary>
        /// Count of checked entries in the container's Properties, kept up to date by
        /// SetVisibilityAndUpdateNumProperties.
        /// </summary>
        private int numCustomPropertiesChecked;
        private ImprovedObservableCollection<CustomPropertyViewModel> propertyViewModels;
        private bool editMode;
        private string title = LiteralsResx.CustomProperties;
        private bool showCheckboxes;
        private RenderStyle renderStyle;
        private ColibriModule selratiaModule = ColibriModule.General;
        private bool displayedWithRows;
        private bool rightAligned;
        private bool showAllFilter;
        private readonly IColibriLogger logger;
        private readonly ICustomPropertyBizService customPropertyBizService;
        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// RenderStyle is assigned before the collection exists, so its setter's null check skips
        /// propagation at that point; the empty collection is then created so readers never see
        /// null before a container arrives.
        /// </summary>
        public CustomPropertiesViewModel(ICustomPropertyBizService customPropertyBizService,
            IColibriLogger logger,
            IObjectFactory objectFactory)
        {
            this.customPropertyBizService = customPropertyBizService;
            this.logger = logger;
            this.objectFactory = objectFactory;
            RenderStyle = RenderStyle.ListStyle;
            PropertyViewModels = new ImprovedObservableCollection<CustomPropertyViewModel>();
            DisplayedWithRows = true;
        }

        [DoNotSerializeToUi]
        public CustomPropertiesContainer CustomPropertiesContainer
        {
            get
            {
                return customPropertiesContainer;
            }
            // The order matters: handlers come off the old container before the field changes,
            // otherwise the old properties would keep calling CustomPropertyChanged; the tree is
            // rebuilt before UpdateViewStuff because the constraint pass walks PropertyViewModels.
            set
            {
                RemoveEventHandlers();
                customPropertiesContainer = value;
                AddEventHandlers();
                SetViewModelCollection();
                UpdateViewStuff(RamphastosCancellationToken);
            }
        }

        public int NumCustomPropertiesChecked
        {
            get
            {
                return numCustomPropertiesChecked;
            }
            set
            {
                SetValue(ref numCustomPropertiesChecked, value, nameof(NumCustomPropertiesChecked));
            }
        }

        public ImprovedObservableCollection<CustomPropertyViewModel> PropertyViewModels
        {
            get
            {
                return propertyViewModels;
            }
            private set
            {
                SetValue(ref propertyViewModels, value, nameof(PropertyViewModels));
            }
        }

        /// <summary>
        /// Splits the top-level view models into two columns, with the first column taking the
        /// extra item on an odd count.
        /// </summary>
        public List<CustomPropertyViewModel> PropertyViewModelsFirstColumn
        {
            get
            {
                if (PropertyViewModels == null || PropertyViewModels.Count == 0)
                {
                    return new List<CustomPropertyViewModel>();
                }

                // Example: 5 roots gives 5 / 2 + 5 % 2 = 2 + 1 = 3 items here and the remaining 2
                // in the second column; the count comes from Roots, which has one view model per
                // root after SetViewModelCollection.
                int firstColumnCount = customPropertiesContainer.Roots.Count / 2 + customPropertiesContainer.Roots.Count % 2;
                return PropertyViewModels.ToList().GetRange(0, firstColumnCount);
            }
        }

        public List<CustomPropertyViewModel> PropertyViewModelsSecondColumn
        {
            get
            {
                // With a single view model it all fits in the first column, so this returns empty.
                if (PropertyViewModels == null || PropertyViewModels.Count <= 1)
                {
                    return new List<CustomPropertyViewModel>();
                }

                int firstColumnCount = customPropertiesContainer.Roots.Count / 2 + customPropertiesContainer.Roots.Count % 2;
                return PropertyViewModels.ToList().GetRange(firstColumnCount, PropertyViewModels.Count - firstColumnCount);
            }
        }

        public bool EditMode
        {
            get
            {
                return editMode;
            }
            // The whole tree is rebuilt so every new view model, children included, receives the
            // edit flag; the constraint pass then refills the allowed enum values for the fresh
            // view models.
            set
            {
                editMode = value;
                SetViewModelCollection();
                UpdateParentChildRelationConstraints(RamphastosCancellationToken);
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            private set
            {
                SetValue(ref title, value, nameof(Title));
            }
        }

        public bool ShowCheckboxes
        {
            get
            {
                return showCheckboxes;
            }
            // Only top-level view models are updated here; visibility is recomputed because an
            // active checkbox display forces the container visible.
            set
            {
                SetValue(ref showCheckboxes, value, nameof(ShowCheckboxes));
                if (PropertyViewModels != null)
                {
                    foreach (CustomPropertyViewModel p in PropertyViewModels)
                    {
                        p.ShowCheckboxes = value;
                    }
                }

                UpdateViewStuff(RamphastosCancellationToken);
            }
        }

        public RenderStyle RenderStyle
        {
            get
            {
                return renderStyle;
            }
            set
            {
                // Propagation reaches top-level view models only; children get the current style
                // when the tree is next built.
                SetValue(ref renderStyle, value, nameof(RenderStyle));
                if (PropertyViewModels != null)
                {
                    foreach (CustomPropertyViewModel p in PropertyViewModels)
                    {
                        p.RenderStyle = value;
                    }
                }
            }
        }

        public bool DisplayedWithRows
        {
            get
            {
                return displayedWithRows;
            }
            set
            {
                SetValue(ref displayedWithRows, value, nameof(DisplayedWithRows));
            }
        }

        public bool RightAligned
        {
            get
            {
                return rightAligned;
            }
            set
            {
                SetValue(ref rightAligned, value, nameof(RightAligned));
                if (PropertyViewModels != null)
                {
                    foreach (CustomPropertyViewModel p in PropertyViewModels)
                    {
                        p.RightAligned = value;
                    }
                }
            }
        }

        public bool ShowAllFilter
        {
            get
            {
                return showAllFilter;
            }
            // The filter flag is passed to each top-level view model as AlwaysShowCheckbox.
            set
            {
                SetValue(ref showAllFilter, value, nameof(ShowAllFilter));
                if (PropertyViewModels != null)
                {
                    foreach (CustomPropertyViewModel p in PropertyViewModels)
                    {
                        p.AlwaysShowCheckbox = value;
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the container through its setter removes the change handlers; any exception
        /// raised while tearing down is logged instead of propagated.
        /// </summary>
        public void Dispose()
        {
            try
            {
                RemoveEventHandlers();
                this.SafeChildPropertyNullAndDispose(() => CustomPropertiesContainer, () => CustomPropertiesContainer = null);

                this.SafeChildPropertiesNullAndDispose(() => PropertyViewModels, () => PropertyViewModels.Clear());
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Every view model is checked even after a failure, so each one can show its own messages
        /// when showToastrMessages is true.
        /// </summary>
        public bool IsValid(bool showToastrMessages)
        {
            bool valid = true;
            foreach (CustomPropertyViewModel viewModel in PropertyViewModels)
            {
                if (!viewModel.IsValid(showToastrMessages))
                {
                    valid = false;
                }
            }

            return valid;
        }

        /// <summary>
        /// Pushes the same validity flag to each top-level view model.
        /// </summary>
        public void SetValid(bool valid)
        {
            foreach (CustomPropertyViewModel viewModel in PropertyViewModels)
            {
                viewModel.SetValid(valid);
            }
        }

        /// <summary>
        /// Does nothing when no container or no Properties list is set, leaving the previous
        /// collection in place.
        /// </summary>
        private void SetViewModelCollection()
        {
            if (customPropertiesContainer?.Properties == null)
            {
                return;
            }

            // The tree is built in a new collection and assigned at the end, so the bound
            // collection is swapped in one step instead of being filled item by item.
            ImprovedObservableCollection<CustomPropertyViewModel> viewModels = new();
            foreach (CustomPropertiesNode root in customPropertiesContainer.Roots)
            {
                CustomPropertyViewModel viewModel = objectFactory.Create<CustomPropertyViewModel>();
                viewModel.RenderStyle = renderStyle;
                viewModel.Property = root.CustomProperty;
                viewModel.EditMode = editMode;
                viewModel.ShowCheckboxes = showCheckboxes;
                viewModel.RightAligned = rightAligned;
                viewModel.AlwaysShowCheckbox = showAllFilter;
                viewModels.Add(viewModel);
                AddChildren(root.ChildProperties, viewModel);
            }

            PropertyViewModels = viewModels;
        }

        /// <summary>
        /// Recurses depth-first, mirroring the node tree; children receive only render style,
        /// property and edit mode, not the checkbox, alignment or filter flags.
        /// </summary>
        private void AddChildren(IList<CustomPropertiesNode> childProperties, CustomPropertyViewModel parentViewModel)
        {
            foreach (CustomPropertiesNode childNode in childProperties)
            {
                CustomPropertyViewModel viewModel = objectFactory.Create<CustomPropertyViewModel>();
                viewModel.RenderStyle = renderStyle;
                viewModel.Property = childNode.CustomProperty;
                viewModel.EditMode = editMode;
                parentViewModel.ChildViewModels.Add(viewModel);
                AddChildren(childNode.ChildProperties, viewModel);
            }
        }

        /// <summary>
        /// Subscribes to each property in the flat Properties list, so a change anywhere in the
        /// tree reaches CustomPropertyChanged.
        /// </summary>
        private void AddEventHandlers()
        {
            if (customPropertiesContainer?.Properties != null)
            {
                foreach (SearchCustomProperty p in customPropertiesContainer.Properties)
                {
                    p.PropertyChanged += CustomPropertyChanged;
                }
            }
        }

        private void RemoveEventHandlers()
        {
            if (customPropertiesContainer?.Properties == null)
            {
                return;
            }

            foreach (SearchCustomProperty p in customPropertiesContainer.Properties)
            {
                p.PropertyChanged -= CustomPropertyChanged;
            }
        }

        /// <summary>
        /// Any property change triggers a full recount and constraint pass, regardless of which
        /// property or member changed.
        /// </summary>
        private void CustomPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateViewStuff(RamphastosCancellationToken);
        }

        /// <summary>
        /// Visibility and the checked count are updated before the parent/child constraints are
        /// applied.
        /// </summary>
        private void UpdateViewStuff(CancellationToken ct)
        {
            SetVisibilityAndUpdateNumProperties();
            UpdateParentChildRelationConstraints(ct);
        }

        /// <summary>
        /// The container is visible when at least one property is checked or checkboxes are shown;
        /// e.g. 3 properties with 2 checked gives Visible true and a count of 2, while none checked
        /// without checkboxes gives Visible false and 0.
        /// </summary>
        private void SetVisibilityAndUpdateNumProperties()
        {
            if (CustomPropertiesContainer == null)
            {
                return;
            }

            // An empty or missing list hides the container but leaves NumCustomPropertiesChecked
            // at its previous value.
            if (CustomPropertiesContainer.Properties == null || CustomPropertiesContainer.Properties.Count == 0)
            {
                CustomPropertiesContainer.Visible = false;
                return;
            }

            bool visible = false;
            int numChecked = 0;
            foreach (SearchCustomProperty p in customPropertiesContainer.Properties)
            {
                if (p.IsChecked)
                {
                    visible = true;
                    numChecked++;
                }
            }

            if (ShowCheckboxes)
            {
                visible = true;
            }

            CustomPropertiesContainer.Visible = visible;
            NumCustomPropertiesChecked = numChecked;
        }

        /// <summary>
        /// Raises a change notification for PropertyViewModels only when some non-root enum list
        /// ended up different, so bound views refresh.
        /// </summary>
        private void UpdateParentChildRelationConstraints(CancellationToken ct)
        {
            if (customPropertiesContainer?.Roots == null || PropertyViewModels == null)
            {
                return;
            }

            bool changed = false;
            foreach (CustomPropertyViewModel viewModel in PropertyViewModels)
            {
                if (UpdateConstraintsRecursive(viewModel, null, ct))
                {
                    changed = true;
                }
            }

            if (changed)
            {
                OnPropertyChanged(nameof(PropertyViewModels));
            }
        }

        /// <summary>
        /// Children are processed before their own parent, each one reading the parent's current
        /// PropertyValue and ParentValueRegEx.
        /// </summary>
        private bool UpdateConstraintsRecursive(CustomPropertyViewModel viewModel, CustomPropertyViewModel parentViewModel, CancellationToken ct)
        {
            bool changed = false;
            foreach (CustomPropertyViewModel childCnvm in viewModel.ChildViewModels)
            {
                if (UpdateConstraintsRecursive(childCnvm, viewModel, ct))
                {
                    changed = true;
                }
            }

            if (viewModel.Property?.Type == null)
            {
                // we can accept models without a type
                return false;
            }

            // no parent value avail -> empty string
            string parentValue = parentViewModel?.Property?.PropertyValue ?? "";

            // regular expression -> parent value [that has to match to allow viewModel value]
            string parentValueRegEx = viewModel.Property?.Type?.ParentValueRegEx ?? "";

            // Example: parent value "B" with pattern "^A$" hides the view model; an empty pattern
            // matches any value, so unconstrained properties stay shown.
            bool validParentValue = IsValidParentValue(parentValue, parentValueRegEx);
            viewModel.IsHidden = !validParentValue;

            // Only normal enum kinds have an allowed value list to narrow; others stop after the
            // visibility step.
            if (viewModel.Property?.Type?.IsNormalEnumKind() == false)
            {
                return false;
            }

            if (viewModel.PropertyViewModel is IViewEnumPropertyBase)
            {
                // 'view' just show name/value without changing allowed value list
                return false;
            }

            // An enum type paired with a non-enum edit view model is logged and skipped rather
            // than failing the pass.
            if (viewModel.PropertyViewModel is not IEditEnumPropertyBase vmBase)
            {
                logger.WarnFormat("PropertyType '{0}' is set as 'enum' but the property view-model is not of the enum type (but '{1}')!", viewModel.Property?.Type?.PropertyTypeId ?? "<?>", viewModel.PropertyViewModel?.GetType().ToString() ?? "<?>");
                return false;
            }

            // A top-level item or one whose parent has no type gets every enumeration the user's
            // group permits; this list is replaced on each pass and not reported as a change.
            if (parentViewModel?.Property?.Type == null)
            {
                // root / top element -> no constraint -> add all allowed
                ImprovedObservableCollection<PropertyEnumerationUiModel> newAllItems = new();
                foreach (CustomPropertyEnumerationReadOnlyModel i in viewModel.Property.Type.PropertyEnumerations ?? Array.Empty<CustomPropertyEnumerationReadOnlyModel>())
                {
                    if (customPropertyBizService.HasValidUserGroup(i, ct))
                    {
                        newAllItems.Add(new PropertyEnumerationUiModel(i));
                    }
                }

                vmBase.TransientAllowedPropertyEnumerations = newAllItems;
                return false;
            }

            List<CustomPropertyEnumerationReadOnlyModel> allowedEnums = GetAllowedEnums(viewModel, parentViewModel, ct);
            // The comparison is order-sensitive: [A, B] against [B, A] counts as changed even
            // though the same values are present.
            if (vmBase.TransientAllowedPropertyEnumerations.Count != allowedEnums.Count)
            {
                changed = true;
            }
            else
            {
                for (int i = 0; i < allowedEnums.Count; i++)
                {
                    if (allowedEnums[i].PropertyValue != vmBase.TransientAllowedPropertyEnumerations[i].PropertyValue)
                    {
                        changed = true;
                        break;
                    }
                }
            }

            // The existing collection is cleared and refilled in place, so holders of that
            // instance see the new values.
            vmBase.TransientAllowedPropertyEnumerations.Clear();
            vmBase.TransientAllowedPropertyEnumerations.AddRange(allowedEnums.Select(i => new PropertyEnumerationUiModel(i)));

            vmBase.ForceRedraw();

            return changed;
        }

        /// <summary>
        /// The pattern is compiled on each call; a null pattern or value is treated as an empty
        /// string, and an invalid pattern makes the Regex constructor throw ArgumentException.
        /// </summary>
        public static bool IsValidParentValue(string parentValue, string parentValueRegEx)
        {
            Regex regEx = new(parentValueRegEx ?? "");

            return regEx.IsMatch(parentValue ?? "");
        }

        /// <summary>
        /// Requires parentViewModel and both Property objects to be present, which the caller
        /// ensures by handling a missing parent type first.
        /// </summary>
        private List<CustomPropertyEnumerationReadOnlyModel> GetAllowedEnums(CustomPropertyViewModel viewModel, CustomPropertyViewModel parentViewModel, CancellationToken ct)
        {
            CustomPropertyTypeReadOnlyModel parentPropertyType = parentViewModel.Property.Type;
            CustomPropertyTypeReadOnlyModel propertyType = viewModel.Property.Type;
            string currentParentValue = parentViewModel.Property.PropertyValue;

            List<CustomPropertyEnumerationReadOnlyModel> allowedEnums = new();
            foreach (CustomPropertyEnumerationReadOnlyModel propertyEnumeration in propertyType.PropertyEnumerations ?? Array.Empty<CustomPropertyEnumerationReadOnlyModel>())
            {
                // An enumeration stays only if the parent's current value is among the parent
                // enums the service derives for it from the parent type; e.g. with parent value
                // "X", an enumeration whose valid parents are "X" and "Y" is kept, one allowing
                // only "Y" is dropped.
                if (customPropertyBizService.GetValidParentEnumsFromRegEx(propertyEnumeration, parentPropertyType).FirstOrDefault(i => i.PropertyValue == currentParentValue) == null)
                {
                    continue; // ignore: not matching with actual value
                }

                if (!customPropertyBizService.HasValidUserGroup(propertyEnumeration, ct))
                {
                    continue; // ignore: user is not belonging to group
                }

                allowedEnums.Add(propertyEnumeration);
            }

            return allowedEnums;
        }

        /// <summary>
        /// Stored for callers; nothing in this class reads it.
        /// </summary>
        public ColibriModule ColibriModule
        {
            get
            {
                return selratiaModule;
            }
            set
            {
                selratiaModule = value;
            }
        }
    }
}
