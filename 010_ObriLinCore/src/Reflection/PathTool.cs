using System.Runtime.CompilerServices;

namespace ObriLin.Core.Reflection
{
  /// <summary>
  /// 提供路径工具类
  /// </summary>
  public static class PathTool
  {
    /// <summary>
    /// 获取源码相对路径
    /// </summary>
    /// <param name="callerFilePath">源调用方法的路径（请使用默认值，不要传值）</param>
    /// <returns>相对路径</returns>
    public static string? GetSrcPath([CallerFilePath] string? callerFilePath = null)
    {
      // Filled by the compiler with the caller's source path at compile time, so callers should
      // not pass it.
      if (callerFilePath != null)
      {
        // Removes the last two backslash-separated segments. "C:\src\Core\Reflection\PathTool.cs"
        // becomes "C:\src\Core". Forward slashes are not treated as separators. With fewer than
        // two backslashes, LastIndexOf returns -1 and the range throws.
        var index = callerFilePath.LastIndexOf('\\');
        callerFilePath = callerFilePath[..index];
        index = callerFilePath.LastIndexOf('\\');
        callerFilePath = callerFilePath[..index];
        return callerFilePath;
      }
      return null;
    }
  }
}
