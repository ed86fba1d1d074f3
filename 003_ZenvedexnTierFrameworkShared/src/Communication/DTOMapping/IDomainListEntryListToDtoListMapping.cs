/*
 * Combines the list-to-list mapping members with one extra property naming a domain list-entry
 * list.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping
{
    public interface IDomainListEntryListToDtoListMapping : IDomainListToDtoListMapping, IMapping
    {
       
       string DomainListEntryListName { get; set; }
       
    }
}
