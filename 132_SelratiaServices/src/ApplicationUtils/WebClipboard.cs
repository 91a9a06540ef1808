/*
 * Keeps the clipboard as a string in user state instead of the system clipboard. Write, read and
 * clear each resolve that state through the object factory at the moment of the call.
 */
using System.Threading;

using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.ApplicationUtils
{
    /// <summary>
    /// used by service layer for webapi building of element reference strings
    /// </summary>
    public class WebClipboard : IColibriClipboardService
    {
        private readonly IObjectFactory objectFactory;

        public WebClipboard(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public void WriteToClipboard(string clipboardEntry)
        {
            this.objectFactory.Create<IUserState>().SetClipboard(clipboardEntry);
        }

        public string GetTextFromClipboard(CancellationToken cancellationToken = new CancellationToken())
        {
            return this.objectFactory.Create<IUserState>().GetClipboard();
        }

        public void ClearClipboard()
        {
            // Clearing writes an empty string through the same setter that WriteToClipboard uses.
            this.objectFactory.Create<IUserState>().SetClipboard(string.Empty);
        }
    }
}
