namespace Zenvedex.nTier.Framework.Shared.Communication
{
    /// <summary>
    /// Base DTO Class for the demo applications.
    /// </summary>
    public abstract class DemoDTOBase
    {

        /// <summary>
        /// Demo ID
        /// </summary>
        public int ID
        {
            // Shared identifier inherited by every demo DTO.
            get;
            set;
        }
    }
}
