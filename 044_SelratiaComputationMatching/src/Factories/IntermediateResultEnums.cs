namespace Selratia.Computation.Matching.Factories;

// The numbers of an intermediate result's ResultType, RecipeType and LifecycleStatus columns as
// IntermediateResultFactory writes them. No other part declares these names; each member is the
// column's default 0 (RESULT_TYPE.COLORMATCH_TEMPLATE, RECIPE_TYPE.UNKNOWN,
// SampleLifeCycleStatusEnum.Undefined).
public enum ResultTypeEnum
{
    UniqueResult = 0
}

public enum RecipeTypeEnum
{
    FormulatedSample = 0
}

public enum LifecycleStatusType
{
    Visible = 0
}
