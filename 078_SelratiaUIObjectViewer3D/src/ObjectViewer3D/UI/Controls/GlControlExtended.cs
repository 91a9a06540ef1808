/*
 * Builds the OpenGL control with a requested API version and, where wanted, a multisample count
 * probed from the driver at run time. The factories fill GLControlSettings and pass the version on
 * to the private constructor, which hooks the Load event. When Load fires, the version the driver
 * actually reports is parsed into Version. GetNumSamples makes a temporary control to read the
 * driver's sample limit before the real control is created.
 */
using Selratia.Biz.ObjectViewer3D.Core;
using OpenTK.Graphics.OpenGL;
using OpenTK.GLControl;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using OpenTK.Windowing.GraphicsLibraryFramework;
using log4net;

namespace ObjectViewer3D.UI.Controls
{
    public class GlControlExtended : GLControl
    {
        /// <summary>
        /// Stays null until the Load handler has parsed the driver's version string, and it may
        /// differ from VersionRequested.
        /// </summary>
        public Version Version { get; private set; }
        public Version VersionRequested { get; private set; }

        private GlControlExtended(GLControlSettings settings, Version requestedVersion)
            : base(settings)
        {
            Load += OnLoadBase;
            VersionRequested = requestedVersion;
        }

        public static GlControlExtended Create(Version requestedVersion)
        {
            GLControlSettings glControlSettings = GLControlSettings.Default;
            glControlSettings.APIVersion = requestedVersion;
            return new GlControlExtended(glControlSettings, requestedVersion);
        }

        public static GlControlExtended CreateMultiSamplingIfPossible(Version requestedVersion, EngineCoreHelper engineCoreHelper)
        {
            GLControlSettings glControlSettings = GLControlSettings.Default;
            glControlSettings.APIVersion = requestedVersion;
            // The probed maximum is passed through the helper first, so the final count is
            // whatever GetNumMultisampling returns for it.
            glControlSettings.NumberOfSamples = engineCoreHelper.GetNumMultisampling(GetNumSamples());
            return new GlControlExtended(glControlSettings, requestedVersion);
        }

        public static GlControlExtended Create()
        {
            GLControlSettings glControlSettings = GLControlSettings.Default;
            Version versionToUse = Selratia.UI.ObjectViewer3D.Core.Engine.OpenGLbest;
            glControlSettings.APIVersion = versionToUse;
            // Unlike the multisampling factory, this uses the raw probed maximum as the sample
            // count.
            glControlSettings.NumberOfSamples = GetNumSamples();
            return new GlControlExtended(glControlSettings, versionToUse);
        }

        private void OnLoadBase(object sender, EventArgs e)
        {
            // When the host process is named devenv, the driver query is skipped and Version stays
            // null.
            if (Process.GetCurrentProcess().ProcessName.Equals("devenv"))
                return;


            // Declared outside the try so that the error log can show the string that failed to
            // parse.
            var versionString = string.Empty;
            try
            {
                versionString = GL.GetString(StringName.Version);
                Version = EngineCoreHelper.GetVersionFromOpenGLString(versionString);
            }
            catch (Exception ex)
            {
                EngineCoreHelper.Logger.Error("Could not get OpenGL version. String=" + versionString + " . I will throw the exception." + ex);
                // Rethrows, so a failed version query surfaces from the Load event.
                throw;
            }
        }

        static int GetNumSamples()
        {

            try
            {
                // A temporary control with default settings supplies a current context to query.
                // It is disposed before the caller builds the real control.
                using (var win = new GlControlExtended(GLControlSettings.Default, Selratia.UI.ObjectViewer3D.Core.Engine.OpenGLbest))
                {
                    win.MakeCurrent();
                    while(win.Context == null)
                        System.Threading.Thread.Sleep(60);

                    // Keeps only the text before the first space, for example "4.6.0 Build 27"
                    // becomes "4.6.0", which Version can parse.
                    string version = GL.GetString(StringName.Version).Split(' ')[0];
                    ICollection<string> extensions = Selratia.UI.ObjectViewer3D.Core.Engine.GetExtensionList(new Version(version));
                    // Either extension name counts as support, and only then is MaxSamples read
                    // and returned.
                    if (extensions.Contains("WGL_ARB_multisample") || extensions.Contains("GL_ARB_multisample"))
                    {
                        int result;
                        GL.GetInteger(GetPName.MaxSamples, out result);
                        return result;
                    }
                }
            }
            catch(Exception ex)
            {
                EngineCoreHelper.Logger.Info("Could not create OpenGL context. So no information about multisampling available." + ex);
            }

            // Reached both after a failed context creation and when neither extension is listed,
            // and both cases return the default sample count.
            EngineCoreHelper.Logger.Info("Multisample is not supported.");
            return GLControlSettings.Default.NumberOfSamples;
        }
    }
}
