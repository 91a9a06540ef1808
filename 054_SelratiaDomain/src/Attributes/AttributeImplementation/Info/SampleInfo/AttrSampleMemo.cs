/*
 * Reads the memo from the context through IHasMemo, returning an empty string instead of null when
 * no memo exists.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrSampleMemo : AttributeCore<string>, IJobMeasEvalAttr
{
    protected override void InitDependencies() { }

    protected override string CalculateValue() =>
        GetTypedContextWithCheck<IHasMemo>().Memo ?? "";
}
