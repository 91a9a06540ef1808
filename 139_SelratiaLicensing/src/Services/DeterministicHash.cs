/*
 * Provides string hashing and diagnostics for licensing. GetDeterministicHashCode forwards to
 * GetHashCodeNet48_32Bit_unsafe in another part of this partial class, and GetHardwareKey returns
 * the Hash20 string of the MachineProfile instance. GetPlatformInfo builds a text report for
 * comparing hash results across runtimes: it hashes one fixed sample string both with the
 * runtime's own GetHashCode and with the deterministic hash. It lists process bitness, WOW64
 * emulation, endianness and target framework next to those results.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using System.Text;

namespace Selratia.Licensing.Services
{
  /// <summary>
  ///   Port of the hash function of the Microsoft .NET 4.8 framework to the .NET Core platform.
  ///   The .NET Core framework does not guarantee deterministic hashes of strings across framework versions.
  ///   If you need a hash function were there are guarantees that the hash does not changes with framework updates,
  ///   use this implementation instead.
  /// </summary>
  /// <remarks>
  ///   It's possible that the hash changes depending on the Framework version (Core vs Classic) and the Windows OS.
  ///   In such case use the outout of GetPlatformInfo in your error report.
  /// </remarks>
  public static partial class DeterministicHash
  {
    /// <summary>
    ///   Computes a hash code of a string that stays the same across restarts and framework versions.
    /// </summary>
    /// <remarks>
    ///   .NET Core framework does not guarantee deterministic hashes of strings across restarts.
    ///   Use this implementation instead.
    /// </remarks>
    /// <returns>
    ///   Deterministic Hash of a string across the selected framework versions
    ///   Required to convert the output of MachineProfile.Instance().Hash20
    ///   to an int. Other implementations break when the property returns versions
    ///   as a string like "2.0-4A1A6DDC-1D358CB0-7A3E6B3-4AAF9F12-4AEDC1B3-40CFF01D-86E29C87-5CD4645D-4AEDC1B3-85BF8118-6DF2BBFB-36744463-D4EC08D".
    ///   </returns>
    public static int GetDeterministicHashCode(this string str)
    {
      // As an extension method it is called as str.GetDeterministicHashCode(). string.GetHashCode
      // can differ between process runs on .NET Core, whereas this result is meant to be stored
      // and compared later.
      return GetHashCodeNet48_32Bit_unsafe(str);
    }
    
    /// <summary>
    ///   Getting a free machine profile is impossible with this. You would need
    ///   the source code to be open, prevent the end user from changing these parameters and find a
    ///   way to distribute this as a compiled object so that the end user can not change the public hardware key.
    /// </summary>
    public static string GetHardwareKey()
    {
      return MachineProfile.Instance().Hash20;
    }

    /// <summary>
    /// Returns a string with infos about the framework and the deterministic hash method used
    /// </summary>
    public static string GetPlatformInfo()
    {
      // The built-in value is shown only for comparison. Under randomized string hashing it may
      // change on every start, while the deterministic value below should not.
      var builtInHash = "2.0-4A1A6DDC-1D358CB0-7A3E6B3-4AAF9F12-4AEDC1B3-40CFF01D-86E29C87-5CD4645D-4AEDC1B3-85BF8118-6DF2BBFB-36744463-D4EC08D".GetHashCode();
      var hash = "2.0-4A1A6DDC-1D358CB0-7A3E6B3-4AAF9F12-4AEDC1B3-40CFF01D-86E29C87-5CD4645D-4AEDC1B3-85BF8118-6DF2BBFB-36744463-D4EC08D".GetDeterministicHashCode();
      var sb = new StringBuilder();
      sb.AppendLine($"CLR Version:                       {Environment.Version}");
      sb.AppendLine($"Framework Version:                 {FrameworkVersion(Assembly.GetAssembly(typeof(DeterministicHash)))}");
      sb.AppendLine($"32/64 Bit:                         {ProcessBits()}");
      sb.AppendLine($"Runs on Windows Emulator (WOW):    {IsWin64Emulator()}");
      sb.AppendLine($"Is Little Endian:                  {BitConverter.IsLittleEndian}");
      sb.AppendLine("");
      sb.AppendLine($"Built in 'GetHashCode()':         {builtInHash}");
      // A fixed value printed as written, so the report shows it beside the hash computed at run
      // time.
      sb.AppendLine($"Net Framework 4.8 32Bit HashCode: {-716890850}");
      sb.AppendLine($"Deterministic Hash:               {hash}");
      return sb.ToString();
    }

    private static string ProcessBits()
    {
      // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one; any other size prints "???".
      switch (IntPtr.Size)
      {
        case (4): return "32Bit";
        case (8): return "64Bit";
        default: return "???";
      }
    }

    private static bool IsWin64Emulator()
    {
      // IsWow64Process is called only on OS version 5.1 or later. Older versions report false
      // without the native call.
      if ((Environment.OSVersion.Version.Major > 5)
       || ((Environment.OSVersion.Version.Major == 5) && (Environment.OSVersion.Version.Minor >= 1)))
      {
        // True only when the native call succeeds and reports that the process runs under WOW64; a
        // failed call gives false.
        return (NativeMethods.IsWow64Process(System.Diagnostics.Process.GetCurrentProcess().Handle, out var retVal) && retVal);
      }

      return false;
    }

    private static string FrameworkVersion(Assembly assembly)
    {
      // get the custom attributes for the assembly
      var data = assembly.CustomAttributes.FirstOrDefault(
        a => a.AttributeType == typeof(TargetFrameworkAttribute)
      );

      // An assembly without TargetFrameworkAttribute yields "?". Otherwise the attribute's first
      // constructor argument, the framework name string, is returned.
      if (data == null)
      {
        return "?";
      }
      
      // if target framework attribute was found
      return data.ConstructorArguments.FirstOrDefault().Value.ToString(); // return it's value
    }
  }
}
