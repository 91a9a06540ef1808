/*
 * Turns a JSON array of rows into SQL tuple strings, one per row. ValuesAsSqlString passes each
 * row to ReadRowData, which looks up every declared column by name and formats each value through
 * JsonConversionService. The values are joined inside parentheses in the order of Columns.
 */
using Newtonsoft.Json.Linq;
using System.Data;

namespace Selratia.ColorHub.Services
{
    internal class TableData
    {
        public TableData(string tableName, List<TableColumn> columns, JArray tableRowsJArray, JsonConversionService jsonConversionService)
        {
            Name = tableName;
            Columns = columns;
            TableRowsJArray = tableRowsJArray;
            this.jsonConversionService = jsonConversionService;
        }

        public List<string> ValuesAsSqlString()
        {
            return TableRowsJArray.Select(token => ReadRowData(Columns, token)).ToList();
        }

        private string ReadRowData(List<TableColumn> columns, JToken tableRowJToken)
        {
            // A missing property falls back to an empty-string token, so each tuple keeps one
            // value per column, e.g. columns [a,b] with row {"a":1} still produce two elements.
            var columnDataMapping = columns.Select(column => new Tuple<JToken, string>(tableRowJToken[column.ColumnName] ?? "", column.ColumnType)).ToList();
            var rowElementsAsStrings = columnDataMapping.Select(FormatStringByTokenType).ToList();
            return $"({string.Join(',', rowElementsAsStrings)})";
        }

        private string FormatStringByTokenType(Tuple<JToken, string> jTokenAndType)
        {
            var (jToken, columnType) = jTokenAndType;
            // Generic formatting of the token comes first, and the column-type conversion then
            // adjusts that string, with the raw token also available to it.
            var formattedString = jsonConversionService.FormatStringByTokenType(jToken);
            formattedString = jsonConversionService.SetSqlConversion(columnType, formattedString, jToken);
            return formattedString;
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

        public readonly string Name;
        public readonly List<TableColumn> Columns;
        public readonly JArray TableRowsJArray;
        private readonly JsonConversionService jsonConversionService;
    }
}
