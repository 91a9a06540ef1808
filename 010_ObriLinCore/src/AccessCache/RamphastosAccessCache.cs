/*
 * Caches, per runtime type and property name, reader and writer wrappers and property types in
 * three static dictionaries guarded by one lock. On a miss, GetValue and SetValue build a delegate
 * wrapper from reflection, or fall back to runtime-binder wrappers for DynamicObject instances.
 * For reads only, names of the form prop[key] are resolved through an IDictionary property.
 * Entries are never removed, so every call after the first for a type and name reuses the stored
 * wrapper.
 */
using ObriLin.Core.Reflection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;

namespace ObriLin.Core.AccessCache
{
    public static class RamphastosAccessCache
    {
        private static readonly Dictionary<Type, Dictionary<string, ISetter>> SetterDictionary = new Dictionary<Type, Dictionary<string, ISetter>>();
        private static readonly Dictionary<Type, Dictionary<string, IGetter>> GetterDictionary = new Dictionary<Type, Dictionary<string, IGetter>>();
        private static readonly Dictionary<Type, Dictionary<string, Type>> PropertyTypeDictionary = new Dictionary<Type, Dictionary<string, Type>>();
        /// <summary>
        /// Shared by all three dictionaries; every lookup and insert happens under this lock.
        /// </summary>
        private static object lockObj = new object();

        /// <summary>
        /// Gets a named property value from the given object instance
        /// </summary>
        public static object GetValue(object obj, string propertyName)
        {
            // Public reads pass nonPublic false, so any cached getter flagged NonPublic is refused
            // below.
            return GetValue(obj, propertyName, false);
        }
        /// <summary>
        /// Gets a named property value from the given object instance
        /// </summary>
        internal static object GetValue(object obj, string propertyName, bool nonPublic)
        {
            // obj must not be null, since GetType() on a null reference throws
            // NullReferenceException.
            Type type = obj.GetType();

            lock (lockObj)
            {
                if (!GetterDictionary.TryGetValue(type, out var props))
                {
                    props = new Dictionary<string, IGetter>();
                    GetterDictionary.Add(type, props);
                }

                if (!props.TryGetValue(propertyName, out IGetter getter))
                {
                    PropertyInfo propertyInfo = PropertyInfoCache.GetPropertyInfo(type, propertyName, nonPublic);

                    if (propertyInfo != null)
                    {
                        // Closes DelegateGetter over the runtime type and the property type; its
                        // NonPublic flag is true only when non-public access was asked for and no
                        // public get accessor exists.
                        getter = Activator.CreateInstance(typeof(DelegateGetter<,>).MakeGenericType(type, propertyInfo.PropertyType), propertyInfo, nonPublic && propertyInfo.GetGetMethod() == null) as IGetter;
                    }
                    else
                    {
                        if (obj is DynamicObject)
                        {
                            // Nothing is checked here, so a member the object does not provide
                            // fails only when the getter runs.
                            getter = new DynamicObjectGetter(propertyName);
                        }
                        else
                        {
                            //we are using indexer properties here. lets test the possibility that the property name is something like myProp[key]
                            if (propertyName.Contains('[') && propertyName.Last() == ']')
                            {
                                // For "Items[abc]", the split gives "Items" and "abc]", and the
                                // substring drops the trailing bracket to give key "abc".
                                var split = propertyName.Split('[');
                                var prop = split[0];
                                var key = split[1].Substring(0, split[1].Length - 1);
                                // This nested public read re-enters lockObj on the same thread;
                                // Monitor locks are reentrant, so it does not block.
                                var dictionary = GetValue(obj, prop) as IDictionary;
                                if (dictionary == null)
                                {
                                    throw new InvalidOperationException(string.Format("Found '{0}[{1}]' on object '{2}' as property name, therefore a property '{0}' of type IDictionary was expected but not found!", prop, key, type));
                                }
                                else
                                {
                                    // Returns without adding a cache entry, so indexer names are
                                    // parsed again on every call.
                                    return dictionary[key];
                                }
                            }
                            else
                            {
                                // Throwing here skips props.Add, so a later call for the same name
                                // repeats the whole lookup.
                                throw new NotImplementedException(
                                    $"The given property '{propertyName}' on object '{type}' could not be found (or is private). " +
                                    "Only normal public properties and DynamicObject instances are currently supported");
                            }
                        }
                    }

                    props.Add(propertyName, getter);
                }

                // The cache key ignores nonPublic, so a getter first built by a non-public call
                // for a property without a public get accessor is found here by later public calls
                // and refused.
                if (!nonPublic)
                {
                    if (getter.NonPublic)
                    {
                        throw new InvalidOperationException("Reading private properties is not supported!");
                    }
                }

                if (getter == null)
                {
                    throw new Exception("Fatal Error: getter instance was null!");
                }

                // The getter runs while the lock is held, so property code executes serialised
                // with all other cache access.
                return getter.GetProperty(obj);
            }
        }

        public static T GetValue<T>(object obj, string propertyName) where T : class
        {
            // Yields null both when the value is null and when it is not a T.
            return GetValue(obj, propertyName) as T;
        }

        public static void SetValue(object obj, string propertyName, object value)
        {
            Type type = obj.GetType();
            ISetter setter;
            lock (lockObj)
            {
                if (!SetterDictionary.TryGetValue(type, out var props))
                {
                    props = new Dictionary<string, ISetter>();
                    SetterDictionary.Add(type, props);
                }

                if (!props.TryGetValue(propertyName, out setter))
                {
                    // Unlike reads, only public properties are looked up, and names of the form
                    // prop[key] are not parsed.
                    PropertyInfo propertyInfo = type.GetProperty(propertyName);

                    if (propertyInfo != null)
                    {
                        // The wrapper may hold no delegate (ignored property, or Ignore or
                        // LogWarning strategy); it is still cached, so the strategy runs once per
                        // type and name.
                        setter = Activator.CreateInstance(typeof(DelegateSetter<,>).MakeGenericType(type, propertyInfo.PropertyType), propertyInfo) as ISetter;
                    }
                    else
                    {
                        if (obj is DynamicObject)
                        {
                            setter = new DynamicObjectSetter(propertyName);
                        }
                        else
                        {
                            throw new NotImplementedException("Only normal properties and DynamicObject instances are currently supported");
                        }
                    }

                    props.Add(propertyName, setter);
                }
            }

            // The setter runs outside the lock, so handlers raised by it cannot deadlock readers.
            setter.SetProperty(obj, value);
        }

        /// <summary>
        /// Returns the declared type of a public property, or typeof(object) when none is found,
        /// for example a dynamic member; both outcomes are cached per type and name.
        /// </summary>
        public static Type GetPropertyType(object obj, string propertyName)
        {
            Type type = obj.GetType();

            lock (lockObj)
            {
                if (!PropertyTypeDictionary.TryGetValue(type, out var props))
                {
                    props = new Dictionary<string, Type>();
                    PropertyTypeDictionary.Add(type, props);
                }

                if (!props.TryGetValue(propertyName, out Type resultType))
                {
                    var propertyInfo = type.GetProperty(propertyName);

                    if (propertyInfo != null)
                    {
                        resultType = propertyInfo.PropertyType;
                    }
                    else
                    {
                        resultType = typeof(object);
                    }
                    props.Add(propertyName, resultType);
                }
                return resultType;
            }
        }
    }
}
