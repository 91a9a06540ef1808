/*
 * Engine utilities: a lazily created log4net logger, lookup of embedded resources, a multisampling
 * sample count and parsing of OpenGL version strings. The parser logs through the shared logger
 * when it fails.
 */
using System;
using System.IO;

namespace Selratia.Biz.ObjectViewer3D.Core
{
    using System.Reflection;

    public class EngineCoreHelper
    {
        private static log4net.ILog logger;
        public static log4net.ILog Logger
        {
            get
            {
                if (logger == null)
                {
                    logger = log4net.LogManager.GetLogger(typeof(EngineCoreHelper));
                }
                return logger;
            }
        }

        public static Stream GetResource(string path)
        {
            try
            {
                // The resource name is the fixed prefix plus path. GetManifestResourceStream
                // returns null when no resource matches, and that null is returned to the caller.
                return Assembly.GetExecutingAssembly().GetManifestResourceStream("Selratia.Biz.ObjectViewer3D.Resources." + path);
            }
            catch (Exception ex)
            {
                throw new Exception();
            }
        }

        public bool UseMultisampling { get; set; }

        /// <summary>
        /// Returns max when multisampling is on and 0 otherwise, so max 8 gives 8 or 0.
        /// </summary>
        public int GetNumMultisampling(int max)
        {
            if (UseMultisampling)
            {
                return max;
            }

            return 0;
        }

        /// <summary> 
        /// OpenGL zwraca ciąg używając System.String. Ciąg ten musi być przeformatowany
        /// do postaci System.Version.
        /// </summary>
        public static Version GetVersionFromOpenGLString(string openGLString)
        {
            // System.Version needs two to four dot-separated numbers, so a string with trailing
            // text throws and falls through to the split below.
            try
            {
                // Alpha drivers erzad say '2.1 INTEL-6.14.10.3839', we need to
                // cut the '2.1' part.
                return new Version(openGLString);
            }
            catch (Exception ex)
            {
                // Keeps the text before the first space, so '4.1 build-7' gives '4.1'. A single
                // number such as '4' still fails; it is logged and the exception is rethrown.
                var parts = openGLString.Split(' ');
                var str = parts[0];
                try
                {
                    return new Version(str);
                }
                catch (Exception ex2)
                {
                    Logger.Error($"Could not extract OpenGL version from string'{openGLString}'.");

                    throw;
                }
            }
        }
    }
}
