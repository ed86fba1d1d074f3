/*
 * Queues database objects in one static list shared by all callers, then writes them as
 * inserts/updates or deletes in an order that follows their parent/child relations. Add, Remove,
 * SetItemHandled and Clear edit the queue, and Commit walks it. For each unhandled entry,
 * CommitSqlObject first writes queued commits whose Children include the entry's type, and
 * DeleteSqlObject first deletes queued deletes whose Parents include it. Each write sits between
 * the BeforeItemCommit and AfterItemCommit events, and Catch decides from the Option whether a
 * failure stops the run or is skipped. When a run ends, the handled flags of the entries still
 * queued are reset.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Zenvedex.Database;
using Zenvedex.Runtime;
using System.Collections;
using System.Linq;
using Zenvedex.Logging;
using System.Threading;

namespace Zenvedex.Database.Tools
{
	public static class SqlObjectHandler
	{
		static SqlObjectHandler()
		{
			objectsToCommit = new List<CommitObject>();
		}

		/// <summary>
		/// Transactional opens a transaction if the command has none and rolls it back on failure;
		/// NonTransactional stops at the first failure with no transaction; ContinueOnFailure logs
		/// the failure and moves on to the next entry.
		/// </summary>
		public enum Option { Transactional, NonTransactional, ContinueOnFailure }
		public enum Type { Commit, Delete };

		/// <summary>
		/// A handler sets cancel to true to skip the write; the entry is still marked handled and
		/// still counts a progress step. With several subscribers, the cancel value left by the
		/// last one invoked is the one used.
		/// </summary>
		public delegate void BeforeItemCommitDelegate(ISqlObject item, Type type, DbCommand cmdWithTransaction, out bool cancel);
		public static event BeforeItemCommitDelegate BeforeItemCommit;

		public delegate void AfterItemCommitDelegate(ISqlObject item, Type type, DbCommand cmdWithTransaction);
		public static event AfterItemCommitDelegate AfterItemCommit;

		public delegate void OnExceptionThrownDelegate(Exception ex);
		public static event OnExceptionThrownDelegate OnExceptionThrown;

		#region CommitObject
		/// <summary>
		/// Holds the queued object, its relational view and the pending operation; handled only has
		/// meaning within one Commit run.
		/// </summary>
		internal class CommitObject
		{
			internal ISqlObject tableObj;
			internal ISqlRelational relationObj;

			internal Type commitType;
			internal bool handled;

			internal CommitObject(object tableObj, Type commitType)
			{
				// Add passes only an ISqlObject, so an object that is not also ISqlRelational is
				// rejected with ZenvedexException when it is queued.
				if (!(tableObj is ISqlObject) || !(tableObj is ISqlRelational))
					throw new ZenvedexException("Object must be a ISqlObject and a ISqlRelational object");

				this.tableObj = tableObj as ISqlObject;
				relationObj = tableObj as ISqlRelational;
				this.commitType = commitType;
				handled = false;
			}

			internal CommitObject(ISqlObject tableObj, ISqlRelational relationalObj, Type commitType)
			{
				this.tableObj = tableObj;
				relationObj = relationalObj;
				this.commitType = commitType;
				handled = false;
			}
		}

		#endregion

		#region Objects to commit
		private static List<CommitObject> objectsToCommit;

		public static void Add(ISqlObject obj, Type commitType)
		{
			// SingleOrDefault throws if two entries match; because Add only appends when no Equals
			// match exists, each object has at most one entry.
			CommitObject key = objectsToCommit.SingleOrDefault(key2 => key2.tableObj.Equals(obj));
			if (key == null)
				objectsToCommit.Add(new CommitObject(obj, commitType));
			else
			{
				// A new object queued for commit and then deleted was never written, so its entry
				// is dropped; in every other case the latest operation wins, so Delete followed by
				// Commit leaves Commit.
				if (key.commitType == Type.Commit && key.tableObj.NewObject && commitType == Type.Delete)
					objectsToCommit.Remove(key);
				else
					key.commitType = commitType;
			}
		}
		public static void AddAll(IEnumerable<ISqlObject> objs, Type commitType)
		{
			foreach (ISqlObject obj in objs)
				Add(obj, commitType);
		}
		public static bool Remove(ISqlObject obj)
		{
			CommitObject key = objectsToCommit.SingleOrDefault(key2 => key2.tableObj.Equals(obj));
			if (key != null)
				return objectsToCommit.Remove(key);

			return false;
		}
		public static void Clear()
		{
			objectsToCommit.Clear();
		}
		/// <summary>
		/// A flagged entry is skipped by the next Commit run, which then clears the flag.
		/// </summary>
		public static void SetItemHandled(ISqlObject obj)
		{
			CommitObject key = objectsToCommit.SingleOrDefault(key2 => key2.tableObj.Equals(obj));
			if (key != null)
				key.handled = true;
		}
		#endregion

		#region Commit
		private static void CommitSqlObject(CommitObject obj, DbCommand cmdWithTransactoin, IProgressable progressable)
		{
			if (obj.handled)
				return;
			obj.handled = true;

			// The handled flag on each object stops the recursion from writing it twice. A cycle
			// in Children ends because an object is marked handled before it recurses.
			for (int i = 0; i < objectsToCommit.Count; i++)
			{
				CommitObject cobj = objectsToCommit[i];

				// A queued commit whose Children holds this object's type is its parent, so it is
				// written first; an order goes in before its order line.
				if (!cobj.handled && cobj.commitType == Type.Commit)
				{
					if (!cobj.handled && cobj.relationObj.Children.Contains(obj.tableObj.GetType()))
					{
						CommitSqlObject(cobj, cmdWithTransactoin, progressable);
					}
				}
			}
			bool cancel = CallBeforeItemCommit(obj, cmdWithTransactoin);
			
			if (cancel)
				obj.handled = true;
			else
			{
				obj.tableObj.Commit(cmdWithTransactoin);

				CallAfterItemCommit(obj, cmdWithTransactoin);

				obj.handled = true;
			}
			// One step per handled entry, matching the AddSteps count that Commit reports at the
			// start.
			if (progressable != null)
				progressable.Step();
		}

		private static void CallAfterItemCommit(CommitObject obj, DbCommand cmdWithTransaction)
		{
			if (AfterItemCommit != null)
			{
				try
				{
					// Handler exceptions are logged under "CRUD" and rethrown, so Commit treats
					// them like a failed write.
					AfterItemCommit(obj.tableObj, obj.commitType, cmdWithTransaction);
				}
				catch (Exception ex)
				{
					LoggerFactory.Instance.CreateLogger().Log("CRUD", ex, LogType.Error);
					throw ex;
				}
			}
		}

		private static bool CallBeforeItemCommit(CommitObject obj, DbCommand cmdWithTransaction)
		{
			bool cancel = false;
			if (BeforeItemCommit != null)
			{
				try
				{
					BeforeItemCommit(obj.tableObj, obj.commitType, cmdWithTransaction, out cancel);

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
		/// Marks the entry handled before recursing, then deletes queued deletes whose Parents hold
		/// this type (its children) first, so order lines go before their order. An entry joins
		/// objDeleted only when it is not cancelled.
		/// </summary>
		private static void DeleteSqlObject(CommitObject obj, DbCommand cmdWithTransactoin, List<CommitObject> objDeleted, IProgressable progressable)
		{
			obj.handled = true;
			foreach (CommitObject cobj in objectsToCommit)
			{
				if (!cobj.handled && cobj.commitType == Type.Delete)
				{
					if (!cobj.handled && cobj.relationObj.Parents.Contains(obj.tableObj.GetType()))
					{
						DeleteSqlObject(cobj, cmdWithTransactoin, objDeleted, progressable);
					}
				}
			}

			bool cancel = CallBeforeItemCommit(obj, cmdWithTransactoin);

			if (cancel)
				obj.handled = true;
			else
			{
				obj.tableObj.Delete(cmdWithTransactoin);

				CallAfterItemCommit(obj, cmdWithTransactoin);

				obj.handled = true;

				objDeleted.Add(obj);
			}

			if (progressable != null)
				progressable.Step();
		}

		/// <summary>
		/// Returns true for a new object queued for commit, any entry with changed properties
		/// whatever its operation, or an existing object queued for delete.
		/// </summary>
		public static bool HasChanges()
		{
			foreach (CommitObject obj in objectsToCommit)
			{
				
				if ((obj.tableObj.NewObject) && obj.commitType == Type.Commit)
				{
					return true;
				}

				if (obj.tableObj.ChangedProperties.Count > 0)
				{
					return true;
				}
				if ((!obj.tableObj.NewObject) && obj.commitType == SqlObjectHandler.Type.Delete)
				{
					return true;
				} 
			}
			return false;
		}
		public static bool Commit(DbCommand cmdWithTransaction, Option commitOption, IProgressable progressable)
		{
			if (progressable != null)
			{
				progressable.AddSteps(objectsToCommit.Count);
			}

			List<CommitObject> objDeleted = new List<CommitObject>(objectsToCommit.Count);

			bool allSuccess = true;
			bool hadTransaction = false;

			// hadTransaction records that the caller owns the transaction; this method then
			// neither commits nor rolls it back.
			if (commitOption == Option.Transactional)
			{
				if (cmdWithTransaction.Transaction == null)
					cmdWithTransaction.Transaction = cmdWithTransaction.Connection.BeginTransaction();
				else
					hadTransaction = true;
			}
		
			// Entries already written by recursion from earlier entries are handled and are
			// skipped here.
			for (int i = 0; i < objectsToCommit.Count; i++)
			{
				CommitObject obj = objectsToCommit[i];
					
				if (!obj.handled)
				{
					string currentTable = "";
					Type currentType = Type.Commit;

					try
					{
						// currentTable and currentType are set before the write so Catch can
						// report which table and operation failed.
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
						if (currentType == SqlObjectHandler.Type.Delete)
						{ //InvalidLookupException on delete means that some other entity has forced a delet on parent object (like deleting order with ordersDetails child objects. If ordersDetail succeeed, we don't have to try and delete order with DataObjectCommit
							CallAfterItemCommit(obj, cmdWithTransaction);
							obj.handled = true;
						}
						else
						{
							Exception excep = ex;
							if (Catch(cmdWithTransaction, commitOption, ref allSuccess, hadTransaction, currentTable, currentType, ref excep) == true)
								break;
						}
					}
					catch (Exception ex)
					{
						// Catch returns true when the run must stop and false when it should go on
						// to the next entry.
						if (Catch(cmdWithTransaction, commitOption, ref allSuccess, hadTransaction, currentTable, currentType, ref ex) == true)
							break;
					
					}
				}

			}


			// A transaction this method opened is committed only if every entry succeeded, and
			// rolled back otherwise.
			if (commitOption == Option.Transactional)
			{
				if (!hadTransaction)
				{
					if (allSuccess == true)
					{
						cmdWithTransaction.Transaction.Commit();
					}
					else if(cmdWithTransaction.Transaction != null)
					{
						cmdWithTransaction.Transaction.Rollback();
					}
				}
			}

			if (objDeleted != null)
			{
				// Deleted entries leave the queue, except after a failed transactional run, where
				// they stay queued to be tried again.
				if (allSuccess || commitOption != Option.Transactional)
				{
					foreach (CommitObject obj in objDeleted)
					{
						objectsToCommit.Remove(obj);
					}

				}
			}
			else if (allSuccess == true)
			{
				objectsToCommit.RemoveAll(key => key.commitType == Type.Delete);
			}

			// Committed entries stay queued, so resetting the flags makes the next Commit write
			// them again.
			foreach (CommitObject obj in objectsToCommit)
			{
				obj.handled = false;
			}
			if (progressable != null)
				progressable.Finish();

			return allSuccess;
		}

		private static bool Catch(DbCommand cmdWithTransaction, Option commitOption, ref bool allSuccess, bool hadTransaction, string currentTable, Type currentType, ref Exception e)
		{
			try
			{
				// In Transactional mode the whole run is undone, so every entry becomes pending
				// again.
				if (commitOption == Option.Transactional)
				{
					foreach (CommitObject obj in objectsToCommit)
						obj.handled = false;
				}
				// The innermost exception is the one logged and whose message is checked and
				// passed on.
				while (e.InnerException != null)
				{
					e = e.InnerException;
				}

				allSuccess = false;

				LoggerFactory.Instance.CreateLogger().Log("CRUD", e, LogType.Error);
				
				//Check for custom errors with stored procedures
				if (e.Message.Contains("ZENVEDEX CUSTOM ERROR"))
				{
					if (commitOption == Option.Transactional)
					{
						foreach (CommitObject obj in objectsToCommit)
							obj.handled = false;
					}
					
					throw new ZenvedexCustomErrorException(e.Message.Substring(21, 36));
				}

				if (commitOption == Option.Transactional)
				{
					foreach (CommitObject obj in objectsToCommit)
						obj.handled = false;

					// For a transaction the caller owns, the failure is reported as
					// TransactionFailedException with the table and operation.
					if (hadTransaction == true)
						throw new TransactionFailedException(cmdWithTransaction.Transaction, currentType, currentTable, e.Message);
				}

				if (commitOption == Option.ContinueOnFailure)
					return false;

				// Every exception thrown in this try, including the custom-error and transaction
				// ones, goes to OnExceptionThrown instead of escaping from Commit.
				throw new Exception("Commit failed", e);
			}
			catch (Exception errorCatchingException)
			{
				if(OnExceptionThrown != null)
				{
					try
					{
						OnExceptionThrown(errorCatchingException);
					}
					catch (Exception badExceptionDelegateException)
					{
						LoggerFactory.Instance.CreateLogger().Log("SqlObjectHandler", badExceptionDelegateException, LogType.Error);
					}
				}

				// True makes Commit break out of its loop; only ContinueOnFailure keeps the loop
				// going.
				return (commitOption != Option.ContinueOnFailure) ? true : false;
			}
		}

		/// <summary>
		///  Commits the changes to the database with the selected
		/// commit option from a new SqlCommand, and thus creating
		/// a new transaction
		/// </summary>
		/// <param name="commitOption"> Type of transaction of the updates
		/// , e.g. transactional or non-transactional. Committing objects with
		/// NonTransactional or ContinueOnFailure will not create a new transaction
		/// </param>
		/// <returns>
		/// Returns true if the all objects were managed to commit without error,
		/// otherwise returns false 
		/// </returns>
		public static bool Commit(Option commitOption)
		{
		
			// Uses the shared connection, so Transactional here opens a new transaction on that
			// connection.
			DbConnection conn = DatabaseFactory.Instance.GetSharedConnection();
			using (DbCommand cmd = DatabaseFactory.Instance.CreateCommand())
			{
				cmd.Connection = conn;

				return Commit(cmd, commitOption, null);
			}
		}

		/// <summary>
		/// Commits the changes to the database using the selected
		/// transaction from the SqlCommand, and thus commits 
		/// all the changes within the comming transaction
		/// </summary>
		/// <param name="cmdWithTransaction">Any DbCommand associated with a transaction</param>
		/// <returns>
		/// Returns true if the all objects were managed to commit without error,
		/// otherwise returns false 
		/// </returns>
		public static bool Commit(DbCommand cmdWithTransaction)
		{
			return Commit(cmdWithTransaction, Option.Transactional, null);
		}


		/// <summary>
		///  Commits the changes to the database with the
		/// ContinueOnFailure commit option
		/// </summary>
		/// <returns>
		/// Returns true if the all objects were managed to commit without error,
		/// otherwise returns false 
		/// </returns>
		public static bool Commit()
		{
			return Commit(Option.ContinueOnFailure);
		}


		/// <summary>
		/// These hold the arguments for the background commit; a non-null commandToCommitOn means a
		/// commit thread is pending or running.
		/// </summary>
		private static DbCommand commandToCommitOn;
		private static Option optionsToCommitWith;
		private static IProgressable progressableToNotify;

		public static Thread GetCommitThread(DbCommand command, Option option, IProgressable progressable)
		{
			if (commandToCommitOn != null)
				throw new InvalidOperationException("Can't commit on more than one thread.");

			commandToCommitOn = command;
			optionsToCommitWith = option;
			progressableToNotify = progressable;

			// The thread is returned unstarted; the caller must start it.
			Thread th = new Thread(StartCommit);
			return th;
		}

		private static void StartCommit()
		{
			Commit(commandToCommitOn, optionsToCommitWith, progressableToNotify);

			// Clearing the command after Commit returns lets GetCommitThread be called again.
			commandToCommitOn = null;
			progressableToNotify = null;
		}
		#endregion
	}
}
