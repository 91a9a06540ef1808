// Data types of the brinoZo ColibriWService (RPC style, svcutil form). The generated reference was
// not in the tree: the members are the ones TalmeviaBrinozoAdapter reads and writes.
namespace Selratia.ExternalRecipe.Talmevia.Adapter.BrinozoClient {

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colibri.ws.bean.brinozo.com/")]
    public class Request {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public Connection Connection { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public Recipe Recipe { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colibri.ws.bean.brinozo.com/")]
    public class Connection {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string User { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string Password { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string UserConfigurationName { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colibri.ws.bean.brinozo.com/")]
    public class Recipe {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string ProdOrderNumber { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string BatchNumber { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string ShopFloorControlNumber { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public string MaterialNumber { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string MaterialDescription { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=5)]
        public int SequenceNr { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RecipeIngredient", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=6)]
        public RecipeIngredient[] RecipeIngredient { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colibri.ws.bean.brinozo.com/")]
    public class RecipeIngredient {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public string MaterialNumber { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string MaterialDescription { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public string BatchNumber { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=3)]
        public double Quantity { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=4)]
        public string Unit { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colibri.ws.bean.brinozo.com/")]
    public class RecipeResponse {
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public int ErrorValue { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public string ErrorMessage { get; set; }
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=2)]
        public Recipe Recipe { get; set; }
    }

    /// <remarks/>
    public class ColibriWServiceClient : System.ServiceModel.ClientBase<ColibriWService>, ColibriWService {

        /// <summary>
        /// Takes the binding and endpoint address as given and hands them straight to ClientBase,
        /// so no endpoint is read from application configuration; transport, security and timeouts
        /// all come from the binding the caller builds. Each instance owns one communication
        /// object, which the caller closes when done, or aborts after a failure.
        /// </summary>
        public ColibriWServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        /// <summary>
        /// Forwards the Request, which holds a Connection and a Recipe, to the channel unchanged
        /// and blocks until a RecipeResponse comes back. Nothing here checks ErrorValue or
        /// ErrorMessage, so the caller must inspect them. An error reported by the service in those
        /// fields does not raise an exception.
        /// </summary>
        public RecipeResponse GetProductionBatchRecipe(Request Request) {
            // Channel is created by ClientBase on its first use and reused by every later call on
            // this instance. Once that channel is faulted, later calls on the same client fail
            // too, so a new client has to be built.
            return base.Channel.GetProductionBatchRecipe(Request);
        }

        /// <summary>
        /// Task form of the same operation. The request is passed through as is, and the caller
        /// awaits the returned task to get the RecipeResponse or the communication error.
        /// </summary>
        public System.Threading.Tasks.Task<RecipeResponse> GetProductionBatchRecipeAsync(Request Request) {
            return base.Channel.GetProductionBatchRecipeAsync(Request);
        }

        /// <summary>
        /// Sends the caller's Request as it stands: no field is defaulted or checked here, so
        /// Connection and every Recipe value the operation needs must already be set. The returned
        /// RecipeResponse again carries errors in ErrorValue and ErrorMessage, which this method
        /// does not read.
        /// </summary>
        public RecipeResponse PutColibriCorrectionRecipe(Request Request) {
            return base.Channel.PutColibriCorrectionRecipe(Request);
        }

        /// <summary>
        /// Asynchronous counterpart of PutColibriCorrectionRecipe. The same Request rules apply,
        /// and the RecipeResponse or the communication error arrives only through the returned
        /// task.
        /// </summary>
        public System.Threading.Tasks.Task<RecipeResponse> PutColibriCorrectionRecipeAsync(Request Request) {
            return base.Channel.PutColibriCorrectionRecipeAsync(Request);
        }

        /// <summary>
        /// Synchronous call that blocks the calling thread for the whole round trip. The Request is
        /// forwarded unchanged, and the RecipeResponse, including any Recipe it carries, is
        /// returned to the caller without being looked at.
        /// </summary>
        public RecipeResponse GetActualValueRecipeOfPartialBatch(Request Request) {
            return base.Channel.GetActualValueRecipeOfPartialBatch(Request);
        }

        /// <summary>
        /// Task form of GetActualValueRecipeOfPartialBatch. Awaiting it yields the same
        /// RecipeResponse without holding a thread while the service answers.
        /// </summary>
        public System.Threading.Tasks.Task<RecipeResponse> GetActualValueRecipeOfPartialBatchAsync(Request Request) {
            return base.Channel.GetActualValueRecipeOfPartialBatchAsync(Request);
        }

        /// <summary>
        /// Sends a Request carrying a Recipe and its RecipeIngredient array to the service.
        /// RecipeIngredient.Quantity is a double here, so any decimal value the caller holds is
        /// converted before assignment, and the response is handed back unexamined.
        /// </summary>
        public RecipeResponse PutColibriRecipe(Request Request) {
            return base.Channel.PutColibriRecipe(Request);
        }

        /// <summary>
        /// Asynchronous form of PutColibriRecipe; it follows the same forwarding and error rules,
        /// with the outcome delivered through the task.
        /// </summary>
        public System.Threading.Tasks.Task<RecipeResponse> PutColibriRecipeAsync(Request Request) {
            return base.Channel.PutColibriRecipeAsync(Request);
        }
    }
}
