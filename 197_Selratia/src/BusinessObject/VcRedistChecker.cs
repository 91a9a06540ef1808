/*
 * Checks that a native helper DLL for the current process architecture can be loaded and called,
 * by invoking its AddOne export with 1 and expecting 2. Any other result is logged as an error,
 * and any exception, such as a failure to load the DLL, is logged and reported as false.
 */
using System;
using System.Runtime.InteropServices;
using log4net;

namespace Selratia.BusinessObject
{
    public static class VcRedistChecker
    {
        private const string DllFilePathX86 = @"Biz\Core\VcRedist\x86\VcRedistCheckCppDll.dll";
        private const string DllFilePathX64 = @"Biz\Core\VcRedist\x64\VcRedistCheckCppDll.dll";
        private const string MethodName = "AddOne";

        /// <summary>
        /// The DLL is loaded on the first call rather than when the class loads, so a missing or
        /// incompatible file surfaces as an exception inside IsInstalled.
        /// </summary>
        [DllImport(DllFilePathX86, CallingConvention = CallingConvention.Cdecl, EntryPoint = MethodName)]
        private static extern int AddOneX86(int a);
                
        [DllImport(DllFilePathX64, CallingConvention = CallingConvention.Cdecl, EntryPoint = MethodName)]
        private static extern int AddOneX64(int a);

        public static bool IsInstalled()
        {
            try
            {
                int actual;
                // Only the import that matches the process bitness is called, so the other DLL is
                // never loaded.
                if (Environment.Is64BitProcess)
                {
                    actual = AddOneX64(1);
                }
                else
                {
                    actual = AddOneX86(1);
                }

                if (2 == actual)
                {
                    return true;
                }

                OnTheFlyLog().ErrorFormat("VC-Redist-Check: Wrong Result: 2!={0}", actual);
                return false;
            }
            catch (Exception ex)
            {
                OnTheFlyLog().Error(ex.Message, ex);
                return false;// cannot even load the DLL
            }
        }

        
        /// <summary>
        /// The logger is fetched on each call rather than kept in a static field.
        /// </summary>
        private static ILog OnTheFlyLog()
        {
            return LogManager.GetLogger(typeof(VcRedistChecker));
        } 
    }
}
