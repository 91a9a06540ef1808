namespace Selratia.Icc.Abstractions.Interfaces;

/// <summary>
/// A Little CMS colour transform; disposing it deletes the native transform.
/// </summary>
public interface ICmsHTransform : IDisposable
{
    nuint TransformHandle { get; }
}
