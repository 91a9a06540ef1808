/*
 * Describes a named attribute group, identified by a Guid, that exposes its attributes as an
 * IList.
 */
namespace Selratia.Ui.LimitCreation.Interfaces;

public interface IAttributeGroupModel
{
    Guid Oid { get; }
    string Name { get; }
    IList<IAttributeModel> Attributes { get; }
}
