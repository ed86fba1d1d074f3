/*
 * A database-backed record type whose constructors all forward to the base class, either loading
 * by GUID or creating an instance, with an optional flag passed through. GetInstance wraps the
 * load by GUID so that an InvalidLookupException becomes a logged null instead of an exception.
 */
using System;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using Zenvedex.nTier.VOps.Client.Logging;

namespace Zenvedex.nTier.VOps.Client.Database.CRUD
{
    public class CustomError : objCustomError, ISqlRelational
    {
        /// <summary>
        /// These are shared by every instance and are empty, so SqlObjectHandler finds no parent or
        /// child types for this class when it orders commits.
        /// </summary>
        private static Type[] children = new Type[0];
        private static Type[] parents = new Type[0];

        public CustomError(bool addToSqlObjectHandler)
            : base(addToSqlObjectHandler )
        {

        }

        public CustomError()
            : base()
        {
        }

        public CustomError(System.Guid in_GUID, bool bAddToSqlObjectHandler)
            : base(in_GUID, bAddToSqlObjectHandler)
        {

        }


        /// <summary>
        /// Always passes false as the flag to the base constructor.
        /// </summary>
        public CustomError(System.Guid in_GUID)
            : base(in_GUID, false)
        {

        }


        public static CustomError GetInstance(System.Guid in_GUID)
        {
            try
            {
                return new CustomError(in_GUID);
            }
            catch (InvalidLookupException ex)
            {
                LoggerFactory.Instance.CreateLogger().Log("CRUD", ex.Message, LogType.Error);
                // The error is logged under the CRUD category, so callers must check for a null
                // result.
                return null;
            }
        }

        public Type[] Children
        {
            get { return children; }
        }

        public Type[] Parents
        {
            get { return parents; }
        }

    }

}
