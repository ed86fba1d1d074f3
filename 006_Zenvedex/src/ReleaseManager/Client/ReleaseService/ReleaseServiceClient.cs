using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Zenvedex.ReleaseManager.Client.ReleaseService
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	public class ReleaseServiceClient : System.ServiceModel.ClientBase<IReleaseService>, IReleaseService {
		public ReleaseServiceClient() {
		}

		public ReleaseServiceClient(string endpointConfigurationName) : 
				base(endpointConfigurationName)
		{
		}

		public ReleaseServiceClient(string endpointConfigurationName, string remoteAddress) : 
				base(endpointConfigurationName, remoteAddress)
		{
		}

		public ReleaseServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
				base(endpointConfigurationName, remoteAddress)
		{
		}

		public ReleaseServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
				base(binding, remoteAddress)
		{
		}

		public ToReleaseResult GetClientToRelease(System.Guid clientId, int currentRelease) {
			return base.Channel.GetClientToRelease(clientId, currentRelease);
		}
		
		public string GeneratePackage(System.Guid clientId) {
			return base.Channel.GeneratePackage(clientId);
		}
		
		public PackageValidationResult ValidatePackage(System.Guid packageId, System.Guid clientId) {
			return base.Channel.ValidatePackage(packageId, clientId);
		}
		
		public bool UpdateClientCurrentRelease(System.Guid clientId, int currentRelease, string status, string description) {
			return base.Channel.UpdateClientCurrentRelease(clientId, currentRelease, status, description);
		}
		
		public ConfigSetting GetConfigSettings(System.Guid clientId) {
			return base.Channel.GetConfigSettings(clientId);
		}
		
		public bool AuthenticateClient(System.Guid clientId) {
			return base.Channel.AuthenticateClient(clientId);
		}
		
		public PackageGenerationResult GetPackageGenerationStatus(System.Guid clientId) {
			return base.Channel.GetPackageGenerationStatus(clientId);
		}
	}
}
