namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// One allowed life-cycle transition of a can, listed per status.
/// </summary>
public class LifeCycleTransitionDefinitionDto
{
}
