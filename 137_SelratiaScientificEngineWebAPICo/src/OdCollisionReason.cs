namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the reason for an optical-density collision.
/// </summary>
public enum OdCollisionReason
{
#pragma warning disable CS1591
    /// <summary>
    /// Members take implicit values 0 and 1, so reordering changes the numeric value.
    /// </summary>
    SameSubstrateInMultipleSlots,
    CoatedSubstratesInMultipleSlots
#pragma warning restore CS1591
}
