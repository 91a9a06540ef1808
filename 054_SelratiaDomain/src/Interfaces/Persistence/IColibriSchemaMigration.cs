/*
 * Declares one migration step with an Up operation and a matching Down.
 */
namespace Selratia.Domain.Interfaces.Persistence;

public interface IColibriSchemaMigration
{
    void Up();
    void Down();
}
