namespace Selvera.Evaluation.Domain.Models.Enumerations
{
    /// <summary>
    /// Specular Component.
    /// </summary>
    public enum SpecularComponentEnum
    {
      /// <summary>
      /// Specular component included.
      /// </summary>
      SpecularComponentIncluded,

      /// <summary>
      /// Specular component excluded.
      /// </summary>
      SpecularComponentExcluded
    }
}
