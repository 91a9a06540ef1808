/*
 * Holds the settings that locate one file container: a display name, the kind of storage, a URI, a
 * connection string and a container name. Each setter passes its backing field by ref to
 * SetValuePersistent from ModelBase instead of assigning it, so every change goes through the base
 * class. Each property also carries an explicit short ModelProperty alias that is independent of
 * the property name.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.CustomProperty
{
    public class FileContainerSettings : ModelBase
    {
        private string name;
        private FileContainerTypeEnum fileContainerType;
        private string uri;
        private string connectionString;
        private string container;

        [ModelProperty(PropertyAlias = "n")]
        public string Name
        {
            get => name;
            set => SetValuePersistent(ref name, value);
        }

        /// <summary>
        /// The property has the same name as its type, so inside this class the name
        /// FileContainerTypeEnum can mean either one, and C# resolves it from the context in which
        /// it is used.
        /// </summary>
        [ModelProperty(PropertyAlias = "fct")]
        public FileContainerTypeEnum FileContainerTypeEnum
        {
            get => fileContainerType;
            set => SetValuePersistent(ref fileContainerType, value);
        }

        [ModelProperty(PropertyAlias = "u")]
        public string Uri
        {
            get => uri;
            set => SetValuePersistent(ref uri, value);
        }

        [ModelProperty(PropertyAlias = "cs")]
        public string ConnectionString
        {
            get => connectionString;
            set => SetValuePersistent(ref connectionString, value);
        }

        [ModelProperty(PropertyAlias = "c")]
        public string Container
        {
            get => container;
            set => SetValuePersistent(ref container, value);
        }
    }
}
