using System;

namespace ObriLin.Core.Properties
{
    /// <summary>
    /// Indicates that a parameter is a path to a file or a folder within a web project; the base
    /// of the ASP.NET MVC view and partial view markers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        public PathReferenceAttribute() { }

        public PathReferenceAttribute(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath { get; private set; }
    }
}
