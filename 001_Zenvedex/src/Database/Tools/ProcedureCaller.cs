/*
 * Wrappers over stored procedures: each method builds its DbParameters from
 * DatabaseFactory.Instance, runs the procedure through a fresh ISqlHelper as a non-query or
 * scalar, and copies InputOutput values back into ref arguments. Most methods take a
 * transactionOrNull. When it is null, the call runs on the factory's shared connection. When it is
 * given, the call runs inside the caller's transaction and the caller decides whether to commit or
 * roll back. ssl_VMVoyInsertVMVoyagePort is different: with no transaction it begins, commits or
 * rolls back its own transaction on the shared connection. In the ssl_ methods, a ref argument
 * changes only when the procedure returns something other than DBNull; otherwise it keeps the
 * value the caller passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;


namespace Zenvedex.Database.Tools
{
    public static class ProcedureCaller
    {
         /// <summary>
         /// Sends SoftwareTask as input and oCoreTaskID as an InputOutput value. A DBNull
         /// CoreTaskID leaves the caller's oCoreTaskID as it was, so the caller can tell "no link
         /// found" by seeding a sentinel before the call.
         /// </summary>
         public static void ssl_GetLinkedCoreTaskID ( int SoftwareTask, ref int oCoreTaskID, DbTransaction transactionOrNull )
        {

            DatabaseFactory factory = DatabaseFactory.Instance;           
            ISqlHelper DatabaseHelper = factory.CreateSqlHelper();
           
            DbParameter parPARAM_1 = factory.CreateParameter();
            parPARAM_1.ParameterName = "SoftwareTaskID";
            parPARAM_1.Value = SoftwareTask;
          
            DbParameter parPARAM_2  = DatabaseFactory.Instance.CreateParameter();
            parPARAM_2.ParameterName = "CoreTaskID";
            // The current oCoreTaskID becomes the input half of the InputOutput parameter, so its
            // type is inferred from the int passed in.
            parPARAM_2.Value = oCoreTaskID;
            parPARAM_2.Direction = ParameterDirection.InputOutput;
            
            if (transactionOrNull == null)
            {
                 DbConnection connection =  DatabaseFactory.Instance.GetSharedConnection();
                 DatabaseHelper.ExecuteNonQuery( connection, CommandType.StoredProcedure, "ssl_GetLinkedCoreTaskID",new DbParameter[] {parPARAM_1, parPARAM_2});
            }
            else
            {
                DatabaseHelper.ExecuteNonQuery(transactionOrNull,CommandType.StoredProcedure, "ssl_GetLinkedCoreTaskID", new DbParameter[] { parPARAM_1, parPARAM_2 });
            }

            // The (Int32) cast unboxes, so the procedure must hand back an int-typed value here;
            // any other boxed type would throw InvalidCastException.
            if (!parPARAM_2.Value.Equals(DBNull.Value)) {oCoreTaskID = (Int32)(parPARAM_2.Value);}
        }

        /// <summary>
        /// Sends the voyage ID, four Byte change flags and three optional values to
        /// ssl_VMVoyageUpdateLinkedVoyageData; there are no output parameters and nothing is read
        /// back.
        /// </summary>
        public static void ssl_VMVoyageUpdateLinkedVoyageData(Int32 VoyageId, Byte PortChange, Byte ScheduleChange, Byte CargoLink, Byte CargoChange, Int32? FromSequence, Int32? OperatingCargoId, byte? fromLinkedVoyage, DbTransaction transactionOrNull)
        {


            DatabaseFactory factory = DatabaseFactory.Instance;
            ISqlHelper DatabaseHelper = factory.CreateSqlHelper();
            // Parameters go into this list in the order they are added: VoyageId, PortChange,
            // ScheduleChange, CargoLink, CargoChange, FromSequence, OperatingCargoId,
            // fromLinkedVoyage. The list becomes an array at the call.
            List<DbParameter> Parameters = new List<DbParameter>();


            DbParameter parVoyageId = factory.CreateParameter();
            parVoyageId.ParameterName = "VoyageId";
            parVoyageId.Value = VoyageId;
            Parameters.Add(parVoyageId);

            DbParameter parPortChange = factory.CreateParameter();
            parPortChange.ParameterName = "PortChange";
            parPortChange.Value = PortChange;
            Parameters.Add(parPortChange);

            DbParameter parScheduleChange = factory.CreateParameter();
            parScheduleChange.ParameterName = "ScheduleChange";
            parScheduleChange.Value = ScheduleChange;
            Parameters.Add(parScheduleChange);

            DbParameter parCargoLink = factory.CreateParameter();
            parCargoLink.ParameterName = "CargoLink";
            parCargoLink.Value = CargoLink;
            Parameters.Add(parCargoLink);

            DbParameter parCargoChange = factory.CreateParameter();
            parCargoChange.ParameterName = "CargoChange";
            parCargoChange.Value = CargoChange;
            Parameters.Add(parCargoChange);

            DbParameter parFromSequence = factory.CreateParameter();
            parFromSequence.ParameterName = "FromSequence";
            // A missing FromSequence is sent as 1, not as NULL, unlike the two optional values
            // below; e.g. null gives FromSequence = 1, and 5 gives 5.
            if (!FromSequence.HasValue)
            {
                FromSequence = 1;
            }
            parFromSequence.Value = FromSequence.Value;
            Parameters.Add(parFromSequence);


            DbParameter parOperatingCargoId = factory.CreateParameter();
            parOperatingCargoId.ParameterName = "OperatingCargoId";
            // A null OperatingCargoId goes out as DBNull, so the procedure receives SQL NULL
            // rather than a default number.
            if (!OperatingCargoId.HasValue )
            {

                parOperatingCargoId.Value = DBNull.Value;
            }
            else
            {
                parOperatingCargoId.Value = OperatingCargoId.Value;
            }
            Parameters.Add(parOperatingCargoId);

            DbParameter parFromLV = factory.CreateParameter();
            parFromLV.ParameterName = "fromLinkedVoyage";
            // Boxing a byte? that has a value stores a plain byte, so the provider sees a Byte; a
            // null goes out as DBNull like OperatingCargoId.
            if (fromLinkedVoyage == null)
            {

                parFromLV.Value = DBNull.Value;
            }
            else
            {

                parFromLV.Value = fromLinkedVoyage;
            }

            Parameters.Add(parFromLV);

            // Unlike the insert-port method, no transaction is begun here. Without one, the update
            // runs on its own on the shared connection.
            if (transactionOrNull == null)
            {
                DbConnection connection = DatabaseFactory.Instance.GetSharedConnection();
                DatabaseHelper.ExecuteNonQuery(connection, CommandType.StoredProcedure, "ssl_VMVoyageUpdateLinkedVoyageData", Parameters.ToArray());
            }
            else
            {
                DatabaseHelper.ExecuteNonQuery(transactionOrNull, CommandType.StoredProcedure, "ssl_VMVoyageUpdateLinkedVoyageData", Parameters.ToArray());
            }
        }

        public static int GetNextID(string spName, int step, System.Data.Common.DbTransaction transactionOrNull)
        {
            ISqlHelper DatabaseHelper = DatabaseFactory.Instance.CreateSqlHelper();

            DbParameter param1 = DatabaseFactory.Instance.CreateParameter();
            param1.ParameterName = "@step";
            param1.Value = step;

            DbParameter param2 = DatabaseFactory.Instance.CreateParameter();
            param2.ParameterName = "@no";
            // @no is InputOutput but is given no input Value, so its DbType is set to Int32
            // explicitly; the provider cannot infer the type from a value.
            param2.Direction = ParameterDirection.InputOutput;
            param2.DbType = DbType.Int32;

            if (transactionOrNull == null)
            {
                DbConnection connection = DatabaseFactory.Instance.GetSharedConnection();
                DatabaseHelper.ExecuteNonQuery(connection, CommandType.StoredProcedure, spName, new DbParameter[] { param1, param2 });
            }
            else
            {
                DatabaseHelper.ExecuteNonQuery(transactionOrNull, CommandType.StoredProcedure, spName, new DbParameter[] { param1, param2 });
            }

            // The value is unboxed straight to int. The procedure must therefore set @no, because
            // a DBNull here makes the cast throw.
            return (int)param2.Value;
        }


        public static bool ssl_CCCanModifyCargoContractRef(string numberDoesNothing)
        {
            ISqlHelper DatabaseHelper = DatabaseFactory.Instance.CreateSqlHelper();

            DbParameter param1 = DatabaseFactory.Instance.CreateParameter();
            param1.ParameterName = "@iNumber";
            param1.Value = numberDoesNothing;

            // ExecuteScalar yields the first column of the first row. The (Int32) cast requires an
            // int result, and a null or DBNull result throws.
            Int32 retVal = (Int32)DatabaseHelper.ExecuteScalar(DatabaseFactory.Instance.GetSharedConnection(), CommandType.StoredProcedure, "ssl_CCCanModifyCargoContractRef", new DbParameter[] { param1 });
            return retVal == 1;
        }


        /// <summary>
        /// Runs ssl_VMVoyInsertVMVoyagePort with seven input values and six InputOutput values.
        /// After it runs, the ETA, arrival, ETS and sailing times, the port ID and the inserted
        /// flag are returned through the ref arguments.
        /// </summary>
        public static void ssl_VMVoyInsertVMVoyagePort(int VMVoyage, string PortName, string Zone, char Activity, int? AfterPort,
                                               int ExtraDays, bool ModifyName,
                                               ref DateTime oETA, ref DateTime oArrived, ref DateTime oETS, ref DateTime oSailed,
                                               ref int oVMVoyagePort, ref bool oInserted,
                                               DbTransaction transactionOrNull)
        {
            ISqlHelper DatabaseHelper = DatabaseFactory.Instance.CreateSqlHelper();

            DbParameter parVMVoyage = DatabaseFactory.Instance.CreateParameter();
            parVMVoyage.ParameterName = "VMVoyage";
            parVMVoyage.Value = VMVoyage;

            DbParameter parPortName = DatabaseFactory.Instance.CreateParameter();
            parPortName.ParameterName = "PortName";
            parPortName.Value = PortName;

            DbParameter parZone = DatabaseFactory.Instance.CreateParameter();
            parZone.ParameterName = "Zone";
            parZone.Value = Zone;

            DbParameter parActivity = DatabaseFactory.Instance.CreateParameter();
            parActivity.ParameterName = "Activity";
            parActivity.Value = Activity;

            DbParameter parAfterPort = DatabaseFactory.Instance.CreateParameter();
            parAfterPort.ParameterName = "AfterPort";
            // A null AfterPort is sent as DBNull.
            parAfterPort.Value = (object)AfterPort ?? DBNull.Value;

            DbParameter parExtraDays = DatabaseFactory.Instance.CreateParameter();
            parExtraDays.ParameterName = "ExtraDays";
            parExtraDays.Value = ExtraDays;

            DbParameter parModifyName = DatabaseFactory.Instance.CreateParameter();
            parModifyName.ParameterName = "ModifyName";
            parModifyName.Value = ModifyName;

            // The six o-prefixed parameters are InputOutput: the caller's current ref values go
            // in, and whatever the procedure leaves in them is read back after execution.
            DbParameter p_oETA = DatabaseFactory.Instance.CreateParameter();
            p_oETA.ParameterName = "oETA";
            p_oETA.Value = oETA;
            p_oETA.Direction = ParameterDirection.InputOutput;

            DbParameter p_oArrived = DatabaseFactory.Instance.CreateParameter();
            p_oArrived.ParameterName = "oArrived";
            p_oArrived.Value = oArrived;
            p_oArrived.Direction = ParameterDirection.InputOutput;

            DbParameter p_oETS = DatabaseFactory.Instance.CreateParameter();
            p_oETS.ParameterName = "oETS";
            p_oETS.Value = oETS;
            p_oETS.Direction = ParameterDirection.InputOutput;

            DbParameter p_oSailed = DatabaseFactory.Instance.CreateParameter();
            p_oSailed.ParameterName = "oSailed";
            p_oSailed.Value = oSailed;
            p_oSailed.Direction = ParameterDirection.InputOutput;

            DbParameter p_oVMVoyagePort = DatabaseFactory.Instance.CreateParameter();
            p_oVMVoyagePort.ParameterName = "oVMVoyagePort";
            p_oVMVoyagePort.Value = oVMVoyagePort;
            p_oVMVoyagePort.Direction = ParameterDirection.InputOutput;

            DbParameter p_oInserted = DatabaseFactory.Instance.CreateParameter();
            p_oInserted.ParameterName = "oInserted";
            p_oInserted.Value = oInserted;            
            // Only oInserted gets an explicit DbType (Boolean). The other outputs take their type
            // from the DateTime or int values passed in.
            p_oInserted.DbType = DbType.Boolean;
            p_oInserted.Direction = ParameterDirection.InputOutput;


            // With no transaction passed, the method owns one on the shared connection: it begins
            // it here, commits it after reading the outputs, and rolls it back on failure. A
            // passed transaction is never committed or rolled back here.
            DbTransaction trans = null;
            if (transactionOrNull == null)
            {
                DbConnection connection = DatabaseFactory.Instance.GetSharedConnection();
                trans = connection.BeginTransaction();                   
            }
            else
            {
                trans = transactionOrNull;
            }

            try
            {
                DatabaseHelper.ExecuteNonQuery(trans, CommandType.StoredProcedure, "ssl_VMVoyInsertVMVoyagePort", new DbParameter[] { parVMVoyage, parPortName, parZone, parActivity, parAfterPort,
                                                                                                                     parExtraDays, parModifyName, p_oETA, p_oArrived, p_oETS, p_oSailed, p_oVMVoyagePort, p_oInserted });
                // The ref arguments are written before the commit. If the commit then throws, they
                // still hold the returned values while the exception propagates.
                if (!p_oInserted.Value.Equals(DBNull.Value)) { oInserted = (Boolean)(p_oInserted.Value); }
                if (!p_oVMVoyagePort.Value.Equals(DBNull.Value)) { oVMVoyagePort = (Int32)(p_oVMVoyagePort.Value); }
                if (!p_oArrived.Value.Equals(DBNull.Value)) { oArrived = (DateTime)(p_oArrived.Value); }
                if (!p_oETA.Value.Equals(DBNull.Value)) { oETA = (DateTime)(p_oETA.Value); }
                if (!p_oETS.Value.Equals(DBNull.Value)) { oETS = (DateTime)(p_oETS.Value); }
                if (!p_oSailed.Value.Equals(DBNull.Value)) { oSailed = (DateTime)(p_oSailed.Value); }

                if (transactionOrNull == null)
                {
                    trans.Commit();
                }
                
            }
            catch
            {
                // Rollback and the connection close apply only to a transaction this method began;
                // a caller's transaction is left for the caller to roll back. The bare throw
                // rethrows the original exception with its stack trace.
                if (transactionOrNull == null && trans !=null)
                {
                    trans.Rollback();
                    if (trans.Connection.State != ConnectionState.Closed)
                    {
                        trans.Connection.Close();
                    }
                }
                throw;
            }            
        }
        /// <summary>
        /// Looks up a setting by description, module, organisation and user code. oSetting and
        /// oSettingType go in and come back, and each changes only when the procedure returns a
        /// non-null value.
        /// </summary>
        public static void ssl_ResolveSetting(string iDesc, string iModule, int iOrganisation, string iUsrCode, ref string oSetting, ref Byte oSettingType, DbTransaction transactionOrNull)
        {

            DatabaseFactory factory = DatabaseFactory.Instance;
            ISqlHelper DatabaseHelper = factory.CreateSqlHelper();         

            DbParameter parPARAM_1 = factory.CreateParameter();
            parPARAM_1.ParameterName = "iDesc";
            // The input strings get declared lengths: 30 for iDesc and iModule, and 4 for
            // iUsrCode.
            parPARAM_1.Size = 30;
            parPARAM_1.Value = iDesc;

            DbParameter parPARAM_2 = factory.CreateParameter();
            parPARAM_2.ParameterName = "iModule";
            parPARAM_2.Value = iModule;
            parPARAM_2.Size = 30;

            DbParameter parPARAM_3 = factory.CreateParameter();
            parPARAM_3.ParameterName = "iOrganisation";
            parPARAM_3.Value = iOrganisation ;

            DbParameter parPARAM_4 = factory.CreateParameter();
            parPARAM_4.ParameterName = "iUsrCode";
            parPARAM_4.Size = 4;
            parPARAM_4.Value = iUsrCode;

            DbParameter parPARAM_5 = factory.CreateParameter();
            parPARAM_5.ParameterName = "oSetting";
            parPARAM_5.Size = 255;
            // Size and DbType are set because oSetting may come in null or shorter than the
            // returned setting, so the output's type and length cannot be taken from the input
            // value. 255 is the room left for the value coming back.
            parPARAM_5.DbType = DbType.String;
            parPARAM_5.Value = oSetting;
            parPARAM_5.Direction = ParameterDirection.InputOutput;

            DbParameter parPARAM_6 = factory.CreateParameter();
            parPARAM_6.ParameterName = "oSettingType";
            parPARAM_6.Value = oSettingType;
            parPARAM_6.Direction = ParameterDirection.InputOutput;

            if (transactionOrNull == null)
            {
                DatabaseHelper.ExecuteNonQuery(DatabaseFactory.Instance.GetSharedConnection(), CommandType.StoredProcedure, "ssl_ResolveSetting", new DbParameter[] { parPARAM_1, parPARAM_2, parPARAM_3, parPARAM_4, parPARAM_5, parPARAM_6 });
            }
            else
            {
                DatabaseHelper.ExecuteNonQuery(transactionOrNull, CommandType.StoredProcedure, "ssl_ResolveSetting", new DbParameter[] { parPARAM_1, parPARAM_2, parPARAM_3, parPARAM_4, parPARAM_5, parPARAM_6 });
            }

            // The casts need the procedure to return a string and a Byte; each output is checked
            // for DBNull on its own.
            if (!parPARAM_5.Value.Equals(DBNull.Value)) { oSetting = (string)(parPARAM_5.Value); }
            if (!parPARAM_6.Value.Equals(DBNull.Value)) { oSettingType = (Byte)(parPARAM_6.Value); }
        }

        /// <summary>
        /// Same lookup as ssl_ResolveSetting, keyed by profit centre, with a permission check
        /// returned in oHasPerm. A null iProfitCentre is sent as DBNull.
        /// </summary>
        public static void ssl_ResolvePermission(string iDesc, string iModule, int? iProfitCentre, string iUsrCode, ref string oSetting, ref Byte oSettingType, int iPermID, int iPermAttribute, ref Byte oHasPerm, DbTransaction transactionOrNull)
        {

            DatabaseFactory factory = DatabaseFactory.Instance;
            ISqlHelper DatabaseHelper = factory.CreateSqlHelper();         

            // Parameter names here carry the @ prefix, while ssl_ResolveSetting passes bare names
            // to its procedure.
            DbParameter parPARAM_11 = factory.CreateParameter();
            parPARAM_11.ParameterName = "@iDesc";
            parPARAM_11.Value = iDesc;
            parPARAM_11.Size = 30;

            DbParameter parPARAM_2 = factory.CreateParameter();
            parPARAM_2.ParameterName = "@iModule";
            parPARAM_2.Value = iModule;
            parPARAM_2.Size = 30;

            DbParameter parPARAM_3 = factory.CreateParameter();
            parPARAM_3.ParameterName = "@iProfitCentre";
            parPARAM_3.Value = (object)iProfitCentre ?? DBNull.Value;

            DbParameter parPARAM_4 = factory.CreateParameter();
            parPARAM_4.ParameterName = "@iUsrCode";
            parPARAM_4.Value = iUsrCode;
            parPARAM_4.Size = 4;

            DbParameter parPARAM_5 = factory.CreateParameter();
            parPARAM_5.ParameterName = "@oSetting";
            parPARAM_5.Value = oSetting;
            parPARAM_5.Size =255;
            parPARAM_5.DbType = DbType.String;
            parPARAM_5.Direction = ParameterDirection.InputOutput;

            DbParameter parPARAM_6 = factory.CreateParameter();
            parPARAM_6.ParameterName = "@oSettingType";
            parPARAM_6.Value = oSettingType;
            parPARAM_6.Direction = ParameterDirection.InputOutput;

            DbParameter parPARAM_7 = factory.CreateParameter();
            parPARAM_7.ParameterName = "@iPermID";
            parPARAM_7.Value = iPermID;

            DbParameter parPARAM_8 = factory.CreateParameter();
            parPARAM_8.ParameterName = "@iPermAttribute";
            parPARAM_8.Value = iPermAttribute;

            DbParameter parPARAM_9 = factory.CreateParameter();
            parPARAM_9.ParameterName = "@oHasPerm";
            // oHasPerm has its DbType set to Byte explicitly, while oSettingType still takes its
            // type from the Byte passed in.
            parPARAM_9.DbType = DbType.Byte;
            parPARAM_9.Value = oHasPerm;
            parPARAM_9.Direction = ParameterDirection.InputOutput;

            if (transactionOrNull == null)
            {
                DatabaseHelper.ExecuteNonQuery(DatabaseFactory.Instance.GetSharedConnection(), CommandType.StoredProcedure, "ssl_ResolvePermission", new DbParameter[] { parPARAM_11, parPARAM_2, parPARAM_3, parPARAM_4, parPARAM_5, parPARAM_6, parPARAM_7, parPARAM_8, parPARAM_9 });
            }
            else
            {
                DatabaseHelper.ExecuteNonQuery(transactionOrNull, CommandType.StoredProcedure, "ssl_ResolvePermission", new DbParameter[] { parPARAM_11, parPARAM_2, parPARAM_3, parPARAM_4, parPARAM_5, parPARAM_6, parPARAM_7, parPARAM_8, parPARAM_9 });
            }

            if (!parPARAM_5.Value.Equals(DBNull.Value)) { oSetting = (string)(parPARAM_5.Value); }
            if (!parPARAM_6.Value.Equals(DBNull.Value)) { oSettingType = (Byte)(parPARAM_6.Value); }
            // The three outputs update independently: a DBNull oHasPerm keeps the caller's value
            // even when oSetting and oSettingType change.
            if (!parPARAM_9.Value.Equals(DBNull.Value)) { oHasPerm = (Byte)(parPARAM_9.Value); }
        }

        /// <summary>
        /// Sends a table name, a column name and three numbers to ssl_NotifyFRMChange. Nothing is
        /// read back, and with no transaction the call runs on its own on the shared connection.
        /// </summary>
        public static void ssl_NotifyFRMChange(string iTableName, string iColumnName, int iFixtureID, int iOptionNo, int iVoyageNo, DbTransaction transactionOrNull)
        {
            ISqlHelper DatabaseHelper = DatabaseFactory.Instance.CreateSqlHelper();

            DatabaseFactory factory = DatabaseFactory.Instance;
            // The parameters are built into a list in procedure-argument order, and the list
            // becomes an array at the call.
            List<DbParameter> parameters = new List<DbParameter>();

            DbParameter parPARAM_1 = factory.CreateParameter();
            parPARAM_1.ParameterName = "@iTableName";
            parPARAM_1.Value = iTableName;
            parameters.Add(parPARAM_1);

            DbParameter parPARAM_2 = factory.CreateParameter();
            parPARAM_2.ParameterName = "@iColumnName";
            parPARAM_2.Value = iColumnName;
            parameters.Add(parPARAM_2);

            DbParameter parPARAM_3 = factory.CreateParameter();
            parPARAM_3.ParameterName = "@iFixtureID";
            parPARAM_3.Value = iFixtureID;
            parameters.Add(parPARAM_3);

            DbParameter parPARAM_4 = factory.CreateParameter();
            parPARAM_4.ParameterName = "@iOptionNo";
            parPARAM_4.Value = iOptionNo;
            parameters.Add(parPARAM_4);

            DbParameter parPARAM_5 = factory.CreateParameter();
            parPARAM_5.ParameterName = "@iVoyageNo";
            parPARAM_5.Value = iVoyageNo;
            parameters.Add(parPARAM_5);


            if (transactionOrNull == null)
            {
                DatabaseHelper.ExecuteNonQuery(factory.GetSharedConnection(), CommandType.StoredProcedure, "ssl_NotifyFRMChange", parameters.ToArray());
            }
            else
            {
                DatabaseHelper.ExecuteNonQuery(transactionOrNull, CommandType.StoredProcedure, "ssl_NotifyFRMChange", parameters.ToArray());
            }
        }
    }



   

}
