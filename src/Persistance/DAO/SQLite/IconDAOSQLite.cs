/*
 * Maps Icon objects to rows of the Icones table in SQLite, covering insert, update, delete,
 * lookups by number and by IR code, and a full listing. Each method gets a connection from
 * Factories.DBFactory, fills a command from one of the query strings in the fields, binds named
 * parameters and runs it. Reads fill Number, Code, Label and Uri from the selected columns by
 * position. The column order in the SELECT strings and the ItemArray indexes must therefore change
 * together.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System;
using IRManager.Model;
using IRManager.Persistance.DAO.Interfaces;

namespace IRManager.Persistance.DAO.SQLite
{
	internal class IconDAOSQLite:IIconDAO
	{
        #region Properties
        private String _createQuery = "INSERT INTO Icones (code, libelle, uri) VALUES(:code,:libelle,:uri)";
        /// <summary>
        /// The column order numero, code, libelle, uri matches ItemArray indexes 0 to 3 in every
        /// read method.
        /// </summary>
        private String _researchAllQuery = "SELECT numero, code, libelle, uri FROM Icones";
        private String _researchByNumberQuery = "SELECT numero, code, libelle, uri FROM Icones WHERE numero=:numero";
        /// <summary>
        /// Finds the icon that an IR code points to: IRCodes.fk_icones holds the Icones numero, and
        /// the filter is on the IR code's own numero.
        /// </summary>
        private String _researchByIRCodeQuery = "SELECT i.numero, i.code, i.libelle, i.uri FROM Icones i JOIN IRCodes ir ON ir.fk_icones=i.numero WHERE ir.numero=:numero";
        private String _updateQuery = "UPDATE Icones SET code=:code, libelle=:libelle, uri=:uri WHERE numero=:numero";
        private String _deleteQuery = "DELETE FROM Icones WHERE numero=:numero";
        #endregion
        #region Methods
        /// <summary>
        /// Inserts Code, Label and Uri only. numero is left to the database, and icon.Number is not
        /// updated with the new key.
        /// </summary>
        public void Create(Icon icon)
        {
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            SQLiteParameter param_code = new SQLiteParameter("code");
            SQLiteParameter param_label = new SQLiteParameter("libelle");
            SQLiteParameter param_uri = new SQLiteParameter("uri");

            param_code.Value = icon.Code;
            param_label.Value = icon.Label;
            param_uri.Value = icon.Uri;
            cmd.CommandText = _createQuery;
            cmd.Parameters.Add(param_code);
            cmd.Parameters.Add(param_label);
            cmd.Parameters.Add(param_uri);
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Reads every icon into a DataTable, closes the reader, then builds one Icon per row. No
        /// rows gives an empty list.
        /// </summary>
        public List<Icon> ResearchAll()
        {
            List<Icon> icons = new List<Icon>();
            Icon icon = null;
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            cmd.CommandText = _researchAllQuery;
            DataTable dt = new DataTable();
            SQLiteDataReader rdr = cmd.ExecuteReader();
            dt.Load(rdr);
            rdr.Close();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                icon = new Icon();
                icon.Number = Convert.ToInt32(row.ItemArray[0]);
                // Convert.ToString turns a NULL column (DBNull) into String.Empty, so a NULL code,
                // label or uri reads back as empty rather than null.
                icon.Code = Convert.ToString(row.ItemArray[1]);
                icon.Label = Convert.ToString(row.ItemArray[2]);
                icon.Uri = Convert.ToString(row.ItemArray[3]);
                icons.Add(icon);
            }
            return icons;
        }
        /// <summary>
        /// Returns the icon with the given numero only when exactly one row matches; otherwise
        /// returns null.
        /// </summary>
        public Icon ResearchByNumber(int number)
        {
            Icon icon = null;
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
                    icon = new Icon();
                    icon.Number = Convert.ToInt32(row.ItemArray[0]);
                    icon.Code = Convert.ToString(row.ItemArray[1]);
                    icon.Label = Convert.ToString(row.ItemArray[2]);
                    icon.Uri = Convert.ToString(row.ItemArray[3]);
                }
            }
            else
            {
                icon = null;
            }
            return icon;
        }
        /// <summary>
        /// Returns the icon that iRCode references through the inner join. Returns null when no IR
        /// code has that number, when its fk_icones matches no icon, or when the join yields
        /// several rows. iRCode must be non-null.
        /// </summary>
        public Icon ResearchByIRCode(IRCode iRCode)
        {
            Icon icon = null;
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
            if (dt.Rows.Count == 1)
            {
                DataRow row = dt.Rows[0];
                if (row != null)
                {
                    icon = new Icon();
                    icon.Number = Convert.ToInt32(row.ItemArray[0]);
                    icon.Code = Convert.ToString(row.ItemArray[1]);
                    icon.Label = Convert.ToString(row.ItemArray[2]);
                    icon.Uri = Convert.ToString(row.ItemArray[3]);
                }
            }
            else
            {
                icon = null;
            }
            return icon;
        }
        /// <summary>
        /// Overwrites code, libelle and uri of the row whose numero is icon.Number. If no row
        /// matches, nothing changes and no error is raised.
        /// </summary>
        public void Update(Icon icon)
        {
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            SQLiteParameter param_uri = new SQLiteParameter("uri");
            SQLiteParameter param_code = new SQLiteParameter("code");
            SQLiteParameter param_label = new SQLiteParameter("libelle");
            SQLiteParameter param_number = new SQLiteParameter("numero");

            param_uri.Value = icon.Uri;
            param_code.Value = icon.Code;
            param_label.Value = icon.Label;
            param_number.Value = icon.Number;
            cmd.CommandText = _updateQuery;
            // These parameters are added in a different order from the placeholders in
            // _updateQuery. They are bound by name, so the order does not matter.
            cmd.Parameters.Add(param_uri);
            cmd.Parameters.Add(param_code);
            cmd.Parameters.Add(param_label);
            cmd.Parameters.Add(param_number);
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Deletes by icon.Number only. Rows in IRCodes that point at this icon through fk_icones
        /// are not touched here.
        /// </summary>
        public void Delete(Icon icon)
        {
            SQLiteConnection conn = Factories.DBFactory.GetSQLiteConnection();
            SQLiteCommand cmd = new SQLiteCommand(conn);
            SQLiteParameter param_number = new SQLiteParameter("numero");
            param_number.Value = icon.Number;
            cmd.CommandText = _deleteQuery;
            cmd.Parameters.Add(param_number);
            cmd.ExecuteNonQuery();
        }
        #endregion
    }
}
