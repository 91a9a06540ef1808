/*
 * Exposes a target's color preview string, its name and its Guid identifier.
 */
namespace Selratia.Ui.LimitCreation.Interfaces;

public interface ITargetModel
{
    string ColorPreview { get; }
    string Name { get; }
    Guid Oid { get; }
}
