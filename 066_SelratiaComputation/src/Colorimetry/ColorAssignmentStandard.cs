namespace Selratia.Computation.Colorimetry
{
    /// <summary>
    /// A standard in a ColorAssignment, with the index of the fulltone it belongs to.
    /// </summary>
    public class ColorAssignmentStandard : ColorAssignmentFulltone
    {
        public int FulltoneIndex;
    }
}
