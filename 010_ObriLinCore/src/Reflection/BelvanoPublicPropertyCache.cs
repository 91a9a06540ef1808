/*
 * Caches, per type, the public instance properties of that type and, per type and attribute type,
 * the names of those properties that carry a given attribute or its alias.
 * GetPropertyWithAttribute builds its name lists from GetPublicProperties, so each lookup reflects
 * over a type at most once. Each cache has its own lock. The attribute lookup takes its lock first
 * and then the property lock inside GetPublicProperties, and no method takes them in the reverse
 * order.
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
  /// 提供公共属性缓存工具类
  /// </summary>
  public static class RamphastosPublicPropertyCache
  {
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
    private static readonly Dictionary<Type, PropertyInfo[]> PropertyInfoDictionary = [];

    /// <summary>
    /// The outer key is the runtime type of the object passed in, the inner key is the attribute
    /// type, and the value is the list of matching property names.
    /// </summary>
    private static readonly object PropertiesWithAttributeInfoAccessLock = new();
    private static readonly Dictionary<Type, Dictionary<Type, IList<string>>> PropertiesWithAttributeInfo = [];

    /// <summary>
    ///     Get PropertyInfo array by given type.
    /// </summary>
    public static PropertyInfo[] GetPublicProperties(Type type)
    {
      PropertyInfo[]? propertyInfos;
      lock (PropertyDictionaryLockObj)
      {
        if (!PropertyInfoDictionary.TryGetValue(type, out propertyInfos))
        {
          // GetProperties on an interface does not return members of the interfaces it extends, so
          // those are gathered by walking the interface graph breadth first.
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
                if (!typeAccessed.Contains(iface))
                {
                  typeAccessed.Add(iface);
                  typeToBeAccessed.Enqueue(iface);
                }
              }
              // The interface hasn't ever been accessed yet. Get the public properties and add the typeNow to the list.
              var toBeAdded = typeNow
                  .GetProperties(BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Instance)
                  .Where(x => !list.Contains(x));
              // Each interface's properties go in front of those already collected. For IA
              // extending IB, IA's are added first and IB's are then inserted before them, giving
              // IB's then IA's.
              list.InsertRange(0, toBeAdded);
            }
            propertyInfos = list.ToArray();
          }
          else
          {
            propertyInfos = type.GetProperties(BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Instance);
          }
          PropertyInfoDictionary.Add(type, propertyInfos);
        }
      }
      return propertyInfos;
    }

    /// <summary>
    ///     Get PropertyInfo Name
    /// </summary>
    public static IList<string> GetPropertyWithAttribute<T>(object viewModel)
        where T : System.Attribute, IRamphastosAttribute
    {
      lock (PropertiesWithAttributeInfoAccessLock)
      {
        IList<string>? properties;
        Type type = viewModel.GetType();
        if (!PropertiesWithAttributeInfo.TryGetValue(type, out Dictionary<Type, IList<string>>? infos))
        {
          infos = [];
          PropertiesWithAttributeInfo.Add(type, infos);
        }
        var attType = typeof(T);
        if (!infos.TryGetValue(attType, out properties))
        {
          var properies = GetPublicProperties(type);
          foreach (var propertyInfo in properies)
          {
            if (AttributeAlias.HasAttributeOrAlias<T>(propertyInfo))
            {
              // The list is only created on the first match, so when no property carries the
              // attribute, the value cached and returned is null.
              properties ??= [];
              properties.Add(propertyInfo.Name);
            }
          }
          infos.Add(attType, properties);
        }
        return properties!;
      }
    }
  }
}
