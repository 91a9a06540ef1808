using System;
using System.ServiceModel;
using ExternalRecipe.Talmevia.Adapter;
using ExternalRecipe.Talmevia.Adapter.NewSimplified;
using ExternalRecipe.Talmevia.Biz;
using Selratia.ExternalRecipe.Talmevia.Adapter.BrinozoClient;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.ExternalRecipe.Talmevia.Adapter
{
    /// <summary>
    /// Picks the Talmevia adapter and web service clients from the stored configuration: a brinoZo
    /// URL selects the brinoZo adapter, otherwise an SAP "FA anlegen" URL selects the SAP adapter,
    /// and with neither the default adapter does no remote exchange.
    /// </summary>
    public static class TalmeviaFactory
    {
        private const string _HTTPS_LOWERCASE = "https";
        private const string _ASMX_LOWERCASE = ".asmx";

        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(TalmeviaFactory));

        /// <summary>
        /// With useWebservice false the default adapter is returned whatever is configured.
        /// </summary>
        public static ITalmeviaPhysicalSolidRcpAdapter CreateAdapter(ExternalRecipeTalmeviaConfiguration configuration, bool useWebservice)
        {
            ITalmeviaPhysicalSolidRcpAdapter adapter;
            if (useWebservice && !string.IsNullOrWhiteSpace(configuration.BrinozoUrl))
            {
                adapter = new TalmeviaBrinozoAdapter(configuration);
            }
            else if (useWebservice && !string.IsNullOrWhiteSpace(configuration.RecipeWebServiceUrlAnlegen))
            {
                adapter = new TalmeviaSchaanRcpAdapter(configuration);
            }
            else
            {
                adapter = new TalmeviaDefaultAdapter();
            }

            Log?.Info($"TalmeviaFactory.CreateAdapter: {adapter.GetType().Name}");
            return adapter;
        }

        /// <summary>
        /// The test service is an ASP.NET web service (.asmx, SapServiceSoap) that takes all three
        /// operations; any other URL is the productive SAP RFC ports.
        /// </summary>
        public static IWebserviceClient CreateWebserviceClient(ExternalRecipeTalmeviaConfiguration configuration)
        {
            var url = configuration.RecipeWebServiceUrlAnlegen ?? "";
            if (url.Trim().ToLowerInvariant().EndsWith(_ASMX_LOWERCASE, StringComparison.Ordinal))
            {
                return new TestWebserviceClient();
            }

            return new ProductiveWebserviceClient();
        }

        /// <summary>
        /// The brinoZo credentials travel in each request's Connection, so the binding carries none;
        /// an https URL switches it to transport security.
        /// </summary>
        public static ColibriWServiceClient CreateBrinozoWebserviceClient(ExternalRecipeTalmeviaConfiguration configuration)
        {
            var url = configuration.BrinozoUrl;
            var binding = new BasicHttpBinding { Name = "TalmeviaBrinozoWebService" };
            binding.Security.Mode = url.ToLowerInvariant().StartsWith(_HTTPS_LOWERCASE, StringComparison.Ordinal)
                ? BasicHttpSecurityMode.Transport
                : BasicHttpSecurityMode.None;

            return new ColibriWServiceClient(binding, new EndpointAddress(url));
        }
    }
}
