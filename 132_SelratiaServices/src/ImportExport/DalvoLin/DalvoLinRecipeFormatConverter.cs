/*
 * Reads recipes from the first worksheet of an Excel workbook and writes them out as delimited
 * text lines. Reading skips the header row and maps the first five columns of each later row to a
 * recipe name plus one component (RLC number, CRS number, name, amount). Rows that share a name
 * are merged into a single recipe. Reading stops at the first row whose five cells are all absent.
 * Writing emits one line per recipe, with all of its components flattened after the name.
 */
using Selratia.Domain.ImportExport.DalvoLin;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;

using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;


namespace Selratia.Services.ImportExport.DalvoLin;

public class DalvoLinRecipeFormatConverter : IDalvoLinConverter
{
    private readonly IColibriLoggerSingleton logger;

    public DalvoLinRecipeFormatConverter(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    public List<DalvoLinRecipe> ReadRecipesFromExcelFile(Stream stream)
    {
        var dalvoLinRecipes = new List<DalvoLinRecipe>();

        // The package is opened read-only, so nothing is written back to the caller's stream.
        using (SpreadsheetDocument doc = SpreadsheetDocument.Open(stream, false))
        {
            WorkbookPart? workbookPart = doc.WorkbookPart;
            SheetData sheetData;

            try
            {
                sheetData = ExcelService.GetFirstChildSheetData(ExcelService.GetFirstWorksheetPart(workbookPart));
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // If the first worksheet or its sheet data cannot be obtained, the error is logged
                // and an empty list is returned instead of throwing.
                return dalvoLinRecipes;
            }

            bool isFirstRow = true;
            foreach (Row row in sheetData.Elements<Row>())
            {
                string? recipeNameCellValue;
                // ignore first row
                if (isFirstRow)
                {
                    isFirstRow = false;
                    continue;
                }

                List<Cell> cells = row.Descendants<Cell>().ToList();

                // Five columns are read per row; cells are placed by their column reference, and
                // blank cells missing from the XML read as empty.
                var rowCells = new Cell?[5];
                for (int i = 0; i < cells.Count; i++)
                {
                    // The column comes from the cell reference, e.g. "C7" gives column C, number
                    // 3, index 2. Only cells without a reference fall back to their position
                    // within the row. Cells past column E are dropped.
                    int column = cells[i].CellReference == null ? i : ExcelService.ExcelColumnNameToNumber(ExcelService.ExtractColumnNameFromCellReference(cells[i])) - 1;
                    if (column >= 0 && column < rowCells.Length)
                    {
                        rowCells[column] = cells[i];
                    }
                }

                // Returns null for a column that has no cell, which the end-of-data check below
                // relies on.
                string? ReadCell(int column) => rowCells[column] == null ? null : ExcelService.GetCellValue(workbookPart!, rowCells[column]!);

                recipeNameCellValue = ReadCell(0);
                string? rlcNumberCellConstant = ReadCell(1);
                string? crsNumberCellConstant = ReadCell(2);
                string? solidRecipeNameCellValue = ReadCell(3);
                string? amoutCellValue = ReadCell(4);

                // if all cells in this row are empty -> break and don't process the row
                if (recipeNameCellValue == null && rlcNumberCellConstant == null &&
                    crsNumberCellConstant == null && solidRecipeNameCellValue == null && amoutCellValue == null)
                {
                    // This stops the whole read rather than skipping the row, so anything below
                    // the first fully absent row is ignored.
                    break;
                }

                // Rows with the same name are grouped into one recipe, so a recipe's component
                // rows need not be adjacent; a recipe with a null name groups with no later row.
                DalvoLinRecipe? recipe = dalvoLinRecipes.Count == 0 ? null : dalvoLinRecipes.SingleOrDefault(hir => hir.Name != null && hir.Name.Equals(recipeNameCellValue));

                if (recipe == null)
                {
                    recipe = new DalvoLinRecipe
                    {
                        Name = recipeNameCellValue,
                        SolidRecipes = new()
                    };

                    dalvoLinRecipes.Add(recipe);
                }

                // Each data row adds exactly one component to the matched or newly created recipe.
                var solidRecipeObject = new DalvoLinSolidRecipe
                {
                    RlcNumber = rlcNumberCellConstant,
                    CrsNumber = crsNumberCellConstant,
                    Name = solidRecipeNameCellValue,
                    Amount = double.TryParse(amoutCellValue, out double amount) ? amount : 0
                };

                recipe.SolidRecipes.Add(solidRecipeObject);
            }

            return dalvoLinRecipes;
        }
    }

    /// <summary>
    /// Each recipe gives a line made of its name, then four fields per component, each followed by
    /// the delimiter. For example, recipe "A" with one component (R1, C1, N1, 2.5) gives
    /// "A;R1;C1;N1;2.5;". Null fields become empty, and the amount is formatted in the current
    /// culture.
    /// </summary>
    public void WriteRecipesToCsvFile(List<DalvoLinRecipe> dalvoLinRecipes, Stream stream, string delimiter = ";")
    {
        string Convert(DalvoLinSolidRecipe solidRecipe)
        {
            return solidRecipe.RlcNumber + delimiter + solidRecipe.CrsNumber + delimiter + solidRecipe.Name + delimiter + solidRecipe.Amount + delimiter;
        }

        // Disposing or closing the writer also closes the caller's stream, so the stream cannot be
        // used after this method returns.
        using (StreamWriter streamWriter = new(stream))
        {
            foreach (DalvoLinRecipe dalvoLinRecipe in dalvoLinRecipes)
            {
                string dalvoLinRecipeLine = dalvoLinRecipe.Name + delimiter;

                foreach (DalvoLinSolidRecipe dalvoLinSolidRecipe in dalvoLinRecipe.SolidRecipes)
                {
                    dalvoLinRecipeLine += Convert(dalvoLinSolidRecipe);
                }

                streamWriter.WriteLine(dalvoLinRecipeLine);
            }

            streamWriter.Close();
        }
    }
}
