/*
 * Maps each Table value to a LookupTable that names the database table or view and the code and
 * decode columns a lookup reads.
 */
namespace Zenvedex.nTier.VOps.Client.UI.Controls.Tools
{
    public static class DefaultLookupTableFactory
    {
        public enum Table
        {
            None,
            Organisation,
            Address,
            User,
            Commodity,
            Vessel
        }

        /// <summary>
        /// Each call builds a new instance, so changes by one caller do not reach another. None, or
        /// any value without a case, gives null.
        /// </summary>
        public static LookupTable GetDefaultLookUpFrom(Table lookup)
        {
            switch (lookup)
            {
                case Table.Organisation:
                    return new LookupTable { TableName = "Organisation", CodeColumnName = "ID", DecodeColumnName = "KeyName" };
                case Table.Address:
                    // Address and User read code and decode from the same column.
                    return new LookupTable { TableName = "OrgAddress", CodeColumnName = "AddressType", DecodeColumnName = "AddressType" };
                case Table.User:
                    return new LookupTable { TableName = "Usr", CodeColumnName = "Code", DecodeColumnName = "Code" };
                case Table.Commodity:
                    return new LookupTable { TableName = "vCommodityRegisterAltName", CodeColumnName = "ID", DecodeColumnName = "ProductName" };
                case Table.Vessel:
                    return new LookupTable { TableName = "Vessel", CodeColumnName = "ID", DecodeColumnName = "Name" };
                default:
                    return null;
            }
        }
    }
}
