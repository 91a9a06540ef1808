using System.Data;

namespace Selratia.XSLT.DataSetNavigator;

public enum DataSetPositionType {
    DataSet = 0,
    Row = 1,
    Cell = 2
}

/// <summary>
/// The position type says which getters have meaning; a DataSet position carries no row and no
/// column index.
/// </summary>
public interface IDataSetPosition {
    DataSetPositionType GetPositionType();
    DataSet GetDataSet();
    DataRow GetDataRow();
    int GetDataColumnIndex();
}
