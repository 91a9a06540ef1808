/*
 * Sends an ink correction request to the scientific engine backend and returns its recipe
 * correction answer. Correct builds the endpoint address from the user's settings and serializes
 * the request with the shared static options. It posts the request through the concern HTTP client
 * and reads the body with the response interpreter. It then deserializes the body with the same
 * options, so the request and the response follow one naming and enum convention.
 */
using System.Text.Json;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Extensions;
using Selratia.ScientificEngine.WebAPI.Contracts;
using System.Text.Json.Serialization;

namespace Selratia.Services.Concerns.ComputeCpp;

public class ComputeCppService : IComputeCppService
{
    private readonly IConcernHttpClient concernHttpClient;
    private readonly IUserState userState;
    private readonly IHttpResponseMessageInterpreter httpResponseMessageInterpreter;

    public ComputeCppService(
        IConcernHttpClient concernHttpClient,
        IHttpResponseMessageInterpreter httpResponseMessageInterpreter,
        IUserState userState)
    {
        this.concernHttpClient = concernHttpClient;
        this.httpResponseMessageInterpreter = httpResponseMessageInterpreter;
        this.userState = userState;
    }

    /// <summary>
    /// Falls back to an empty string when the settings object or its backend URL is null, which
    /// leaves only the "/api/..." path as the address.
    /// </summary>
    private string GetScientificEngineEndpointUrl()
    {
        return
            userState
            .GetSettingsDto()
            ?.ExternalUrlScientificEngineBackend
            ??
            "";
    }

    public async Task<RecipeCorrectionResponseDto> Correct(InkCorrectionRequestDto dto, CancellationToken ct)
    {
        string endpointPath = "Correction/CorrectRecipe";
        // This is plain string concatenation, so a base URL that ends in a slash produces a double
        // slash before "api". A base of "X" becomes "X/api/Correction/CorrectRecipe".
        Uri uri = new Uri(GetScientificEngineEndpointUrl() + "/api/" + endpointPath);

        // The shared options write null properties as explicit JSON nulls, because
        // DefaultIgnoreCondition is Never, and they write enums as camelCase strings.
        string json = JsonSerializer.Serialize(dto, JsonSerializerOptions);

        var response = await concernHttpClient
            .PostAsync(uri, json, ct);

        string responseString = await httpResponseMessageInterpreter
            .ReadAsStringAsync(response, ct);

        RecipeCorrectionResponseDto? result = JsonSerializer.Deserialize<RecipeCorrectionResponseDto>(responseString, JsonSerializerOptions);

        return result!;
    }


    /// <summary>
    /// JSON serializer options for the scientific engine.
    /// Uses CamelCase naming to match backend expectations (e.g., productName, measuredStandard).
    /// </summary>
    private static readonly JsonSerializerOptions JsonSerializerOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.Never,
        Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase) }
    };
}
