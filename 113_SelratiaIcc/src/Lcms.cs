/*
 * Wraps the Little CMS native color-management library behind ILcms. It opens, creates, saves and
 * closes ICC profiles, builds and runs color transforms, reads and writes profile tags, and
 * assembles pipelines from stages and tone curves. It also converts single values between XYZ, xyY
 * and Lab. Native results come back as nuint handles wrapped in CmsHProfile, CmsHTransform,
 * CmsPipeline, CmsStage or CmsToneCurve objects, and a zero handle is turned into an
 * ApplicationException. The static constructor registers an error-log callback and sets the
 * adaptation state before any member runs, and one static lock serializes many of the calls that
 * create or change native objects.
 */
using System;
using Selratia.Icc.Abstractions.Dtos;
using Selratia.Icc.Abstractions.Interfaces;
using Selratia.Icc.Abstractions.Enums;
using System.Text;
using System.IO;

namespace Selratia.Icc
{
   public unsafe class Lcms : ILcms
   {
       /// <summary>
       /// Holds the delegate registered with cmsSetLogErrorHandler. Keeping it in a static field
       /// keeps the managed delegate reachable, so the garbage collector cannot reclaim it while
       /// native code still holds a pointer to it.
       /// </summary>
       private static LittleCmsWrapper.cmsLogErrorHandlerFunction cmsLogErrorHandlerFunctionField;
       /// <summary>
       /// Static, so it serializes the locked calls across every Lcms instance in the process, not
       /// just within one object.
       /// </summary>
       static readonly object LcmLock = new object();

       /// <summary>
       /// Runs once, before the first use of the type. Any exception from the two native setup
       /// calls is swallowed, so the type still loads if logging or adaptation setup fails.
       /// </summary>
       static Lcms()
       {           
           try
           {
              Lcms.CmsEnableErrorLogging();
              
              // In Little CMS, an adaptation state of 0 means the observer is not adapted to the
              // illuminant. This setting affects absolute colorimetric transforms for the whole
              // process.
              Lcms.CmsSetAdaptationState(0.0);
           }
           catch (Exception)
           {

           }
       }

       public ICmsHProfile CmsOpenProfile(Stream s)
       {
           if (s == null)
               throw (new ApplicationException("Error in Lcms.CmsOpenProfile(Stream s): Stream was null."));

           // The whole stream is read into one buffer sized by s.Length. The stream must therefore
           // support Length and be positioned at the start of the profile.
           var br=new BinaryReader(s);          

           var buffer=new byte[s.Length];
           br.Read(buffer, 0, buffer.Length);
           // An empty stream makes buffer[0] out of range, so it fails here with
           // IndexOutOfRangeException before native code is reached. Pinning keeps the buffer from
           // moving while Little CMS parses it.
           fixed (byte* arr1 = &buffer[0])
           {
               // Little CMS parses the profile from the pinned bytes. A zero handle means the data
               // was not a usable profile.
               var hProfile = LittleCmsWrapper.cmsOpenProfileFromMem((byte*)arr1,(uint)buffer.Length);
               if (hProfile != unchecked((nuint) 0))
                   return new CmsHProfile(hProfile);
               throw (new ApplicationException("Error in Lcms.CmsOpenProfile(Stream s): Opening profile failed."));
           }
       }

       public  ICmsHProfile CmsOpenProfile(string filename)
       {
           if (filename == (string)null)
               throw (new ApplicationException("Error in Lcms.CmsOpenProfile(string filename): filename was null"));
           // The native call expects C strings, so the name gets an explicit terminating zero.
           // ASCII encoding turns any non-ASCII character in the path into '?'. The mode "r" opens
           // the file for reading.
           var hProfile = LittleCmsWrapper.cmsOpenProfileFromFile(Encoding.ASCII.GetBytes(filename + "\0"), Encoding.ASCII.GetBytes("r"));
           if (hProfile != unchecked((nuint)0))
               return new CmsHProfile(hProfile);
           throw (new ApplicationException("Error in Lcms.CmsOpenProfile(string filename): Opening profile failed."));
       }

       public  uint CmsGetProfileInfo(ICmsHProfile hProfile, CmsInfoType cmsInfoType, string languageCode, string countryCode, out string info)
       {
           if (hProfile == (ICmsHProfile)null)
               throw (new ApplicationException("Error in Lcms.CmsGetProfileInfo(): hProfile was null."));
           // The native call writes the text into the buffer supplied by myCharBufferHandler and
           // returns a count. That count is both the method's return value and the length handed
           // to GetString to build info.
           var myCharBufferHandler = new MyCharBufferHandler();
           // The language and country codes are passed as their ASCII bytes with no terminator
           // appended, and the info type enum is cast straight to the native enum.
           var numChars = LittleCmsWrapper.cmsGetProfileInfo(hProfile.ProfileHandle, (LittleCmsWrapper.cmsInfoType)cmsInfoType, Encoding.ASCII.GetBytes(languageCode), Encoding.ASCII.GetBytes(countryCode), myCharBufferHandler.GetBuffer(), myCharBufferHandler.Size());
           info = myCharBufferHandler.GetString(numChars);
           return numChars;
       }

       public  bool CmsCloseProfile(ICmsHProfile hProfile)
       {
           if (hProfile == (ICmsHProfile)null)
               throw (new ApplicationException("Error in Lcms.CmsCloseProfile(): hProfile was null."));
           // Freeing is left to the handle object's Dispose. The method reports true for any
           // non-null handle.
           hProfile.Dispose();
           return true;
       }

       public  bool CmsSaveProfile(ICmsHProfile hProfile, string fileName)
       {
           if (hProfile == (ICmsHProfile)null)
               throw (new ApplicationException("Error in Lcms.CmsSaveProfile(CmsHProfile, string): hProfile was null."));
           // A null or empty file name falls through to the exception. Success is reported only
           // when the native call returns 1.
           if (!string.IsNullOrEmpty(fileName))
               return LittleCmsWrapper.cmsSaveProfileToFile(hProfile.ProfileHandle, Encoding.ASCII.GetBytes(fileName + "\0")) == 1U;
           throw (new ApplicationException("Error in Lcms.CmsSaveProfile(CmsHProfile, string): fileName was null."));
       }

       public  bool CmsSaveProfile(ICmsHProfile hProfile, out Stream stream)
       {
           if (hProfile == (ICmsHProfile)null)
               throw (new ApplicationException("Error in Lcms.CmsSaveProfile(CmsHProfile, string): hProfile was null."));
           // This only sets an initial value, since the first native call overwrites profileSize.
           var profileSize = unchecked((uint) (int) uint.MaxValue);
           // First pass: with a null buffer, Little CMS only computes the serialized size and
           // stores it in profileSize.
           LittleCmsWrapper.cmsSaveProfileToMem(hProfile.ProfileHandle, unchecked((nuint) 0), &profileSize);
           // Second pass setup: the buffer is sized from the first pass, so the second call writes
           // exactly that many bytes. A size of 0 makes buffer[0] fail at the pin below.
           var buffer= new byte[profileSize];
           bool flag;
           fixed (byte* arr1 = &buffer[0])          
               flag = LittleCmsWrapper.cmsSaveProfileToMem(hProfile.ProfileHandle, arr1, &profileSize) == 1;                       
           // The MemoryStream wraps the filled buffer at position 0. It is returned even when the
           // second native call reports failure, so callers must check the result.
           stream = new MemoryStream(buffer);
           return flag;
       }
       /// <summary>
       /// Get the number of Input Channels for a Transform created with createTransform (is in fact the number of channels, not only input..)
       /// </summary>
       /// <param name="hTransform">Handle to the Transform</param>
       /// <returns>number of Channels</returns>
       public int GetNumberOfInputChannels(ICmsHTransform hTransform)
       {
           // The call reads the output format word, not the input one. Little CMS keeps the byte
           // size in the lowest three bits and the channel count just above them, so shifting
           // right by 3 drops the size field. For the double formats built here, with no extra
           // channels, the byte cast leaves just the count; for example, 3 for RGB or Lab.
           var pixelChannel = LittleCmsWrapper.cmsGetTransformOutputFormat(((CmsHTransform)hTransform).TransformHandle) >> 3;
           return (byte)pixelChannel;
       }

       public  ICmsHTransform CmsCreateTransform(ICmsHProfile inputProfileI, ICmsHProfile outputProfileI, RenderingIntent intent)
       {

           lock (LcmLock)
           {
               // Using an as-cast means a non-CmsHProfile argument is rejected the same way as
               // null.
               var inputProfile = inputProfileI as CmsHProfile;
               if (!(inputProfileI is CmsHProfile))
               {
                   throw new ApplicationException("Error in Lcms.CmsSaveProfile(CmsHProfile, string): inputProfile was null.");
               }
               var outputProfile = outputProfileI as CmsHProfile;
               if (outputProfile == null)
                   throw (new ApplicationException("Error in Lcms.CmsSaveProfile(CmsHProfile, string): outputProfile was null."));
               nuint de1 = inputProfile.ProfileHandle, de2 = outputProfile.ProfileHandle;

               // Gives 1, which is the float flag for the formatter calls.
               var isFloat = Convert.ToUInt32(true);
               // A byte count of 0 combined with the float flag selects 8-byte doubles in Little
               // CMS. That is why the transform callers exchange double arrays, one value per
               // channel of each profile's color space.
               var input = LittleCmsWrapper.cmsFormatterForColorspaceOfProfile(de1, (uint) 0, isFloat);
               var output = LittleCmsWrapper.cmsFormatterForColorspaceOfProfile(de2, (uint) 0, isFloat);

               // NOOPTIMIZE keeps the full-precision pipeline instead of an optimized
               // approximation. NOCACHE stops Little CMS from reusing the previous single-pixel
               // result.
               var flags = LittleCmsWrapper.cmsFLAGS_NOOPTIMIZE| LittleCmsWrapper.cmsFLAGS_NOCACHE;

               // The RenderingIntent value is cast directly, so its numbers must match Little CMS
               // intent codes.
               var pTransform = LittleCmsWrapper.cmsCreateTransform(de1, (uint) input, de2, (uint) output, (uint) intent, (uint) flags);
              if (pTransform != unchecked((nuint)0)) return new CmsHTransform(pTransform);
              throw (new ApplicationException("Error in Lcms.CmsCreateTransform: Creation of Transformation failed."));
           }
       }

       public  void CmsDoTransform(ICmsHTransform hTransformI, double[] inColor, out double[] outColor)
       {
           lock (LcmLock)
           {
               CmsHTransform hTransform;
               // Null, a foreign ICmsHTransform implementation and a zero handle all lead to the
               // same exception in the else branch.
               if (!(hTransformI == null || (hTransform = hTransformI as CmsHTransform) == null ||
                     hTransform.TransformHandle == unchecked((nuint) 0)))
               {
                   // The output array length comes from the transform's output format. For an
                   // sRGB-to-Lab transform, this gives 3.
                   var channels = GetNumberOfInputChannels(hTransform);
                   outColor = new double[channels];

                   // inColor must hold at least as many doubles as the input format has channels,
                   // because native code reads that many. An empty array fails at this pin.
                   fixed (double* inColora = &inColor[0])
                   fixed (double* outColora = &outColor[0])
                   {
                       // The count of 1 converts exactly one pixel.
                       LittleCmsWrapper.cmsDoTransform(hTransform.TransformHandle, inColora, outColora, 1);
                   }
               }
               else throw (new ApplicationException("Error in Lcms.CmsDoTransform: TransformHandle was null."));
           }
       }

       public  void CmsDoTransformManyValues(ICmsHTransform hTransform, double[][] inColor, out double[][] outColor)
       {
           // The array length is read before any check, so a null inColor throws
           // NullReferenceException here.
           var numOfValues = inColor.Length;
           if(hTransform== null)
               throw(new ApplicationException("Error in Lcms.CmsDoTransformManyValues: TransformHandle was null."));           
           // One count, taken from the output format, sizes both the output rows and the input
           // rows. Each inColor row therefore contributes only its first channels values, and a
           // shorter row throws IndexOutOfRangeException in the copy loop.
           var channels = GetNumberOfInputChannels(hTransform);
           outColor = new double[numOfValues][];
           for (var x = 0; x < numOfValues; x++)
           {
               outColor[x] = new double[channels];
           }
           //double[,] instead of double[][] for performance reasons           
           var inColorArray = new double[numOfValues, channels];
           // A rectangular array is stored contiguously in row-major order. A pointer to [0,0]
           // therefore sees the pixels packed one after another, which is the layout
           // cmsDoTransform expects. For example, 2 RGB pixels become 6 consecutive doubles.
           var outColorArray = new double[numOfValues, channels];
           for (var x = 0; x < numOfValues; x++)
           {         
               for (var c = 0; c < channels; c++)
               {
                  inColorArray[x, c] = inColor[x][c];                                      
               }
           }
           // With an empty inColor, numOfValues is 0 and indexing [0,0] throws before native code
           // runs.
           fixed (double* ptrInColor = &inColorArray[0, 0])
           fixed (double* ptrOutColor = &outColorArray[0, 0])
           {   
               // All pixels are converted in one native call; the last argument is the pixel
               // count.
               LittleCmsWrapper.cmsDoTransform(hTransform.TransformHandle,ptrInColor, ptrOutColor, (uint) numOfValues);
           }

           // The flat native results are copied back into the jagged output, row by row.
           for (var x = 0; x < numOfValues; x++)
           {
               for (var c = 0; c < channels; c++)
               {
                   outColor[x][c] = outColorArray[x, c];
               }
           }
       }

       public  void CmsDeleteTransform(ICmsHTransform hTransform)
       {
           lock (LcmLock)
           {
               if (hTransform != null)
               {
                   // The handle object's Dispose does the freeing, under the shared lock.
                   hTransform.Dispose();
                   return;
               }
               throw (new ApplicationException("Error in Lcms.CmsDeleteTransform: hTransform was null."));
           }
       }

       public  ICmsHProfile CmsCreate_sRGBProfile()
       {
           lock (LcmLock)
           {
               // The sRGB profile is built by Little CMS; no file is read.
               var hProfile = LittleCmsWrapper.cmsCreate_sRGBProfile();
               if (hProfile != unchecked((nuint) 0)) return new CmsHProfile(hProfile);
               throw (new ApplicationException("Error in Lcms.CmsCreate_sRGBProfile: cmsCreate_sRGBProfile failed."));
           }
       }

       public  ICmsHProfile CmsCreateLab4Profile()
       {
           lock (LcmLock)
           {
               // A null white point makes Little CMS use its default D50 white for the Lab v4
               // profile.
               var hProfile = LittleCmsWrapper.cmsCreateLab4Profile((IntPtr) 0);
               if (hProfile != unchecked((nuint) 0)) return new CmsHProfile(hProfile);
               throw (new ApplicationException("Error in Lcms.CmsCreateLab4Profile: cmsCreateLab4Profile failed."));
           }
       }

       public  ICmsHProfile CmsCreateLab4Profile(float tempK)
       {
           lock (LcmLock)
           {
               LittleCmsWrapper.cmsCIExyY xyWhite;
               // Little CMS computes the chromaticity of a daylight illuminant at tempK kelvin.
               // That chromaticity becomes the white point of the Lab profile.
               LittleCmsWrapper.cmsWhitePointFromTemp(&xyWhite,
                   tempK);
               var hProfile = LittleCmsWrapper.cmsCreateLab4Profile(&xyWhite);
               if (hProfile != unchecked((nuint)0))
                   return new CmsHProfile(hProfile);
               throw (new ApplicationException(
                   "Error in Lcms.CmsCreateLab4Profile: cmsCreateLab4Profile failed."));
           }
       }

       public  ICmsHProfile CmsCreateLab4Profile(StandardIlluminantTemperature illuminant)
       {
           // The enum's numeric value is used directly as a temperature in kelvin.
           var tempK = (float) illuminant;
           var hProfile =
               CmsCreateLab4Profile(tempK);               
           return hProfile;
       }

       public  ICmsHProfile CmsCreateXYZProfile()
       {
           lock (LcmLock)
           {
               // Builds an XYZ identity profile in Little CMS.
               var hProfile = LittleCmsWrapper.cmsCreateXYZProfile();
               if (hProfile != unchecked((nuint) 0)) return new CmsHProfile(hProfile);
               throw (new ApplicationException("Error in Lcms.CmsCreateXYZProfile: cmsCreateXYZProfile failed."));
           }
       }

       public ICmsHProfile CmsCreateProfilePlaceholder()
       {
           lock (LcmLock)
           {
               // A null context gives an empty profile. Its header and tags are then filled
               // through the setters and CmsWriteTag overloads below.
               var hProfile = LittleCmsWrapper.cmsCreateProfilePlaceholder(unchecked((nuint)0));
               if (hProfile != unchecked((nuint)0)) return new CmsHProfile(hProfile);
               throw (new ApplicationException("Error in Lcms.CmsCreateProfilePlaceholder: cmsCreateProfilePlaceholder failed."));
           }
       }


       public  bool CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature sig, CmsCIEXYZ cmsCieXYZ)
       {
           if (hProfile == (ICmsHProfile)null)
               throw (new ApplicationException("Error in Lcms.CmsWriteTag: hProfile was null."));
           // The DTO is copied into the native struct, on the stack, so Little CMS receives the
           // three doubles in its own layout.
           var cmsCIEXyz = new LittleCmsWrapper.cmsCIEXYZ
           {
               X = cmsCieXYZ.X,
               Y = cmsCieXYZ.Y,
               Z = cmsCieXYZ.Z
           };
           // The pointer is only valid during this call, which works because Little CMS duplicates
           // tag data when it is written.
           void* tag = &cmsCIEXyz;
           var tagOut=(nuint)tag;
           return LittleCmsWrapper.cmsWriteTag(hProfile.ProfileHandle, (LittleCmsWrapper.cmsTagSignature)sig, tagOut) == 1U;
       }

       public  bool CmsReadTag(ICmsHProfile hProfile, CmsTagSignature sig, out CmsCIEXYZ value)
       {
           if (hProfile == (ICmsHProfile)null)
               throw (new ApplicationException("Error in Lcms.CmsReadTag: hProfile was null."));
           // Little CMS returns a pointer into the profile's own tag storage (an XYZ value for XYZ
           // tags), or null when the profile has no such tag; the value is copied out.
           var tag = (LittleCmsWrapper.cmsCIEXYZ*)LittleCmsWrapper.cmsReadTag(hProfile.ProfileHandle, (LittleCmsWrapper.cmsTagSignature)sig);
           // A missing tag is reported as false with a zeroed value, rather than as an exception.
           if (tag == null)
           {
               value = default;
               return false;
           }
           value = new CmsCIEXYZ { X = tag->X, Y = tag->Y, Z = tag->Z };
           return true;
       }

       private static void CmsEnableErrorLogging()
       {
           // The delegate is stored before registration so that it stays reachable for as long as
           // native code can call it.
           Lcms.cmsLogErrorHandlerFunctionField =
                   CmsLogErrorHandlerFunction;
           LittleCmsWrapper.cmsSetLogErrorHandler(Lcms.cmsLogErrorHandlerFunctionField);           
       }

       public  double CmsCie2000DeltaE(double[] var1, double[] var2, double kl, double kc, double kh)
       {
           // Each array must hold exactly L, a and b, in that order.
           if (var1.Length != 3 || var2.Length != 3)
               throw new ApplicationException("Error in Lcms.CmsCIE2000DeltaE: Wrong array length of var1/var2 in CmsCIE2000DeltaE()..");

           var lab1 = new LittleCmsWrapper.cmsCIELab
           {
               L = var1[0],
               a = var1[1],
               b = var1[2]
           };
           var lab2 = new LittleCmsWrapper.cmsCIELab
           {
               L = var2[0],
               a = var2[1],
               b = var2[2]
           };
           // kl, kc and kh weight the lightness, chroma and hue terms; 1, 1, 1 is the usual
           // CIEDE2000 setting.
           return LittleCmsWrapper.cmsCIE2000DeltaE(&lab1,&lab2, kl, kc, kh) ;
       }

       public  double[] TransformRgbToCieLab(double[] inputRgb)
       {
           // A fresh sRGB profile, D50 Lab profile and transform are created on each call.
           var rgbProfile = CmsCreate_sRGBProfile();
           var cieLabProfile = CmsCreateLab4Profile();
           var rgb2CieLabTransform = CmsCreateTransform(rgbProfile, cieLabProfile, RenderingIntent.RelativeColorimetric);
           // Because the transform uses float formats, inputRgb holds three doubles in Little
           // CMS's 0 to 1 range. The result holds L, a and b.
           CmsDoTransform(rgb2CieLabTransform, inputRgb, out var cieLags);
           return cieLags;
       }

       public  double[] TransformLab2SRgb(double[] cieLab, StandardIlluminantTemperature illuminant, RenderingIntent renderingIntent, ICmsHProfile outsRgbProfile)
       {                      
           // The Lab side uses a white point derived from the illuminant's temperature. It does
           // not use the D50 default.
           var cmsLabProfile = CmsCreateLab4Profile(illuminant) as CmsHProfile;
           
            // The formats are fixed to Lab double and RGB double whatever the profiles declare.
            // outsRgbProfile must therefore be an RGB profile.
            var input = LittleCmsWrapper.TYPE_Lab_DBL();
          var output = LittleCmsWrapper.TYPE_RGB_DBL(); 

            var rendering = Convert.ToUInt32(renderingIntent);
           var flags = LittleCmsWrapper.cmsFLAGS_NOOPTIMIZE|LittleCmsWrapper.cmsFLAGS_NOCACHE;
           // This check runs after the formats are built. A Lab profile that is not a CmsHProfile
           // yields null rather than an exception.
           if (cmsLabProfile == null)
               return null;
           // outsRgbProfile must be a CmsHProfile, or this cast throws InvalidCastException.
           nuint hTransform = LittleCmsWrapper.cmsCreateTransform(cmsLabProfile.ProfileHandle, input, ((CmsHProfile)outsRgbProfile).ProfileHandle, output, rendering, flags);
           if (hTransform == unchecked((nuint)0))
               throw (new ApplicationException("Error in Lcms.TransformLab2SRgb: Creation of Transformation failed."));

           // The native Lab struct holds L, a and b as consecutive doubles, which matches
           // TYPE_Lab_DBL. Its address can therefore serve as a one-pixel input buffer. cieLab
           // needs at least three elements.
           var labColor = new LittleCmsWrapper.cmsCIELab
           {
               L = cieLab[0],
               a = cieLab[1],
               b = cieLab[2]
           };
           // Three doubles receive R, G and B for the single converted pixel.
           var outCol = new double[3];
           fixed (void* ptrOutsRgb = &outCol[0])           
               LittleCmsWrapper.cmsDoTransform(hTransform, &labColor, ptrOutsRgb, 1);
           
           return outCol;
       }

       public  ICmsHTransform CmsCreateProofingTransform(ICmsHProfile inputI, ICmsHProfile outputI, ICmsHProfile proofingI, RenderingIntent intent,
           RenderingIntent proofingIntent, bool useGamutCheck)
       {
           // Direct casts throw InvalidCastException for a foreign implementation. A null argument
           // passes the cast and fails at ProfileHandle below.
           var input = (CmsHProfile)inputI;
           var output = (CmsHProfile)outputI;
           var proofing = (CmsHProfile)proofingI;

           // As in CmsCreateTransform, 1 together with a byte count of 0 selects double formats.
           var isFloat = Convert.ToUInt32(true);
           var colInput = LittleCmsWrapper.cmsFormatterForColorspaceOfProfile(input.ProfileHandle, 0, isFloat);
           var colOutput = LittleCmsWrapper.cmsFormatterForColorspaceOfProfile(output.ProfileHandle, 0, isFloat);

           // When useGamutCheck is true, the flags hold only cmsFLAGS_GAMUTCHECK. Otherwise they
           // hold only cmsFLAGS_SOFTPROOFING.
           uint flags = LittleCmsWrapper.cmsFLAGS_SOFTPROOFING;
           if (useGamutCheck)
               flags = LittleCmsWrapper.cmsFLAGS_GAMUTCHECK;
           var transformHandle = LittleCmsWrapper.cmsCreateProofingTransform(input.ProfileHandle, colInput, output.ProfileHandle, colOutput,
               proofing.ProfileHandle, (uint)intent,
               (uint)proofingIntent, flags);
           // The proofing intent is passed as the second intent and applies to the simulation of
           // the proofing profile.
           if (transformHandle != unchecked((nuint)0)) return new CmsHTransform(transformHandle);
           throw (new ApplicationException("Error in Lcms.CmsCreateProofingTransform: cmsCreateProofingTransform failed."));
       }

       /// <summary>
       /// The conversion computes x = X/(X+Y+Z) and y = Y/(X+Y+Z), and keeps Y. For example, X = Y
       /// = Z = 1 gives x = y = 1/3 and Y = 1.
       /// </summary>
       public CmsCIExyY CmsXYZ2xyY(CmsCIEXYZ xyz)
       {
           var fXyz = new LittleCmsWrapper.cmsCIEXYZ
           {
               X = xyz.X,
               Y = xyz.Y,
               Z = xyz.Z
           };
           
           var fxyY = new LittleCmsWrapper.cmsCIExyY();
           LittleCmsWrapper.cmsXYZ2xyY(&fxyY,
               &fXyz);
           return new CmsCIExyY
           {
               x = fxyY.x,
               y = fxyY.y,
               Y = fxyY.Y
           };
       }

       /// <summary>
       /// The inverse conversion computes X = x·Y/y and Z = (1−x−y)·Y/y. For example, x = y = 1/3
       /// and Y = 1 gives X = Z = 1.
       /// </summary>
       public  CmsCIEXYZ CmsxyY2XYZ(CmsCIExyY xyY)
       {      
           var xyYBuffer = new LittleCmsWrapper.cmsCIExyY
           {
               x = xyY.x,
               y = xyY.y,
               Y = xyY.Y
           };
           
           var xyzBuffer = new LittleCmsWrapper.cmsCIEXYZ();
           LittleCmsWrapper.cmsxyY2XYZ(&xyzBuffer,
               &xyYBuffer);
           return new CmsCIEXYZ
           {
               X = xyzBuffer.X,
               Y = xyzBuffer.Y,
               Z = xyzBuffer.Z
           };
       }

       /// <summary>
       /// whitepoint must be on the same scale as xyz. A color equal to the white point gives L =
       /// 100 and a = b = 0.
       /// </summary>
       public  CmsCIELab CmsXYZ2Lab(CmsCIEXYZ xyz, CmsCIEXYZ whitepoint)
       {
           var cmsCieXYZ = new LittleCmsWrapper.cmsCIEXYZ
           {
               X = xyz.X,
               Y = xyz.Y,
               Z = xyz.Z
           };
           var whitepointCieXYZ = new LittleCmsWrapper.cmsCIEXYZ
           {
               X = whitepoint.X,
               Y = whitepoint.Y,
               Z = whitepoint.Z
           };

           var lab = new LittleCmsWrapper.cmsCIELab();
           // Little CMS takes the white point first, then the Lab output, then the XYZ input.
           LittleCmsWrapper.cmsXYZ2Lab(&whitepointCieXYZ,
               &lab, &cmsCieXYZ);
           return new CmsCIELab
           {
               L = lab.L,
               a = lab.a,
               b = lab.b
           };
       }

       internal CmsCIELab CmsXYZ2Lab(CmsCIEXYZ xyz)
       {
           // The D50 white from CmsD50_XYZ has Y = 100, so xyz must use the 0 to 100 scale here.
           return CmsXYZ2Lab(xyz, CmsD50_XYZ());
       }

       public  CmsCIEXYZ CmsLab2XYZ(CmsCIELab lab, CmsCIEXYZ whitepoint)
       {
           var cmsLab = new LittleCmsWrapper.cmsCIELab
           {
               L = lab.L,
               a = lab.a,
               b = lab.b
           };
           var whitepointCieXYZ = new LittleCmsWrapper.cmsCIEXYZ
           {
               X = whitepoint.X,
               Y = whitepoint.Y,
               Z = whitepoint.Z
           };
           var xyz = new LittleCmsWrapper.cmsCIEXYZ();
           // Same argument order as cmsXYZ2Lab: white point, XYZ output, then Lab input.
           LittleCmsWrapper.cmsLab2XYZ(&whitepointCieXYZ,
               &xyz, &cmsLab);
           return new CmsCIEXYZ
           {
               X = xyz.X,
               Y = xyz.Y,
               Z = xyz.Z
           };             
       }

       public  CmsCIEXYZ CmsLab2XYZ(CmsCIELab lab)
       {
           // Uses the D50 white with Y = 100, so the returned XYZ is on the 0 to 100 scale.
           return CmsLab2XYZ(lab, Lcms.CmsD50_XYZ());
       }

       private static CmsCIEXYZ CmsD50_XYZ()
       {
           // cmsD50_xyY returns a pointer to the library's constant. Dereferencing copies the
           // struct, so the scaling below does not alter the library's value.
           var cmsd50xyY = *LittleCmsWrapper.cmsD50_xyY();
           // Y is scaled from 1 to 100, so the resulting white XYZ has Y = 100 rather than Y = 1.
           cmsd50xyY.Y *= 100;                     
           var cmsd50XYZ = new LittleCmsWrapper.cmsCIEXYZ();
           LittleCmsWrapper.cmsxyY2XYZ(&cmsd50XYZ, &cmsd50xyY);
           return new CmsCIEXYZ
           {
               X = cmsd50XYZ.X,
               Y = cmsd50XYZ.Y,
               Z = cmsd50XYZ.Z
           };
       }

       private static void CmsSetAdaptationState(double adaptionDegree)
       {
           LittleCmsWrapper.cmsSetAdaptationState(adaptionDegree);
       }

       /// <summary>
       /// Copies a fixed 1024 bytes from the native message and builds an error text from them.
       /// </summary>
       private static void CmsLogErrorHandlerFunction(nuint contextId, uint errorCode, byte* text)
           {
               // Exactly 1024 bytes are copied from the native text pointer into a managed buffer.
               var buffer = new byte[1024];
               for (int i = 0; i < 1024; i++)                
                   buffer[i] = text[i];
               
               // ASCII decoding maps every byte above 127 to '?'.
               char[] chars = Encoding.ASCII.GetChars(buffer);
               var msg = "Error in Lcms.cs detected, lcms logging:\n";

               for (int i = 0; i < 1024; i++)
               {
                   // Copying stops at the first '?', whether it came from the message itself or
                   // from a non-ASCII byte.
                   if (chars[i] == '?')
                       break;
                   msg = msg + chars[i];
               }
               // The error code and contextId are appended on separate lines after the text.
               msg = msg + "\nError-Code: " + ((int)errorCode).ToString();
               msg = msg + "\nError in thread number: " + contextId.ToString();
               // The error is surfaced through the trace output, since the native callback must return normally.
               System.Diagnostics.Trace.WriteLine(msg);
           }

           /// <summary>
           /// Changes only the profile header's color space, under the shared lock. There is no
           /// null check, so a null hProfile throws NullReferenceException.
           /// </summary>
           public  void CmsSetColorSpace(ICmsHProfile hProfile, CmsColorSpaceSignature sig)
       {
           lock (LcmLock)
           {
               LittleCmsWrapper.cmsSetColorSpace(hProfile.ProfileHandle, (LittleCmsWrapper.cmsColorSpaceSignature)sig);
           }
       }

       public  void CmsDisableErrorLogging()
       {
           // The native handler is removed before the field is cleared. This order means the
           // delegate is released only after native code can no longer call it.
           LittleCmsWrapper.cmsSetLogErrorHandler(null);
           Lcms.cmsLogErrorHandlerFunctionField = null;
       }

       public  void CmsSetDeviceClass(ICmsHProfile hProfile, CmsProfileClassSignature sig)
       {
           lock (LcmLock)
           {
               // Sets the header's device class, for example when filling a placeholder profile.
               LittleCmsWrapper.cmsSetDeviceClass(hProfile.ProfileHandle, (LittleCmsWrapper.cmsProfileClassSignature)sig);
           }
       }

       public  void CmsSetPcs(ICmsHProfile hProfile, CmsColorSpaceSignature pcs)
       {
           lock (LcmLock)
           {
               // Sets the header's connection space. This does the same as CmsSetPCS but without
               // its null check.
               LittleCmsWrapper.cmsSetPCS(hProfile.ProfileHandle, (LittleCmsWrapper.cmsColorSpaceSignature)pcs);
           }
       }

       public  CmsPipeline CmsPipelineAlloc(uint inputChannels, uint outputChannels)
       {
           // A null context is used. The pipeline maps inputChannels values to outputChannels
           // values.
           var cmsPipe = LittleCmsWrapper.cmsPipelineAlloc(unchecked((nuint) 0), inputChannels,
               outputChannels);
           if (cmsPipe != unchecked((nuint)0))
               return new CmsPipeline(cmsPipe);
           throw (new ApplicationException("Error in Lcms.CmsSetPCS: " + "cmsPipelineAlloc failed."));
       }

       public  CmsStage CmsStageAllocCLutFloat(uint nGridPoints, uint inputChan, uint outputChan, float[] table)
       {
           // table must hold nGridPoints^inputChan × outputChan floats; for example, 17 points, 3
           // inputs and 3 outputs need 4913 × 3 = 14739 values. An empty table fails at this pin.
           fixed (float* ptrTable = &table[0])
           {
               var cmsStage = LittleCmsWrapper.cmsStageAllocCLutFloat(unchecked((nuint)0), nGridPoints, inputChan,
                   outputChan, ptrTable);
               if (cmsStage != unchecked((nuint)0))
                   return new CmsStage(cmsStage);
               throw (new ApplicationException(
                   "Error in Lcms.CmsStageAllocCLutFloat(uint,uint,uint,float[]): cmsStageAllocCLutFloat failed."));
           }
       }

       public  CmsStage CmsStageAllocCLutFloat(uint nGridPoints, uint inputChan, uint outputChan)
       {
           // Passes a null table argument, so the grid is allocated without copying any data.
           var cmsStage = LittleCmsWrapper.cmsStageAllocCLutFloat(unchecked((nuint)0), nGridPoints, inputChan,
              outputChan, null);
           if (cmsStage != unchecked((nuint)0))
               return new CmsStage(cmsStage);
           throw (new ApplicationException(
               "Error in Lcms.CmsStageAllocCLutFloat(uint,uint,uint): CmsStageAllocCLutFloat failed."));
       }

       public  void CmsPipelineInsertStage(CmsPipeline pipe, CmsStageLoc loc, CmsStage stage)
       {
           if (pipe == null)
               throw (new ApplicationException("Error in Lcms.CmsPipelineInsertStage(): pipe was null."));
           if (stage == null)
               throw (new ApplicationException("Error in Lcms.CmsPipelineInsertStage(): stage was null."));
           LittleCmsWrapper.cmsPipelineInsertStage(pipe.Pipeline, (LittleCmsWrapper.cmsStageLoc)loc, stage.Stage);
       }

       public  CmsStage CmsStageAllocIdentityCurves(uint nChannels)
       {
           // Convert.ToInt32 throws OverflowException for counts above int.MaxValue.
           var numOfChannels = Convert.ToInt32(nChannels);
           var cmsCurves = new CmsToneCurve[numOfChannels];
           for (var i = 0; i < nChannels; i++)
           {
               // A gamma of 1.0 is the identity curve, so each channel passes through unchanged.
               cmsCurves[i] = CmsBuildGamma(1.0);
           }
           return CmsStageAllocToneCurves(cmsCurves);
       }

       public  CmsStage CmsStageAllocToneCurves(CmsToneCurve[] toneCurves)
       {
           // One curve per channel. The stage's channel count is the array length.
           var numOfCurves = Convert.ToUInt32(toneCurves.Length);
           var lcmsToneCurves = new nuint[numOfCurves];
           for (var i = 0; i < numOfCurves; i++)
           {
               // Only the native handles are passed on, in channel order.
               lcmsToneCurves[i] = toneCurves[i].ToneCurve;
           }
           var cmsStage =
               LittleCmsWrapper.cmsStageAllocToneCurves(unchecked((nuint)0),
                   numOfCurves, lcmsToneCurves);
           if (cmsStage == unchecked((nuint)0))
               throw (new ApplicationException(
                   "Error in Lcms.CmsStageAllocToneCurves: cmsStageAllocToneCurves failed."));
           return new CmsStage(cmsStage);
       }

       public void CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature sig, CmsPipeline pipeline)
       {
           // The native result is discarded, and there are no null checks on any argument.
           var writeSucceeded = LittleCmsWrapper.cmsWriteTag(hProfile.ProfileHandle, (LittleCmsWrapper.cmsTagSignature)sig, pipeline.Pipeline);
       }

       public void CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature sig, CmsToneCurve toneCurve)
       {
           // As with the pipeline overload, the write result is not reported to the caller.
           var writeSucceeded =
               LittleCmsWrapper.cmsWriteTag(hProfile.ProfileHandle, (LittleCmsWrapper.cmsTagSignature)sig, toneCurve.ToneCurve);
       }

       public void CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature sig, CmsCIEXYZ[] cmsCieXYZ)
       {
           lock (LcmLock)
           {
               // The DTO array is pinned and passed as is. CmsCIEXYZ must therefore share the
               // native layout of three consecutive doubles. An empty array fails at this pin.
               fixed (void* tag = &cmsCieXYZ[0])
               {
                   nuint tagOut = (nuint)tag;
                   var writeSucceeded = LittleCmsWrapper.cmsWriteTag(hProfile.ProfileHandle, (LittleCmsWrapper.cmsTagSignature)sig, tagOut);
               }
           }
       }

       public  bool CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature signature, string str)
       {
           if (hProfile == null)
               throw (new ApplicationException("Error in Lcms.CmsWriteTag: hProfile was null."));
           if (str == null)
               throw (new ApplicationException("Error in Lcms.CmsWriteTag: str was null."));
           // A .NET char is a UTF-16 code unit, which matches the wide string cmsMLUsetWide reads
           // up to its zero terminator.
           var chars1 = (str + "\0").ToCharArray();
           var hp = hProfile.ProfileHandle;
           // The text is stored under one fixed language and country pair.
           var language = "en".ToCharArray();
           var country = "us".ToCharArray();
           // The multi-localized unicode object is created with a null context and room for one
           // entry.
           var mlu = LittleCmsWrapper.cmsMLUalloc(unchecked((nuint)0), 1);
           // chars1 always holds at least the terminating zero, so pinning chars1[0] is valid.
           fixed (char* wstr = &chars1[0])
           {
               LittleCmsWrapper.cmsMLUsetWide(mlu, language, country, wstr);
               // Success is reported only when the native write returns 1.
               return LittleCmsWrapper.cmsWriteTag(hp, (LittleCmsWrapper.cmsTagSignature)signature, (void*)mlu) == 1U;
           }           
       }

       public  void CmsPipelineFree(CmsPipeline pipeline)
       {
           if (pipeline == null)
               throw (new ApplicationException("Error in Lcms.CmsPipelineFree: pipeline was null."));
           // Frees the native pipeline. The CmsPipeline object still holds its handle afterwards,
           // so it must not be reused.
           LittleCmsWrapper.cmsPipelineFree(pipeline.Pipeline);
       }

       public  void CmsStageFree(CmsStage stage)
       {
           if (stage == null)
               throw (new ApplicationException("Error in Lcms.CmsStageFree: stage was null."));
           LittleCmsWrapper.cmsStageFree(stage.Stage);
       }

       public  void CmsFreeToneCurve(CmsToneCurve toneCurve)
       {
           if (toneCurve == null)
               throw (new ApplicationException("Error in Lcms.CmsFreeToneCurve: toneCurve was null."));
           // Frees the native curve behind the wrapper, which must not be used again.
           LittleCmsWrapper.cmsFreeToneCurve(toneCurve.ToneCurve);
       }

       public  float CmsEvalToneCurveFloat(CmsToneCurve toneCurve, float evalPoint)
       {
           // Evaluates the curve at evalPoint, on Little CMS's 0 to 1 float domain.
           return LittleCmsWrapper.cmsEvalToneCurveFloat(toneCurve.ToneCurve, evalPoint);
       }

       public  double CmsEstimateGamma(CmsToneCurve toneCurve, double precision)
       {
           // precision is the tolerance used when fitting a single exponent to the curve.
           return LittleCmsWrapper.cmsEstimateGamma(toneCurve.ToneCurve, precision);
       }

       public  CmsToneCurve CmsBuildGamma(double gamma)
       {
           // Builds the curve y = x^gamma with a null context; gamma 1.0 gives the identity.
           var cmsToneCurve = LittleCmsWrapper.cmsBuildGamma(unchecked((nuint) 0), gamma);
           if (cmsToneCurve != unchecked((nuint)0))
               return new CmsToneCurve(cmsToneCurve);
           throw (new ApplicationException("Error in Lcms.CmsEstimateGamma: cmsBuildGamma failed."));
       }

       public  CmsToneCurve CmsBuildParametricToneCurve(int type, double[] curveParams)
       {
           // type selects the parametric formula, and curveParams must hold as many values as that
           // formula uses; for example, type 1 (y = x^g) takes one value.
           var cmsToneCurve = LittleCmsWrapper.cmsBuildParametricToneCurve(unchecked((nuint)0), type,
              curveParams);
           if (cmsToneCurve != unchecked((nuint)0))
               return new CmsToneCurve(cmsToneCurve);
           throw (new ApplicationException(
               "Error in Lcms.CmsBuildParametricToneCurve: cmsBuildParametricToneCurve failed."));
       }

       /// <summary>
       /// The conversion uses Little CMS's v4 16-bit Lab encoding. For example, L = 100, a = 0, b =
       /// 0 encode as 65535, 32896, 32896. fLab needs at least three elements.
       /// </summary>
       public  void CmsFloat2LabEncoded(out ushort[] wLab, double[] fLab)
       {
           wLab = new ushort[3];           
           var cmsLab = new LittleCmsWrapper.cmsCIELab
           {
               L = fLab[0],
               a = fLab[1],
               b = fLab[2],
           };
           fixed (ushort* ptrLab = &wLab[0])
           {
               LittleCmsWrapper.cmsFloat2LabEncoded(ptrLab, &cmsLab);
           }
       }

       public  CmsStage CmsStageAllocMatrix(int numRows, int numColumns, double[,] matrix, double[] offset)
       {
           // This zero value is passed as the context argument to the native call.
           nuint stage = System.UIntPtr.Zero;

           // The rectangular matrix is contiguous in row-major order, so the pointer gives numRows
           // × numColumns doubles row by row. offset must be non-empty to be pinned.
           fixed (double* ptrMatrix = &matrix[0, 0])
           fixed (double* ptrOffset = &offset[0])
           {
               var cmsStage = LittleCmsWrapper.cmsStageAllocMatrix(stage, (uint)numRows, (uint)numColumns, ptrMatrix, ptrOffset);
               if (cmsStage != unchecked((nuint)0))
                   return new CmsStage(cmsStage);
           }

           throw (new ApplicationException("Error in Lcms.CmsStageAllocMatrix: cmsStageAllocMatrix failed."));
       }

       public  CmsToneCurve CmsBuildTabulatedToneCurveFloat(float[] values)
       {
           // values holds the curve's samples, spaced evenly across the float input range.
           var countPoints = (uint)values.Length;
           nuint gammaTable = System.UIntPtr.Zero;
           var cmsToneCurve = LittleCmsWrapper.cmsBuildTabulatedToneCurveFloat(&gammaTable, countPoints, values); 
           // gammaTable holds zero, so this comparison tests for a non-zero handle.
           if (cmsToneCurve != gammaTable)
               return new CmsToneCurve(cmsToneCurve);
           throw (new ApplicationException("Error in Lcms.CmsBuildTabulatedToneCurveFloat: cmsBuildTabulatedToneCurveFloat failed.")); 
       }

       public  void CmsSetPCS(ICmsHProfile hProfile, CmsColorSpaceSignature pcs)
       {
           lock (LcmLock)
           {
               // Unlike CmsSetPcs, a null profile is rejected with an ApplicationException.
               if (hProfile == null)
                   throw (new ApplicationException("Error in Lcms.CmsSetPCS: hProfile was null."));
               // hProfile is an object with a handle which is passed to lcms, for further info refer to Little cms sdk.
               LittleCmsWrapper.cmsSetPCS(hProfile.ProfileHandle, (LittleCmsWrapper.cmsColorSpaceSignature)pcs);
           }
       }
   }
}
