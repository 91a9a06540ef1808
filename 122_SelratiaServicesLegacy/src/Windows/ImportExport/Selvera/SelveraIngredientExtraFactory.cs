/*
 * Builds a SelveraIngredientExtra row from colorant data. It replaces missing values with neutral
 * defaults and turns the preview color string into RGB through the injected calculator.
 */
using Selratia.Domain.ImportExport.Selvera;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Services.Legacy.Windows.ImportExport.Selvera;

public class SelveraIngredientExtraFactory
{
	#region Fields
	private IColorCoordinateCalculator colorCoordinateCalculator;
	private IColibriLogger logger;
	#endregion Fields Complete

	#region Construction
	public SelveraIngredientExtraFactory(IColorCoordinateCalculator colorCoordinateCalculator, IColibriLogger logger)
	{
		this.colorCoordinateCalculator = colorCoordinateCalculator;
		this.logger = logger;
	}
	#endregion Construction Complete

	#region Methods
	/// <summary>
	/// Null strings become empty and a null price becomes 0, converted from decimal to double. A
	/// preview string that cannot be read is logged and gives white, 255/255/255. Weight, base
	/// weight and priority always start at zero.
	/// </summary>
	public SelveraIngredientExtra CreateWithValuesInitialized(string productCode, string ingredientName, string ingredientTradeName, 
		decimal? price, string colorPreviewOverWhiteBlack, IngredientType ingredientType)
	{
		SelveraIngredientExtra ingredientExtra = new SelveraIngredientExtra();
		ingredientExtra.IngredientId = productCode ?? ""; // test: String.Empty,
		ingredientExtra.Name = ingredientName ?? ""; // test: String.Empty,
		ingredientExtra.Abbreviation = ingredientTradeName ?? ""; //test: String.Empty,
		ingredientExtra.Cost = (double)(price ?? 0.0M); // test: 0.0,

		try
		{
			IColorCoordRGB rgb = colorCoordinateCalculator.GetRGBFromString(colorPreviewOverWhiteBlack);
			ingredientExtra.Red = rgb.R; // test: 255,
			ingredientExtra.Green = rgb.G; // test: 255,
			ingredientExtra.Blue = rgb.B; // test: 255,
		}
		catch (Exception exception)
		{
			logger.Error("Could not retrieve RGB", exception);
			ingredientExtra.Red = ingredientExtra.Green = ingredientExtra.Blue = 255;
		}

		ingredientExtra.Weight = 0; // test: 0.0,
		ingredientExtra.BaseWeight = 0; // test: 0.0,
		ingredientExtra.Priority = 0; // test: 0.0,
		// Only IngredientType.Generic maps to "B"; every other type maps to "C".
		ingredientExtra.Type = ingredientType == IngredientType.Generic ? "B" : "C"; // Spectromagic 10 Setup: Base pigments must start with B. Intermediate colors must start with C.
		return ingredientExtra;
	}
	#endregion Methods Complete
}
