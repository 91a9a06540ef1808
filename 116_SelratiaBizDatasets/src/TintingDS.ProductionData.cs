/*
 * Adds a fully filled ProductionData row in a single call, taking thirty column values as
 * arguments. The arguments are gathered into an object array in column order. That array is
 * written into a new row, and the row is appended to the table and returned.
 */
namespace Selratia.Biz.Datasets {
    // Hand-kept: the AddProductionDataRow form every caller uses (the business objects, the dispenser), over the columns in the
    // order the callers pass them; NumberPrintedLabels (used by the dispenser) stays null.
    public partial class TintingDS {
        public partial class ProductionDataDataTable {
            public ProductionDataRow AddProductionDataRow(
                        System.Guid ProductionData_OID, 
                        System.Guid Folder_OID, 
                        System.Guid CanData_OID, 
                        System.Guid Result_OID, 
                        int ResultSequence, 
                        string RecipeID, 
                        string CustomerName, 
                        double TotalAmount, 
                        string OrderNumber, 
                        string CanName, 
                        int State, 
                        System.DateTime CreationDate, 
                        System.DateTime DueDate, 
                        System.DateTime ProducedDate, 
                        string ColorPreview, 
                        double PrefilledAmount, 
                        System.Guid ColorantSet_OID, 
                        System.Guid Machine_OID, 
                        string MachineName, 
                        double CanAmount, 
                        System.DateTime ModificationDate, 
                        string FolderName, 
                        string ColorantSetName, 
                        string ResultName, 
                        int NumberOfCans, 
                        int NumberProducedCans, 
                        string PartialDispensedInfo, 
                        string ColibriUser, 
                        int DosageUnit, 
                        double Cost) {
                // NewRow builds the row with the table's column defaults, and the cast holds
                // because this typed table creates its rows as ProductionDataRow.
                ProductionDataRow rowProductionDataRow = ((ProductionDataRow)(this.NewRow()));
                // Each value goes to the column at the same index, so adding, removing or moving a
                // column in the table means changing this list and the parameters to match.
                // Columns past the thirtieth value keep what NewRow gave them. A value that its
                // column's type cannot take makes this assignment throw, before the row is added.
                rowProductionDataRow.ItemArray = new object[] {
                        ProductionData_OID,
                        Folder_OID,
                        CanData_OID,
                        Result_OID,
                        ResultSequence,
                        RecipeID,
                        CustomerName,
                        TotalAmount,
                        OrderNumber,
                        CanName,
                        State,
                        CreationDate,
                        DueDate,
                        ProducedDate,
                        ColorPreview,
                        PrefilledAmount,
                        ColorantSet_OID,
                        Machine_OID,
                        MachineName,
                        CanAmount,
                        ModificationDate,
                        FolderName,
                        ColorantSetName,
                        ResultName,
                        NumberOfCans,
                        NumberProducedCans,
                        PartialDispensedInfo,
                        ColibriUser,
                        DosageUnit,
                        Cost};
                // The row joins the table only here, after every value is set, and the caller gets
                // back that same attached row.
                this.Rows.Add(rowProductionDataRow);
                return rowProductionDataRow;
            }
        }
    }
}
