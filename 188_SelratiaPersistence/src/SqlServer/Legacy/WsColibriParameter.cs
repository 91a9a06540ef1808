/*
 * Field-backed IDataParameter holding a name, source column, direction, database type, row version
 * and value. Defaults are DbType.Object, Input, empty name and column, Current and a null value.
 * IsNullable is fixed to true by a constant and has no setter. WsColibriParameterCollection
 * identifies these parameters by ParameterName.
 */
using System.Data;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class WsColibriParameter : System.Data.IDataParameter
    {
        private DbType dbType = DbType.Object;
        private ParameterDirection paramDir = ParameterDirection.Input;
        private string parameterName = "";
        private string sourceColumn = "";
        private DataRowVersion rowVersion = DataRowVersion.Current;
        private const bool Nullable = true ;
        private object value = null;

        
        public DbType DbType
        {
            get { return dbType; }
            set { dbType = value; }
        }

        public ParameterDirection Direction
        {
            get { return paramDir; }
            set { paramDir = value; }
        }

        public bool IsNullable
        {
            get { return Nullable; }
        }

        public string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value; }
        }

        public string SourceColumn
        {
            get { return sourceColumn; }
            set { sourceColumn = value; }
        }

        public DataRowVersion SourceVersion
        {
            get { return rowVersion;}
            set { rowVersion = value;}
        }

        public object Value
        {
            get { return value;}
            set { this.value = value; }
        }
    }
}
