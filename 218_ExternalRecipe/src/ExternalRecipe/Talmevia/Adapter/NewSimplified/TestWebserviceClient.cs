/*
 * Sends the same three operations through one SOAP client, whose request and response types live
 * in a different namespace from the port types named by the contract. Each method copies the
 * request into the client's type by serializing it to JSON with Newtonsoft and deserializing it
 * into the other type. It then calls the operation and copies the response back the same way.
 * Members are matched by JSON property name, so a field present in only one of the two types is
 * lost or left at its default, without an error. Unlike the productive client, no certificate
 * validation mode is set.
 */
using System.ServiceModel;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using ExternalRecipe.Talmevia.Biz;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetOrder;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe;
using Newtonsoft.Json;

namespace ExternalRecipe.Talmevia.Adapter.NewSimplified;

public class TestWebserviceClient : IWebserviceClient
{
    public Y_PP_CL_GET_SEQUENCE_QTYResponse GetQuantity(BasicHttpBinding basicHttpBinding, EndpointAddress endpointAddress, ExternalRecipeTalmeviaConfiguration configuration, Y_PP_CL_GET_SEQUENCE_QTYRequest request)
    {
        // A request member that the client type lacks is dropped here, and a client member with no
        // counterpart stays at its default.
        var newRequest = JsonConvert.DeserializeObject<Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.Client.Y_PP_CL_GET_SEQUENCE_QTYRequest>(JsonConvert.SerializeObject(request));
        var client = new Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.Client.SapServiceSoapClient(basicHttpBinding, endpointAddress);

        // Credentials are set only if the configuration defines them and ClientCredentials is not
        // null; otherwise the call carries no user name or password.
        if (configuration.AreCredentialsDefined && client.ClientCredentials is not null)
        {
            client.ClientCredentials.UserName.UserName = configuration.RecipeWebServiceUsername;
            client.ClientCredentials.UserName.Password = configuration.RecipeWebServicePasswordDecrypted;
        }

        // The response goes through the same JSON copy, so only members whose names match survive
        // into the port response type.
        return JsonConvert.DeserializeObject<Y_PP_CL_GET_SEQUENCE_QTYResponse>(JsonConvert.SerializeObject(client.Y_PP_CL_GET_SEQUENCE_QTY(newRequest)));

    }

    public Y_PP_CL_GET_PRODORD_DATAResponse GetOrder(BasicHttpBinding basicHttpBinding, EndpointAddress endpointAddress, ExternalRecipeTalmeviaConfiguration configuration, Y_PP_CL_GET_PRODORD_DATARequest request)
    {
        var newRequest = JsonConvert.DeserializeObject<Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.Client.Y_PP_CL_GET_PRODORD_DATARequest>(JsonConvert.SerializeObject(request));
        // Every method builds the same SapServiceSoapClient type from the given binding and
        // endpoint; only the request type and operation differ.
        var client = new Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.Client.SapServiceSoapClient(basicHttpBinding, endpointAddress);

        if (configuration.AreCredentialsDefined && client.ClientCredentials is not null)
        {
            client.ClientCredentials.UserName.UserName = configuration.RecipeWebServiceUsername;
            client.ClientCredentials.UserName.Password = configuration.RecipeWebServicePasswordDecrypted;
        }

        return JsonConvert.DeserializeObject<Y_PP_CL_GET_PRODORD_DATAResponse>(JsonConvert.SerializeObject(client.Y_PP_CL_GET_PRODORD_DATA(newRequest)));

    }

    public Y_PP_CL_CREATE_PRODSEQUENCEResponse ProduceRecipe(BasicHttpBinding basicHttpBinding, EndpointAddress endpointAddress, ExternalRecipeTalmeviaConfiguration configuration, Y_PP_CL_CREATE_PRODSEQUENCERequest request)
    {
        var newRequest = JsonConvert.DeserializeObject<Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.Client.Y_PP_CL_CREATE_PRODSEQUENCERequest>(JsonConvert.SerializeObject(request));
        var client = new Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.Client.SapServiceSoapClient(basicHttpBinding, endpointAddress);

        if (configuration.AreCredentialsDefined && client.ClientCredentials is not null)
        {
            client.ClientCredentials.UserName.UserName = configuration.RecipeWebServiceUsername;
            client.ClientCredentials.UserName.Password = configuration.RecipeWebServicePasswordDecrypted;
        }

        // A null response from the service serializes to JSON null and comes back as a null
        // response object.
        return JsonConvert.DeserializeObject<Y_PP_CL_CREATE_PRODSEQUENCEResponse>(JsonConvert.SerializeObject(client.Y_PP_CL_CREATE_PRODSEQUENCE(newRequest)));
    }
}
