/*
 * Abstract data-contract base that DTOs derive from, built on ObjectBase. It adds no members of
 * its own, so it exists only as the common parent type that the cloning code in UtilityMethods
 * tests for.
 */
#region Using Directives

using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Dispatcher;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Zenvedex.nTier.Framework.Shared.Communication.DTOMapping;
using Zenvedex.nTier.Framework.Shared.Messaging;

#endregion //Using Directives

namespace Zenvedex.nTier.Framework.Shared.Communication
{
    /// <summary>
    /// All DTOs extend this class
    /// </summary>
    [DataContract]
    public abstract class DTOBase : ObjectBase
    {        
        #region Protected Constructors
        /// <summary>
        /// Only derived DTOs can call this constructor. CopyMatchingPropertiesAndLists clones
        /// DTOBase values with Activator.CreateInstance, so each concrete subclass needs a public
        /// parameterless constructor.
        /// </summary>
        protected DTOBase()
        {
        }
        #endregion //Protected Constuctors
    }
}
