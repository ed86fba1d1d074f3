using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Zenvedex.ReleaseManager.Client.ReleaseService
{
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.Serialization.DataContractAttribute(Name="ToReleaseResult", Namespace="http://schemas.datacontract.org/2004/07/Zenvedex.ReleaseManager.Service")]
	public partial class ToReleaseResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
		
		[System.NonSerializedAttribute()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private int ApplicableToReleaseField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private int ClientToReleaseField;
		
		[global::System.ComponentModel.BrowsableAttribute(false)]
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
			get {
				return this.extensionDataField;
			}
			set {
				this.extensionDataField = value;
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ApplicableToRelease {
			get {
				return this.ApplicableToReleaseField;
			}
			set {
				if ((this.ApplicableToReleaseField.Equals(value) != true)) {
					this.ApplicableToReleaseField = value;
					this.RaisePropertyChanged("ApplicableToRelease");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int ClientToRelease {
			get {
				return this.ClientToReleaseField;
			}
			set {
				if ((this.ClientToReleaseField.Equals(value) != true)) {
					this.ClientToReleaseField = value;
					this.RaisePropertyChanged("ClientToRelease");
				}
			}
		}
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null)) {
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.Serialization.DataContractAttribute(Name="PackageValidationResult", Namespace="http://schemas.datacontract.org/2004/07/Zenvedex.ReleaseManager.Service")]
	public partial class PackageValidationResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
		
		[System.NonSerializedAttribute()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private string AlertMessageField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private System.Guid PackageIDField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private int StatusField;
		
		[global::System.ComponentModel.BrowsableAttribute(false)]
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
			get {
				return this.extensionDataField;
			}
			set {
				this.extensionDataField = value;
			}
		}

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string AlertMessage {
			get {
				return this.AlertMessageField;
			}
			set {
				if ((object.ReferenceEquals(this.AlertMessageField, value) != true)) {
					this.AlertMessageField = value;
					this.RaisePropertyChanged("AlertMessage");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Guid PackageID {
			get {
				return this.PackageIDField;
			}
			set {
				if ((this.PackageIDField.Equals(value) != true)) {
					this.PackageIDField = value;
					this.RaisePropertyChanged("PackageID");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Status {
			get {
				return this.StatusField;
			}
			set {
				if ((this.StatusField.Equals(value) != true)) {
					this.StatusField = value;
					this.RaisePropertyChanged("Status");
				}
			}
		}
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null)) {
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.Serialization.DataContractAttribute(Name="ConfigSetting", Namespace="http://schemas.datacontract.org/2004/07/Zenvedex.ReleaseManager.Service")]
	public partial class ConfigSetting : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
		
		[System.NonSerializedAttribute()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private string FTPCredentialsField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private string PackageKeyField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private int RetryDurationField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private string SplitPatternField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private string SupportEmailField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private string UpgradeDurationField;
		
		[global::System.ComponentModel.BrowsableAttribute(false)]
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
			get {
				return this.extensionDataField;
			}
			set {
				this.extensionDataField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string FTPCredentials {
			get {
				return this.FTPCredentialsField;
			}
			set {
				if ((object.ReferenceEquals(this.FTPCredentialsField, value) != true)) {
					this.FTPCredentialsField = value;
					this.RaisePropertyChanged("FTPCredentials");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string PackageKey {
			get {
				return this.PackageKeyField;
			}
			set {
				if ((object.ReferenceEquals(this.PackageKeyField, value) != true)) {
					this.PackageKeyField = value;
					this.RaisePropertyChanged("PackageKey");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int RetryDuration {
			get {
				return this.RetryDurationField;
			}
			set {
				if ((this.RetryDurationField.Equals(value) != true)) {
					this.RetryDurationField = value;
					this.RaisePropertyChanged("RetryDuration");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SplitPattern {
			get {
				return this.SplitPatternField;
			}
			set {
				if ((object.ReferenceEquals(this.SplitPatternField, value) != true)) {
					this.SplitPatternField = value;
					this.RaisePropertyChanged("SplitPattern");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string SupportEmail {
			get {
				return this.SupportEmailField;
			}
			set {
				if ((object.ReferenceEquals(this.SupportEmailField, value) != true)) {
					this.SupportEmailField = value;
					this.RaisePropertyChanged("SupportEmail");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string UpgradeDuration {
			get {
				return this.UpgradeDurationField;
			}
			set {
				if ((object.ReferenceEquals(this.UpgradeDurationField, value) != true)) {
					this.UpgradeDurationField = value;
					this.RaisePropertyChanged("UpgradeDuration");
				}
			}
		}
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null)) {
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
	
	[System.SerializableAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Runtime.Serialization.DataContractAttribute(Name="PackageGenerationResult", Namespace="http://schemas.datacontract.org/2004/07/Zenvedex.ReleaseManager.Service")]
	public partial class PackageGenerationResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
		
		[System.NonSerializedAttribute()]
		private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private string PackagePathField;
		
		[System.Runtime.Serialization.OptionalFieldAttribute()]
		private int StatusField;
		
		[global::System.ComponentModel.BrowsableAttribute(false)]
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
			get {
				return this.extensionDataField;
			}
			set {
				this.extensionDataField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string PackagePath {
			get {
				return this.PackagePathField;
			}
			set {
				if ((object.ReferenceEquals(this.PackagePathField, value) != true)) {
					this.PackagePathField = value;
					this.RaisePropertyChanged("PackagePath");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Status {
			get {
				return this.StatusField;
			}
			set {
				if ((this.StatusField.Equals(value) != true)) {
					this.StatusField = value;
					this.RaisePropertyChanged("Status");
				}
			}
		}
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null)) {
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
