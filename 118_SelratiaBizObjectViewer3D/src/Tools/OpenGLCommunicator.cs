/*
 * Reads major and minor numbers from the current context's OpenGL version string; "3.3.0 ..."
 * gives {3, 3}. Any parse or query error returns {0, 0}.
 */
using System;
using OpenTK.Graphics.OpenGL;

namespace Selratia.Biz.ObjectViewer3D.Tools
{
    public class OpenGLCommunicator
    {
        public static int[] GetOpenGLVersion()
        {
            var retVal = new int[2];
            try
            {
                // Splitting on dots and spaces puts the major number first and the minor number
                // second.
                var combinedVersion = GL.GetString(StringName.Version).Split('.', ' ');
                retVal[0] = int.Parse(combinedVersion[0]);
                if (combinedVersion.Length > 1)
                    retVal[1] = int.Parse(combinedVersion[1]);
            }
            catch (Exception)
            {
                return new int[2]{0,0};
            }

            return retVal;
        }
    }
}
