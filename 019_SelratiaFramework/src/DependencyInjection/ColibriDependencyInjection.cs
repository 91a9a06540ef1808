/*
 * Static service locator and bindings loader. A caller installs either a ready IObjectFactory or a
 * provider delegate, each setter clearing the other, and TryGetServiceLocator hands one out,
 * preferring the direct factory. The bindings methods scan an assembly for concrete
 * ColibriDiBindings subclasses and create each one with its parameterless constructor. They then
 * either register them into a container at once or return them to the caller. Build starts a
 * ColibriDiBuilder that carries the bootstrap logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;

namespace Selratia.Framework.DependencyInjection
{
    public static class ColibriDependencyInjection
    {
        private static IObjectFactory objectFactory;
        private static Func<IObjectFactory> objectFactoryProvider;

        public static void UseAsServiceLocator(IObjectFactory newObjectFactory)
        {
            objectFactory = newObjectFactory ?? throw new ArgumentNullException(
                "newObjectFactory must not be null.");
            // Clearing the provider makes this factory the only source.
            objectFactoryProvider = null;
        }

        public static void UseAsServiceLocator(Func<IObjectFactory> newObjectFactoryProvider)
        {
            objectFactoryProvider = newObjectFactoryProvider ?? throw new ArgumentNullException(
                "newObjectFactoryProvider must not be null.");
            // Cleared so that TryGetServiceLocator reaches the provider.
            objectFactory = null;
        }

        public static void ClearServiceLocator()
        {
            objectFactory = null;
            objectFactoryProvider = null;
        }

        public static void RegisterAssemblyBindings(string assemblyName, IContainer container)
        {
            var assembly = Assembly.Load(assemblyName);
            if (assembly == null)
            {
                throw new Exception($"Failed to load assembly'{assemblyName}'.");
            }

            RegisterAssemblyBindings(assembly, container);
        }

        public static void RegisterAssemblyBindings(Assembly assembly, IContainer container)
        {
            // Types come in reflection order, so bindings register in that order; a
            // ReflectionTypeLoadException from GetTypes is not wrapped here, unlike in
            // GetAssemblyBindings.
            foreach (var type in assembly.GetTypes())
            {
                // Skips unrelated types and abstract ones, which includes interfaces and
                // ColibriDiBindings itself.
                if (!typeof(ColibriDiBindings).IsAssignableFrom(type) || type.IsAbstract)
                    continue;

                try
                {
                    var bindings = Activator.CreateInstance(type) as ColibriDiBindings;
                    if (bindings != null)
                    {
                        // Register runs inside the try, so an exception from it is wrapped the
                        // same way as a failed creation.
                        bindings.Register(container);
                    }
                    else
                    {
                        throw new Exception(
                            string.Format(
                                "Could not create instance of type '{0}'. Do you miss a parameter-less constructor?",
                                type));
                    }
                }
                catch (Exception exception)
                {
                    // This wraps MissingMethodException, the inner throw above and Register
                    // failures alike. The loop stops at the first failure, and bindings registered
                    // before it stay in the container.
                    throw new Exception(
                        string.Format("Exception while trying to create an instance of type '{0}'.", type),
                        exception);
                }
            }
        }
        
        /// <summary>
        /// Uses the same discovery as RegisterAssemblyBindings but only instantiates the bindings.
        /// Register is not called and container is only checked for null, so the caller decides
        /// when to register.
        /// </summary>
        public static IList<ColibriDiBindings> GetAssemblyBindings(Assembly assembly, IContainer container)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            IList<ColibriDiBindings> diBindings = new List<ColibriDiBindings>();
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // A type load failure becomes BindLoadAssemblyTypesException, with the original
                // exception inside.
                throw new BindLoadAssemblyTypesException($"Failed to load types from assembly '{assembly.GetName()}'. The reason for this could be that " +
                                                         $"this assembly references a different version of a nuget package than the core assembly that wants to initialize the DI bindings. See also: COL-9692.", e);
            }

            foreach (var type in types)
            {
                if (!typeof(ColibriDiBindings).IsAssignableFrom(type) || type.IsAbstract)
                    continue;

                try
                {
                    var bindings = Activator.CreateInstance(type) as ColibriDiBindings;
                    if (bindings != null)
                    {
                        diBindings.Add(bindings);
                    }
                    else
                    {
                        throw new Exception($"Could not create instance of type '{type}'. Do you miss a parameter-less constructor?");
                    }
                }
                catch (Exception exception)
                {
                    // One failing type aborts the call, and nothing is returned.
                    throw new Exception($"Exception while trying to create an instance of type '{type}'.", exception);
                }
            }

            return diBindings;
        }

        public static bool TryGetServiceLocator(out IObjectFactory objFactory)
        {
            // ReSharper disable once ExpressionIsAlwaysNull - intended behavior: if object factory == null, then delegate is used to get a factory
            objFactory = objectFactory;

            // first approach: directly registered object factory
            if (objFactory != null)
                return true;

            // second approach: use delegate to get the factory
            objFactory = objectFactoryProvider?.Invoke();
            // The provider is invoked on every call and its result is not cached; a provider that
            // returns null gives false.
            if (objFactory != null)
                return true;

            // On false, objFactory is left null.
            return false;
        }
        
        [Obsolete("Please use TryGetServiceLocator instead")]
        public static bool TryGetObjectFactory(out IObjectFactory objFactory)
        {
            return TryGetServiceLocator(out objFactory);
        }
        
        public static ColibriDiBuilder Build(IColibriLogger diBootstrapLogger)
        {
            return new ColibriDiBuilder(diBootstrapLogger);
        }
        
        public static ColibriDiBuilder Build()
        {
            // Uses a new ConsoleLogger as the bootstrap logger.
            return Build(new ConsoleLogger());
        }
    }
}
