using System;
using System.Reflection;
using System.Text;

namespace ObriLin.Core.Reflection
{
  /// <summary>
  /// 提供类型写入工具类
  /// </summary>
  public static class TypeWriter
  {
    /// <summary>
    /// 获取类型名称
    /// </summary>
    /// <param name="type">类型信息</param>
    /// <returns>类型名称</returns>
    private static string? TypeName(Type type)
    {
      // For nested types, Type.Name omits the outer type, so the declaring chain is walked
      // recursively.
      if (type.DeclaringType == null)
      {
        return type.Name;
      }

      // Joined with '+', the runtime's nested-type separator. Outer.Inner gives "Outer+Inner".
      return TypeName(type.DeclaringType) + "+" + type.Name;
    }

    /// <summary>
    /// 追加 Json 的类型名称
    /// </summary>
    /// <param name="sb">字符串构建器</param>
    /// <param name="type">类型信息</param>
    public static void AppendTypeNameForJson(StringBuilder sb, Type type)
    {
      // Produces "Namespace.Outer+Inner, AssemblyName". Generic type arguments are not written;
      // only the arity suffix from Name appears, as in "List`1".
      sb.Append(type.Namespace);
      sb.Append('.');
      sb.Append(TypeName(type));
      sb.Append(',');
      sb.Append(' ');
      // The simple assembly name only: no version, culture or public key.
      sb.Append(type.Assembly.GetName().Name);
    }

    /// <summary>
    /// 获取 Json 的类型名称
    /// </summary>
    /// <param name="type">类型信息</param>
    /// <returns>Json 的类型名称</returns>
    public static string GetTypeNameForJson(Type type)
    {
      var builder = new StringBuilder();
      AppendTypeNameForJson(builder, type);
      return builder.ToString();
    }
  }
}
