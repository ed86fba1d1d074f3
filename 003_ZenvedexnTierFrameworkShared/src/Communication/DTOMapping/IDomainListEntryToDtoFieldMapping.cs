/*
 * Extends the shared mapping contract with only a domain adder-method name.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping
{
    public interface IDomainListEntryToDtoFieldMapping : IMapping     
    {

        string DomainAdderMethod { get; set; }
    }
}
