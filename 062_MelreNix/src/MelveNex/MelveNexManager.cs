/*
 * Exposes the exports of bykusbcom.dll through P/Invoke and wraps a few of them. ListDevices,
 * GetDllVersion and GetInfo give the native call a byte buffer, pass the result code to
 * MelveNexErrorHandler.HandleDllError, which throws unless the code is 0, and decode the bytes as
 * UTF-8. OpenCmd, CloseCmd and RawCmd return the native code unchecked, so callers must test it.
 * The handle that OpenCmd fills is the one GetInfo, RawCmd and CloseCmd take. Two helpers convert
 * a byte to and from two-digit BCD.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MelreNix.MelveNex
{
    public class MelveNexManager
    {

        #region Dll Import

        #region General commands 

        [DllImport("bykusbcom.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "LORVENEXCom_VersionDLL")]
        public static extern int LORVENEXCom_VersionDLL(byte[] result, int maxResult);

        [DllImport("bykusbcom.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "LORVENEXCom_ListDevices")]
        public static extern int LORVENEXCom_ListDevices(byte[] result, int maxResult, ref int written);

        [DllImport("bykusbcom.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "LORVENEXCom_Open")]
        private static extern int LORVENEXCom_Open(int portNumber, ref int hLorvenexCom);

        [DllImport("bykusbcom.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "LORVENEXCom_Close")]
        private static extern int LORVENEXCom_Close(int hLorvenexCom);

        [DllImport("bykusbcom.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "LORVENEXCom_RawCommand")]
        public static extern int LORVENEXCom_RawCommand(int hLorvenexCom, byte[] cmd, int cmdLen, byte[] result, int maxResult, ref int written);

        [DllImport("bykusbcom.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "LORVENEXCom_Info")]
        public static extern int LORVENEXCom_Info(int hLorvenexCom, byte[] result, int maxResult, ref int written);

        [DllImport("bykusbcom.dll", CharSet = CharSet.Auto)]
        public static extern int LORVENEXCom_FmtCommand(int hLorvenexCom, byte[] cmd, int cmdLen, [MarshalAs(UnmanagedType.LPStr)] StringBuilder result, int maxResult, ref int written);
        [DllImport("bykusbcom.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int LORVENEXCom_ReadOnlyRawData(int hLorvenexCom, byte[] result, int maxResult, ref int written);

        /// <summary>
        /// Overload of LORVENEXCom_Info that takes a StringBuilder. Its capacity should be at least
        /// maxResult.
        /// </summary>
        [DllImport("bykusbcom.dll", CharSet = CharSet.Ansi)]
        public static extern int LORVENEXCom_Info(int hLorvenexCom, [MarshalAs(UnmanagedType.LPStr)]StringBuilder result, int maxResult, ref int written);

       
        #endregion

        #endregion

        #region General commands

        /// <summary>
        /// Decodes only the resultLength bytes the native call reports; a count beyond the
        /// 2000-byte buffer makes GetString throw.
        /// </summary>
        public static string ListDevices()
        {
            int len = 2000;
            byte[] returnRes = new byte[len];
            int resultLength = 0;

            int ret = LORVENEXCom_ListDevices(returnRes, returnRes.Length, ref resultLength);
            MelveNexErrorHandler.HandleDllError(ret);

            return Encoding.UTF8.GetString(returnRes, 0, (int)resultLength);
        }

        public static string GetDllVersion()
        {
            byte[] returnRes = new byte[64]; //current max lenght of a unit version is 32byte, buffer allocates 64

            var ret = LORVENEXCom_VersionDLL(returnRes, returnRes.Length);
            MelveNexErrorHandler.HandleDllError(ret);

            // The whole 64-byte buffer is decoded and NUL characters are trimmed from both ends,
            // so unused buffer space does not appear in the string.
            return Encoding.UTF8.GetString(returnRes).Trim('\0');
        }

        public static string GetInfo(int handle)
        {
            byte[] returnRes = new byte[1024];

            int resultLength = 0;
            
            
            // As in GetDllVersion, the text is taken from the full 1024-byte buffer with NULs
            // trimmed at both ends.
            var ret = LORVENEXCom_Info( handle, returnRes, returnRes.Length, ref resultLength);
            MelveNexErrorHandler.HandleDllError(ret);

            return Encoding.UTF8.GetString(returnRes).Trim('\0');
        }

        /// <summary>
        /// The native call fills in the handle through ref, and its return code is passed back as
        /// is rather than to HandleDllError.
        /// </summary>
        public static int OpenCmd(int port, ref int handle)
        {
            var ret = LORVENEXCom_Open(port,ref handle);
            return ret;
        }
        
        public static int CloseCmd(int handle)
        {
            var ret = LORVENEXCom_Close(handle);
            return ret;
        }

        public static int RawCmd(int handle, byte[] cmd, byte[] response, ref int bytesWritten)
        {
            // Both lengths come from the arrays, so the size of the response array is the most the
            // native side is told it may write.
            int ret = LORVENEXCom_RawCommand(handle, cmd, cmd.Length, response, response.Length, ref bytesWritten);
            return ret;
        }

        #endregion

        #region MelveNexHelper methods
        /// <summary>
        /// Packs 0 to 99 into two decimal digits with the tens in the high nibble: 42 gives
        /// 4&lt;&lt;4 = 64 plus 2, which is 66, or 0x42. Inputs above 99 do not give valid BCD,
        /// because the tens digit then exceeds 9.
        /// </summary>
        public static byte IntegerToBcd(byte value)
        {
            byte part = (byte)(value % 10);
            value = (byte)(((byte)(value / 10) << 4) + part);
            return value;
        }

        /// <summary>
        /// Reverses IntegerToBcd: 0x42 (66) gives 66 % 16 = 2 and 66 / 16 = 4, so the result is
        /// 10*4 + 2 = 42. Nibbles above 9 are not checked, so 0x1F yields 25.
        /// </summary>
        public static byte BcdToInteger(byte value)
        {
            byte toVar8 = (byte)(value % 16);
            byte toVar10 = (byte)(value / 16);
            value = (byte)(10 * toVar10 + toVar8);
            return value;
        }
           
      
        #endregion
    }
}
