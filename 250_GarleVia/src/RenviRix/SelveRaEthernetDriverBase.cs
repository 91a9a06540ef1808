/*
 * Extends a serial spectrometer driver so that commands go either through the inherited USB serial
 * path or over a single TCP connection, depending on the configured connection method. Every
 * transport override reads the connection method from ConfigurationRow again on each call, so
 * changing it, as TransactViaUsbAsync does for one transaction, reroutes all later I/O. On the TCP
 * path, TransactInternalAsync fills in the checksum, opens the connection, writes, reads until a
 * terminator or a timeout, and then strips line breaks and a leading '*'. On top of this,
 * standards and batches are listed, downloaded, uploaded and deleted with text commands. Each of
 * these commands holds MeasurementLockObject for exactly one transaction, and standard and batch
 * details travel as XML in which ':' is carried as the Etx character.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;
using GarleVia.Service;
using GarleVia;
using Microsoft.Extensions.Logging;
using __TextRes = GarleVia.TextRes;

namespace RenviRix
{
    /// <summary>
    /// Overrides the serial port, open, close, write, read and transaction members, and each of
    /// them branches on GetConnectionType. It also implements the standard and batch transfer
    /// methods of ISpectroDriverUploadDownload.
    /// </summary>
    public abstract class SelveRaEthernetDriverBase : SelveRa8xx10xxDriverBase, ISpectroDriverUploadDownload
    {
        #region private fields
        /// <summary>
        /// Transport resolved from the configured connection-method string. WriteCommandAsync and
        /// ReadSynchronousAsync throw for Wifi and Bluetooth, and OpenSerialPortAsync throws for
        /// Bluetooth.
        /// </summary>
        protected enum ConnectionType
        {
            Usb,
            Ethernet,
            Wifi,
            Bluetooth
        }
        /// <summary>
        /// The one TCP connection. OpenEthernetConnectionAsync creates it on demand, and any failed
        /// read or write disposes it and sets it to null, so the next I/O call reconnects.
        /// </summary>
        private TcpClient? client;

        /// <summary>
        /// A TCP reply counts as complete once the accumulated text ends with this. Outgoing
        /// commands also close with ':' in " ****:", which is why UploadStandardAsync carries every
        /// ':' inside its XML as Etx.
        /// </summary>
        private const string EndOfMessage = ":\r\n";
        /// <summary>
        /// The read also stops as soon as this appears anywhere in the accumulated text, not only
        /// at its end.
        /// </summary>
        private const string CommunicationEstablished = "?\r\n";
        /// <summary>
        /// TransactInternalAsync removes every occurrence of this from the reply, not just the one
        /// at the end.
        /// </summary>
        private const string EndOfLine = "\r\n";

        /// <summary>
        /// Connection-method strings as stored in ConfigurationRow. GetConnectionType compares them
        /// exactly, so case matters.
        /// </summary>
        protected const string Usb = "USB";
        private const  string Ethernet = "Ethernet";
        protected const string Wifi = "WIFI";
        protected const string Bluetooth = "Bluetooth";

        /// <summary>
        /// Only the length of this string (20) is used. DownloadStandardAsync and
        /// DownloadBatchAsync cut a prefix of this size from their replies; GetStandardsAsync and
        /// GetBatchesAsync cut the same 20 characters with a literal.
        /// </summary>
        private const string StatusString = "e15xxxxxxxxxxxxxxxxx";
        /// <summary>
        /// Only the length of this string (5) is used: that many characters are trimmed from the
        /// end of XML replies.
        /// </summary>
        private const string StatusEndOfResponse = "****:";

        /// <summary>
        /// Stands for ':' in XML payloads. Uploads turn every ':' into this character, downloads
        /// turn it back, and DownloadBatchAsync places it between the standard part and the batch
        /// part of its command.
        /// </summary>
        private const char Etx = (char)3;
        /// <summary>
        /// Separator between the entries of the standard-list reply.
        /// </summary>
        private const char Eot = (char)4;
        /// <summary>
        /// Separator between the entries of the batch-list reply.
        /// </summary>
        private const char Enq = (char)5;

        /// <summary>
        /// Length of a Guid in its hyphenated text form: 32 hex digits plus 4 hyphens gives 36.
        /// Each list entry is such an id followed directly by the entry's name.
        /// </summary>
        private const int GuidLength = 36;
        #endregion

        #region public

        protected SelveRaEthernetDriverBase(IObjectFactory objectFactory, InstrumentType instrumentType) : base(objectFactory, instrumentType)
        {

        }

        protected override bool SupportGetInstalledFactoryReferenceWhiteTileDataCommand()
        {
            return false;
        }

        /// <summary>
        /// Only USB and Ethernet are offered for selection, although GetConnectionType also
        /// recognises WIFI and Bluetooth.
        /// </summary>
        public override string[] GetConnectionMethods()
        {
            return new[] { Usb, Ethernet };
        }

        protected override bool SupportsTemperatureMeasurement()
        {
            return false;
        }

        protected override bool LastCalibrationDateCanBeRead()
        {
            return false;
        }

        protected internal override bool SupportsConnectionMethodSelection()
        {
            return true;
        }
        #endregion

        #region protected
        /// <summary>
        /// A string that matches none of the constants exactly, such as "ethernet" in lower case,
        /// falls through to USB.
        /// </summary>
        protected ConnectionType GetConnectionType()
        {
            return ConfigurationRow.GetConnectionMethod() switch
            {
                Usb => ConnectionType.Usb,
                Ethernet => ConnectionType.Ethernet,
                Wifi => ConnectionType.Wifi,
                Bluetooth => ConnectionType.Bluetooth,
                _ => ConnectionType.Usb
            };
        }

        /// <summary>
        /// The base serial port is exposed only on USB. On any other transport the getter returns
        /// null and the setter throws NotImplementedException.
        /// </summary>
        protected override ISerialPort? SerialPort
        {
            get => GetConnectionType() == ConnectionType.Usb ? base.SerialPort : null;
            set
            {
                if (GetConnectionType() == ConnectionType.Usb) base.SerialPort = value;
                else throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Ethernet and Wifi share the TCP open. Any error from it, such as the 3-second connect
        /// limit expiring or an address that cannot be parsed, becomes false instead of an
        /// exception.
        /// </summary>
        protected override async Task<bool> OpenSerialPortAsync(
            CancellationToken ct = default)
        {
            switch (GetConnectionType())
            {
                case ConnectionType.Usb:
                    return await base.OpenSerialPortAsync(ct).ConfigureAwait(false);

                case ConnectionType.Ethernet:
                case ConnectionType.Wifi:
                    try
                    {
                        await OpenEthernetConnectionAsync(ct).ConfigureAwait(false);
                        // The result is the socket's Connected state, read right after the connect
                        // attempt.
                        return client!.Connected;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                default:
                    // Only Bluetooth can reach this branch, because GetConnectionType returns one
                    // of the four enum values.
                    Logger.LogDebug("OpenSerialPort(): unknown ConnectionType");
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Keeps the current client while it reports Connected. Otherwise a new TcpClient takes its
        /// place and connects to the configured address and port.
        /// </summary>
        protected async Task OpenEthernetConnectionAsync(
            CancellationToken ct = default)
        {
            if (client is { Connected: true }) return;

            Logger.LogDebug("Ethernet connection - connect.");

            client = new TcpClient();
            var ipAddress = ConfigurationRow.GetIpAddress();
            var portNumber = ConfigurationRow.GetPortNumber();
            // IPAddress.Parse accepts only a literal IPv4 or IPv6 address, not a host name, and
            // throws FormatException for other text.
            var iPEndPoint = new IPEndPoint(IPAddress.Parse(ipAddress), portNumber);

            // The connect has its own 3-second limit, separate from the caller's token. When the
            // limit expires, WaitAsync stops waiting and throws a cancellation exception.
            var connectCts = new CancellationTokenSource(TimeSpan.FromSeconds(3));
            var connectToken = connectCts.Token;

            await client.ConnectAsync(iPEndPoint.Address, iPEndPoint.Port).WaitAsync(connectToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Only USB closes anything. The TCP client stays open between transactions and is dropped
        /// only after a failed read or write.
        /// </summary>
        protected override void CloseSerialPort()
        {
            switch (GetConnectionType())
            {
                case ConnectionType.Usb:
                    base.CloseSerialPort();
                    break;
            }
        }

        protected override async Task WriteCommandAsync(
            string commandIncludingChecksum,
            CancellationToken ct = default)
        {
            var connectionType = GetConnectionType();
            switch (connectionType)
            {
                case ConnectionType.Usb:
                    await base.WriteCommandAsync(commandIncludingChecksum, ct).ConfigureAwait(false);
                    break;
                case ConnectionType.Ethernet:
                    await WriteTcpCommandAsync(commandIncludingChecksum, ct).ConfigureAwait(false);
                    break;

                case ConnectionType.Wifi:
                case ConnectionType.Bluetooth:
                    // OpenSerialPortAsync can succeed for Wifi, but a write on Wifi then throws
                    // here.
                    throw new Exception("Wrong connection type.");
                default:
                    throw new ArgumentOutOfRangeException(nameof(connectionType), connectionType, "Wrong connection type");
            }
        }

        /// <summary>
        /// Reads ASCII text from the socket in chunks of up to 1024 bytes until the text contains
        /// CommunicationEstablished or ends with EndOfMessage, until 10 seconds pass, or until a
        /// read throws. It returns whatever has arrived, which may be empty. The end markers are
        /// the fixed constants, not messageEndStrings.
        /// </summary>
        protected async Task<string> ReadResponseFromEthernetDeviceAsync(
            string[] messageEndStrings,
            bool readEveryCharacterSeparately,
            CancellationToken ct = default)
        {
            var readResponse = new byte[1024];
            string responseCmdUser = "";

            // The overall 10-second limit is checked only between reads, and each read gets its
            // own 10-second limit. A read that starts just before the overall limit therefore lets
            // the total approach 20 seconds.
            var timeOut = TimeSpan.FromSeconds(10.0);
            using var cts = new CancellationTokenSource(timeOut);

            while (!cts.Token.IsCancellationRequested)
            {
                int read;
                try
                {
                    read = await ReadAsyncWithTimeoutAsync(readResponse, 0, readResponse.Length, timeOut)
                        .ConfigureAwait(false);
                }
                catch (OperationCanceledException e)
                {
                    Logger.LogDebug(e.ToString());
                    break;
                }
                catch (Exception e)
                {
                    Logger.LogError(e, "Exception");
                    break;
                }

                // After a failed read, ReadAsyncWithTimeoutAsync returns 0 and clears the client.
                // Nothing is appended in that case, and the next pass through the loop reconnects.
                var s = Encoding.ASCII.GetString(readResponse, 0, read);
                responseCmdUser += s;
                // The test runs on the whole accumulated text, so an end marker split across
                // chunks is still found. For example, ":\r" in one chunk followed by "\n" in the
                // next ends the read.
                if (responseCmdUser.Contains(CommunicationEstablished)
                    || responseCmdUser.EndsWith(EndOfMessage))
                {
                    break;
                }
            }

            return responseCmdUser;
        }

        /// <summary>
        /// Makes sure a connection exists, then does one stream read bounded by the given timeout.
        /// On cancellation or any other error it disposes and clears the client and returns 0, so
        /// callers see a zero count instead of an exception.
        /// </summary>
        private async Task<int> ReadAsyncWithTimeoutAsync(byte[] buffer, int index, int length, TimeSpan timeout)
        {
            using var cts = new CancellationTokenSource(timeout);

            try
            {
                var ct = cts.Token;

                // Reconnects here if an earlier failure cleared the client.
                await OpenEthernetConnectionAsync(ct).ConfigureAwait(false);

                return await client!.GetStream().ReadAsync(buffer, index, length, ct).ConfigureAwait(false);
            }
            catch (OperationCanceledException e)
            {
                Logger.LogDebug(e, "Exception");

                // Clearing the client makes the next call open a fresh connection instead of
                // reusing a broken stream.
                client?.Dispose();
                client = null;
                return 0;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "ReadAsyncWithTimeoutAsync failed");

                client?.Dispose();
                client = null;
                return 0;
            }
        }

        /// <summary>
        /// Only Ethernet uses the TCP reader. USB goes to the base serial reader, while Wifi and
        /// Bluetooth throw.
        /// </summary>
        protected override async Task<string> ReadSynchronousAsync(
            double deviceWaitInterval, double timeoutIntervalBetweenCharacters,
            string[] messageEndStrings, bool readEveryCharacterSeparately, CancellationToken ct = default)

        {
            string responseCommand;
            switch (GetConnectionType())
            {
                case ConnectionType.Ethernet:
                    responseCommand = await ReadResponseFromEthernetDeviceAsync(messageEndStrings, readEveryCharacterSeparately, ct).ConfigureAwait(false);
                    break;
                case ConnectionType.Wifi:
                case ConnectionType.Bluetooth:
                    throw new Exception("Wrong connection type.");
                default:

                    responseCommand = await base.ReadSynchronousAsync(deviceWaitInterval,
                        timeoutIntervalBetweenCharacters,
                        messageEndStrings,
                        readEveryCharacterSeparately, ct).ConfigureAwait(false);
                    break;
            }

            return responseCommand;
        }

        /// <summary>
        /// Connects if needed, then sends the command encoded as UTF-8, so any non-ASCII character
        /// in a name is sent as several bytes.
        /// </summary>
        protected async Task WriteTcpCommandAsync(
            string commandIncludingChecksum,
            CancellationToken ct = default)
        {
            await OpenEthernetConnectionAsync(ct).ConfigureAwait(false);

            var buffer = Encoding.UTF8.GetBytes(commandIncludingChecksum);
            try
            {
                await client!.GetStream().WriteAsync(buffer, 0, buffer.Length, ct).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // A failed write drops the client so the next call reconnects, and the exception
                // still reaches the caller. TransactInternalAsync turns that exception into an
                // empty reply.
                Logger.LogError(e, "WriteTcpCommand failed");

                client?.Dispose();
                client = null;
                throw;
            }
        }

        /// <summary>
        /// Returns false for every non-USB transport, even while the TCP client is connected.
        /// </summary>
        protected override bool IsSerialPortOpen()
        {
            return GetConnectionType() == ConnectionType.Usb && base.IsSerialPortOpen();
        }
        #endregion

        /// <summary>
        /// Handles a transaction on Ethernet: checksum, open, write, read with retries, then
        /// cleanup of the reply. Any failure before the read returns an empty string instead of
        /// throwing. Every other transport, together with resendAfterQuestionMark, goes to the base
        /// implementation.
        /// </summary>
        protected override async Task<string> TransactInternalAsync(
            string commandWithoutChecksum,
            bool resendAfterQuestionMark,
            CancellationToken ct = default)
        {
            if (GetConnectionType() == ConnectionType.Ethernet)
            {
                var commandIncludingChecksum = commandWithoutChecksum;

                // The checksum is filled in only for commands longer than 6 characters that
                // contain the wildcard. It is computed over the command as it stands, wildcard
                // included, and Replace then substitutes it for every occurrence of the wildcard.
                if (commandWithoutChecksum.Length > 6 && commandWithoutChecksum.Contains(ChecksumWildcard))
                {
                    var checkSum = CheckSumService.ComputeCheckSumHexString(commandWithoutChecksum);
                    commandIncludingChecksum = commandWithoutChecksum.Replace(ChecksumWildcard, checkSum);
                }

                try
                {
                    // OpenSerialPortAsync is virtual, so this call takes the Ethernet branch above
                    // and returns false, not an exception, when the connect fails.
                    var openPort = await OpenSerialPortAsync(ct).ConfigureAwait(false);
                    if (!openPort) return string.Empty;

                    await WriteCommandAsync(commandIncludingChecksum, ct).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Logger.LogError(e, e.Message);
                    return string.Empty;
                }

                Logger.LogDebug("Send command: '{0}'", commandIncludingChecksum);

                // If the first read brings nothing, up to 30 more reads follow, each followed by a
                // 200 ms pause, which alone adds up to 6 seconds. The loop stops early once a
                // failed read has cleared the client, and cancelling ct during a pause throws out
                // of this method.
                string response = await ReadResponseFromDeviceAsync(ct).ConfigureAwait(false);
                for (int i = 0; string.IsNullOrEmpty(response) && i < 30; i++)
                {
                    if (client == null) break;

                    response = await ReadResponseFromDeviceAsync(ct).ConfigureAwait(false);
                    await Task.Delay(TimeSpan.FromMilliseconds(200), ct);
                }

                if (string.IsNullOrEmpty(response))
                {
                    Logger.LogDebug("null or empty response");
                    return string.Empty;
                }

                // CR LF pairs are removed throughout the reply, and then one leading '*'. For
                // example, "*0abc:\r\n" becomes "*0abc:" and then "0abc:", so callers can test the
                // status digit at index 0.
                response = response.Replace(EndOfLine, "");

                if (response.StartsWith("*"))
                {
                    response = response.Substring(1);
                }

                return response;
            }
            else
            {
                return await base.TransactInternalAsync(commandWithoutChecksum, resendAfterQuestionMark, ct).ConfigureAwait(false);
            }
        }

        protected override string GetMessageDeviceNotConnected()
        {
            return __TextRes.MESSAGE_WIRELESS_DEVICE_NOT_CONNECTED;
        }

        protected override bool IsApertureDetectionPossible()
        {
            return true;
        }

        public override bool ApertureCanBeSetRemotely()
        {
            return false;
        }

        /// <summary>
        /// Waits for the trigger on the device. IsLocalTrigger below reports true to match.
        /// </summary>
        protected override Task WaitForMeasurementsAsync(CancellationToken ct = default)
        {
            return WaitForDeviceTriggerForMeasurementsAsync(ct);
        }

        public override bool IsLocalTrigger()
        {
            return true;
        }

        /// <summary>
        /// Lists the standards stored on the instrument. A missing lock, an empty reply or a first
        /// character other than '0' leads to a recursive retry. With the default count of 5, calls
        /// run with 5, 4, 3, 2, 1 and 0, which is 6 attempts, before an empty list is returned.
        /// </summary>
        public async Task<StandardsListDto> GetStandardsAsync(
            int numberOfTriesToDo = 5, CancellationToken ct = default)
        {
            var result = new StandardsListDto();

            // Get exclusive instrument access
            bool lockRetrieved = false;
            string response;
            try
            {
                // The lock is held only around the transaction. Waiting is bounded by TimeOut, and
                // ct can cancel the wait.
                lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);
                if (!lockRetrieved)
                {
                    Logger.LogDebug("Could not get lock.");
                    response = "";
                }
                else
                {
                    response = await TransactAsync("XLS ****:", false, ct).ConfigureAwait(false);
                }
            }
            finally
            {
                // The lock is released only if it was acquired, so a failed wait never releases a
                // slot this call does not hold.
                if (lockRetrieved) MeasurementLockObject.Release();
            }

            if (response == "" || response.Substring(0, 1) != "0")
            {
                return numberOfTriesToDo < 1
                    ? result
                    : await GetStandardsAsync(numberOfTriesToDo - 1, ct).ConfigureAwait(false);
            }

            // Drops the 20-character status prefix. The rest is a run of Eot-separated entries,
            // each a 36-character id followed directly by the name.
            response = response.Substring(20);
            string[] commandParts = response.Split(Eot);
            for (int i = 0; i < commandParts.Length; i++)
            {
                string commandPart = commandParts[i];
                // Entries of 36 characters or fewer are skipped, such as an empty piece after a
                // trailing Eot. For example, a 40-character entry gives Uid from characters 0 to
                // 35 and Name from the last 4.
                if (commandPart.Length <= GuidLength) continue;
                string uid = commandPart.Substring(0, GuidLength);
                string name = commandPart.Substring(GuidLength);
                result.Standards.Add(new StandardDto()
                {
                    Name = name,
                    Uid = uid
                });
            }
            return result;
        }

        /// <summary>
        /// Fetches the XML of one standard by id and name. It retries recursively like
        /// GetStandardsAsync, 6 attempts with the default count, but judges success by length
        /// alone: the reply must be longer than 25 characters, which is the 20-character prefix
        /// plus the 5-character tail.
        /// </summary>
        public async Task<StandardAndJobDetailsDto> DownloadStandardAsync(
            string standardOid, string standardName,
            int numberOfTriesToDo = 5, CancellationToken ct = default)
        {
            string command = "XGS ";
            command += standardOid;
            command += " ";
            command += standardName;
            command += " ****:";

            // Get exclusive instrument access
            bool lockRetrieved = false;
            string response;
            try
            {
                lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);
                if (!lockRetrieved)
                {
                    Logger.LogInformation("Could not get lock.");
                    response = "";
                }
                else
                {
                    response = await TransactAsync(command, false, ct).ConfigureAwait(false);
                }
            }
            finally
            {
                if (lockRetrieved) MeasurementLockObject.Release();
            }

            Logger.LogDebug("Download response: '{0}'", response);
            var standardDetailsDto = new StandardAndJobDetailsDto();
            if (response.Length - StatusString.Length - StatusEndOfResponse.Length <= 0)
            {
                return numberOfTriesToDo < 1
                    ? standardDetailsDto
                    : await DownloadStandardAsync(standardOid, standardName, numberOfTriesToDo - 1, ct).ConfigureAwait(false);
            }

            var standardDetailsXmlDocument = new XmlDocument();
            // Turns each escaped Etx back into ':' before parsing. Each replacement swaps one
            // character for one, so the lengths used below are unchanged.
            response = response.Replace(Etx, ':');
            // Keeps only the text between the prefix and the tail; for example, a 125-character
            // reply gives the 100 characters starting at index 20. LoadXml throws XmlException if
            // that text is not well-formed XML, and nothing here catches it.
            response = response.Substring(StatusString.Length, response.Length - StatusString.Length - StatusEndOfResponse.Length);
            standardDetailsXmlDocument.LoadXml(response);

            // A missing <standard> root gives null, and FillDetailsDto then leaves only an empty
            // measurement-parameters object in the DTO.
            var root = standardDetailsXmlDocument.SelectSingleNode("standard");
            FillDetailsDto(standardDetailsDto, root);
            return standardDetailsDto;
        }

        /// <summary>
        /// Copies one &lt;standard&gt; or &lt;batch&gt; element into the DTO and converts its
        /// reflectance values to the host's current wavelengths. MeasurementParameters is replaced
        /// first, and SetSpecularGeometryTypeEnum relies on this when it dereferences it with '!'.
        /// The fields under measurementparameters/data, together with ErrorDetected, InstrumentType
        /// and BandpassCorrectedState, are set only when that node exists.
        /// </summary>
        private void FillDetailsDto(StandardAndJobDetailsDto standardAndJobDetailsDto, XmlNode? root)
        {
            standardAndJobDetailsDto.MeasurementParameters = new MeasurementParametersDto();
            if (root == null)
            {
                Logger.LogInformation("No data in the XML.");
                return;
            }
            var name = root.SelectSingleNode("name");
            standardAndJobDetailsDto.Name = name?.InnerText;

            var guid = root.SelectSingleNode("guid");
            // Only a node that exists is converted. The Guid constructor throws FormatException
            // for text that is not a Guid, and that includes an empty element.
            if (guid?.InnerText != null)
            {
                standardAndJobDetailsDto.Guid = new Guid(guid.InnerText);
            }

            var creationTime = root.SelectSingleNode("creationtime");
            // Parsed with the invariant culture, which reads the yyyy-MM-dd HH:mm:ss layout that
            // UploadStandardAsync writes. An empty element makes DateTime.Parse throw.
            standardAndJobDetailsDto.CreationTime = creationTime != null ? DateTime.Parse(creationTime.InnerText, CultureInfo.InvariantCulture) : null;

            var modifiedTime = root.SelectSingleNode("modifiedtime");
            standardAndJobDetailsDto.ModifiedTime = modifiedTime != null ? DateTime.Parse(modifiedTime.InnerText, CultureInfo.InvariantCulture) : null;

            var start = root.SelectSingleNode("reflectance/data/start");
            // A missing start, step or points node becomes an empty string, which int.Parse
            // rejects with FormatException. All three values are therefore required.
            standardAndJobDetailsDto.MeasurementParameters.Start = int.Parse(start?.InnerText ?? string.Empty, CultureInfo.InvariantCulture);

            var step = root.SelectSingleNode("reflectance/data/step");
            standardAndJobDetailsDto.MeasurementParameters.Step = int.Parse(step?.InnerText ?? string.Empty, CultureInfo.InvariantCulture);

            var points = root.SelectSingleNode("reflectance/data/points");
            standardAndJobDetailsDto.MeasurementParameters.Points = int.Parse(points?.InnerText ?? string.Empty, CultureInfo.InvariantCulture);

            // spectrum part
            var nodeList = root.SelectNodes("reflectance/data/refl/R");
            var intValues = new Queue<double>();
            if (nodeList != null)
            {
                foreach (var s in nodeList)
                {
                    // Values that fail to parse are dropped rather than set to zero. For example,
                    // 31 R elements with one unreadable value give 30 values, and the spectrum
                    // format below is chosen from that count.
                    if (double.TryParse(((XmlNode)s).InnerText ?? "", NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
                        intValues.Enqueue(result);
                }
            }

            var values = intValues.ToArray();
            // The device format is inferred only from the number of values. The values are then
            // mapped onto the wavelength format that GetSpectrumFormatForCurrentWavelengths
            // returns.
            var devicehSpectrumFormat =
                SpectrumFormat.GetSpectrumFormatByValuesCount(values.Length);
            var colibriHost = GetSpectrumFormatForCurrentWavelengths();
            var spectrumToColibri = spectrumManipulationService
                .ConvertSpectrumToColibriWavelength(values, devicehSpectrumFormat, colibriHost);
            standardAndJobDetailsDto.Spectrum = spectrumToColibri;

            // measurementmode
            var mode = root.SelectSingleNode("mode");
            standardAndJobDetailsDto.MeasurementParameters.Mode = mode?.InnerText;

            // Gloss
            var gloss = root.SelectSingleNode("gloss");
            // A missing or empty gloss or gloss angle node is read as null.
            standardAndJobDetailsDto.Gloss = double.TryParse(gloss?.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out var glossValue) ? (double?)glossValue : null;
            var glossAngle = root.SelectSingleNode("glossangle");
            standardAndJobDetailsDto.GlossAngle = double.TryParse(glossAngle?.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out var glossAngleValue) ? (double?)glossAngleValue : null;
            // Two zeros together mean no gloss reading: gloss 0 with angle 0 becomes null and
            // null, while gloss 0 with angle 60 is kept.
            if (standardAndJobDetailsDto.Gloss == 0 && standardAndJobDetailsDto.GlossAngle == 0)
            {
                standardAndJobDetailsDto.Gloss = null;
                standardAndJobDetailsDto.GlossAngle = null;
            }

            var measurementParameters = root.SelectSingleNode("measurementparameters/data");
            if (measurementParameters != null)
            {
                var instrumentName = measurementParameters.SelectSingleNode("InstrumentName");
                standardAndJobDetailsDto.MeasurementParameters.InstrumentName =
                    instrumentName != null ? instrumentName.InnerText : null;

                var manufacturer = measurementParameters.SelectSingleNode("Manufacturer");
                standardAndJobDetailsDto.MeasurementParameters.Manufacturer =
                    manufacturer != null ? manufacturer.InnerText : null;

                var model = measurementParameters.SelectSingleNode("Model");
                standardAndJobDetailsDto.MeasurementParameters.Model =
                    model != null ? model.InnerText : null;

                var serialNumber = measurementParameters.SelectSingleNode("SerialNumber");
                standardAndJobDetailsDto.MeasurementParameters.SerialNumber =
                    serialNumber != null ? serialNumber.InnerText : null;

                var firmwareVersion = measurementParameters.SelectSingleNode("FirmwareVersion");
                standardAndJobDetailsDto.MeasurementParameters.FirmwareVersion =
                    firmwareVersion != null ? firmwareVersion.InnerText : null;

                var geometryNode = measurementParameters.SelectSingleNode("Geometry");
                var specular = measurementParameters.SelectSingleNode("Specular");
                // Geometry and Specular are read together, because d/8 is split into SCI, SCE or
                // both according to the Specular text.
                SetSpecularGeometryTypeEnum(standardAndJobDetailsDto,
                    geometryNode != null ? geometryNode.InnerText : null,
                    specular != null ? specular.InnerText : null);

                var measurementSpot = measurementParameters.SelectSingleNode("MeasurementSpot");
                standardAndJobDetailsDto.MeasurementParameters.MeasurementSpot =
                    measurementSpot != null ? measurementSpot.InnerText : null;

                var measurementArea = measurementParameters.SelectSingleNode("MeasurementArea");
                standardAndJobDetailsDto.MeasurementParameters.MeasurementArea =
                    measurementArea != null ? measurementArea.InnerText : null;

                var uvFilterNode = measurementParameters.SelectSingleNode("UVFilter");
                var uvCutOffNode = measurementParameters.SelectSingleNode("UVCutOff");
                // The UV filter and cut-off are resolved together; for example, UVEXC with cut-off
                // 420 becomes M2_420.
                standardAndJobDetailsDto.MeasurementParameters.FilterTypeCombinedEnum =
                    MapUvFilterToFilterTypeCombined(uvFilterNode?.InnerText, uvCutOffNode?.InnerText).Code;

                var numberOfFlashes = measurementParameters.SelectSingleNode("NumberOfFlashes");
                standardAndJobDetailsDto.MeasurementParameters.NumberOfFlashes =
                    numberOfFlashes != null ? numberOfFlashes.InnerText : null;

                var measurementType = measurementParameters.SelectSingleNode("MeasurementType");
                standardAndJobDetailsDto.MeasurementParameters.MeasurementType =
                    measurementType != null ? measurementType.InnerText : null;

                var measurementSource = measurementParameters.SelectSingleNode("MeasurementSource");
                standardAndJobDetailsDto.MeasurementParameters.MeasurementSource =
                    measurementSource != null ? measurementSource.InnerText : null;

                var glassCompensation = measurementParameters.SelectSingleNode("GlassCompensation");
                standardAndJobDetailsDto.MeasurementParameters.GlassCompensation =
                    glassCompensation != null ? glassCompensation.InnerText : null;

                var correlation = measurementParameters.SelectSingleNode("Correlation");
                standardAndJobDetailsDto.MeasurementParameters.Correlation =
                    correlation != null ? correlation.InnerText : null;

                standardAndJobDetailsDto.ErrorDetected = false;
                // The instrument type comes from this driver, not from the XML.
                standardAndJobDetailsDto.MeasurementParameters.InstrumentType = base.InstrumentType;
                standardAndJobDetailsDto.MeasurementParameters.BandpassCorrectedState = Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedStateExtensions.GuessBandpassCorrectedState(base.InstrumentType);
            }
        }

        /// <summary>
        /// Turns the DTO into the instrument's &lt;standard&gt; XML and sends it as one XSS
        /// command. Unlike the list and download methods, it does not retry. It throws before any
        /// lock is taken if the DTO, its parameters or its spectrum are missing, or if no spectrum
        /// format fits.
        /// </summary>
        public async Task<UploadResponseDto> UploadStandardAsync(
            StandardAndJobDetailsDto dto, CancellationToken ct = default)
        {
            ArgumentNullException.ThrowIfNull(dto, nameof(dto));
            ArgumentNullException.ThrowIfNull(dto.MeasurementParameters, nameof(dto.MeasurementParameters));

            var standardDetailsXmlDocument = new XmlDocument();
            var xmldecl = standardDetailsXmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
            standardDetailsXmlDocument.AppendChild(xmldecl);

            var root = standardDetailsXmlDocument.CreateElement("standard");

            var name = standardDetailsXmlDocument.CreateElement("name");
            name.InnerText = dto.Name ?? "";
            // A ':' in the name is stored as '-', so a name such as "A:B" comes back from the
            // instrument as "A-B".
            name.InnerText = name.InnerText.Replace(':', '-');
            root.AppendChild(name);

            var guid = standardDetailsXmlDocument.CreateElement("guid");
            guid.InnerText = dto.Guid.ToString();
            root.AppendChild(guid);

            // Times in this layout are parsed back with the invariant culture in FillDetailsDto. A
            // missing time is written as an empty element.
            var timeFormat = "yyyy-MM-dd HH:mm:ss";
            var creationTime = standardDetailsXmlDocument.CreateElement("creationtime");
            var creationTimeString = "";
            if (dto.CreationTime != null)
            {
                var co = (DateTime)dto.CreationTime;
                creationTimeString = co.ToString(timeFormat);
            }

            creationTime.InnerText = creationTimeString;
            root.AppendChild(creationTime);

            var modifiedTime = standardDetailsXmlDocument.CreateElement("modifiedtime");
            var modifiedTimeString = "";
            if (dto.ModifiedTime != null)
            {
                var co = (DateTime)dto.ModifiedTime;
                modifiedTimeString = co.ToString(timeFormat);
            }

            modifiedTime.InnerText = modifiedTimeString;
            root.AppendChild(modifiedTime);

            //spectrum part
            var spectrumValues = dto.Spectrum;
            if (spectrumValues == null) throw new Exception("Missing spectrum");
            int start = dto.MeasurementParameters.Start;
            int step = dto.MeasurementParameters.Step;
            int points = dto.MeasurementParameters.Points;
            // The format is taken from start, step and points when they match a known format,
            // otherwise from the number of spectrum values. If neither matches, the upload throws.
            var spectrumFormat = SpectrumFormat.GetSpectrumFormat(start, step, points) ??
                                 SpectrumFormat.GetSpectrumFormatByValuesCount(spectrumValues.Length) ??
                                 throw new Exception("Could not get spectrum format.");
            var convert = spectrumManipulationService.ConvertSpectrumToDeviceFormat(spectrumValues, spectrumFormat);

            var reflectance = standardDetailsXmlDocument.CreateElement("reflectance");
            var data = standardDetailsXmlDocument.CreateElement("data");
            reflectance.AppendChild(data);

            var startElement = standardDetailsXmlDocument.CreateElement("start");
            // Start is written from the resolved format, while step and points are written from
            // the DTO as given.
            startElement.InnerText = spectrumFormat.FirstValue.ToString();
            data.AppendChild(startElement);

            var stepElement = standardDetailsXmlDocument.CreateElement("step");
            stepElement.InnerText = step.ToString();
            data.AppendChild(stepElement);

            var pointsElement = standardDetailsXmlDocument.CreateElement("points");
            pointsElement.InnerText = points.ToString();
            data.AppendChild(pointsElement);

            var reflectanceValues = standardDetailsXmlDocument.CreateElement("refl");

            foreach (var t in convert)
            {
                var entry = standardDetailsXmlDocument.CreateElement("R");
                entry.InnerText = t.ToString(CultureInfo.InvariantCulture);
                reflectanceValues.AppendChild(entry);
            }

            data.AppendChild(reflectanceValues);
            root.AppendChild(reflectance);

            //other parts
            var measurementModeElement = standardDetailsXmlDocument.CreateElement("mode");
            measurementModeElement.InnerText = dto.MeasurementParameters.Mode ?? "";
            root.AppendChild(measurementModeElement);

            var gloss = standardDetailsXmlDocument.CreateElement("gloss");
            // Null gloss values are written as empty elements; on download an empty value is read
            // as null.
            gloss.InnerText = dto.Gloss?.ToString(CultureInfo.InvariantCulture) ?? "";
            root.AppendChild(gloss);

            var glossAngle = standardDetailsXmlDocument.CreateElement("glossangle");
            glossAngle.InnerText = dto.GlossAngle?.ToString(CultureInfo.InvariantCulture) ?? "";
            root.AppendChild(glossAngle);

            var tolerances = standardDetailsXmlDocument.CreateElement("tolerances");
            // An empty tolerances element is always included.
            root.AppendChild(tolerances);

            //measurement parameters
            var measurementParametersNode = standardDetailsXmlDocument.CreateElement("measurementparameters");
            var measurementParametersData = standardDetailsXmlDocument.CreateElement("data");

            var instrumentName = standardDetailsXmlDocument.CreateElement("InstrumentName");
            instrumentName.InnerText = dto.MeasurementParameters.InstrumentName ?? "";
            measurementParametersData.AppendChild(instrumentName);

            var manufacturer = standardDetailsXmlDocument.CreateElement("Manufacturer");
            manufacturer.InnerText = dto.MeasurementParameters.Manufacturer ?? "";
            measurementParametersData.AppendChild(manufacturer);

            var model = standardDetailsXmlDocument.CreateElement("Model");
            model.InnerText = dto.MeasurementParameters.Model ?? "";
            measurementParametersData.AppendChild(model);

            var serialNumber = standardDetailsXmlDocument.CreateElement("SerialNumber");
            serialNumber.InnerText = dto.MeasurementParameters.SerialNumber ?? "";
            measurementParametersData.AppendChild(serialNumber);

            var firmwareVersion = standardDetailsXmlDocument.CreateElement("FirmwareVersion");
            firmwareVersion.InnerText = dto.MeasurementParameters.FirmwareVersion ?? "";
            measurementParametersData.AppendChild(firmwareVersion);

            var geometry = standardDetailsXmlDocument.CreateElement("Geometry");
            geometry.InnerText = dto.MeasurementParameters.GetGeometryType().ToString();
            measurementParametersData.AppendChild(geometry);

            var specular = standardDetailsXmlDocument.CreateElement("Specular");
            specular.InnerText = dto.MeasurementParameters.GetSpecularType().ToString();
            measurementParametersData.AppendChild(specular);

            var measurementSpot = standardDetailsXmlDocument.CreateElement("MeasurementSpot");
            measurementSpot.InnerText = dto.MeasurementParameters.MeasurementSpot ?? "";
            measurementParametersData.AppendChild(measurementSpot);

            var measurementArea = standardDetailsXmlDocument.CreateElement("MeasurementArea");
            measurementArea.InnerText = dto.MeasurementParameters.MeasurementArea ?? "";
            measurementParametersData.AppendChild(measurementArea);

            var uvFilter = standardDetailsXmlDocument.CreateElement("UVFilter");
            // Only M0 is written as UVINC. Every other filter type, Undefined included, becomes
            // UVEXC, and the cut-off goes in its own element.
            uvFilter.InnerText = MapFilterTypeCombinedToUvFilter(dto.MeasurementParameters.GetFilterTypeCombined());
            measurementParametersData.AppendChild(uvFilter);

            var uvCutOff = standardDetailsXmlDocument.CreateElement("UVCutOff");
            uvCutOff.InnerText = dto.MeasurementParameters.GetUvCutOff().ToString();
            measurementParametersData.AppendChild(uvCutOff);

            var numberOfFlashes = standardDetailsXmlDocument.CreateElement("NumberOfFlashes");
            numberOfFlashes.InnerText = dto.MeasurementParameters.NumberOfFlashes ?? "";
            measurementParametersData.AppendChild(numberOfFlashes);

            var measurementType = standardDetailsXmlDocument.CreateElement("MeasurementType");
            measurementType.InnerText = dto.MeasurementParameters.MeasurementType ?? "";
            measurementParametersData.AppendChild(measurementType);

            var measurementSource = standardDetailsXmlDocument.CreateElement("MeasurementSource");
            measurementSource.InnerText = dto.MeasurementParameters.MeasurementSource ?? "";
            measurementParametersData.AppendChild(measurementSource);

            var glassCompensation = standardDetailsXmlDocument.CreateElement("GlassCompensation");
            glassCompensation.InnerText = dto.MeasurementParameters.GlassCompensation ?? "";
            measurementParametersData.AppendChild(glassCompensation);

            var correlation = standardDetailsXmlDocument.CreateElement("Correlation");
            correlation.InnerText = dto.MeasurementParameters.Correlation ?? "";
            measurementParametersData.AppendChild(correlation);

            measurementParametersNode.AppendChild(measurementParametersData);
            root.AppendChild(measurementParametersNode);

            standardDetailsXmlDocument.AppendChild(root);

            string detailsResult;
            // A StringWriter reports UTF-16, so XmlWriter writes encoding="utf-16" into the
            // declaration. The Replace below changes it back to the utf-8 that the declaration was
            // created with.
            using (var writer = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(writer))
                {
                    standardDetailsXmlDocument.WriteTo(xmlWriter);
                    xmlWriter.Flush();
                    detailsResult = writer.GetStringBuilder().ToString();
                }
            }

            // Every ':' in the XML, time separators included, becomes Etx. After that, the only
            // ':' left in the command is the one in the closing " ****:".
            detailsResult = detailsResult.Replace(':', Etx);
            detailsResult = detailsResult.Replace("utf-16", "utf-8");

            var command = "XSS " + detailsResult + " ****:";

            // Get exclusive instrument access
            bool lockRetrieved = false;
            string response;
            try
            {
                lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);
                if (!lockRetrieved)
                {
                    Logger.LogInformation("Could not get lock.");
                    response = "";
                }
                else
                {
                    response = await TransactAsync(command, false, ct).ConfigureAwait(false);
                }
            }
            finally
            {
                if (lockRetrieved) MeasurementLockObject.Release();
            }

            Logger.LogDebug("Upload response: '{0}'", response);
            // An empty reply covers a lock timeout, a failed connect or write, and no answer at
            // all.
            if (response.Length == 0)
            {
                Logger.LogInformation("The device did not answer");
                return new UploadResponseDto(false, LiteralsResx.NoResponse);
            }
            // Only the first character is the result code: 0 means success, 2 invalid or
            // incomplete data, 6 that the standard already exists, and 8 that saving failed. Any
            // other code maps to a generic error.
            switch (response.Substring(0, 1))
            {
                case "0":
                    Logger.LogDebug("Standard sent successfully");
                    return new UploadResponseDto(true, "");
                case "2":
                    Logger.LogInformation("Missing or incomplete standard data in the command. Or the given xml format cannot be used for a standard");
                    return new UploadResponseDto(false, LiteralsResx.INVALID);
                case "6":
                    Logger.LogInformation("The given standard already exists in the instrument");
                    return new UploadResponseDto(false, LiteralsResx.STANDARD_ALREADY_EXISTS);
                case "8":
                    Logger.LogError("The save of the standard on the instrument failed");
                    return new UploadResponseDto(false, LiteralsResx.ErrorDuringSaving);
            }
            Logger.LogError("Unknown response from instrument");
            return new UploadResponseDto(false, LiteralsResx.ERROR);
        }

        /// <summary>
        /// Every value other than M0 gives UVEXC, so every branch after the first returns the same
        /// text as the final fallback.
        /// </summary>
        private static string MapFilterTypeCombinedToUvFilter(FilterTypeCombined filterTypeCombined)
        {
            if (filterTypeCombined == FilterTypeCombined.M0)
            {
                return "UVINC";
            }

            if (filterTypeCombined == FilterTypeCombined.M1)
            {
                return "UVEXC";
            }

            if (filterTypeCombined == FilterTypeCombined.M2)
            {
                return "UVEXC";
            }

            if (filterTypeCombined == FilterTypeCombined.M3)
            {
                return "UVEXC";
            }

            if (filterTypeCombined == FilterTypeCombined.M2_400)
            {
                return "UVEXC";
            }

            if (filterTypeCombined == FilterTypeCombined.M2_420)
            {
                return "UVEXC";
            }

            if (filterTypeCombined == FilterTypeCombined.M2_460)
            {
                return "UVEXC";
            }

            return "UVEXC";
        }

        /// <summary>
        /// Accepts both the instrument's UVINC and UVEXC words and filter-type names, and null or
        /// unknown text gives Undefined. UploadStandardAsync writes M1, M3 and the M2 variants all
        /// as UVEXC, and UVEXC is resolved here by the cut-off alone. For example, UVEXC with "460"
        /// gives M2_460, and with any other cut-off plain M2.
        /// </summary>
        private static FilterTypeCombined MapUvFilterToFilterTypeCombined(string? uvFilter, string? uvCutOff)
        {
            if (uvFilter == "UVINC")
            {
                return FilterTypeCombined.M0;
            }

            if (uvFilter == "M1")
            {
                return FilterTypeCombined.M1;
            }

            if (uvFilter == "UVEXC")
            {
                return uvCutOff switch
                {
                    "400" => FilterTypeCombined.M2_400,
                    "420" => FilterTypeCombined.M2_420,
                    "460" => FilterTypeCombined.M2_460,
                    _ => FilterTypeCombined.M2
                };
            }

            if (uvFilter == "M3")
            {
                return FilterTypeCombined.M3;
            }

            if (uvFilter == "M2_400")
            {
                return FilterTypeCombined.M2_400;
            }

            if (uvFilter == "M2_420")
            {
                return FilterTypeCombined.M2_420;
            }

            if (uvFilter == "M2_460")
            {
                return FilterTypeCombined.M2_460;
            }

            return FilterTypeCombined.Undefined;
        }

        /// <summary>
        /// Fills standardDetailsDto.Batches by listing the standard's batches and then downloading
        /// each one in turn, each as its own locked transaction. A batch whose download gives null
        /// is skipped, and results are appended to whatever the list already holds.
        /// </summary>
        public async Task DownloadBatchesAsync(
            StandardAndJobDetailsDto standardDetailsDto, CancellationToken ct = default)
        {
            // get batches overview
            var batchesOverview =
                await GetBatchesAsync(standardDetailsDto.Guid, standardDetailsDto.Name, 5, ct).ConfigureAwait(false);

            // get single batches
            foreach (var batch in batchesOverview.Batches)
            {
                var batchDetailsDto = await DownloadBatchAsync(standardDetailsDto.Guid, standardDetailsDto.Name,
                    batch.Uid, batch.Name, ct).ConfigureAwait(false);
                if (batchDetailsDto != null)
                {
                    standardDetailsDto.Batches.Add(batchDetailsDto);
                }
            }
        }

        /// <summary>
        /// Lists the batches of a standard with XLB. The retry rule is the same as in
        /// GetStandardsAsync: 6 attempts with the default count.
        /// </summary>
        private async Task<BatchesListDto> GetBatchesAsync(
            Guid standardGuid, string? standardName,
            int numberOfTriesToDo = 5, CancellationToken ct = default)
        {
            var result = new BatchesListDto();
            string command = "XLB ";
            command += standardGuid.ToString();
            command += " ";
            command += standardName;
            command += " ****:";

            // Get exclusive instrument access
            bool lockRetrieved = false;
            string response;
            try
            {
                lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);
                if (!lockRetrieved)
                {
                    Logger.LogDebug("Could not get lock.");
                    response = "";
                }
                else
                {
                    response = await TransactAsync(command, false, ct).ConfigureAwait(false);
                }
            }
            finally
            {
                if (lockRetrieved) MeasurementLockObject.Release();
            }

            if (response == "" || response.Substring(0, 1) != "0")
            {
                return (numberOfTriesToDo < 1
                    ? result
                    : await GetBatchesAsync(standardGuid, standardName, numberOfTriesToDo - 1, ct).ConfigureAwait(false));
            }

            // Strips the 20-character status prefix and the last 5 characters; for example, a
            // 125-character reply leaves 100 characters. A reply that starts with '0' but is
            // shorter than 25 characters makes Substring throw ArgumentOutOfRangeException.
            response = response.Substring(20);
            var s = response;
            response = s.Substring(0, s.Length - 5);
            // Entries are separated by Enq. Each one is a 36-character id followed by the batch
            // name, and entries of 36 characters or fewer are ignored.
            string[] batchParts = response.Split(Enq);
            for (int i = 0; i < batchParts.Length; i++)
            {
                string bp = batchParts[i];
                if (bp.Length > GuidLength)
                {
                    string uid = bp.Substring(0, GuidLength);
                    string name = bp.Substring(GuidLength);
                    result.Batches.Add(new BatchDto()
                    {
                        Name = name,
                        Uid = uid
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Downloads the XML of one batch and parses its &lt;batch&gt; root with the same reader
        /// used for standards. It returns null for a short reply.
        /// </summary>
        private async Task<StandardAndJobDetailsDto?> DownloadBatchAsync(
            Guid standardOid, string? standardName, string batchOid, string? batchName, CancellationToken ct = default)
        {
            string command = "XGB ";
            command += standardOid.ToString();
            command += " ";
            command += standardName;
            // Etx joins the standard part and the batch part of the command.
            command += Etx;
            command += batchOid;
            command += " ";
            command += batchName;
            command += " ****:";

            // Get exclusive instrument access
            bool lockRetrieved = false;
            string response;
            try
            {
                lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);
                if (!lockRetrieved)
                {
                    Logger.LogDebug("Could not get lock.");
                    response = "";
                }
                else
                {
                    response = await TransactAsync(command, false, ct).ConfigureAwait(false);
                }
            }
            finally
            {
                if (lockRetrieved) MeasurementLockObject.Release();
            }

            var detailsXmlDocument = new XmlDocument();
            response = response.Replace(Etx, ':');
            // Unlike DownloadStandardAsync there is no retry here; an empty or short reply gives
            // no batch.
            if (response.Length - StatusString.Length - StatusEndOfResponse.Length <= 0)
            {
                return null;
            }
            response = response.Substring(StatusString.Length, response.Length - StatusString.Length - StatusEndOfResponse.Length);
            detailsXmlDocument.LoadXml(response);

            var root = detailsXmlDocument.SelectSingleNode("batch");
            var x = new StandardAndJobDetailsDto();
            FillDetailsDto(x, root);

            return x;
        }

        /// <summary>
        /// Maps the geometry text and the specular text to one enum value. Null or unrecognised
        /// geometry gives Unknown, and d/8 with a specular value other than I, E or I/E gives plain
        /// D8.
        /// </summary>
        private void SetSpecularGeometryTypeEnum(StandardAndJobDetailsDto dto, string? geometry, string? specular)
        {
            switch (geometry)
            {
                case "d/8":
                    {
                        switch (specular)
                        {
                            case "I": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.D8Sci; break; }
                            case "E": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.D8Sce; break; }
                            case "I/E": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.D8SciSce; break; }
                            default: { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.D8; break; }
                        }

                        break;
                    }
                case "45/0": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.FortyFiveZero; break; }
                case "0/0": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.ZeroZero; break; }
                case "d/0": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.DZero; break; }
                case "Ma3": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.Ma3Circular; break; }
                case "Ma4": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.Ma4Circular; break; }
                case "Ma5": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.Ma5Planar; break; }
                case "Ma6": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.Ma6Planar; break; }
                case "Transmission": { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.Transmission; break; }
                default: { dto.MeasurementParameters!.SpecularGeometryTypeEnum = SpecularGeometryTypeEnum.Unknown; break; }
            }
        }

        /// <summary>
        /// Deletes a standard with XDS and only logs the outcome; neither a return value nor an
        /// exception reports success. Only an empty reply is retried, and since the stop test is
        /// numberOfTriesToDo &lt; 0, the default of 5 allows up to 7 attempts, from 5 down to -1.
        /// </summary>
        public async Task DeleteStandardAsync(
            string standardOid, string? standardName, int numberOfTriesToDo = 5, CancellationToken ct = default)
        {
            string command = "XDS ";
            command += standardOid;
            command += " ";
            command += standardName;
            command += " ****:";

            // Get exclusive instrument access
            bool lockRetrieved = false;
            string response;
            try
            {
                lockRetrieved = await MeasurementLockObject.WaitAsync(TimeOut, ct).ConfigureAwait(false);
                if (!lockRetrieved)
                {
                    Logger.LogDebug("Could not get lock.");
                    response = "";
                }
                else
                {
                    response = await TransactAsync(command, false, ct).ConfigureAwait(false);
                }
            }
            finally
            {
                if (lockRetrieved) MeasurementLockObject.Release();
            }

            if (response == "")
            {
                if (numberOfTriesToDo < 0)
                {
                    Logger.LogDebug("The delete of the standard on the instrument failed\n");
                }
                else
                {
                    await DeleteStandardAsync(standardOid, standardName, numberOfTriesToDo - 1, ct).ConfigureAwait(false);
                }
                return;
            }
            // A non-empty reply is never retried, whatever its code.
            switch (response.Substring(0, 1))
            {
                case "0":
                    Logger.LogDebug("Standard deleted successfully");
                    break;
                case "2":
                    Logger.LogDebug("Missing or incomplete standard unique id and/or name in the command");
                    break;
                case "8":
                    Logger.LogDebug("The delete of the standard on the instrument failed\n");
                    break;
                default:
                    Logger.LogDebug("Unknown response from instrument");
                    break;
            }
        }

        public bool UploadDownloadFeatureAvailable()
        {
            return true;
        }

        public override System.Collections.Generic.IDictionary<DeviceCapability, object?> GetDeviceCapabilities()
        {
            // Adds ProductionStandard to the capabilities from the base driver, with a null value.
            // IDictionary.Add throws if that key is already present.
            var capabilities = base.GetDeviceCapabilities();
            capabilities.Add(DeviceCapability.ProductionStandard, null);
            return capabilities;
        }

        protected override bool CanDetectApertureFromExtendedStatusString()
        {
            return true;
        }

        /// <summary>
        /// Send a command via USB, independent of the current connection method.
        /// </summary>
        protected async Task<string> TransactViaUsbAsync(string commandWithoutChecksum, CancellationToken ct = default)
        {
            // Sets the configured method to USB for one transaction and restores the saved value
            // in finally, even if TransactAsync throws. Every transport override reads
            // ConfigurationRow on each call, so any other call on this driver during this window
            // also takes the USB path.
            var savedConnectionMethod = ConfigurationRow.GetConnectionMethod();
            ConfigurationRow.ConnectionMethod = Usb;
            try
            {
                // Passes resendAfterQuestionMark as true, and TransactInternalAsync hands it on
                // only to the base USB path.
                return await TransactAsync(commandWithoutChecksum, true, ct).ConfigureAwait(false);
            }
            finally
            {
                ConfigurationRow.ConnectionMethod = savedConnectionMethod;
            }
        }
    }
}
