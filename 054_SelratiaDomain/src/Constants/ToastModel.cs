using System;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Groups the notification styles for each product module and the message severities, with
    /// lookups that fall back to a default instead of failing.
    /// </summary>
    public class ToastModel
    {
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
        }

        public class ToastrType
        {
            /// <summary>
            /// Each instance adds itself to Dictionary as it is built. Two instances with the same
            /// enum value would make Dictionary.Add throw during type initialization.
            /// </summary>
            private ToastrType(ToastrTypeEnum typeEnum, string displayString)
            {
                TypeEnum      = typeEnum;
                DisplayString = displayString;
                Dictionary.Add(TypeEnum, this);
            }

            #region Static Members

            /// <summary>
            /// Static fields are initialized in the order they are written. This field must stay
            /// above the instances, or the constructor would find it null.
            /// </summary>
            private static readonly Dictionary<ToastrTypeEnum, ToastrType> Dictionary = new Dictionary<ToastrTypeEnum, ToastrType>();

            public static readonly ToastrType ToastColibri = new ToastrType(ToastrTypeEnum.ToastColibri, "toast-colibri");

            public static readonly ToastrType ToastColorTools = new ToastrType(ToastrTypeEnum.ToastColorTools, "toast-color-tools");

            public static readonly ToastrType ToastColorSpec = new ToastrType(ToastrTypeEnum.ToastColorSpec, "toast-color-spec");

            public static readonly ToastrType ToastColorMatch = new ToastrType(ToastrTypeEnum.ToastColorMatch, "toast-color-match");

            public static readonly ToastrType ToastColorQuality = new ToastrType(ToastrTypeEnum.ToastColorQuality, "toast-color-quality");

            public static readonly ToastrType ToastColorTint = new ToastrType(ToastrTypeEnum.ToastColorTint, "toast-color-tint");

            public static readonly ToastrType ToastColorViz = new ToastrType(ToastrTypeEnum.ToastColorViz, "toast-color-viz");

            /// <summary>
            /// The CSS-style key is "toast-hub", not the "toast-color-..." pattern. Anything that
            /// matches on DisplayString must use this exact text.
            /// </summary>
            public static readonly ToastrType ToastColorHub = new ToastrType(ToastrTypeEnum.ToastColorHub, "toast-hub");

            public static readonly ToastrType ToastColorQualityAndCorrect =
                new ToastrType(ToastrTypeEnum.ToastColorQualityAndCorrect, "toast-color-quality-and-correct");

            public static readonly ToastrType ToastAnalytics =
                new ToastrType(ToastrTypeEnum.ToastAnalytics, "toast-analytics");

            /// <summary>
            /// ToastColibri is the fallback for both a null input and an enum value with no
            /// registered instance.
            /// </summary>
            public static ToastrType Default()
            {
                return ToastColibri;
            }

            public static ToastrType FromEnumOrDefault(ToastrTypeEnum? toastrTypeEnum)
            {
                if (toastrTypeEnum.HasValue)
                {
                    return FromEnumOrDefault(toastrTypeEnum.Value);
                }

                return Default();
            }

            /// <summary>
            /// This also covers a number cast to ToastrTypeEnum that has no named member. Such a
            /// value finds no entry and gets the default instead of an exception.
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
            public ToastrTypeEnum TypeEnum { get; }

            public string DisplayString { get; }

            #endregion
        }

        public enum ToastrMessageTypeEnum
        {
            ToastInfo,
            ToastSuccess,
            ToastWarning,
            ToastError,
        }

        /// <summary>
        /// Severity of a toast message, with the same self-registration and fallback pattern as
        /// ToastrType.
        /// </summary>
        public class ToastrMessageType
        {
            /// <summary>
            /// Exception is optional, but every static instance below is built without one, so it
            /// is null on all of them.
            /// </summary>
            private ToastrMessageType(ToastrMessageTypeEnum typeEnum, string displayString, Exception exception = null)
            {
                TypeEnum      = typeEnum;
                DisplayString = displayString;
                Exception     = exception;
                Dictionary.Add(TypeEnum, this);
            }

            #region Static Members

            /// <summary>
            /// Must stay declared above the instances for the same initialization-order reason as
            /// in ToastrType.
            /// </summary>
            private static readonly Dictionary<ToastrMessageTypeEnum, ToastrMessageType>
                Dictionary = new Dictionary<ToastrMessageTypeEnum, ToastrMessageType>();

            public static readonly ToastrMessageType ToastInfo = new ToastrMessageType(ToastrMessageTypeEnum.ToastInfo, "info");

            public static readonly ToastrMessageType ToastSuccess = new ToastrMessageType(ToastrMessageTypeEnum.ToastSuccess, "success");

            public static readonly ToastrMessageType ToastWarning = new ToastrMessageType(ToastrMessageTypeEnum.ToastWarning, "warning");

            public static readonly ToastrMessageType ToastError = new ToastrMessageType(ToastrMessageTypeEnum.ToastError, "error");

            /// <summary>
            /// Info is the severity used when none is given or the value is not registered.
            /// </summary>
            public static ToastrMessageType Default()
            {
                return ToastInfo;
            }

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

            public Exception Exception { get; }

            #endregion
        }

        /// <summary>
        /// Maps a module to its toast style. General shares the ColorTools style. Any module not
        /// listed here, including ones added later, gets the generic ToastColibri style.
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
                default:
                    return ToastrType.ToastColibri;
            }
        }
    }
}
