/*
 * Turns a raw jb5 stream into a Jb5Descriptor. CreateFromStream reads all bytes, and GetJb5Version
 * classifies them from the first byte and an FF FE FF marker at offset 1. Only Version8 data goes
 * on through CreateFromByteArray to the injected IJb5V8Reader. Other versions are reported through
 * progress, logged and raised as Jb5UnsupportedVersionException. A UserFriendlyException passes
 * through to the caller, while any other exception is logged and the method returns null.
 */
using System;
using System.IO;
using System.Threading;
using Selratia.Domain;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Selratia.Services.ImportExport.Jb5.Model;
using Selratia.Services.ImportExport.Jb5.V8;
using Selratia.Services.Interfaces;

namespace Selratia.Services.ImportExport.Jb5
{
    public class Jb5JobFactory : IJb5JobFactory
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IJb5V8Reader jb5V8Reader;

        public Jb5JobFactory(IColibriLoggerSingleton log, IJb5V8Reader jb5V8Reader)
        {
            this.log = log;
            this.jb5V8Reader = jb5V8Reader;
        }

        /// <summary>
        /// Classifies by the first byte, using the three bytes after it to tell newer layouts from
        /// older ones. Example: 08 FF FE FF gives Version8, 08 followed by anything else gives
        /// Version7, and 09 FF FE FF gives Version9. A marked file whose first byte is not 8 or 9
        /// falls through to the unmarked checks, so 06 FF FE FF still gives Version6. The caller
        /// must pass at least one byte; CreateFromStream checks this before calling.
        /// </summary>
        public Jb5Version GetJb5Version(byte[] data)
        {
            // Same three-byte pattern that Jb5V8Base.IsAString uses to recognise the start of a
            // string.
            var unicodeMarker = new byte[] { 0xFF, 0xFE, 0xFF };
            if (BinaryStreamParser.AreMatching(data, 1, unicodeMarker))
            {
                if (data[0].Equals((byte)9)) return Jb5Version.Version9;
                if (data[0].Equals((byte)8)) return Jb5Version.Version8;
            }

            if (data[0].Equals((byte)8)) return Jb5Version.Version7;
            if (data[0].Equals((byte)6)) return Jb5Version.Version6;
            return Jb5Version.Unknown;
        }

        public Jb5Descriptor CreateFromStream(Stream jb5Stream, string jobName, string debugSerialisationPath, Jb5SpectrumCondition defaultJb5SpectrumCondition, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            try
            {
                var data = BinaryStreamParser.ReadAllStream(jb5Stream);
                progress?.Report(new ProgressInformation(LiteralsResx.Jb5FileDataLoaded, Domain.Constants.ProgressInfoType.Ok, 0, 10, 100));

                // An empty stream throws here, but the general handler below catches that
                // InvalidOperationException, so the caller gets null rather than an exception.
                if (data.Length == 0)
                {
                    throw new InvalidOperationException("No data found!");
                }

                var jb5Version = GetJb5Version(data);
                if (jb5Version == Jb5Version.Version8)
                {
                    return CreateFromByteArray(data, jobName, debugSerialisationPath, defaultJb5SpectrumCondition, progress, cancellationToken);
                }

                // Version7 gets its own message text; every other unsupported version, Unknown
                // included, shares the generic one.
                var msg = string.Format(jb5Version == Jb5Version.Version7 ? LiteralsResx.UnsupportedJb5V7Version : LiteralsResx.UnsupportedJb5Version, jobName);
                progress?.Report(new ProgressInformation(msg, Domain.Constants.ProgressInfoType.Error, 0, 100, 100));
                log.ErrorFormat("jb5 '{0}' v8 file starter mark not detected! detected version: '{1}'", jobName, jb5Version);
                throw new Jb5UnsupportedVersionException(jobName, jb5Version.ToString());
            }
            catch (UserFriendlyException)
            {
                // Rethrown unchanged so user-facing errors reach the caller with their original
                // stack.
                throw;
            }
            catch (Exception e)
            {
                // Everything else, including failures inside the V8 reader, is only logged;
                // execution then continues to the null return.
                log.Error("InternalImport failed", e);
            }

            return null;
        }

        /// <summary>
        /// Does no version check of its own, so callers that skip CreateFromStream must already
        /// know the bytes are V8. Exceptions from the reader are not caught here.
        /// </summary>
        public Jb5Descriptor CreateFromByteArray(byte[] data, string jobName, string debugSerialisationPath, Jb5SpectrumCondition defaultJb5SpectrumCondition, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
        {
            return jb5V8Reader.Convert(jobName, data, defaultJb5SpectrumCondition, progress, debugSerialisationPath, cancellationToken);
        }
    }
}
