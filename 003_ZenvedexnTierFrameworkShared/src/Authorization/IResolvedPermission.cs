namespace Zenvedex.nTier.Framework.Shared.Authorization
{
    /// <summary>
    /// Permission attribute constants.
    /// </summary>
    public enum PermissionAttribute : int
    {
        /// <summary>
        /// Gets or sets the View attribute value.
        /// </summary>
        View = 0x0001,

        /// <summary>
        /// Gets or sets the Insert attribute value.
        /// </summary>
        Insert = 0x0002,

        /// <summary>
        /// Gets or sets the Modify attribute value.
        /// </summary>
        Modify = 0x0004,

        /// <summary>
        /// Gets or sets the the Delete attribute value.
        /// </summary>
        Delete = 0x0008,

        /// <summary>
        /// Gets or sets the the Execute attribute value.
        /// </summary>
        Execute = 0x0010,

        /// <summary>
        /// Gets or sets the All attribute value.
        /// </summary>
        All = 0x000F
    }

    /// <summary>
    /// Byte copies of the PermissionAttribute flags, used by ResolvedPermissionHelper checks; they
    /// must stay equal to the enum values.
    /// </summary>
    public static class PermissionAttributeValue
    {
        public const byte View = 1;

        public const byte Insert = 2;

        public const byte Modify = 4;

        public const byte Delete = 8;

        public const byte Execute = 16;

        /// <summary>
        /// 1|2|4|8 = 15; Execute (16) is deliberately left out, as in the enum.
        /// </summary>
        public const byte All = 15;// View | Insert | Modify | Delete;
    }

    /// <summary>
    /// A resolved permission for one profit centre; an ID of 0 is matched only by requests for
    /// centre 0.
    /// </summary>
    public interface IResolvedPermission
    {
        /// <summary>
        /// Gets the Permission ID
        /// </summary>
        int PermissionID { get; }

        /// <summary>
        /// Gets the Profit Centre ID
        /// </summary>
        int ProfitCentreID { get; }

        /// <summary>
        /// Gets the PermissionAttributeAllowed
        /// </summary>
        byte PermissionAttributeAllowed { get; }

    }
}
