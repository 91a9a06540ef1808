/*
 * Pairs an OpenGL extension name with a support flag. OpenGLExtensionRequest redeclares Supported
 * as read-only, while the base setter stays reachable through an OpenGLExtension reference.
 */
namespace Selratia.Biz.ObjectViewer3D.Tools
{
    public class OpenGLExtension
    {
        public string ExtensionName { get; private set; }
        public bool Supported { get; set; }

        public OpenGLExtension(string extension)
        {
            ExtensionName = extension;
        }
    }

    public class OpenGLExtensionRequest : OpenGLExtension
    {
        public new bool Supported { get { return base.Supported; } }
        
        public OpenGLExtensionRequest(string extension) : base(extension)
        {
            
        }
    }
}
