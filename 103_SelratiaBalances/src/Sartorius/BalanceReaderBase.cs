/*
 * Reads weights from a Sartorius balance over a serial port and hands out the latest one,
 * converted to a requested unit. Instance builds one shared reader and loads its port from the
 * local settings. LastWeight, through AssureInitialized, opens the port, sends the start-up
 * commands and starts a background thread that writes ESC P every two seconds. Each reply line
 * reaches the DataReceived handler, which rejects error and special lines, parses number and unit,
 * and stores them under a lock with a timestamp, or records the failure in lastError. Shutdown
 * stops the polling, closes the port and clears the shared instance so the next use reloads the
 * settings.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Selratia.Domain.Constants;

namespace Selratia.Balances.Sartorius;

public class BalanceReaderBase : IDisposable
{
    /// <summary>
    /// Port used by InitInstrumentWithSartoriusDefaults; LoadConfiguration overwrites it from the
    /// settings, otherwise it stays COM3.
    /// </summary>
    public string ComportNameAdjustableDefault = ComportNameDefault;

    /// <summary>
    /// A unit the balance can report, with SiConversionFactor giving kilograms per unit, e.g. 0.001
    /// for grams.
    /// </summary>
    private class UnitWithConversionFactor
    {
        public string UnitSymbol { get; set; }
        public DOSAGE_UNIT Unit { get; set; }
        public double SiConversionFactor { get; set; }

        /// <summary>
        /// Only identity and conversions among kg, g and mg are handled; any other pair, such as
        /// pounds to grams, logs an error and returns 0 with ok false.
        /// </summary>
        public double TransformedAmount(DOSAGE_UNIT desiredUnit, double measuredAmount, out bool ok)
        {
            ok = false;
            if (desiredUnit == Unit)
            {
                ok = true;
                return measuredAmount;
            }

            if (DOSAGE_UNIT.GRAMM == desiredUnit)
            {
                // The milligram entry is recognised by its Unit and by its symbol.
                if (Unit == DOSAGE_UNIT.KG || DOSAGE_UNIT.MG == Unit || "mg" == UnitSymbol)
                {
                    ok = true;
                    // Going through kilograms: 250 mg gives 250 * 0.000001 * 1000 = 0.25 g.
                    return measuredAmount * SiConversionFactor * 1000.0;
                }
            }
            else if (desiredUnit == DOSAGE_UNIT.KG)
            {
                if (DOSAGE_UNIT.GRAMM == Unit || DOSAGE_UNIT.MG == Unit || "mg" == UnitSymbol)
                {
                    ok = true;
                    // The factor alone already yields kilograms, e.g. 500 g gives 500 * 0.001 =
                    // 0.5 kg.
                    return measuredAmount * SiConversionFactor;
                }
            }
            else if (DOSAGE_UNIT.MG == desiredUnit)
            {
                if (DOSAGE_UNIT.GRAMM == Unit || Unit == DOSAGE_UNIT.KG || "mg" == UnitSymbol)
                {
                    ok = true;
                    // SiConversionFactor is relative to kilograms, so 5 g gives 5 * 0.001 *
                    // 1000000 = 5000 mg.
                    return measuredAmount * SiConversionFactor * 1000000.0;
                }
            }

            Log.Error("can't convert units! " + Unit + "->" + desiredUnit);

            return 0;
        }
    }

    /// <summary>
    /// Serial defaults: 1200 baud, odd parity, 7 data bits and one stop bit; the timeout is in
    /// milliseconds and applies to reads and writes.
    /// </summary>
    private const int TimeoutDefault = 1500;
    private const int BufferSizeDefault = 1000;
    private const string ComportNameDefault = "COM3";
    private const int BaudRateDefault = 1200;
    private const Parity ParityDefault = Parity.Odd;
    private const int DataBitsDefault = 7;
    private const StopBits StopBitsDefault = StopBits.One;
    private const char EscChar = (char)0x1B;

    private bool isInitialized;
    private bool inInit;
    private static readonly ILog Log = LogManager.GetLogger(typeof(BalanceReaderBase));
    private SerialPort rs232Port;
    /// <summary>
    /// Built lazily by AssureUnitsInitialized; its order decides which symbol ParseUnit matches
    /// first.
    /// </summary>
    private static IList<UnitWithConversionFactor> unitConversions = new List<UnitWithConversionFactor>();

    public static BalanceReaderBase Instance
    {
        get
        {
            // Double-checked creation, so LoadConfiguration runs once, before any caller sees the
            // instance and before the first InitInstrument picks up the port.
            if (theInstance == null) // not there...
            {
                lock (typeof(BalanceReaderBase)) // not ideal, but this is not called very often, so alright.
                {
                    if (theInstance == null) // ...still not there. I'm safe to create it now.
                    {
                        theInstance = new BalanceReaderBase();
                        theInstance.LoadConfiguration();
                    }
                }
            }

            return theInstance;
        }
    }

    private double lastValue;
    private UnitWithConversionFactor unitOfLastValue;
    private DateTime timeOfLastValue;
    private bool isEnabled = true;
    private string lastError;
    /// <summary>
    /// True from any read, parse or write failure until the next good reading clears it; while set,
    /// LastWeight reports no weight.
    /// </summary>
    private bool lastErrorAfterLastValue;

    private BalanceReaderBase()
    {
    }

    private Thread balanceReaderThread;
    private static BalanceReaderBase theInstance;

    public bool LastWeight(out double value, DOSAGE_UNIT desiredUnit)
    {
        AssureInitialized();
        AssureUnitsInitialized();

        // No value is given before the first good reading or after a newer error.
        if (unitOfLastValue != null && !lastErrorAfterLastValue)
        {
            double lastVal;
            UnitWithConversionFactor unit;
            // Value and unit are read together under the lock so a reading arriving meanwhile
            // can't pair a new number with an old unit.
            GetLastValueAtomic(out lastVal, out unit);

            bool ok;
            value = unit.TransformedAmount(desiredUnit, lastVal, out ok);

            // A reading older than 30 seconds still fills value but is reported as not ok, e.g.
            // when the balance stopped answering.
            if ((DateTime.UtcNow - timeOfLastValue).TotalSeconds > 30)
            {
                ok = false;
            }

            return ok;
        }

        value = 0.0;
        return false;
    }

    public void LoadConfiguration()
    {
        // aus den settings laden:
        SartoriusConfigDS configuration = SartoriusConfigDS.GetLocalSartoriusConfigDS();
        // With no configuration row, IsEnabled keeps its current value and the port stays
        // unchanged; a null port or "---" disables polling.
        if (configuration != null && configuration.Configuration != null && configuration.Configuration.Count > 0)
        {
            if (!configuration.Configuration[0].IsComPortNull() && !("---".Equals(configuration.Configuration[0].ComPort)))
            {
                IsEnabled = true;
                string comPort = configuration.Configuration[0].ComPort;
                ComportNameAdjustableDefault = comPort;
            }
            else
            {
                IsEnabled = false;
            }
        }
    }

    public bool IsInitialized
    {
        get { return isInitialized; }
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
        private set { isEnabled = value; }
    }

    public void InitInstrumentWithSartoriusDefaults()
    {
        InitInstrument(ComportNameAdjustableDefault, BaudRateDefault, ParityDefault, DataBitsDefault,
            StopBitsDefault, BufferSizeDefault, TimeoutDefault);
    }

    public void InitInstrument(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits,
        int bufferSize, int timeout)
    {
        Log.Info("InitInstrument:" + portName);

        // Guards against a second initialization while one is running, and against initializing
        // during Shutdown, which also sets inInit.
        if (inInit)
        {
            Log.Warn("parallel InitInstrument() called!");
            return;
        }

        inInit = true;

        isInitialized = false;

        // Reinitialising closes the earlier port before a new one replaces it.
        if (rs232Port != null && rs232Port.IsOpen)
        {
            rs232Port.Close();
        }

        rs232Port = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
        rs232Port.ReadBufferSize = bufferSize;
        rs232Port.ReadTimeout = timeout;
        rs232Port.WriteTimeout = timeout;
        rs232Port.DataReceived += _port_DataReceived;

        try
        {
            if (!rs232Port.IsOpen)
            {
                rs232Port.Open();
            }
        }
        catch (Exception ex)
        {
            // On open failure isInitialized stays false, so the next AssureInitialized tries
            // again.
            Log.Error(ex.Message, ex);
            inInit = false;
            return;
        }
        rs232Port.Handshake = Handshake.RequestToSend;
        rs232Port.DtrEnable = true;

        // CR LF ends both the commands written and the lines ReadLine waits for.
        rs232Port.NewLine = "\r\n";

        Log.Info("InitInstrument -> SendInitCmd2Balance()");
        SendInitCmd2Balance();

        // The balance replies to the ESC P commands sent by this thread; the replies arrive in
        // _port_DataReceived.
        StartPeriodicBalancePrintSender();

        isInitialized = true;
        inInit = false;
        Log.Info("InitInstrument done");
    }

    private void StartPeriodicBalancePrintSender()
    {
        balanceReaderThread = new Thread(PeriodicBalancePrintSender);
        balanceReaderThread.Priority = ThreadPriority.BelowNormal;
        Log.Info("StartPeriodicBalancePrintSender -> balanceReaderThread.Start()");
        balanceReaderThread.Start();
    }

    /// <summary>
    /// Runs until isEnabled is cleared by Shutdown or a disabling LoadConfiguration; a failed write
    /// marks the current value as outdated by an error.
    /// </summary>
    private void PeriodicBalancePrintSender()
    {
        while (isEnabled)
        {
            try
            {
                if (rs232Port != null && rs232Port.IsOpen)
                {
                    rs232Port.WriteLine(EscChar + "P");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                lastError = ex.Message;
                lastErrorAfterLastValue = true;
            }

            Thread.Sleep(2000);
        }
    }

    public bool AssureInitialized()
    {
        if (!isInitialized)
        {
            // When another initialization is running this waits 2 s; if it is still running then,
            // InitInstrument returns at once and the result is false.
            if (inInit)
            {
                Thread.Sleep(2000);
            }

            InitInstrumentWithSartoriusDefaults();
        }

        return isInitialized;
    }

    public void Dispose()
    {
        Shutdown();
    }

    ~BalanceReaderBase()
    {
        Shutdown();
    }

    public void Shutdown()
    {
        // inInit makes InitInstrument return early while the port is being torn down, and clearing
        // isEnabled ends the polling loop.
        inInit = true;
        isEnabled = false;

        balanceReaderThread = null;
        if (rs232Port != null)
        {
            if (rs232Port.IsOpen)
            {
                rs232Port.Close();
            }

            rs232Port = null;
        }

        isInitialized = false;
        // Clearing the singleton makes the next Instance access build a fresh reader and reload
        // the configuration. Only this reader's own: a reader shut down before is finalized later,
        // on the finalizer thread, and must not clear the reader that replaced it.
        Interlocked.CompareExchange(ref theInstance, null, this);
        inInit = false;
    }

    private void SendInitCmd2Balance()
    {
        if (rs232Port != null && rs232Port.IsOpen)
        {
            try
            {
                // Three ESC Q commands 300 ms apart, then a 1000 ms pause, the value of
                // BufferSizeDefault, before polling starts; a write failure is only logged.
                rs232Port.WriteLine(EscChar + "Q");
                Thread.Sleep(300);
                rs232Port.WriteLine(EscChar + "Q");
                Thread.Sleep(300);
                rs232Port.WriteLine(EscChar + "Q");
                Thread.Sleep(BufferSizeDefault);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
    }

    private static bool DetectErrorResult(string data)
    {
        // wenn der sartorius den weight nicht stabilisieren kann, kommt "ERR" statt dem Gewichtswert
        if (data.Contains("ERR"))
        {
            return true;
        }

        return false;
    }

    private static bool DetectSpecialData(string data)
    {
        // Only the character at index 6 is looked at; lines shorter than 7 characters are never
        // special.
        if (data.Length >= 7)
        {
            var UnitSymbol = data[6];
            if ('*' == UnitSymbol || 'C' == UnitSymbol || '-' == UnitSymbol || 'H' == UnitSymbol || 'L' == UnitSymbol)
            {
                // bit 7 gesetzt? keine Ahnung was das für eine Datenart ist...
                // oder
                // ein minus? die print daten haben auch ein minus, aber das ensteht vorher...
                // ein C? C ist für die klimatische situation, d.h. die Waage kann die Daten wegen eines instabilen tisches noch nicht liefern.
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Leading characters other than digits are skipped, one leading sign is kept, the first comma
    /// or dot becomes the decimal point and the first other character after a digit ends the
    /// number; e.g. "+  12,5 g" yields 12.5 with lastDigit 6, the index of the 5.
    /// </summary>
    private static double ParseDouble(string str, out bool valid, out int lastDigit)
    {
        valid = false;
        lastDigit = 0;
        // problem: am anfang kann die zahl mit --- oder ++- starten
        var df = new StringBuilder(str.Length);
        var chars = str.ToCharArray();
        var haveDecimalPart = false;
        for (int i = 0; i < chars.Length; i++)
        {
            var c = chars[i];

            // With "+-" the second sign is skipped, since it is neither the first character kept
            // nor a digit.
            if (0 == df.Length) // sign must be at very first position only (we don't check if dupllicates follow!)
            {
                if ('+' == c || '-' == c)
                {
                    df.Append(c);
                    continue;
                }
            }

            if (char.IsDigit(c))
            {
                valid = true;
                df.Append(c);
                lastDigit = i;
            }
            else if (valid && !haveDecimalPart && (',' == c || '.' == c))
            {
                haveDecimalPart = true;
                df.Append('.');
            }
            else if (valid)
            {
                i = chars.Length - 1; // exit loop
            }
        }

        if (valid)
        {
            double d;
            valid = double.TryParse(df.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out d);
            return d;
        }

        return 0;
    }

    /// <summary>
    /// data starts at the number's last digit, so a symbol at index 0 is ignored; e.g. "5 g" finds
    /// "g" at index 2, the next character is a space, and grams result.
    /// </summary>
    private static UnitWithConversionFactor ParseUnit(string data, out bool valid)
    {
        valid = false;

        AssureUnitsInitialized();

        foreach (var unitConv in unitConversions)
        {
            var startIndex = data.IndexOf(unitConv.UnitSymbol);
            if (startIndex > 0)
            {
                int pos = startIndex + unitConv.UnitSymbol.Length;
                if (pos < data.Length)
                {
                    if (char.IsLetter(data[pos]))
                    {
                        // A letter right after a matched symbol ends the whole search, leaving
                        // valid false and returning null.
                        break; // hier wird eine anderes Unit benutzt (mg, daltelix, ...)
                    }
                }

                valid = true;
                return unitConv;
            }
        }

        return null;
    }

    private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
        try
        {
            int sanityCounter;
            // Waits up to 10 times 10 ms for the first byte before giving up.
            for (sanityCounter = 0; sanityCounter < 10 && rs232Port.BytesToRead == 0; sanityCounter++)
            {
                Thread.Sleep(10);
            }

            if (rs232Port.BytesToRead == 0)
            {
                Log.Warn("_port_DataReceived got called but no bytes to read!?");
                // Requests a new reading; ReadLine below still runs and, if no line arrives within
                // the read timeout, throws into the catch block.
                rs232Port.WriteLine(EscChar + "P");
            }

            string data = rs232Port.ReadLine();

            Log.Info("data recieved: >" + data + "<");

            if (DetectErrorResult(data))
            {
                lastError = data;
                lastErrorAfterLastValue = true;
                Log.Error("balance error: >" + data + "<");
                return;
            }

            if (DetectSpecialData(data))
            {
                Log.Warn("balance special data: >" + data + "<");
                return;
            }

            bool valid;
            int lastDigit;
            var value = ParseDouble(data, out valid, out lastDigit);
            if (!valid)
            {
                lastError = "number parsing failed: >" + data + "<";
                lastErrorAfterLastValue = true;
                Log.Error("number parsing failed: >" + data + "<");
                return;
            }

            AssureUnitsInitialized();

            // Parsing the unit from the last digit onward keeps letters or symbols in front of the
            // number from being taken as a unit.
            var unit = ParseUnit(data.Substring(lastDigit), out valid);

            if (valid)
            {
                SetLastValueAtomic(value, unit);
                // LastWeight measures the 30 second age limit from this time.
                timeOfLastValue = DateTime.UtcNow;
                lastErrorAfterLastValue = false;
            }
            else
            {
                lastError = "unit parsing failed: >" + data + "<";
                lastErrorAfterLastValue = true;
                Log.Error("unit parsing failed: >" + data + "<");
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            lastError = ex.Message;
            lastErrorAfterLastValue = true;
            try
            {
                // Polls again so one bad line doesn't leave the balance silent until the next
                // timer tick; if this write fails too, its exception is logged and rethrown out of
                // the handler.
                rs232Port.WriteLine(EscChar + "P");
            }
            catch (Exception ex2)
            {
                Log.Error(ex2.Message, ex2);
                throw;
            }
        }
    }

    private void SetLastValueAtomic(double lastVal, UnitWithConversionFactor unit)
    {
        lock (this)
        {
            lastValue = lastVal;
            unitOfLastValue = unit;
        }
    }

    private void GetLastValueAtomic(out double lastVal, out UnitWithConversionFactor unit)
    {
        lock (this)
        {
            lastVal = lastValue;
            unit = unitOfLastValue;
        }
    }

    private static void AssureUnitsInitialized()
    {
        if (unitConversions == null || unitConversions.Count == 0)
        {
            // kg and mg come before g because "g" is contained in both symbols and the first match
            // in list order wins.
            unitConversions = new List<UnitWithConversionFactor>();

            var pound = new UnitWithConversionFactor();
            pound.Unit = DOSAGE_UNIT.POUND;
            pound.UnitSymbol = "lb";
            pound.SiConversionFactor = 0.45359237;
            unitConversions.Add(pound);

            var kg = new UnitWithConversionFactor();
            kg.Unit = DOSAGE_UNIT.KG;
            kg.UnitSymbol = "kg";
            kg.SiConversionFactor = 1;
            unitConversions.Add(kg);

            var mg = new UnitWithConversionFactor();
            mg.Unit = DOSAGE_UNIT.MG;
            mg.UnitSymbol = "mg";
            mg.SiConversionFactor = 0.001 * 0.001;
            unitConversions.Add(mg);

            var gram = new UnitWithConversionFactor();
            gram.Unit = DOSAGE_UNIT.GRAMM;
            gram.UnitSymbol = "g";
            gram.SiConversionFactor = 0.001;
            unitConversions.Add(gram);
        }
    }

    public string LastError
    {
        get { return lastError; }
    }
}
