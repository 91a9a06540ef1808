/*
 * Wraps one searchable custom property for the UI and picks a type-specific view model to render
 * it. Assigning Property or EditMode rebuilds PropertyViewModel from the property's data type and
 * edit flag. The rebuild then reapplies the stored render style and reruns the permission check,
 * which writes read and update rights onto the new inner view model. Display flags such as
 * ShowCheckboxes, RightAligned and Enabled are forwarded to whichever inner view model exists when
 * they are set, so they should be set after Property and EditMode. Validation and value updates
 * are passed on to the inner view model, and Dispose tears down the children, the inner model and
 * the property.
 */
using System;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Search;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.CustomProperties.ViewModels.PropertyTypes;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Selratia.Ui.CustomProperties.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public class CustomPropertyViewModel : ColibriViewModel, IDisposable
    {
        /// <summary>
        /// Only used to resolve IUserState, whose Principal is checked against the permissions in
        /// CheckPermissions.
        /// </summary>
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Supplies the principal passed to the inner view model's validation in IsValid;
        /// CheckPermissions uses the IUserState principal instead.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        public ImprovedObservableCollection<CustomPropertyViewModel> ChildViewModels
        {
            get => childViewModels;
            [UsedImplicitly]
            private set => SetValue(ref childViewModels, value);
        }

        /// <summary>
        /// Backing field read directly by CheckPermissions and RefreshPropertyViewModel; assigning
        /// through the Property setter is what triggers the rebuild.
        /// </summary>
        private SearchCustomProperty property;
        private bool editMode;
        private BasePropertyViewModel propertyViewModel;
        private ImprovedObservableCollection<CustomPropertyViewModel> childViewModels = new ImprovedObservableCollection<CustomPropertyViewModel>();
        private bool showCheckboxes;
        private bool usedForSearch;
        private bool alwaysShowCheckbox;
        private bool rightAligned;

        /// <summary>
        /// Starts with a placeholder BasePropertyViewModel built through its parameterless
        /// constructor, so the forwarding setters have a target before any Property is assigned;
        /// its permission flags stay false until a property arrives.
        /// </summary>
        public CustomPropertyViewModel(
            IObjectFactory objectFactory,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            this.objectFactory = objectFactory;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            ChildViewModels = new ImprovedObservableCollection<CustomPropertyViewModel>();
            PropertyViewModel = new BasePropertyViewModel();
        }

        [JsonIgnore]
        public SearchCustomProperty Property
        {
            get => property;
            // Stores the property first because RefreshPropertyViewModel and CheckPermissions read
            // the field; a null value skips the rebuild and leaves the current inner view model in
            // place.
            set
            {
                property = value;
                RefreshPropertyViewModel();

                // Recalc Property.DisplayLabel since Name has been edited
                OnPropertyChanged(nameof(Selratia.Ui.CustomProperties.ViewModels.CustomPropertyViewModel.DisplayLabel));
            }
        }

        /// <summary>
        /// Null when Property or its Type is null; the text comes from the type's DisplayLabel
        /// extension.
        /// </summary>
        public string DisplayLabel => Property?.Type?.DisplayLabel();

        [JsonIgnore] private RenderStyle renderStyle;

        public bool EditMode
        {
            get => editMode;
            // Switching between edit and view mode replaces the inner view model with the Edit or
            // View variant for the same property, so per-instance state on the old one, such as
            // its IsChecked field, is not carried over.
            set
            {
                editMode = value;
                RefreshPropertyViewModel();
            }
        }

        /// <summary>
        /// Has no field of its own: it reads and writes the inner view model, so the value returns
        /// to the inner model's default of true whenever RefreshPropertyViewModel replaces it.
        /// </summary>
        [JsonIgnore]
        public bool Enabled
        {
            get => PropertyViewModel.Enabled;
            set => PropertyViewModel.Enabled = value;
        }

        public BasePropertyViewModel PropertyViewModel
        {
            get => propertyViewModel;
            [UsedImplicitly] set => SetValue(ref propertyViewModel, value);
        }

        [JsonIgnore]
        public bool ShowCheckboxes
        {
            get => showCheckboxes;
            set
            {
                // Forwarding false makes the inner view model set IsChecked to true, which also
                // sets Property.IsChecked before CheckPermissions reads it.
                SetValue(ref showCheckboxes, value);
                PropertyViewModel.ShowCheckboxes = value;
                // CheckPermissions does nothing until Property is assigned; assigning it reruns
                // the check.
                CheckPermissions();
            }
        }

        [JsonIgnore]
        public bool UsedForSearch
        {
            get => usedForSearch;
            set
            {
                // Search use grants update rights whenever read rights exist, so the permission
                // check is rerun on every change.
                SetValue(ref usedForSearch, value);
                CheckPermissions();
            }
        }

        [JsonIgnore]
        public bool AlwaysShowCheckbox
        {
            get => alwaysShowCheckbox;
            set
            {
                // Forwarded only when SetValue returns true, so assigning the same value again
                // does not touch the inner view model.
                var setValue = SetValue(ref alwaysShowCheckbox, value);
                if (setValue)
                {
                    PropertyViewModel.AlwaysShowCheckbox = value;
                }
            }
        }

        [JsonIgnore]
        public bool RightAligned
        {
            get => rightAligned;
            set
            {
                SetValue(ref rightAligned, value);
                PropertyViewModel.RightAligned = value;
            }
        }

        /// <summary>
        /// Unlike the other display flags, the value is kept in renderStyle and reapplied to every
        /// new inner view model by RefreshPropertyViewModel.
        /// </summary>
        public RenderStyle RenderStyle
        {
            get => renderStyle;
            set
            {
                SetValue(ref renderStyle, value);
                if (PropertyViewModel != null)
                {
                    PropertyViewModel.RenderStyle = value;
                }
            }
        }

        private bool isHidden;

        public bool IsHidden
        {
            get => isHidden;
            set => SetValue(ref isHidden, value);
        }

        /// <summary>
        /// Stored on the inner view model rather than here; reads false when there is none, and in
        /// that case the private setter drops the value.
        /// </summary>
        public bool IsReadAllowed
        {
            get => PropertyViewModel?.IsReadAllowed ?? false;
            private set
            {
                if (PropertyViewModel != null)
                {
                    PropertyViewModel.IsReadAllowed = value;
                }
            }
        }

        public bool IsUpdateAllowed
        {
            get => PropertyViewModel?.IsUpdateAllowed ?? false;
            private set
            {
                if (PropertyViewModel != null)
                {
                    PropertyViewModel.IsUpdateAllowed = value;
                }
            }
        }

        /// <summary>
        /// MandatoryOverride wins when set, otherwise the property type decides. For example, an
        /// override of false makes a mandatory type report false, and with no property and no
        /// override the result is false. The override is cleared on every rebuild.
        /// </summary>
        public bool Mandatory => MandatoryOverride ?? Property?.Type?.Mandatory ?? false;

        [DoNotSerializeToUi]
        public bool? MandatoryOverride { get; set; }

        /// <summary>
        /// Grants a right when at least one of the type's entities grants it. Each entity is mapped
        /// through CustomPropertiesType.Map, and the type's Private flag chooses between the
        /// private and the public read and write permissions.
        /// </summary>
        private void CheckPermissions()
        {
            if (property == null)
            {
                return;
            }

            var noReadAccessToAnyEntity = true;
            var noUpdateAccessToAnyEntity = true;
            var principal = objectFactory.Create<IUserState>().Principal;

            // With no entities the loop never runs, both no-access flags stay true, and the
            // property ends up neither readable nor updatable.
            foreach (var entity in property.Type.Entities)
            {
                var customPropertyType = CustomPropertiesType.Map(entity);
                if (property.Type.Private)
                {
                    noReadAccessToAnyEntity =
                        noReadAccessToAnyEntity &&
                        !principal.HasColibriPermission(customPropertyType.PrivateReadPermission);
                    noUpdateAccessToAnyEntity =
                        noUpdateAccessToAnyEntity &&
                        !principal.HasColibriPermission(customPropertyType.PrivateWritePermission);
                }
                else
                {
                    noReadAccessToAnyEntity =
                        noReadAccessToAnyEntity &&
                        !principal.HasColibriPermission(customPropertyType.PublicReadPermission);
                    noUpdateAccessToAnyEntity =
                        noUpdateAccessToAnyEntity &&
                        !principal.HasColibriPermission(customPropertyType.PublicWritePermission);
                }
            }

            // Written first because the branch below reads IsReadAllowed back from the inner view
            // model.
            IsReadAllowed = !noReadAccessToAnyEntity;
            if (IsReadAllowed)
            {
                // && binds tighter than ||, so update is forced when UsedForSearch is true, or
                // when checkboxes are shown and the box is either always shown or ticked. For
                // example, ShowCheckboxes true, AlwaysShowCheckbox false and Property.IsChecked
                // true allow updating even without a write permission.
                if (UsedForSearch || ShowCheckboxes && (AlwaysShowCheckbox || Property.IsChecked))
                {
                    IsUpdateAllowed = true;
                }
                else
                {
                    IsUpdateAllowed = !noUpdateAccessToAnyEntity;
                }
            }
            else
            {
                // Without read rights the property is never editable, whatever the search or
                // checkbox flags say.
                IsUpdateAllowed = false;
            }
        }

        /// <summary>
        /// Does nothing unless both an inner view model with a property and Property exist;
        /// otherwise it writes the value to both, so the outer and inner property objects agree.
        /// </summary>
        public void SetCustomPropertyValue(string propertyValue)
        {
            if (PropertyViewModel?.Property == null || Property == null)
            {
                return;
            }

            PropertyViewModel.Property.PropertyValue = propertyValue;
            Property.PropertyValue = propertyValue;

            (PropertyViewModel as EditEnumPropertyViewModel)?.ForceRedraw();

            // Recalc Property.DisplayLabel since Name has been edited
            OnPropertyChanged(nameof(Selratia.Ui.CustomProperties.ViewModels.CustomPropertyViewModel.DisplayLabel));
        }

        /// <summary>
        /// Builds the inner view model for the current property and mode; it is called from the
        /// Property and EditMode setters.
        /// </summary>
        private void RefreshPropertyViewModel()
        {
            // Cleared before the null check, so even assigning a null Property drops any earlier
            // override.
            MandatoryOverride = null;
            if (property == null)
            {
                return;
            }

            // Each data type maps to an Edit variant in edit mode and a View variant otherwise,
            // each built around the same property object.
            switch (property.Type.DataType)
            {
                case CustomPropertyDataTypeEnum.Integer:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel)new EditIntegerPropertyViewModel(property) :
                        new ViewIntegerPropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.Real:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel)new EditRealPropertyViewModel(property) :
                        new ViewRealPropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.String:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel)new EditStringPropertyViewModel(property) :
                        new ViewStringPropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.Date:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel)new EditDatePropertyViewModel(property) :
                        new ViewDatePropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.Time:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel)new EditTimePropertyViewModel(property) :
                        new ViewTimePropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.DateTime:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel)new EditDateTimePropertyViewModel(property) :
                        new ViewDateTimePropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.Enum:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel)new EditEnumPropertyViewModel(property) :
                        new ViewEnumPropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.Url:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel) new EditUrlPropertyViewModel(property) :
                        new ViewUrlPropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.RadioEnum:
                        PropertyViewModel = editMode ?
                            (BasePropertyViewModel) new EditRadioEnumPropertyViewModel(property) :
                            new ViewRadioEnumPropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.ReadOnlyString:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel) new EditReadonlyStringPropertyViewModel(property) :
                        new ViewReadonlyStringPropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.Bool:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel) new EditBoolPropertyViewModel(property) :
                        new ViewBoolPropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.File:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel) new EditFilePropertyViewModel(property) :
                        new ViewFilePropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.LookupEnum:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel) new EditLookupEnumPropertyViewModel(property) :
                        new ViewLookupEnumPropertyViewModel(property);
                    break;
                case CustomPropertyDataTypeEnum.Text:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel) new EditTextPropertyViewModel(property) :
                        new ViewTextPropertyViewModel(property);
                    break;
                // Any data type not listed falls back to the String view models.
                default:
                    PropertyViewModel = editMode ?
                        (BasePropertyViewModel)new EditStringPropertyViewModel(property) :
                        new ViewStringPropertyViewModel(property);
                    break;
            }

            // Reapplied here because the new inner view model starts with a default render style.
            PropertyViewModel.RenderStyle = renderStyle;

            // Run last so the computed read and update rights land on the inner view model just
            // created.
            CheckPermissions();
        }

        /// <summary>
        /// The children go first, then the inner view model, which drops its property reference.
        /// </summary>
        public void Dispose()
        {
            this.SafeChildPropertiesNullAndDispose(
                () => ChildViewModels,
                () => ChildViewModels.Clear());
            PropertyViewModel.Dispose();
            // Goes through the Property setter, so it also resets MandatoryOverride and raises a
            // DisplayLabel change, but builds no new inner view model.
            Property = null;
        }

        /// <summary>
        /// Passes the provider's current principal to the inner view model; showToastrMessages
        /// decides whether failures raise toast notifications.
        /// </summary>
        public bool IsValid(bool showToastrMessages)
        {
            return PropertyViewModel.IsValid(showToastrMessages, colibriClaimsPrincipalProvider.ClaimsPrincipal);
        }

        /// <summary>
        /// Only sets the inner view model's invalid flag; no validation runs.
        /// </summary>
        public void SetValid(bool valid)
        {
            PropertyViewModel.SetValid(valid);
        }
    }
}
