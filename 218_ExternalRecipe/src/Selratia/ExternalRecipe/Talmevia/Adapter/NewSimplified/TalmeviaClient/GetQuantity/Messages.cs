// Message contracts and data types of the SAP RFC Y_PP_CL_GET_SEQUENCE_QTY service (svcutil style). The generated
// reference was not in the tree: the members are the ones the adapters read and write.
namespace Selratia.ExternalRecipe.Talmevia.Adapter.NewSimplified.TalmeviaClient.GetQuantity {
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class YPP_CL_LOG_DATA {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string LOG_DATE { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string LOG_TIME { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string USERNAME { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string VERSION { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string WORKSTATION { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class YPP_CL_GSQ_BOM_W_BATCH {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string MATERIAL_NR { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string BATCH_DESC { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public decimal QUANTITY { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string UNIT { get; set; }
    }

    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(WrapperName="Y_PP_CL_GET_SEQUENCE_QTY", WrapperNamespace="urn:sap-com:document:sap:rfc:functions", IsWrapped=true)]
    public class Y_PP_CL_GET_SEQUENCE_QTYRequest {
        /// <summary>
        /// I_LANGUAGE is the first child of the Y_PP_CL_GET_SEQUENCE_QTY wrapper. Order fixes each
        /// element's position in the message. Namespace="" with the unqualified form keeps the
        /// child elements out of the rfc:functions namespace, which only the wrapper carries.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string I_LANGUAGE;

        /// <summary>
        /// Every member of YPP_CL_LOG_DATA is a string, including LOG_DATE and LOG_TIME, so the
        /// caller chooses their text format. This class is separate from the like-named one in the
        /// ProduceRecipe namespace, so one instance cannot be put on both requests.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public YPP_CL_LOG_DATA I_LOG_DATA;

        /// <summary>
        /// The order number travels as text, so padding or leading zeros go out exactly as the
        /// caller sets them. A null value leaves the element out of the message.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string I_PROD_ORDER_NR;

        /// <summary>
        /// Sequence number, sent at position 3 after the order number. Like I_PROD_ORDER_NR,
        /// nothing in the contract forces it to be set.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string I_SEQUENCE_NR;
    }

    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(WrapperName="Y_PP_CL_GET_SEQUENCE_QTYResponse", WrapperNamespace="urn:sap-com:document:sap:rfc:functions", IsWrapped=true)]
    public class Y_PP_CL_GET_SEQUENCE_QTYResponse {
        /// <summary>
        /// Response children are read in Order sequence inside Y_PP_CL_GET_SEQUENCE_QTYResponse. If
        /// the reply lacks an element, its field stays null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string E_PROD_ORDER_NR;

        /// <summary>
        /// E_RESULT is the only structured value in the reply, and it sits between the two
        /// identifiers. Check it for null before use.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public YPP_CL_RESULT E_RESULT;

        /// <summary>
        /// The sequence number is returned as text after E_RESULT.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string E_SEQUENCE_NR;

        /// <summary>
        /// Rows arrive as one "item" child per YPP_CL_GSQ_BOM_W_BATCH. An absent T_BOM_W_BATCH
        /// element leaves the array null, while an element with no items gives an empty array, so
        /// readers must handle both. The row class has the same members as YPP_CL_CS_BOM_W_BATCH
        /// but is a different type, so reusing rows in a create request needs a member-by-member
        /// copy.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public YPP_CL_GSQ_BOM_W_BATCH[] T_BOM_W_BATCH;
    }
}
