/*
 * Sends HTTP requests through a factory-made client and turns failed responses into typed
 * exceptions. Callers pass a delegate that builds the request instead of a ready message, because
 * an unauthorized answer triggers one token refresh and a resend with a freshly built message.
 * Each request gets the product user-agent headers and a URI check before it is sent. With
 * checkStatusCode false the response comes back as-is after logging; otherwise failures are
 * classified by body text first and status code second.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using log4net;

namespace Selratia.Services.Http;

public class HttpClientService : IHttpClientService
{
  private readonly ILog logger;
  private readonly IHttpClientFactory httpClientFactory;
  private readonly IProductInfoHelper productInfoHelper;

  public HttpClientService(IProductInfoHelper productInfoHelper, IHttpClientFactory httpClientFactory)
  {
    logger = LogManager.GetLogger(GetType());
    this.productInfoHelper = productInfoHelper;
    this.httpClientFactory = httpClientFactory;
  }

  public Task<HttpResponseMessage> SendWithUtf8JsonHttpContentAsync(Func<HttpRequestMessage> requestMessageCreator, string content, bool checkStatusCode, Func<CancellationToken, Task> tryRefreshTokenAsync, CancellationToken ct)
  {
    // The content is created inside the builder, so the resend after a 401 gets a new
    // StringContent from the same string instead of reusing content already sent.
    return SendAsync(() =>
    {
      HttpRequestMessage requestMessage = requestMessageCreator();
      requestMessage.Content = new StringContent(content, Encoding.UTF8, "application/json");

      return requestMessage;
    }, checkStatusCode, tryRefreshTokenAsync, ct);
  }

  public Task<HttpResponseMessage> SendWithHttpContentAsync(Func<HttpRequestMessage> requestMessageCreator, Func<HttpContent> httpContentCreator, bool checkStatusCode, Func<CancellationToken, Task> tryRefreshTokenAsync, CancellationToken ct)
  {
    // httpContentCreator is called once per built request, including the resend after a 401, so it
    // should hand out fresh content on each call.
    return SendAsync(() =>
    {
      HttpRequestMessage requestMessage = requestMessageCreator();
      requestMessage.Content = httpContentCreator();

      return requestMessage;
    }, checkStatusCode, tryRefreshTokenAsync, ct);
  }

  public async Task<HttpResponseMessage> SendAsync(Func<HttpRequestMessage> requestMessageCreator, bool checkStatusCode, Func<CancellationToken, Task> tryRefreshTokenAsync, CancellationToken ct)
  {
    HttpRequestMessage requestMessage = requestMessageCreator();
    requestMessage.AddUserAgentHeaders(productInfoHelper);

    // A missing RequestUri makes the null-conditional yield null, which ?? turns into true, so a
    // request without a URI is rejected like one containing the checked literal, before anything
    // is sent.
    if(requestMessage.RequestUri?.AbsoluteUri.Contains("http://example.com") ?? true)
    {
      logger.ErrorFormat("Request URI was '{0}'.", requestMessage.RequestUri);
      throw new Exception("Invalid request URI");
    }
    
    HttpResponseMessage response = await httpClientFactory.CreateClient().SendAsync(requestMessage, ct)
      .ConfigureAwait(false);

    logger.DebugFormat("Response from uri '{0}' was '{1}'", requestMessage.RequestUri, response.StatusCode);

    if(!response.IsSuccessStatusCode)
    {
      logger.WarnFormat("Request to URI '{0}' failed with status '{1}'.", requestMessage.RequestUri, response.StatusCode);
    }

    // Non-success responses were already logged as warnings above; with checking off, the caller
    // inspects the status itself.
    if(!checkStatusCode)
    {
      return response;
    }

    if(response.IsSuccessStatusCode)
    {
      return response;
    }

    string reasonText;

    if(response.StatusCode == HttpStatusCode.Unauthorized)
    {
      string reason = await response.Content.ReadAsStringAsync(ct);
      logger.DebugFormat("Request to '{0}' was unauthorized because of '{1}'.", requestMessage.RequestUri, reason);
 
      // If the refresh delegate throws, that exception propagates unchanged and no resend happens.
      await tryRefreshTokenAsync(ct).ConfigureAwait(false); // let it run through to get a proper error if refresh is fine

      logger.Debug("Try again after token refresh because it was unauthorized before.");
      // There is only one retry: a second 401 throws SessionInvalidException, and any other
      // failure falls through to the classification below using the second response.
      HttpRequestMessage requestMessage2 = requestMessageCreator();
      requestMessage2.AddUserAgentHeaders(productInfoHelper);
      response = await httpClientFactory.CreateClient().SendAsync(requestMessage2, ct).ConfigureAwait(false);

      if(response.IsSuccessStatusCode)
      {
        return response;
      }

      if(response.StatusCode == HttpStatusCode.Unauthorized)
      {
        string reason2 = await response.Content.ReadAsStringAsync(ct);
        logger.ErrorFormat("The session is invalid and renewal as not possible - a re-login is required. Reason: '{0}'. Request: '{1}'", reason2, response.RequestMessage?.RequestUri?.AbsoluteUri ?? "?");
        throw new SessionInvalidException();
      }
    }

    reasonText = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
    logger.ErrorFormat("Request to '{0}' with response '{1}' failed with error '{2}' and return code '{3}'.", requestMessage.RequestUri, response, reasonText, response.StatusCode);

    // Body checks run before status checks, so their order decides the exception: a 400 whose body
    // contains "login failed" becomes WrongUsernameOrPasswordException, not BadRequestException.
    if(reasonText.Contains("ColibriDbUpdateConcurrency"))
    {
      throw new ColibriDbUpdateConcurrencyException(reasonText);
    }
    if(reasonText.Contains("NotSupportedException"))
    {
      throw new NotSupportedException();
    }
    if(response.StatusCode == HttpStatusCode.Unauthorized)
    {
      throw new UnauthorizedException();
    }
    if(reasonText.Contains("login failed") || reasonText.Contains("No Permission") || reasonText.Contains("WrongUsernameOrPasswordException"))
    {
      throw new WrongUsernameOrPasswordException();
    }
    if(response.StatusCode == HttpStatusCode.BadRequest)
    {
      throw new BadRequestException(reasonText);
    }

    // Anything unmatched, such as a 500 with an unrecognized body, ends in a plain Exception
    // carrying the URI, status and body.
    throw new Exception($"Request to '{requestMessage.RequestUri}' failed with status code '{response.StatusCode}'. Problem: '{reasonText}'");
  }
}
