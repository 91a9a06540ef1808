using System.Text.Json.Serialization;

namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// Represents the label a CIELAB color is attached against in a recipe.
    /// A label is a set of x amounts of ingredient vectors attached against 
    /// at given ingredient levels.
    /// </summary>
    /// <since>1.2.0</since>
    /// <param name="concentration">A vector of all concentration levels.</param>
    /// <param name="number_of_pigments">Number of pigments in the configuration point relationship.</param>
    /// <param name="pig">A vector which specifies the indexes of the pigments in the configuratino point.</param>
    public record RecipeDto(
       double[] concentration,
       int number_of_pigments,
       int[] pig
   ) {}
}
