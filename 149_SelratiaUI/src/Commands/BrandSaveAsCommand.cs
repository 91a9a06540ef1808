/*
 * Passes an existing brand's id, a new name and a target folder id to
 * IBrandAndDesignService.BrandSaveAsAsync. It returns the Id of the service's response, wrapped in
 * a successful CommandResult. The nested parameter class checks its input on construction, and the
 * nested result class carries the new id back to the caller.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class BrandSaveAsCommand : BaseCommandAsync<BrandSaveAsCommand.BrandSaveAsCommandParameters, BrandSaveAsCommand.BrandSaveAsCommandResult>
{
    private readonly IBrandAndDesignService brandAndDesignService;

    public BrandSaveAsCommand(IColibriLoggerSingleton logger,
                              IBrandAndDesignService brandAndDesignService,
                              IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.brandAndDesignService = brandAndDesignService;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.BrandAndDesignSaveAsCommand;

    protected override async Task<ICommandResult<BrandSaveAsCommandResult>> OnExecuteAsync(BrandSaveAsCommandParameters parameters,
                                                                                            CancellationToken cancellationToken)
    {
        var brandResponseDto = await brandAndDesignService.BrandSaveAsAsync(parameters.OriginalBrandOid, parameters.NewBrandName,
                                                                            parameters.NewFolderOid, cancellationToken)
                                                          .ConfigureAwait(false);
        // Guards the response before its Id is read below, so a null answer from the service never
        // becomes a success result.
        Check.NullCheck(brandResponseDto, nameof(brandResponseDto));

        // The success message is empty; the caller reads the outcome from the payload.
        return new CommandResult<BrandSaveAsCommandResult>(true, "", new BrandSaveAsCommandResult(brandResponseDto.Id));
    }

    public class BrandSaveAsCommandParameters
    {
        /// <summary>
        /// Only the name is null-checked. Either Guid may be Guid.Empty and is passed on unchanged.
        /// </summary>
        public BrandSaveAsCommandParameters(Guid originalBrandOid,
                                            string newBrandName,
                                            Guid newFolderOid)
        {
            Check.ArgumentNullCheck(newBrandName, nameof(newBrandName));

            OriginalBrandOid = originalBrandOid;
            NewBrandName = newBrandName;
            NewFolderOid = newFolderOid;
        }

        public Guid OriginalBrandOid { get; }
        public string NewBrandName { get; }
        public Guid NewFolderOid { get; }
    }

    public class BrandSaveAsCommandResult
    {
        public BrandSaveAsCommandResult(string newBrandId)
        {
            NewBrandId = newBrandId;
        }

        /// <summary>
        /// A string, not a Guid, because it copies the Id of the service response as is.
        /// </summary>
        public string NewBrandId { get; }
    }
}
