using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.CustomProperty
{
    /// <summary>
    /// An attached file: its storage key, name and MIME type, plus pending content and a changed
    /// flag.
    /// </summary>
    public class FileCustomProperty : ModelBase
    {
        private string fileKey;
        private string name;
        private string mimeType;
        /// <summary>
        /// Pending bytes held on the property; persisted like the other fields under alias "e".
        /// </summary>
        private byte[] editValue;
        /// <summary>
        /// Set by callers; assigning other properties does not change it here.
        /// </summary>
        private bool dirty;

        /// <summary>
        /// Gets or sets the disk file  key.
        /// </summary>
        /// <value>
        /// The disk file  key.
        /// </value>
        [ModelProperty(PropertyAlias = "f")]
        public string FileKey
        {
            get => fileKey;
            set => SetValuePersistent(ref fileKey, value);
        }

        /// <summary>
        /// Gets or sets the name of the custom property item.
        /// </summary>
        /// <value>
        /// The name of the custom property item.
        /// </value>
        [ModelProperty(PropertyAlias = "n")]
        public string Name
        {
            get => name;
            set => SetValuePersistent(ref name, value);
        }

        /// <summary>
        /// Gets or sets the MIME type.
        /// </summary>
        /// <value>
        /// The MIME type.
        /// </value>
        [ModelProperty(PropertyAlias = "m")]
        public string MimeType
        {
            get => mimeType;
            set => SetValuePersistent(ref mimeType, value);
        }       

        /// <summary>
        /// Gets or sets the edit value.
        /// </summary>
        /// <value>
        /// The edit value.
        /// </value>
        [ModelProperty(PropertyAlias = "e")]
        public byte[] EditValue
        {
            get => editValue;
            set => SetValuePersistent(ref editValue, value);
        }

        /// <summary>
        /// Gets or sets the flag whether object has changed;.
        /// </summary>
        [ModelProperty(PropertyAlias = "d")]
        public bool Dirty
        {
            get => dirty;
            set => SetValuePersistent(ref dirty, value);
        }
    }
}
