/*
 * Describes a named group type, identified by a Guid, that lists its attribute groups, giving a
 * group type, attribute group, attribute hierarchy.
 */
namespace Selratia.Ui.LimitCreation.Interfaces;

public interface IGroupTypeModel
{
    string Name { get; }
    Guid Oid { get; }
    IList<IAttributeGroupModel> AttributeGroupModels { get; }
}
