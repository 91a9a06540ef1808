/*
 * Persists the connection settings as indented JSON at a given path and reads them back with
 * Json.NET.
 */
namespace Selratia.Persistence.FilePersistence
{
    using System.IO;
    using System.Runtime.Serialization;
    using Selratia.Domain.FileEntities.Settings;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class ColibriDbConnectionSettingsLocalFile : ColibriDbConnectionsSettings
    {
        /// <summary>
        /// The private setter keeps it fixed after construction; Load assigns it explicitly once
        /// deserialisation is done.
        /// </summary>
        [IgnoreDataMember]
        public string DbConfigFilePath { get; private set; }

        public ColibriDbConnectionSettingsLocalFile(string dbConfigFilePath)
        {
            DbConfigFilePath = dbConfigFilePath;
        }

        public override void Save()
        {
            using (var sw = new StreamWriter(DbConfigFilePath))
            {
                // The object is serialised, parsed back into a JToken and re-emitted with
                // indentation. The StreamWriter replaces any existing file content at the path.
                sw.Write(JToken.Parse(JsonConvert.SerializeObject(this)).ToString(Formatting.Indented));
            }
        }

        public static ColibriDbConnectionSettingsLocalFile Load(string dbConfigFilePath)
        {
            string jsonString;
            using (var sr = new StreamReader(dbConfigFilePath))
            {
                jsonString = sr.ReadToEnd();
            }

            // The path is set afterwards because it comes from the argument, not from the file
            // content.
            var result = JsonConvert.DeserializeObject<ColibriDbConnectionSettingsLocalFile>(jsonString);
            result.DbConfigFilePath = dbConfigFilePath;
            return result;
        }
    }
}
