/*
 * Wraps each release-service operation in a short-lived WCF client. Every public method builds a
 * new ReleaseServiceClient, points it at the caller's address through SetEndPointAddress, runs the
 * operation through Call, and closes the client on success. Service faults are logged and reported
 * in one of two ways: through an out error string for authentication and release lookup, or
 * through an "Upgrade" message dialog for the other operations. Any other exception is logged, the
 * client is aborted, and the method returns its starting value.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;
using Zenvedex.ReleaseManager.Client.ReleaseService;
using Zenvedex.ReleaseManager.Logging;

namespace Zenvedex.ReleaseManager.Client.Service
{
  /// <summary>
  /// Has no instance fields, so calls through the shared Instance never pass state to one another.
  /// </summary>
  public sealed class ReleaseServiceProxy
  {
     /// <summary>
     /// Built once when the type is first used. Every caller gets this same object.
     /// </summary>
     private static readonly ReleaseServiceProxy instance = new ReleaseServiceProxy();

     public static ReleaseServiceProxy Instance
     {
        get
        {
           return instance;
        }
     }

     /// <summary>
     /// Returns true only when the service answers true. On failure, error holds either the fault's
     /// own message or a fixed "Invalid release server URL." text.
     /// </summary>
     public bool AuthenticateClient(string releaseServerAddress, Guid clientId, out string error) 
     {
       ReleaseServiceClient serviceClient = new ReleaseServiceClient();
       SetEndPointAddress(releaseServerAddress, serviceClient);
       // The initial true never reaches the caller, because the call result or one of the catch
       // blocks always replaces it.
       bool isClientAuthenticated = true;
       error = null;

       try
       {
          // If the service returns true but Close then throws a non-fault exception, the general
          // catch below still reports false with the URL message.
          isClientAuthenticated = Call(() => serviceClient.AuthenticateClient(clientId));
          serviceClient.Close();
       }
       catch (System.ServiceModel.FaultException fe)
       {
          Logger.LogError(this, fe.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          error = fe.Message;
          isClientAuthenticated = false;
       }
       catch (Exception ex)
       {
          Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          // Abort rather than Close, since a channel that failed outside a service fault may not
          // close cleanly.
          serviceClient.Abort();
          error = string.Format("Invalid {0} URL.", "release server");
          isClientAuthenticated = false;
       }
       return isClientAuthenticated;
     }

     /// <summary>
     /// Returns null whenever error is set. Callers should check error, not only the result, to
     /// tell a failure from a missing release.
     /// </summary>
     public ToReleaseResult GetClientToRelease(string releaseServerAddress, Guid clientId, int currentRelease, out string error) 
     {
       ReleaseServiceClient serviceClient = new ReleaseServiceClient();
       SetEndPointAddress(releaseServerAddress, serviceClient);
       ToReleaseResult toReleaseResult = null;
       error = null;

       try
       {
          toReleaseResult = Call(() => serviceClient.GetClientToRelease(clientId, currentRelease));
          serviceClient.Close();
       }
       catch (System.ServiceModel.FaultException fe)
       {
          Logger.LogError(this, fe.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          error = fe.Message;
       }
       catch (Exception ex)
       {
          Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          serviceClient.Abort();
          // Any non-fault exception, such as a timeout or a bad address, gives this same
          // connection message.
          error = string.Format("Could not establish connection to {0}.", "release server");
       }
       return toReleaseResult;
     }

     /// <summary>
     /// Gives no error out; any failure returns string.Empty, and a fault message is shown to the
     /// user instead.
     /// </summary>
     public string GeneratePackage(string releaseServerAddress, Guid clientId) 
     {
       ReleaseServiceClient serviceClient = new ReleaseServiceClient();
       SetEndPointAddress(releaseServerAddress, serviceClient);
       string packageId = string.Empty;

       try
       {
          packageId = Call(() => serviceClient.GeneratePackage(clientId));
          serviceClient.Close();
       }
       catch (System.ServiceModel.FaultException fe)
       {
          Logger.LogError(this, fe.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          // The dialog is modal on the calling thread, so this method does not return until the
          // user dismisses it.
          UserInteractionDialogs.ShowMessageDialog(fe.Message, "Upgrade", MessageBoxButtons.OK, MessageBoxIcon.Information);
       }
       catch (Exception ex)
       {
          Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          serviceClient.Abort();
       }
       return packageId;
     }

     /// <summary>
     /// Returns null on any failure; only a fault gives the user a dialog, and other exceptions are
     /// only logged.
     /// </summary>
     public PackageValidationResult ValidatePackage(string releaseServerAddress, Guid packageId, Guid clientId) 
     {
       ReleaseServiceClient serviceClient = new ReleaseServiceClient();
       SetEndPointAddress(releaseServerAddress, serviceClient);
       PackageValidationResult result = null;

       try
       {
         result = Call(() => serviceClient.ValidatePackage(packageId, clientId));
         serviceClient.Close();
       }
       catch (System.ServiceModel.FaultException fe)
       {
          Logger.LogError(this, fe.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          UserInteractionDialogs.ShowMessageDialog(fe.Message, "Upgrade", MessageBoxButtons.OK, MessageBoxIcon.Information);
       }
       catch (Exception ex)
       {
          Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          serviceClient.Abort();
       }
       return result;
     }

     public bool UpdateClientCurrentRelease(string releaseServerAddress, Guid clientId, int currentRelease, string status, string description) 
     { 
       ReleaseServiceClient serviceClient = new ReleaseServiceClient();
       SetEndPointAddress(releaseServerAddress, serviceClient);
       // False covers both a service answer of false and any exception, so callers cannot tell a
       // refusal from a failure.
       bool result = false;

       try
       {
         result = Call(() => serviceClient.UpdateClientCurrentRelease(clientId, currentRelease, status, description));
         serviceClient.Close();
       }
       catch (System.ServiceModel.FaultException fe)
       {
          Logger.LogError(this, fe.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          UserInteractionDialogs.ShowMessageDialog(fe.Message, "Upgrade", MessageBoxButtons.OK, MessageBoxIcon.Information);
       }
       catch (Exception ex)
       {
          Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          serviceClient.Abort();
       }
       return result;
     }

     public ConfigSetting GetConfigSettings(string releaseServerAddress, Guid clientId) 
     {
       ReleaseServiceClient serviceClient = new ReleaseServiceClient();
       SetEndPointAddress(releaseServerAddress, serviceClient);
       ConfigSetting configSetting = null;

       try
       {
          configSetting = Call(() => serviceClient.GetConfigSettings(clientId));
          serviceClient.Close();
       }
       catch (System.ServiceModel.FaultException fe)
       {
          Logger.LogError(this, fe.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          UserInteractionDialogs.ShowMessageDialog(fe.Message, "Upgrade", MessageBoxButtons.OK, MessageBoxIcon.Information);
       }
       catch (Exception ex)
       {
          Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          serviceClient.Abort();
       }
       return configSetting;
     }

     /// <summary>
     /// Same shape as GetConfigSettings: null on any failure, with a dialog only for faults.
     /// </summary>
     public PackageGenerationResult GetPackageGenerationStatus(string releaseServerAddress, Guid clientId) 
     {
       ReleaseServiceClient serviceClient = new ReleaseServiceClient();
       SetEndPointAddress(releaseServerAddress, serviceClient);
       PackageGenerationResult result = null;
       
       try
       {
         result = Call(() => serviceClient.GetPackageGenerationStatus(clientId));
         serviceClient.Close();
       }
       catch (System.ServiceModel.FaultException fe)
       {
          Logger.LogError(this, fe.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          UserInteractionDialogs.ShowMessageDialog(fe.Message, "Upgrade", MessageBoxButtons.OK, MessageBoxIcon.Information);
       }
       catch (Exception ex)
       {
          Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
          serviceClient.Abort();
       }
       return result;
     }

     /// <summary>
     /// Makes the call with no SynchronizationContext on this thread: Mono's WCF hands the reply to
     /// that context, which a window thread waiting for the reply never runs.
     /// </summary>
     private static T Call<T>(Func<T> call)
     {
       // The current context is saved so it can be put back. For a WinForms thread this is its
       // window context, and for other threads it may be null.
       SynchronizationContext context = SynchronizationContext.Current;
       SynchronizationContext.SetSynchronizationContext(null);
       try
       {
         return call();
       }
       finally
       {
         // This runs before the caller's catch blocks, so the dialogs shown there run with the
         // thread's context already back in place.
         SynchronizationContext.SetSynchronizationContext(context);
       }
     }

     /// <summary>
     /// Runs outside the callers' try blocks, so an exception here reaches the caller directly.
     /// </summary>
     private void SetEndPointAddress(string releaseServerAddress, ReleaseServiceClient serviceClient)
     {
       string protocol = releaseServerAddress.Substring(0, 4);

       if (protocol.Trim().ToLower() != "http")
       {
         releaseServerAddress = "http://" + releaseServerAddress; 
       }
       // Replaces any endpoint address taken from configuration by the parameterless constructor.
       serviceClient.Endpoint.Address = new System.ServiceModel.EndpointAddress(releaseServerAddress);
     }
  }
}
