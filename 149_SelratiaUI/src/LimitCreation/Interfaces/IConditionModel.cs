/*
 * Exposes only a name and a Guid identifier for one condition.
 */
namespace Selratia.Ui.LimitCreation.Interfaces;

public interface IConditionModel
{
    string Name { get; }
    Guid Oid { get; }
}
