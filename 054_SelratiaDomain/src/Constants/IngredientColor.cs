namespace Selratia.Domain.Constants;

public enum IngredientColor
{
        /// <summary>
        /// Values start at 1, so 0 is not a valid color group.
        /// </summary>
        All=1, //All ingredients
        WhiteBlack=2, //predefined white and black ingredients
        Colored=3 //all original ingredients
}
