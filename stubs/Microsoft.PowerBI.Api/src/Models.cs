/*
 * Data shapes for the Power BI REST calls made by PowerBIClient: lists arrive wrapped in a "value"
 * array, and a token request leaves a null dataset id or identity list out of its JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Microsoft.PowerBI.Api.Models
{
    public enum TokenAccessLevel
    {
        View,
        Edit,
        Create
    }

    public class Group
    {
        [JsonProperty("id")] public Guid Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }

    public class Groups
    {
        [JsonProperty("value")] public IReadOnlyList<Group> Value { get; set; } = new List<Group>();
    }

    public class Report
    {
        [JsonProperty("id")] public Guid Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("datasetId")] public string DatasetId { get; set; }
        [JsonProperty("embedUrl")] public string EmbedUrl { get; set; }
    }

    public class Reports
    {
        [JsonProperty("value")] public IReadOnlyList<Report> Value { get; set; } = new List<Report>();
    }

    public class Dashboard
    {
        [JsonProperty("id")] public Guid Id { get; set; }
        [JsonProperty("displayName")] public string DisplayName { get; set; }
        [JsonProperty("embedUrl")] public string EmbedUrl { get; set; }
    }

    public class Dashboards
    {
        [JsonProperty("value")] public IReadOnlyList<Dashboard> Value { get; set; } = new List<Dashboard>();
    }

    public class EffectiveIdentity
    {
        [JsonProperty("username")] public string Username { get; set; }
        [JsonProperty("roles")] public IList<string> Roles { get; set; } = new List<string>();
        [JsonProperty("datasets")] public IList<string> Datasets { get; set; } = new List<string>();
    }

    public class GenerateTokenRequest
    {
        public GenerateTokenRequest()
        {
        }

        public GenerateTokenRequest(TokenAccessLevel accessLevel, string datasetId = null, EffectiveIdentity identity = null)
        {
            AccessLevel = accessLevel;
            DatasetId = datasetId;
            if (identity != null)
            {
                Identities = new List<EffectiveIdentity> { identity };
            }
        }

        [JsonProperty("accessLevel")] public TokenAccessLevel? AccessLevel { get; set; }
        [JsonProperty("datasetId", NullValueHandling = NullValueHandling.Ignore)] public string DatasetId { get; set; }
        [JsonProperty("identities", NullValueHandling = NullValueHandling.Ignore)] public IList<EffectiveIdentity> Identities { get; set; }
    }

    public class EmbedToken
    {
        [JsonProperty("token")] public string Token { get; set; }
        [JsonProperty("tokenId")] public Guid TokenId { get; set; }
        [JsonProperty("expiration")] public DateTimeOffset Expiration { get; set; }
    }
}
