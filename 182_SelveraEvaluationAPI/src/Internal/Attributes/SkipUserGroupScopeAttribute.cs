/*
 * Empty marker attribute for classes and methods; it carries no data.
 */
namespace Selvera.Evaluation.API.Internal.Attributes;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
internal sealed class SkipUserGroupScopeAttribute : Attribute
{
}
