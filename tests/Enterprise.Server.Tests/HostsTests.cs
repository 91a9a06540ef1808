/*
 * Starts the backend, front-end and settings hosts as child dotnet processes from their build
 * outputs and checks their HTTP routes. Each host's port is read from its standard output. One
 * settings server is shared by the whole class through the SettingsServer fixture, and the hosts
 * point at it by URL and API key. Every other host is started per test and killed with its process
 * tree on Dispose. SendAsync and GetAsync add the bearer/platform or x-api-key headers.
 * SignInAsync issues a token in-process from the same JWT settings a backend receives on its
 * command line.
 */
using System.Diagnostics;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Enterprise.Server.Tests;

/// <summary>
/// The local settings server and the three small front ends, each started for real as the
/// desktop starts it (its own program, a loopback port chosen by the system and read from its
/// "Port:" line), and asked on its own routes.
/// </summary>
public class HostsTests : IClassFixture<HostsTests.SettingsServer>
{
    /// <summary>
    /// Given to the settings server as its only key (--ApiKeys:0:Key) and sent by clients as
    /// x-api-key; any other value gets 401.
    /// </summary>
    private const string ApiKey = "hosts-tests-key";
    /// <summary>
    /// One client for all tests; the 30 s timeout makes a hung host fail its request instead of
    /// blocking the run.
    /// </summary>
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(30) };
    /// <summary>
    /// The fixture's settings server, started once and shared by every test in the class.
    /// </summary>
    private readonly HostProcess settings;

    /// <summary>
    /// xUnit passes the same fixture instance to every test of the class.
    /// </summary>
    public HostsTests(SettingsServer fixture) => settings = fixture.Host;

    [Fact]
    public async Task SettingsServerRefusesAWrongApiKey()
    {
        // A wrong key is refused with 401 before the route runs.
        Assert.Equal(401, (int)(await GetAsync(settings.Url + "/api/Ping/Authorized", "wrong-key")).StatusCode);

        // The same route with the configured key answers "Pong".
        var accepted = await GetAsync(settings.Url + "/api/Ping/Authorized", ApiKey);
        Assert.Equal("Pong", await accepted.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ColorHubFrontendServesTheBackendUrlSettingAndFollowsItsChange()
    {
        // --automatic-port-selection makes the front end print a "Port:" line, which Start reads.
        using var frontend = HostProcess.Start("219_SelratiaColorHubFrontend", "Colibri.ColorHub.Frontend",
            "--automatic-port-selection", "--setting-service-url", settings.Url, "--SettingsServer_ApiKey", ApiKey);

        // The value the fixture seeded with --local:PosBackendUrl, read by the front end from the
        // settings server.
        Assert.Equal("http://127.0.0.1:1/pos", await Http.GetStringAsync(frontend.Url + "/BackendUrl"));

        // Written as the desktop writes; the hub tells the front end to drop its cached value.
        var put = new HttpRequestMessage(HttpMethod.Put, settings.Url + "/api/CustomSettings")
        {
            Content = new StringContent("{\"PlatformId\":\"local\",\"Identifier\":\"PosBackendUrl\",\"Value\":\"http://127.0.0.1:1/new\"}", Encoding.UTF8, "application/json")
        };
        // Without the key the settings server refuses the write.
        put.Headers.Add("x-api-key", ApiKey);
        (await Http.SendAsync(put)).EnsureSuccessStatusCode();

        // The change reaches the front end only after the hub notifies it, so the route is polled
        // for up to 10 s.
        var deadline = DateTime.UtcNow.AddSeconds(10);
        string value;
        // The loop ends on the new value or at the deadline; the last value read is asserted, so a
        // timeout shows the stale value.
        while ((value = await Http.GetStringAsync(frontend.Url + "/BackendUrl")) != "http://127.0.0.1:1/new" && DateTime.UtcNow < deadline)
            await Task.Delay(200);
        Assert.Equal("http://127.0.0.1:1/new", value);
    }

    [Fact]
    public async Task ProductionAssessmentFrontendReportsTheSettingsServerReachable()
    {
        // Port 0 lets the system choose; this host prints no "Port:" line, so Start takes the port
        // from ASP.NET Core's "Now listening on" log line.
        using var frontend = HostProcess.Start("178_SelratiaProduceProductionAssessm", "Colibri.Produce.ProductionAssessment.Frontend",
            "--urls", "http://127.0.0.1:0", "--SettingsServer_ApplicationUri", settings.Url, "--SettingsServer_ApiKey", ApiKey);

        var health = await Http.GetStringAsync(frontend.Url + "/health?metrics=SettingsServiceAvailable");

        // A plain substring check on the health JSON, so the property order must match exactly.
        Assert.Contains("\"metric\":\"SettingsServiceAvailable\",\"value\":true", health);
    }

    [Fact]
    public async Task BrandAndDesignFrontendAnswersPlatformMetricsOnlyWithAPlatform()
    {
        // This front end gets no API key, only the settings service URL.
        using var frontend = HostProcess.Start("075_SelratiaBrandAndDesignFrontend", "Colibri.BrandAndDesign.Frontend",
            "--automatic-port-selection", "--setting-service-url", settings.Url);

        // Two metrics asked for at once, separated by a semicolon.
        var health = await Http.GetStringAsync(frontend.Url + "/health?metrics=BdFrontendVersion;BdBackendAvailable");

        // The version metric is answered with metricStatus 1.
        Assert.Contains("\"metricStatus\":1,\"metric\":\"BdFrontendVersion\"", health);
        // The request names no platform, so the backend metric is answered with a null value and
        // this error text.
        Assert.Contains("\"metric\":\"BdBackendAvailable\",\"value\":null,\"error\":\"This metric requires a platform to be evaluated\"", health);
    }

    [Fact]
    public async Task EvaluationServerAnswersPingAndListsItsControllers()
    {
        // The front-end URL points at loopback port 1; it only has to be a valid URL here.
        using var api = HostProcess.Start("182_SelveraEvaluationAPI", "Selvera.Evaluation.API",
            "--urls", "http://127.0.0.1:0", "--SettingsServer_ApplicationUri", settings.Url, "--SettingsServer_ApiKey", ApiKey,
            "--EvaluationFrontendUrl", "http://127.0.0.1:1");

        Assert.Equal("Healthy", await Http.GetStringAsync(api.Url + "/ping"));
        // The swagger document must list the templates controller's route.
        Assert.Contains("/api/Templates", await Http.GetStringAsync(api.Url + "/swagger/v1/swagger.json"));
        // A monitoring probe without a metrics query, with and without a platform, is answered.
        Assert.Equal(200, (int)(await Http.GetAsync(api.Url + "/api/v1/health")).StatusCode);
        // The same health route with platform "local" in the path.
        Assert.Equal(200, (int)(await Http.GetAsync(api.Url + "/api/v1/health/local")).StatusCode);
    }

    [Fact]
    public async Task DorroroWebApiAnswersItsHelloRouteAndRefusesDataWithoutADatabase()
    {
        // Here the build folder and the assembly share one name.
        using var api = HostProcess.Start("238_SelratiaStartupDORROROWebApi", "238_SelratiaStartupDORROROWebApi",
            "--urls", "http://127.0.0.1:0");

        Assert.Contains("HelloWorld from EvmeriaControl!", await Http.GetStringAsync(api.Url + "/bobstcontrolhelloworld"));
        // Every other route logs the DORRORO user in first; with no database connection that fails: 503.
        var metaData = await Http.GetAsync(api.Url + "/api/EvmeriaControl/MetaData");
        // Without a database connection the login fails and the API answers 503, not 500.
        Assert.Equal(System.Net.HttpStatusCode.ServiceUnavailable, metaData.StatusCode);
    }

    [Fact]
    public void DorroroServiceContainerCreatesScopedServices()
    {
        // 059's container, as its worker builds it; the repositories ask it for scoped services.
        Selratia.Startup.DORRORO.WindowsService.SimpleInjectorContainerFactory.Create();
        // CreateScoped goes through the static DiContainer right after Create, so this depends on
        // Create having set that container up.
        Assert.NotEmpty(Selratia.Domain.DiContainer.CreateScoped<Selratia.Framework.Crypto.IPasswordEncryptor>().EncodePassword("secret"));
    }

    [Fact]
    public void PdfCreatorContainerKeepsTheScopeOfAScopedCreation()
    {
        // 129's container, as its Startup and Configure join it to ASP.NET Core. The scoped service
        // scope is what cross-wired scoped services (a database context) are taken from.
        var services = new ServiceCollection();
        // Controllers are registered so the service collection looks like the web host's before
        // the container is built.
        services.AddControllers();
        // The factory registers into the given service collection and returns a wrapper whose
        // Container is the SimpleInjector container.
        var container = Selratia.Startup.PdfCreator.SimpleInjectorContainerFactory.Create(services).Container;
        // Joins the built ASP.NET Core provider to the container, which the container needs before
        // it can resolve cross-wired framework services.
        SimpleInjector.SimpleInjectorServiceCollectionExtensions.UseSimpleInjector(services.BuildServiceProvider(), container);

        // The scope resolved through the container must carry its own service provider.
        var scope = Selratia.Domain.DiContainer.CreateScoped<IServiceScope>();
        Assert.NotNull(scope.ServiceProvider.GetService<IServiceScopeFactory>());
    }

    [Fact]
    public async Task BrandAndDesignBackendAnswersHealthAndRefusesABrandItStoredOnSqLite()
    {
        // As SubProcessRunner starts it, plus the connection strings that choose SQLite (DevEnvBindings)
        // and the signing key of platform "local".
        var data = Directory.CreateTempSubdirectory("bd-backend-").FullName;
        // Used twice: as command-line settings of the backend and as SignInAsync's configuration,
        // so the token is signed with the key the backend checks.
        var jwt = new Dictionary<string, string?>
        {
            ["Jwt:local:JwtKey:KeyId"] = "local",
            ["Jwt:local:JwtKey:KeyBase64"] = "a-test-signing-key-of-32-bytes!!",
            ["Jwt:local:JwtIssuer"] = "selratia",
            ["Jwt:local:JwtAudience"] = "selratia",
        };
        // The Brand & Design store is a SQLite file in a temporary folder; the other database
        // points at loopback port 1.
        var args = new List<string>
        {
            "--urls", "http://127.0.0.1:0", "--SettingsServer_ApplicationUri", settings.Url, "--SettingsServer_ApiKey", ApiKey,
            "--BrandAndDesignFrontendUrl", "http://127.0.0.1:1",
            "--ConnectionStrings:BrandAndDesignDatabase=Data Source=" + Path.Combine(data, "BrandAndDesign.db"),
            "--ConnectionStrings:SelratiaDatabase=Server=127.0.0.1,1;Database=Selratia",
        };
        // Each entry becomes one argument, e.g. KeyId gives "--Jwt:local:JwtKey:KeyId=local".
        args.AddRange(jwt.Select(setting => "--" + setting.Key + "=" + setting.Value));
        using var backend = HostProcess.Start("013_SelratiaBrandAndDesignBackend", "Colibri.BrandAndDesign.Backend", args.ToArray());

        var health = await Http.GetStringAsync(backend.Url + "/api/v1/health");
        // A health answer of true shows the backend started on SQLite.
        Assert.Contains("\"metric\":\"BdBackendAvailable\",\"value\":true", health);

        // A token for platform "local", matching the platform header SendAsync adds.
        var token = await SignInAsync(jwt, "local");
        // The same body is posted twice below; id, name and folder stay identical.
        var brand = "{\"id\":\"B-100\",\"name\":\"Summer\",\"description\":\"Summer range\",\"status\":\"Development\"," +
                    "\"folderOid\":\"6f1e0c5a-4d2b-4a61-9a55-0b1f3c2d4e5f\",\"propertyData\":{}}";

        // The brand is stored on SQLite; the answer then lists the brand's property types, which come
        // from the platform services backend (SQL Server), so only the store is looked at here.
        await SendAsync(HttpMethod.Post, backend.Url + "/api/v1/local/brand", token, brand);
        // The first answer is not checked; only the database file on disk is.
        Assert.True(File.Exists(Path.Combine(data, "BrandAndDesign.db")));

        // The same name in the same folder again: the unique index of the stored brand refuses it.
        var again = await SendAsync(HttpMethod.Post, backend.Url + "/api/v1/local/brand", token, brand);
        // Read before the status assert, so the body text is available for the check below.
        var againBody = await again.Content.ReadAsStringAsync();
        // The second insert breaks the unique index and is mapped to 409 Conflict.
        Assert.Equal(409, (int)again.StatusCode);
        // The error body names the duplicate.
        Assert.Contains("Duplicated", againBody);
    }

    [Fact]
    public async Task PlatformServicesAnswerTheirHealthRoute()
    {
        using var services = HostProcess.Start("166_SelratiaPlatformServicesStartup", "Colibri.PlatformServices.Startup",
            "--urls", "http://127.0.0.1:0", "--SettingsServer_ApplicationUri", settings.Url, "--SettingsServer_ApiKey", ApiKey);

        // The health body must carry the backend's assembly version metric.
        Assert.Contains("PlatformServiceBackendAssemblyVersion", await Http.GetStringAsync(services.Url + "/api/v1/health"));
    }

    [Fact]
    public async Task ColorHubServerAnswersItsHealthRouteAndReachesTheSettingsServer()
    {
        // As SubProcessRunner starts Colibri.Startup.ColorHub, on a port the system chooses.
        using var server = HostProcess.Start("165_SelratiaStartupColorHub", "Colibri.Startup.ColorHub",
            "--urls", "http://127.0.0.1:0", "--SettingsServer_ApplicationUri", settings.Url, "--SettingsServer_ApiKey", ApiKey,
            "--ColorHubFrontendUrl", "http://127.0.0.1:1");

        // This host answers health on /api/health, without the v1 segment.
        var health = await Http.GetStringAsync(server.Url + "/api/health");

        // Both metrics are true only when the settings server given above was reached.
        Assert.Contains("\"metric\":\"PosBackendAvailable\",\"value\":true", health);
        Assert.Contains("\"metric\":\"PosBackendPlatformSettingServiceAvailable\",\"value\":true", health);

        // Credentials are shared with the front end's origin only.
        Assert.Equal("http://127.0.0.1:1", await AllowedOriginAsync(server.Url + "/api/health", "http://127.0.0.1:1"));
        // Any other origin gets no Access-Control-Allow-Origin header, so the helper returns null.
        Assert.Null(await AllowedOriginAsync(server.Url + "/api/health", "http://127.0.0.1:2"));
    }

    /// <summary>
    /// Sends a GET with an Origin header and returns the allowed origin the server echoes back, or
    /// null.
    /// </summary>
    private static async Task<string?> AllowedOriginAsync(string url, string origin)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Add("Origin", origin);
        using var response = await Http.SendAsync(request);
        // Single throws if the header is repeated, so a single allowed origin is part of the
        // check.
        return response.Headers.TryGetValues("Access-Control-Allow-Origin", out var values) ? values.Single() : null;
    }

    [Fact]
    public async Task PdfCreatorTurnsAPostedDomIntoAPdfOfTheTemplatesPageSize()
    {
        // As PdfCreationRunner starts Colibri.Startup.PdfCreator: a shared secret, a loopback port.
        using var creator = HostProcess.Start("129_SelratiaStartupPdfCreator", "Colibri.Startup.PdfCreator",
            "--Secret=pdf-tests-secret", "--urls", "http://127.0.0.1:0");

        // The auth route takes the secret as a form field; a wrong one gets 401.
        var refused = await Http.PostAsync(creator.Url + "/api/auth", new FormUrlEncodedContent(new Dictionary<string, string> { ["secret"] = "wrong" }));
        Assert.Equal(401, (int)refused.StatusCode);
        var auth = await Http.PostAsync(creator.Url + "/api/auth", new FormUrlEncodedContent(new Dictionary<string, string> { ["secret"] = "pdf-tests-secret" }));
        // The token is the accessToken property of the JSON answer.
        var token = System.Text.Json.JsonDocument.Parse(await auth.Content.ReadAsStringAsync()).RootElement.GetProperty("accessToken").GetString()!;

        // Holds the deflated HTML that the model carries as Base64.
        var dom = new MemoryStream();
        // leaveOpen is true so the memory stream outlives the deflate stream. The block must end
        // before ToArray so the compressed data is flushed.
        using (var deflate = new System.IO.Compression.DeflateStream(dom, System.IO.Compression.CompressionMode.Compress, true))
            deflate.Write(Encoding.UTF8.GetBytes("<html><body><h1>Report</h1></body></html>"));
        // Template: page size A3 (PaSi 3), landscape (Or 1).
        var model = System.Text.Json.JsonSerializer.Serialize(new { compressedDom = Convert.ToBase64String(dom.ToArray()), colorQualityReportTemplateSerializedString = "{\"PaSi\":3,\"Or\":1}", delay = 0 });

        // A malformed bearer token is refused with 401.
        Assert.Equal(401, (int)(await SendAsync(HttpMethod.Post, creator.Url + "/api/pdfcreator/CreatePdfReportFromDom", "not-a-token", model)).StatusCode);
        var created = await SendAsync(HttpMethod.Post, creator.Url + "/api/pdfcreator/CreatePdfReportFromDom", token, model);
        // With the issued token the PDF is created.
        Assert.Equal(200, (int)created.StatusCode);

        // The answer body is the PDF as Base64; ASCII decoding lets its text markers be searched.
        var pdf = Encoding.ASCII.GetString(Convert.FromBase64String(await created.Content.ReadAsStringAsync()));
        // Every PDF file begins with "%PDF-".
        Assert.StartsWith("%PDF-", pdf);
        // A3 is 297 × 420 mm, i.e. 841.89 × 1190.55 points; in landscape the width is the longer
        // side, giving this MediaBox.
        Assert.Contains("/MediaBox [0 0 1190.55 841.89]", pdf);
    }

    /// <summary>A token of platform <paramref name="platform"/> signed with its key, as the auth server issues it.</summary>
    private static async Task<string> SignInAsync(Dictionary<string, string?> jwt, string platform)
    {
        // The same JWT entries the backend received, so both sides share issuer, audience and key
        // of platform "local".
        var configuration = new Microsoft.Extensions.Configuration.ConfigurationBuilder().AddInMemoryCollection(jwt).Build();
        // The auth registration below needs logging, configuration and a licence manager from the
        // collection.
        var services = new Microsoft.Extensions.DependencyInjection.ServiceCollection().AddLogging()
            .AddSingleton<Microsoft.Extensions.Configuration.IConfiguration>(configuration)
            .AddSingleton<Selratia.Licensing.Abstractions.ILicenseManager, Selratia.Licensing.Web.Services.LicenseManagerWeb>();
        Selratia.Auth.AspNetCore.Infrastructure.DependencyInjection.SelratiaAuthAspNetCoreExtensions.AddSelratiaAuthAspNetCore(services);
        using var provider = services.BuildServiceProvider();
        // The token factory is taken from a scope that is disposed with the provider when the
        // method returns.
        using var scope = provider.CreateScope();
        // A user with a name and the connect permission as role claim.
        var user = new System.Security.Claims.ClaimsPrincipal(new System.Security.Claims.ClaimsIdentity(new[]
        {
            new System.Security.Claims.Claim(System.Security.Claims.ClaimTypes.Name, "ann"),
            new System.Security.Claims.Claim(System.Security.Claims.ClaimTypes.Role, Selratia.Permissions.Permission.ConnectAllowed.Id),
        }));
        return await scope.ServiceProvider.GetRequiredService<Selratia.Auth.Abstractions.InternalApiV1.Interfaces.IJwtTokenFactory>()
            .CreateTokenAsync(user, platform, false);
    }

    /// <summary>
    /// The platform header is always "local" whatever the URL; a null json sends no body.
    /// </summary>
    private static Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, string token, string? json)
    {
        var request = new HttpRequestMessage(method, url);
        request.Headers.Add("Authorization", "Bearer " + token);
        request.Headers.Add("platform", "local");
        if (json is not null)
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
        return Http.SendAsync(request);
    }

    /// <summary>
    /// Only the x-api-key header is added; the settings server checks it.
    /// </summary>
    private static Task<HttpResponseMessage> GetAsync(string url, string apiKey)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Add("x-api-key", apiKey);
        return Http.SendAsync(request);
    }

    /// <summary>One local settings server for the class, holding PosBackendUrl of platform "local".</summary>
    public sealed class SettingsServer : IDisposable
    {
        /// <summary>
        /// Started when xUnit builds the fixture, before the first test, with one key and
        /// PosBackendUrl seeded for platform "local".
        /// </summary>
        public HostProcess Host { get; } = HostProcess.Start("251_SelratiaStartupSettingsServerLocal", "Colibri.Startup.SettingsServer.Local",
            "--automatic-port-selection", "--ApiKeys:0:Owner=local", "--ApiKeys:0:Key=" + ApiKey, "--local:PosBackendUrl=http://127.0.0.1:1/pos");

        /// <summary>
        /// Kills the server after the last test of the class.
        /// </summary>
        public void Dispose() => Host.Dispose();
    }

    /// <summary>A host's built program run with dotnet; stopped with its process tree.</summary>
    public sealed class HostProcess : IDisposable
    {
        private readonly Process process;

        public string Url { get; }

        private HostProcess(Process process, int port)
        {
            this.process = process;
            Url = "http://127.0.0.1:" + port;
        }

        /// <summary>
        /// Blocks until the host reports its port, exits, or 60 s pass.
        /// </summary>
        public static HostProcess Start(string part, string assemblyName, params string[] args)
        {
            // Built beside this test's output: <part>/bin/<configuration>/<tfm>/.
            var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // Five levels up from the test output, e.g. <tfm> → <configuration> → bin → test
            // project → tests → repository root.
            var root = output.Parent!.Parent!.Parent!.Parent!.Parent!.FullName;
            // The host's build output is expected under the same configuration and framework
            // folder names as this test's.
            var dll = Path.Combine(root, part, "bin", output.Parent.Name, output.Name, assemblyName + ".dll");

            // Both streams are redirected so the port can be read and the log shown on failure.
            // The working folder is the host's own output folder.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(dll)! };
            // ArgumentList passes each argument whole, so connection strings with spaces and
            // semicolons need no quoting.
            start.ArgumentList.Add(dll);
            foreach (var arg in args)
                start.ArgumentList.Add(arg);

            // Both output handlers write here from their own threads, hence the locks.
            var log = new StringBuilder();
            // RunContinuationsAsynchronously keeps continuations off the thread that reads the
            // host's output.
            var port = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
            var process = new Process { StartInfo = start, EnableRaisingEvents = true };
            // TrySetResult keeps the first port reported; later matching lines are ignored.
            process.OutputDataReceived += (_, e) =>
            {
                lock (log) log.AppendLine(e.Data);
                // "Port:51234" gives Substring(5) = "51234"; int.Parse also accepts a leading
                // space.
                if (e.Data?.StartsWith("Port:") == true)
                    port.TrySetResult(int.Parse(e.Data.Substring(5)));
                // A host that prints no "Port:" line: ASP.NET Core's own log of the bound address.
                else if (e.Data?.Contains("Now listening on: http://127.0.0.1:") == true)
                    port.TrySetResult(int.Parse(e.Data.Substring(e.Data.LastIndexOf(':') + 1)));
            };
            // Error output goes only to the log.
            process.ErrorDataReceived += (_, e) => { lock (log) log.AppendLine(e.Data); };
            // EnableRaisingEvents above makes Exited fire. An exit after the port was set is
            // ignored by TrySetException.
            process.Exited += (_, _) => port.TrySetException(new Exception(part + " exited:\n" + log));
            // Reading starts only after Start; BeginOutputReadLine needs a started process.
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // If the host exited, Wait throws an AggregateException carrying the log instead of
            // returning false.
            if (!port.Task.Wait(TimeSpan.FromSeconds(60)))
            {
                // The whole tree is killed so no orphaned host keeps a port.
                process.Kill(true);
                throw new TimeoutException(part + " printed no port:\n" + log);
            }
            return new HostProcess(process, port.Task.Result);
        }

        public void Dispose()
        {
            // Kills the host and any children, then waits up to 10 s for the exit before freeing
            // the handle.
            process.Kill(true);
            process.WaitForExit(10000);
            process.Dispose();
        }
    }

    /// <summary>
    /// Uses its own settings server so platform "listed" exists only in this test.
    /// </summary>
    [Fact]
    public async Task SettingsServerListsConfiguredSettingsBesideAnUpdatedOne()
    {
        // Platform "listed" holds Configured in configuration; after Updated is written, the list
        // of the platform holds both, as the single-setting lookup would.
        using var server = HostProcess.Start("251_SelratiaStartupSettingsServerLocal", "Colibri.Startup.SettingsServer.Local",
            "--automatic-port-selection", "--ApiKeys:0:Owner=local", "--ApiKeys:0:Key=" + ApiKey, "--listed:Configured=1");
        // Writes a second setting next to the one given on the command line.
        var put = new HttpRequestMessage(HttpMethod.Put, server.Url + "/api/CustomSettings")
        {
            Content = new StringContent("{\"PlatformId\":\"listed\",\"Identifier\":\"Updated\",\"Value\":\"2\"}", Encoding.UTF8, "application/json")
        };
        put.Headers.Add("x-api-key", ApiKey);
        (await Http.SendAsync(put)).EnsureSuccessStatusCode();

        // The list route takes the platform in its path.
        var list = await (await GetAsync(server.Url + "/api/CustomSettings/listed", ApiKey)).Content.ReadAsStringAsync();
        Assert.Contains("\"identifier\":\"Configured\"", list);
        // The list must hold both the setting from configuration and the written one.
        Assert.Contains("\"identifier\":\"Updated\"", list);
    }
}
