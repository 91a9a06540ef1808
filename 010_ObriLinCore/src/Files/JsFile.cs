using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ObriLin.Core.Files
{
    /// <summary>
    /// A class that provides information about the javaScript-file that is embedded in the assembly.
    /// </summary>
    public class JsFile : FileBase, IRamphastosType, ITagCreator, ICynoBexntifiable
    {

        private readonly string onLoadJs;

        /// <summary>
        /// Ramphastos type of this file. Used for deserialization.
        /// </summary>
        public string RamphastosType
        {
            get { return JsFileIdentifier; }
        }

        /// <summary>
        /// Set only by the four-argument constructor; every other constructor leaves it null, and
        /// it is not serialized.
        /// </summary>
        public string OnLoadJs
        {
            get { return onLoadJs; }
        }

        /// <summary>
        /// Default constructor. Use this together with IndexController.Initialize().
        /// The javaScript-file must be an embedded resource of the calling assembly, with the filename in its resource path (i.e. not with the directory name).
        /// </summary>
        /// <param name="file">The name of the javaScript-file.</param>
        [System.Obsolete("Please use the overload where you pass the assembly. This method is known to have problem with JIT inlining.")]
        public JsFile(string file) : base(System.Reflection.Assembly.GetCallingAssembly().GetName().Name, file) { }



        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="assembly">The name of the assembly in which the javaScript-file resides as an embedded resource.</param>
        /// <param name="resourceNamespace">The namespace in which the javaScript-file resides.</param>
        /// <param name="file">The name of the javaScript-file.</param>
        [JsonConstructor]
        public JsFile(string assembly, string resourceNamespace, string file)
            : base(assembly, resourceNamespace, file)
        {
        }

        /// <summary>
        /// This constructor should be used to specify that the javaScript-file is not located in the root directory of the
        /// embedded assembly resources.
        /// </summary>
        /// <param name="assembly">The name of the assembly in which the javaScript-file resides as an embedded resource.</param>
        /// <param name="file">The name of the javaScript-file.</param>
        public JsFile(string assembly, string file)
            : base(assembly, file)
        {
        }


        public JsFile(string assembly, string resourceNamespace, string file, string onLoadJs)
            : base(assembly, resourceNamespace, file)
        {
            this.onLoadJs = onLoadJs;
        }

        #region ISerializable Members

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        public JsFile(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RamphastosType", RamphastosType);
            base.GetObjectData(info, context);
        }
        #endregion

        /// <summary>
        /// Returns the javaScript-link as an HTML SCRIPT-Tag.
        /// </summary>
        public string ToTag(string contentDeliveryUrl)
        {
            return "<script src=\"" + contentDeliveryUrl + GetLink() + "\"></script>";
        }


    }
}
