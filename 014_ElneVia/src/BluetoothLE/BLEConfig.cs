/*
 * Maps each supported Bluetooth LE chip type to its GATT service and characteristic GUIDs and to a
 * per-chip packet size, and works out the chip from a device's discovered services.
 * FilterDeviceService checks the service list against the three service GUIDs in chipBLEGuids and
 * returns a found flag, the matching service and its chip. The one-line accessors then use that
 * chip as a key into the two static dictionaries. Every accessor indexes a dictionary directly, so
 * each enum value needs an entry in both dictionaries.
 */
using ElneVia.Helpers;

namespace ElneVia.BluetoothLE
{
    internal static class BLEConfig
    {
        internal enum BLECHIP { PANASONIC, NORDIC, ESP32C }
        /// <summary>
        /// One chip's GUID set: the service plus the mode, receive and transmit characteristics
        /// returned by the accessors below.
        /// </summary>
        internal class BLEGuids 
        {
            public Guid SERVICE_GUID;
            public Guid BRSP_MODE_UUID;
            public Guid BRSP_RX_UUID;
            public Guid BRSP_TX_UUID;
        }
        /// <summary>
        /// Only one chip type reports BRSP support; the others are still used through their receive
        /// and transmit characteristics.
        /// </summary>
        internal static bool IsBrspSupported(BLECHIP chip) => chip == BLECHIP.PANASONIC;
        internal static Guid BrspModeGuid(BLECHIP chip) => chipBLEGuids[chip].BRSP_MODE_UUID;
        internal static Guid ServiceGuid(BLECHIP chip) => chipBLEGuids[chip].SERVICE_GUID;
        internal static Guid RxGuid(BLECHIP chip) => chipBLEGuids[chip].BRSP_RX_UUID;
        internal static Guid TxGuid(BLECHIP chip) => chipBLEGuids[chip].BRSP_TX_UUID;
        internal static int GetMTU(BLECHIP chip) => MTU[chip];

        /// <summary>
        /// Returns (found, service, chip); the first service in list order whose UUID equals any
        /// known service GUID wins. With no match the chip slot holds the first enum value only as
        /// a placeholder, so callers must check the flag first, as TupleExtensions.Apply does.
        /// </summary>
        internal static Tuple<bool, Windows.Devices.Bluetooth.GenericAttributeProfile.GattDeviceService, BLECHIP> 
            FilterDeviceService(IReadOnlyList<Windows.Devices.Bluetooth.GenericAttributeProfile.GattDeviceService> services)
        {
            Windows.Devices.Bluetooth.GenericAttributeProfile.GattDeviceService existingservice = services.FirstOrDefault((s) =>
                s.Uuid.CompareTo(BLEConfig.chipBLEGuids[BLECHIP.ESP32C].SERVICE_GUID) == 0 ||
                s.Uuid.CompareTo(BLEConfig.chipBLEGuids[BLECHIP.PANASONIC].SERVICE_GUID) == 0 ||
                s.Uuid.CompareTo(BLEConfig.chipBLEGuids[BLECHIP.NORDIC].SERVICE_GUID) == 0
            );
            if (null == existingservice)
                return Tuple.Create<bool, Windows.Devices.Bluetooth.GenericAttributeProfile.GattDeviceService, BLECHIP>(false, null, BLECHIP.PANASONIC);
            // The filter above admits only the three known GUIDs, so a service matching neither of
            // the first two can only be the third chip.
            var chip = 
                existingservice.Uuid.CompareTo(BLEConfig.chipBLEGuids[BLECHIP.ESP32C].SERVICE_GUID) == 0 ? BLECHIP.ESP32C :
                existingservice.Uuid.CompareTo(BLEConfig.chipBLEGuids[BLECHIP.PANASONIC].SERVICE_GUID) == 0 ? BLECHIP.PANASONIC : BLECHIP.NORDIC;
            return Tuple.Create<bool, Windows.Devices.Bluetooth.GenericAttributeProfile.GattDeviceService, BLECHIP>(true, existingservice, chip);
        }

        /// <summary>
        /// Payload size in bytes per chip, read by GetMTU: two chip types use 20 and one uses 256.
        /// </summary>
        internal static Dictionary<BLECHIP, int> MTU = new Dictionary<BLECHIP, int>()
        {
            { BLECHIP.PANASONIC, 20  },
            { BLECHIP.NORDIC, 20  },
            { BLECHIP.ESP32C, 256  },
        };

        internal static Dictionary<BLECHIP, BLEGuids> chipBLEGuids = new Dictionary<BLECHIP, BLEGuids>()
        {
            { BLECHIP.PANASONIC, new BLEGuids() { 
                SERVICE_GUID = new Guid("{DA2B84F1-6279-48DE-BDC0-AFBEA0226079}"),
                BRSP_MODE_UUID = new Guid("{A87988B9-694C-479C-900E-95DFA6C00A24}"),
                BRSP_RX_UUID = new Guid("{BF03260C-7205-4C25-AF43-93B1C299D159}"),
                BRSP_TX_UUID = new Guid("{18CDA784-4BD3-4370-85BB-BFED91EC86AF}")
            } }, 
            { BLECHIP.NORDIC, new BLEGuids() {
                SERVICE_GUID = new Guid("{6E400001-B5A3-F393-E0A9-E50E24DCCA9E}"),
                BRSP_MODE_UUID = Guid.Empty,
                BRSP_RX_UUID = new Guid("{6E400002-B5A3-F393-E0A9-E50E24DCCA9E}"),
                BRSP_TX_UUID = new Guid("{6E400003-B5A3-F393-E0A9-E50E24DCCA9E}")
            } },
            { BLECHIP.ESP32C, new BLEGuids()
            {
                 SERVICE_GUID = new Guid("{0000a002-0000-1000-8000-00805f9b34fb}"),

                 BRSP_MODE_UUID = Guid.Empty,

                 BRSP_RX_UUID = new Guid("{0000c304-0000-1000-8000-00805f9b34fb}"),
                 BRSP_TX_UUID = new Guid("{0000c306-0000-1000-8000-00805f9b34fb}")

            } }
        };
    }
}
