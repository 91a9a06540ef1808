/*
 * Reads a recipe's ingredients from an external file into two dictionaries, one keyed by
 * ingredient ID and one by ingredient name. The stylesheet path, file pattern and parsing options
 * all come from the UserSettings singleton. A typed-dataset XSL transformer turns the file into
 * ingredient rows. Any failure is shown as a fatal error instead of being thrown, so callers get
 * whatever was collected before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Interfaces.C1;
using Selratia.Domain.Tuples;
using Selratia.Ui.Message.Windows;
using Selratia.XSLT;

namespace Selratia.RecipeImport
{
    public class RecipeImportEnterprise : IRecipeImportEnterprise
    {
        public void ImportRecipe(out Dictionary<string, DispensedIngredient> ingredientsById,
                                 out Dictionary<string, DispensedIngredient> ingredientsByName, string recipeName)
        {
            // Both outputs are created before the try, so the caller receives non-null
            // dictionaries even when reading fails.
            ingredientsById = new Dictionary<string, DispensedIngredient>();
            ingredientsByName = new Dictionary<string, DispensedIngredient>();
            try
            {
                UserSettings userSettings = UserSettings.Instance;
                Stream xslStream = new FileStream(userSettings.ImportStyleSheet, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite);
                TypedDataSetXSLTransformer<ExportRecipeDS> transformer = new TypedDataSetXSLTransformer<ExportRecipeDS>
                {
                    ImportFormat = userSettings.ImportRecipeFormat,
                    LineSeparator = userSettings.ImportRecipeLineSeparator,
                    ElementSeparator = userSettings.ImportRecipeElementSeparator,
                    MainElements = userSettings.ImportRecipeMainElements,
                    IgnoreLines = userSettings.ImportRecipeIgnoreLines,
                    UseFirstLine = userSettings.ImportRecipeUseFirstLine,
                    NumberOfLines = userSettings.ImportRecipeNumberOfLines
                };
                transformer.Load(xslStream);
                System.String fileName = userSettings.ImportFile;
                fileName = fileName.Replace("*", recipeName);
                foreach (ExportRecipeDS.IngredientRow row in transformer.TransformFile(fileName).Ingredient)
                {
                    double amount;
                    // Parsed with invariant culture and float style, which allows no group
                    // separators. "2.5" gives 2.5, while "2,5" or empty text fails and becomes 0.
                    amount = Double.TryParse(row.AmountWeight, NumberStyles.Float, CultureInfo.InvariantCulture, out amount) ? amount : 0;
                    // Rows without an ID are keyed by name. Add throws on a repeated key, which
                    // ends the loop through the catch below.
                    if (row.IsIngredientIDNull())
                    {
                        ingredientsByName.Add(row.IngredientName, new DispensedIngredient
                        {
                            ProductCode = row.IngredientName,
                            Amount = amount
                        });
                    }
                    else
                    {
                        ingredientsById.Add(row.IngredientID, new DispensedIngredient
                        {
                            ProductCode = row.IngredientID,
                            Amount = amount
                        });
                    }
                }
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }
    }
}
