using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObriLin.Core.Serialization;

namespace ObriLin.Core.Reflection
{
  /// <summary>
  /// 提供方法信息缓存工具类
  /// </summary>
  public static class MethodInfoCache
  {
    /// <summary>
    /// With Instance set, FlattenHierarchy affects only static members, so it has no effect on
    /// these lookups.
    /// </summary>
    private const BindingFlags BindingAttrPublic = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
    private const BindingFlags BindingAttrNonPublic = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

    /// <summary>
    /// 方法信息数组字典锁对象
    /// </summary>
    private static readonly object MethodDictionaryLockObj = new();

    /// <summary>
    /// 方法信息数组缓存字典
    /// </summary>
    /// <remarks>
    /// 缓存类型对应的方法数组
    /// Key - 类型
    /// Value - 方法数组
    /// </remarks>
    private static readonly Dictionary<Type, MethodInfo[]> MethodInfoArrayDictionary = [];

    /// <summary>
    /// 公共方法访问器字典
    /// </summary>
    /// <remarks>
    /// 缓存公共方法的信息
    /// Key    - 方法引用的类型与其方法名称的组合
    /// Value  - 方法信息对象
    /// </remarks>
    private static readonly Dictionary<MemberKey, MethodInfo> MethodInfoDictionary = [];

    /// <summary>
    /// 私有方法访问器字典
    /// </summary>
    /// <remarks>
    /// 缓存非公共（包括私有、保护和内部）方法的信息
    /// Key    - 方法引用的类型与其方法名称的组合
    /// Value  - 方法信息对象
    /// </remarks>
    private static readonly Dictionary<MemberKey, MethodInfo> PrivateMethodInfoDictionary = [];

    /// <summary>
    /// Command API v2 特殊方法集合缓存字典
    /// </summary>
    /// <remarks>
    /// 缓存类型包含的 Command API v2 特殊方法集合
    /// Key - 类型
    /// Value - 方法集合
    /// </remarks>
    private static readonly Dictionary<Type, MethodInfo[]> CommandApiV2Methods = [];

    /// <summary>
    ///     Get MethodInfo array by given type.
    /// </summary>
    public static MethodInfo[] GetMethodInfos(Type type)
    {
      MethodInfo[]? methodInfos;
      // One lock covers every method dictionary, including the command-method cache.
      lock (MethodDictionaryLockObj)
      {
        if (!MethodInfoArrayDictionary.TryGetValue(type, out methodInfos))
        {
          // GetMethods on an interface omits inherited interface methods, so the base interfaces
          // are walked breadth-first.
          if (type.GetTypeInfo().IsInterface)
          {
            // typeAccessed prevents revisiting an interface reachable through several bases.
            List<Type> typeAccessed = [];
            Queue<Type> typeToBeAccessed = [];
            List<MethodInfo> list = [];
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
              // Get the methods of typeNow that are not in the list yet and add them to the list.
              var toBeAdded = typeNow
                  .GetMethods(BindingAttrNonPublic)
                  .Where(x => !list.Contains(x));
              // Inserting at the front places base-interface methods before derived ones. For IB :
              // IA, the result is [IA methods, IB methods].
              list.InsertRange(0, toBeAdded);
            }
            methodInfos = list.ToArray();
          }
          else
          {
            methodInfos = type.GetMethods(BindingAttrNonPublic);
          }
          // Added under the same lock as the lookup, so there is no duplicate-key race.
          MethodInfoArrayDictionary.Add(type, methodInfos);
        }
      }
      return methodInfos;
    }

    /// <summary>
    ///     Get MethodInfo by given type and method name.
    /// </summary>
    /// <param name="type">A Type object.</param>
    /// <param name="methodName">A string containing the name of the public method to get.</param>
    /// <param name="nonPublic">Indicate whether get non-public method or not.</param>
    /// <returns>The MethodInfo.</returns>
    public static MethodInfo GetMethodInfo(Type type, string methodName, bool nonPublic = false)
    {
      BindingFlags bindingAttr;
      Dictionary<MemberKey, MethodInfo> methodInfoDictionary;
      if (nonPublic)
      {
        bindingAttr = BindingAttrNonPublic;
        methodInfoDictionary = MethodInfoDictionary;
      }
      else
      {
        bindingAttr = BindingAttrPublic;
        methodInfoDictionary = PrivateMethodInfoDictionary;
      }
      return GetMethodInfo(type, methodName, bindingAttr, methodInfoDictionary);
    }


    /// <summary>
    /// Matches by exact parameter list, including non-public methods. A null or empty
    /// parameterTypes matches only parameterless overloads.
    /// </summary>
    public static MethodInfo GetMethodInfo(Type type, string methodName, params Type[] parameterTypes)
    {
      MethodInfo? methodInfo;
      // The cache key holds the type, the name and the parameter types.
      var key = new MemberKey(type, methodName + "(" + string.Join<Type>(",", parameterTypes ?? Type.EmptyTypes) + ")");
      lock (MethodDictionaryLockObj)
      {
        if (!MethodInfoDictionary.TryGetValue(key, out methodInfo))
        {
          methodInfo = type
            .GetMethods(BindingAttrNonPublic)
            .Where(m =>
            {
              if (m.Name != methodName)
              {
                return false;
              }
              var args = m.GetParameters();
              if ((parameterTypes == null || parameterTypes.Length == 0))
              {
                return args.Length == 0;
              }
              if (args.Length != parameterTypes.Length)
              {
                return false;
              }
              for (var i = 0; i < parameterTypes.Length; i++)
              {
                // Parameter types must be identical; assignable or derived types do not match.
                if (args[i].ParameterType != parameterTypes[i])
                {
                  return false;
                }
              }
              return true;
            })
            .FirstOrDefault();
          MethodInfoDictionary.Add(key, methodInfo);
        }
      }
      return methodInfo;
    }

    /// <summary>
    ///     Get MethodInfo by given type and method name.
    /// </summary>
    /// <param name="type">A Type object.</param>
    /// <param name="methodName">A string containing the name of the public method to get.</param>
    /// <param name="bindingAttr">A bitwise combination of the enumeration values that specify how the search is conducted.</param>
    /// <param name="methodInfoDictionary">The methods dictionary.</param>
    /// <returns>The MethodInfo.</returns>
    public static MethodInfo GetMethodInfo(
      Type type,
      string methodName,
      BindingFlags bindingAttr,
      Dictionary<MemberKey, MethodInfo> methodInfoDictionary)
    {
      MethodInfo methodInfo;
      var key = new MemberKey(type, methodName);
      lock (MethodDictionaryLockObj)
      {
        if (!methodInfoDictionary.TryGetValue(key, out methodInfo))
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
              // GetMethod throws AmbiguousMatchException when the name has several overloads
              // visible under bindingAttr.
              methodInfo = typeNow.GetMethod(methodName, bindingAttr);
              if (methodInfo != null)
              {
                return methodInfo;
              }
            }
          }
          else
          {
            // Same rule as above: overloaded names throw AmbiguousMatchException.
            methodInfo = type.GetMethod(methodName, bindingAttr);
          }
          // Null results are cached, so an absent method is not looked up again.
          methodInfoDictionary.Add(key, methodInfo);
        }
      }
      return methodInfo!;
    }

    /// <summary>
    /// 获取 Command API v2 特殊方法集合
    /// </summary>
    /// <param name="type">类型</param>
    /// <returns>
    /// Command API v2 特殊方法集合
    /// </returns>
    public static MethodInfo[] GetCommandApiV2Methods(Type type)
    {
      MethodInfo[]? methods;
      lock (MethodDictionaryLockObj)
      {
        if (!CommandApiV2Methods.TryGetValue(type, out methods))
        {
          IList<MethodInfo> methodInfoList = [];
          // GetMethodInfos takes the same lock again; Monitor locks are reentrant, so this nested
          // call does not deadlock.
          foreach (var methodInfo in GetMethodInfos(type))
          {
            // Only methods carrying RamphastosCommandAttribute, as judged by AttributeAlias, are
            // kept.
            if (AttributeAlias.HasAttribute<Commands.RamphastosCommandAttribute>(methodInfo))
            {
              methodInfoList.Add(methodInfo);
            }
          }
          // An empty array is cached for types with no command methods.
          methods = [.. methodInfoList];
          CommandApiV2Methods.Add(type, methods);
        }
      }
      return methods;
    }
  }
}
