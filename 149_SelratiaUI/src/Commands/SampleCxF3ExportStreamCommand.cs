/*
 * Synchronous command that turns a collection of export samples into a CxF document and writes it
 * into a stream the caller supplies. The export settings come from the status object held by the
 * command. The stream is rewound both before and after writing, so the caller can read the result
 * from offset 0 without seeking. Inputs are bundled in the nested parameters class, which rejects
 * nulls when it is built.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.DependencyInjection;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selratia.Ui.Commands
{
    public class SampleCxF3ExportStreamCommand
        : BaseCommandSyncWithBaseResult<SampleCxF3ExportStreamCommand.SampleCxf3ExportParameters>
    {
        private readonly ICxF3Exporter cxF3Exporter;
        private readonly ICxF3StreamWriter cxF3StreamWriter;
        private readonly IColibriStatusPoco colibriStatusPoco;

        public SampleCxF3ExportStreamCommand(
            IColibriLoggerSingleton logger,
            ICxF3Exporter cxF3Exporter,
            IColibriStatusPoco colibriStatusPoco,
            ICxF3StreamWriter cxF3StreamWriter,
            IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.cxF3Exporter = cxF3Exporter;
            this.colibriStatusPoco = colibriStatusPoco;
            this.cxF3StreamWriter = cxF3StreamWriter;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType
            .SampleCxF3ExportStreamColibriCommand;

        protected override ICommandResultBase OnExecute(SampleCxf3ExportParameters parameters)
        {
            // Rewinding first makes the write start at offset 0 whatever the stream was used for
            // before; setting Position needs a seekable stream, otherwise the stream throws
            // NotSupportedException.
            parameters.Stream.Position = 0;

            // Only the settings and samples carry data; the typed nulls fix which overload is
            // called and leave the pairs, slot and instrument type unset.
            CxF cxf = cxF3Exporter.Samples(colibriStatusPoco.CxF3ExportSettings, parameters.Samples,
                (ICollection<KeyValuePair<string, string>>)null, (IExportSlot)null, (IExportInstrumentType)null);
            cxF3StreamWriter.WriteToStream(parameters.Stream, cxf);

            // Rewound again so the caller reads the freshly written CxF data from the beginning.
            parameters.Stream.Position = 0;

            return CommandResult.CreateSuccessCommandResult();
        }

        public class SampleCxf3ExportParameters
        {
            /// <summary>
            /// Both arguments are checked eagerly, so a null fails here with ArgumentNullException
            /// instead of later inside OnExecute.
            /// </summary>
            public SampleCxf3ExportParameters(IReadOnlyCollection<IExportAbstractSample> samples, Stream stream)
            {
                Samples = samples ?? throw new ArgumentNullException(nameof(samples));
                Stream = stream ?? throw new ArgumentNullException(nameof(stream));
            }

            internal Stream Stream { get; }

            internal IReadOnlyCollection<IExportAbstractSample> Samples { get; }
        }
    }
}
