/*
 * Holds one SQLite connection for the whole program. The first GetSQLiteConnection call builds the
 * connection string, opens the connection, runs the embedded schema and caches the connection;
 * later calls return the cached object. BeginTransaction needs that connection opened first, and
 * CloseConnection commits the last transaction before closing.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Text;
using JALTANIX.Logging;
using IRManager.Configuration;

namespace IRManager.Persistance.Factories
{
    class DBFactory
    {
        private static SQLiteConnection _connection;

        private static SQLiteTransaction _transaction;

        /// <summary>
        /// Manifest resource name of the embedded schema script; it must match the name the build
        /// gives Schema.sql.
        /// </summary>
        private const string SCHEMA_RESOURCE = "IRManager.Persistance.Schema.sql";


        private DBFactory()
        {
            
        }

        /// <summary>
        /// Synchronized on a static method locks on the type, so two threads cannot both open a
        /// connection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static SQLiteConnection GetSQLiteConnection()
        {
            if (_connection == null)
            {
                try
                {
                    _connection = new SQLiteConnection(GetConnectionString());

                    _connection.Open();

                    CreateMissingTables();

                    Logger logger = new Logger(typeof(DBFactory));
                    logger.LogInfoMessage(_connection.State.ToString());
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    // On failure the error reaches the caller; the next call tries to open again
                    // because the field stays null.
                    _connection = null;
                    throw;
                }
            }

            return _connection;
        }


        public static void CloseConnection()
        {
            if (_transaction != null)
            {
                _transaction.Commit();
            }

            if (_connection != null)
            {
                // _connection is not set back to null, so a later GetSQLiteConnection returns this
                // closed object instead of opening a new one.
                _connection.Close();
            }
        }

        public static SQLiteTransaction BeginTransaction()
        {
            // Needs GetSQLiteConnection to have run first, since _connection is null until then.
            _transaction = _connection.BeginTransaction();
            return _transaction;
        }

        /// <summary>
        /// Runs the schema embedded in the program, whose statements create only the tables and
        /// indexes that are missing.
        /// </summary>
        private static void CreateMissingTables()
        {
            using (Stream stream = typeof(DBFactory).Assembly.GetManifestResourceStream(SCHEMA_RESOURCE))
            using (StreamReader reader = new StreamReader(stream))
            {
                SQLiteCommand command = new SQLiteCommand(reader.ReadToEnd(), _connection);
                command.ExecuteNonQuery();
            }
        }

        private static string GetConnectionString()
        {
            StringBuilder connectionString = new StringBuilder();

            connectionString.Append("Data Source=");
            // A directory "dir" and the name "ir.db" give "Data Source=dir\ir.db;" followed by the
            // options.
            connectionString.Append(Constants.DIRECTORY_PATH);
            connectionString.Append("\\");
            connectionString.Append(Constants.DATABASE_NAME);
            // foreign keys=True makes SQLite enforce foreign keys such as composants.fk_positions,
            // and journal mode=OFF keeps no rollback journal.
            connectionString.Append(";UseUTF8Encoding=True;foreign keys=True;journal mode=OFF");

            return connectionString.ToString();
        }
    }
}
