using System;
using OpenTK.Graphics;
using OpenTK.GLControl;

namespace Selratia.Mosaic.CIELab3D
{
    /// <summary>
    /// GLControl that captures OpenTK context-creation exceptions instead of re-throwing.
    /// Capturing them lets the caller throw synchronously from the surrounding try/catch.
    /// </summary>
    internal sealed class SafeGLControl : GLControl
    {
        /// <summary>
        /// Null unless the base handle creation threw; read it right after the control is created
        /// to detect a failed graphics context.
        /// </summary>
        public Exception? ContextCreationException { get; private set; }

        protected override void OnHandleCreated(EventArgs e)
        {
            // Swallowing here keeps the exception from escaping a message-loop callback, where the
            // caller could not catch it.
            try { base.OnHandleCreated(e); }
            catch (Exception ex) { ContextCreationException = ex; }
        }
    }
}
