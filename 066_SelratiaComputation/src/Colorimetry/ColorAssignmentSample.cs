namespace Selratia.Computation.Colorimetry
{
    /// <summary>
    /// A sample in a ColorAssignment: the index of the standard it was assigned to (-1 for none)
    /// and its error code, an index into ColorAssignment.ErrorText.
    /// </summary>
    public class ColorAssignmentSample : ColorAssignmentFulltone
    {
        public int StandardIndex = -1;

        public int Error;
    }
}
