using System.Reflection;

namespace Selratia.Dispenser.Driver {
    using System.Resources;
    using System.Globalization;
    using System.ComponentModel;
    
    
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        internal class TextRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextRes() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selratia.Dispenser.Driver.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        #region GENERATED
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1}.
        /// </summary>
        internal static string ActualAmountAndUnit {
            get {
                return ResourceManager.GetString("ActualAmountAndUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communication to balance failed..
        /// </summary>
        internal static string BalanceCantCommunicate {
            get {
                return ResourceManager.GetString("BalanceCantCommunicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Out of limit. Weight is not stable..
        /// </summary>
        internal static string BalanceErrorStableWeight {
            get {
                return ResourceManager.GetString("BalanceErrorStableWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount.
        /// </summary>
        internal static string CaptionActualAmount {
            get {
                return ResourceManager.GetString("CaptionActualAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dye.
        /// </summary>
        internal static string CaptionColorPreview {
            get {
                return ResourceManager.GetString("CaptionColorPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ingredient.
        /// </summary>
        internal static string CaptionIngredientName {
            get {
                return ResourceManager.GetString("CaptionIngredientName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount.
        /// </summary>
        internal static string CaptionTargetAmount {
            get {
                return ResourceManager.GetString("CaptionTargetAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection to balance cannot established, please check balance is on network. For further information check logs folder..
        /// </summary>
        internal static string ConnectionFailed {
            get {
                return ResourceManager.GetString("ConnectionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection to balance is up..
        /// </summary>
        internal static string ConnectionOk {
            get {
                return ResourceManager.GetString("ConnectionOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Correct.
        /// </summary>
        internal static string Correct {
            get {
                return ResourceManager.GetString("Correct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corrections.
        /// </summary>
        internal static string Corrections {
            get {
                return ResourceManager.GetString("Corrections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dispensing has been aborted..
        /// </summary>
        internal static string DispensingCancelled {
            get {
                return ResourceManager.GetString("DispensingCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dispensing Failed : .
        /// </summary>
        internal static string DispensingFailed {
            get {
                return ResourceManager.GetString("DispensingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dispensing  completed..
        /// </summary>
        internal static string DispensingFinished {
            get {
                return ResourceManager.GetString("DispensingFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mettler Toledo IC425 triple balance.
        /// </summary>
        internal static string DisplayName {
            get {
                return ResourceManager.GetString("DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Question.
        /// </summary>
        internal static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seems there has been a balance mistake the weighted amount is out of the allowed limit, do you want to cancel?.
        /// </summary>
        internal static string QuestionSeemsOff {
            get {
                return ResourceManager.GetString("QuestionSeemsOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to cancel?.
        /// </summary>
        internal static string QuestionSureToCancel {
            get {
                return ResourceManager.GetString("QuestionSureToCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tare was not successful..
        /// </summary>
        internal static string TareError {
            get {
                return ResourceManager.GetString("TareError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tare not successful. Lower limit exceeded..
        /// </summary>
        internal static string TareErrorLowerLimitExceeded {
            get {
                return ResourceManager.GetString("TareErrorLowerLimitExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tare not successful. Scaling range exceeded..
        /// </summary>
        internal static string TareErrorMaximumExceeded {
            get {
                return ResourceManager.GetString("TareErrorMaximumExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tare not successful. Upper limit exceeded..
        /// </summary>
        internal static string TareErrorUpperLimitExceeded {
            get {
                return ResourceManager.GetString("TareErrorUpperLimitExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1}.
        /// </summary>
        internal static string TargetAmountAndUnit {
            get {
                return ResourceManager.GetString("TargetAmountAndUnit", resourceCulture);
            }
        }
        #endregion
    }
}
