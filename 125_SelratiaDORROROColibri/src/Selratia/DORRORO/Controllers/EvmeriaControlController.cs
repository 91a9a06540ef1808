/*
 * Exposes three HTTP endpoints that each check the login state and then pass the work to their own
 * request handler. CorrectRecipe decodes a CxF3 XML body, hands it to the recipe-correction
 * handler as a stream and parses the handler's output stream back into a CxF object. MetaData
 * forwards straight to its handler. PutAniloxRoller deserializes an optional body and forwards it
 * together with the press id and print unit. A second small controller answers a fixed greeting
 * message and has no login check of its own.
 */
namespace Selratia.DORRORO.Controllers;

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using global::Selratia.DORRORO.Colibri.Domain.Interfaces;
using global::Selratia.DORRORO.Colibri.Domain.Objects;
using global::Selratia.Domain.Interfaces.Biz.AppState;
using global::Selratia.Domain.Interfaces.Services;
using global::Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using global::Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using global::Selratia.Domain.Abstractions.Interfaces;
using Constants = global::Selratia.Domain.Abstractions.Constants;
using Microsoft.AspNetCore.Mvc;

[Route("api/EvmeriaControl")]
public class EvmeriaControlController : ControllerBase, IEvmeriaControlController
{
    private readonly IEvmeriaControlPutAniloxRollerRequestHandler evmeriaControlPutAniloxRollerRequestHandler;
    private readonly IEvmeriaControlMetaDataRequestHandler evmeriaControlMetaDataRequestHandler;
    private readonly IEvmeriaControlCorrectRecipeRequestHandler evmeriaControlCorrectRecipeRequestHandler;
    private readonly IColibriLoggerSingleton logger;
    private readonly ILoginStateController loginStateController;
    private readonly ISerializationService serializationService;
    private readonly ICxF3StreamReader cxF3StreamReader;

    /// <summary>
    /// The controller itself only checks login, converts the request body and wraps each handler
    /// result in Ok; the injected handlers do the actual work.
    /// </summary>
    public EvmeriaControlController(
        IColibriLoggerSingleton logger,
        IEvmeriaControlCorrectRecipeRequestHandler evmeriaControlCorrectRecipeRequestHandler,
        IEvmeriaControlMetaDataRequestHandler evmeriaControlMetaDataRequestHandler,
        IEvmeriaControlPutAniloxRollerRequestHandler evmeriaControlPutAniloxRollerRequestHandler,
        ILoginStateController loginStateController,
        ISerializationService serializationService,
        ICxF3StreamReader cxF3StreamReader)
    {
        this.logger = logger;
        this.logger.Debug("EvmeriaControlController constructor");
        this.evmeriaControlCorrectRecipeRequestHandler = evmeriaControlCorrectRecipeRequestHandler;
        this.evmeriaControlMetaDataRequestHandler = evmeriaControlMetaDataRequestHandler;
        this.evmeriaControlPutAniloxRollerRequestHandler = evmeriaControlPutAniloxRollerRequestHandler;
        this.loginStateController = loginStateController;
        this.serializationService = serializationService;
        this.cxF3StreamReader = cxF3StreamReader;
    }

    [HttpPost("CorrectRecipe")]
    [Consumes("text/xml", "application/xml")]
    [Produces("text/xml")]
    public async Task<ActionResult<CxF>> CorrectRecipe(CancellationToken cancellationToken = default)
    {
        logger.Debug("CorrectRecipe");
        // CorrectRecipe answers 401 with a text body, while MetaData and PutAniloxRoller return a
        // bare Unauthorized result.
        if (loginStateController.IsLoggedOut())
        {
            logger.Debug("Not logged in. Stop.");
            return StatusCode(401, "Not logged in. Stop.");
        }

        MemoryStream reqStream = new MemoryStream();
        Request.Body.CopyTo(reqStream);

        // The second constructor argument makes GetString throw on invalid UTF-8 bytes instead of
        // substituting replacement characters; the first only affects preamble output and plays no
        // part in decoding.
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true, true);
        string reqXml = encoding.GetString(reqStream.ToArray());
        logger.DebugFormat("reqXml {0}", reqXml);
        // An empty or whitespace-only body stops here with 400, before the handler is called; the
        // whole body has already been written to the debug log above.
        if (String.IsNullOrWhiteSpace(reqXml))
        {
            logger.Warn("CorrectRecipe Cxf3 in request IsNullOrWhiteSpace -> HttpStatusCode.BadRequest (400)");
            return BadRequest("Cxf3 request IsNullOrWhiteSpace");
        }

        // The decoded text is written back into a new stream because the handler takes streams;
        // the capacity is only an initial size, and the stream grows when non-ASCII characters
        // need more bytes. StreamWriter's default encoding is UTF-8 without a byte order mark.
        using var requestStream = new MemoryStream(reqXml.Length);
        System.IO.StreamWriter sw = new StreamWriter(requestStream);
        sw.Write(reqXml);
        sw.Flush();
        // Rewinding is required, otherwise the handler would start reading at the end of the
        // written text and see no data.
        requestStream.Position = 0;

        var responseStream = new MemoryStream();
        logger.Debug("CorrectRecipe -> CorrectRecipeAsync");
        // The third argument is passed as null, and the handler writes its CxF3 output into
        // responseStream.
        await evmeriaControlCorrectRecipeRequestHandler.CorrectRecipeAsync(
                requestStream,
                responseStream,
                null,
                cancellationToken)
            .ConfigureAwait(false);
        logger.Debug("CorrectRecipe -> Created");

        // The reader parses what the handler left in responseStream into the CxF object that is
        // returned as XML.
        var result = cxF3StreamReader.ReadFromStream(responseStream);
        return Ok(result);
    }

    [HttpGet("MetaData")]
    [Produces("text/json")]
    public async Task<ActionResult<MetaData>> MetaData(CancellationToken cancellationToken = default)
    {
        logger.Debug("MetaData");

        if (loginStateController.IsLoggedOut())
        {
            logger.Debug("Not logged in. Stop.");
            return Unauthorized();
        }

        // MetaData reads no request body; the handler's result is serialized as JSON.
        var result = await evmeriaControlMetaDataRequestHandler.MetaDataAsync(cancellationToken)
            .ConfigureAwait(false);
        return Ok(result);
    }

    /// <summary>
    /// printingPressId and printUnit are not part of the route template, so they are bound from
    /// request values such as the query string, while the roller itself comes from the body.
    /// </summary>
    [HttpPut("PutAniloxRoller")]
    [Consumes("text/json", "application/json")]
    [Produces("text/json")]
    public async Task<ActionResult<EvmeriaControlAniloxRoller>> PutAniloxRoller(
        string printingPressId,
        int printUnit,
        CancellationToken cancellationToken = default)
    {
        logger.DebugFormat("PutAniloxRoller: {0}, {1}", printingPressId, printUnit);

        if (loginStateController.IsLoggedOut())
        {
            logger.Debug("Not logged in. Stop.");
            return Unauthorized();
        }

        MemoryStream reqStream = new MemoryStream();
        Request.Body.CopyTo(reqStream);

        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(true, true);
        string reqXml = encoding.GetString(reqStream.ToArray());
        // An empty body yields null rather than an error, so the handler receives null and decides
        // what a missing roller means.
        EvmeriaControlAniloxRoller? aniloxRoller = String.IsNullOrWhiteSpace(reqXml)
            ? null
            : serializationService.Deserialize<EvmeriaControlAniloxRoller>(reqXml, Constants.SerializationContext.WebApi);

        var result = await evmeriaControlPutAniloxRollerRequestHandler.PutAniloxRollerAsync(
                aniloxRoller,
                printingPressId,
                printUnit,
                cancellationToken)
            .ConfigureAwait(false);
        return Ok(result);
    }
}

/// <summary>
/// This route path is the one that TryLoginAsync in RequireB01UserLoggedInHandler lets through
/// without startup or login.
/// </summary>
[Route("bobstcontrolhelloworld")]
public class EvmeriaControlHelloWorldController : ControllerBase
{
    public class EvmeriaControlHelloWorld
    {
        public string Message { get; set; } = default!;
    }

    [HttpGet]
    public EvmeriaControlHelloWorld GetHelloWorld(CancellationToken cancellationToken)
    {
        // Always returns the same message, serialized by the framework.
        return new EvmeriaControlHelloWorld { Message = "HelloWorld from EvmeriaControl!" };
    }
}
