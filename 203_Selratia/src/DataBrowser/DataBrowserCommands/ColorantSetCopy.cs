/*
 * Turns one colorant set and the data tied to it into a single pipe-delimited string for copying.
 * A fresh list dataset receives only the chosen set row and its ingredient and sub-industry child
 * rows. The expert system, the calibration samples with their backings, the supplier and the full
 * colorant set dataset are then loaded by the set's OID. Item, supplier, user-group and price
 * links are stripped from the ingredients, and list ingredients that have no match are dropped.
 * Each dataset is compressed, the database info XML is appended, and errors go to the caller's
 * handler.
 */
using System;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.Data.ColorantSet;
using Selratia.Data.Recipe;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Services.Compressors;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class ColorantSetCopy
{
    private readonly DatabaseInfoCreator databaseInfoCreator;

    public ColorantSetCopy(DatabaseInfoCreator databaseInfoCreator)
    {
        this.databaseInfoCreator = databaseInfoCreator;
    }

    /// <summary>
    /// The result has seven fields: key|list|expert system|colorant set|samples|supplier|database
    /// info XML. A null colSetRow, like any other failure, throws inside the try, reaches the
    /// handler and yields "".
    /// </summary>
    public string ExecuteString(string key, ColorantSetListDS.ColorantSetRow colSetRow,
        OverrideFatalError colorantSetCopyErrorHandler)
    {
        // A new dataset, so that only this set's rows are exported and not the whole cached list.
        ColorantSetListDS colDS = new ColorantSetListDS();
        try
        {
            // ImportRow copies the row's values into the matching table of colDS.
            colDS.ColorantSet.ImportRow(colSetRow);
            foreach (ColorantSetListDS.ColorantSet_IngredientRow colIngrRow in colSetRow
                         .GetColorantSet_IngredientRows())
            {
                colDS.ColorantSet_Ingredient.ImportRow(colIngrRow);
            }

            foreach (ColorantSetListDS.SubIndustry_ColorantSetRow subIndustryColorantSetRow in colSetRow
                         .GetSubIndustry_ColorantSetRows())
            {
                colDS.SubIndustry_ColorantSet.ImportRow(subIndustryColorantSetRow);
            }

            ExpertSystemAdminDS expSysDS = ExpertSystem.GetExpertSystemForExport(colSetRow.ColorantSet_OID);
            SampleDS sampleDS = Samples.GetSampleByColorantSetWithIngredientCalibration(colSetRow.ColorantSet_OID);
            // Backings are fetched for the calibration samples, and then the samples themselves
            // are merged in, so one dataset carries both.
            SampleDS colSetBackingSamples = Samples.GetBackingsForSamples(sampleDS);
            colSetBackingSamples.Merge(sampleDS);
            SupplierDS supDS = Suppliers.GetSupplier(colSetRow.ColorantSet_OID);
            ColorantSetDS colSetDs = ColorantSets.GetColorantSetDs(colSetRow.ColorantSet_OID);
            // Clearing these references on each ingredient means the copied data carries no item,
            // supplier, user-group or price links.
            foreach (ColorantSetDS.IngredientRow ingrRow in colSetDs.Ingredient)
            {
                ingrRow.SetItem_Ingredient_OIDNull();
                ingrRow.SetItem_OIDNull();
                ingrRow.SetItemNumberNull();
                ingrRow.SetItemNameNull();
                ingrRow.SetAlias_SupplierNull();
                ingrRow.SetSupplier_Item_OIDNull();
                ingrRow.SetColibriUserGroup_OIDNull();
                ingrRow.SetIngredient_UserGroup_Price_OIDNull();
            }

            // Keeps only list ingredient rows whose Ingredient_OID appears in colSetDs.Ingredient.
            // For example, a row whose OID is absent there gets a view with Count 0 and is marked
            // deleted.
            foreach (ColorantSetListDS.ColorantSet_IngredientRow ingrRow in colDS.ColorantSet_Ingredient)
            {
                DataView copyView = new DataView(colSetDs.Ingredient,
                    $"Ingredient_OID = '{ingrRow.Ingredient_OID}'", "",
                    DataViewRowState.CurrentRows);
                if (copyView.Count == 0)
                {
                    ingrRow.Delete();
                }
            }

            // AcceptChanges removes the rows marked deleted and commits the rest, so the
            // compressed list has only surviving rows and no pending state.
            colDS.AcceptChanges();
            return $"{key}|{StreamCompressor.Compress(colDS)}|{StreamCompressor.Compress(expSysDS)}|"
                   + $"{StreamCompressor.Compress(colSetDs)}|{StreamCompressor.Compress(colSetBackingSamples)}|"
                   + $"{StreamCompressor.Compress(supDS)}|"
                   + $"{databaseInfoCreator.CreateDatabaseInfoDs().GetXml()}";
        }
        catch (Exception e)
        {
            // Unless the handler throws, execution falls through to the empty-string return below.
            colorantSetCopyErrorHandler(e);
        }

        return "";
    }
}
