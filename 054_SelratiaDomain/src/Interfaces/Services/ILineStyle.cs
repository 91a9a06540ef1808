/*
 * Describes a line style by its string Id, display name and integer code.
 */
using System.Diagnostics;

namespace Selratia.Domain.Interfaces.Services;

public interface ILineStyle
{
    string Id { get; }

    string DisplayName { [DebuggerStepThrough] get; }

    int Code { get; }

    new string ToString();
}
