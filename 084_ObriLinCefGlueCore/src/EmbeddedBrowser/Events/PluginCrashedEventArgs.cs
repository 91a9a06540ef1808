/*
 * Carries the path of a plugin that crashed; the path is stored exactly as passed to the
 * constructor and cannot be changed afterwards, since its setter is private.
 */
using System;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser.Events
{
    /// <summary>
    /// PluginCrashedEventArgs.
    /// </summary>
    public class PluginCrashedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginCrashedEventArgs" /> class.
        /// </summary>
        /// <param name="pluginPath">The plugin path.</param>
        public PluginCrashedEventArgs(string pluginPath)
        {
            PluginPath = pluginPath;
        }

        /// <summary>
        /// Gets the plugin path.
        /// </summary>
        /// <value>The plugin path.</value>
        public string PluginPath { get; private set; }
    }
}
