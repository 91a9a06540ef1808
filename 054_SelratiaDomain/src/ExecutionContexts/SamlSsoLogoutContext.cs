/*
 * Labeled execution context whose static IsSamlSsoLogout reports, through the base class, whether
 * this label is currently set.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class SamlSsoLogoutContext : LabeledExecutionContext
{
    private const string SamlSsoLogoutLabel = "SamlSsoLogoutLabel";
    protected override string Label => SamlSsoLogoutLabel;

    public static bool IsSamlSsoLogout => IsExecutionContextLabeled(SamlSsoLogoutLabel);
}
