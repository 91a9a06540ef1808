/*
 * Calls the three service operations through their generated port clients, building a fresh client
 * for each request. Each method creates the client from the given binding and endpoint. It then
 * sets server certificate validation to chain trust and adds user name and password from the
 * configuration when it reports credentials as defined. Finally it sends the request synchronously
 * and returns the port's response as is. No method catches faults, so service and transport
 * exceptions reach the caller. The three methods differ only in the port client type and operation
 * they use.
 */
using System.ServiceModel;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using ExternalRecipe.Talmevia.Biz;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetOrder;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe;

namespace ExternalRecipe.Talmevia.Adapter.NewSimplified;

public class ProductiveWebserviceClient : IWebserviceClient
{
    public Y_PP_CL_GET_SEQUENCE_QTYResponse GetQuantity(BasicHttpBinding basicHttpBinding, EndpointAddress endpointAddress, ExternalRecipeTalmeviaConfiguration configuration, Y_PP_CL_GET_SEQUENCE_QTYRequest request)
    {
        // The client is a local created per call, so settings made below apply to this request
        // only.
        var client = new Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity.Y_PP_CL_GET_SEQUENCE_QTYPortTypeClient(basicHttpBinding, endpointAddress);

        // When ClientCredentials is null, the certificate and credential steps are skipped and the
        // request is still sent.
        if (client.ClientCredentials is not null)
        {
            // With ChainTrust, the server's certificate is accepted only if it builds a chain to a
            // trusted root authority.
            client.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new System.ServiceModel.Security.X509ServiceCertificateAuthentication
            {
                CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust
            };

            // When the configuration reports no credentials, the request goes out without user
            // name and password, and only certificate validation is set.
            if (configuration.AreCredentialsDefined)
            {
                // The decrypted password is read from the configuration on every call.
                client.ClientCredentials.UserName.UserName = configuration.RecipeWebServiceUsername;
                client.ClientCredentials.UserName.Password = configuration.RecipeWebServicePasswordDecrypted;
            }
        }

        // The call goes through the port type interface, with the response returned unchanged to
        // the caller.
        return ((Y_PP_CL_GET_SEQUENCE_QTYPortType)client).Y_PP_CL_GET_SEQUENCE_QTY(request);

    }

    public Y_PP_CL_GET_PRODORD_DATAResponse GetOrder(BasicHttpBinding basicHttpBinding, EndpointAddress endpointAddress, ExternalRecipeTalmeviaConfiguration configuration, Y_PP_CL_GET_PRODORD_DATARequest request)
    {
        var client = new Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetOrder.Y_PP_CL_GET_PRODORD_DATAPortTypeClient(basicHttpBinding, endpointAddress);

        if (client.ClientCredentials is not null)
        {
            client.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new System.ServiceModel.Security.X509ServiceCertificateAuthentication
            {
                CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust
            };

            if (configuration.AreCredentialsDefined)
            {
                client.ClientCredentials.UserName.UserName = configuration.RecipeWebServiceUsername;
                client.ClientCredentials.UserName.Password = configuration.RecipeWebServicePasswordDecrypted;
            }
        }

        // This operation is invoked directly on the client, not through the port type interface.
        return client.Y_PP_CL_GET_PRODORD_DATA(request);

    }

    public Y_PP_CL_CREATE_PRODSEQUENCEResponse ProduceRecipe(BasicHttpBinding basicHttpBinding, EndpointAddress endpointAddress, ExternalRecipeTalmeviaConfiguration configuration, Y_PP_CL_CREATE_PRODSEQUENCERequest request)
    {
        var client = new Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe.Y_PP_CL_CREATE_PRODSEQUENCEPortTypeClient(basicHttpBinding, endpointAddress);

        if (client.ClientCredentials is not null)
        {
            client.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new System.ServiceModel.Security.X509ServiceCertificateAuthentication
            {
                CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust
            };

            if (configuration.AreCredentialsDefined)
            {
                client.ClientCredentials.UserName.UserName = configuration.RecipeWebServiceUsername;
                client.ClientCredentials.UserName.Password = configuration.RecipeWebServicePasswordDecrypted;
            }
        }

        // As in GetQuantity, the operation is reached through the port type interface.
        return ((Y_PP_CL_CREATE_PRODSEQUENCEPortType)client).Y_PP_CL_CREATE_PRODSEQUENCE(request);

    }
}
