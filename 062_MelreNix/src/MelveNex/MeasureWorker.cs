/*
 * Runs a polling loop that talks to a MelveNexDevice on a worker thread and turns its replies into
 * MeasureOnlineEvent notifications. Another thread asks for a measurement by setting MeasureEvent.
 * The loop then sends the measure command, and on every pass it sends an empty command and decodes
 * whatever reply comes back through ReturnData. A leading ushort tag sorts each reply into a
 * status update or one of two layouts of measurement results. Results may be followed by one or
 * four image reads from the device before the values are raised, and cancelling the token sends
 * the stop command and ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Selratia.Framework.Architecture;
using Selratia.Framework.Enum;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Localization.Abstractions;

namespace MelreNix.MelveNex;

/// <summary>
/// MeasureWorker
/// </summary>
public class MeasureWorker
{
    /// <summary>
    /// MeasureEvent
    /// </summary>
    public ManualResetEvent MeasureEvent { get; set; }

    /// <summary>
    /// Receives debug traces of each decoding step and every caught exception; failures inside the
    /// loop are logged here rather than rethrown.
    /// </summary>
    private readonly ISpectrometerLogger logger;

    /// <summary>
    /// Every command, poll and image read in this class goes through this device, one call after
    /// another from the polling thread.
    /// </summary>
    private readonly MelveNexDevice bycMacDevice;

    /// <summary>
    /// MeasureWorker
    /// </summary>
    public MeasureWorker(MelveNexDevice bycMacDevice, ISpectrometerLogger logger)
    {
        this.logger = logger;
        this.bycMacDevice = bycMacDevice;
        // Created unsignalled, so the loop sends no measure command until some caller sets the
        // event; SendMeasureCmd resets it, so each Set starts one measurement.
        this.MeasureEvent = new ManualResetEvent(false);
    }

    /// <summary>
    /// MeasureOnlineEvent
    /// </summary>
    public event EventHandler<MeasureOnlineEventArgs> MeasureOnlineEvent;

    /// <summary>
    /// FireMeasureEvent
    /// </summary>
    public void FireMeasureEvent(MeasureOnlineEventArgs e)
    {
        // Copying the delegate first means a handler removed on another thread between the null
        // check and the call cannot cause a NullReferenceException.
        EventHandler<MeasureOnlineEventArgs> handler = this.MeasureOnlineEvent;

        // The handlers are called inside a delegate passed to CorrectDispatcher.Invoke, not
        // directly from the polling loop; with no subscribers nothing is called.
        SelratiaThreading.CorrectDispatcher.Invoke(() => { handler?.Invoke(this, e); });
    }

    /// <summary>
    /// MeasureThreadRun
    /// </summary>
    public void MeasureThreadRun(ImageMode imageMode, CancellationToken cancellationToken)
    {
        this.logger.LogDebug("MeasureThreadRun(): Started");

        try
        {
            while (true)
            {
                // Cancellation is checked once per pass, so it takes effect only after the current
                // reply, including any image reads, has been handled; the stop command is sent
                // before leaving.
                if (cancellationToken.IsCancellationRequested)
                {
                    // Stop
                    this.SendStopCmd();
                    break;
                }
                else
                {
                    // Waits at most 1 ms, so the check barely slows polling; a set event makes
                    // this pass send the measure command, pause one second and report Measuring
                    // before it polls.
                    if (this.MeasureEvent.WaitOne(1))
                    {
                        this.SendMeasureCmd();
                        Thread.Sleep(1000);
                        this.FireMeasureEvent(new MeasureOnlineEventArgs { OnlineStatus = OnlineStatus.Measuring });
                    }

                    try
                    {
                        this.logger.LogDebug("Before execute empty command");
                        // Each pass sends an empty command and decodes the reply; the fields below
                        // must be read in exactly the order the device sends them, because
                        // ReturnData reads sequentially and throws on a tag that does not match
                        // the requested type.
                        ReturnData returnData = this.bycMacDevice.Execute(new byte[] { }, false, true);
                        this.logger.LogDebug("After execute empty command");
                        // With nothing in the reply, the loop waits 10 ms and starts over at the
                        // cancellation check; continue skips the sleep at the end of the pass, so
                        // the wait is not doubled.
                        if (returnData.Count() == 0)
                        {
                            this.logger.LogDebug("Return Data == 0");
                            Thread.Sleep(10);
                            continue;
                        }

                        // ReturnDataType
                        ushort returnDataType = returnData.Next<ushort>();
                        string sTmp;
                        // The first ushort selects the layout of the rest of the reply; tags not
                        // handled here are only logged and the rest of that reply is ignored.
                        switch (returnDataType)
                        {
                            case 7681:
                                this.logger.LogDebug($"case returnDataTypeStatus:");
                                // Status 1 reports Measuring, 65535 reports End, and 2 or any
                                // other value is only logged.
                                ushort status = returnData.Next<ushort>();
                                switch (status)
                                {
                                    case 1:
                                        this.logger.LogDebug($"case measuringStatus:");
                                        this.FireMeasureEvent(new MeasureOnlineEventArgs { OnlineStatus = OnlineStatus.Measuring });
                                        break;
                                    case 2:
                                        this.logger.LogDebug($"case status2:");
                                        break;
                                    case 65535:
                                        this.logger.LogDebug($"case errorStatus:");
                                        this.FireMeasureEvent(new MeasureOnlineEventArgs { OnlineStatus = OnlineStatus.End });
                                        break;
                                    default:
                                        this.logger.LogDebug($"case not defined status: {status}");
                                        break;
                                }

                                break;
                            case 7680:
                                this.logger.LogDebug($"case returnDataTypeMeasurements1:");
                                // This layout starts with an error byte and a message; a nonzero
                                // byte turns the reply into an Error event carrying the message,
                                // and nothing further is read.
                                byte error = returnData.Next<byte>();
                                sTmp = returnData.NextAsString();
                                if (error == 0)
                                {
                                    // This layout carries no measurement count, so CountMeasure is
                                    // fixed at 1.
                                    MeasureValue measureValue = new MeasureValue
                                    { CountMeasure = 1 };
                                    // A byte count of spectra follows; each spectrum is a name,
                                    // four values read and dropped, and 31 floats widened to
                                    // double, so a count of 2 consumes 2 × (5 tagged values + 31
                                    // floats).
                                    byte countColorValues = returnData.Next<byte>();
                                    measureValue.Spectrum = new Spectrum[countColorValues];
                                    for (int i = 0; i < countColorValues; i++)
                                    {
                                        measureValue.Spectrum[i] = new Spectrum();
                                        Spectrum colorValue = measureValue.Spectrum[i];
                                        colorValue.Name = returnData.NextAsString();
                                        returnData.NextAsString();
                                        returnData.NextAsString();
                                        returnData.NextAsString();
                                        returnData.NextAsString();
                                        colorValue.Value = new double[31];
                                        for (int i3 = 0; i3 < 31; i3++)
                                        {
                                            colorValue.Value[i3] = returnData.Next<float>();
                                        }
                                    }

                                    // After the spectra come a ushort count of named scale values,
                                    // each a string name followed by a float.
                                    ushort countIndices = returnData.Next<ushort>();
                                    measureValue.ScaleValues = [];
                                    for (int i = 0; i < countIndices; i++)
                                    {
                                        measureValue.ScaleValues.Add(new ScaleValue
                                        {
                                            Name = returnData.NextAsString(),
                                            Value = returnData.Next<float>()
                                        });
                                    }

                                    // When images are wanted, the stop command goes out before the
                                    // images are read, and the values and images are raised
                                    // together in one MeasureValues event.
                                    if (imageMode != ImageMode.NoneMode)
                                    {
                                        this.SendStopCmd();
                                        List<ImageValue> imageValues = this.ReadImages(imageMode);
                                        this.FireMeasureEvent(new MeasureOnlineEventArgs
                                        {
                                            OnlineStatus = OnlineStatus.MeasureValues, Data = measureValue, ImageValues = imageValues
                                        });
                                    }
                                    else
                                    {
                                        this.FireMeasureEvent(new MeasureOnlineEventArgs
                                        {
                                            OnlineStatus = OnlineStatus.MeasureValues, Data = measureValue
                                        });
                                    }
                                }
                                else
                                {
                                    this.FireMeasureEvent(new MeasureOnlineEventArgs
                                    {
                                        OnlineStatus = OnlineStatus.Error, ErrorMessage = sTmp
                                    });
                                }

                                break;
                            case 7682:
                                this.logger.LogDebug($"case returnDataTypeMeasurements2:");
                                // This second layout has the same error byte and message, but then
                                // one dropped value, a ushort measurement count, the scale values
                                // and only then the spectra.
                                byte error2 = returnData.Next<byte>();
                                sTmp = returnData.NextAsString();
                                if (error2 == 0)
                                {
                                    MeasureValue measureValue2 = new MeasureValue();
                                    returnData.NextAsString();
                                    measureValue2.CountMeasure = returnData.Next<ushort>();
                                    ushort countIndices2 = returnData.Next<ushort>();
                                    measureValue2.ScaleValues = [];
                                    for (int j = 0; j < countIndices2; j++)
                                    {
                                        measureValue2.ScaleValues.Add(new ScaleValue
                                        {
                                            Name = returnData.NextAsString(),
                                            Value = returnData.Next<float>()
                                        });
                                    }

                                    // The count variable is reused for the spectrum count; here
                                    // each spectrum is just a name and 31 floats, without the four
                                    // dropped values of the other layout.
                                    countIndices2 = returnData.Next<ushort>();
                                    measureValue2.Spectrum = new Spectrum[countIndices2];
                                    for (int j = 0; j < countIndices2; j++)
                                    {
                                        measureValue2.Spectrum[j] = new Spectrum();
                                        Spectrum colorValue2 = measureValue2.Spectrum[j];
                                        colorValue2.Name = returnData.NextAsString();
                                        colorValue2.Value = new double[31];
                                        for (int k = 0; k < 31; k++)
                                        {
                                            colorValue2.Value[k] = returnData.Next<float>();
                                        }
                                    }

                                    // Images are handled exactly as in the other layout.
                                    if (imageMode != ImageMode.NoneMode)
                                    {
                                        this.SendStopCmd();
                                        List<ImageValue> imageValues2 = this.ReadImages(imageMode);
                                        this.FireMeasureEvent(new MeasureOnlineEventArgs
                                        {
                                            OnlineStatus = OnlineStatus.MeasureValues, Data = measureValue2, ImageValues = imageValues2
                                        });
                                    }
                                    else
                                    {
                                        this.FireMeasureEvent(new MeasureOnlineEventArgs
                                        {
                                            OnlineStatus = OnlineStatus.MeasureValues, Data = measureValue2
                                        });
                                    }
                                }
                                else
                                {
                                    this.FireMeasureEvent(new MeasureOnlineEventArgs
                                    {
                                        OnlineStatus = OnlineStatus.Error, ErrorMessage = sTmp
                                    });
                                }

                                break;
                            default:
                                this.logger.LogDebug($"case not defined returnDataType: {returnDataType}");
                                break;
                        }
                    }
                    catch (MelveNexException e)
                    {
                        // A MelveNexException with error code 200 is deliberately not logged. Any
                        // other failure is logged, and polling goes on.
                        if (e.ErrorCode != 200)
                        {
                            this.logger.LogError(e, "Exception: MeasureThreadRun()");
                        }
                    }
                    catch (Exception e)
                    {
                        // Any other failure, such as a tag mismatch or a read past the end of the
                        // reply inside ReturnData, is logged and the loop carries on with the next
                        // poll.
                        this.logger.LogError(e, "Exception: MeasureThreadRun()");
                    }

                    // Spaces polls about 10 ms apart, plus whatever time Execute takes.
                    Thread.Sleep(10);
                }
            }
        }
        catch (OperationCanceledException)
        {
            // Ends the run quietly if an OperationCanceledException escapes the inner handlers.
            this.logger.LogDebug("OperationCanceledException");
        }

        Thread.Sleep(100);
        this.logger.LogDebug("MeasureThreadRun(): End");
    }

    private void SendStopCmd()
    {
        try
        {
            // Errors are logged and swallowed, so stopping never throws into the loop or into the
            // cancel path.
            this.bycMacDevice.Execute(new byte[] { 224, 26, 32 }, true, false);
        }
        catch (Exception e)
        {
            this.logger.LogError(e, "Exception: SendStopCmd()");
        }
    }

    private void SendMeasureCmd()
    {
        try
        {
            // The event is reset before the command is sent, so a Set that arrives during or after
            // the send stays signalled and starts another measurement on a later pass.
            this.MeasureEvent.Reset();
            this.bycMacDevice.Execute(new byte[] { 224, 26, 2 }, true, false);
        }
        catch (Exception e)
        {
            this.logger.LogError(e, "Exception: SendMeasureCmd()");
        }
    }

    /// <summary>
    /// ReadImages
    /// </summary>
    private List<ImageValue> ReadImages(ImageMode imageMode)
    {
        // Starts empty, so NoneMode yields an empty list.
        List<ImageValue> imageValues = [];
        if (imageMode != ImageMode.NoneMode)
        {
            // The first image is the one the device already holds; its geometry number, 8-bit
            // image and exposure time are read in that order.
            SendGeometryOfStoredImageRsp geometryOfStoredImageRsp = this.bycMacDevice.SendGeometryOfStoredImage();
            Image image8Bit = this.bycMacDevice.SendImage8Bit().Image;
            SendImageExposureTimeRsp imageExposureTimeRsp = this.bycMacDevice.SendImageExposureTime();
            // A geometry number outside 0 to 3 makes GetImageGeometryLiteral throw; when called
            // from the measuring loop, that is logged and no values event is raised for the reply.
            string sImageGeometry = GetImageGeometryLiteral(geometryOfStoredImageRsp.GeometryNumber);
            string sSource = "MelveNex " + sImageGeometry;
            string sRemarks = "Exp=" + imageExposureTimeRsp.ImageExposureTime;
            
            ImageValue imageValue = new ImageValue
            {
                SendGeometryOfStoredImageRsp = geometryOfStoredImageRsp,
                Image = image8Bit,
                SendImageExposureTimeRsp = imageExposureTimeRsp,
                ImageGeometry = sImageGeometry,
                Source = sSource,
                Remarks = sRemarks,
                GeometryNumber = geometryOfStoredImageRsp.GeometryNumber
            };
            imageValues.Add(imageValue);
            // Only AllFourImagesMode adds the other geometries; any other mode keeps just the
            // stored image.
            if (imageMode == ImageMode.AllFourImagesMode)
            {
                // Geometries 0 to 3 are taken in turn, skipping the one already read, so a stored
                // geometry of 2 gives the order 2, 0, 1, 3; each image is made with MakeOneImage
                // and read only after WaitForDeviceReadyForReading returns.
                for (byte i = 0; i < 4; i++)
                {
                    if (i != geometryOfStoredImageRsp.GeometryNumber)
                    {
                        // These entries leave SendGeometryOfStoredImageRsp unset; GeometryNumber
                        // carries their geometry instead.
                        imageValue = new ImageValue();
                        this.bycMacDevice.MakeOneImage(i);
                        this.bycMacDevice.WaitForDeviceReadyForReading();
                        imageValue.Image = this.bycMacDevice.SendImage8Bit().Image;
                        imageValue.SendImageExposureTimeRsp = this.bycMacDevice.SendImageExposureTime();
                        imageValue.ImageGeometry = GetImageGeometryLiteral(i);
                        imageValue.Source = "MelveNex " + imageValue.ImageGeometry;
                        imageValue.Remarks = "Exp=" + imageValue.SendImageExposureTimeRsp.ImageExposureTime;
                        imageValue.GeometryNumber = i;
                        imageValues.Add(imageValue);
                    }
                }
            }
        }

        return imageValues;
    }

    /// <summary>
    /// Maps a geometry number to its localized name from SpectroLiteralsResx; 0 to 3 are the only
    /// accepted values.
    /// </summary>
    private static string GetImageGeometryLiteral(byte geometryNumber)
    {
        switch (geometryNumber)
        {
            case 0:
                return SpectroLiteralsResx.LORVENEX_GEOMETRY_0;
            case 1:
                return SpectroLiteralsResx.LORVENEX_GEOMETRY_1;
            case 2:
                return SpectroLiteralsResx.LORVENEX_GEOMETRY_2;
            case 3:
                return SpectroLiteralsResx.LORVENEX_GEOMETRY_3;
            default:
                throw new ArgumentOutOfRangeException(nameof(geometryNumber), geometryNumber, "unsupported geometryNumber value");
        }
    }
}
