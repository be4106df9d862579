/*
 * Maps Component objects to rows of the Composants table in SQLite, covering insert, update,
 * delete and several lookups. Every method gets a connection from Factories.DBFactory, builds a
 * command from one of the query strings held in the fields, binds values as named parameters and
 * runs it. Writes store the Number of the component's IRCode, Positioning and Mode as foreign
 * keys. Reads select only numero, so the Component objects they return carry nothing but Number.
 * No method relies on another having been called first.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System;
using IRManager.Model;
using IRManager.Persistance.DAO.Interfaces;

namespace IRManager.Persistance.DAO.SQLite
{
	internal class ComponentDAOSQLite:IComponentDAO
	{
        #region Properties
        /// <summary>
        /// Placeholders such as :fk_modes are filled by SQLiteParameter objects created with the
        /// same name minus the colon.
        /// </summary>
        private String _createQuery = "INSERT INTO Composants (fk_ircodes, fk_positions, fk_modes) VALUES(:fk_ircodes,:fk_positions,:fk_modes)";
        /// <summary>
        /// Every read query selects numero alone, which is why the read methods below set nothing
        /// but Component.Number.
        /// </summary>
        private String _researchAllQuery = "SELECT numero FROM Composants";
        private String _researchByModeQuery = "SELECT numero FROM Composants WHERE fk_modes=:fk_modes";
        private String _researchByNumberQuery = "SELECT numero FROM Composants WHERE numero=:numero";
        /// <summary>
        /// The placeholder is called :numero even though it is compared with fk_ircodes, so
        /// ResearchByIRCode binds a parameter named numero that holds the IR code's Number.
        /// </summary>
        private String _researchByIRCodeQuery = "SELECT numero FROM Composants WHERE fk_ircodes=:numero";
        private String _updateQuery = "UPDATE Composants SET fk_ircodes=:fk_ircodes, fk_positions=:fk_positions, fk_modes=:fk_modes WHERE numero=:numero";
        private String _deleteQuery = "DELETE FROM Composants WHERE numero=:numero";
        #endregion
        #region Methods
        /// <summary>
        /// Inserts a row linking the component's IRCode, Positioning and Mode by their Number
        /// values. All three must be non-null, or reading .Number throws NullReferenceException
        /// before anything is sent. The component's own Number is neither used nor updated with the
        /// generated key.
        /// </summary>
        public void Create(Component component)
        {
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            SQLiteParameter param_fk_ircodes = new SQLiteParameter("fk_ircodes");
            SQLiteParameter param_fk_positions = new SQLiteParameter("fk_positions");
            SQLiteParameter param_fk_modes = new SQLiteParameter("fk_modes");

            param_fk_ircodes.Value = component.IRCode.Number;
            param_fk_positions.Value = component.Positioning.Number;
            param_fk_modes.Value = component.Mode.Number;
            cmd.CommandText = _createQuery;
            cmd.Parameters.Add(param_fk_ircodes);
            cmd.Parameters.Add(param_fk_positions);
            cmd.Parameters.Add(param_fk_modes);
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Loads every row into a DataTable, closes the reader, then builds one Component per row
        /// with only Number set. An empty table gives an empty list, not null.
        /// </summary>
        public List<Component> ResearchAll()
        {
            List<Component> components = new List<Component>();
            Component component = null;
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            cmd.CommandText = _researchAllQuery;
            DataTable dt = new DataTable();
            SQLiteDataReader rdr = cmd.ExecuteReader();
            // DataTable.Load drains the reader completely, so the reader can be closed before the
            // rows are walked.
            dt.Load(rdr);
            rdr.Close();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                component = new Component();
                // Convert.ToInt32 accepts the stored integer only if it fits in Int32; a numero of
                // 2147483648 would throw OverflowException.
                component.Number= Convert.ToInt32(row.ItemArray[0]);
                components.Add(component);
            }
            return components;
        }
        /// <summary>
        /// Works like ResearchAll but keeps only rows whose fk_modes equals mode.Number, so mode
        /// must not be null.
        /// </summary>
        public List<Component> ResearchByMode(Mode mode)
        {
            List<Component> components = new List<Component>();
            Component component = null;
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            SQLiteParameter param = new SQLiteParameter("fk_modes");
            param.Value = mode.Number;
            cmd.CommandText = _researchByModeQuery;
            cmd.Parameters.Add(param);
            DataTable dt = new DataTable();
            SQLiteDataReader rdr = cmd.ExecuteReader();
            dt.Load(rdr);
            rdr.Close();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                component = new Component();
                component.Number = Convert.ToInt32(row.ItemArray[0]);
                components.Add(component);
            }
            return components;
        }
        /// <summary>
        /// Returns a Component only when exactly one row comes back for the given numero; zero rows
        /// or several rows both give null.
        /// </summary>
        public Component ResearchByNumber(int number)
        {
            Component component = null;
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            SQLiteParameter param = new SQLiteParameter("numero");
            param.Value = number;
            cmd.CommandText = _researchByNumberQuery;
            cmd.Parameters.Add(param);
            DataTable dt = new DataTable();
            SQLiteDataReader rdr = cmd.ExecuteReader();
            dt.Load(rdr);
            rdr.Close();
            if (dt.Rows.Count == 1)
            {
                DataRow row = dt.Rows[0];
                if (row != null)
                {
                    component = new Component();
                    component.Number = Convert.ToInt32(row.ItemArray[0]);
                }
            }
            else
            {
                component = null;
            }
            return component;
        }
        /// <summary>
        /// Returns every component whose fk_ircodes equals iRCode.Number. The parameter is named
        /// numero to match the placeholder in _researchByIRCodeQuery.
        /// </summary>
        public List<Component> ResearchByIRCode(IRCode iRCode)
        {
            List<Component> components = new List<Component>();
            Component component = null;
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            SQLiteParameter param = new SQLiteParameter("numero");
            param.Value = iRCode.Number;
            cmd.CommandText = _researchByIRCodeQuery;
            cmd.Parameters.Add(param);
            DataTable dt = new DataTable();
            SQLiteDataReader rdr = cmd.ExecuteReader();
            dt.Load(rdr);
            rdr.Close();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                component = new Component();
                component.Number = Convert.ToInt32(row.ItemArray[0]);
                components.Add(component);
            }
            return components;
        }
        /// <summary>
        /// Rewrites all three foreign keys of the row whose numero equals component.Number. If no
        /// row matches, nothing changes and no error is raised. IRCode, Positioning and Mode must
        /// all be non-null.
        /// </summary>
        public void Update(Component component)
        {
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            SQLiteParameter param_fk_ircodes = new SQLiteParameter("fk_ircodes");
            SQLiteParameter param_fk_positions = new SQLiteParameter("fk_positions");
            SQLiteParameter param_fk_modes = new SQLiteParameter("fk_modes");
            SQLiteParameter param_number = new SQLiteParameter("numero");

            param_fk_ircodes.Value = component.IRCode.Number;
            param_fk_positions.Value = component.Positioning.Number;
            param_fk_modes.Value = component.Mode.Number;
            param_number.Value = component.Number;
            cmd.CommandText = _updateQuery;
            cmd.Parameters.Add(param_fk_ircodes);
            cmd.Parameters.Add(param_fk_positions);
            cmd.Parameters.Add(param_fk_modes);
            cmd.Parameters.Add(param_number);
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Deletes by component.Number alone and ignores the other properties. A Number that has no
        /// row deletes nothing.
        /// </summary>
        public void Delete(Component component)
        {
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            SQLiteParameter param_number = new SQLiteParameter("numero");
            param_number.Value = component.Number;
            cmd.CommandText = _deleteQuery;
            cmd.Parameters.Add(param_number);
            cmd.ExecuteNonQuery();
        }
        #endregion
    }
}
