namespace Lorvenex.Instruments.Hardware
{
    /// <summary>
    /// An instrument family, known by the id instruments report as their family type.
    /// </summary>
    public class FamilyType
    {
        public FamilyType(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }

    public static class FamilyTypes
    {
        // The instruments' family number is not part of this tree; the family is registered and
        // checked by this one value.
        public static readonly FamilyType Spectro2Guide = new FamilyType(1, "Spectro2Guide");
    }
}
