/*
 * Base for connection settings stores: a get-only list created empty in the constructor, plus a
 * Save each store implements.
 */
namespace Selratia.Persistence.FilePersistence
{
    using System.Collections.Generic;
    using Selratia.Domain.FileEntities.Settings;

    public abstract class ColibriDbConnectionsSettings
    {
        public List<ColibriDatabaseConnection> Connections { get; }

        protected ColibriDbConnectionsSettings()
        {
            Connections = new List<ColibriDatabaseConnection>();
        }

        public abstract void Save();
    }
}
