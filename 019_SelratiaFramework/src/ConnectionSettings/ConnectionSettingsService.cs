/*
 * Turns proxy settings into an IWebProxy, then either tests it by fetching a list of sites or
 * installs it as the process-wide default proxy. CreateWebProxy is the shared step: it picks the
 * proxy kind from ProxySettingsEnum and attaches either the given credentials or the system
 * credentials. CheckConnectionSettingsAsync reports failures only through the logger and returns
 * false rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Selratia.Framework.Abstractions.ConnectionSettings;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Selratia.Framework.ConnectionSettings;

public class ConnectionSettingsService : IConnectionSettingsService
{
    private ILogger<ConnectionSettingsService> logger;

    public ConnectionSettingsService(ILogger<ConnectionSettingsService> logger)
    {
        this.logger = logger;
    }

    public async Task<bool> CheckConnectionSettingsAsync(IConnectionSettings connectionSettings)
    {
        try
        {
            // CreateWebProxy runs inside the try, so an unsupported enum value or a null settings
            // object ends in the catch and returns false.
            var (status, errorMessages) = await CheckConnectionAsync(CreateWebProxy(connectionSettings));
            foreach (var errorMessage in errorMessages)
            {
                this.logger.LogError("{ErrorMessage}", errorMessage);
            }
            return status;
        }
        catch (Exception e)
        {
            // The logged object lists every setting except Password.
            this.logger.LogError(
                e,
                $"Proxy check failed with: {{SerializedObject}}]",
                JsonConvert.SerializeObject(new
                {
                    Proxy = connectionSettings?.Proxy,
                    Port = connectionSettings?.Port,
                    UserName = connectionSettings?.UserName,
                    UseSystemCredentials = connectionSettings?.UseSystemCredentials,
                    ProxySettingsEnum = connectionSettings?.ProxySettingsEnum
                }));
            return false;
        }
    }

    private static async Task<Tuple<bool, IReadOnlyCollection<string>>> CheckConnectionAsync(
        IWebProxy webProxy)
    {
        // more check: see: https://www.admin.ch/gov/de/start/rechtliches/links.html

        var testUrls = new List<string>(4)
        {
            "https://www.google.com/",
            "https://www.vendor.example/",
            "https://github.com/",
            "https://www.admin.ch/"
        };

        // The handler sends every request through the proxy under test, and disposing the client
        // also disposes the handler.
        using var handler = new HttpClientHandler
        {
            Proxy = webProxy
        };

        // using should be ok: Microsoft is currently on its way to fix the "bug" with sockets (closing after request instead of end of app):
        // https://github.com/dotnet/aspnetcore/issues/28385
        // https://github.com/dotnet/aspnetcore/commit/f048474a988504da9a6a64624dd6e063305b9f46
        using var client = new HttpClient(handler, disposeHandler: true);

        var errorMessages = new List<string>();
        foreach (var url in testUrls)
        {
            try
            {
                // The first URL that returns any HTTP response decides the result, so a 404 or 407
                // from it returns false without trying the other URLs.
                var response = await client.GetAsync(url);
                // A success carries no messages, so failures on earlier URLs are not logged.
                return new Tuple<bool, IReadOnlyCollection<string>>(response.IsSuccessStatusCode, Array.Empty<string>());
            }
            catch (HttpRequestException e)
            {
                // Only HttpRequestException moves on to the next URL; other exceptions, such as
                // the TaskCanceledException from a timeout, go up to the caller's catch.
                errorMessages.Add("HttpException occured in CheckConnectionSettings." +
                                      "; Message: " + e.Message);
            }
        }

        // Reached only when every URL threw, and it carries one message per URL.
        return new Tuple<bool, IReadOnlyCollection<string>>(false, errorMessages);
    }

    public void SetDefaultWebProxy(IConnectionSettings connectionSettings)
    {
        try
        {
            // Assigning WebRequest.DefaultWebProxy affects every later request in the process that
            // uses the default proxy.
            WebRequest.DefaultWebProxy = CreateWebProxy(connectionSettings);
        }
        catch (Exception e)
        {
            this.logger.LogError(e,
                "Problem in connection settings - could not set web proxy. Please check your proxy settings!");
            // The fallback is a proxy with no address, which sends requests directly, and it uses
            // the default credentials.
            WebRequest.DefaultWebProxy = new WebProxy
            {
                UseDefaultCredentials = true
            };
        }
    }

    private static IWebProxy CreateWebProxy(IConnectionSettings connectionSettings)
    {
        // NoProxy builds a WebProxy without an address. ManualProxy joins host and port, so Proxy
        // "p" with Port 8080 gives "p:8080".
        IWebProxy proxy = connectionSettings.ProxySettingsEnum switch
        {
            ProxySettingsEnum.NoProxy => new WebProxy(),
            ProxySettingsEnum.SystemProxy => WebRequest.GetSystemWebProxy(),
            ProxySettingsEnum.ManualProxy => new WebProxy(connectionSettings.Proxy + ":" + connectionSettings.Port),
            _ => throw new ArgumentOutOfRangeException(nameof(connectionSettings.ProxySettingsEnum),
                connectionSettings.ProxySettingsEnum,
                "connectionSettings.ProxySettingsEnum value not supported")
        };

        // Credentials are attached in every mode, including NoProxy.
        if (!connectionSettings.UseSystemCredentials)
        {
            proxy.Credentials =  new NetworkCredential(connectionSettings.UserName, connectionSettings.Password);
        }
        else
        {
            // use the system default credentials for the created proxy
            proxy.Credentials = CredentialCache.DefaultCredentials;
        }

        return proxy;
    }
}
