/*
 * Runs a clipboard-based login, returning a nullable flag and a string.
 */
namespace Selratia.Emeas.Ui.Forms.Interfaces;

public interface IEmeasLoginHandler
{
        Task<Tuple<bool?, string>> DoClipboardLoginAsync(CancellationToken cancellationToken);
}
