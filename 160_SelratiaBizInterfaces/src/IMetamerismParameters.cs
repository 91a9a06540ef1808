namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// The metamerism and colour inconstancy lights and values computed for one angle of a colour
    /// difference.
    /// </summary>
    public interface IMetamerismParameters
    {
    }
}
