/*
 * Decides whether a license id is revoked by checking it against sets of uppercase ids gathered
 * from several sources. The second kind of id is checked against a built-in set plus a local file
 * named by BlNameFile1. The first kind is checked against a list embedded in the assembly plus a
 * local file named by BlNameFile2, and each such check also starts a background download that
 * overwrites that second file. Every source goes through one parser that accepts either tagged
 * plain lines or a single encrypted payload marked by a leading "@ ". Sets are rebuilt on every
 * call, so a finished download only affects later checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Logging;
using Microsoft.Extensions.Logging;

namespace Selratia.Licensing.Services;

public class LicenseBlackList
{
    private const string BlNameAssembly2 = "BlacklistDB.txt";
    private const string BlNameFile1 = "bl1.txt";
    private const string BlNameFile2 = "bl2.txt";
    private static readonly Uri BlUrl = new("https://bl.vendor.example/Colibri/bl.txt");
    private readonly IColibriVersionProvider versionProvider;
    private readonly LicensingPaths paths;
    private readonly IDeploymentTypeProvider deploymentTypeProvider;
    private readonly ISessionTypeProvider sessionTypeProvider;
    private readonly IColibriLicensingHttpClient httpClient;

    public LicenseBlackList(
        IColibriVersionProvider versionProvider,
        IDeploymentTypeProvider deploymentTypeProvider,
        ISessionTypeProvider sessionTypeProvider,
        IColibriLicensingHttpClient httpClient)
    {
        this.versionProvider = versionProvider;
        this.deploymentTypeProvider = deploymentTypeProvider;
        this.sessionTypeProvider = sessionTypeProvider;
        this.httpClient = httpClient;

        // Resolves the configuration folder for both local list files; the download builds its own
        // LicensingPaths with the same arguments, so both point at the same folder.
        paths = new LicensingPaths(versionProvider, deploymentTypeProvider, sessionTypeProvider, true);
    }

    /// <summary>
    /// Returns true when the id, compared case-insensitively, is in the built-in set or among the
    /// LicenseID2 entries of the first local file; a missing or unreadable file leaves only the
    /// built-in set.
    /// </summary>
    public bool IsLicenseId2OnBlackList(string licenseId2)
    {
        // Rebuilt on each call; uppercasing every entry here and the query below is what makes the
        // lookup case-insensitive.
        var licenseById2 = new HashSet<string>
        {
            "928E8C3E-1CD2-4156-8BB8-8CE6E5C0C6B4".ToUpper(),
            "CEFE5CDE-5CB3-4D3A-BDB2-C9D5D39CB0A3".ToUpper(),
            "538A3806-8EF1-4D3B-BF99-4B0200D067AD".ToUpper(),
            "DECD73D6-4D53-4799-8BA7-4E4C0EDC663F".ToUpper(),
            "939F8A34-3E61-4AB4-B51C-5C83185F3BAD".ToUpper(),
            "B260CAF1-39A3-462E-A83F-CB730AFCBF5F".ToUpper(),
            "29765477-C433-427C-B71C-E642D509A67A".ToUpper(),
            "605447C8-ADC5-4929-936F-98EB9ED216BE".ToUpper(),
            "D35A7772-D3DA-4BDA-83E8-72A14E83B02D".ToUpper(),
            "AFF4E82C-7042-4DEB-AA53-2F858F76AAFA".ToUpper(),
            "99A1C844-3EED-444D-BAC3-EAAEC9336AFE".ToUpper(),
            "E11ADF3D-0C6B-46F7-B754-65EE2246C7DB".ToUpper(),
            "33397E3C-7CC9-479A-BEB7-698F522CFE30".ToUpper(),
            "6033C186-1ADD-447F-8B03-04CB545EE0D2".ToUpper(),
            "066F8AEE-85D4-4A58-96A7-9783E6417CA1".ToUpper(),
            "9C936538-E74F-469C-B5A9-81D1140806EF".ToUpper(),
            "58F4803C-8EE9-4918-96D9-AF1205DB494A".ToUpper(),
            "FCB377EA-47EA-4995-B13A-4233350E7B84".ToUpper(),
            "70264540-2199-4A68-8105-54CADBB7AEF1".ToUpper(),
            "5862E8CD-F086-4813-A51B-8B461609C64B".ToUpper(),
            "C8068899-C278-4459-B82C-844A589D56B8".ToUpper(),
            "B9A5B426-5E1D-4F91-B9D9-3F95E76D53DD".ToUpper(),
            "80612281-521D-443C-A71C-359C9124DA5D".ToUpper(),
            "9AF49914-2137-4780-914A-B60663F1BA25".ToUpper(),
            "66961E35-3905-4AC3-B1A7-F492117EC329".ToUpper(),
            "78B294AE-9320-4792-A994-F6FD2AA28535".ToUpper(),
            "9AB6B66B-2A7D-473C-8F54-9BAFB927A6B6".ToUpper(),
            "168A04EB-9887-48AB-82AB-FFE0506510D2".ToUpper(),
            "5F64B883-2187-4EEE-86B7-4A7C61FBAD50".ToUpper(),
            "77CFF220-B740-42E0-9E7C-961DFF95AF45".ToUpper(),
            "F63E26D2-CE43-4121-9121-652D01A769FD".ToUpper(),
            "DD471DDD-42E4-4A5C-B6D0-0DD477FA2B55".ToUpper(),
            "80D08119-9D4F-453F-9673-A86A574EE79C".ToUpper(),
            "F277A7DA-ED16-4726-809F-BD8767D7AB0A".ToUpper(),
            "ED4F2964-C3BF-4B0D-86CD-0140416A996B".ToUpper(),
            "4B1DB640-3C11-404D-A999-6A66D70A3746".ToUpper(),
            "4A654AC4-CF0B-4A5D-8BE1-520B7E313A96".ToUpper(),
            "45955883-55BC-4C6A-905B-13095B74DB0B".ToUpper(),
            "60F593A1-7DD3-4CC3-ACFD-E646240281C6".ToUpper(),
            "CA158D8F-499B-493D-9C8F-B00FB4A61A9E".ToUpper(),
            "3EED2C2F-8FEC-4804-9747-D8C607DA63C7".ToUpper(),
            "04228ECC-41F4-4E96-BDBC-29403CD9C466".ToUpper(),
            "31F71F08-9FAF-47C0-BC74-7159EE6F488C".ToUpper(),
            "3B25787B-7311-41CC-A64C-13C03A320837".ToUpper(),
            "F25D39A7-5D88-43AA-B55C-A380EFC405A5".ToUpper(),
            "0288AD26-C7C4-4043-BF37-E79077A4A5BD".ToUpper(),
            "BDD27936-A771-4CA3-BD63-6F8902E43E77".ToUpper(),
            "15980BDF-7BD2-4D89-930C-E3ABBD733D41".ToUpper(),
            "F8FF2BB2-E164-4E47-83C4-4699DDCBD899".ToUpper(),
            "19D7E634-62EE-4E91-A4B5-7DC6E45F8664".ToUpper(),
            "A1CF399A-0F69-496E-82EB-587C357ADD91".ToUpper(),
            "DD1E7560-4971-4CEE-9CEC-69892B8CCA2B".ToUpper(),
            "6C82501E-10C8-46EE-99AD-24C3D21BB46D".ToUpper(),
            "FC2E89DB-7411-41F4-B7C2-04D41F84FBC6".ToUpper(),
            "E991C46C-A7FD-4DE5-BE49-5D91E8C76FEA".ToUpper(),
            "0022CAF3-742E-47D9-A128-CC0F148D85F0".ToUpper(),
            "77A45E3C-006B-4DBA-B734-F65F7BECAEDA".ToUpper(),
            "C6B8322A-D532-4859-BB15-DB27645CFC9C".ToUpper(),
            "78D14C98-907B-46C4-8942-A3C44BCF1A12".ToUpper(),
            "9A8DC62B-9E98-4119-A0C5-A8CDF0E3A26F".ToUpper(),
            "49665C37-7747-4C19-B3F4-2BA7B10886DF".ToUpper(),
            "772F037D-D152-4A0E-8211-E08F3D08F99B".ToUpper(),
            "02DD91CF-FC10-4606-94A6-294C1FCB0948".ToUpper(),
        };

        licenseById2.UnionWith(GetLicenseId2FromFile());

        return licenseById2.Contains(licenseId2.ToUpper());
    }

    /// <summary>
    /// Returns true when the id is among the LicenseID entries of the embedded list or of the
    /// previously downloaded file, read before this call's download starts.
    /// </summary>
    public bool IsLicenseIdOnBlackList(string licenseId)
    {
        var licenseDataBase = GetLicenseIDsFromBlacklistGeneratorFiles();
        // Returns at once, so the refreshed file is only read by later calls.
        DownloadBlackListInBackground(versionProvider, deploymentTypeProvider, sessionTypeProvider);

        return licenseDataBase.Contains(licenseId.ToUpper());
    }

    private void DownloadBlackListInBackground(IColibriVersionProvider aversionProvider,
        IDeploymentTypeProvider aDeploymentTypeProvider, ISessionTypeProvider aSessionTypeProvider)
    {
        // The thread only queues the download on the thread pool; the task is not awaited, so its
        // outcome shows only in the written file or the error log.
        var threadDownloadTask = new Thread(() => { Task.Run(async () => await DownloadBlackList(aversionProvider, aDeploymentTypeProvider, aSessionTypeProvider)); });

        threadDownloadTask.Start();
    }

    private async Task DownloadBlackList(IColibriVersionProvider aVersionProvider, IDeploymentTypeProvider aDeploymentTypeProvider, ISessionTypeProvider aSessionTypeProvider)
    {
        try
        {
            // Any failure here or while writing is logged by the catch below.
            var blackList = await httpClient.GetByteArrayAsync(BlUrl);

            var licenseProtectionPath = new LicensingPaths(aVersionProvider, aDeploymentTypeProvider, aSessionTypeProvider, true);
            // FileMode.Create truncates an existing file, so the new download replaces the old
            // list rather than merging with it.
            var fs = new FileStream(Path.Combine(licenseProtectionPath.ConfigurationPath, BlNameFile2), FileMode.Create);
            fs.Write(blackList, 0, blackList.Length);
            fs.Close();
        }
        catch (Exception e)
        {
            LicensingLogging.CreateLogger<LicenseBlackList>().LogError("{Message}", e.Message);
        }
    }

    /// <summary>
    /// Parses one list into uppercase values and closes the given stream; a null stream, as from a
    /// missing resource, yields an empty set. The tag name picks which values are taken.
    /// </summary>
    private static HashSet<string> ReadBlackListFromStream(Stream? stream, string xmlTagNameToReadValue)
    {
        var licenseById2 = new HashSet<string>();
        if (stream == null)
        {
            return licenseById2;
        }

        var sr = new StreamReader(stream);
        var line = sr.ReadLine();

        // Only the first line decides the format: "@ " at its very start, compared ordinally,
        // selects the encrypted path, anything else the tag path.
        if (!string.IsNullOrEmpty(line) && line.StartsWith("@ ", StringComparison.Ordinal))
        {
            // the downloaded blacklist has one encrypted line
            stream.Position = 0;
            var encryptedLine = sr.ReadToEnd();
            encryptedLine = encryptedLine.Remove(0, "@ ".Length); //strip "@ " away
            var encryptedStream = new RijndaelEnhanced(
                "<blacklist-passphrase>",
                "<blacklist-salt>"); //decrypt-helper object
            string encryptedText; //line of encrypt-file

            try
            {
                // A payload that fails to decrypt becomes an empty string, which parses to an
                // empty set instead of failing the check.
                encryptedText = encryptedStream.Decrypt(encryptedLine);
            }
            catch
            {
                // blackList is broken
                encryptedText = string.Empty;
            }

            // The decrypted text is fed back through this method, so it must itself be tagged
            // lines; a result that again starts with "@ " would be decrypted once more.
            var encryptedBLStream = new MemoryStream(); //transform content to stream
            var encryptedBLSream = new StreamWriter(encryptedBLStream);
            encryptedBLSream.WriteLine(encryptedText);
            encryptedBLSream.Flush();
            encryptedBLStream.Position = 0L;

            licenseById2 = ReadBlackListFromStream(encryptedBLStream, xmlTagNameToReadValue); //read the content
            encryptedBLSream.Close(); // close stream
        }
        else
        {
            // no encryption but tags used
            while (line != null)
            {
                line = line.Trim();
                if (line.Length > 0)
                {
                    // Only the first opening tag on a line is used, so each line gives at most one
                    // value.
                    var pos1 = line.IndexOf("<" + xmlTagNameToReadValue + ">", StringComparison.Ordinal);
                    if (pos1 != -1)
                    {
                        var pos2 = line.IndexOf("</" + xmlTagNameToReadValue + ">", StringComparison.Ordinal);
                        // A missing closing tag, or one before the opening tag, skips the line.
                        // Example with tag LicenseID: "<LicenseID>ab-1</LicenseID>" gives pos1 0
                        // and pos2 16, the first cut keeps "<LicenseID>ab-1", dropping the
                        // 11-character opening tag leaves "ab-1", stored as "AB-1".
                        if (pos2 > pos1)
                        {
                            line = line.Substring(pos1, pos2 - pos1);
                            line = line.Substring(("<" + xmlTagNameToReadValue + ">").Length);
                            licenseById2.Add(line.ToUpper());
                        }
                    }
                }

                line = sr.ReadLine();
            }
        }

        // Closes the caller's stream too; the recursive call already closed its memory stream.
        sr.Close();
        stream.Close();

        return licenseById2;
    }

    /// <summary>
    /// A file that does not exist gives an empty set; open or parse errors are logged and also give
    /// an empty set, so a bad file never blocks a check.
    /// </summary>
    private static HashSet<string> ReadBlackListFromFile(string fileName, string xmlTagNameToReadValue)
    {
        try
        {
            if (File.Exists(fileName))
            {
                return ReadBlackListFromStream(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read), xmlTagNameToReadValue);
            }
        }
        catch (Exception)
        {
            LicensingLogging.CreateLogger<LicenseBlackList>().LogError("Load bl failed!");
        }

        return [];
    }

    private HashSet<string> GetLicenseId2FromFile()
    {
        var blacklistFileName1 = Path.Combine(paths.ConfigurationPath, BlNameFile1);
        return ReadBlackListFromFile(blacklistFileName1, "LicenseID2");
    }

    // ReSharper disable once InconsistentNaming
    private HashSet<string> GetLicenseIDsFromBlacklistGeneratorFiles()
    {
        // The resource name is the class's namespace plus the file name, so moving the class or
        // renaming the embedded file makes the stream null and this source empty.
        var DBstream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(LicenseBlackList).Namespace + "." + BlNameAssembly2);
        var blackList = ReadBlackListFromStream(DBstream, "LicenseID");

        var reviewBlacklistFileName2 = Path.Combine(paths.ConfigurationPath, BlNameFile2);
        // Ids found in both the embedded list and the downloaded file collapse into one entry.
        blackList.UnionWith(ReadBlackListFromFile(reviewBlacklistFileName2, "LicenseID"));

        return blackList;
    }
}
