/*
 * Lets tests run Entity Framework code with no database by registering itself as a global command
 * and connection interceptor. Opening and closing are suppressed, and the state change is reported
 * to Entity Framework by hand. StateGot then answers Open for each connection marked open. The
 * first reader, scalar or non-query command is recorded in Sql and aborted with SqlCaptured. Of
 * wraps this in a using block: it expects the call to fail and exactly one command to have been
 * captured.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Reflection;

namespace TopTrack.Business.Tests
{
    /// <summary>
    /// Follows a service call to the database without one: the connection is never opened, and the
    /// first command the service sends is kept in Sql and stopped there with a SqlCaptured exception.
    /// </summary>
    public sealed class SqlCapture : DbCommandInterceptor, IDbConnectionInterceptor, IDisposable
    {
        /// <summary>
        /// Holds the command texts in capture order; Of needs exactly one.
        /// </summary>
        public readonly List<string> Sql = new List<string>();
        /// <summary>
        /// Connections marked open by Opening; the real connections stay closed.
        /// </summary>
        private readonly HashSet<DbConnection> mOpen = new HashSet<DbConnection>();

        /// <summary>
        /// DbInterception is process-wide, so while an instance lives it intercepts every context,
        /// and Dispose must unregister it.
        /// </summary>
        public SqlCapture() { DbInterception.Add(this); }

        public void Dispose() { DbInterception.Remove(this); }

        public class SqlCaptured : Exception { }

        /// <summary>Runs the service call up to its first command and returns the SQL of that command.</summary>
        public static string Of(Action inCall)
        {
            using (var lCapture = new SqlCapture())
            {
                // The call must fail, normally because of SqlCaptured, possibly wrapped by Entity
                // Framework; the exception type is not checked here.
                Xunit.Assert.ThrowsAny<Exception>(inCall);
                // A second command is impossible after the first throw, so zero commands means the
                // call failed before reaching the database.
                Xunit.Assert.Single(lCapture.Sql);
                return lCapture.Sql[0];
            }
        }

        public override void ReaderExecuting(DbCommand inCommand, DbCommandInterceptionContext<DbDataReader> inContext) { Stop(inCommand); }
        public override void ScalarExecuting(DbCommand inCommand, DbCommandInterceptionContext<object> inContext) { Stop(inCommand); }
        public override void NonQueryExecuting(DbCommand inCommand, DbCommandInterceptionContext<int> inContext) { Stop(inCommand); }

        private void Stop(DbCommand inCommand)
        {
            Sql.Add(inCommand.CommandText);
            // Throwing in the Executing hook stops the command before it reaches the provider.
            throw new SqlCaptured();
        }

        /// <summary>Opening and closing are left out; Entity Framework is told of them as a real connection would.</summary>
        public void Opening(DbConnection inConnection, DbConnectionInterceptionContext inContext) { Switch(inConnection, inContext, ConnectionState.Closed, ConnectionState.Open); }
        /// <summary>
        /// The same Switch logic handles closing, in reverse.
        /// </summary>
        public void Closing(DbConnection inConnection, DbConnectionInterceptionContext inContext) { Switch(inConnection, inContext, ConnectionState.Open, ConnectionState.Closed); }

        private void Switch(DbConnection inConnection, DbConnectionInterceptionContext inContext, ConnectionState inFrom, ConnectionState inTo)
        {
            // SuppressExecution skips the real Open or Close, so no server is contacted.
            inContext.SuppressExecution();
            if (inTo == ConnectionState.Open) mOpen.Add(inConnection); else mOpen.Remove(inConnection);
            // Raises the protected OnStateChange through reflection, so listeners of StateChange,
            // such as Entity Framework, see the transition as for a real connection.
            typeof(DbConnection).GetMethod("OnStateChange", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inConnection, new object[] { new StateChangeEventArgs(inFrom, inTo) });
        }
        /// <summary>
        /// The real State stays Closed, so it is overridden to Open for connections marked open;
        /// otherwise Entity Framework would see the open as failed.
        /// </summary>
        public void StateGot(DbConnection inConnection, DbConnectionInterceptionContext<ConnectionState> inContext) { if (mOpen.Contains(inConnection)) inContext.Result = ConnectionState.Open; }

        public void BeginningTransaction(DbConnection c, BeginTransactionInterceptionContext i) { }
        public void BeganTransaction(DbConnection c, BeginTransactionInterceptionContext i) { }
        public void Closed(DbConnection c, DbConnectionInterceptionContext i) { }
        public void ConnectionStringGetting(DbConnection c, DbConnectionInterceptionContext<string> i) { }
        public void ConnectionStringGot(DbConnection c, DbConnectionInterceptionContext<string> i) { }
        public void ConnectionStringSetting(DbConnection c, DbConnectionPropertyInterceptionContext<string> i) { }
        public void ConnectionStringSet(DbConnection c, DbConnectionPropertyInterceptionContext<string> i) { }
        public void ConnectionTimeoutGetting(DbConnection c, DbConnectionInterceptionContext<int> i) { }
        public void ConnectionTimeoutGot(DbConnection c, DbConnectionInterceptionContext<int> i) { }
        public void DatabaseGetting(DbConnection c, DbConnectionInterceptionContext<string> i) { }
        public void DatabaseGot(DbConnection c, DbConnectionInterceptionContext<string> i) { }
        public void DataSourceGetting(DbConnection c, DbConnectionInterceptionContext<string> i) { }
        public void DataSourceGot(DbConnection c, DbConnectionInterceptionContext<string> i) { }
        public void Disposing(DbConnection c, DbConnectionInterceptionContext i) { }
        public void Disposed(DbConnection c, DbConnectionInterceptionContext i) { }
        public void EnlistingTransaction(DbConnection c, EnlistTransactionInterceptionContext i) { }
        public void EnlistedTransaction(DbConnection c, EnlistTransactionInterceptionContext i) { }
        public void Opened(DbConnection c, DbConnectionInterceptionContext i) { }
        public void ServerVersionGetting(DbConnection c, DbConnectionInterceptionContext<string> i) { }
        /// <summary>
        /// Answers with a fixed server version, since the unopened connection has none to report.
        /// </summary>
        public void ServerVersionGot(DbConnection c, DbConnectionInterceptionContext<string> i) { i.Result = "11.00.0000"; }
        public void StateGetting(DbConnection c, DbConnectionInterceptionContext<ConnectionState> i) { }
    }
}
