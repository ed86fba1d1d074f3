namespace Zenvedex.nTier.Framework.Shared.Communication.DTOMapping
{
    /// <summary>
    /// Mapping where the link maps between two different value objects, the domain one named by type.
    /// </summary>
    public interface IDirectMapping : IMapping
    {
        string DomainValueTypeName { get; set; }
    }
}
