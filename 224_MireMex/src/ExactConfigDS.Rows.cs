namespace MireMex
{
    public partial class ExactConfigDS
    {
        public partial class ConfigurationRow
        {
            /// <summary>
            /// The stored Wi-Fi IP address; empty when none is stored.
            /// </summary>
            public string GetIpAddress()
            {
                return IsIPAddressNull() ? string.Empty : IPAddress;
            }
        }
    }
}
