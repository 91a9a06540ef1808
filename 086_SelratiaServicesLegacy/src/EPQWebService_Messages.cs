// Message types of the EPQWebService_Multiplex SOAP client (EPQWebService_MultiplexSoapClient) that
// its generated files did not carry: the ibsinfo header, the T1/T2a/T2b/T2c request bodies and the
// T1/T2a/T2b replies with their message wrappers, with the members the client uses.
namespace Selratia.Services.Legacy
{
#pragma warning disable CS8981
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:schemas-iwaysoftware-com:iwse")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:schemas-iwaysoftware-com:iwse", IsNullable=false)]
    public partial class ibsinfo {
    }
#pragma warning restore CS8981

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2c")]
    public partial class EPQWebService_T2c {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T1")]
    public partial class EPQWebService_T1 {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T1:response")]
    public partial class EPQWebService_T1Response {
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EPQWebService_T1Request {

        /// <summary>
        /// Sent as a SOAP header, not in the body. Its namespace is the same as the XmlRoot
        /// namespace declared on ibsinfo, so the header element and its type name agree.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:schemas-iwaysoftware-com:iwse")]
        public ibsinfo ibsinfo;

        /// <summary>
        /// The contract has IsWrapped=false, so this member's element sits directly in the SOAP
        /// body with no operation wrapper around it. Order=0 puts it first, and as the only body
        /// member it is the whole body.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T1", Order=0)]
        public EPQWebService_T1 EPQWebService_T1;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EPQWebService_T1Response1 {

        /// <summary>
        /// The reply body is expected under the T1 namespace with the :response suffix. A reply
        /// element in the plain request namespace would not bind to this field. The reply contract
        /// has no header member, so an ibsinfo header on a reply is not mapped.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T1:response", Order=0)]
        public EPQWebService_T1Response EPQWebService_T1Response;
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2a")]
    public partial class EPQWebService_T2a {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2a:response")]
    public partial class EPQWebService_T2aResponse {
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EPQWebService_T2aRequest {

        /// <summary>
        /// This is the same ibsinfo header, in the same namespace, as on the T1 request.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:schemas-iwaysoftware-com:iwse")]
        public ibsinfo ibsinfo;

        /// <summary>
        /// Unwrapped like the T1 body, so the T2a element is the entire SOAP body.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2a", Order=0)]
        public EPQWebService_T2a EPQWebService_T2a;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EPQWebService_T2aResponse1 {

        /// <summary>
        /// The T2a reply is read from the T2a namespace with the :response suffix. As with T1, the
        /// reply contract carries no header.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2a:response", Order=0)]
        public EPQWebService_T2aResponse EPQWebService_T2aResponse;
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2b")]
    public partial class EPQWebService_T2b {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2b:response")]
    public partial class EPQWebService_T2bResponse {
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EPQWebService_T2bRequest {

        /// <summary>
        /// This is the same ibsinfo header as on the T1 and T2a requests.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:schemas-iwaysoftware-com:iwse")]
        public ibsinfo ibsinfo;

        /// <summary>
        /// Unwrapped, so the T2b element alone forms the SOAP body.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2b", Order=0)]
        public EPQWebService_T2b EPQWebService_T2b;
    }

    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class EPQWebService_T2bResponse1 {

        /// <summary>
        /// The T2b reply binds only from the T2b namespace with the :response suffix.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:iwaysoftware:ibse:jul2003:EPQWebService_T2b:response", Order=0)]
        public EPQWebService_T2bResponse EPQWebService_T2bResponse;
    }
}
