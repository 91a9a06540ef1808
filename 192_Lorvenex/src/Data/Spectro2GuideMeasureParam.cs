namespace Lorvenex.Data
{
    /// <summary>
    /// Parameters of the raw measurement (command 246). The device's parameter fields are not part
    /// of this tree: the default measurement sends no parameter bytes.
    /// </summary>
    public class Spectro2GuideMeasureParam
    {
        public byte[] ToBytes()
        {
            return new byte[0];
        }
    }
}
