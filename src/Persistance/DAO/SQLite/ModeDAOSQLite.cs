/*
 * Stores Mode objects as rows of a modes table in SQLite and reads them back through create,
 * search, update and delete methods. Each method gets a connection from DBFactory, builds a
 * command from a fixed query string and binds named parameters. It then either runs a write, or
 * loads the result into a DataTable and maps columns by position into Mode objects. Unlike the
 * IRCode methods, no SQLite error is translated here, so any SQLiteException from a write reaches
 * the caller unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using IRManager.Model;
using IRManager.Persistance.DAO.Interfaces;
using IRManager.Persistance.Factories;

namespace IRManager.Persistance.DAO.SQLite
{
    class ModeDAOSQLite : IModeDAO
    {
        /// <summary>
        /// Only code and libelle are inserted, and numero is not listed, so its value comes from
        /// the table definition.
        /// </summary>
        private string _createQuery = "INSERT INTO modes (code, libelle) " +
           "VALUES(:code,:libelle)";
        /// <summary>
        /// All three SELECTs return numero, code and libelle in that order, which the mapping code
        /// reads as ItemArray indexes 0, 1 and 2.
        /// </summary>
        private string _researchAllQuery = "SELECT numero, code, libelle FROM modes";
        private string _researchByNumberQuery = "SELECT numero, code, libelle FROM modes WHERE numero=:numero";
        /// <summary>
        /// The parameter is a component number: the join follows that component's fk_modes column
        /// to the mode it uses.
        /// </summary>
        private string _researchByComponentQuery = "SELECT m.numero, m.code, m.libelle FROM modes m JOIN composants c ON c.fk_modes=m.numero WHERE c.numero=:numero";
        private string _updateQuery = "UPDATE modes SET code=:code, libelle=:libelle WHERE numero=:numero";
        private string _deleteQuery = "DELETE FROM modes WHERE numero=:numero";

        public void Create(Mode mode)
        {
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();

            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter code = new SQLiteParameter("code");
            SQLiteParameter label = new SQLiteParameter("libelle");
            code.Value = mode.Code;
            label.Value = mode.Label;
            _com.CommandText = _createQuery;
            _com.Parameters.Add(code);
            _com.Parameters.Add(label);
            // There is no catch, so a constraint violation or any other SQLite failure propagates
            // as a raw SQLiteException.
            _com.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns all modes, or an empty list for an empty table; a NULL code or libelle becomes
        /// an empty string through Convert.ToString, while a NULL numero makes Convert.ToInt32
        /// throw.
        /// </summary>
        public List<Mode> ResearchAll()
        {
            List<Mode> modes = new List<Mode>();
            Mode mode = null;
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            _com.CommandText = _researchAllQuery;
            DataTable dataTable = new DataTable();
            SQLiteDataReader reader = _com.ExecuteReader();
            dataTable.Load(reader);
            reader.Close();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];
                mode = new Mode();
                mode.Number = Convert.ToInt32(row.ItemArray[0]);
                mode.Code = Convert.ToString(row.ItemArray[1]);
                mode.Label = Convert.ToString(row.ItemArray[2]);
                modes.Add(mode);
            }
            return modes;
        }

        /// <summary>
        /// Returns a Mode only when exactly one row has the given numero; zero or several matching
        /// rows give null.
        /// </summary>
        public Mode ResearchByNumber(int number)
        {
            Mode mode = null;
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter numeroParam = new SQLiteParameter("numero");
            numeroParam.Value = number;
            _com.CommandText = _researchByNumberQuery;
            _com.Parameters.Add(numeroParam);
            DataTable dataTable = new DataTable();
            SQLiteDataReader reader = _com.ExecuteReader();
            dataTable.Load(reader);
            reader.Close();
            if (dataTable.Rows.Count == 1)
            {
                DataRow row = dataTable.Rows[0];
                if (row != null)
                {
                    mode = new Mode();
                    mode.Number = Convert.ToInt32(row.ItemArray[0]);
                    mode.Code = Convert.ToString(row.ItemArray[1]);
                    mode.Label = Convert.ToString(row.ItemArray[2]);
                }
            }
            else
            {
                mode = null;
            }
            return mode;            
        }

        /// <summary>
        /// Returns the mode the component uses, or null when the component number matches no row or
        /// its fk_modes is NULL, since the inner join then produces no row; component must not be
        /// null.
        /// </summary>
        public Mode ResearchByComponent(Component component)
        {
            Mode mode = null;
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter numeroParam = new SQLiteParameter("numero");
            numeroParam.Value = component.Number;
            _com.CommandText = _researchByComponentQuery;
            _com.Parameters.Add(numeroParam);
            DataTable dataTable = new DataTable();
            SQLiteDataReader reader = _com.ExecuteReader();
            dataTable.Load(reader);
            reader.Close();
            if (dataTable.Rows.Count == 1)
            {
                DataRow row = dataTable.Rows[0];
                if (row != null)
                {
                    mode = new Mode();
                    mode.Number = Convert.ToInt32(row.ItemArray[0]);
                    mode.Code = Convert.ToString(row.ItemArray[1]);
                    mode.Label = Convert.ToString(row.ItemArray[2]);
                }
            }
            else
            {
                mode = null;
            }
            return mode;
        }

        /// <summary>
        /// Finds the row by mode.Number and rewrites code and libelle; a Number with no row changes
        /// nothing and raises no error.
        /// </summary>
        public void Update(Mode mode)
        {
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter code = new SQLiteParameter("code");
            SQLiteParameter label = new SQLiteParameter("libelle");
            SQLiteParameter idParam = new SQLiteParameter("numero");
            code.Value = mode.Code;
            label.Value = mode.Label;
            idParam.Value = mode.Number;
            _com.CommandText = _updateQuery;
            _com.Parameters.Add(code);
            _com.Parameters.Add(label);
            _com.Parameters.Add(idParam);
            _com.ExecuteNonQuery();
        }

        /// <summary>
        /// Only mode.Number is used; deleting a number with no row succeeds without error, and a
        /// constraint failure surfaces as a raw SQLiteException.
        /// </summary>
        public void Delete(Mode mode)
        {
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter idParam = new SQLiteParameter("numero");
            idParam.Value = mode.Number;
            _com.CommandText = _deleteQuery;
            _com.Parameters.Add(idParam);
            _com.ExecuteNonQuery();
        }
    }
}
