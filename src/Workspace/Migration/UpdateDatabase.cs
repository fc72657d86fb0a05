/*
 * Runs batches of SQL text statements against a connection from the controller that
 * DbControllerFactory supplies, each batch inside one transaction. Statements can be queued with
 * PrepareSQL and run together by the parameterless RunSQL, or passed straight to RunSQL; either
 * way they execute in the given order and all commit or none does.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.DbController;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Fenvevo.Core.Workspace.Migration;
using log4net;
using System.Windows.Forms;

namespace Fenvevo.Core.Workspace.Migration
{
    public class UpdateDatabase
    {
        private IDbController controller = DbControllerFactory.GetDbController();
        
        private ILog logger = LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// Queue filled by PrepareSQL and emptied only after a parameterless RunSQL succeeds.
        /// </summary>
        private List<string> sqlScriptList = new List<string>();

        public void PrepareSQL(params string[] sqlScripts)
        {
            for (int i = 0; i < sqlScripts.Length; i++)
            {
                sqlScriptList.Add(sqlScripts[i]);
            }
        }

        public void RunSQL()
        {
            RunSQL(sqlScriptList.ToArray());

            // ClearAllSqlScripts returns true for every item, so this empties the queue; it is
            // skipped when RunSQL throws, leaving a failed batch queued together with anything
            // added later.
            sqlScriptList.RemoveAll(ClearAllSqlScripts);
        }

        public void RunSQL(params string[] sqlScripts)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("MigrateDatabase: starting RunSQL");
            }

            using (DbConnection SQLConnection = controller.CreateConnection())
            {
                using (DbCommand SQLCommand = SQLConnection.CreateCommand())
                {
                    DbTransaction transaction = null;
                    try
                    {
                        SQLConnection.Open();
                        // An empty array still opens the connection and commits an empty
                        // transaction.
                        transaction = SQLConnection.BeginTransaction();

                        SQLCommand.Connection = SQLConnection;
                        // The command must join the transaction; ADO.NET providers such as
                        // SqlClient reject a command on a connection with a pending transaction
                        // when its Transaction is unset.
                        SQLCommand.Transaction = transaction;

                        for (int i = 0; i < sqlScripts.Length; i++)
                        {
                            logger.DebugFormat("MigrateDatabase: RunSQL:[{0}/{1}]:{2}\n", i + 1, sqlScripts.Length, sqlScripts[i]);
                            SQLCommand.CommandText = sqlScripts[i];
                            SQLCommand.CommandType = CommandType.Text;
                            SQLCommand.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // transaction stays null when Open or BeginTransaction failed, so there is
                        // nothing to roll back.
                        if (transaction != null)
                        {
                            transaction.Rollback();
                        }
                        if (logger.IsErrorEnabled)
                        {
                            logger.Error("MigrateDatabase: RunSQL: " + ex.Message);
                            logger.Error("MigrateDatabase: RunSQL: " + ex.StackTrace);
                        }
                        // Rethrown after rollback so callers see the failure; the finally block
                        // still closes the connection.
                        throw ex;
                    }
                    finally
                    {
                        SQLConnection.Close();
                    }
                }
            }

            if (logger.IsDebugEnabled)
            {
                logger.Debug("MigrateDatabase: End of RunSQL");
            }
        }

        private bool ClearAllSqlScripts(string s)
        {
            return true;
        }
    }
}
