/*
 * Writes one ColorQuality as CxF3 into a caller-supplied stream. The exporter converts the color
 * quality into a CxF3 document using the export settings held in IColibriStatusPoco. The stream
 * writer then serializes that document into the stream. The stream is rewound before and after
 * writing, so the caller can read the result from the start. Both inputs are validated when the
 * parameter object is built.
 */
using System;
using System.IO;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.DependencyInjection;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;

namespace Selratia.Ui.Commands
{
    public class ColorQualityCxF3ExportStreamCommand: BaseCommandSyncWithBaseResult<ColorQualityCxF3ExportStreamCommand.ColorQualityCxf3ExportParameters>
    {
        // fields
        private readonly ICxF3Exporter cxF3Exporter;
        private readonly ICxF3StreamWriter cxF3StreamWriter;
        private readonly IColibriStatusPoco colibriStatusPoco;
        
        public ColorQualityCxF3ExportStreamCommand(
            IColibriLoggerSingleton logger,
            ICxF3Exporter cxF3Exporter,
            IColibriStatusPoco colibriStatusPoco,
            ICxF3StreamWriter cxF3StreamWriter,
            IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.cxF3Exporter = cxF3Exporter;
            this.colibriStatusPoco = colibriStatusPoco;
            this.cxF3StreamWriter = cxF3StreamWriter;
        }


        public override ColibriCommandType ColibriCommandType => ColibriCommandType.ColorQualityCxF3ExportStreamColibriCommand;

        protected override ICommandResultBase OnExecute(ColorQualityCxf3ExportParameters parameters)
        {
            // Writing starts at offset 0; setting Position requires a seekable stream, and
            // non-seekable streams throw NotSupportedException.
            parameters.Stream.Position = 0;
            // Export settings come from the shared status object at execution time, so changes to
            // them affect later exports.
            var cxf3 = this.cxF3Exporter.ColorQuality(this.colibriStatusPoco.CxF3ExportSettings, parameters.ColorQuality);
            this.cxF3StreamWriter.WriteToStream(parameters.Stream, cxf3);
            // Rewinds again so the caller can read the written CxF3 data from the beginning
            // without seeking.
            parameters.Stream.Position = 0;
            return CommandResult.CreateSuccessCommandResult();
        }
        
        public class ColorQualityCxf3ExportParameters
        {
            public ColorQualityCxf3ExportParameters(
                ColorQuality colorQuality,
                Stream stream)
            {
                // Null inputs fail at construction, so OnExecute can use both values without
                // checks.
                this.ColorQuality = colorQuality ?? throw new ArgumentNullException(nameof(colorQuality));
                this.Stream = stream ?? throw new ArgumentNullException(nameof(stream));
            }

            internal Stream Stream { get; }
            internal ColorQuality ColorQuality { get; }
        }
        
    }
}
