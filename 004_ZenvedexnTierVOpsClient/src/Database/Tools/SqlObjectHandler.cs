/*
 * Keeps a static, process-wide queue of database objects marked for saving or deleting, and writes
 * them out in one pass. Add and AddAll enqueue objects and merge repeats of the same object.
 * Commit then walks the queue: it saves each object after the queued objects that list its type
 * among their Children, and deletes each object after the queued objects that list its type among
 * their Parents. A handled flag on each entry stops repeat work within a pass. BeforeItemCommit
 * fires before each write and can cancel it, and AfterItemCommit fires after it. Failures go
 * through Catch, which uses the option to decide whether to stop and reports through
 * OnExceptionThrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Threading;
using Zenvedex.nTier.VOps.Client.Database;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Logging;

namespace Zenvedex.nTier.VOps.Client.Database.Tools
{
    public static class SqlObjectHandler
    {
        /// <summary>
        /// A handler sets cancel to true to skip writing that item. The item is still marked
        /// handled and still counts as a progress step.
        /// </summary>
        public delegate void BeforeItemCommitDelegate(ISqlObject item, Type type, out bool cancel);
        public delegate void AfterItemCommitDelegate(ISqlObject item, Type type);
        public delegate void OnExceptionThrownDelegate(Exception ex);

        public static event BeforeItemCommitDelegate BeforeItemCommit;
        public static event AfterItemCommitDelegate AfterItemCommit;
        /// <summary>
        /// Raised from Catch with the exception it built; any error thrown by a handler is logged
        /// and ignored.
        /// </summary>
        public static event OnExceptionThrownDelegate OnExceptionThrown;

        /// <summary>
        /// Set by GetCommitThread and read by StartCommit. GetCommitThread refuses to create a
        /// second thread while this is non-null.
        /// </summary>
        private static DbCommand commandToCommitOn;
        private static Option optionsToCommitWith;
        private static IProgressable progressableToNotify;

        public enum Option
        {
            Transactional, NonTransactional, ContinueOnFailure
        }

        public enum Type
        {
            Commit, Delete
        }

        /// <summary>
        /// One queued entry: the same object seen both as a row and as a relation node, the
        /// requested operation, and whether the current pass has already dealt with it.
        /// </summary>
        internal class CommitObject
        {
            internal ISqlObject tableObj;
            internal ISqlRelational relationObj;
            internal Type commitType;
            internal bool handled;

            /// <summary>
            /// Throws unless the object implements both interfaces. Add goes through this
            /// constructor, so every queued object must also be ISqlRelational.
            /// </summary>
            internal CommitObject(object tableObj, Type commitType)
            {
                if (!(tableObj is ISqlObject) || !(tableObj is ISqlRelational))
                    throw new ZenvedexException("Object must be a ISqlObject and a ISqlRelational object");

                this.tableObj = (ISqlObject)tableObj;
                this.relationObj = (ISqlRelational)tableObj;
                this.commitType = commitType;
                this.handled = false;
            }

            internal CommitObject(ISqlObject tableObj, ISqlRelational relationalObj, Type commitType)
            {
                this.tableObj = tableObj;
                this.relationObj = relationalObj;
                this.commitType = commitType;
                this.handled = false;
            }
        }

        /// <summary>
        /// Holds at most one entry per object, compared by Equals, because Add merges repeats; the
        /// SingleOrDefault lookups rely on that.
        /// </summary>
        private static List<CommitObject> objectsToCommit = new List<CommitObject>();

        public static void Add(ISqlObject obj, Type commitType)
        {
            CommitObject commitObject = objectsToCommit.SingleOrDefault(key => key.tableObj.Equals(obj));

            if (commitObject == null)
            {
                objectsToCommit.Add(new CommitObject(obj, commitType));
            }
            else
            {
                // A new object queued for saving and then for deleting was never written, so its
                // entry is dropped instead of being turned into a delete. Any other repeat just
                // replaces the operation; for example, Delete followed by Commit becomes Commit.
                if (commitObject.commitType == Type.Commit && commitObject.tableObj.NewObject && commitType == Type.Delete)
                {
                    objectsToCommit.Remove(commitObject);
                }
                else
                    commitObject.commitType = commitType;
            }
        }

        public static void AddAll(IEnumerable<ISqlObject> objs, Type commitType)
        {

            foreach (ISqlObject o in objs)
            {
                Add(o, commitType);
            }
        }

        /// <summary>
        /// Returns false when the object is not queued.
        /// </summary>
        public static bool Remove(ISqlObject obj)
        {
            CommitObject commitObject = objectsToCommit.SingleOrDefault(key => key.tableObj.Equals(obj));
            return commitObject != null && objectsToCommit.Remove(commitObject);
        }

        public static void Clear()
        {
            objectsToCommit.Clear();
        }

        /// <summary>
        /// A marked entry is skipped by Commit until Commit resets every flag at the end of its
        /// pass.
        /// </summary>
        public static void SetItemHandled(ISqlObject obj)
        {
            CommitObject commitObject = objectsToCommit.SingleOrDefault(key => key.tableObj.Equals(obj));
            if (commitObject != null)
            {
                commitObject.handled = true;
            }
        }

        /// <summary>
        /// Marks the entry handled first, so cycles in the relations cannot recurse forever. It
        /// then saves, depth first, every unhandled queued Commit entry that lists this object's
        /// type among its Children, and only then saves this one.
        /// </summary>
        private static void CommitSqlObject(CommitObject obj, DbCommand cmdWithTransactoin, IProgressable progressable)
        {
            if (obj.handled == true)
            {
                return;
            }
            obj.handled = true;

            for (int i = 0; i < objectsToCommit.Count; i++)
            {
                CommitObject currentObject = objectsToCommit[i];

                if (!currentObject.handled)
                {
                    if (currentObject.commitType == Type.Commit)
                    {
                        if (!currentObject.handled)
                        {
                            if (currentObject.relationObj.Children.Contains(obj.tableObj.GetType()))
                            {
                                CommitSqlObject(currentObject, cmdWithTransactoin, progressable);
                            }
                        }
                    }
                }

            }

            // Exceptions from BeforeItemCommit, from the object's Commit or from AfterItemCommit
            // propagate to the loop in the public Commit.
            bool cancel = CallBeforeItemCommit(obj);

            if (cancel)
            {
                obj.handled = true;
            }
            else
            {
                obj.tableObj.Commit(cmdWithTransactoin);

                CallAfterItemCommit(obj);

                obj.handled = true;
            }

            // One step is taken per entry reached, whether it was written or cancelled.
            if (progressable != null)
                progressable.Step();

        }

        /// <summary>
        /// Handler errors are logged under CRUD and rethrown, so the commit loop treats them as a
        /// failed item.
        /// </summary>
        private static void CallAfterItemCommit(CommitObject obj)
        {
            if (AfterItemCommit != null)
            {
                try
                {
                    AfterItemCommit(obj.tableObj, obj.commitType);
                }
                catch (Exception ex)
                {
                    LoggerFactory.Instance.CreateLogger().Log("CRUD", ex, LogType.Error);
                    throw ex;
                }
            }
        }

        private static bool CallBeforeItemCommit(CommitObject obj)
        {
            bool cancel = false;

            if (BeforeItemCommit != null)
            {
                try
                {
                    BeforeItemCommit(obj.tableObj, obj.commitType, out cancel);
                }
                catch (Exception ex)
                {
                    LoggerFactory.Instance.CreateLogger().Log("CRUD", ex, LogType.Error);
                    throw ex;
                }
            }

            return cancel;
        }

        /// <summary>
        /// Mirrors CommitSqlObject for deletes: queued Delete entries that list this type among
        /// their Parents are deleted first. Every entry that is actually deleted is added to
        /// objDeleted, so Commit can drop it from the queue.
        /// </summary>
        private static void DeleteSqlObject(CommitObject obj, DbCommand cmdWithTransactoin, List<CommitObject> objDeleted, IProgressable progressable)
        {
            obj.handled = true;
            foreach (CommitObject currentObject in objectsToCommit)
            {
                if (!currentObject.handled)
                {
                    if (currentObject.commitType == Type.Delete)
                    {
                        if (!currentObject.handled)
                        {
                            if (currentObject.relationObj.Parents.Contains(obj.tableObj.GetType()))
                            {
                                DeleteSqlObject(currentObject, cmdWithTransactoin, objDeleted, progressable);
                            }
                        }
                    }
                }
            }

            bool cancel = CallBeforeItemCommit(obj);

            if (cancel)
            {
                obj.handled = true;
            }
            else
            {
                obj.tableObj.Delete(cmdWithTransactoin);

                CallAfterItemCommit(obj);

                obj.handled = true;

                objDeleted.Add(obj);
            }

            if (progressable != null)
                progressable.Step();

        }

        /// <summary>
        /// True if any entry would write something: a new object to insert, an object with changed
        /// properties whatever its operation, or an existing object to delete. A new object queued
        /// for delete with no changed properties does not count.
        /// </summary>
        public static bool HasChanges()
        {
            foreach (CommitObject obj in objectsToCommit)
            {
                if (obj.tableObj.NewObject && obj.commitType == Type.Commit)
                    return true;
                else if (obj.tableObj.ChangedProperties.Count > 0)
                    return true;
                else if (!obj.tableObj.NewObject && obj.commitType == Type.Delete)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Runs one pass over the queue, first adding one progress step per queued entry. In
        /// Transactional mode a transaction is begun on the command's connection only if the
        /// command has none; a caller-supplied transaction is left for the caller to finish.
        /// Returns false if any item failed.
        /// </summary>
        public static bool Commit(DbCommand cmdWithTransaction, Option commitOption, IProgressable progressable)
        {
            if (progressable != null)
                progressable.AddSteps(objectsToCommit.Count);

            List<CommitObject> objDeleted = new List<CommitObject>(objectsToCommit.Count);

            bool success = true;
            bool hadTransaction = false;

            if (commitOption == Option.Transactional)
            {
                if (cmdWithTransaction.Transaction == null)
                {
                    // Nothing has began to turn this into a transaction, so turn it into one
                    cmdWithTransaction.Transaction = cmdWithTransaction.Connection.BeginTransaction();
                }
                else
                {
                    // Something else has already made the transaction, and that something will deal with committing it
                    hadTransaction = true;
                }
            }

            for (int i = 0; i < objectsToCommit.Count; i++)
            {
                CommitObject obj = objectsToCommit[i];

                // Entries already written through recursion from an earlier entry are skipped
                // here.
                if (obj.handled)
                {
                    // Move along
                }
                else
                {
                    // Declared outside the try so that the catch blocks can report which table and
                    // operation failed.
                    string currentTable = "";
                    Type currentType = Type.Commit;

                    try
                    {
                        currentTable = obj.tableObj.TableName;

                        if (obj.commitType == Type.Commit)
                        {
                            currentType = Type.Commit;

                            CommitSqlObject(obj, cmdWithTransaction, progressable);

                        }
                        else if (obj.commitType == Type.Delete)
                        {
                            currentType = Type.Delete;

                            DeleteSqlObject(obj, cmdWithTransaction, objDeleted, progressable);

                        }
                    }

                    catch (InvalidLookupException ex)
                    {
                        // A lookup failure during a delete is not counted as a failure.
                        // AfterItemCommit fires and the entry is marked handled, but it is not
                        // added to objDeleted, so it stays queued.
                        if (currentType == Type.Delete)
                        {
                            CallAfterItemCommit(obj);
                            obj.handled = true;
                            continue;
                        }
                        else
                        {
                            // Catch returns true when the loop must stop.
                            if (Catch(cmdWithTransaction, commitOption, ref success, hadTransaction, currentTable, currentType, ex))
                            {
                                break;
                            }
                        }
                    }

                    catch (Exception ex)
                    {
                        if (Catch(cmdWithTransaction, commitOption, ref success, hadTransaction, currentTable, currentType, ex))
                        {
                            break;
                        }
                    }
                }
            }

            // Only a transaction begun by this method is committed or rolled back here.
            if (commitOption == Option.Transactional && !hadTransaction)
            {
                // We also need to deal with the transaction we created
                if (success)
                {
                    cmdWithTransaction.Transaction.Commit();
                }
                else
                {
                    cmdWithTransaction.Transaction.Rollback();
                }
            }

            if (objDeleted != null)
            {
                // Deleted entries leave the queue unless a transactional pass failed, in which
                // case they stay queued.
                if (success || commitOption != Option.Transactional)
                {
                    foreach (CommitObject obj in objDeleted)
                    {
                        objectsToCommit.Remove(obj);
                    }
                }
            }
            else if (success)
            {
                // Get rid of unhandled items for deletion
                objectsToCommit.RemoveAll(key => key.commitType == Type.Delete);
            }

            // Resets every remaining flag so the next pass starts fresh. Saved entries stay queued
            // until Remove or Clear takes them out.
            foreach (CommitObject obj in objectsToCommit)
                obj.handled = false;

            if (progressable != null)
                progressable.Finish();

            return success;
        }

        /// <summary>
        /// Handles one failed item and returns true when the commit loop must stop. It unwraps to
        /// the innermost exception, logs it and clears the success flag. Under ContinueOnFailure it
        /// returns false. Under the other options it throws a wrapping exception, which is
        /// TransactionFailedException when the caller owns the transaction; the outer catch hands
        /// that exception to OnExceptionThrown and then returns true. Messages containing the
        /// custom error marker become a ZenvedexCustomErrorException built from 36 characters
        /// starting at index 21, and that exception is routed through OnExceptionThrown the same
        /// way.
        /// </summary>
        private static bool Catch(DbCommand cmdWithTransaction, Option commitOption, ref bool allSuccess, bool hadTransaction, string currentTable, Type currentType, Exception e)
        {
            bool dontEndLoop;
            try
            {
                // Under Transactional the whole transaction is undone, so no entry stays marked as
                // done.
                if(commitOption == Option.Transactional)
                {
                    foreach(CommitObject c in objectsToCommit)
                    {
                        c.handled = false;
                    }
                }

                while(e.InnerException != null)
                {
                    e = e.InnerException;
                }
                
                allSuccess = false;

                LoggerFactory.Instance.CreateLogger().Log("CRUD", e, LogType.Error);

                if(e.Message.Contains("ZENVEDEX CUSTOM ERROR"))
                {
                    if(commitOption == Option.Transactional)
                        foreach (CommitObject co in objectsToCommit)
                            co.handled = false;

                    throw new ZenvedexCustomErrorException(e.Message.Substring(21, 36));
                }
                else
                {
                    if (commitOption == Option.Transactional)
                    {
                        foreach (CommitObject obj in objectsToCommit)
                            obj.handled = false;

                        if (hadTransaction)
                        {
                            throw new TransactionFailedException(cmdWithTransaction.Transaction, currentType, currentTable, e.Message);
                        }
                    }

                    if (commitOption == Option.ContinueOnFailure)
                    {
                        dontEndLoop = false;
                    }
                    else
                    {
                        throw new Exception("Commit failed", e);
                    }
                }
            }
            catch(Exception newE)
            {
                if (OnExceptionThrown != null)
                {
                    try
                    {
                        OnExceptionThrown(newE);
                    }
                    catch (Exception ex)
                    {
                        LoggerFactory.Instance.CreateLogger().Log("SqlObjectHandler", ex, LogType.Error);
                    }
                }

                // Stops the loop for every option except ContinueOnFailure.
                dontEndLoop = commitOption != Option.ContinueOnFailure;
            }

            return dontEndLoop;
        }

        /// <summary>
        /// Commits on the factory's shared connection, using a new command that is disposed
        /// afterwards; no progress is reported.
        /// </summary>
        public static bool Commit(Option commitOption)
        {
            bool returnVal;
            DbConnection conn = DatabaseFactory.Instance.GetSharedConnection();

            using (DbCommand cmd = DatabaseFactory.Instance.CreateCommand())
            {
                cmd.Connection = conn;
                returnVal = Commit(cmd, commitOption, null);
            }

            return returnVal;
        }

        public static bool Commit(DbCommand cmdWithTransaction)
        {
            return Commit(cmdWithTransaction, Option.Transactional, null);
        }

        /// <summary>
        /// Defaults to ContinueOnFailure, so one failing item does not stop the rest.
        /// </summary>
        public static bool Commit()
        {
            return Commit(Option.ContinueOnFailure);
        }

        /// <summary>
        /// Stores the arguments in static fields and returns a thread that has not been started;
        /// the caller must call Start. Throws if an earlier thread's command is still set.
        /// </summary>
        public static Thread GetCommitThread(DbCommand command, Option option, IProgressable progressable)
        {
            if (commandToCommitOn != null)
                throw new InvalidOperationException("Can't commit on more than one thread.");

            commandToCommitOn = command;
            optionsToCommitWith = option;
            progressableToNotify = progressable;

            Thread thread = new Thread(StartCommit);

            return thread;

        }

        /// <summary>
        /// Clears the command afterwards so another commit thread can be requested;
        /// optionsToCommitWith keeps its last value.
        /// </summary>
        private static void StartCommit()
        {
            Commit(commandToCommitOn, optionsToCommitWith, progressableToNotify);
            commandToCommitOn = null;
            progressableToNotify = null;
        }

    }
}
