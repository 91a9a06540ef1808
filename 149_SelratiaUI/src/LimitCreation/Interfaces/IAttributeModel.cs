/*
 * Exposes only a name and a Guid identifier for one attribute.
 */
namespace Selratia.Ui.LimitCreation.Interfaces;

public interface IAttributeModel
{
    string Name { get; }
    Guid Oid { get; }
}
