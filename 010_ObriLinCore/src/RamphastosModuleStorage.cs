/*
 * Maps window model types and application model types to the module instances that supply their
 * page content, using two process-wide concurrent dictionaries. Each type keeps its first
 * registered module; later registrations for the same type only log. GetModule searches the window
 * map first, then the application map. When neither holds the type, it throws or returns a new
 * EmptyModule, depending on MissingModuleRegistrationStrategy, so registration must happen before
 * a module is requested.
 */
using System.Collections.Concurrent;
using ObriLin.Core.Configuration;
using ObriLin.Core.Logging;

namespace ObriLin.Core
{
    public abstract class RamphastosModuleStorage
    {
        /// <summary>
        /// Keyed by window model type. One module instance can sit under several keys when
        /// RegisterModule is given additional window model types.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, RamphastosModule> WindowModelModuleRegistrations = new ();
        private static readonly ConcurrentDictionary<Type, RamphastosModule> ApplicationModelModuleRegistrations = new ();
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger<RamphastosModuleStorage>();

        public static RamphastosModule GetModule(Type type)
        {
            // A type found in the window map wins, so a type registered in both maps resolves to
            // its window registration.
            bool success = WindowModelModuleRegistrations.TryGetValue(type, out var module);

            if(!success) success = ApplicationModelModuleRegistrations.TryGetValue(type, out module);
            
            if (!success)
            {
                // With ThrowException the error is logged and thrown. With UseEmptyModuleAndLog
                // only a warning is written. With any other value the empty module is returned
                // without a log.
                if(RamphastosConfig.MissingModuleRegistrationStrategy == MissingModuleRegistrationStrategy.ThrowException)
                {
                    string message = $"The window or application model type '{type.FullName}' seems not yet to be registered! (You have to register it before you call DoInitialize / before it is serialized to the client-side.)";
                    Logger.Error(message);
                    throw new ApplicationException(message);
                }

                if(RamphastosConfig.MissingModuleRegistrationStrategy == MissingModuleRegistrationStrategy.UseEmptyModuleAndLog)
                {
                    string message = $"The window or application model type '{type.FullName}' is not yet to registered! An empty module will be used as fall-back.";
                    Logger.Warn(message);
                }

                // A new EmptyModule is created on every miss and is not stored, so repeated
                // lookups of an unregistered type each get a new instance.
                return new EmptyModule();
            }
            
            return module;
        }

        public static RamphastosModule GetModule<T>()
            where T : RamphastosWindowModel
        {
            return GetModule(typeof(T));
        }

        public static RamphastosModule GetDefaultWindowModelModule<T>()
            where T : RamphastosApplicationModel
        {
            return GetModule(typeof(T));
        }

        public static void RegisterDefaultModule<T>(RamphastosModule ramphastosModule)
            where T : RamphastosApplicationModel
        {
            // A second registration for the same type does not replace the first. A different
            // module type is logged as an error, the same module type as a warning, and the call
            // returns without throwing.
            if (ApplicationModelModuleRegistrations.ContainsKey(typeof(T)))
            {
                if (ramphastosModule.GetType() != ApplicationModelModuleRegistrations[typeof(T)].GetType())
                {
                    Logger.Error($"Inconsistency while registering a modules. Attempting to register Module '{ramphastosModule.GetType()}' for application model type '{typeof(T)}' which is already using module {ApplicationModelModuleRegistrations[typeof(T)].GetType()}");
                }
                else
                {
                    Logger.Warn($"Module for application model type '{typeof(T)}' has already been registered  (You should only register it once).");
                }
                return;
            }

            // TryAdd returns false only when the key appeared after the ContainsKey check, as with
            // a concurrent registration for the same type; that case throws instead of logging.
            if(!ApplicationModelModuleRegistrations.TryAdd(typeof(T), ramphastosModule))
            {
                string moduleType = ramphastosModule.GetType().FullName;
                string message = "The application model type '" + moduleType + "' seems to already have been be registered! (You may only register it once!)";
                
                Logger.Error(message);
                throw new ApplicationException(message);
            }
        }

        public static void RegisterModule<T>(RamphastosModule ramphastosModule, IList<Type> additionalAppModels = null)
            where T : RamphastosWindowModel
        {
            if (WindowModelModuleRegistrations.ContainsKey(typeof(T)))
            {
                if (ramphastosModule.GetType() != WindowModelModuleRegistrations[typeof(T)].GetType())
                {
                    Logger.Error($"Inconsistency while registering a modules. Attempting to register Module '{ramphastosModule.GetType()}' for window model type '{typeof(T)}' which is already using module {WindowModelModuleRegistrations[typeof(T)].GetType()}");
                }
                else
                {
                    Logger.Warn($"Module for window model type '{typeof(T)}' has already been registered  (You should only register it once).");
                }
                return;
            }

            if(!WindowModelModuleRegistrations.TryAdd(typeof(T), ramphastosModule))
            {
                string moduleType = ramphastosModule.GetType().FullName;
                string message = "The application model type '" + moduleType + "' seems to already have been be registered! (You may only register it once!)";

                Logger.Error(message);
                throw new ApplicationException(message);
            }

            if(additionalAppModels == null) return;

            foreach (Type type in additionalAppModels)
            {
                // Each extra type is checked inside the loop, so an invalid one throws after T and
                // any earlier extra types are already registered.
                if (!typeof(RamphastosWindowModel).IsAssignableFrom(type))
                {
                    throw new ArgumentException("The type " + type.Name + " does not derive from RamphastosWindowModel!");
                }
                // An existing mapping for an extra type is kept as it is, without a log.
                WindowModelModuleRegistrations.TryAdd(type, ramphastosModule);
            }
        }

        public static void Clear()
        {
            // Only window model registrations are removed; application model registrations stay in
            // place.
            WindowModelModuleRegistrations.Clear();
        }
    }
}
