/*
 * Implements the clipboard service contract with members that each throw NotImplementedException,
 * so any read, write, clear or number parsing through this class ends in that exception at
 * runtime.
 */
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Legacy.ApplicationUtils;

class DummyWindowsFormsClipboard : IColibriClipboardService
{
    public void WriteToClipboard(string clipboardEntry)
    {
        throw new NotImplementedException();
    }

    public string GetTextFromClipboard(CancellationToken cancellationToken = default)
    {
        throw new NotImplementedException();
    }

    public void ClearClipboard()
    {
        throw new NotImplementedException();
    }

    public double[] GetDoublesFromClipboard()
    {
        throw new NotImplementedException();
    }

    public double[] GetDoublesFromString(string data)
    {
        throw new NotImplementedException();
    }
}
