/*
 * Fetches health statuses from a set of URLs concurrently and turns each response or failure into
 * MonitoringStatus entries; it also compares the first two dot-separated parts of version strings.
 * PerformHealthStateRequestsAsync starts one PerformHealthCheckAsync per URL on the shared static
 * HttpClient and flattens the results. Each check reads the body through GetStatesFromResponse,
 * which expects a JSON array of statuses. Exceptions inside a check are caught and turned by
 * GetExceptionMonitoringStatus into an Error status carrying the exception message, so a failed
 * URL shows up as data instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Text;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.HealthCheck;

public static class HealthCheckVersionComparer
{
    /// <summary>
    /// Returns true when both strings have equal major and minor parts, and anything after the
    /// second dot is ignored, so "1.2.3" and "1.2.9" match. A part that is missing or not an
    /// integer becomes null, and two nulls compare equal in C#, so "1" matches "1.x" while "1.2"
    /// and "1" do not.
    /// </summary>
    public static bool AreMajorAndMinorCompatible(string version1, string version2)
    {
        Split(version1, out int? major1, out int? minor1);
        Split(version2, out int? major2, out int? minor2);

        return major1 == major2 && minor1 == minor2;
    }

    private static void Split(string version, out int? major, out int? minor)
    {
        // The version must not be null, because Split is called on it directly.
        var split = version.Split('.');
        var majorString = split.ElementAtOrDefault(0) ?? "";
        var minorString = split.ElementAtOrDefault(1) ?? "";

        // A missing or non-numeric part yields null rather than 0, so it cannot match a real 0 in
        // the other version.
        major = int.TryParse(majorString, out var m) ? m : (int?)null;
        minor = int.TryParse(minorString, out var n) ? n : (int?)null;
    }
}

public class HealthCheckService : IHealthCheckService
{
    //Lets create a httpclient for the lifetime of the application instead of in each request
    private static readonly HttpClient httpClient = new();
    private readonly IProductInfoHelper productInfoHelper;

    public HealthCheckService(IProductInfoHelper productInfoHelper)
    {
        this.productInfoHelper = productInfoHelper;
    }

    public async Task<List<MonitoringStatus>> PerformHealthStateRequestsAsync(string application, IEnumerable<string> urls, int timeoutSeconds)
    {
        // Every check is started before any is awaited, so they run concurrently and the total
        // time is about that of the slowest URL.
        List<Task<List<MonitoringStatus>>> tasks = [];

        foreach (var url in urls)
        {
            tasks.Add(PerformHealthCheckAsync(application, url, timeoutSeconds));
        }

        // Task.WhenAll keeps the input order, so statuses come out grouped per URL in the order of
        // urls, and an empty URL list gives an empty result.
        var states = await Task.WhenAll(tasks).ConfigureAwait(false);
        return states.SelectMany(i => i).ToList();
    }

    /// <summary>
    /// Performs a healthcheck request
    /// </summary>
    /// <param name="application">Which application to perform the health check</param>
    /// <param name="requestUrl">The url of the request</param>
    /// <param name="timeoutSeconds">How long the request should wait before timing out and aborting</param>
    /// <returns>A list of <see cref="MonitoringStatus" /> if the request was successful. Otherwise a list holding the failure status</returns>
    public async Task<List<MonitoringStatus>> PerformHealthCheckAsync(string application, string requestUrl, int timeoutSeconds)
    {
        var result = new List<MonitoringStatus>();

        try
        {
            // The token cancels after timeoutSeconds, and the cancellation exception reaches the
            // outer catch as a single Error status with an empty Value. A negative number of
            // seconds makes this constructor throw, which ends the same way.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds));
            var request = new HttpRequestMessage(HttpMethod.Get, requestUrl);

            request.AddUserAgentHeaders(productInfoHelper);

            // The status code is not checked, so a failing service that still returns a JSON
            // status array is reported with its own statuses. With the default completion option
            // the body is buffered inside SendAsync, so the timeout also covers the download.
            using var response = await httpClient.SendAsync(request, cts.Token).ConfigureAwait(false);
            try
            {
                using var responseStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                result.AddRange(GetStatesFromResponse(responseStream, application, requestUrl));
            }
            catch (WebException webException)
            {
                TryGetContentFromWebException(webException, result, application, requestUrl);
            }
        }
        catch (Exception e)
        {
            return
            [
                GetExceptionMonitoringStatus(e, application, requestUrl, "")
            ];
        }

        return result;
    }

    /// <summary>
    /// As most .NET Core services wont be returning their monitoring statuses as the body on a failure
    /// We try to read the stream from the WebException first
    /// </summary>
    private static void TryGetContentFromWebException(WebException e, ICollection<MonitoringStatus> result, string application, string requestUrl)
    {
        try
        {
            // A missing response stream throws on purpose so that the catch below records the
            // failure. The recorded message comes from the original WebException, not from this
            // one.
            var webResponseStream = e.Response?.GetResponseStream();
            if (webResponseStream == null)
            {
                throw new InvalidOperationException();
            }

            using var reader = new StreamReader(webResponseStream);
            var data = reader.ReadToEnd();

            // Unlike GetStatesFromResponse, a body that deserializes to null adds nothing here.
            var statuses = JsonConvert.DeserializeObject<IList<MonitoringStatus>>(data);
            if (statuses is not null)
            {
                foreach (var monitoringState in statuses)
                {
                    result.Add(monitoringState);
                }
            }
        }
        catch (Exception)
        {
            result.Add(GetExceptionMonitoringStatus(e, application, requestUrl, "Failed to recover from WebException"));
        }
    }

    public List<MonitoringStatus> GetStatesFromResponse(Stream responseStream, string application, string requestUrl)
    {
        var result = new List<MonitoringStatus>();

        try
        {
            // Reads the whole stream as UTF-8. Disposing the reader also disposes the stream that
            // was passed in.
            using var responseReader = new StreamReader(responseStream, Encoding.UTF8);
            var responsebody = responseReader.ReadToEnd();
            var value = JsonConvert.DeserializeObject<IList<MonitoringStatus>>(responsebody);
            // An empty body or the literal null deserializes to null and is reported as an Error
            // whose Value holds the raw body for inspection. An empty array adds no statuses at
            // all, and a JSON object or malformed text throws and is caught below.
            if (value != null)
            {
                foreach (var monitoringState in value)
                {
                    result.Add(monitoringState);
                }
            }
            else
            {
                var exceptionMessage = new StringBuilder();

                exceptionMessage.AppendLine("Response could not be parsed. Either the response body was null/empty, the body was in an incorrect format or a different exception was thrown.")
                    .AppendLine("Check the value to see what the response was.");

                result.Add(GetExceptionMonitoringStatus(new Exception(exceptionMessage.ToString()), application, requestUrl, responsebody));
            }
        }
        catch (Exception e)
        {
            result.Add(GetExceptionMonitoringStatus(e, application, requestUrl, "Exception during de-serialization"));
        }

        return result;
    }

    /// <summary>
    /// Builds the status used on every failure path: the exception message goes to Error, and the
    /// caller's note or the raw body goes to Value.
    /// </summary>
    private static MonitoringStatus GetExceptionMonitoringStatus(Exception e, string application, string requestUrl, string customMessage)
    {
        return new MonitoringStatus
        {
            Application = application,
            MetricStatus = MetricStatus.Error,
            Error = e.Message,
            Value = customMessage,
            RequestUrl = requestUrl
        };
    }

}
