/*
 * Checks whether a list of resolved permissions grants a permission with the requested attribute
 * bits for one profit centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenvedex.nTier.Framework.Shared.Authorization;

namespace Zenvedex.nTier.Framework.Shared.Security.Authorization
{
    public class ResolvedPermissionHelper
    {
        /// <summary>
        ///  THE PERMISSION ATTRIBUTE MUST MATCH EVERY SINGLE FLAG FROM THE IN PARAMETER.
        /// </summary>
        public static bool IsPermissionAllowedInResolvedPermissions(IList<IResolvedPermission> resolvedPermissions, int permissionID, byte permissionAttributes, int profitCentreID)
        {
            int count = 0;
            bool allowed = false;

            if (profitCentreID == 0)
            {
                // An entry matches when its ID agrees, its allowed byte contains all requested
                // bits and its profit centre equals the requested one; for example, requested 6
                // (Insert|Modify) against allowed 7 gives 6 & 7 = 6, a match, while allowed 5
                // gives 4, no match.
                count = resolvedPermissions.Count(x => x.PermissionID == permissionID &&
                                                                                   (permissionAttributes & x.PermissionAttributeAllowed) == permissionAttributes
                                                                                   && x.ProfitCentreID == 0);

                if (count > 0)
                {
                    allowed = true;
                }
            }
            else
            {
                // This is the same test with the given profit centre, so an entry for centre 0
                // does not satisfy a nonzero request.
                count = resolvedPermissions.Count(x => x.PermissionID == permissionID &&
                                                                                   (permissionAttributes & x.PermissionAttributeAllowed) == permissionAttributes
                                                                                   && x.ProfitCentreID == profitCentreID);

                if (count > 0)
                {
                    allowed = true;
                }
            }

            return allowed;
        }
    }
}
