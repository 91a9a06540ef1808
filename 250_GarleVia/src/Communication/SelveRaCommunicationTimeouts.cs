/*
 * Scales a fixed set of base transaction timeouts, one per kind of instrument operation, by a
 * per-instance factor and returns them as whole milliseconds. An instance copies the static
 * DefaultTimeoutFactor when it is created. Changing the default later therefore affects only
 * instances created afterwards, while the TimeoutFactor property changes a single instance.
 */
namespace GarleVia.Communication;

internal class SelveRaCommunicationTimeouts
{
    private double timeoutFactor = DefaultTimeoutFactor;
    /// <summary>
    /// Public and mutable, and read only when a new instance initialises its factor.
    /// </summary>
    public static double DefaultTimeoutFactor = 1.0;

    private const int BaseTransactionTimeoutInMs           = 2000;
    private const int BaseTransactionTimeoutWhileStatusInMs      = 400;
    private const int BaseTransactionTimeoutWhileMeasurementInMs = 8000;
    private const int BaseTransactionTimeoutWhileGlossInMs       = 5000;
    private const int BaseTransactionTimeoutWhileCalibrationInMs = 25000;
    private const int BaseTransactionTimeoutWhileApertureInMs   = 10000;
    private const int BaseTransactionTimeoutWhileFilterInMs     = 10000;
    private const int BaseTransactionTimeoutWhileUpLoadDownloadInMs = 10000;

    public double TimeoutFactor
    {
        get { return timeoutFactor; }
        set { timeoutFactor = value; }
    }

    public int GetTransactionTimeout()
    {
        // The int cast truncates the product. A factor of 1.5 gives 3000 ms, and 1.0037 gives 2007
        // instead of 2007.4.
        return (int)(BaseTransactionTimeoutInMs * TimeoutFactor);
    }

    /// <summary>
    /// Static and unscaled, so it returns 400 ms regardless of any instance's factor.
    /// </summary>
    public static int GetBaseTransactionTimeoutWhileStatus()
    {
        return BaseTransactionTimeoutWhileStatusInMs;
    }

    public int GetTransactionTimeoutWhileStatus()
    {
        return (int)(BaseTransactionTimeoutWhileStatusInMs * TimeoutFactor);
    }

    public int GetTransactionTimeoutWhileMeasurement()
    {
        return (int)(BaseTransactionTimeoutWhileMeasurementInMs * TimeoutFactor);
    }

    public int GetTransactionTimeoutWhileGloss()
    {
        return (int)(BaseTransactionTimeoutWhileGlossInMs * TimeoutFactor);
    }

    public int GetTransactionTimeoutWhileCalibration()
    {
        return (int)(BaseTransactionTimeoutWhileCalibrationInMs * TimeoutFactor);
    }

    public int GetTransactionTimeoutWhileAperture()
    {
        return (int)(BaseTransactionTimeoutWhileApertureInMs * TimeoutFactor);
    }

    public int GetTransactionTimeoutWhileFilter()
    {
        return (int)(BaseTransactionTimeoutWhileFilterInMs * TimeoutFactor);
    }

    public int GetTransactionTimeoutWhileUpLoadDownload()
    {
        return (int)(BaseTransactionTimeoutWhileUpLoadDownloadInMs * TimeoutFactor);
    }
}
