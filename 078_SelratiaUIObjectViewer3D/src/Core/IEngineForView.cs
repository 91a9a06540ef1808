/*
 * Read-only engine error state: a fatal object count and a fatal-error flag.
 */
namespace Selratia.UI.ObjectViewer3D.Core;
public interface IEngineForView
{
    int NumFatalObjects { get; }
    bool FatalError { get; }
}
