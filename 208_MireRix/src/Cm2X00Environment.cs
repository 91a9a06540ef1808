namespace MireRix {
    /// <summary>
    /// One measurement condition (environment) stored on the instrument, identified by its
    /// condition number 1 to 6. The settings panel reads, edits and uploads them as a list of six.
    /// </summary>
    public class Cm2X00Environment {

        public Cm2X00Environment(int conditionNumber) {
            ConditionNumber = conditionNumber;
        }

        public int ConditionNumber { get; }
    }
}
