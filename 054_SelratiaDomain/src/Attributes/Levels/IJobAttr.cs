namespace Selratia.Domain.Attributes.Levels;

/// <summary>
/// Level marker: the attribute is computed once per job (LimitLevelTypeEnum.Job). AttributeType reads the attribute's level from which
/// one of these marker interfaces its implementation carries (exactly one).
/// </summary>
public interface IJobAttr
{
}
