namespace Xilium.CefGlue { internal static class Placeholder {} }
