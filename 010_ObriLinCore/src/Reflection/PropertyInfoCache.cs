/*
 * Caches reflection lookups of instance properties: the full property list of a type, and single
 * properties by type and name. Public-only lookups and lookups that include non-public properties
 * are kept in separate dictionaries. All three dictionaries share one lock, which ClearCaches and
 * CachesCount also take, so clearing and counting do not interleave with lookups. For interfaces,
 * both lookups walk every extended interface, because reflection on an interface alone leaves out
 * inherited members.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObriLin.Core.Serialization;

namespace ObriLin.Core.Reflection
{
  /// <summary>
  /// 提供属性信息缓存工具类
  /// </summary>
  public static class PropertyInfoCache
  {
    private const BindingFlags BindingAttrPublic = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
    private const BindingFlags BindingAttrNonPublic = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

    /// <summary>
    /// 属性信息数组字典锁对象
    /// </summary>
    private static readonly object PropertyDictionaryLockObj = new();

    /// <summary>
    /// 属性信息数组缓存字典
    /// </summary>
    /// <remarks>
    /// 缓存类型对应的属性数组
    /// Key - 类型
    /// Value - 属性数组
    /// </remarks>
    private static readonly Dictionary<Type, PropertyInfo[]> PropertyInfoArrayDictionary = [];

    /// <summary>
    /// 公共属性访问器字典
    /// </summary>
    /// <remarks>
    /// 缓存公共属性的信息
    /// Key    - 属性引用的类型与其属性名称的组合
    /// Value  - 属性信息对象
    /// </remarks>
    private static readonly Dictionary<MemberKey, PropertyInfo> PropertyInfoDictionary = [];

    /// <summary>
    /// 私有属性访问器字典
    /// </summary>
    /// <remarks>
    /// 缓存非公共（包括私有、保护和内部）属性的信息
    /// Key    - 属性引用的类型与其属性名称的组合
    /// Value  - 属性信息对象
    /// </remarks>
    private static readonly Dictionary<MemberKey, PropertyInfo> PrivatePropertyInfoDictionary = [];

    /// <summary>
    ///     Get PropertyInfo array by given type.
    /// </summary>
    public static PropertyInfo[] GetPropertyInfos(Type type)
    {
      PropertyInfo[]? propertyInfos;
      lock (PropertyDictionaryLockObj)
      {
        if (!PropertyInfoArrayDictionary.TryGetValue(type, out propertyInfos))
        {
          // Type.GetProperties on an interface omits the properties of the interfaces it extends,
          // hence the graph walk.
          if (type.GetTypeInfo().IsInterface)
          {
            List<Type> typeAccessed = [];
            Queue<Type> typeToBeAccessed = [];
            List<PropertyInfo> list = [];
            typeAccessed.Add(type);
            typeToBeAccessed.Enqueue(type);
            while (typeToBeAccessed.Count > 0)
            {
              var typeNow = typeToBeAccessed.Dequeue();
              foreach (var iface in typeNow.GetTypeInfo().GetInterfaces())
              {
                // typeAccessed stops an interface reached along two paths from being queued twice,
                // as when IA and IB both extend IC.
                if (!typeAccessed.Contains(iface))
                {
                  typeAccessed.Add(iface);
                  typeToBeAccessed.Enqueue(iface);
                }
              }
              // The interface hasn't ever been accessed yet. Get the properties and add the typeNow to the list.
              var toBeAdded = typeNow
                  .GetProperties(BindingAttrNonPublic)
                  .Where(x => !list.Contains(x));
              // Prepending puts later-visited interfaces first, and properties already in the list
              // are skipped.
              list.InsertRange(0, toBeAdded);
            }
            propertyInfos = [.. list];
          }
          else
          {
            propertyInfos = type.GetProperties(BindingAttrNonPublic);
          }
          PropertyInfoArrayDictionary.Add(type, propertyInfos);
        }
      }
      return propertyInfos;
    }

    /// <summary>
    ///     Get PropertyInfo by given type and property name.
    /// </summary>
    /// <param name="type">A Type object.</param>
    /// <param name="propertyName">A string containing the name of the public property to get.</param>
    /// <param name="nonPublic">Indicate whether get non-public property or not.</param>
    /// <returns>The PropertyInfo.</returns>
    public static PropertyInfo GetPropertyInfo(Type type, string propertyName, bool nonPublic = false)
    {
      BindingFlags bindingAttr;
      Dictionary<MemberKey, PropertyInfo> propertyInfoDictionary;
      // The two flag sets use different dictionaries, so a name found only as non-public is never
      // served from, or written to, the public-only cache.
      if (nonPublic)
      {
        bindingAttr = BindingAttrNonPublic;
        propertyInfoDictionary = PrivatePropertyInfoDictionary;
      }
      else
      {
        bindingAttr = BindingAttrPublic;
        propertyInfoDictionary = PropertyInfoDictionary;
      }
      return GetPropertyInfo(type, propertyName, bindingAttr, propertyInfoDictionary);
    }

    /// <summary>
    /// The dictionary passed in is read and written under this class's lock, but ClearCaches and
    /// CachesCount only cover the class's own dictionaries.
    /// </summary>
    public static PropertyInfo GetPropertyInfo(Type type, string propertyName, BindingFlags bindingAttr, Dictionary<MemberKey, PropertyInfo> propertyInfoDictionary)
    {
      PropertyInfo? propertyInfo;
      // MemberKey compares the exact type and the name with ordinal equality, so "Name" and "name"
      // are cached separately, and a derived type gets its own entry.
      var key = new MemberKey(type, propertyName);
      lock (PropertyDictionaryLockObj)
      {
        if (!propertyInfoDictionary.TryGetValue(key, out propertyInfo))
        {
          if (type.GetTypeInfo().IsInterface)
          {
            List<Type> types = [];
            Queue<Type> typeToBeAccessed = [];
            types.Add(type);
            typeToBeAccessed.Enqueue(type);
            while (typeToBeAccessed.Count > 0)
            {
              var typeNow = typeToBeAccessed.Dequeue();
              foreach (var iface in typeNow.GetTypeInfo().GetInterfaces())
              {
                if (!types.Contains(iface))
                {
                  types.Add(iface);
                  typeToBeAccessed.Enqueue(iface);
                }
              }
              // Breadth-first order checks the interface itself before the interfaces it extends,
              // and the first interface that declares the name wins.
              propertyInfo = typeNow.GetProperty(name: propertyName, bindingAttr: bindingAttr);
              if (propertyInfo != null)
              {
                return propertyInfo;
              }
            }
          }
          else
          {
            // GetProperty throws AmbiguousMatchException when more than one property with this
            // name matches the flags.
            propertyInfo = type.GetProperty(name: propertyName, bindingAttr: bindingAttr);
          }
          // A null result is stored too, so a missing name is not searched again on later calls.
          propertyInfoDictionary.Add(key, propertyInfo);
        }
      }
      return propertyInfo!;
    }

    /// <summary>
    /// 清除缓存的属性信息
    /// </summary>
    public static void ClearCaches()
    {
      // Dictionaries passed to the four-argument GetPropertyInfo are left untouched.
      lock (PropertyDictionaryLockObj)
      {
        PropertyInfoDictionary.Clear();
        PrivatePropertyInfoDictionary.Clear();
        PropertyInfoArrayDictionary.Clear();
      }
    }

    /// <summary>
    /// 统计已缓存的属性信息数量
    /// </summary>
    /// <returns>
    /// 返回三个字典中各自已缓存的条目数量
    /// </returns>
    public static Tuple<int, int, int> CachesCount()
    {
      lock (PropertyDictionaryLockObj)
      {
        // Item1 counts public-only single lookups, Item2 counts the lookups that include
        // non-public properties, and Item3 counts the per-type property lists.
        return new Tuple<int, int, int>(PropertyInfoDictionary.Count, PrivatePropertyInfoDictionary.Count, PropertyInfoArrayDictionary.Count);
      }
    }
  }
}
