/*
 * Marks a type that exposes a read-only CoatingTypeEnum value.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Services;

public interface IHasCoatingTypeEnum
{
    CoatingTypeEnum CoatingTypeEnum { get; }
}
