/*
 * Holds one table's name, column list and JSON rows, and turns each row into a parenthesized,
 * comma-separated SQL value tuple. For each row, the columns are visited in list order. The row's
 * property for each column name is formatted by JsonConversionService and then passed, together
 * with the column type, through its SQL conversion.
 */
using Newtonsoft.Json.Linq;

namespace Selratia.BrandAndDesign.Backend.Services;

internal class TableData
{
	public readonly string Name;
	public readonly List<TableColumn> Columns;
	public readonly JArray TableRowsJArray;
	private readonly JsonConversionService jsonConversionService;

	public TableData(string tableName, List<TableColumn> columns, JArray tableRowsJArray,
	                 JsonConversionService jsonConversionService)
	{
		Name = tableName;
		Columns = columns;
		TableRowsJArray = tableRowsJArray;
		this.jsonConversionService = jsonConversionService;
	}

	/// <summary>
	/// Returns one string per JSON row, in row order. A row with values for columns a and b yields
	/// "(A,B)", where A and B are the converted values.
	/// </summary>
	public List<string> ValuesAsSqlString() =>
		TableRowsJArray.Select(token => ReadRowData(Columns, token)).ToList();

	private string ReadRowData(List<TableColumn> columns, JToken tableRowJToken)
	{
		// A column that is missing from the row becomes an empty-string token instead of null, so
		// every tuple has exactly one entry per column.
		List<Tuple<JToken, string>> tokensAndTypes = columns
		                                             .Select(column => new Tuple<JToken, string>(
			                                             tableRowJToken[column.ColumnName] ?? "",
			                                             column.ColumnType))
		                                             .ToList();

		List<string> rowsInString = tokensAndTypes.Select(FormatStringByTokenType).ToList();
		var result = $"({string.Join(',', rowsInString)})";
		return result;
	}

	private string FormatStringByTokenType(Tuple<JToken, string> jTokenAndType)
	{
		JToken jToken = jTokenAndType.Item1;
		string columnType = jTokenAndType.Item2;

		string result = jsonConversionService.FormatStringByTokenType(jToken);
		// The column type is applied only after the generic token formatting, so the SQL
		// conversion receives both the formatted text and the raw token.
		result = jsonConversionService.SetSqlConversion(columnType, result, jToken);
		return result;
	}

	internal class TableColumn
	{
		public TableColumn(string columnName, string columnType)
		{
			ColumnName = columnName;
			ColumnType = columnType;
		}

		public string ColumnName { get; }
		public string ColumnType { get; }
	}
}
