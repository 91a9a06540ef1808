/*
 * Declares a named attribute group tied to a DELTA_TYPE value, listing its value fields and group
 * parameters as string arrays without setters.
 */
namespace Selratia.Biz.Interfaces
{
    public interface IAttributeGroup
    {
        Selratia.Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE DeltaType { get; }

        string DeltaTypeName { get; }

        string Name { get; }

        string DisplayName { get; }

        string[] ValueFields { get; }

        string[] GroupParameters { get; }

        bool IsBreakdownLevelLimit();
    }
}
