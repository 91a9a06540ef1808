/*
 * Holds two shared constants: a fixed GUID identifier and a marker string delimited by pipe
 * characters.
 */
using System;

namespace Selratia.DORRORO.Colibri.Domain.Constants;

public static class EvmeriaControlConstants
{
    public static readonly Guid RecipeDeletionLastTimeTriggeredOid = new Guid("53AD7B5E-FFD7-4347-859F-D0D3067DFF21");
    public const string RecipeDeletionMemoMarker = "|AutoCreatedTempRecipeWithRestrictedLifeTime|";
}
