/*
 * Exports ingredient costs to an XML text file and builds the ingredient data that such an export
 * uses. Export copies each non-deleted ingredient row of the inherited ColorantSetDS into an
 * IngredientCostDS. It runs that dataset through the XSLT supplied by CostImportExportXsl under
 * the invariant culture, then writes the resulting text to ExportFileName, replacing any existing
 * file. GetColorantSetsForCostExport is a static helper that loads every ingredient with its
 * prices and returns a ColorantSetDS with one row per ingredient name. In that result, Price holds
 * the given user group's price where one is set and otherwise the global price.
 */
using System;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.XSLT;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Images;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.DataImport.ImportExport
{
	/// <summary>
	/// Class to export an ingredient dataset as xml.
	/// </summary>
	public class CostExport : CostImportExport
	{
		/// <summary>
		/// The exportFileName.
		/// </summary>
		private string exportFileName;

      /// <summary>
      /// Gets or sets the
		/// <see cref="ExportFileName"/> property.
      /// </summary>
      /// <value>The ExportFileName</value>
      public string ExportFileName
      {
         get { return this.exportFileName; }
         set { this.exportFileName = value; }
      }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="exportFileName"></param>
		public CostExport(string exportFileName)
		{
			this.exportFileName = exportFileName;


		}
		
		/// <summary>
		/// Main export routine.
		/// </summary>
		public void Export()
		{
			// Both checks run before any dataset or file work, so a missing file name or dataset
			// throws ArgumentException and leaves any existing export file untouched.
			if(exportFileName == null)
				throw new ArgumentException("ExportFileName must not be null!");


			if( colorantSetDS == null)
				throw new ArgumentException("ColorantSetDS must not be null!");

			IngredientCostDS ingredientCostDs = new IngredientCostDS();
			
			// Deleted rows are skipped because reading column values of a deleted DataRow throws.
			foreach(ColorantSetDS.IngredientRow ingRow in colorantSetDS.Ingredient){
				if( ingRow.RowState != System.Data.DataRowState.Deleted){
					// Null product code and item number are written as empty strings so the cost
					// row never receives a null for them.
					string productCode =  ingRow.IsProductCodeNull()?"": ingRow.ProductCode;
					// The trade name is preferred; a null or empty trade name falls back to Name,
					// e.g. TradeName "" and Name "Red" gives "Red".
					string ingName = ( ingRow.IsTradeNameNull() || ingRow.TradeName.Length==0 )? ingRow.Name:ingRow.TradeName;
					string itemNumber = ingRow.IsItemNumberNull()?"":ingRow.ItemNumber;
					ingredientCostDs.IngredientCost.AddIngredientCostRow(productCode, ingName, ingRow.GlobalPrice, itemNumber, ingRow.Price);
				}
			}

			// The culture is switched to invariant while transforming so numbers are written with
			// '.' as decimal separator whatever the user's locale, e.g. 1.5 rather than "1,5"; the
			// import side parses under the same culture.
			CultureInfo old__CI= System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture =  System.Globalization.CultureInfo.InvariantCulture;
			DataSetXSLTransformer x = new DataSetXSLTransformer();

			Stream resourceStream = CostImportExportXsl.GetXsltStream();

			x.Load(resourceStream);

			String xdoc = x.Transform(ingredientCostDs);
			Thread.CurrentThread.CurrentCulture= old__CI;

			// The attributes are reset to Normal first because File.Delete refuses a read-only
			// file.
			if( System.IO.File.Exists( exportFileName)){
				System.IO.File.SetAttributes(exportFileName, FileAttributes.Normal); 

			
				System.IO.File.Delete( exportFileName);
			}
			System.IO.File.WriteAllText(exportFileName, xdoc);

		}

        /// <param name="colibriUserGroupOid">The user group whose prices are exported.</param>
        /// <exception cref="DataMapperException">Thrown if transaction fails.</exception>
        public static ColorantSetDS GetColorantSetsForCostExport(Guid colibriUserGroupOid)
        {

            // The result dataset receives only the rows chosen below; the temporary dataset holds
            // the raw load.
            ColorantSetDS ingredientCostDS = new ColorantSetDS();
            // Tracks names already taken, so for duplicate ingredient names only the first row in
            // load order is exported and later ones are skipped.
            HashSet<String> ingredientSet = new HashSet<string>();

            using (ColorantSetDO colorantSetDo = new ColorantSetDO())
            {
                ColorantSetDS tempIngredientCostDS = new ColorantSetDS();

                colorantSetDo.GetAllIngredientsWithAllPrices(tempIngredientCostDS);

                foreach (ColorantSetDS.IngredientRow row in tempIngredientCostDS.Ingredient)
                {
                    if (!ingredientSet.Contains(row.Name))
                    {
                        // A null global price becomes 0 so it can serve as the fallback price
                        // below.
                        if (row.IsGlobalPriceNull())
                        {
                            row.GlobalPrice = 0.0M;
                        }
                        ingredientSet.Add(row.Name);
                        decimal ingredientPrice = row.GlobalPrice;

                        // The first price row for the requested group decides: with global 2.50, a
                        // group price of 3.10 gives 3.10, while a null group price or no group row
                        // keeps 2.50.
                        foreach (ColorantSetDS.Ingredient_UserGroup_PriceRow priceRow in row.GetIngredient_UserGroup_PriceRows())
                        {
                            if (priceRow.ColibriUserGroup_OID == colibriUserGroupOid)
                            {
                                if (priceRow.IsPriceNull())
                                {
                                    // Keep the global value
                                    break;
                                }
                                ingredientPrice = priceRow.Price;
                                break;
                            }
                        }
                        row.Price = ingredientPrice;
                        // ImportRow copies the prepared row, so the returned dataset does not
                        // depend on the temporary one disposed with the data object.
                        ingredientCostDS.Ingredient.ImportRow(row);
                    }
                }
            }

            return ingredientCostDS;

        }
	}

}
