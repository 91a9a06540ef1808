using System;
using System.IO;

namespace ObriLin.CefGlue.Core
{
    internal partial class CefCallbackTask
    {
        /// <summary>
        /// The image file's content as Base64 text, the form a JavaScript callback can take.
        /// </summary>
        private static string LoadImage(string path)
        {
            return Convert.ToBase64String(File.ReadAllBytes(path));
        }
    }
}
