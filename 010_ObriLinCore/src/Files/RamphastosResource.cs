using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace ObriLin.Core.Files
{
    /// <summary>
    /// Identifies an embedded resource by assembly, namespace and file. Equality and hashing use
    /// the computed live-edit path.
    /// </summary>
    public class RamphastosResource
    {

        /// <summary>
        /// The filename of the resource.
        /// </summary>
        readonly string file;

        /// <summary>
        /// The namespace in which this resource resides. Use '/' as path seperator.
        /// </summary>

        readonly string resourceNamespace;

        /// <summary>
        /// The assembly in which this resource resides.
        /// </summary>
        readonly string assembly;

        /// <summary>
        /// Computed lazily on first use and then cached; the fields it derives from are readonly.
        /// </summary>
        string liveEditPath;

        [JsonConstructor]
        public RamphastosResource(string assembly, string resourceNamespace, string file)
        {
            this.assembly = assembly;
            this.resourceNamespace = resourceNamespace;
            this.file = file;
        }

        /// <summary>
        /// With no namespace given, the assembly name is used, so "A", "x.js" gives the link
        /// "ramphastos/File/A/A/x.js".
        /// </summary>
        public RamphastosResource(string assembly, string file)
        {
            this.assembly = assembly;
            this.resourceNamespace = assembly;
            this.file = file;
        }

        [JsonProperty]
        public string File
        {
            get { return file; }
        }

        [JsonProperty]
        public string ResourceNamespace
        {
            get { return resourceNamespace; }
        }

        [JsonProperty]
        public string Assembly
        {
            get { return assembly; }
        }

        /// <summary>
        /// Gets the link for the resource.
        /// </summary>
        /// <seealso cref="RamphastosApplicationController.Initialize(Type, System.Collections.Generic.IList{JsFile}, System.Collections.Generic.IList{CssFile}, HtmlTemplate, bool, bool, string, System.Collections.Generic.List{string})" />
        /// <returns>The same string that should be used in the indexController.</returns>
        public String GetLink()
        {
            return "ramphastos/File/" + assembly + "/" + resourceNamespace + "/" + file;
        }

        public String GetFullNamespace()
        {
            // With namespace "A/B" and file "js/x.js" this gives "A.B.js.x.js", matching manifest
            // resource naming.
            return resourceNamespace.Replace('/', '.') + "." + file.Replace('/', '.');
        }

        #region ISerializable Members

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        public RamphastosResource(SerializationInfo info, StreamingContext context)
        {
            file = info.GetString("File");
            assembly = info.GetString("Assembly");
            resourceNamespace = info.GetString("ResourceNamespace");
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("File", file);
            info.AddValue("ResourceNamespace", resourceNamespace);
            info.AddValue("Assembly", assembly);
        }
        #endregion

        /// <summary>
        /// Get a unique identifier of a JavaScript file. Also used for live replacement.
        /// </summary>
        [JsonIgnore]
        public String Identifier
        {
            // Example: "ramphastos.File.A.A.x.js".
            get { return GetLink().Replace('/', '.'); }
        }

        [JsonIgnore]
        internal String LiveEditPath
        {
            get
            {
                if (liveEditPath == null)
                {
                    liveEditPath = GetLiveEditPath();
                }

                return liveEditPath;
            }
        }

        /// <summary>
        /// Calculate path pointing to this JavaScript-File that should be matched when doing live replacement.
        /// </summary>
        /// <returns>The calculated path pointing to the JavaScript file.</returns>
        private String GetLiveEditPath()
        {
            return GetLiveEditParentFolderStructure(assembly, resourceNamespace) + "/" + file;
        }


        /// <summary>
        /// Only the directory-structure excluding the actual filename.
        /// </summary>
        internal String GetLiveEditSubDirectoryPath()
        {
            var lastPathPos = file.LastIndexOf('/');
            if (lastPathPos > -1)
            {
                return GetLiveEditParentFolderStructure(assembly, resourceNamespace) + "/" + file.Substring(0, lastPathPos);
            }

            return GetLiveEditParentFolderStructure(assembly, resourceNamespace);

        }

        /// <summary>
        /// An equal namespace collapses to the assembly. A namespace starting with the assembly
        /// drops that prefix and its separator, so "A" and "A.web" give "A/web". The prefix test is
        /// a plain string prefix, so "AB" also matches "A".
        /// </summary>
        private String GetLiveEditParentFolderStructure(String assemblyPath, String resourceNamespacePath)
        {
            if (assemblyPath == resourceNamespacePath)
            {
                return assemblyPath;
            }
            else if (resourceNamespacePath.StartsWith(assemblyPath))
            {
                return assemblyPath + "/" + resourceNamespacePath.Substring(assemblyPath.Length + 1);
            }
            else
            {
                return assemblyPath + "/" + resourceNamespacePath;
            }
        }

        /// <summary>
        /// Resources that resolve to the same live-edit path are equal even if their fields are
        /// spelled differently.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as RamphastosResource;
            if (other != null)
            {
                return LiveEditPath == other.LiveEditPath;
            }
            return base.Equals(obj);
        }

        protected bool Equals(RamphastosResource other)
        {
            return string.Equals(LiveEditPath, other.LiveEditPath);
        }

        public override int GetHashCode()
        {
            if (LiveEditPath == null)
            {
                return 0;
            }

            return LiveEditPath.GetHashCode();
        }
    }

}
