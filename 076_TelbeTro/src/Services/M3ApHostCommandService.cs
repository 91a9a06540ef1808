/*
 * Builds the outgoing host messages. Each method creates a new HostMsg that pairs a command object
 * with a MsgNumber. The number follows the kind of command: the capability queries use Three, the
 * remote-mode query uses One, the remote-mode set commands use Two, and every measurement,
 * calibration, status, setup, datalog, clock and display command uses Four. Commands that need
 * data take it as an argument and wrap it in a command object, rather than using a shared static
 * command value.
 */
using System.Diagnostics.CodeAnalysis;
using TelbeTro.Interfaces;
using TelbeTro.Tuples;

namespace TelbeTro.Services;

[ExcludeFromCodeCoverage] // Justification: "Private Interface"
public static class M3ApHostCommandService
{
    public static IMsgCommand SensorIdentification()
    {
        // SensorIdentification, InstrumentType, UsbControllerFirmware and SpectralDataRange all
        // use MsgNumber.Three and differ only in the capability command.
        return new HostMsg(CapabilityHostCommand.SensorIdentification, MsgNumber.Three);
    }

    public static IMsgCommand InstrumentType()
    {
        return new HostMsg(CapabilityHostCommand.InstrumentType, MsgNumber.Three);
    }

    public static IMsgCommand UsbControllerFirmware()
    {
        return new HostMsg(CapabilityHostCommand.UsbControllerFirmware, MsgNumber.Three);
    }

    public static IMsgCommand SpectralDataRange()
    {
        return new HostMsg(CapabilityHostCommand.SpectralDataRange, MsgNumber.Three);
    }

    public static IMsgCommand QueryRemoteMode()
    {
        // Querying the remote mode uses MsgNumber.One, while the two commands that set the mode
        // below use MsgNumber.Two.
        return new HostMsg(RemoteModeHostCommand.QueryCurrentMode, MsgNumber.One);
    }

    public static IMsgCommand RemoteModeActive()
    {
        return new HostMsg(RemoteModeHostCommand.RemoteModeActive, MsgNumber.Two);
    }

    public static IMsgCommand RemoteModeInactive()
    {
        return new HostMsg(RemoteModeHostCommand.RemoteModeInactive, MsgNumber.Two);
    }

    public static IMsgCommand Measure()
    {
        return new HostMsg(PhotometricDataHostCommand.Request, MsgNumber.Four);
    }

    public static IMsgCommand CalibrateOverBlack()
    {
        return new HostMsg(StandardizationHostCommand.BottomOfScale, MsgNumber.Four);
    }

    public static IMsgCommand CalibrateOverWhite()
    {
        return new HostMsg(StandardizationHostCommand.TopOfScale, MsgNumber.Four);
    }

    public static IMsgCommand InstrumentStatus()
    {
        return new HostMsg(DiagnosticDataHostCommand.Request, MsgNumber.Four);
    }

    /// <summary>
    /// The setupNumber is passed through without checks. ProductSetupQueryCurrent below fixes it to
    /// CurrentSetupNumber.
    /// </summary>
    public static IMsgCommand ProductSetupQuery(int setupNumber)
    {
        return new HostMsg(new ProductSetupHostQueryCommand(setupNumber), MsgNumber.Four);
    }

    public static IMsgCommand ProductSetupQueryCurrent()
    {
        // CurrentSetupNumber is 65535, the same value as LastProductSetup (0xFFFF), so this equals
        // ProductSetupQuery(65535).
        return new HostMsg(new ProductSetupHostQueryCommand(M3ApConstants.CurrentSetupNumber), MsgNumber.Four);
    }

    public static IMsgCommand ProductSetupUpdate(int setupNumber, M3ApProductSetup productSetup)
    {
        // Both the target setup number and the full setup are sent, so one setup slot is written
        // per call.
        return new HostMsg(new ProductSetupHostUpdateCommand(setupNumber, productSetup), MsgNumber.Four);
    }

    public static IMsgCommand DatalogRecordUpload(int recordNumber)
    {
        return new HostMsg(new DatalogRecordHostUploadCommand(recordNumber), MsgNumber.Four);
    }

    public static IMsgCommand DatalogRecordDownload(M3ApDatalogRecord datalogRecord)
    {
        return new HostMsg(new DatalogRecordHostDownloadCommand(datalogRecord), MsgNumber.Four);
    }

    public static IMsgCommand SetClockAndOtherThingsCommand(M3ApClockAndOtherSettings settings)
    {
        // The settings object passes unchanged into SetClockHostCommand, which decides how it is
        // sent.
        return new HostMsg(new SetClockHostCommand(settings), MsgNumber.Four);
    }

    public static IMsgCommand SetMsezRemoteDisplayCommand(M3ApMsezRemoteDisplayParameters displayParameters)
    {
        // Separate display builders exist for the two sensor families, each taking its own display
        // parameter type.
        return new HostMsg(new RemoteDisplayHostMsezCommand(displayParameters), MsgNumber.Four);
    }

    public static IMsgCommand SetCfezRemoteDisplayCommand(M3ApCfezRemoteDisplayParameters displayParameters)
    {
        return new HostMsg(new RemoteDisplayHostCfezCommand(displayParameters), MsgNumber.Four);
    }
}
