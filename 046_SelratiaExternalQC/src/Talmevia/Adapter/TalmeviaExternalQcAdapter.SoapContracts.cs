namespace Selratia.ExternalQC.Talmevia.Adapter
{
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.icd.eu/labsqws/")]
	public class WriteRequest : object, System.ComponentModel.INotifyPropertyChanged
	{
		private ConnectionType connectionField;

		private string sourceField;

		private string targetField;

		private string remarkField;

		private DataSetType[] labsqTableField;

		/// <remarks/>
		[XmlElement(Order=0)]
		public ConnectionType Connection
		{
			get { return connectionField; }
			set
			{
				connectionField = value;
				RaisePropertyChanged("Connection");
			}
		}

		/// <remarks/>
		[XmlElement(Order=1)]
		public string Source
		{
			get { return sourceField; }
			set
			{
				sourceField = value;
				RaisePropertyChanged("Source");
			}
		}

		/// <remarks/>
		[XmlElement(Order=2)]
		public string Target
		{
			get { return targetField; }
			set
			{
				targetField = value;
				RaisePropertyChanged("Target");
			}
		}

		/// <remarks/>
		[XmlElement(Order=3)]
		public string Remark
		{
			get { return remarkField; }
			set
			{
				remarkField = value;
				RaisePropertyChanged("Remark");
			}
		}

		/// <remarks/>
		[XmlArray(Order=4)]
		[XmlArrayItem("DataSet", typeof(DataSetType), IsNullable=false)]
		public DataSetType[] LabsqTable
		{
			get { return labsqTableField; }
			set
			{
				labsqTableField = value;
				RaisePropertyChanged("LabsqTable");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.icd.eu/labsqws/")]
	public class ConnectionType : object, System.ComponentModel.INotifyPropertyChanged
	{
		private string schemaField;

		private string accountField;

		private string passwordField;

		private string serviceField;

		/// <remarks/>
		[XmlElement(Order=0)]
		public string Schema
		{
			get { return schemaField; }
			set
			{
				schemaField = value;
				RaisePropertyChanged("Schema");
			}
		}

		/// <remarks/>
		[XmlElement(Order=1)]
		public string Account
		{
			get { return accountField; }
			set
			{
				accountField = value;
				RaisePropertyChanged("Account");
			}
		}

		/// <remarks/>
		[XmlElement(Order=2)]
		public string Password
		{
			get { return passwordField; }
			set
			{
				passwordField = value;
				RaisePropertyChanged("Password");
			}
		}

		/// <remarks/>
		[XmlElement(Order=3)]
		public string Service
		{
			get { return serviceField; }
			set
			{
				serviceField = value;
				RaisePropertyChanged("Service");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.icd.eu/labsqws/")]
	public class SendResultResponse : object, System.ComponentModel.INotifyPropertyChanged
	{
		private string acknowledgementField;

		private string[] messageField;

		/// <remarks/>
		[XmlElement(Order=0)]
		public string Acknowledgement
		{
			get { return acknowledgementField; }
			set
			{
				acknowledgementField = value;
				RaisePropertyChanged("Acknowledgement");
			}
		}

		/// <remarks/>
		[XmlElement("Message", Order=1)]
		public string[] Message
		{
			get { return messageField; }
			set
			{
				messageField = value;
				RaisePropertyChanged("Message");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
