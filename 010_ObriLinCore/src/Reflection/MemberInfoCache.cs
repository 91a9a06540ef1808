using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObriLin.Core.Reflection
{
  /// <summary>
  /// 提供成员信息缓存工具类
  /// </summary>
  public static class MemberInfoCache
  {
    /// <summary>
    /// With Instance set, FlattenHierarchy changes nothing: it only pulls in static members, and
    /// inherited public instance members are returned anyway.
    /// </summary>
    private const BindingFlags BindingAttrPublic = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
    /// <summary>
    /// NonPublic adds private, protected and internal instance members. Private members declared on
    /// base classes are still not returned.
    /// </summary>
    private const BindingFlags BindingAttrNonPublic = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

    /// <summary>
    /// 成员信息数组字典锁对象
    /// </summary>
    private static readonly object PropertyDictionaryLockObj = new();

    /// <summary>
    /// 成员信息数组缓存字典
    /// </summary>
    /// <remarks>
    /// 缓存类型对应的成员数组
    /// Key - 类型
    /// Value - 成员数组
    /// </remarks>
    private static readonly Dictionary<Type, MemberInfo[]> PropertyInfoArrayDictionary = [];

    /// <summary>
    /// 公共属性访问器字典
    /// </summary>
    /// <remarks>
    /// 缓存公共属性的信息
    /// Key    - 属性引用的类型与其属性名称的组合
    /// Value  - 属性信息对象
    /// </remarks>
    private static readonly Dictionary<MemberKey, MemberInfo> PropertyInfoDictionary = [];

    /// <summary>
    /// 私有属性访问器字典
    /// </summary>
    /// <remarks>
    /// 缓存非公共（包括私有、保护和内部）属性的信息
    /// Key    - 属性引用的类型与其属性名称的组合
    /// Value  - 属性信息对象
    /// </remarks>
    private static readonly Dictionary<MemberKey, MemberInfo> PrivatePropertyInfoDictionary = [];

    /// <summary>
    ///     Get MemberInfo array by given type.
    /// </summary>
    public static MemberInfo[] GetPropertyInfos(Type type)
    {
      MemberInfo[]? propertyInfos;
      // One lock guards all three dictionaries, and reflection runs inside it, so each type is
      // computed and added only once, even under concurrent calls.
      lock (PropertyDictionaryLockObj)
      {
        if (!PropertyInfoArrayDictionary.TryGetValue(type, out propertyInfos))
        {
          // GetMembers on an interface returns only the members it declares itself, so the
          // interfaces it inherits are walked explicitly.
          if (type.GetTypeInfo().IsInterface)
          {
            // Breadth-first walk of the interface graph. typeAccessed stops a base interface
            // reached by two paths from being visited twice.
            List<Type> typeAccessed = [];
            Queue<Type> typeToBeAccessed = [];
            List<MemberInfo> list = [];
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
              // Get the members of typeNow that are not in the list yet and add them to the list.
              var toBeAdded = typeNow
                  .GetMembers(BindingAttrNonPublic)
                  .Where(x => !list.Contains(x));
              // Each visited interface is inserted at the front, so later-visited base interfaces
              // come first. For IB : IA, the result is [IA members, IB members].
              list.InsertRange(0, toBeAdded);
            }
            propertyInfos = list.ToArray();
          }
          else
          {
            // Classes and structs already include their inherited members, so no walk is needed.
            propertyInfos = type.GetMembers(BindingAttrNonPublic);
          }
          // The lookup and this Add happen under the same lock, so the key cannot already exist
          // here.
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
    public static MemberInfo GetMemberInfo(Type type, string propertyName, bool nonPublic = false)
    {
      BindingFlags bindingAttr;
      Dictionary<MemberKey, MemberInfo> propertyInfoDictionary;
      if (nonPublic)
      {
        bindingAttr = BindingAttrNonPublic;
        propertyInfoDictionary = PropertyInfoDictionary;
      }
      else
      {
        bindingAttr = BindingAttrPublic;
        propertyInfoDictionary = PrivatePropertyInfoDictionary;
      }
      return GetPropertyInfo(type, propertyName, bindingAttr, propertyInfoDictionary);
    }

    /// <summary>
    ///     Get PropertyInfo by given type and property name.
    /// </summary>
    /// <param name="type">A Type object.</param>
    /// <param name="propertyName">A string containing the name of the public property to get.</param>
    /// <param name="bindingAttr">A bitwise combination of the enumeration values that specify how the search is conducted.</param>
    /// <param name="propertyInfoDictionary">The members dictionary.</param>
    /// <returns>The PropertyInfo.</returns>
    public static MemberInfo GetPropertyInfo(
      Type type,
      string propertyName,
      BindingFlags bindingAttr,
      Dictionary<MemberKey, MemberInfo> propertyInfoDictionary)
    {
      MemberInfo propertyInfo;
      // MemberKey compares type and name ordinally, so names differing only in case are separate
      // entries.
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
              // The first interface in breadth-first order that declares the name wins, so a
              // derived interface takes precedence over its bases.
              propertyInfo = typeNow.GetMember(propertyName, bindingAttr).FirstOrDefault();
              if (propertyInfo != null)
              {
                return propertyInfo;
              }
            }
          }
          else
          {
            // For non-interface types only properties are looked up by name.
            propertyInfo = type.GetProperty(propertyName, bindingAttr);
          }
          // A null result is stored as well, so a missing name is not searched for again.
          propertyInfoDictionary.Add(key, propertyInfo);
        }
      }
      return propertyInfo!;
    }
  }

  /// <summary>
  /// 成员信息缓存的键值类
  /// </summary>
  public class MemberKey
  {
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="type">对象类型</param>
    /// <param name="memberName">成员名称</param>
    public MemberKey(Type type, string memberName)
    {
      // Immutable key; equality and hash depend only on these two values.
      this.type = type;
      this.memberName = memberName;
    }

    /// <summary>
    /// 对象类型
    /// </summary>
    private readonly Type type;

    /// <summary>
    /// 成员名称
    /// </summary>
    private readonly string memberName;

    public override bool Equals(object? obj)
    {
      // Ordinal, case-sensitive name comparison.
      return obj is MemberKey key &&
             type == key.type &&
             string.Equals(memberName, key.memberName);
    }

    public override int GetHashCode()
    {
      // XOR of both hashes. A null part contributes 0, so a key with a null type and a null name
      // hashes to 0.
      return (type != null ? type.GetHashCode() : 0) ^
          (memberName != null ? memberName.GetHashCode() : 0);
    }
  }
}
