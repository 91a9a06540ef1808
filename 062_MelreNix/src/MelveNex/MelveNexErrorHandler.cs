using System;

namespace MelreNix.MelveNex
{
    /// <summary>
    /// Turns native return codes into MelveNexException. It returns normally only when the code
    /// means no error.
    /// </summary>
    public class MelveNexErrorHandler
    {

        #region IceErrorCode Enumeration
        /// <summary>
        /// Codes returned by the native library for general, non-OEM commands. Numeric values must
        /// match the library, so they must not be renumbered.
        /// </summary>
        public enum IceErrorCode : int
        {
            IceNone = 0,              /// OK
            IceMoreData = 1,              ///< more data available (BufferLen not sufficient) 
            IceParams = 2,              ///< illegal function params 
            IceMoreSpaceNeeded = 3,              ///< output buffer too small 
            IceTimeout = 200,            ///< timeout in function call 
            IceInvalidLength = 202,            ///< invalid frame length 
            IceWrongInst = 204,            ///< wrong instrument type 

            IceComopen = 257,            ///< COM-port could not be opened 
            IceNoinstr = 258,            ///< no instrument found on port 
            IceWrongProtocol = 300,            ///< wrong instrument protocol 

            IceInstErrCmdNotAllowed = 301,  ///< received syntactically correct command code that is not allowed on the instrument 
            IceInstErrParameter = 302,  ///< received syntactically illegal command code or parameter 
            IceInstErrCmdInvalid = 303,  ///< invalid command code, not available on the instrument 
            IceInstErrCrc = 304,  ///< wrong check sum of frame 

            IceInstErrBlkCalibration = 305,  ///< no valid calibration data 
            IceInstErrMemoryFull = 306,  ///< allocation of memory incomplete 
            IceInstErrMaxNumberReached = 307,  ///< the maximum number of requested elements is reached (e.g. calibrations) 
            IceInstBErrCanNotDeleted = 308,  ///< requested function could not be achieved 
            IceInstErrKennung = 310,  ///< the instrument does not support this measurement mode 

            IceTimeoutWrite = 513,            ///< timeout in sending a command or data 
            IceSicNoAck = 514,            ///< data frame not confirmed by instrument 
            IceSicNak = 515,            ///< negative acknowledge received 
            IceSicResponse = 516,            ///< not valid response

            IceSicNoRts = 769,            ///< RTS did not respond correctly 
            IceSicNoSoh = 770,            ///< SOH did not respond correctly 
            IceSicNoStx = 771,            ///< STX did not respond correctly 
            IceSicNoCmd = 772,            ///< CMD byte pair did not respond correctly 
            IceCrc = 773,            ///< CRC did not respond correctly 

            IceNoLibLoadSic = 2050,            ///< SIC library not found resp. loaded 
            IceNoLibLoadFtdi = 2051,            ///< FTDI library not found resp. loaded
        }
        #endregion END IceErrorCode Enumeration

        #region Error Handling MelveNex
        /// <summary>
        /// Throws MelveNexException unless the code means no error. Command codes below 0x1000 take
        /// the general path and all others take the OEM path. The default cmdCode of 0 is used for
        /// calls that carry no command and always takes the general path.
        /// </summary>
        public static void HandleDllError(int errorCode, short cmdCode = 0)
        {
            //CommandCodes below 0x1000 (4096) are Oem Commands or DLL commands afair!
            if (cmdCode < 0x1000)
                HandleCommandError(errorCode, cmdCode);
            else
                HandleOemCommandError(errorCode, cmdCode);
        }
        #endregion
        /// <summary>
        /// A code of 0 returns normally; any other value throws. The message includes the code as
        /// eight hex digits, for example 258 is shown as "IceError:0x00000102".
        /// </summary>
        private static void HandleCommandError(int errorCode, short cmdCode)
        {
            //errorcode == 0: no error

            if (errorCode == 0)
                return;
            else
            {
                // The "cmd:" part is left out when cmdCode is 0, which is the case for library
                // calls without a command.
                throw new MelveNexException(cmdCode == 0 ? $"{InstrumentCommunicationError.GetErrorMessageByCode(errorCode)} (IceError:0x{errorCode.ToString("x8")})" 
                    : $"{InstrumentCommunicationError.GetErrorMessageByCode(errorCode)} (cmd:{cmdCode} IceError:0x{errorCode.ToString("x8")})", errorCode, cmdCode);
            }
        }

        /// <summary>
        /// An OEM result packs two codes into one int: a unit part taken from the high 16 bits and
        /// a library part taken from the low 16 bits. Nothing is thrown when both parts are zero.
        /// </summary>
        private static void HandleOemCommandError(int errorCode, short cmdCode)
        {
            //check error sections for zero and return if both sections are zero

            short unitErrorCode = (short)((errorCode & 0xFFFF0000) >> 16);
            // For example, 0x00030204 gives a library part of 0x0204.
            short dllErrorCode = (short)(errorCode & 0xFFFF);

            if (unitErrorCode == 0 && dllErrorCode == 0) //no error because unit and dll are both 0
                return;

            string dllErrorMessage = string.Empty;
            string unitErrorMessage = string.Empty;

            // Each non-zero part contributes its own message line.
            if(dllErrorCode !=0)
                dllErrorMessage = $"{OemCommandDllError.GetErrorMessageByCode(dllErrorCode)} (cmd:0x{cmdCode.ToString("x4")} DLL Error:0x{errorCode.ToString("x8")})"; 

            if(unitErrorCode != 0)
                unitErrorMessage = $"{OemCommandUnitError.GetErrorMessageByCode(unitErrorCode)} (cmd:0x{cmdCode.ToString("x4")} Unit Error:0x{errorCode.ToString("x8")})";

            string errorMsg;
            // When both parts are set, the library message comes first and the unit message
            // follows on the next line.
            if (dllErrorCode != 0 && unitErrorCode != 0)
                errorMsg = dllErrorMessage + "\r\n" + unitErrorMessage;
            else
                errorMsg = dllErrorCode!=0 ? dllErrorMessage : unitErrorMessage; //Give the dll error priority over the unit error code

            // The exception keeps the full packed code, so callers can inspect both parts.
            throw new MelveNexException(errorMsg, errorCode, cmdCode);


        }

        #region Ice error messages
        /// <summary>
        /// Maps IceErrorCode values to localized text. Any value not listed gives "Unknown Error"
        /// instead of throwing.
        /// </summary>
        private static class InstrumentCommunicationError
        {
            public static string GetErrorMessageByCode(int errorCode)
            {
                switch((IceErrorCode)errorCode)
                {
                    case IceErrorCode.IceNone:
                        {
                            return "no errror";
                        }
                    case IceErrorCode.IceMoreData:
                        {
                            return TextRes.NotEnoughMemoryForRequest;
                        }
                    case IceErrorCode.IceParams:
                        {
                            return TextRes.IllegalArgumentInFunctionCall;
                        }
                    case IceErrorCode.IceMoreSpaceNeeded:
                        {
                            return TextRes.MoreSpaceNeededForOutput;
                        }
                    case IceErrorCode.IceTimeout:
                        {
                            return TextRes.TimeoutReadData;
                        }
                    case IceErrorCode.IceInvalidLength:
                        {
                            return TextRes.InvalidLenght;
                        }
                    case IceErrorCode.IceWrongInst:
                        {
                            return TextRes.WrongInstrument;
                        }
                    case IceErrorCode.IceComopen:
                        {
                            return TextRes.CannotOpenComPort;
                        }
                    case IceErrorCode.IceNoinstr:
                        {
                            return TextRes.ProbablyNoInstrument;
                        }
                    case IceErrorCode.IceWrongProtocol:
                        {
                            return TextRes.PleaseUseNewMelveNexProtocol;
                        }
                    case IceErrorCode.IceInstErrCmdNotAllowed:
                        {
                            return TextRes.CommandInvalid;
                        }
                    case IceErrorCode.IceInstErrParameter:
                        {
                            return TextRes.CommandNotImplemented;
                        }
                    case IceErrorCode.IceInstErrCmdInvalid:
                        {
                            return TextRes.CommandParameterInvalid;
                        }
                    case IceErrorCode.IceInstErrCrc:
                        {
                            return TextRes.ChecksumError;
                        }
                    case IceErrorCode.IceInstErrBlkCalibration:
                        {
                            return TextRes.BlackCalibrationInvalid;
                        }
                    case IceErrorCode.IceInstErrMemoryFull:
                        {
                            return TextRes.MemoryFull;
                        }
                    case IceErrorCode.IceInstErrMaxNumberReached:
                        {
                            return TextRes.MaxNumberOverflow;
                        }
                    case IceErrorCode.IceInstBErrCanNotDeleted:
                        {
                            return TextRes.CannotDeleteData;
                        }
                    case IceErrorCode.IceInstErrKennung:
                        {
                            return TextRes.InvalidKennung;
                        }
                    case IceErrorCode.IceTimeoutWrite:
                        {
                            return TextRes.TimeoutWriteData;
                        }
                    case IceErrorCode.IceSicNoAck:
                        {
                            return TextRes.DidNotReceiveExpectedAck;
                        }
                    case IceErrorCode.IceSicNak:
                        {
                            return TextRes.ReceivedNegativeAck;
                        }
                    case IceErrorCode.IceSicResponse:
                        {
                            return TextRes.NotValidResponse;
                        }
                    case IceErrorCode.IceSicNoRts:
                        {
                            return TextRes.DidNotReceiveExpectedRts;
                        }
                    case IceErrorCode.IceSicNoSoh:
                        {
                            return TextRes.DidNotReceiveExpectedSoh;
                        }
                    case IceErrorCode.IceSicNoStx:
                        {
                            return TextRes.DidNotReceiveExpectedStx;
                        }
                    case IceErrorCode.IceSicNoCmd:
                        {
                            return TextRes.DidNotReceiveAllCmdBytes;
                        }
                    case IceErrorCode.IceCrc:
                        {
                            return TextRes.ChecksumError;
                        }
                    case IceErrorCode.IceNoLibLoadSic:
                        {
                            return TextRes.CannotLoadLibraryByksic32;
                        }
                    case IceErrorCode.IceNoLibLoadFtdi:
                        {
                            return TextRes.CannotLoadLibraryFtd2xx;
                        }

                    // The fallback covers any unlisted code, so this method never throws for an
                    // unknown value.
                    default:
                        return "Unknown Error";
                }
            }
        }
        #endregion

        #region OEMCommand Unit Error

        /// <summary>
        /// Maps unit error numbers to text. The enum values run from 0 to 7 in declaration order,
        /// so inserting a member would shift every later value.
        /// </summary>
        private static class OemCommandUnitError
        {
            private enum UnitError
            {
                NoError = 0,                        ///<No error
                CommandInvalidOrNotAllowed,      ///<Command is invalid or not supported at the moment
                CommandNotImplemented,              ///<Command is not implemented in the manager
                CommandParameterInvalid,			///<Command has invalid parameter
                Checksum,                           ///<CRC Checksum error
                BlackCalibrationInvalid,            ///<Black calibration could not be done or is invalid
                MemoryFull,                         ///<No more memory for storage of calibration/standard
                MaxNumberOverflow,					///<Maximum number of calibrations or standards reached

            }

            /// <summary>
            /// Any value outside 0 to 7 falls through to "Unknown Error".
            /// </summary>
            public static string GetErrorMessageByCode(int errorCode)
            {
                switch ((UnitError)errorCode)
                {
                    case UnitError.NoError:
                        {
                            return "no errror";
                        }
                    case UnitError.CommandInvalidOrNotAllowed:
                        {
                            return TextRes.CommandInvalidOrNotAllowed;
                        }
                    case UnitError.CommandNotImplemented:
                        {
                            return TextRes.CommandNotImplemented;
                        }
                    case UnitError.CommandParameterInvalid:
                        {
                            return TextRes.CommandParameterInvalid;
                        }
                    case UnitError.Checksum:
                        {
                            return TextRes.CrcChecksumError;
                        }
                    case UnitError.BlackCalibrationInvalid:
                        {
                            return TextRes.BlackCalibrationInvalid;
                        }                    
                    case UnitError.MemoryFull:
                        {
                            return TextRes.MemoryFull;
                        }
                    case UnitError.MaxNumberOverflow:
                        {
                            return TextRes.MaxNumberOverflow;
                        }
                    default:
                        {
                            return "Unknown Error";
                        }
                }

            }
        }

        #endregion
        #region OEMCommand Dll Error

        /// <summary>
        /// Maps library error numbers for OEM commands to text. The values are grouped by their
        /// high byte.
        /// </summary>
        private static class OemCommandDllError
        {
            private enum DllError
            {
                NoError = 0, ////< OK
                NotEnoughMemory = 0x1,   ///< memory allocation error                            
                IllegalArgument = 0x2,   ///< illegal function params                       
                MoreSpaceNeededForOutput = 3,  ///< output buffer too small                       

                CannotOpenUsbPort = 0x101, ///< USB-port could not be opened                  
                ProbablyNoUnit = 0x102,    ///< no unit found on port                       

                CannotWriteToUnit = 0x201, ///< write to unit failed                        

                NotValidResponse = 0x204   ///< not valid response                          
            }
            /// <summary>
            /// Unlisted values return "Unknown Error".
            /// </summary>
            public static string GetErrorMessageByCode(int errorCode)
            {
                switch (((DllError)errorCode))
                {
                    case DllError.NoError:
                        {
                            return "no errror";
                        }

                    case DllError.NotEnoughMemory:
                        {
                            return TextRes.NotEnoughMemoryForRequest;
                        }
                    case DllError.IllegalArgument:
                        {
                            return TextRes.IllegalArgumentInFunctionCall;
                        }
                    case DllError.MoreSpaceNeededForOutput:
                        {
                            return TextRes.MoreSpaceNeededForOutput;
                        }
                    case DllError.CannotOpenUsbPort:
                        {
                            return TextRes.CannotOpenUsbPort;
                        }
                    case DllError.ProbablyNoUnit:
                        {
                            return TextRes.ProbablyNoUnit;
                        }
                    case DllError.CannotWriteToUnit:
                        {
                            return TextRes.CannotWriteToUnit;
                        }                  
                    case DllError.NotValidResponse:
                        {
                            return TextRes.NotValidResponse;
                        }   

                    default:
                        {
                            return "Unknown Error";
                        }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries the raw error code and command code alongside the message, so callers can branch on
    /// them without parsing text.
    /// </summary>
    public class MelveNexException : ApplicationException
    {
        public MelveNexException(string message, int errorCode, int cmdCode ) :base (message)
        {
            this.ErrorCode = errorCode;
            this.CmdCode = cmdCode;
        }

        public int ErrorCode
        {
            get;
            private set;
        }

        public int CmdCode
        {
            get;
            private set;
        }
    }
}
