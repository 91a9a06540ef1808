/*
 * Wraps the generated labsqsoapClient behind ILabsqSoapClient, setting up server certificate
 * checks once in the constructor and passing each call straight to the channel.
 */
using System.ServiceModel;

namespace Selratia.ExternalQC.Talmevia.Adapter
{
    public class LabsqSoapClient : ILabsqSoapClient
    {
        private readonly labsqsoapClient labsqsoapClient;

        public LabsqSoapClient(BasicHttpBinding binding, EndpointAddress endpointAdress)
        {
            labsqsoapClient = new labsqsoapClient(binding, endpointAdress);
            // With ChainTrust, WCF accepts the service's SSL certificate only if it chains up to a
            // trusted root authority.
            labsqsoapClient.ClientCredentials.ServiceCertificate.SslCertificateAuthentication =
                new System.ServiceModel.Security.X509ServiceCertificateAuthentication
                {
                    CertificateValidationMode =
                        System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust
                };
        }

        /// <summary>
        /// The response is returned as received; a communication failure surfaces as an exception
        /// from the channel call.
        /// </summary>
        public QueryWorklistResponse QueryWorklist(QueryWorklistRequest request, string orderKeyForMock)
        {
            var response = labsqsoapClient.queryWorklist(request);
            return response;
        }

        public SendResultResponse SendResult(SendResultRequest request)
        {
            var response = labsqsoapClient.sendResult(request);
            return response;
        }
    }
}
