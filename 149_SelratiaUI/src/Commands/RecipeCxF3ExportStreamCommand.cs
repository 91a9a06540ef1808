/*
 * Writes a list of results into a caller-supplied stream as a CxF3 recipe document. Each result is
 * wrapped in an ExportRecipe, the exporter builds the document using the CxF3 export settings held
 * by the status object, and the stream writer serializes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.ImportExport.Dispensing;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.DependencyInjection;
using Selratia.ImportExportTools.Abstractions;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;

namespace Selratia.Ui.Commands;

public class RecipeCxF3ExportStreamCommand : BaseCommandSyncWithBaseResult<RecipeCxF3ExportStreamCommand.RecipeCxf3ExportParameters>
{
    private readonly ICxF3StreamWriter cxF3StreamWriter;
    private readonly ICxF3Exporter cxF3Exporter;
    private readonly IColibriStatusPoco colibriStatusPoco;

    public RecipeCxF3ExportStreamCommand(IColibriLoggerSingleton logger,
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

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.RecipeCxF3ExportStreamColibriCommand;

    protected override ICommandResultBase OnExecute(RecipeCxf3ExportParameters parameters)
    {
        // Writing starts at the beginning of the stream, whatever position earlier reads or writes
        // left it at.
        parameters.Stream.Position = 0;

        var cxf = cxF3Exporter.Recipes(colibriStatusPoco.CxF3ExportSettings,
            parameters.Results.Select(i => new ExportRecipe ( i)).ToArray(), null);

        cxF3StreamWriter.WriteToStream(parameters.Stream, cxf);
        // Rewinding after the write lets the caller read the document from its start without
        // seeking.
        parameters.Stream.Position = 0;

        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Carries the results and the target stream; the constructor throws ArgumentNullException if
    /// either is null, and both properties are internal to this assembly.
    /// </summary>
    public class RecipeCxf3ExportParameters
    {
        public RecipeCxf3ExportParameters(IList<Result> results, Stream stream)
        {
            Results = results ?? throw new ArgumentNullException(nameof(results));
            Stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        internal Stream Stream { get; }

        internal IList<Result> Results { get; }
    }
}
