/*
 * Named collection contract with insertion and modification timestamps, plus the Id from
 * IDomainObject.
 */
namespace Selratia.ColorHub.Domain.Interfaces;

public interface ICollection : IDomainObject
{
    public string Name { get; }
    public DateTime InsertionDate { get; }
    public DateTime ModificationDate { get; }
}
