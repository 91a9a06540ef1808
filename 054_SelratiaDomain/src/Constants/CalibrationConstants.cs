namespace Selratia.Domain.Constants
{
    public static class CalibrationConstants
    {
        /// <summary>
        /// The maximum number of ingredients for MM-3 Color Calculation. Ink type, Added pigments or batch corrected pigments. 
        /// </summary>
        public const int MaximumNumberOfIngredientsInRecipe = 6;
        /// <summary>
        /// Slot positions in a recipe of at most 6 ingredients, so indices run from 0 to 5.
        /// </summary>
        public const int BINDER_IDX = 0;
        public const int COLORANT_IDX = 1;
        public const int WHITE_IDX = 2;
        public const int BLACK_IDX = 3;
        /// <summary>
        /// Two extra slots for added or batch-corrected pigments fill the recipe up to the maximum
        /// of 6.
        /// </summary>
        public const int ADD_INGR1_IDX = 4;
        public const int ADD_INGR2_IDX = 5;

    }
}
