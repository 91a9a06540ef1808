
namespace Selratia.Domain.FileEntities.Settings
{
    /// <summary>
    /// Comparer for sorting <see cref="DatabaseDS.DatabaseInfoRow"/> by <see cref="DatabaseDS.DatabaseInfoRow.LastConnectionDateTime"/> descending.
    /// </summary>
    public class DatabaseInfoRowDateComparer : IComparer<DatabaseDS.DatabaseInfoRow>
    {
        public int Compare(DatabaseDS.DatabaseInfoRow x, DatabaseDS.DatabaseInfoRow y)
        {
            // Operands are swapped so the most recent connection sorts first; a row whose date is
            // later than another's compares as smaller.
            return y.LastConnectionDateTime.CompareTo(x.LastConnectionDateTime);
        }
    }
}
