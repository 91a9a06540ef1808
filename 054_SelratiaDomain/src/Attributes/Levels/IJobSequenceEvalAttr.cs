namespace Selratia.Domain.Attributes.Levels;

/// <summary>
/// Level marker: the attribute is computed per evaluated sequence (LimitLevelTypeEnum.SequenceEvaluation). AttributeType reads the attribute's level from which
/// one of these marker interfaces its implementation carries (exactly one).
/// </summary>
public interface IJobSequenceEvalAttr
{
}
