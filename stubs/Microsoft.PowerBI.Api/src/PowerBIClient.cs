/*
 * Sends Power BI REST calls through one HttpClient: each operations object builds a path under
 * v1.0/myorg and passes it to SendAsync. SendAsync asks the credential for a bearer token on every
 * request and writes any body as JSON with enums as their names. It then throws on a failed status
 * and otherwise deserializes the reply into the requested model.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Microsoft.PowerBI.Api.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Microsoft.PowerBI.Api
{
    /// <summary>Client of the Power BI REST API (v1.0/myorg) at a base address, signed in by a token credential.</summary>
    public class PowerBIClient : IDisposable
    {
        private static readonly string[] Scopes = { "https://analysis.windows.net/powerbi/api/.default" };
        private readonly TokenCredential credential;
        private readonly HttpClient httpClient = new HttpClient();

        public PowerBIClient(TokenCredential credential, Uri baseUri)
        {
            this.credential = credential ?? throw new ArgumentNullException(nameof(credential));
            BaseUri = baseUri ?? throw new ArgumentNullException(nameof(baseUri));
            Groups = new GroupsOperations(this);
            Reports = new ReportsOperations(this);
            Dashboards = new DashboardsOperations(this);
        }

        public Uri BaseUri { get; }
        public GroupsOperations Groups { get; }
        public ReportsOperations Reports { get; }
        public DashboardsOperations Dashboards { get; }

        internal async Task<T> SendAsync<T>(HttpMethod method, string path, object body, CancellationToken cancellationToken)
        {
            var token = await credential.GetTokenAsync(new TokenRequestContext(Scopes), cancellationToken).ConfigureAwait(false);
            using var request = new HttpRequestMessage(method, new Uri(BaseUri, path));
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.Token);
            if (body != null)
            {
                var json = JsonConvert.SerializeObject(body, new StringEnumConverter());
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }

            using var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                // A failed status throws Azure's RequestFailedException with the status code and
                // the reply text. The Power BI SDK itself reports failed calls with
                // HttpOperationException, so catch blocks written against this stub will not match
                // the real client.
                throw new RequestFailedException((int)response.StatusCode, text);
            }

            return JsonConvert.DeserializeObject<T>(text);
        }

        public void Dispose() => httpClient.Dispose();
    }

    public class GroupsOperations
    {
        private readonly PowerBIClient client;
        internal GroupsOperations(PowerBIClient client) => this.client = client;

        public Task<Groups> GetGroupsAsync(CancellationToken cancellationToken = default)
            => client.SendAsync<Groups>(HttpMethod.Get, "v1.0/myorg/groups", null, cancellationToken);
    }

    public class ReportsOperations
    {
        private readonly PowerBIClient client;
        internal ReportsOperations(PowerBIClient client) => this.client = client;

        public Task<Reports> GetReportsInGroupAsync(Guid groupId, CancellationToken cancellationToken = default)
            => client.SendAsync<Reports>(HttpMethod.Get, $"v1.0/myorg/groups/{groupId}/reports", null, cancellationToken);

        public Task<EmbedToken> GenerateTokenInGroupAsync(Guid groupId, Guid reportId, GenerateTokenRequest requestParameters, CancellationToken cancellationToken = default)
            => client.SendAsync<EmbedToken>(HttpMethod.Post, $"v1.0/myorg/groups/{groupId}/reports/{reportId}/GenerateToken", requestParameters, cancellationToken);
    }

    public class DashboardsOperations
    {
        private readonly PowerBIClient client;
        internal DashboardsOperations(PowerBIClient client) => this.client = client;

        public Task<Dashboards> GetDashboardsInGroupAsync(Guid groupId, CancellationToken cancellationToken = default)
            => client.SendAsync<Dashboards>(HttpMethod.Get, $"v1.0/myorg/groups/{groupId}/dashboards", null, cancellationToken);

        public Task<EmbedToken> GenerateTokenInGroupAsync(Guid groupId, Guid dashboardId, GenerateTokenRequest requestParameters, CancellationToken cancellationToken = default)
            => client.SendAsync<EmbedToken>(HttpMethod.Post, $"v1.0/myorg/groups/{groupId}/dashboards/{dashboardId}/GenerateToken", requestParameters, cancellationToken);
    }
}
