namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    /// <summary>
    /// Marks a repository that reads and writes the local database through Entity Framework 6;
    /// the repository factory tells it apart from the web API proxy by this marker.
    /// </summary>
    public interface IEf6Repository
    {
    }
}
