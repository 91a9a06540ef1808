/*
 * Defines two fixed sets of toast descriptors. Each set is an enum paired with a class whose
 * static readonly instances carry an enum value and a display string. Every instance adds itself
 * to a private static dictionary from its constructor, so that dictionary must be initialized
 * before any instance is built. The FromEnumOrDefault overloads then look instances up by enum
 * value and fall back to Default() when the value is null or has no instance. FromColibriModule
 * maps a module's enum value onto one of the module-specific toast types.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Only a container: it holds the nested enums and descriptor classes plus the static module
    /// mapping, and has no instance members of its own.
    /// </summary>
    public class ToastModel
    {
        /// <summary>
        /// An enum member resolves to itself only if a static instance below was built for it.
        /// Information and Critical have none, so FromEnumOrDefault returns ToastColibri for them.
        /// </summary>
        public enum ToastrTypeEnum
        {
            ToastColibri,
            ToastColorTools,
            ToastColorSpec,
            ToastColorMatch,
            ToastColorQuality,
            ToastColorTint,
            ToastColorViz,
            ToastColorHub,
            ToastColorQualityAndCorrect,
            ToastAnalytics,
            Information,
            Critical,
            Error, Warning, Success, Toast, Exclamation, Ui, Temporary, Permanent, None, Hmi, NavigationPane,
            Toastr_Small, TOASTR, TaskDone, BottomRightCorner, ColorQualityReport, Danger, Attention,
            Standard, Save, Failed, HubPushSuccess, Other, ErrorMessage, ALERT, FULL, Titled, System, Regular,
            Positionned, FlyOver, Positive, CommitTransaction, Text, Red, SnackbarWithActionButton, Popup,
            Notification, WarningMessage,
        }

        /// <summary>
        /// Closed set of toast types. The constructor is private, so the static fields below are
        /// the only instances, and every lookup hands back one of these shared objects.
        /// </summary>
        public class ToastrType
        {
            /// <summary>
            /// Runs during static initialization, once for each static field, in the order the
            /// fields are declared.
            /// </summary>
            private ToastrType(ToastrTypeEnum typeEnum, string displayString)
            {
                TypeEnum      = typeEnum;
                DisplayString = displayString;
                // Dictionary.Add throws on a duplicate key. Giving two instances the same enum
                // value therefore makes static initialization fail, and any later use of the class
                // throws TypeInitializationException.
                Dictionary.Add(TypeEnum, this);
            }

            #region Static Members

            /// <summary>
            /// Must stay declared above every instance field. Static initializers run top to
            /// bottom, and an instance constructed before this line would call Add on a field that
            /// is still null.
            /// </summary>
            private static readonly Dictionary<ToastrTypeEnum, ToastrType> Dictionary = new Dictionary<ToastrTypeEnum, ToastrType>();

            /// <summary>
            /// Also the instance returned by Default(), and therefore by both FromEnumOrDefault
            /// overloads for null or unregistered input.
            /// </summary>
            public static readonly ToastrType ToastColibri = new ToastrType(ToastrTypeEnum.ToastColibri, "toast-colibri");

            public static readonly ToastrType ToastColorTools = new ToastrType(ToastrTypeEnum.ToastColorTools, "toast-color-tools");

            public static readonly ToastrType ToastColorSpec = new ToastrType(ToastrTypeEnum.ToastColorSpec, "toast-color-spec");

            public static readonly ToastrType ToastColorMatch = new ToastrType(ToastrTypeEnum.ToastColorMatch, "toast-color-match");

            public static readonly ToastrType ToastColorQuality = new ToastrType(ToastrTypeEnum.ToastColorQuality, "toast-color-quality");

            public static readonly ToastrType ToastColorTint = new ToastrType(ToastrTypeEnum.ToastColorTint, "toast-color-tint");

            public static readonly ToastrType ToastColorViz = new ToastrType(ToastrTypeEnum.ToastColorViz, "toast-color-viz");

            /// <summary>
            /// The display string here is toast-hub, without the color segment that the
            /// neighbouring module entries carry.
            /// </summary>
            public static readonly ToastrType ToastColorHub = new ToastrType(ToastrTypeEnum.ToastColorHub, "toast-hub");

            public static readonly ToastrType ToastColorQualityAndCorrect =
                new ToastrType(ToastrTypeEnum.ToastColorQualityAndCorrect, "toast-color-quality-and-correct");

            public static readonly ToastrType ToastAnalytics =
                new ToastrType(ToastrTypeEnum.ToastAnalytics, "toast-analytics");

            public static readonly ToastrType Error = new ToastrType(ToastrTypeEnum.Error, "toast-error");
            public static readonly ToastrType Warning = new ToastrType(ToastrTypeEnum.Warning, "toast-warning");
            public static readonly ToastrType Success = new ToastrType(ToastrTypeEnum.Success, "toast-success");
            public static readonly ToastrType Toast = new ToastrType(ToastrTypeEnum.Toast, "toast-toast");
            public static readonly ToastrType Exclamation = new ToastrType(ToastrTypeEnum.Exclamation, "toast-exclamation");
            public static readonly ToastrType Ui = new ToastrType(ToastrTypeEnum.Ui, "toast-ui");
            public static readonly ToastrType Temporary = new ToastrType(ToastrTypeEnum.Temporary, "toast-temporary");
            public static readonly ToastrType Permanent = new ToastrType(ToastrTypeEnum.Permanent, "toast-permanent");
            public static readonly ToastrType None = new ToastrType(ToastrTypeEnum.None, "toast-none");
            public static readonly ToastrType Hmi = new ToastrType(ToastrTypeEnum.Hmi, "toast-hmi");
            public static readonly ToastrType NavigationPane = new ToastrType(ToastrTypeEnum.NavigationPane, "toast-navigation-pane");
            public static readonly ToastrType Toastr_Small = new ToastrType(ToastrTypeEnum.Toastr_Small, "toast-toastr-small");
            public static readonly ToastrType TOASTR = new ToastrType(ToastrTypeEnum.TOASTR, "toast-toastr");
            public static readonly ToastrType TaskDone = new ToastrType(ToastrTypeEnum.TaskDone, "toast-task-done");
            public static readonly ToastrType BottomRightCorner = new ToastrType(ToastrTypeEnum.BottomRightCorner, "toast-bottom-right-corner");
            public static readonly ToastrType ColorQualityReport = new ToastrType(ToastrTypeEnum.ColorQualityReport, "toast-color-quality-report");
            public static readonly ToastrType Danger = new ToastrType(ToastrTypeEnum.Danger, "toast-danger");
            public static readonly ToastrType Attention = new ToastrType(ToastrTypeEnum.Attention, "toast-attention");
            public static readonly ToastrType Standard = new ToastrType(ToastrTypeEnum.Standard, "toast-standard");
            public static readonly ToastrType Save = new ToastrType(ToastrTypeEnum.Save, "toast-save");
            public static readonly ToastrType Failed = new ToastrType(ToastrTypeEnum.Failed, "toast-failed");
            public static readonly ToastrType HubPushSuccess = new ToastrType(ToastrTypeEnum.HubPushSuccess, "toast-hub-push-success");
            public static readonly ToastrType Other = new ToastrType(ToastrTypeEnum.Other, "toast-other");
            public static readonly ToastrType ErrorMessage = new ToastrType(ToastrTypeEnum.ErrorMessage, "toast-error-message");
            public static readonly ToastrType ALERT = new ToastrType(ToastrTypeEnum.ALERT, "toast-alert");
            public static readonly ToastrType FULL = new ToastrType(ToastrTypeEnum.FULL, "toast-full");
            public static readonly ToastrType Titled = new ToastrType(ToastrTypeEnum.Titled, "toast-titled");
            public static readonly ToastrType System = new ToastrType(ToastrTypeEnum.System, "toast-system");
            public static readonly ToastrType Regular = new ToastrType(ToastrTypeEnum.Regular, "toast-regular");
            public static readonly ToastrType Positionned = new ToastrType(ToastrTypeEnum.Positionned, "toast-positionned");
            public static readonly ToastrType FlyOver = new ToastrType(ToastrTypeEnum.FlyOver, "toast-fly-over");
            public static readonly ToastrType Positive = new ToastrType(ToastrTypeEnum.Positive, "toast-positive");
            public static readonly ToastrType CommitTransaction = new ToastrType(ToastrTypeEnum.CommitTransaction, "toast-commit-transaction");
            public static readonly ToastrType Text = new ToastrType(ToastrTypeEnum.Text, "toast-text");
            public static readonly ToastrType Red = new ToastrType(ToastrTypeEnum.Red, "toast-red");
            public static readonly ToastrType SnackbarWithActionButton = new ToastrType(ToastrTypeEnum.SnackbarWithActionButton, "toast-snackbar-with-action-button");
            public static readonly ToastrType Popup = new ToastrType(ToastrTypeEnum.Popup, "toast-popup");
            public static readonly ToastrType Notification = new ToastrType(ToastrTypeEnum.Notification, "toast-notification");
            public static readonly ToastrType WarningMessage = new ToastrType(ToastrTypeEnum.WarningMessage, "toast-warning-message");

            /// <summary>
            /// Single place that fixes the fallback type; changing it changes what every null or
            /// unmatched lookup returns.
            /// </summary>
            public static ToastrType Default()
            {
                return ToastColibri;
            }

            /// <summary>
            /// Nullable entry point: null yields Default(), and any value is passed on to the
            /// non-nullable overload, so both overloads share one lookup path.
            /// </summary>
            public static ToastrType FromEnumOrDefault(ToastrTypeEnum? toastrTypeEnum)
            {
                if (toastrTypeEnum.HasValue)
                {
                    return FromEnumOrDefault(toastrTypeEnum.Value);
                }

                return Default();
            }

            /// <summary>
            /// Returns the registered instance for the value, or Default() when there is none. For
            /// example, Information, Critical, or an integer cast to the enum outside its named
            /// members all yield ToastColibri.
            /// </summary>
            public static ToastrType FromEnumOrDefault(ToastrTypeEnum toastrTypeEnum)
            {
                if (!Dictionary.TryGetValue(toastrTypeEnum, out var toastrType))
                {
                    return Default();
                }

                return toastrType;
            }
            #endregion

            #region PublicInstanceProperties
            /// <summary>
            /// Key under which this instance was registered in the dictionary at construction.
            /// </summary>
            public ToastrTypeEnum TypeEnum { get; }

            /// <summary>
            /// Kebab-case name starting with toast-, fixed for each instance at construction.
            /// </summary>
            public string DisplayString { get; }

            #endregion
        }

        /// <summary>
        /// As with ToastrTypeEnum, only members with a matching instance below resolve to
        /// themselves. Toast and Normal have none and resolve to ToastInfo.
        /// </summary>
        public enum ToastrMessageTypeEnum
        {
            ToastInfo,
            ToastSuccess,
            ToastWarning,
            ToastError,
            Toast,
            Normal,
            Shown, Exception, Attention, Client, RestApi, Message, None, Blocking, Short, doesNotClose,
            Publish, Thrown, Persistent, ImportantMessage, Dialog, ModalDialog, Rampastos, Modal, SERVERERROR,
            Override, Negative, Manual, Danger, ExclamationSign, NOTSUCCESS, LogDetails, ServerMessage,
            Result, LocalizationId, SimpleText, STICK, ShownForSeconds, FixedOnScreen, Positive, Html, Debug,
            Code, NotOverWritable, Text, Static, Common, Fatal, Undefined, Gentle, Application, Exclamation,
            Language, ServerException, AutoHide, NonBlocking, Else,
        }

        /// <summary>
        /// Same self-registration pattern as ToastrType, with its own dictionary and with ToastInfo
        /// as the fallback.
        /// </summary>
        public class ToastrMessageType
        {
            /// <summary>
            /// The optional exception defaults to null, and every instance below is built without
            /// one, so Exception is null on all of them.
            /// </summary>
            private ToastrMessageType(ToastrMessageTypeEnum typeEnum, string displayString, Exception exception = null)
            {
                TypeEnum      = typeEnum;
                DisplayString = displayString;
                Exception     = exception;
                // Throws on a duplicate enum value, which would abort static initialization of
                // this class.
                Dictionary.Add(TypeEnum, this);
            }

            #region Static Members

            /// <summary>
            /// Declared before the instances for the same reason as in ToastrType: each constructor
            /// adds to it while the static fields are being initialized.
            /// </summary>
            private static readonly Dictionary<ToastrMessageTypeEnum, ToastrMessageType>
                Dictionary = new Dictionary<ToastrMessageTypeEnum, ToastrMessageType>();

            /// <summary>
            /// Returned by Default(), and therefore by every null or unmatched lookup in this
            /// class.
            /// </summary>
            public static readonly ToastrMessageType ToastInfo = new ToastrMessageType(ToastrMessageTypeEnum.ToastInfo, "info");

            public static readonly ToastrMessageType ToastSuccess = new ToastrMessageType(ToastrMessageTypeEnum.ToastSuccess, "success");

            public static readonly ToastrMessageType ToastWarning = new ToastrMessageType(ToastrMessageTypeEnum.ToastWarning, "warning");

            public static readonly ToastrMessageType ToastError = new ToastrMessageType(ToastrMessageTypeEnum.ToastError, "error");

            // The instance of Exception is named ExceptionType because the property Exception holds that name
            public static readonly ToastrMessageType Shown = new ToastrMessageType(ToastrMessageTypeEnum.Shown, "shown");
            /// <summary>
            /// Registered under ToastrMessageTypeEnum.Exception, so FromEnumOrDefault with that
            /// value returns this field.
            /// </summary>
            public static readonly ToastrMessageType ExceptionType = new ToastrMessageType(ToastrMessageTypeEnum.Exception, "exception");
            public static readonly ToastrMessageType Attention = new ToastrMessageType(ToastrMessageTypeEnum.Attention, "attention");
            public static readonly ToastrMessageType Client = new ToastrMessageType(ToastrMessageTypeEnum.Client, "client");
            public static readonly ToastrMessageType RestApi = new ToastrMessageType(ToastrMessageTypeEnum.RestApi, "rest-api");
            public static readonly ToastrMessageType Message = new ToastrMessageType(ToastrMessageTypeEnum.Message, "message");
            public static readonly ToastrMessageType None = new ToastrMessageType(ToastrMessageTypeEnum.None, "none");
            public static readonly ToastrMessageType Blocking = new ToastrMessageType(ToastrMessageTypeEnum.Blocking, "blocking");
            public static readonly ToastrMessageType Short = new ToastrMessageType(ToastrMessageTypeEnum.Short, "short");
            public static readonly ToastrMessageType doesNotClose = new ToastrMessageType(ToastrMessageTypeEnum.doesNotClose, "does-not-close");
            public static readonly ToastrMessageType Publish = new ToastrMessageType(ToastrMessageTypeEnum.Publish, "publish");
            public static readonly ToastrMessageType Thrown = new ToastrMessageType(ToastrMessageTypeEnum.Thrown, "thrown");
            public static readonly ToastrMessageType Persistent = new ToastrMessageType(ToastrMessageTypeEnum.Persistent, "persistent");
            public static readonly ToastrMessageType ImportantMessage = new ToastrMessageType(ToastrMessageTypeEnum.ImportantMessage, "important-message");
            public static readonly ToastrMessageType Dialog = new ToastrMessageType(ToastrMessageTypeEnum.Dialog, "dialog");
            public static readonly ToastrMessageType ModalDialog = new ToastrMessageType(ToastrMessageTypeEnum.ModalDialog, "modal-dialog");
            public static readonly ToastrMessageType Rampastos = new ToastrMessageType(ToastrMessageTypeEnum.Rampastos, "rampastos");
            public static readonly ToastrMessageType Modal = new ToastrMessageType(ToastrMessageTypeEnum.Modal, "modal");
            public static readonly ToastrMessageType SERVERERROR = new ToastrMessageType(ToastrMessageTypeEnum.SERVERERROR, "servererror");
            public static readonly ToastrMessageType Override = new ToastrMessageType(ToastrMessageTypeEnum.Override, "override");
            public static readonly ToastrMessageType Negative = new ToastrMessageType(ToastrMessageTypeEnum.Negative, "negative");
            public static readonly ToastrMessageType Manual = new ToastrMessageType(ToastrMessageTypeEnum.Manual, "manual");
            public static readonly ToastrMessageType Danger = new ToastrMessageType(ToastrMessageTypeEnum.Danger, "danger");
            public static readonly ToastrMessageType ExclamationSign = new ToastrMessageType(ToastrMessageTypeEnum.ExclamationSign, "exclamation-sign");
            public static readonly ToastrMessageType NOTSUCCESS = new ToastrMessageType(ToastrMessageTypeEnum.NOTSUCCESS, "notsuccess");
            public static readonly ToastrMessageType LogDetails = new ToastrMessageType(ToastrMessageTypeEnum.LogDetails, "log-details");
            public static readonly ToastrMessageType ServerMessage = new ToastrMessageType(ToastrMessageTypeEnum.ServerMessage, "server-message");
            public static readonly ToastrMessageType Result = new ToastrMessageType(ToastrMessageTypeEnum.Result, "result");
            public static readonly ToastrMessageType LocalizationId = new ToastrMessageType(ToastrMessageTypeEnum.LocalizationId, "localization-id");
            public static readonly ToastrMessageType SimpleText = new ToastrMessageType(ToastrMessageTypeEnum.SimpleText, "simple-text");
            public static readonly ToastrMessageType STICK = new ToastrMessageType(ToastrMessageTypeEnum.STICK, "stick");
            public static readonly ToastrMessageType ShownForSeconds = new ToastrMessageType(ToastrMessageTypeEnum.ShownForSeconds, "shown-for-seconds");
            public static readonly ToastrMessageType FixedOnScreen = new ToastrMessageType(ToastrMessageTypeEnum.FixedOnScreen, "fixed-on-screen");
            public static readonly ToastrMessageType Positive = new ToastrMessageType(ToastrMessageTypeEnum.Positive, "positive");
            public static readonly ToastrMessageType Html = new ToastrMessageType(ToastrMessageTypeEnum.Html, "html");
            public static readonly ToastrMessageType Debug = new ToastrMessageType(ToastrMessageTypeEnum.Debug, "debug");
            public static readonly ToastrMessageType Code = new ToastrMessageType(ToastrMessageTypeEnum.Code, "code");
            public static readonly ToastrMessageType NotOverWritable = new ToastrMessageType(ToastrMessageTypeEnum.NotOverWritable, "not-over-writable");
            public static readonly ToastrMessageType Text = new ToastrMessageType(ToastrMessageTypeEnum.Text, "text");
            public static readonly ToastrMessageType Static = new ToastrMessageType(ToastrMessageTypeEnum.Static, "static");
            public static readonly ToastrMessageType Common = new ToastrMessageType(ToastrMessageTypeEnum.Common, "common");
            public static readonly ToastrMessageType Fatal = new ToastrMessageType(ToastrMessageTypeEnum.Fatal, "fatal");
            public static readonly ToastrMessageType Undefined = new ToastrMessageType(ToastrMessageTypeEnum.Undefined, "undefined");
            public static readonly ToastrMessageType Gentle = new ToastrMessageType(ToastrMessageTypeEnum.Gentle, "gentle");
            public static readonly ToastrMessageType Application = new ToastrMessageType(ToastrMessageTypeEnum.Application, "application");
            public static readonly ToastrMessageType Exclamation = new ToastrMessageType(ToastrMessageTypeEnum.Exclamation, "exclamation");
            public static readonly ToastrMessageType Language = new ToastrMessageType(ToastrMessageTypeEnum.Language, "language");
            public static readonly ToastrMessageType ServerException = new ToastrMessageType(ToastrMessageTypeEnum.ServerException, "server-exception");
            public static readonly ToastrMessageType AutoHide = new ToastrMessageType(ToastrMessageTypeEnum.AutoHide, "auto-hide");
            public static readonly ToastrMessageType NonBlocking = new ToastrMessageType(ToastrMessageTypeEnum.NonBlocking, "non-blocking");
            /// <summary>
            /// Last registered instance. A new member needs both an enum entry and a field here;
            /// without the field, lookups for it fall back to ToastInfo.
            /// </summary>
            public static readonly ToastrMessageType Else = new ToastrMessageType(ToastrMessageTypeEnum.Else, "else");

            public static ToastrMessageType Default()
            {
                return ToastInfo;
            }

            /// <summary>
            /// Null yields ToastInfo; a value goes through the non-nullable overload below.
            /// </summary>
            public static ToastrMessageType FromEnumOrDefault(ToastrMessageTypeEnum? toastrMessageTypeEnum)
            {
                if (toastrMessageTypeEnum.HasValue)
                {
                    return FromEnumOrDefault(toastrMessageTypeEnum.Value);
                }

                return Default();
            }

            public static ToastrMessageType FromEnumOrDefault(ToastrMessageTypeEnum toastrMessageTypeEnum)
            {
                // TryGetValue misses for enum members without an instance and for integers cast to
                // the enum outside its named members; both cases return ToastInfo.
                if (!Dictionary.TryGetValue(toastrMessageTypeEnum, out var toastrMessageType))
                {
                    return Default();
                }

                return toastrMessageType;
            }
            #endregion

            #region PublicInstanceProperties

            public ToastrMessageTypeEnum TypeEnum { get; }

            public string DisplayString { get; }

            /// <summary>
            /// Instances are shared statics, so every caller that obtains a given message type sees
            /// this same value.
            /// </summary>
            public Exception Exception { get; }

            #endregion
        }

        /// <summary>
        /// Picks a toast type from the module's enum value. ColorTools and General both yield
        /// ToastColorTools, and every value without its own case yields ToastColibri.
        /// </summary>
        public static ToastrType FromColibriModule(ColibriModule colibriModule)
        {
            switch (colibriModule.EnumValue)
            {
                case ColibriModule.ColibriModuleEnum.ColorMatch:
                    return ToastrType.ToastColorMatch;
                case ColibriModule.ColibriModuleEnum.ColorQuality:
                    return ToastrType.ToastColorQuality;
                case ColibriModule.ColibriModuleEnum.ColorSpec:
                    return ToastrType.ToastColorSpec;
                case ColibriModule.ColibriModuleEnum.ColorTint:
                    return ToastrType.ToastColorTint;
                case ColibriModule.ColibriModuleEnum.ColorViz:
                    return ToastrType.ToastColorViz;
                case ColibriModule.ColibriModuleEnum.ColorTools:
                case ColibriModule.ColibriModuleEnum.General:
                    return ToastrType.ToastColorTools;
                case ColibriModule.ColibriModuleEnum.ColorHub:
                    return ToastrType.ToastColorHub;
                case ColibriModule.ColibriModuleEnum.ColorQualityAndCorrect:
                    return ToastrType.ToastColorQualityAndCorrect;
                case ColibriModule.ColibriModuleEnum.Analytics:
                    return ToastrType.ToastAnalytics;
                // Catches every module value not listed above, so a module added later gets
                // ToastColibri until a case is written for it.
                default:
                    return ToastrType.ToastColibri;
            }
        }
    }
}
