/*
 * Holds process-wide static settings: which session provider type to use, the constructor
 * arguments for it, and the application model factory. Both the session provider and the factory
 * can be set only once, and a second attempt throws. The session provider starts as the in-memory
 * provider, while the factory has no default and must be assigned before it is read. ClearSettings
 * resets everything so both settings can be defined again.
 */
using System;
using ObriLin.Web.Session.SessionProviders;

namespace ObriLin.Web
{
    public static class ApplicationDefinition                        
    {
        /// <summary>
        /// Used until SetSessionProvider replaces it.
        /// </summary>
        private static Type sessionProviderType = typeof(SessionProviderInMemory);
        private static bool sessionProviderHasBeenDefined = false;
        private static object[] sessionProviderParameters = null;


        internal static Type SessionProviderType => sessionProviderType;

        /// <summary>
        /// The parameters array is stored as given. A second call throws even if it names the same
        /// type.
        /// </summary>
        public static void SetSessionProvider<T>(params object[] parameters) where T : BelvanoSessionProvider
        {
            if (sessionProviderHasBeenDefined)
            {
                throw new Exception("The SessionProvider may only defined once! It is immutable!");
            }
            sessionProviderType = typeof(T);
            sessionProviderHasBeenDefined = true;
            sessionProviderParameters = parameters;
        }

        internal static object[] SessionProviderParameters => sessionProviderParameters;

        private static IApplicationModelFactory appModelFactory = null;

        public static IApplicationModelFactory AppModelFactory
        {
            get
            {
                // Reading before any assignment throws rather than returning null.
                if (appModelFactory == null)
                {
                    throw new InvalidOperationException($"The {nameof(AppModelFactory)} has not been defined yet!");
                }
                return appModelFactory;
            }
            set
            {
                // Assigning null while unset passes this check and leaves the factory unset.
                if (appModelFactory != null)
                {
                    throw new InvalidOperationException($"The {nameof(AppModelFactory)} may only defined once! It is immutable!");
                }
                appModelFactory = value;
            }
        }

        public static void ClearSettings()
        {
            appModelFactory         = null;
            // This sets the type to null, not back to the in-memory default, so
            // SessionProviderType reads null until SetSessionProvider is called again.
            sessionProviderType     = null;
            sessionProviderHasBeenDefined = false;
            sessionProviderParameters = null;
        }
    }
}
