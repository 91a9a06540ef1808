/*
 * Builds the SOAP-backed LabsqSoapClient from a binding and endpoint and hands it out only through
 * ILabsqSoapClient.
 */
using System.ServiceModel;

namespace Selratia.ExternalQC.Talmevia.Adapter
{
    public class LabsqSoapClientFactory
    {
        public static ILabsqSoapClient CreateClient(BasicHttpBinding binding, EndpointAddress endpointAdress)
        {
            return new LabsqSoapClient(binding, endpointAdress);
        }
    }
}
