using System;
using System.Drawing;

namespace MelreNix.MelveNex;

/// <summary>
/// Reply of UNIT IDENTIFICATION (283): the unit's serial number, catalogue number and the versions
/// of its parts, in the order the driver reads them.
/// </summary>
public class UnitIdentificationRsp : BycMacResponse
{
    public string MacSerialNumber => (string)Data[0];
    public int LorvenexCatalogNumber => Convert.ToInt32(Data[1]);
    public string BootVersion => (string)Data[2];
    public string FirmwareVersion => (string)Data[3];
    public string FpgaSoftwareVersion => (string)Data[4];
    public string CameraVersion => (string)Data[5];
    public string MechanicOpticVersion => (string)Data[6];
}

/// <summary>
/// Reply of MAINBOARD NUMBER (287).
/// </summary>
public class MainboardNumberRsp : BycMacResponse
{
    public int MainboardNumber => Convert.ToInt32(Data[0]);
}

/// <summary>
/// Reply of SEND MEASUREMENT STATUS (295); only sent to wait until the device is ready, its values
/// are not read.
/// </summary>
public class SendMeasurementStatusRsp : BycMacResponse
{
}

/// <summary>
/// Reply of SEND IMAGE 8 BIT (242).
/// </summary>
public class SendImage8BitRsp : BycMacResponse
{
    /// <summary>
    /// The image's size and pixel layout in the reply are not in the tree, so no image is built
    /// from it; only a device's reply reaches this.
    /// </summary>
    public Image Image => throw new NotSupportedException("The device's image layout is not known.");
}

/// <summary>
/// Reply of SEND GEOMETRY OF STORED IMAGE (234): the geometry (0 to 3) of the image stored with
/// the last measurement.
/// </summary>
public class SendGeometryOfStoredImageRsp : BycMacResponse
{
    public byte GeometryNumber => (byte)Data[0];
}

/// <summary>
/// Reply of SEND NUMBER OF STANDARDS (246).
/// </summary>
public class SendNumberOfStandardsRsp : BycMacResponse
{
    public short NumberOfStandards => (short)Data[0];
}

/// <summary>
/// Reply of SEND NUMBER OF TEST SERIES (256).
/// </summary>
public class SendNumberOfTestSeriesRsp : BycMacResponse
{
    public short NumberOfTestSeries => (short)Data[0];
}

/// <summary>
/// Reply of SEND DATE/TIME OF LAST CAMERA/SPECTRO CALIBRATION and OF LAST CYAN CHECK: a date as
/// SEND DATE/TIME sends it.
/// </summary>
public class SendDateTimeOfLastCalibrationRsp : SendDateTimeRsp
{
}
