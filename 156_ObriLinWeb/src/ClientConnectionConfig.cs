namespace ObriLin.Web
{
    /// <summary>
    /// Each property reads RamphastosWebConfig at access time, so a serialized instance carries the
    /// values current at that moment.
    /// </summary>
    public class ClientConnectionConfig
    {
        public bool ContinuouslyReconnect => RamphastosWebConfig.ClientContinuouslyReconnect;
        public int ContinuouslyReconnectInterval => RamphastosWebConfig.ClientContinuouslyReconnectInterval;
        public int ConnectionKeepAliveIntervalSeconds => RamphastosWebConfig.ConnectionKeepAliveIntervalSeconds;
        public string ContentDeliveryUrl => RamphastosWebConfig.ContentDeliveryUrl;
    }
}
