namespace Selratia.Icc.Abstractions.Interfaces;

/// <summary>
/// An open Little CMS profile; disposing it closes the native profile.
/// </summary>
public interface ICmsHProfile : IDisposable
{
    nuint ProfileHandle { get; }
}
