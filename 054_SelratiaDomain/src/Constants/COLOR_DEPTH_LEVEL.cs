namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Values are the depth levels themselves, for example _25 equals 25; AUTO is 0.
    /// </summary>
    public enum COLOR_DEPTH_LEVEL
    {
        AUTO = 0,
        _1 = 1,
        _3 = 3,
        _9 = 9,
        _25 = 25,
        _200 = 200,
        _8BIT, _16BIT, CMYK, SubSampling25, SubSampling200, Speedmode // values the Cq exchange mappers convert
    }
}
