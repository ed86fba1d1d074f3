/*
 * Extends the shared mapping contract with a domain value field and adder-method name.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping
{
    public interface IDomainListEntryFieldToDtoFieldMapping:IMapping     
    {       
       string DomainValueField { get; set;}
       string DomainAdderMethod { get; set; }
    }
}
