/*
 * Extends the shared mapping contract with adder and remover method names for the domain and DTO
 * sides.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping
{
    public interface IDomainListToDtoListMapping:IMapping     
    {
       string DomainAdderMethod{get;set;}
       string DomainRemoverMethod { get; set; }

       string DTOAdderMethod { get; set; }
       string DTORemoverMethod { get; set; }


    }
}
