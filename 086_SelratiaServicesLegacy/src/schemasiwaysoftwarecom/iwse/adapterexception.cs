using System.Runtime.Serialization;

namespace schemasiwaysoftwarecom.iwse
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.Serialization.DataContractAttribute(Namespace="urn:schemas-iwaysoftware-com:iwse", Name="adapterexception")]
	public class adapterexception : object, System.Runtime.Serialization.IExtensibleDataObject
	{
		
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		
		private string errorField;
		
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData
		{
			get
			{
				return this.extensionDataField;
			}
			set
			{
				this.extensionDataField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, EmitDefaultValue=false)]
		public string error
		{
			get
			{
				return this.errorField;
			}
			set
			{
				this.errorField = value;
			}
		}
	}
}
