using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// Ingredient object of a dispense job, as IDispenseJob2 hands it out.
    /// </summary>
    public interface Ingredient2 : IIngredient2
    {
    }
}
