/*
 * Drives a serial spectrophotometer. It loads or builds a configuration dataset, turns row 0 of
 * that dataset into spectrum conditions, and talks to the instrument through a command object on a
 * COM port. Calibrate, Measure and CheckConnection each open the port on first use through
 * InitInstrument, then build commands or parse replies with a SelreRelParser. Most failures are
 * reported to the operator in message boxes rather than thrown. The last calibration date in the
 * configuration row links Calibrate, which stamps or clears it, to NeedsCalibration, which Measure
 * checks before reading 31 spectral values into the spectrum business object.
 */
using System;
using System.Data;
using System.IO;
using System.Drawing;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using Selratia.Spectrometer.Private.Services;
using Selratia.Biz.Datasets;
using Selratia.Framework;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Enums;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;

namespace ZaltaZo;

/// <summary>
/// Every member reads configuration row 0, so the constructor ensures through InitDriver that such
/// a row exists with its required columns set before anything else runs.
/// </summary>
public class ZaltaZoSpectroDriver : DriverBase, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration, ISpectroDriverConnectSync, ISpectroDriverNeedsCalibrationSync
{
    /// <summary>
    /// Read as Configuration[0] throughout. InitDriver and CreateDefaultConfiguration may replace
    /// the instance, while the ConfigurationDS setter refills it in place.
    /// </summary>
    private UltraScanPROConfigDS configurationDs;
    /// <summary>
    /// Created lazily by InitInstrument and closed and reopened there on each initialization. It
    /// stays null until the first Calibrate, Measure or CheckConnection.
    /// </summary>
    private DalnoLor.SelreRelCommand commander;
    private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.SELREREL_ULTRASCAN_PRO;
    /// <summary>
    /// DateTime.MinValue marks an unknown or failed calibration. NeedsCalibration then sees an
    /// elapsed span far above four hours and reports true.
    /// </summary>
    private static readonly DateTime UndefinedCalibrationDate = DateTime.MinValue;

    protected override InstrumentType DriverMasterInstrumentType { get { return MasterInstrumentType; } }
    public ZaltaZoSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
    {
        this.spectroMessageBoxHelper = objectFactory.Create<ISpectroMessageBoxHelper>();
        this.InitDriver();
    }

    /// <summary>
    /// Closes the port if the driver is collected without Dispose. The commander is still null when
    /// no instrument call was ever made.
    /// </summary>
    ~ZaltaZoSpectroDriver()
    {
        if (null != this.commander)
            this.commander.Close();
    }

    public override string DriverDisplayName { get { return DisplayName; } }
    public static string DisplayName { get { return MasterInstrumentType.DisplayName; } }

    #region Drivers

    /// <summary>
    /// These explicit interface members forward to the inherited base-class members of the same
    /// names.
    /// </summary>
    string ISpectroDriver.InstrumentDriverId { get { return this.InstrumentDriverId; } }
    string ISpectroDriver.SupplierName { get { return this.SupplierName; } }

    SpectrumBO ISpectroDriver.Spectrum { get { return this.Spectrum; } set { this.Spectrum = value; } }
    void ISpectroDriver.SaveConfiguration() { this.SaveConfiguration(); }

    SpectrumConditionsDS ISpectroDriver.SpectrumConditions => this.SpectrumConditions;
    event MeasureStatusEventHandler ISpectroDriver.MeasureStatus { add { this.MeasureStatus += value; } remove { this.MeasureStatus -= value; } }

    #endregion

    public DataSet ConfigurationDS
    {
        get { return this.configurationDs; }
        // A different dataset is merged into the existing instance instead of replacing it, so the
        // reference held in configurationDs stays the same. Spectrum conditions are rebuilt even
        // when the same instance is assigned.
        set
        {
            if (this.configurationDs != value)
            {
                this.configurationDs.Clear();
                this.configurationDs.Merge(value);
            }
            this.InitSpectrumConditions();
        }
    }

    /// <summary>
    /// Loads the per-driver XML configuration and falls back to defaults when the file is missing,
    /// when the table has no row, or when any required column is null. It then clears
    /// IsInitialized, so the next instrument call reopens the port, and derives spectrum conditions
    /// from row 0.
    /// </summary>
    private void InitDriver()
    {
        var fileName = SpectrometerPathService.GetConfigFileFullFileName(this.InstrumentDriverId);

        if (File.Exists(fileName))
        {
            this.configurationDs = new UltraScanPROConfigDS();
            this.configurationDs.ReadXml(fileName);
        }
        else
        {
            this.CreateDefaultConfiguration();
        }

        //** invalid configuration ds -> make default ds
        try
        {
            // An empty table makes index 0 throw IndexOutOfRangeException, and a null dataset
            // throws NullReferenceException. Both land in the default branch below, just like a
            // row with any required column null.
            var cfg = this.configurationDs.Configuration[0];
            if (cfg.IsComPortNull() ||
                cfg.IsReflectanceNull() ||
                cfg.IsSPINNull() ||
                cfg.IsApertureNull() ||
                cfg.IsCutoffFilterPositionNull() ||
                cfg.IsLastCalibrationDateNull() ||
                cfg.IsCutoffFilterTypeNull())
            {
                this.CreateDefaultConfiguration();
            }
        }
        catch (IndexOutOfRangeException)
        {
            this.CreateDefaultConfiguration();
        }
        catch (NullReferenceException)
        {
            this.CreateDefaultConfiguration();
        }

        //** init spectroBO
        this.IsInitialized = false;
        this.InitSpectrumConditions();
    }

    /// <summary>
    /// Each read builds a new control and hands it the current dataset instance.
    /// </summary>
    public ConfigurationControlBase ConfigurationControl { get { return new ConfigurationControl(this.configurationDs); } }

    /// <summary>
    /// Runs the black and white reference sequence. It first sends a setup command built from the
    /// spectrum conditions and configuration, then asks the operator to place each reference and
    /// sends I0 and I1 with a 60-second timeout. Cancelling the first warning leaves the stored
    /// date unchanged. Every later cancel, timeout, rejected reference or caught exception resets
    /// it to UndefinedCalibrationDate, and only full success stamps DateTime.UtcNow.
    /// </summary>
    public void Calibrate()
    {
        var cmd = new SelreRelParser();

        try
        {
            if (!this.IsInitialized)
                this.InitInstrument();

            if (SpectroMessageBoxHelperDialogResult.Cancel ==
                this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_WARNING, TextRes.CAPTION_CALIBRATE))
            {
                return;
            }

            // Items are set in a fixed sequence: mode, filter type, filter wavelength, aperture
            // code, SPIN/SPEX, then sample aperture. This sequence is the layout of the setup
            // command, so moving an assignment changes what the instrument receives.
            cmd.LiteralItem = "F00001";
            cmd.BooleanItem = "Transmission" == this.SpectrumBo.SpectrumConditions[0].Mode; //T = 1, R = 0 (OPAQUE: T = 0, R = 1)

            // Filter types 0, 1, 3 and 4 each add a type item and a wavelength item. Any other
            // type, including 2, adds neither.
            if (0 == this.configurationDs.Configuration[0].CutoffFilterType) //* FILTER NOT PRESENT
            {
                cmd.UnsignedItem = 0; //* NO FILTER
                cmd.UnsignedItem = -1; //* FILTER WAVELENGTH 0.0 = not relevant
            }
            if (1 == this.configurationDs.Configuration[0].CutoffFilterType) //* FILTER IN
            {
                cmd.UnsignedItem = 1; //* FILTER D65
                cmd.UnsignedItem = -1; //* FILTER WAVELENGTH 0.0 = not relevant
            }
            if (4 == this.configurationDs.Configuration[0].CutoffFilterType) //* CUSTOM FILTER
            {
                cmd.UnsignedItem = 2; //* NON STANDARD
                cmd.UnsignedItem = 1000; //* FILTER WAVELENGTH
            }
            // Example: a CutoffFilterPosition of 42.5 becomes 425 after scaling by ten and
            // truncating to long.
            if (3 == this.configurationDs.Configuration[0].CutoffFilterType) //* NOMINAL FILTER
            {
                cmd.UnsignedItem = 2; //* NON STANDARD
                cmd.UnsignedItem = (long)(this.configurationDs.Configuration[0].CutoffFilterPosition * 10); //* FILTER WAVELENGTH
            }

            // Aperture "7" gives code 3 and "13" gives code 2. Anything else, including the "25"
            // that InitSpectrumConditions always sets in transmission, gives 1.
            if (this.SpectrumBo.SpectrumConditions[0].Aperture == "7")
                cmd.UnsignedItem = 3;
            else if (this.SpectrumBo.SpectrumConditions[0].Aperture == "13")
                cmd.UnsignedItem = 2;
            else
                cmd.UnsignedItem = 1;

            cmd.UnsignedItem = this.SpectrumBo.SpectrumConditions[0].Specular == "SPIN" ? 1 : 2; //* SPIN/SPEX
            if (this.SpectrumBo.SpectrumConditions[0].Aperture == "7")
                cmd.UnsignedItem = 190; //* SAMPLE APERTURE = 7-APERTURE
            else if (this.SpectrumBo.SpectrumConditions[0].Aperture == "13")
                cmd.UnsignedItem = 390; //* SAMPLE APERTURE = 13-APERTURE
            else
                cmd.UnsignedItem = 1000; //* SAMPLE APERTURE = 25-APERTURE

            //** black reference
            if (string.IsNullOrEmpty(this.commander.Transact(cmd.CommandString, 2000)))
            {
                // An empty reply to the setup command within two seconds counts as a timeout and
                // ends calibration with the date cleared.
                this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TIMEOUT, TextRes.CAPTION_CALIBRATE);
                this.configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return;
            }

            if (SpectroMessageBoxHelperDialogResult.Cancel ==
                this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_BLACK, TextRes.CAPTION_CALIBRATE_BLACK))
            {
                this.configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return;
            }

            // The reference measurement is allowed 60 seconds. The first boolean item of the reply
            // tells whether the instrument accepted the black reference.
            cmd.ResponseString = this.commander.Transact("I0", 60000);
            if (!cmd.BooleanItem)
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_INVALID_BLACK_CALIBRATION, TextRes.CAPTION_CALIBRATE_BLACK);
                this.configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return;
            }

            //** white reference
            if (SpectroMessageBoxHelperDialogResult.Cancel ==
                this.spectroMessageBoxHelper.OkCancelQuestionWithCaption(TextRes.MESSAGE_CALIBRATE_WHITE, TextRes.CAPTION_CALIBRATE_WHITE))
            {
                this.configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return;
            }

            cmd.ResponseString = this.commander.Transact("I1", 60000);
            if (!cmd.BooleanItem)
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_INVALID_WHITE_CALIBRATION, TextRes.CAPTION_CALIBRATE_WHITE);
                this.configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
                return;
            }

            this.spectroMessageBoxHelper.InformationWithCaption(TextRes.MESSAGE_CALIBRATED, TextRes.CAPTION_CALIBRATE);
            // Only this path records a valid calibration. NeedsCalibration counts four hours from
            // this UTC time.
            this.configurationDs.Configuration[0].LastCalibrationDate = DateTime.UtcNow;
        }
        catch (Exception ex)
        {
            var message = TextRes.MESSAGE_FATAL_ERROR + ex.Message;
            this.spectroMessageBoxHelper.ErrorWithCaption(message, TextRes.CAPTION_CALIBRATE);
            this.configurationDs.Configuration[0].LastCalibrationDate = UndefinedCalibrationDate;
        }
    }

    /// <summary>
    /// Local triggering is not offered: initialization reports success, but IsLocalTrigger always
    /// returns false.
    /// </summary>
    public bool InitLocalTrigger() { return true; }
    public bool IsLocalTrigger() { return false; }

    public bool NeedsCalibration
    {
        get
        {
            // Example: calibrated at 08:00 UTC, the span at 12:00 is exactly 4 hours, so no
            // calibration is needed yet; at 12:01 it is. UTC is used on both sides, matching the
            // timestamp Calibrate stores.
            var elapsedSpan = DateTime.UtcNow.Subtract(this.configurationDs.Configuration[0].LastCalibrationDate);
            return 4 < elapsedSpan.TotalHours; //* calibration expires after 4 hours in UltraScan
        }
    }

    /// <summary>
    /// Sends H with a 15-second timeout and parses 31 values into a new spectrum, returning true
    /// only when one was added. An expired calibration only produces a warning, and the measurement
    /// still proceeds. Exception types other than the two caught below propagate to the caller.
    /// </summary>
    public bool Measure()
    {
        if (this.NeedsCalibration)
            this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_MEASURE_CALIBRATION_EXPIRED, TextRes.CAPTION_MEASURE);

        var cmd = new SelreRelParser();

        try
        {
            if (!this.IsInitialized)
                this.InitInstrument();

            cmd.ResetParser();

            cmd.ResponseString = this.commander.Transact("H", 15000);
            if (cmd.IsEmpty)
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.ERROR_TIMEOUT, TextRes.CAPTION_MEASURE);
            }
            else if (cmd.BooleanItem)
            {
                // The reply is read at fixed offsets: after the status item, 5 and then 80 items
                // are skipped, and each value is followed by 8 skipped items. The 31 values match
                // the spectrum conditions of a 400 nm start in 10 nm steps, so they cover 400 to
                // 700 nm.
                cmd.SkipItem(5);
                double[] currData = new double[31];
                cmd.SkipItem(80);
                for (int i = 0; i < 31; i++)
                {
                    currData[i] = cmd.SingleItem;
                    cmd.SkipItem(8);
                }
                this.SpectrumBo.AddSpectrum(currData);
                return true;
            }
            else
            {
                this.spectroMessageBoxHelper.ErrorWithCaption(TextRes.MESSAGE_MEASUREMENT_ERROR, TextRes.CAPTION_MEASURE);
                // After a failed measurement, Z is sent and its reply is not examined.
                cmd.ResponseString = this.commander.Transact("Z", 2000);
            }
        }
        catch (SpectrometerNotConnectedException ex)
        {
            this.spectroMessageBoxHelper.ErrorWithCaption(ex.Message, TextRes.CAPTION_MEASURE);
        }
        catch (SpectrometerNotReadyException ex)
        {
            this.spectroMessageBoxHelper.ErrorWithCaption(ex.Message, TextRes.CAPTION_MEASURE);
        }
        return false;
    }

    public Image InstrumentImage
    {
        get
        {
            // The decoded image is copied into a new Bitmap because an Image created by FromStream
            // needs its stream kept open. The copy outlives the disposed stream. Returns null when
            // the resource is not embedded, and each read returns a new bitmap for the caller to
            // dispose.
            using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ZaltaZo.UltraScanPRO.jpg"))
            {
                if (stream == null)
                    return null;
                using (var image = Image.FromStream(stream))
                    return new Bitmap(image);
            }
        }
    }

    /// <summary>
    /// Clearing IsInitialized makes a later call reopen the port through InitInstrument.
    /// </summary>
    public void Dispose()
    {
        this.IsInitialized = false;
        this.commander?.Dispose();
    }

    /// <summary>
    /// Unlike Measure, initialization errors come back as false with a message instead of an
    /// exception. Only the ROM-version reply is checked for emptiness; the serial and reset replies
    /// are used as returned.
    /// </summary>
    public bool CheckConnection(out string message, bool suppressMessageBoxes = false)
    {
        var cmd = new SelreRelParser();

        try
        {
            if (!this.IsInitialized)
                this.InitInstrument();
        }
        catch (Exception ex)
        {
            message = "Error in CheckConnection(). " + ex.Message;
            return false;
        }

        //** ROM version
        cmd.ResponseString = this.Transact("#0000", 2000);
        if (string.IsNullOrEmpty(cmd.ResponseString))
        {
            message = TextRes.ERROR_TIMEOUT;
            return false;
        }

        // Replies to #0000 and #0001 share a layout, with five items before the string field.
        cmd.ResetParser();
        cmd.SkipItem(5);
        var romVersion = cmd.StringItem;

        //** serial
        cmd.ResponseString = this.Transact("#0001", 2000);
        cmd.ResetParser();
        cmd.SkipItem(5);
        var serial = cmd.StringItem;

        //** reset on connect
        cmd.ResponseString = this.Transact("XFFFFFFFF00000000", 2000);

        cmd.ResetBuilder();

        message = TextRes.MESSAGE_CONNECTED + " ";
        message += TextRes.MESSAGE_ROM_VERSION + " ";
        message += romVersion + " ";
        message += TextRes.MESSAGE_SERIAL_NUMBER + " ";
        message += serial;
        // The serial is stored in the configuration, but spectrum conditions keep the previous
        // value until InitSpectrumConditions runs again, for example through the ConfigurationDS
        // setter.
        this.configurationDs.Configuration[0].InstrumentSerialNo = serial;

        return true;
    }

    /// <summary>
    /// Rebuilds the single spectrum-conditions row from configuration row 0. Example: Aperture
    /// "MAV" with Reflectance true and SPIN false gives mode Reflectance, D8 geometry, SPEX and
    /// aperture 13. With Reflectance false, the row becomes Transmission with NA specular, aperture
    /// 25 and filter position 0, whatever the configuration holds.
    /// </summary>
    private void InitSpectrumConditions()
    {
        string aperture;
        if (this.configurationDs.Configuration[0].Aperture == "LAV")
            aperture = "25";
        else if (this.configurationDs.Configuration[0].Aperture == "MAV")
            aperture = "13";
        else
            aperture = "7";

        this.SpectrumConditionsBo.Clear();
        this.SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                /*Mode*/this.configurationDs.Configuration[0].Reflectance ? "Reflectance" : "Transmission",
                /*GeometryType*/this.configurationDs.Configuration[0].Reflectance ? GeometryType.GEOMETRY_D8.Code : GeometryType.GEOMETRY_TRANSMISSION.Code,
                /*Specular*/this.configurationDs.Configuration[0].Reflectance ? (this.configurationDs.Configuration[0].SPIN ? "SPIN" : "SPEX") : "NA",
                /*L0*/400,
                /*Incr*/10,
                /*Points*/31,
                /*XUnit*/"nm",
                /*YUnit*/"absolute",
                /*DataType*/(string)SpectrumOriginType.Measured,
                /*Supplier*/this.SupplierName,
                /*InstrumentType*/this.InstrumentDriverId,
                /*InstrumentSerialNo*/this.configurationDs.Configuration[0].InstrumentSerialNo,
                /*ReferenceTileCode*/"",
                /*Aperture*/this.configurationDs.Configuration[0].Reflectance ? aperture : "25",
                /*CutoffFilterPosition*/this.configurationDs.Configuration[0].Reflectance ? this.configurationDs.Configuration[0].CutoffFilterPosition : 0,
                /*CutoffFilterType*/2 //* 400/420 are not supported
        );
    }

    /// <summary>
    /// Reopens the port at 19200 baud and probes it with #0000. A throwing probe disposes the
    /// driver and rethrows. An empty reply returns without an exception but leaves IsInitialized
    /// false, so the next call retries.
    /// </summary>
    private void InitInstrument()
    {
        this.IsInitialized = false;

        if (null == this.commander)
            this.commander = new DalnoLor.SelreRelCommand();
        else
            this.commander.Close();
        this.commander.Open(this.configurationDs.Configuration[0].ComPort, 19200);

        string response;
        try
        {
            response = this.Transact("#0000", 2000);
        }
        catch (Exception)
        {
            this.Dispose();
            throw;
        }

        //****
        //** no response -> leave uninitialized an exit
        if (string.IsNullOrEmpty(response))
            return;

        this.IsInitialized = true;
    }

    /// <summary>
    /// CheckConnection and InitInstrument send through here, so a null commander raises
    /// SpectrometerNotConnectedException rather than NullReferenceException.
    /// </summary>
    private string Transact(string cmd, double timeout)
    {
        this.CheckConnected();
        return this.commander.Transact(cmd, timeout);
    }

    private void CheckConnected()
    {
        if (null == this.commander)
            throw new SpectrometerNotConnectedException(TextRes.MESSAGE_INSTRUMENT_NOT_READY);
    }

    /// <summary>
    /// Replaces the dataset instance with a new one holding a single default row, whose only date
    /// value is UndefinedCalibrationDate.
    /// </summary>
    private void CreateDefaultConfiguration()
    {
        this.configurationDs = new UltraScanPROConfigDS();
        this.configurationDs.Configuration.AddConfigurationRow("COM1", true, true, "LAV", false, 0, false, 1000, "", UndefinedCalibrationDate, 1);
    }
}
