/*
 * Exposes the single-character process colour of the watched TVI result. A null TVI result throws
 * at runtime, because the null-forgiving operator only silences the compiler.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.DotGain;

public class AttrTviCmyk : AttributeCore<char>, IJobMeasEvalAttr
{
    AttrTviResult attrTviResult;

    protected override void InitDependencies()
    {
        attrTviResult = Context.GetOrCreateAttribute<AttrTviResult>();
        WatchDependencyChanges(attrTviResult);
    }

    protected override char CalculateValue() => attrTviResult.Value!.ProcessColorIndex.SingleCharacter;
}
