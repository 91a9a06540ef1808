/*
 * Default group references stored as a JSON blob, each a nullable Guid that stays null when its
 * key is absent.
 */
using System;
using System.Text.Json.Serialization;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.Blobs;

public class GroupSettings
{
    /// <summary>
    /// The short JSON keys are the stored form; changing one stops existing blobs from filling that
    /// property.
    /// </summary>
    [JsonPropertyName("fag")]
    public Guid? FolderAccessGroupOid { get; set; }

    [JsonPropertyName("cg")]
    public Guid? CostGroupOid { get; set; }

    [JsonPropertyName("tcg")]
    public Guid? TintingCostGroupOid { get; set; }

    [JsonPropertyName("tsg")]
    public Guid? TintStrengthGroupOid { get; set; }

    [JsonPropertyName("ivg")]
    public Guid? IngredientVisibilityGroupOid { get; set; }

    [JsonPropertyName("img")]
    public Guid? InkMatchDefaultGroup { get; set; }

    [JsonPropertyName("edg")]
    public Guid? EvaluationDefaultGroup { get; set; }
}
