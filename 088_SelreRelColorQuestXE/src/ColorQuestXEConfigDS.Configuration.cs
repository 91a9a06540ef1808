namespace SelreRelColorQuestXE
{
    public partial class ColorQuestXEConfigDS
    {
        public partial class ConfigurationDataTable
        {
            /// <summary>
            /// The default configuration is created without a serial number; the column keeps its
            /// default (empty) until CheckConnection stores the one the instrument reports.
            /// </summary>
            public ConfigurationRow AddConfigurationRow(string ComPort, bool Reflectance, bool SPIN, string Aperture, bool ViewGlass, int RSIn, bool RSEx, int RSEx_InMask, string RT_Mask, string Instrument, string Geometry)
            {
                var row = NewConfigurationRow();
                row.ComPort = ComPort;
                row.Reflectance = Reflectance;
                row.SPIN = SPIN;
                row.Aperture = Aperture;
                row.ViewGlass = ViewGlass;
                row.RSIn = RSIn;
                row.RSEx = RSEx;
                row.RSEx_InMask = RSEx_InMask;
                row.RT_Mask = RT_Mask;
                row.Instrument = Instrument;
                row.Geometry = Geometry;
                Rows.Add(row);
                return row;
            }
        }
    }
}
