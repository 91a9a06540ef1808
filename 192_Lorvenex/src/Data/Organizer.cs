namespace Lorvenex.Data
{
    /// <summary>
    /// An organizer of the instrument, exchanged as XML. Its content is not part of this tree.
    /// </summary>
    public class Organizer
    {
    }
}
