/*
 * Creates an object by reflection from an assembly name or file path plus a class name. Assemblies
 * already loaded in the current domain are searched first, then a static cache of types found by
 * earlier disk loads, and only then is the file loaded from disk, with its type cached for later
 * calls.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;
using System;

namespace Selratia.Ui.Factory
{
    public static class ClassLoaderHelper 
    {
        /// <summary>
        /// Resolved on each access; null when no object factory exists, so logging is skipped.
        /// </summary>
        static IColibriLogger Logger => ServiceLocator.ObjectFactory?.CreateLogger(typeof(ClassLoaderHelper));

        /// <summary>
        /// Keys join the path and class name with a colon.
        /// </summary>
        private static readonly Dictionary<string, Type> TypesCache = new Dictionary<string, Type>();

        public static object CreateInstance(string dllPath, string className)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Dynamic assemblies have no file location to compare.
                if (assembly.IsDynamic)
                {
                    continue;
                }
                
                // Matches either the simple assembly name or the file location, ignoring case.
                if (String.Equals(
                        assembly.GetName().Name,
                        dllPath,
                        StringComparison.CurrentCultureIgnoreCase) ||
                    String.Equals(
                        assembly.Location,
                        dllPath.ToLower(),
                        StringComparison.CurrentCultureIgnoreCase))
                {
                    // Yields null, not an exception, when the class is absent from that assembly.
                    return assembly.CreateInstance(className);
                }
            }

            var cacheKey = dllPath + ":" + className;
            if (TypesCache.TryGetValue(cacheKey, out var type))
            {
                return Activator.CreateInstance(type);
            }

            // GetType is told to throw when the class is missing.
            var loaded = Activator.CreateInstance(System.Reflection.Assembly.LoadFrom(dllPath).GetType(className, true));
            if (loaded == null)
            {
                Logger?.ErrorFormat("Cannot create an instance for className={0}, dllPath={1}", className, dllPath);
                return null;
            }    
            
            // Caching the type lets later calls skip LoadFrom.
            TypesCache.Add(cacheKey, loaded.GetType());
            return loaded;
        }
    }
}
