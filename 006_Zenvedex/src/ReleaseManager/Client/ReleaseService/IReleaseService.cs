using System;
using System.ServiceModel;

namespace Zenvedex.ReleaseManager.Client.ReleaseService
{
    /// <summary>
    /// The release server's operations, as ReleaseServiceClient calls them.
    /// </summary>
    [ServiceContract]
    public interface IReleaseService
    {
        /// <summary>
        /// Each OperationContract method is exposed by WCF under its method name, so renaming a
        /// method or changing its parameters changes the contract the release server must match.
        /// </summary>
        [OperationContract]
        ToReleaseResult GetClientToRelease(Guid clientId, int currentRelease);

        [OperationContract]
        string GeneratePackage(Guid clientId);

        [OperationContract]
        PackageValidationResult ValidatePackage(Guid packageId, Guid clientId);

        [OperationContract]
        bool UpdateClientCurrentRelease(Guid clientId, int currentRelease, string status, string description);

        [OperationContract]
        ConfigSetting GetConfigSettings(Guid clientId);

        [OperationContract]
        bool AuthenticateClient(Guid clientId);

        [OperationContract]
        PackageGenerationResult GetPackageGenerationStatus(Guid clientId);
    }
}
