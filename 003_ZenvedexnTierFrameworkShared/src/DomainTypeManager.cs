using System;
using System.Collections.Generic;
using System.Linq;
using Zenvedex.nTier.Framework.Shared.Communication.DTOMapping;

namespace Zenvedex.nTier.Framework.Shared
{
    /// <summary>
    /// Singleton pattern to manage domain types provided by customer framework implementation
    /// </summary>
    public class DomainTypeManager
    {
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static DomainTypeManager instance;
        /// <summary>
        /// Internal list of domain types
        /// </summary>
        private List<Type> domainLayerTypes;

        /// <summary>
        /// Constructor
        /// </summary>
        private DomainTypeManager()
        {
            this.domainLayerTypes = new List<Type>();
        }

        /// <summary>
        /// Singleton access method
        /// </summary>
        public static DomainTypeManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DomainTypeManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns a list of all types in the domain assembly
        /// </summary>
        /// <returns>a list of all types in the domain assembly</returns>
        public List<Type> GetAllDomainTypes()
        {
            // Returns a copy, so callers can change the result without touching the shared list.
            return new List<Type>(this.domainLayerTypes);
        }

        /// <summary>
        /// Add a list of types to the internal type list.
        /// </summary>
        /// <param name="domainTypes">The types to add</param>
        public void AddDomainTypes(List<Type> domainTypes)
        {
            // Locks on the list instance that the lookups also lock on, so additions and lookups
            // never interleave.
            lock (this.domainLayerTypes)
            {
                if (domainTypes.Count > 0 && domainLayerTypes == null)
                {
                    domainLayerTypes = new List<Type>();
                }

                foreach (Type t in domainTypes)
                {
                    // Types equal to an entry already in the list are skipped. Repeated
                    // registration keeps one entry in first-added order.
                    if (!domainLayerTypes.Contains(t))
                    {
                        domainLayerTypes.Add(t);
                    }
                }
            }      
        }

        /// <summary>
        /// Returns a domain assembly type from the name of the entity.
        /// </summary>
        /// <param name="entityname">the simple or namespace-qualified name of the entity</param>
        /// <returns>the matching domain type</returns>
        public Type GetDomainAssemblyTypeFromEntityName(string entityname)
        {
            // Any dot sends the lookup to FullName matching. "Sales.Customer" is compared with
            // FullName and "Customer" with Name. Both comparisons are case-sensitive.
            if (entityname.Contains("."))
            {
                return GetDomainAssemblyTypeFromNamespaceQualifiedName(entityname);
            }

            lock (this.domainLayerTypes)
            {
                if (domainLayerTypes == null)
                {
                    throw new DTOMappingException("The domain layer types have not been set");
                }

                // Name is not unique across namespaces, so two "Customer" types in different
                // namespaces both match. That fails below, and the caller must pass the full name
                // instead.
                IEnumerable<Type> types = from x in domainLayerTypes where x.Name.Equals(entityname) select x;
                // Both Count() calls run inside the lock, so the list cannot change between them.
                if (types.Count() == 0)
                {
                    throw new DTOMappingException(
                            FrameworkSharedConstants.ErrorMessages.DomainTypeProxy.CreateDomaintypeNotFoundMessage(entityname));
                }

                if (types.Count() > 1)
                {
                    throw new DTOMappingException(
                        FrameworkSharedConstants.ErrorMessages.DomainTypeProxy.CreateMultipleEntitiesFoundMessage(entityname));
                }

                return types.ElementAt(0);
            }
        }

        /// <summary>
        /// Returns the type of the namespace-qualified domain type.
        /// </summary>
        /// <param name="namespaceQualifiedName">the namespace-qualified name of the type to return.</param>
        /// <returns>the domain type with a namespace-qualified name.</returns>
        private Type GetDomainAssemblyTypeFromNamespaceQualifiedName(string namespaceQualifiedName)
        {
            lock (this.domainLayerTypes)
            {
                if (domainLayerTypes == null)
                {
                    throw new DTOMappingException("The domain layer types have not been set");
                }
                // Distinct Type objects from different assemblies can share a FullName. Unlike the
                // simple-name lookup, this returns the first one added.
                IEnumerable<Type> types = from x in domainLayerTypes where x.FullName.Equals(namespaceQualifiedName) select x;
                if (types.Count() == 0)
                {
                    throw new DTOMappingException(
                            FrameworkSharedConstants.ErrorMessages.DomainTypeProxy.CreateDomaintypeNotFoundMessage(namespaceQualifiedName));
                }

                return types.ElementAt(0);
            }            
        }
    }
}
