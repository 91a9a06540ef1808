namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// A sample used as the substrate (backing) of a job or sample; the factory hands out a stored
    /// standard under this type.
    /// </summary>
    public interface ISubstrate : IDependentStandard
    {
    }
}
