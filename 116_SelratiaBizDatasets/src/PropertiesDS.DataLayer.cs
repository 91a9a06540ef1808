namespace Selratia.Biz.Datasets
{
    // Hand-kept piece of the generated PropertiesDS: what the data layer and the desktop call.
    public partial class PropertiesDS
    {
        public partial class RetrieveCriteriaDataTable
        {
            /// <summary>
            /// Adds a criterion for the record without a sequence: Record_Sequence stays null, so
            /// the properties of every sequence of the record are retrieved.
            /// </summary>
            public RetrieveCriteriaRow AddRetrieveCriteriaRow(int ID, string TableName, System.Guid Record_OID)
            {
                RetrieveCriteriaRow row = NewRetrieveCriteriaRow();
                row.ID = ID;
                row.TableName = TableName;
                row.Record_OID = Record_OID;
                Rows.Add(row);
                return row;
            }
        }
    }
}
