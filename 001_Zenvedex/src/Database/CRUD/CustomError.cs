/*
 * Wraps objCustomError as a concrete class: each constructor passes straight to the base, and
 * Children and Parents report no related types. GetInstance loads the row for a GUID and logs and
 * returns null when no such row exists.
 */
using Zenvedex.Database.Tools;
using System;
using System.Data.Common;
using Zenvedex.Runtime;
using Zenvedex.Logging;

using Zenvedex.Database.CRUD;

namespace Zenvedex.Database.CRUD
{
	public class CustomError : objCustomError, ISqlRelational
	{
        /// <summary>
        /// Both arrays are empty and shared by every instance.
        /// </summary>
        private static Type[] children = new Type[0];
        private static Type[] parents = new Type[0];
        
		public CustomError(bool addToSqlObjectHandler) : base(addToSqlObjectHandler) 
		{
		}

		public CustomError() : base()
		{
		}

		public CustomError(System.Guid in_GUID, bool bAddToSqlObjectHandler) : base(in_GUID,bAddToSqlObjectHandler)
		{
		}

		public CustomError(System.Guid in_GUID) : base(in_GUID,false)
		{
		}

		public static CustomError GetInstance(System.Guid in_GUID)
        {
            try { return new CustomError(in_GUID); }
            catch (InvalidLookupException e)
            {
                LoggerFactory.Instance.CreateLogger().Log("CRUD",e.Message,LogType.Error);
                return null;
            }
        }

	    public Type[] Children { get { return children; } }
	    public Type[] Parents { get { return parents; } }
	}
}
