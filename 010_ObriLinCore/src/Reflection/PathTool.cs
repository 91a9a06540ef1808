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
        // Removes the last two separator-delimited segments. "C:\src\Core\Reflection\PathTool.cs"
        // becomes "C:\src\Core". Forward slashes are also treated as separators. With fewer than
        // two separators, LastIndexOfAny returns -1 and the range throws.
        var index = callerFilePath.LastIndexOfAny(new[] { '\\', '/' });
        callerFilePath = callerFilePath[..index];
        index = callerFilePath.LastIndexOfAny(new[] { '\\', '/' });
        callerFilePath = callerFilePath[..index];
        return callerFilePath;
      }
      return null;
    }
  }
}
