namespace ObriLin.Core.BelvanoExtensionMethods
{
  /// <summary>
  /// 提供 Ramphastos 视图模型扩展类
  /// </summary>
  public static class BelvanoViewModelExtensions
  {
    /// <summary>
    /// 将当前视图模型转换为目标视图模型类型
    /// </summary>
    /// <typeparam name="T">目标视图模型类型，必须继承自 <see cref="RamphastosViewModel"/></typeparam>
    /// <param name="viewModel">当前视图模型实例</param>
    /// <returns>
    /// 转换后的目标视图模型实例，如果类型不匹配则返回 <c>null</c>
    /// </returns>
    /// <remarks>
    /// 该方法用于安全地进行视图模型类型转换，当类型不匹配时返回 null 而不是抛出异常
    /// </remarks>
    public static T? InterpretAs<T>(this RamphastosViewModel viewModel)
        where T : RamphastosViewModel
    {
      // The "as" cast returns null both for a mismatched type and for a null viewModel, and never
      // throws.
      return viewModel as T;
    }
  }
}
