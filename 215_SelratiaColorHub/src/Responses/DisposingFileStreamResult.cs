/*
 * Streams a file response from an IStreamableDisposible and disposes that object after the
 * response is written. The resource behind the stream is released only once the write is done.
 */
using System.Threading.Tasks;
using Selratia.ColorHub.Utils;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Responses;

public class DisposingFileStreamResult : FileStreamResult
{
    private readonly IStreamableDisposible streamableDisposible;

    public DisposingFileStreamResult(IStreamableDisposible streamableDisposible, string contentType)
        : base(streamableDisposible.Stream, contentType)
    {
        this.streamableDisposible = streamableDisposible;
    }

    public override void ExecuteResult(ActionContext context)
    {
        base.ExecuteResult(context);
        // Dispose runs only after the base write returns, so the stream is never closed in the
        // middle of a write.
        streamableDisposible.Dispose();
    }

    public override Task ExecuteResultAsync(ActionContext context)
    {
        // ContinueWith runs Dispose whatever the outcome of the write, and the returned task
        // finishes only after disposal.
        return base.ExecuteResultAsync(context)
            .ContinueWith(x => streamableDisposible.Dispose());
    }
}
