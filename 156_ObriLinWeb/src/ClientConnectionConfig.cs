namespace ObriLin.Web
{
    /// <summary>
    /// Each property reads BelvanoWebConfig at access time, so a serialized instance carries the
    /// values current at that moment.
    /// </summary>
    public class ClientConnectionConfig
    {
        public bool ContinuouslyReconnect => BelvanoWebConfig.ClientContinuouslyReconnect;
        public int ContinuouslyReconnectInterval => BelvanoWebConfig.ClientContinuouslyReconnectInterval;
        public int ConnectionKeepAliveIntervalSeconds => BelvanoWebConfig.ConnectionKeepAliveIntervalSeconds;
        public string ContentDeliveryUrl => BelvanoWebConfig.ContentDeliveryUrl;
    }
}
