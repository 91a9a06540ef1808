/*
 * Tests three import/export helpers. LargoLrfWriter writes a recipe that LargoLrfReader must read
 * back field by field. DalvoLinRecipeFormatConverter reads a spreadsheet built in memory with the
 * Open XML SDK. ImportExportHelper assigns product ids when some are overridden. Each test builds
 * its input by hand, runs one call and checks the result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport.Largo;
using Selratia.Services.ImportExport;
using Selratia.Services.ImportExport.Largo;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Xunit;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;
using Selratia.Services.ImportExport.DalvoLin;

namespace Enterprise.Tests
{
    public class ServicesImportExportTests
    {
        [Fact]
        public void LargoLrfRecipeWrittenByTheExporterIsReadBackByTheLrfReader()
        {
            // A predicted recipe as the matching leaves it: two ingredient lines and one measurement
            // with a 400..700/10 nm spectrum that the writer converts to the file's 360..740/20 nm.
            var spectral = new double[31];
            // Index i stands for 400 + 10·i nm with value 0.30 + 0.01·i, so 400 nm holds 0.30 and
            // 700 nm (i = 30) holds 0.60.
            for (int i = 0; i < spectral.Length; i++) spectral[i] = 0.30 + 0.01 * i;
            var measurement = new Measurement();
            measurement.AddOverWhiteSpectrum(new OverwhiteSpectrum { SpectralData = spectral });
            var predicted = new Sample { L = 52.5, a = 31.25, b = -12.5 };
            predicted.AddMeasurement(measurement);
            predicted.AddSolidRecipe(new SolidRecipe { IngredientType = IngredientType.Colorant, IngredientName = "Red", ProductCode = "RED-01", FormulationConcentration = 1.0 });
            predicted.AddSolidRecipe(new SolidRecipe { IngredientType = IngredientType.Industrial, IngredientName = "Base", ProductCode = "BASE-LONG-CODE", FormulationConcentration = 3.0 });
            var recipe = new Result { Name = "R-4711", Memo = "round trip", ModificationDate = new DateTime(2024, 3, 5) };
            recipe.SetPredictedSample(predicted);

            // All three maps are keyed by recipe.Oid. The first supplies the colorant set and
            // customer read back below, the third the product id 42 and an alias, and the second
            // is left empty.
            var parameter = new LargoExportParameter(
                new Dictionary<Guid, Tuple<string, string>> { { recipe.Oid, Tuple.Create("SET-A", "Customer X") } },
                new Dictionary<Guid, Tuple<int, string>>(),
                new Dictionary<Guid, Tuple<int, string>> { { recipe.Oid, Tuple.Create(42, "alias") } });
            // CompleteAdding marks the queue as finished, so a consumer draining it stops after
            // the single recipe instead of waiting for more.
            var queue = new BlockingCollection<Result>(10);
            queue.Add(recipe);
            queue.CompleteAdding();

            // A fresh name per run keeps runs from sharing the file. The finally block deletes it
            // even when an assertion fails.
            var path = Path.Combine(Path.GetTempPath(), "largo_" + Guid.NewGuid().ToString("N") + ".lrf");
            try
            {
                // Without the product code update neither the handler, the repository nor the logger is used.
                var writer = new LargoLrfWriter(new SpectrumHelper(), new ExportExceptionHandler(), null, null, null);
                writer.WriteRecipesToStreamAsync(queue, false, new List<CanData>(), new FileStream(path, FileMode.Create), parameter, -1)
                      .GetAwaiter().GetResult();

                LargoLrfHeader header;
                IList<LargoLrfRecipe> read;
                using (var reader = new BinaryReader(File.OpenRead(path)))
                {
                    header = LargoLrfReader.ReadHeader(reader);
                    read = LargoLrfReader.ReadRecipes(reader);
                }

                Assert.Equal(1, header.RecipeAmount);
                Assert.Equal("Colibri Export", header.FileDescription);
                var back = Assert.Single(read);
                Assert.Equal("R-4711", back.Number);
                Assert.Equal("R-4711", back.Name);
                Assert.Equal("Customer X", back.Customer);
                Assert.Equal("round trip", back.Remark);
                Assert.Equal("SET-A", back.ColorantSet);
                Assert.Equal(new DateTime(2024, 3, 5), back.Date);
                Assert.Equal(42, back.ProductId);
                Assert.Equal("CRIIL", back.SpMode);
                // Industrial line first, names cut to the 10-character slot.
                Assert.Equal(2, back.IngredientsCount);
                // BASE-LONG-CODE has 14 characters; only the first 10 are kept.
                Assert.Equal("BASE-LONG-", back.Ingredients[0].Name);
                Assert.Equal(3.0f, back.Ingredients[0].Concentration);
                Assert.Equal("RED-01", back.Ingredients[1].Name);
                Assert.Equal(1.0f, back.Ingredients[1].Concentration);
                // Scaled concentrations are shares of the total 3.0 + 1.0 = 4.0: 3.0 / 4.0 = 75 %
                // and 1.0 / 4.0 = 25 %.
                Assert.Equal(75.0f, back.Ingredients[0].ScaledConcentration, 3);
                Assert.Equal(25.0f, back.Ingredients[1].ScaledConcentration, 3);
                Assert.Equal(52.5, back.CieL, 3);
                Assert.Equal(31.25, back.CieA, 3);
                Assert.Equal(-12.5, back.CieB, 3);
                // 360 to 740 nm in 20 nm steps gives (740 − 360) / 20 + 1 = 20 values.
                Assert.Equal(20, back.Spectrum.Length);
                // 400 nm is the third value of the 360/20 nm layout; the stored shorts keep four decimals.
                for (int k = 0; k <= 15; k++)
                    Assert.Equal(0.30 + 0.02 * k, back.Spectrum[2 + k], 3);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DalvoLinReaderKeepsTheColumnsWhenABlankCellIsLeftOutOfTheRow()
        {
            // Excel leaves the blank CRS cell C2 out of the row; the later cells keep their columns.
            var stream = new MemoryStream();
            // Disposing the document writes the package into the stream, which must happen before
            // the stream is rewound and read.
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Spreadsheet.Workbook();
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                var sheetData = new Spreadsheet.SheetData();
                worksheetPart.Worksheet = new Spreadsheet.Worksheet(sheetData);
                workbookPart.Workbook.AppendChild(new Spreadsheet.Sheets(new Spreadsheet.Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Sheet1" }));
                foreach (var cells in new[]
                {
                    new[] { ("A1", "Recipe"), ("B1", "RLC"), ("C1", "CRS"), ("D1", "Colorant"), ("E1", "Amount") },
                    new[] { ("A2", "R1"), ("B2", "RLC-7"), ("D2", "Red"), ("E2", "3") },
                })
                {
                    var row = new Spreadsheet.Row();
                    foreach (var (reference, text) in cells)
                        row.Append(new Spreadsheet.Cell { CellReference = reference, DataType = Spreadsheet.CellValues.String, CellValue = new Spreadsheet.CellValue(text) });
                    sheetData.Append(row);
                }
            }
            stream.Position = 0;

            // The converter gets null for its dependency, so reading a file must not touch it.
            var recipe = Assert.Single(new DalvoLinRecipeFormatConverter(null!).ReadRecipesFromExcelFile(stream));

            var line = Assert.Single(recipe.SolidRecipes);
            Assert.Equal("RLC-7", line.RlcNumber);
            Assert.Null(line.CrsNumber);
            Assert.Equal("Red", line.Name);
            Assert.Equal(3d, line.Amount);
        }

        [Fact]
        public void AProductIdOverriddenLaterDoesNotRepeatAGeneratedOne()
        {
            var first = Guid.NewGuid();
            var second = Guid.NewGuid();
            var recipes = new Dictionary<Guid, Tuple<string, string>> { [first] = Tuple.Create("P1", "S1"), [second] = Tuple.Create("P2", "S1") };

            var ids = new ImportExportHelper(null, null, null).GetOverwrittenProductIds(recipes, new Dictionary<string, int> { ["P2"] = 100 });

            // P2's override of 100 is kept. The other recipe is expected to get 200, so a
            // generated id does not repeat the overridden one.
            Assert.Equal(100, ids[second].Item1);
            Assert.Equal(200, ids[first].Item1);
        }
    }
}
