using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Selratia.ExternalRecipe.Talmevia.Adapter.BrinozoClient {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://colibri.ws.bean.brinozo.com/", ConfigurationName="Colibri.ExternalRecipe.Talmevia.Adapter.BrinozoClient.ColibriWService")]
    public interface ColibriWService {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecipeResponse")]
        RecipeResponse GetProductionBatchRecipe(Request Request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecipeResponse")]
        System.Threading.Tasks.Task<RecipeResponse> GetProductionBatchRecipeAsync(Request Request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecipeResponse")]
        RecipeResponse PutColibriCorrectionRecipe(Request Request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecipeResponse")]
        System.Threading.Tasks.Task<RecipeResponse> PutColibriCorrectionRecipeAsync(Request Request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecipeResponse")]
        RecipeResponse GetActualValueRecipeOfPartialBatch(Request Request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecipeResponse")]
        System.Threading.Tasks.Task<RecipeResponse> GetActualValueRecipeOfPartialBatchAsync(Request Request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecipeResponse")]
        RecipeResponse PutColibriRecipe(Request Request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RecipeResponse")]
        System.Threading.Tasks.Task<RecipeResponse> PutColibriRecipeAsync(Request Request);
    }
}
