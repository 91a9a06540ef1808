namespace Selratia.Spectrometer.Localization.Abstractions {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SpectroLiteralsResx {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SpectroLiteralsResx() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selratia.Spectrometer.Localization.Abstractions.SpectroLiteralsResx", typeof(SpectroLiteralsResx).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Adjusted Position 1. Wird hier zweimal geschrieben so geschrieben:&quot;Adjusted Position 1. Wird hier zweimal geschrieben&quot; ähnelt.
        /// </summary>
        public static string AdjustedPosition1 {
            get {
                return ResourceManager.GetString("AdjustedPosition1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Adjusted Position 2. Wird hier zweimal geschrieben so geschrieben:&quot;Adjusted Position 2. Wird hier zweimal geschrieben&quot; ähnelt.
        /// </summary>
        public static string AdjustedPosition2 {
            get {
                return ResourceManager.GetString("AdjustedPosition2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Probendateien so geschrieben:&quot;Alle Probendateien&quot; ähnelt.
        /// </summary>
        public static string ALL_SAMPLE_FILES {
            get {
                return ResourceManager.GetString("ALL_SAMPLE_FILES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 10 mm so geschrieben:&quot;10 mm&quot; ähnelt.
        /// </summary>
        public static string Aperture10mm {
            get {
                return ResourceManager.GetString("Aperture10mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 17 mm so geschrieben:&quot;17 mm&quot; ähnelt.
        /// </summary>
        public static string Aperture17mm {
            get {
                return ResourceManager.GetString("Aperture17mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 25 mm so geschrieben:&quot;25 mm&quot; ähnelt.
        /// </summary>
        public static string Aperture25mm {
            get {
                return ResourceManager.GetString("Aperture25mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3.5 mm so geschrieben:&quot;3.5 mm&quot; ähnelt.
        /// </summary>
        public static string Aperture3_5mm {
            get {
                return ResourceManager.GetString("Aperture3_5mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 6 mm so geschrieben:&quot;6 mm&quot; ähnelt.
        /// </summary>
        public static string Aperture6mm {
            get {
                return ResourceManager.GetString("Aperture6mm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Moving so geschrieben:&quot;Moving&quot; ähnelt.
        /// </summary>
        public static string AreaMoving {
            get {
                return ResourceManager.GetString("AreaMoving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die None so geschrieben:&quot;None&quot; ähnelt.
        /// </summary>
        public static string AreaNone {
            get {
                return ResourceManager.GetString("AreaNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AUTO so geschrieben:&quot;AUTO&quot; ähnelt.
        /// </summary>
        public static string AUTO {
            get {
                return ResourceManager.GetString("AUTO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The selected instrument uses a Bluetooth # connection. So geschrieben:&quot;The selected instrument uses a Bluetooth {0} connection&quot; ähnelt.
        ///Please use the Bluetooth Settings to first add this device with the correct operating system. Selratia Suite 2.6 does not include support for that specific device (UnknownDevice; UnknownService).&quot;.
        /// </summary>
        public static string BluetoothError {
            get {
                return ResourceManager.GetString("BluetoothError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bluetooth Device or ColorBug not found! # #Please remove the dongle from the USB port or disconnect the Bluetooth connection! So geschrieben:&quot;Bluetooth Device or ColorBug not found!
        ///            
        ///Please remove the dongle from the USB port or disconnect the Bluetooth connection!&quot; ähnelt.
        /// </summary>
        public static string BluetoothScannerError {
            get {
                return ResourceManager.GetString("BluetoothScannerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die di:8 so geschrieben:&quot;di:8&quot; ähnelt.
        /// </summary>
        public static string LORVENEX_GEOMETRY_0 {
            get {
                return ResourceManager.GetString("LORVENEX_GEOMETRY_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die de:8 so geschrieben:&quot;de:8&quot; ähnelt.
        /// </summary>
        public static string LORVENEX_GEOMETRY_1 {
            get {
                return ResourceManager.GetString("LORVENEX_GEOMETRY_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die de:d so geschrieben:&quot;de:d&quot; ähnelt.
        /// </summary>
        public static string LORVENEX_GEOMETRY_2 {
            get {
                return ResourceManager.GetString("LORVENEX_GEOMETRY_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die d:d so geschrieben:&quot;d:d&quot; ähnelt.
        /// </summary>
        public static string LORVENEX_GEOMETRY_3 {
            get {
                return ResourceManager.GetString("LORVENEX_GEOMETRY_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calibrate so geschrieben:&quot;Calibrate&quot; ähnelt.
        /// </summary>
        public static string Calibrate {
            get {
                return ResourceManager.GetString("Calibrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calibration so geschrieben:&quot;Calibration&quot; ähnelt.
        /// </summary>
        public static string Calibration {
            get {
                return ResourceManager.GetString("Calibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calibration aborted. So geschrieben:&quot;Calibration aborted&quot; ähnelt.
        /// </summary>
        public static string CalibrationAborted {
            get {
                return ResourceManager.GetString("CalibrationAborted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calibration complete So geschrieben:&quot;Calibration complete&quot; ähnelt.
        /// </summary>
        public static string CalibrationComplete {
            get {
                return ResourceManager.GetString("CalibrationComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calibration has failed So geschrieben:&quot;Calibration has failed&quot; ähnelt.
        /// </summary>
        public static string CalibrationFailed {
            get {
                return ResourceManager.GetString("CalibrationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calibration required So geschrieben:&quot;Calibration required&quot; ähnelt.
        /// </summary>
        public static string CalibrationRequired {
            get {
                return ResourceManager.GetString("CalibrationRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cannot perform measurement. So geschrieben:&quot;Cannot perform measurement&quot; ähnelt.
        /// </summary>
        public static string CANNOT_PERFORM_MEASUREMENT {
            get {
                return ResourceManager.GetString("CANNOT_PERFORM_MEASUREMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cannot connect So geschrieben:&quot;Cannot connect&quot; ähnelt.
        /// </summary>
        public static string CannotConnect {
            get {
                return ResourceManager.GetString("CannotConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Katalog-Dateien so geschrieben:&quot;Katalog-Dateien&quot; ähnelt.
        /// </summary>
        public static string CATALOG_FILES {
            get {
                return ResourceManager.GetString("CATALOG_FILES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die FAIL! So geschrieben:&quot;FAIL!&quot; ähnelt.
        /// </summary>
        public static string CHECK_FAILED {
            get {
                return ResourceManager.GetString("CHECK_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK So geschrieben:&quot;OK&quot; ähnelt.
        /// </summary>
        public static string CHECK_PASSED {
            get {
                return ResourceManager.GetString("CHECK_PASSED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection failed! So geschrieben:&quot;Connection failed!&quot; ähnelt.
        /// </summary>
        public static string ConnectionFailed {
            get {
                return ResourceManager.GetString("ConnectionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die D65 so geschrieben:&quot;D65&quot; ähnelt.
        /// </summary>
        public static string D65 {
            get {
                return ResourceManager.GetString("D65", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do you really want to delete all sample files? So geschrieben:&quot;Do you really want to delete all sample files?&quot; ähnelt.
        /// </summary>
        public static string DeleteAllSamplesQuestion {
            get {
                return ResourceManager.GetString("DeleteAllSamplesQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do you really want to delete all standard file? So geschrieben:&quot;Do you really want to delete all standard file?&quot; ähnelt.
        /// </summary>
        public static string DeleteAllStandardsQuestion {
            get {
                return ResourceManager.GetString("DeleteAllStandardsQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ΔdE So geschrieben:&quot;ΔdE&quot; ähnelt.
        /// </summary>
        public static string Delta_dE {
            get {
                return ResourceManager.GetString("Delta dE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Directional So geschrieben:&quot;Directional&quot; ähnelt.
        /// </summary>
        public static string Direct {
            get {
                return ResourceManager.GetString("Direct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Directional transmission So geschrieben:&quot;Directional transmission&quot; ähnelt.
        /// </summary>
        public static string DirectTransmission {
            get {
                return ResourceManager.GetString("DirectTransmission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DISABLED So geschrieben:&quot;DISABLED&quot; ähnelt.
        /// </summary>
        public static string DISABLED {
            get {
                return ResourceManager.GetString("DISABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cannot load SpectroDriver.DLL! # #PLEASE CONTACT YOUR DEALER! So geschrieben:&quot;Cannot load SpectroDriver.DLL!
        ///            
        ///PLEASE CONTACT YOUR DEALER!&quot; ähnelt.
        /// </summary>
        public static string DRIVER_DLL_NOT_LOADED {
            get {
                return ResourceManager.GetString("DRIVER_DLL_NOT_LOADED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR So geschrieben:&quot;ERROR&quot; ähnelt.
        /// </summary>
        public static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error transmitting data. So geschrieben:&quot;Error transmitting data.&quot; ähnelt.
        /// </summary>
        public static string ErrorTransmittingData {
            get {
                return ResourceManager.GetString("ErrorTransmittingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 400 nm So geschrieben:&quot;400 nm&quot; ähnelt.
        /// </summary>
        public static string EXC400 {
            get {
                return ResourceManager.GetString("EXC400", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 420 nm So geschrieben:&quot;420 nm&quot; ähnelt.
        /// </summary>
        public static string EXC420 {
            get {
                return ResourceManager.GetString("EXC420", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 460 nm So geschrieben:&quot;460 nm&quot; ähnelt.
        /// </summary>
        public static string EXC460 {
            get {
                return ResourceManager.GetString("EXC460", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Excel Export So geschrieben:&quot;Excel Export&quot; ähnelt.
        /// </summary>
        public static string ExcelExport {
            get {
                return ResourceManager.GetString("ExcelExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Excel files|*.xlsx So geschrieben:&quot;Excel files|*.xlsx&quot; ähnelt.
        /// </summary>
        public static string ExcelFilemask {
            get {
                return ResourceManager.GetString("ExcelFilemask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EXCLUDED So geschrieben:&quot;EXCLUDED&quot; ähnelt.
        /// </summary>
        public static string EXCLUDED {
            get {
                return ResourceManager.GetString("EXCLUDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Failed So geschrieben:&quot;Failed&quot; ähnelt.
        /// </summary>
        public static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fatal error: So geschrieben:&quot;Fatal error:&quot; ähnelt.
        /// </summary>
        public static string FatalError {
            get {
                return ResourceManager.GetString("FatalError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter 1 # controlled So geschrieben:&quot;Filter 1
        ///controlled&quot; ähnelt.
        /// </summary>
        public static string FILTER_M0 {
            get {
                return ResourceManager.GetString("FILTER_M0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter 2 So geschrieben:&quot;Filter 2&quot; ähnelt.
        /// </summary>
        public static string FILTER_M1 {
            get {
                return ResourceManager.GetString("FILTER_M1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter 3 So geschrieben:&quot;Filter 3&quot; ähnelt.
        /// </summary>
        public static string FILTER_M2 {
            get {
                return ResourceManager.GetString("FILTER_M2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter 4 So geschrieben:&quot;Filter 4&quot; ähnelt.
        /// </summary>
        public static string FILTER_M3 {
            get {
                return ResourceManager.GetString("FILTER_M3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter 2 So geschrieben:&quot;Filter 2&quot; ähnelt.
        /// </summary>
        public static string FILTER_USER_ILLUMINATION {
            get {
                return ResourceManager.GetString("FILTER_USER_ILLUMINATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Report-Logo So geschrieben:&quot;Report-Logo&quot; ähnelt.
        /// </summary>
        public static string GET_REPORT_LOGO {
            get {
                return ResourceManager.GetString("GET_REPORT_LOGO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Haze So geschrieben:&quot;Haze&quot; ähnelt.
        /// </summary>
        public static string Haze {
            get {
                return ResourceManager.GetString("Haze", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 420nm So geschrieben:&quot;420nm&quot; ähnelt.
        /// </summary>
        public static string INC420 {
            get {
                return ResourceManager.GetString("INC420", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Information So geschrieben:&quot;Information&quot; ähnelt.
        /// </summary>
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Initializing Instrument ... So geschrieben:&quot;Initializing Instrument ...&quot; ähnelt.
        /// </summary>
        public static string InitializingInstrument {
            get {
                return ResourceManager.GetString("InitializingInstrument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Instrument not connected So geschrieben:&quot;Instrument not connected&quot; ähnelt.
        /// </summary>
        public static string InstrumentNotConnected {
            get {
                return ResourceManager.GetString("InstrumentNotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please check the cable and turn on instrument. So geschrieben:&quot;Please check the cable and turn on instrument&quot; ähnelt.
        /// </summary>
        public static string InstrumentNotConnectedOrSwitchOff {
            get {
                return ResourceManager.GetString("InstrumentNotConnectedOrSwitchOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Instrument not ready So geschrieben:&quot;Instrument not ready&quot; ähnelt.
        /// </summary>
        public static string InstrumentNotReady {
            get {
                return ResourceManager.GetString("InstrumentNotReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalid input! Please enter values as follows:big_value, small_value So geschrieben:&quot;Invalid input!
        ///Please enter values as follows:big_value, small_value&quot; ähnelt.
        /// </summary>
        public static string InvalidInput {
            get {
                return ResourceManager.GetString("InvalidInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lav So geschrieben:&quot;Lav&quot; ähnelt.
        /// </summary>
        public static string Lav {
            get {
                return ResourceManager.GetString("Lav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Libraries\\spectrodriver.dll So geschrieben:&quot;Libraries\\spectrodriver.dll&quot; ähnelt.
        /// </summary>
        public static string LIBRARY_NAME {
            get {
                return ResourceManager.GetString("LIBRARY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Driver DLL: &apos;{0}&apos; has been loaded but reported an invalid version. # #Please use a driver library with major version number {1}! So geschrieben:&quot;Driver DLL: &apos;{0}&apos; has been loaded but reported an invalid version.
        ///    
        ///Please use a driver library with major version number {1}!&quot; ähnelt.
        /// </summary>
        public static string LIBRARY_NAME_NOT_VALID {
            get {
                return ResourceManager.GetString("LIBRARY_NAME_NOT_VALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LMav So geschrieben:&quot;LMav&quot; ähnelt.
        /// </summary>
        public static string LMav {
            get {
                return ResourceManager.GetString("LMav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Image-Datei hinzufügen So geschrieben:&quot;Image-Datei hinzufügen&quot; ähnelt.
        /// </summary>
        public static string LOAD_IMAGE_FILEMASK {
            get {
                return ResourceManager.GetString("LOAD_IMAGE_FILEMASK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MANUAL So geschrieben:&quot;MANUAL&quot; ähnelt.
        /// </summary>
        public static string MANUAL {
            get {
                return ResourceManager.GetString("MANUAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mav So geschrieben:&quot;Mav&quot; ähnelt.
        /// </summary>
        public static string Mav {
            get {
                return ResourceManager.GetString("Mav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Measure So geschrieben:&quot;Measure&quot; ähnelt.
        /// </summary>
        public static string Measure {
            get {
                return ResourceManager.GetString("Measure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Measure ... So geschrieben:&quot;Measure ...&quot; ähnelt.
        /// </summary>
        public static string MEASURE___ {
            get {
                return ResourceManager.GetString("MEASURE___", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es wurden keine Daten gefunden. So geschrieben:&quot;Es wurden keine Daten gefunden.&quot; ähnelt.
        /// </summary>
        public static string MESSAGE_TILE_DATA_NOT_VALIDATED {
            get {
                return ResourceManager.GetString("MESSAGE_TILE_DATA_NOT_VALIDATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Daten im SCE-Kachel unterscheiden sich nicht von [sample]. So geschrieben:&quot;Die Daten im SCE-Kachel unterscheiden sich nicht von [sample].&quot; ähnelt.
        /// </summary>
        public static string MESSAGE_TILE_DATA_VALID {
            get {
                return ResourceManager.GetString("MESSAGE_TILE_DATA_VALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine über eine SCE-Fliese. Ist das Gerät SCE-fähig? So geschrieben:&quot;Keine über eine SCE-Fliese. Ist das Gerät SCE-fähig?&quot; ähnelt.
        /// </summary>
        public static string MESSAGE_TILE_E_ERROR_NO_E_TILE {
            get {
                return ResourceManager.GetString("MESSAGE_TILE_E_ERROR_NO_E_TILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine SCI Fliese in das Gerät geladen. So geschrieben:&quot;Keine SCI Fliese in das Gerät geladen.&quot; ähnelt.
        /// </summary>
        public static string MESSAGE_TILE_I_ERROR_NO_I_TILE {
            get {
                return ResourceManager.GetString("MESSAGE_TILE_I_ERROR_NO_I_TILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Daten im SCE-Kachel scheinen [invalid] Einträge. So geschrieben:&quot;Die Daten im SCE-Kachel scheinen [invalid] Einträge.&quot; ähnelt.
        /// </summary>
        public static string MESSAGE_TILE_INVALID_ENTRIES {
            get {
                return ResourceManager.GetString("MESSAGE_TILE_INVALID_ENTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Geräteparameter in das SCE-Kachel zu wenige (&lt; [tooFew]) Einträge aufweisen. So geschrieben:&quot;Die Geräteparameter in das SCE-Kachel zu wenige (&lt; [tooFew]) Einträge aufweisen.&quot; ähnelt.
        /// </summary>
        public static string MESSAGE_TILE_TOO_FEW_ENTRIES {
            get {
                return ResourceManager.GetString("MESSAGE_TILE_TOO_FEW_ENTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No filter So geschrieben:&quot;No filter&quot; ähnelt.
        /// </summary>
        public static string NONE {
            get {
                return ResourceManager.GetString("NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Normal So geschrieben:&quot;Normal&quot; ähnelt.
        /// </summary>
        public static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not connected So geschrieben:&quot;Not connected&quot; ähnelt.
        /// </summary>
        public static string NOT_CONNECTED {
            get {
                return ResourceManager.GetString("NOT_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OFF So geschrieben:&quot;OFF&quot; ähnelt.
        /// </summary>
        public static string OFF {
            get {
                return ResourceManager.GetString("OFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ON So geschrieben:&quot;ON&quot; ähnelt.
        /// </summary>
        public static string ON {
            get {
                return ResourceManager.GetString("ON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OPEN So geschrieben:&quot;OPEN&quot; ähnelt.
        /// </summary>
        public static string OPEN {
            get {
                return ResourceManager.GetString("OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please first calibrate the instrument with the calibration tile! So geschrieben:&quot;Please first calibrate the instrument with the calibration tile!&quot; ähnelt.
        /// </summary>
        public static string PLEASE_CALIBRATE {
            get {
                return ResourceManager.GetString("PLEASE_CALIBRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte geben Sie einen Namen ein! So geschrieben:&quot;Bitte geben Sie einen Namen ein!&quot; ähnelt.
        /// </summary>
        public static string PLEASE_ENTER_NAME {
            get {
                return ResourceManager.GetString("PLEASE_ENTER_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Precision So geschrieben:&quot;Precision&quot; ähnelt.
        /// </summary>
        public static string Precision {
            get {
                return ResourceManager.GetString("Precision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Question So geschrieben:&quot;Question&quot; ähnelt.
        /// </summary>
        public static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A10 So geschrieben:&quot;A10&quot; ähnelt.
        /// </summary>
        public static string R10 {
            get {
                return ResourceManager.GetString("R10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A17 So geschrieben:&quot;A17&quot; ähnelt.
        /// </summary>
        public static string R17 {
            get {
                return ResourceManager.GetString("R17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A25 So geschrieben:&quot;A25&quot; ähnelt.
        /// </summary>
        public static string R25 {
            get {
                return ResourceManager.GetString("R25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A3.5 So geschrieben:&quot;A3.5&quot; ähnelt.
        /// </summary>
        public static string R35 {
            get {
                return ResourceManager.GetString("R35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A6 So geschrieben:&quot;A6&quot; ähnelt.
        /// </summary>
        public static string R6 {
            get {
                return ResourceManager.GetString("R6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reflectance So geschrieben:&quot;Reflectance&quot; ähnelt.
        /// </summary>
        public static string REFLECTANCE {
            get {
                return ResourceManager.GetString("REFLECTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remote So geschrieben:&quot;Remote&quot; ähnelt.
        /// </summary>
        public static string Remote {
            get {
                return ResourceManager.GetString("Remote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sav So geschrieben:&quot;Sav&quot; ähnelt.
        /// </summary>
        public static string Sav {
            get {
                return ResourceManager.GetString("Sav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speichern So geschrieben:&quot;Speichern&quot; ähnelt.
        /// </summary>
        public static string SAVE {
            get {
                return ResourceManager.GetString("SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Single flash So geschrieben:&quot;Single flash&quot; ähnelt.
        /// </summary>
        public static string SingleFlash {
            get {
                return ResourceManager.GetString("SingleFlash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die di:8, SPEX So geschrieben:&quot;di:8, SPEX&quot; ähnelt.
        /// </summary>
        public static string SPECULAR_BOTH {
            get {
                return ResourceManager.GetString("SPECULAR_BOTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die de:8, SPEX So geschrieben:&quot;de:8, SPEX&quot; ähnelt.
        /// </summary>
        public static string SPECULAR_EXCLUDED {
            get {
                return ResourceManager.GetString("SPECULAR_EXCLUDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die de:8, SPIN So geschrieben:&quot;de:8, SPIN&quot; ähnelt.
        /// </summary>
        public static string SPECULAR_INCLUDED {
            get {
                return ResourceManager.GetString("SPECULAR_INCLUDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die n.a. So geschrieben:&quot;n.a.&quot; ähnelt.
        /// </summary>
        public static string SPECULAR_NA {
            get {
                return ResourceManager.GetString("SPECULAR_NA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SPEX So geschrieben:&quot;SPEX&quot; ähnelt.
        /// </summary>
        public static string SPECULAR_SPEX {
            get {
                return ResourceManager.GetString("SPECULAR_SPEX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SPIN So geschrieben:&quot;SPIN&quot; ähnelt.
        /// </summary>
        public static string SPECULAR_SPIN {
            get {
                return ResourceManager.GetString("SPECULAR_SPIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die by standard So geschrieben:&quot;by standard&quot; ähnelt.
        /// </summary>
        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Success So geschrieben:&quot;Success&quot; ähnelt.
        /// </summary>
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die T10 So geschrieben:&quot;T10&quot; ähnelt.
        /// </summary>
        public static string T10 {
            get {
                return ResourceManager.GetString("T10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die T17 So geschrieben:&quot;T17&quot; ähnelt.
        /// </summary>
        public static string T17 {
            get {
                return ResourceManager.GetString("T17", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die T25 So geschrieben:&quot;T25&quot; ähnelt.
        /// </summary>
        public static string T25 {
            get {
                return ResourceManager.GetString("T25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die T3.5 So geschrieben:&quot;T3.5&quot; ähnelt.
        /// </summary>
        public static string T35 {
            get {
                return ResourceManager.GetString("T35", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die T6 So geschrieben:&quot;T6&quot; ähnelt.
        /// </summary>
        public static string T6 {
            get {
                return ResourceManager.GetString("T6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This is a spectrometer. So geschrieben:&quot;This is a spectrometer.&quot; ähnelt.
        /// </summary>
        public static string THIS_IS_A_SPECTROMETER {
            get {
                return ResourceManager.GetString("THIS_IS_A_SPECTROMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Timeout So geschrieben:&quot;Timeout&quot; ähnelt.
        /// </summary>
        public static string Timeout {
            get {
                return ResourceManager.GetString("Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datei mit der SceTile max So geschrieben:&quot;Datei mit der SceTile max&quot; ähnelt.
        /// </summary>
        public static string TITLE_LOAD_SCE_TILE {
            get {
                return ResourceManager.GetString("TITLE_LOAD_SCE_TILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datei mit der SciTile max So geschrieben:&quot;Datei mit der SciTile max&quot; ähnelt.
        /// </summary>
        public static string TITLE_LOAD_SCI_TILE {
            get {
                return ResourceManager.GetString("TITLE_LOAD_SCI_TILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Status der SCE-Fliese So geschrieben:&quot;Status der SCE-Fliese&quot; ähnelt.
        /// </summary>
        public static string TITLE_TILE_VALIDATION {
            get {
                return ResourceManager.GetString("TITLE_TILE_VALIDATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOTAL So geschrieben:&quot;TOTAL&quot; ähnelt.
        /// </summary>
        public static string TOTAL {
            get {
                return ResourceManager.GetString("TOTAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total transmission So geschrieben:&quot;Total transmission&quot; ähnelt.
        /// </summary>
        public static string TotalTransmission {
            get {
                return ResourceManager.GetString("TotalTransmission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TRANSMISSION So geschrieben:&quot;TRANSMISSION&quot; ähnelt.
        /// </summary>
        public static string TRANSMISSION {
            get {
                return ResourceManager.GetString("TRANSMISSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transmittance So geschrieben:&quot;Transmittance&quot; ähnelt.
        /// </summary>
        public static string Transmittance {
            get {
                return ResourceManager.GetString("Transmittance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Illuminant A So geschrieben:&quot;Illuminant A&quot; ähnelt.
        /// </summary>
        public static string Tungsten {
            get {
                return ResourceManager.GetString("Tungsten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Undefined So geschrieben:&quot;Undefined&quot; ähnelt.
        /// </summary>
        public static string UNDEFINED {
            get {
                return ResourceManager.GetString("UNDEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UNKNOWN So geschrieben:&quot;UNKNOWN&quot; ähnelt.
        /// </summary>
        public static string UNKNOWN {
            get {
                return ResourceManager.GetString("UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unsupported spectrometer hardware version. Only SPECTRO_SMALL, SPECTRO_320_1 and SPECTRO_320_2 are supported. So geschrieben:&quot;Unsupported spectrometer hardware version. Only SPECTRO_SMALL, SPECTRO_320_1 and SPECTRO_320_2 are supported.&quot; ähnelt.
        /// </summary>
        public static string UnsupportedDevice {
            get {
                return ResourceManager.GetString("UnsupportedDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV 100% So geschrieben:&quot;UV 100%&quot; ähnelt.
        /// </summary>
        public static string Uv100 {
            get {
                return ResourceManager.GetString("Uv100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV 100% Cut400 So geschrieben:&quot;UV 100% Cut400&quot; ähnelt.
        /// </summary>
        public static string Uv100Cut400 {
            get {
                return ResourceManager.GetString("Uv100Cut400", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV100% Cut400 So geschrieben:&quot;UV100% Cut400&quot; ähnelt.
        /// </summary>
        public static string Uv100Cut400L {
            get {
                return ResourceManager.GetString("Uv100Cut400L", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV-cut400 UV So geschrieben:&quot;UV-cut400 UV&quot; ähnelt.
        /// </summary>
        public static string Uv100Cut400Low {
            get {
                return ResourceManager.GetString("Uv100Cut400Low", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV 100% Cut400 So geschrieben:&quot;UV 100% Cut400&quot; ähnelt.
        /// </summary>
        public static string Uv100Cut400N {
            get {
                return ResourceManager.GetString("Uv100Cut400N", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV 100% Cut420 So geschrieben:&quot;UV 100% Cut420&quot; ähnelt.
        /// </summary>
        public static string Uv100Cut420 {
            get {
                return ResourceManager.GetString("Uv100Cut420", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV100% Cut420 So geschrieben:&quot;UV100% Cut420&quot; ähnelt.
        /// </summary>
        public static string Uv100Cut420L {
            get {
                return ResourceManager.GetString("Uv100Cut420L", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV-cut420UV So geschrieben:&quot;UV-cut420UV&quot; ähnelt.
        /// </summary>
        public static string Uv100Cut420Low {
            get {
                return ResourceManager.GetString("Uv100Cut420Low", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV 100% Cut420 So geschrieben:&quot;UV 100% Cut420&quot; ähnelt.
        /// </summary>
        public static string Uv100Cut420N {
            get {
                return ResourceManager.GetString("Uv100Cut420N", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV Filter 1 So geschrieben:&quot;UV Filter 1&quot; ähnelt.
        /// </summary>
        public static string UvAdj1 {
            get {
                return ResourceManager.GetString("UvAdj1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV Filter 2 So geschrieben:&quot;UV Filter 2&quot; ähnelt.
        /// </summary>
        public static string UvAdj2 {
            get {
                return ResourceManager.GetString("UvAdj2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV Cut 400 So geschrieben:&quot;UV Cut 400&quot; ähnelt.
        /// </summary>
        public static string UvCut400 {
            get {
                return ResourceManager.GetString("UvCut400", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV Cut 400 So geschrieben:&quot;UV Cut 400&quot; ähnelt.
        /// </summary>
        public static string UvCut400N {
            get {
                return ResourceManager.GetString("UvCut400N", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV Filter So geschrieben:&quot;UV Filter&quot; ähnelt.
        /// </summary>
        public static string UVFilter {
            get {
                return ResourceManager.GetString("UVFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UV Suppressed So geschrieben:&quot;UV Suppressed&quot; ähnelt.
        /// </summary>
        public static string UvNone {
            get {
                return ResourceManager.GetString("UvNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WARNING So geschrieben:&quot;WARNING&quot; ähnelt.
        /// </summary>
        public static string WARNING {
            get {
                return ResourceManager.GetString("WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 16 So geschrieben:&quot;16&quot; ähnelt.
        /// </summary>
        public static string WAVELENGTHS_16 {
            get {
                return ResourceManager.GetString("WAVELENGTHS_16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 31 So geschrieben:&quot;31&quot; ähnelt.
        /// </summary>
        public static string WAVELENGTHS_31 {
            get {
                return ResourceManager.GetString("WAVELENGTHS_31", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 36 So geschrieben:&quot;36&quot; ähnelt.
        /// </summary>
        public static string WAVELENGTHS_36 {
            get {
                return ResourceManager.GetString("WAVELENGTHS_36", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  &apos;&amp;&apos; is not a valid regular expression term! So geschrieben:&quot; &apos;&amp;&apos; is not a valid regular expression term!&quot; ähnelt.
        /// </summary>
        public static string WifiConnected {
            get {
                return ResourceManager.GetString("WifiConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wildcard So geschrieben:&quot;Wildcard&quot; ähnelt.
        /// </summary>
        public static string Wildcard {
            get {
                return ResourceManager.GetString("Wildcard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sie [inst1] Modus zu bedienen versuchen. Sie haben aber ein SCE-Kachel eine [inst2] Modus geladen zu bedienen. So geschrieben:&quot;Sie [inst1] Modus zu bedienen versuchen. Sie haben aber ein SCE-Kachel eine [inst2] Modus geladen zu bedienen.&quot; ähnelt.
        /// </summary>
        public static string WRONG_MEASUREMENT {
            get {
                return ResourceManager.GetString("WRONG_MEASUREMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Falsches Spektrum-Datenformat So geschrieben:&quot;Falsches Spektrum-Datenformat&quot; ähnelt.
        /// </summary>
        public static string WRONG_SPECTRUM_FORMAT {
            get {
                return ResourceManager.GetString("WRONG_SPECTRUM_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Instrument not supported by this application. So geschrieben:&quot;Instrument not supported by this application&quot; ähnelt.
        /// </summary>
        public static string WrongInstrumentSelection {
            get {
                return ResourceManager.GetString("WrongInstrumentSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Z[0..] Dateien So geschrieben:&quot;Z[0..] Dateien&quot; ähnelt.
        /// </summary>
        public static string Z0Files {
            get {
                return ResourceManager.GetString("Z0Files", resourceCulture);
            }
        }
    }
}
