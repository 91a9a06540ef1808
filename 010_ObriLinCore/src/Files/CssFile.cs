using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ObriLin.Core.Files
{
    /// <summary>
    /// A class that provides information about the css-file that is embedded in the assembly.
    /// </summary>
    public class CssFile : FileBase, IRamphastosType, ITagCreator, ICynoBexntifiable
    {
        /// <summary>
        /// Default constructor. Use this together with IndexController.Initialize().
        /// The css-file must be an embedded resource of the calling assembly, with the filename in its resource path (i.e. not with the directory name).
        /// </summary>
        /// <param name="file">The name of the css-file.</param>
        [System.Obsolete("Please use the overload where you pass the assembly. This method is known to have problem with JIT inlining.")]
        public CssFile(string file) : base(System.Reflection.Assembly.GetCallingAssembly().GetName().Name, file) { }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="assembly">The name of the assembly in which the css-file resides as an embedded resource.</param>
        /// <param name="resourceNamespace">The namespace in which the css-file resides.</param>
        /// <param name="file">The name of the css-file.</param>
        [JsonConstructor]
        public CssFile(string assembly, string resourceNamespace, string file)
            : base(assembly, resourceNamespace, file)
        { }

        /// <summary>
        /// This constructor should be used to specify that the css-file is not located in the root directory of the
        /// embedded assembly resources.
        /// </summary>
        /// <param name="assembly">The name of the assembly in which the css-file resides as an embedded resource.</param>
        /// <param name="file">The name of the css-file.</param>
        public CssFile(string assembly, string file)
            : base(assembly, file)
        { }


        /// <summary>
        /// Ramphastos type of this file. Used for deserialization.
        /// </summary>
        public string RamphastosType
        {
            // Written as "RamphastosType" during serialization, so the type can be chosen again
            // when reading.
            get { return CssFileIdentifier; }
        }


        #region ISerializable Members

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        public CssFile(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }


        /// <summary>
        /// The type tag is added before the base fields, which hold the file, namespace and
        /// assembly.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RamphastosType", RamphastosType);
            base.GetObjectData(info, context);
        }
        #endregion


        /// <summary>
        /// Returns the css-file-link as an HTML LINK-Tag.
        /// </summary>
        public string ToTag(string contentDeliveryUrl)
        {
            return "<link rel=\"stylesheet\" type=\"text/css\" href=\"" + contentDeliveryUrl + GetLink() + "\">";
        }
    }
}
