/*
 * Extends the shared mapping contract with domain and DTO owner adder-method names.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping
{
    public interface IDomainFieldToDtoFieldMapping:IMapping     
    {       
       string DomainOwnerAdderMethod { get; set; }
       string DTOOwnerAdderMethod { get; set; }
    }
}
