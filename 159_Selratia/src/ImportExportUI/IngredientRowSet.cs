using Selratia.Biz.Datasets;

namespace Selratia.ImportExportUI
{
	/// <summary>
	/// The rows one ingredient of an imported recipe has in an ExportRecipeDS: its row in the
	/// predicted sample and its row in the physical sample (null when the recipe has none).
	/// </summary>
	public class IngredientRowSet
	{
		/// <summary>
		/// The ingredient's row in the predicted sample.
		/// </summary>
		public ExportRecipeDS.IngredientRow PredictedSampleIngredientRow { get; set; }

		/// <summary>
		/// The ingredient's row in the physical sample.
		/// </summary>
		public ExportRecipeDS.SampleRow PhysicalSampleIngredientRow { get; set; }
	}
}
