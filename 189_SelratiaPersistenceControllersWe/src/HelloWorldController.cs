/*
 * Provides anonymous diagnostic endpoints that check whether the service answers, how a server
 * error reaches the caller, and whether request cancellation reaches the server. The plain GET and
 * the id-based GET return a fixed HelloWorld payload. The question endpoint does one of three
 * things: runs a long cancellable delay, reports a previously recorded cancellation, or returns a
 * fixed string. Cancellation outcomes are stored per id in a static ConcurrentDictionary shared by
 * all requests, so a later call with the same id can read what an earlier call recorded.
 */
using System.Collections.Concurrent;
using System.Runtime.Serialization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

/// <summary>
/// Handles hello world test requests
/// </summary>
[Route("api/HelloWorld")]
[AllowAnonymous]
public class HelloWorldController : ControllerBase
{
    /// <summary> Private const for the world string</summary> 
    private const string WorldString = "Colibri";

    /// <summary>
    /// Handles web requests for hello world tests, principally if WebApi service works as expected
    /// </summary>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns> <see cref="HelloWorld">awaited hellow world message</see></returns>
    [HttpGet]
    public HelloWorld GetHelloWorld(CancellationToken cancellationToken)
        => new() { Id = 0, Hello = "Hello World from the Colibri WebApi DataAccess Service", World = WorldString };

    /// <summary>
    /// Handles web requests for single hellow world message
    /// </summary>
    /// <param name="id">the id for tracking 2 request to see if asynchronous answer causes wrong result by added context id 
    /// suffix to world message. This is for testing of asnyc task manager.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns> <see cref="HelloWorld">awaited hellow world message</see></returns>
    [HttpGet("{id}")]
    public HelloWorld Get(string id, CancellationToken cancellationToken)
    {
        // The exact id "exception" makes the action throw a plain Exception, giving clients a
        // predictable way to trigger a server error.
        if (id == "exception")
        {
            throw new Exception("test");
        }

        // Any other id must parse as an int. A non-numeric id makes int.Parse throw
        // FormatException, while an id of "7" comes back as Id 7.
        return new HelloWorld { Id = int.Parse(id), Hello = "Hello World from the Colibri WebApi DataAccess Service", World = WorldString };
    }

    /// <summary> Private readonly member - caches the id and the canceled state to test cancellation</summary> 
    private static readonly ConcurrentDictionary<string, bool> IdsCallCancelled = new ConcurrentDictionary<string, bool>();

    /// <summary>
    /// Handles web requests
    /// supports = 'question' and 'answer'.
    /// </summary>
    /// <param name="id">the request id</param>
    /// <param name="question">the game of live universe and everything question</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/></param>
    /// <returns> <see cref="HelloWorld">awaited hellow world message</see></returns>
    [HttpGet("question")]
    public async Task<HelloWorld> GetAsync([FromQuery] string id, [FromQuery] string question, CancellationToken cancellationToken)
    {
        // This stays false unless the delay loop below is interrupted by cancellation.
        var callCancelled = false;
        // If the long question is cancelled, the response carries this empty answer.
        var answer = "";
        const string questionAnswer = "the answer to life, the universe and everything";
        const string questionWasCancelled = "got session cancelled?";
        if (question == questionAnswer)
        {
            try
            {
                // The loop runs 210 delays of 42 ms each, 8820 ms or about 8.8 seconds in total,
                // which leaves a client time to cancel. Each delay observes the token, so
                // cancellation ends the loop at the next wait instead of after the full run.
                for (int i = 0; i < 210; i++)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(42), cancellationToken);
                }

                // This is reached only when all 210 delays complete without cancellation.
                answer = "00110100 00110010";
            }
            catch (OperationCanceledException)
            {
                // there is no other way to determine session was cancelled as we
                // need to delay 42 milliseconds at server and cancellation exception
                // is thrown because of async task manager
                callCancelled = true;
            }
        }
        else if (question == questionWasCancelled)
        {
            // An id that was never recorded leaves cancelled false, so the reply says the session
            // executed till the end.
            IdsCallCancelled.TryGetValue(id, out bool cancelled);
            answer = "session got " + (cancelled ? "cancelled" : "executed till the end");
        }
        else
        {
            answer = "01001111 01110011 01101011 01100001 01110010 00100000 01101100 01101001 01101011 01100101 01110011 00100000 01101111 01110110 01100101 01110010 01100011 01101100 01101111 01100011 " +
                     "01101011 01101001 01101110 01100111";
        }

        // A caught exception counts as a cancellation only when the request token itself reports
        // cancellation. An OperationCanceledException raised any other way is not recorded.
        callCancelled = callCancelled && cancellationToken.IsCancellationRequested;

        // Every call overwrites the entry for its id, including the status query itself. For
        // example, a cancelled long call stores true; the first status query reads true and then
        // stores false, so a second status query reports executed till the end.
        IdsCallCancelled.AddOrUpdate(id, _ => callCancelled, (_, _) => callCancelled);

        // Id is always 0 on this endpoint, and World echoes the question text back to the caller.
        return new HelloWorld { Id = 0, Hello = answer, World = question };
    }
}

/// <summary>
/// Data contract for hello world
/// </summary>
[DataContract]
public class HelloWorld
{
    /// <summary>
    /// Gets or sets the <see cref="Id"/>
    /// </summary>
    [DataMember]
    public int Id { get; set; }
    /// <summary>
    /// Gets or sets the <see cref="Hello"/>
    /// </summary>
    [DataMember]
    public string Hello { get; set; }
    /// <summary>
    /// Gets or sets the <see cref="World"/>
    /// </summary>
    [DataMember]
    public string World { get; set; }
}
