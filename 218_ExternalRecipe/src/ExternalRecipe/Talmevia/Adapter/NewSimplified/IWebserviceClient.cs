/*
 * Wraps the three service operations for sequence quantity, production order data and recipe
 * production behind one contract, which both the productive and the test client implement.
 */
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetOrder;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity;
using ExternalRecipe.Talmevia.Biz;
using Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.ProduceRecipe;
using System.ServiceModel;

namespace ExternalRecipe.Talmevia.Adapter.NewSimplified;

public interface IWebserviceClient
{
    /// <summary>
    /// Binding, endpoint and configuration arrive with each call, so an implementation keeps no
    /// connection state and builds its client anew every time.
    /// </summary>
    Y_PP_CL_GET_SEQUENCE_QTYResponse GetQuantity(BasicHttpBinding basicHttpBinding, EndpointAddress endpointAddress, ExternalRecipeTalmeviaConfiguration configuration, Y_PP_CL_GET_SEQUENCE_QTYRequest request);
    Y_PP_CL_GET_PRODORD_DATAResponse GetOrder(BasicHttpBinding basicHttpBinding, EndpointAddress endpointAddress, ExternalRecipeTalmeviaConfiguration configuration, Y_PP_CL_GET_PRODORD_DATARequest request);
    Y_PP_CL_CREATE_PRODSEQUENCEResponse ProduceRecipe(BasicHttpBinding basicHttpBinding, EndpointAddress endpointAddress, ExternalRecipeTalmeviaConfiguration configuration, Y_PP_CL_CREATE_PRODSEQUENCERequest request);
}
