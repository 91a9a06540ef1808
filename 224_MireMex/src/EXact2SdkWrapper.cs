/*
 * Wraps a native measurement library, eXact2.dll, through P/Invoke and exposes some entry points
 * directly and others through managed helpers. Each helper copies its string arguments into
 * unmanaged ANSI buffers and passes them as pointers. Returned pointers are read back as ANSI
 * text, and most helpers turn a null result into an empty string. Semicolon-delimited native lists
 * are split into string collections. Every member is static, so any connection or measurement
 * state lives inside the native library; TryConnect reuses an open connection or opens a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace MireMex
{
    public static class EXact2SdkWrapper
    {
        /// <summary>
        /// Every import below binds to this library name, which is resolved through the platform's
        /// normal library search on the first call.
        /// </summary>
        private const string DllPath = "eXact2.dll";

        /// <summary>
        /// I1 marshalling reads the native boolean as a single byte instead of the default
        /// four-byte Windows BOOL.
        /// </summary>
        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool IsConnected();

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool Connect();

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool Measure();

        /// <summary>
        /// Only this import states CharSet and StdCall explicitly, and it has no string parameters
        /// for CharSet to affect; the other imports use the DllImport defaults.
        /// </summary>
        [DllImport(DllPath, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsDataReady();

        [DllImport(DllPath)]
        private static extern IntPtr GetSerialNum();

        [DllImport(DllPath)]
        private static extern IntPtr GetSpectralSetName(int dataSet);

        [DllImport(DllPath)]
        private static extern IntPtr Execute(IntPtr cmdString);

        [DllImport(DllPath)]
        public static extern float GetSpectralData(int spectralset, int wl);

        [DllImport(DllPath)]
        public static extern int GetWavelengthCount();

        [DllImport(DllPath)]
        public static extern int GetSpectralSetCount();

        [DllImport(DllPath)]
        public static extern int GetWavelengthValue(int index);

        [DllImport(DllPath)]
        private static extern IntPtr GetLastErrorString();

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool SetOption(IntPtr setting, IntPtr option);

        [DllImport(DllPath)]
        private static extern IntPtr GetOption(IntPtr setting);

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ScanConfig(int patchCount, float patchWidth);

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ScanStart();

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ScanAbort();

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool ScanIsSupported();

        [DllImport(DllPath)]
        public static extern int ScanGetStatus();

        [DllImport(DllPath)]
        public static extern int ScanGetCount();

        /// <summary>
        /// Public and returns a raw pointer, so callers must convert the text themselves, unlike
        /// the private string getters that are wrapped below.
        /// </summary>
        [DllImport(DllPath)]
        public static extern IntPtr ScanGetData(int patchIndex, int dataSet);

        /// <summary>
        /// Like ScanGetData, this is exposed as a raw pointer rather than a converted string.
        /// </summary>
        [DllImport(DllPath)]
        public static extern IntPtr GetCalMode();

        [DllImport(DllPath)]
        private static extern IntPtr GetCalSteps();

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool CalibrateStep(IntPtr calstep);

        [DllImport(DllPath)]
        private static extern IntPtr GetCalibrationStandard();

        [DllImport(DllPath)]
        private static extern int GetCalStatus();

        [DllImport(DllPath)]
        private static extern IntPtr GetAvailableSettings();

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool Disconnect();

        [DllImport(DllPath)]
        public static extern int GetSampleCount();

        [DllImport(DllPath)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool SetCurrentSample(int sample);

        [DllImport(DllPath)]
        public static extern float GetSampleData(int spectralset, int wl);

        [DllImport(DllPath)]
        private static extern IntPtr GetSettingOptions(IntPtr setting);

        // ==========================================
        // Managed C# Wrapper Methods
        // ==========================================

        public static string Execute(string cmd)
        {
            // StringToHGlobalAnsi copies the command into an unmanaged ANSI buffer.
            // PtrToStringAnsi reads the reply and yields null if the native side returns a null
            // pointer.
            IntPtr cmdPtr = Marshal.StringToHGlobalAnsi(cmd);
            return Marshal.PtrToStringAnsi(Execute(cmdPtr));
        }

        public static bool SetOption(string setting, string option)
        {
            // Both strings are converted the same way before the native call, and its boolean is
            // returned unchanged.
            IntPtr settingPtr = Marshal.StringToHGlobalAnsi(setting);
            IntPtr optionPtr = Marshal.StringToHGlobalAnsi(option);
            return SetOption(settingPtr, optionPtr);
        }

        public static List<string> CalibrationSteps
        {
            get
            {
                var separators = new[] { ";" };
                // A null pointer gives null, which becomes an empty list on the next line. Empty
                // entries are dropped, so "A;;B;" yields ["A", "B"].
                var steps = Marshal.PtrToStringAnsi(GetCalSteps()) ?.Split(separators, StringSplitOptions.RemoveEmptyEntries).ToList();
                return steps ?? new List<string>();
            }
        }

        public static bool CalibrateStep(string strCalstep)
        {
            IntPtr calstepPtr = Marshal.StringToHGlobalAnsi(strCalstep);
            return CalibrateStep(calstepPtr);
        }

        public static string GetOption(string setting)
        {
            IntPtr settingPtr = Marshal.StringToHGlobalAnsi(setting);
            // The native call may return a null pointer, which the next line maps to an empty
            // string.
            var strPtr = GetOption(settingPtr);

            //note: we can't pass a null-string to PtrToStringAnsi as its parameter is not nullable
            return Marshal.PtrToStringAnsi(strPtr) ?? "";
        }

        public static string CalibrationStatus
        {
            get
            {
                int status = EXact2SdkWrapper.GetCalStatus();
                // 0 maps to Calibrated and -1 to Unknown. Any other code, such as 1 or -2, reports
                // Not Calibrated.
                return status switch
                {
                    0 => "Calibrated",
                    -1 => "Unknown",
                    _ => "Not Calibrated"
                };
            }
        }

        public static bool TryConnect()
        {
            // Short-circuit evaluation calls Connect only when IsConnected returns false, so an
            // existing connection is reused. The result is true if either call succeeds.
            return EXact2SdkWrapper.IsConnected() || EXact2SdkWrapper.Connect();
        }

        public static string GetSettingOptions(string setting)
        {
            IntPtr settingPtr = Marshal.StringToHGlobalAnsi(setting);
            IntPtr ptr = EXact2SdkWrapper.GetSettingOptions(settingPtr);

            //note: we can't pass a null-string to PtrToStringAnsi as its parameter is not nullable
            return Marshal.PtrToStringAnsi(ptr) ?? "";
        }

        public static string? SerialNum()
        {
            // Unlike the other string getters, a null pointer is passed through to the caller as
            // null, hence the nullable return type.
            return Marshal.PtrToStringAnsi(EXact2SdkWrapper.GetSerialNum());
        }

        public static string LastErrorString()
        {
            //note: we can't pass a null-string to PtrToStringAnsi as its parameter is not nullable
            return Marshal.PtrToStringAnsi(EXact2SdkWrapper.GetLastErrorString()) ?? "";
        }

        public static string CalibrationStandard()
        {
            // A null pointer from the native side becomes an empty string.
            return Marshal.PtrToStringAnsi(EXact2SdkWrapper.GetCalibrationStandard()) ?? "";
        }

        public static string SpectralSetName(int i)
        {
            // The index goes straight to the native library without any range check here.
            return Marshal.PtrToStringAnsi(EXact2SdkWrapper.GetSpectralSetName(i)) ?? "";
        }

        public static IList<string> AvailableSettings
        {
            get
            {
                // Splitting on a char keeps empty entries, unlike CalibrationSteps, so "A;;B"
                // yields three items including an empty string. A null pointer yields an empty
                // collection.
                return Marshal.PtrToStringAnsi(EXact2SdkWrapper.GetAvailableSettings())?.Split(';') ?? [];
            }
        }
    }
}
