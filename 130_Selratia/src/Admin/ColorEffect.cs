namespace Selratia.Admin
{
    /// <summary>
    /// The values of an ingredient's Effect column: how an effect pigment (enhancer) changes the
    /// shade. Ingredients of other types keep <see cref="No"/>. (ColorantSetBO.HasMetallicPigments
    /// reads effect pigments with Effect 1, the darkening metallic kind.)
    /// </summary>
    public enum ColorEffect
    {
        No = 0,
        Darkens = 1,
        Lightens = 2,
    }
}
