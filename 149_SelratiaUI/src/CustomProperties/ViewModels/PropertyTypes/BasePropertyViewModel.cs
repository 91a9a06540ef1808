/*
 * Base view model for one custom property value in the UI, holding the property, its display
 * flags, its read and update rights, and a validity flag. Type-specific subclasses are built
 * around a property through the protected constructor. The parameterless constructor serves
 * dependency injection and leaves Property null. IsValid checks mandatory values through the
 * property type and checks any regular expression on the value, shows optional toasts, and records
 * the outcome in PropertyValueNotValid.
 */
using System;
using System.Security.Claims;
using System.Text.RegularExpressions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class BasePropertyViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriLogger log;
        private SearchCustomProperty property;
        private string label;
        private bool showCheckboxes;
        private bool isChecked;
        private bool alwaysShowCheckbox;
        private bool isUpdateAllowed;
        private bool isReadAllowed;
        private RenderStyle renderStyle;
        private bool propertyValueNotValid;
        private bool rightAligned = true;
        private bool enabled = true;

        /// <summary>
        /// Property stays null with this constructor, so Label falls back to the empty string and
        /// IsValid skips both of its checks.
        /// </summary>
        [DInject]
        public BasePropertyViewModel()
        {
            // Dependency Injection constructor
            log = ServiceLocator.ObjectFactory.CreateLogger(typeof(BasePropertyViewModel));
        }

        /// <summary>
        /// Rejects a null property with ArgumentNullException, so subclasses can read Property in
        /// their constructors.
        /// </summary>
        protected BasePropertyViewModel(SearchCustomProperty property)
        {
            // Both constructors create the logger; IsValid logs through it when a value fails.
            Property = property ?? throw new ArgumentNullException(nameof(property));
            log = ServiceLocator.ObjectFactory.CreateLogger(typeof(BasePropertyViewModel));
        }

        public SearchCustomProperty Property
        {
            get => property;
            set => SetValue(ref property, value);
        }

        public string Label
        {
            // An explicitly set label wins; otherwise the type's display label is used, or an
            // empty string when there is no property or type.
            get => label ?? property?.Type?.DisplayLabel() ?? "";
            set => label = value;
        }

        public bool ShowCheckboxes
        {
            get => showCheckboxes;
            set
            {
                SetValue(ref showCheckboxes, value);
                // Hiding checkboxes forces the item to count as checked, which also marks the
                // underlying property as checked.
                if (showCheckboxes == false)
                {
                    IsChecked = true;
                }
            }
        }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                SetValue(ref isChecked, value);
                // Mirrors the tick onto the property, so the outer view model's permission check
                // and other readers of Property.IsChecked see it.
                if (property != null)
                {
                    property.IsChecked = value;
                }
            }
        }

        public bool AlwaysShowCheckbox
        {
            get => alwaysShowCheckbox;
            set => SetValue(ref alwaysShowCheckbox, value);
        }

        public bool RightAligned
        {
            get => rightAligned;
            set => SetValue(ref rightAligned, value);
        }

        public bool Enabled
        {
            get => enabled;
            set => SetValue(ref enabled, value);
        }

        /// <summary>
        /// Virtual so subclasses can keep their own backing fields; members here read through any
        /// override.
        /// </summary>
        public virtual bool IsUpdateAllowed
        {
            get => isUpdateAllowed;
            set => SetValue(ref isUpdateAllowed, value);
        }

        public virtual bool IsReadAllowed
        {
            get => isReadAllowed;
            set => SetValue(ref isReadAllowed, value);
        }

        public RenderStyle RenderStyle
        {
            get => renderStyle;
            set => SetValue(ref renderStyle, value);
        }

        public bool PropertyValueNotValid
        {
            get => propertyValueNotValid;
            set => SetValue(ref propertyValueNotValid, value);
        }

        /// <summary>
        /// True only when the value can be read and updated and the type is mandatory; a null
        /// property or type yields false.
        /// </summary>
        public bool IsMandatoryEditableAndVisible => IsUpdateAllowed && IsReadAllowed && property?.Type?.Mandatory == true;

        public void Dispose()
        {
            Property = null;
        }

        /// <summary>
        /// The mandatory check only runs when the value is both readable and updatable, while the
        /// regular-expression check runs whenever there is a non-blank value, regardless of rights.
        /// Either failure makes the result false.
        /// </summary>
        public virtual bool IsValid(bool showMessage, ClaimsPrincipal principal)
        {
            var valid = true;
            if (IsReadAllowed && IsUpdateAllowed)
            {
                if (Property?.Type?.Mandatory == true)
                {
                    // The property type does the validation, given the principal and the raw
                    // string value.
                    var validation = Property.Type.Validate(principal, Property.PropertyValue);
                    valid = validation.IsValid;

                    if (valid == false)
                    {
                        log.DebugFormat("Property '{0}' is invalid: '{1}", Property.PropertyTypeId, validation.Warning?.ToString() ?? "");

                        if (showMessage)
                        {
                            // The type's warning text is preferred; without one, a generic
                            // mandatory message naming the property is used.
                            string warning = validation.Warning?.ToString() ?? string.Format(LiteralsResx.Property0IsMandatoryAndMustBeFilled, Property.Type.DisplayLabel());
                            CreateToastr(warning, LiteralsResx.Validation, ToastModel.ToastrTypeEnum.Error, ToastModel.ToastrMessageTypeEnum.ToastError);
                        }
                    }
                }
            }
            if (Property != null)
            {
                if (string.IsNullOrWhiteSpace(Property.PropertyValue) == false)
                {
                    // Regex.Match looks for a match anywhere in the value unless the pattern
                    // itself is anchored, so a pattern of \d+ accepts ab1. An empty or null
                    // pattern skips this check.
                    if (string.IsNullOrEmpty(Property.Type?.RegEx) == false && !Regex.Match(Property.PropertyValue, Property.Type.RegEx).Success)
                    {
                        valid = false;
                        log.DebugFormat("The RegEx property '{0}' is not valid", Property.Type.DisplayLabel());

                        if (showMessage)
                        {
                            CreateToastr(string.Format(LiteralsResx.PropertyRegExIsNotValid, Property.Type.DisplayLabel()), LiteralsResx.Validation, ToastModel.ToastrTypeEnum.Error, ToastModel.ToastrMessageTypeEnum.ToastError);
                        }
                    }
                }
            }
            // Written on every call, so a later successful validation clears an earlier error
            // flag.
            PropertyValueNotValid = !valid;
            return valid;
        }

        /// <summary>
        /// Sets the error flag directly without validating, for callers that decided validity
        /// elsewhere.
        /// </summary>
        public virtual void SetValid(bool valid)
        {
            PropertyValueNotValid = !valid;
        }
    }
}
