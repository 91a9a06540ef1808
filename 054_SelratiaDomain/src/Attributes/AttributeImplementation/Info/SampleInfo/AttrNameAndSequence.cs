/*
 * Combines the job sequence number and the target name into a single label, recalculating when
 * either watched attribute changes.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SequenceInfo;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo
{
    public class AttrNameAndSequence : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrTargetName attrTargetName;
        private AttrJobSequenceNumber attrJobSequenceNumber;


        protected override void InitDependencies()
        {
            this.attrTargetName = Context.GetOrCreateAttribute<AttrTargetName>();
            WatchDependencyChanges(attrTargetName);
            this.attrJobSequenceNumber = Context.GetOrCreateAttribute<AttrJobSequenceNumber>();
            WatchDependencyChanges(attrJobSequenceNumber);
        }


        /// <summary>
        /// The sequence number is zero-padded to three digits. Sequence 7 with name "Cyan" gives
        /// "007 Cyan". A null sequence gives "000 Cyan", and a null name leaves a trailing space,
        /// as in "007 ".
        /// </summary>
        protected override string CalculateValue() => $"{attrJobSequenceNumber.Value ?? 0:000} {attrTargetName.Value}";
    }
}
