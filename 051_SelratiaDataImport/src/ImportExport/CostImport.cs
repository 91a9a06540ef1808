/*
 * Imports ingredient costs from a file into the in-memory ColorantSetDS inherited from
 * CostImportExport. Import resets its counters, transforms the file through the shared XSLT into
 * an IngredientCostDS under the invariant culture, and restores the previous culture even if
 * loading fails. Each cost row is then matched to ingredients by exact name. Without a user group
 * the cost overwrites Ingredient.Price. With a group it goes into that group's
 * Ingredient_UserGroup_Price row, which is created when the ingredient has none.
 * GetColorantSetsForCostImport loads all ingredients with all their prices into a fresh
 * ColorantSetDS, which has the type the ColorantSetDS property takes.
 */
using System;
using System.IO;
using System.Globalization;
using System.Threading;

using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.XSLT;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Interfaces;

namespace Selratia.DataImport.ImportExport
{
	/// <summary>
	/// Importer class for ingredient's costs.
	/// </summary>
	public class CostImport : CostImportExport
	{
        private static readonly IColibriLogger log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(CostImport));

		private static readonly Guid AMBIGOUS_ID = new Guid("{AAA83E08-0681-49b0-A050-27211C767C0F}");

		/// <summary>
		/// The importFileName.
		/// </summary>
		private string importFileName;
		/// <summary>
		/// The currentColorantSetOID.
		/// </summary>
		private Guid currentColorantSetOID = Guid.Empty;
        private Guid currentUserGroupOID = Guid.Empty;
		/// <summary>
		/// The numberProcessedEntries.
		/// </summary>
		private int numberProcessedEntries;
		/// <summary>
		/// The numberFailedEntries.
		/// </summary>
		private int numberFailedEntries;

        public Guid CurrentUserGroupOID
        {
            get { return currentUserGroupOID; }
            set { currentUserGroupOID = value; }
        }

		/// <summary>
      /// Gets or sets the
      /// <see cref="ImportFileName"/> property.
      /// </summary>
      /// <value>The ImportFileName</value>
      public string ImportFileName
      {
         get { return this.importFileName; }
         set { this.importFileName = value; }
      }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="importFileName"></param>
		public CostImport(string importFileName)
		{
			this.importFileName = importFileName;
			
		}
				
		/// <summary>
		/// Gets the number of processed entries.
		/// </summary>
		/// <value>The number of processed entries.</value>
		public int NumberProcessedEntries
		{
			get { return numberProcessedEntries; }
		}

		/// <summary>
		/// Gets the number of failed entries.
		/// </summary>
		/// <value>The number of failed entries.</value>
		public int NumberFailedEntries
		{
			get	{ return numberFailedEntries; }
		}

        public bool Import()
        {
            // Passing null selects the path that writes Ingredient.Price directly instead of a
            // user-group price.
            return Import(null);
        }
		/// <summary>
		/// Main import function.
		/// </summary>
		public bool Import(Guid? userGroupOid)
		{
			// The counters are reset before validation, so a call that throws still leaves them at
			// zero.
			numberProcessedEntries = 0;
			numberFailedEntries = 0;
			if( importFileName == null)
				throw new ArgumentException("ImportFileName must not be null!");

			if( colorantSetDS == null)
				throw new ArgumentException("ColorantSetDS must not be null!");

			CultureInfo oldCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
			// Parsing under the invariant culture reads decimals with '.' as separator, matching
			// how Export writes them.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			IngredientCostDS ingredientCostDs;
			try
			{


			TypedDataSetXSLTransformer<IngredientCostDS> t = new TypedDataSetXSLTransformer<IngredientCostDS>();

			Stream resourceStream = CostImportExportXsl.GetXsltStream();

			t.Load(resourceStream);

			ingredientCostDs = (IngredientCostDS) t.TransformFile(importFileName);
			}
			finally
			{
			// The culture is restored whether or not loading or transforming succeeds.
			Thread.CurrentThread.CurrentCulture = oldCultureInfo;
			}


            // A user group routes costs into per-group price rows; otherwise the ingredient's own
            // price is changed.
            if (userGroupOid.HasValue)
            {
                UpdateCostForMultipleColorantSets(ingredientCostDs, userGroupOid.Value);
            } else
            {
                UpdateCostForOneColorantSet(ingredientCostDs);
            }
			
			// The result is true whenever no exception was thrown; load and transform errors
			// propagate to the caller.
			return true;
		}

        private void UpdateCostForOneColorantSet(IngredientCostDS ingredientCostDs)
        {
            // Every ingredient is compared with every cost row, so work grows as ingredients times
            // cost rows. When several cost rows share a name, the last one in file order wins.
            // Ingredients with a null name or no matching row keep their price. The comparison is
            // ordinal and case-sensitive.
            foreach (ColorantSetDS.IngredientRow currentIngredientRow in colorantSetDS.Ingredient)
            {
                foreach (IngredientCostDS.IngredientCostRow currentIngredientCostRow in ingredientCostDs.IngredientCost)
                {
                    if (!currentIngredientRow.IsNameNull() && currentIngredientRow.Name == currentIngredientCostRow.IngredientName)
                    {
                        currentIngredientRow.Price = currentIngredientCostRow.ItemCost;
                    }
                }
            }
        }

        private void UpdateCostForMultipleColorantSets(IngredientCostDS ingredientCostDs, Guid colibriUserGroupGuid)
        {
            // Matching is the same as in UpdateCostForOneColorantSet: exact name, and the last
            // matching cost row wins.
            foreach (ColorantSetDS.IngredientRow currentIngredientRow in colorantSetDS.Ingredient)
            {
                foreach (IngredientCostDS.IngredientCostRow currentIngredientCostRow in ingredientCostDs.IngredientCost)
                {
                    if (!currentIngredientRow.IsNameNull() && currentIngredientRow.Name == currentIngredientCostRow.IngredientName)
                    {
                        ColorantSetDS.Ingredient_UserGroup_PriceRow userGroupPriceRow = null;

                        // Only the first price row for the requested group is used; any further
                        // rows for that group are left unchanged.
                        foreach (ColorantSetDS.Ingredient_UserGroup_PriceRow ignRow in currentIngredientRow.GetIngredient_UserGroup_PriceRows())
                        {
                            if (ignRow.ColibriUserGroup_OID == colibriUserGroupGuid)
                            {
                                userGroupPriceRow = ignRow;
                                break;
                            }
                        }

                        if (userGroupPriceRow == null)
                        {
                            // A missing group price is created with a new sequential id, linked to
                            // the ingredient and group and priced with the imported cost. The
                            // remaining arguments are fixed: 0, two nulls and the default
                            // visibility.
                            userGroupPriceRow = colorantSetDS.Ingredient_UserGroup_Price.AddIngredient_UserGroup_PriceRow(
                                SequentialGuidCreator.NewGuid(), currentIngredientRow,
                                colibriUserGroupGuid, currentIngredientCostRow.ItemCost, 
                                0d, 
                                null, null,
                                (int)Domain.Constants.IngredientUserGroupVisibility.Default().TypeEnum);
                            // The concentration factor of the new row is cleared to null
                            // immediately after it is added.
                            userGroupPriceRow.SetConcentrationFactorNull();
                        }
                        // For an existing group row this is the only change: an imported cost of
                        // 4.20 replaces its price and leaves its other columns as they were.
                        userGroupPriceRow.Price = currentIngredientCostRow.ItemCost;

                    }
                }
            }            
        }

        /// <summary>
        /// The Method retrieves the ingredient dataset for import/export for all colorantsets
        /// </summary>
        /// <returns>Modified Ingredient dataset</returns>
        /// <exception cref="DataMapperException">Thrown if transaction fails.</exception>
        public static ColorantSetDS GetColorantSetsForCostImport()
        {

            // Unlike the export helper, this returns the raw load with every row and price,
            // without removing duplicates or resolving group prices.
            ColorantSetDS ingredientDs = new ColorantSetDS();

            using (ColorantSetDO colorantSetDo = new ColorantSetDO())
            {
                colorantSetDo.GetAllIngredientsWithAllPrices(ingredientDs);
            }

            return ingredientDs;

        }
	}	
}
