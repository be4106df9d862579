/*
 * Stores IRCode objects as rows of an IRCodes table in SQLite and reads them back. Each method
 * gets a connection from DBFactory, builds a new command from one of the query strings held in the
 * fields, binds named parameters, and then either runs a write or maps result rows into IRCode
 * objects by column position. All reads copy the rows into a DataTable first, except
 * ResearchByIRGroup, which maps rows straight from the data reader. Create and Update turn SQLite
 * constraint errors into duplicate-name exceptions, while Delete turns every SQLite error into one
 * of two project exceptions. The only fields are query texts, and no method changes them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Data;
using IRManager.Model;
using IRManager.Persistance.Factories;
using IRManager.Persistance.DAO.Interfaces;
using IRManager.Persistance.Exceptions;

namespace IRManager.Persistance.DAO.SQLite
{
    class IRCodeDAOSQLite : IIRCodeDAO
    {
        /// <summary>
        /// Every column except numero and flag is inserted, so those two take whatever the table
        /// definition gives a new row; flag is written only by Update.
        /// </summary>
        private string _createQuery = "INSERT INTO IRCodes (fk_categories, fk_icones, nom, code, code2, code3, codestop, libelle) " +
                                                    "VALUES(:fk_categories,:fk_icones,:nom,:code,:code2,:code3,:codestop,:libelle)";
        /// <summary>
        /// Each SELECT here returns numero, nom, code, code2, code3, codestop, libelle, flag in
        /// that order, and every mapping block reads them by index 0 to 7, so moving or adding a
        /// column means changing all eight-column mappings to match.
        /// </summary>
        private string _researchAllQuery = "SELECT numero, nom, code, code2, code3, codestop, libelle, flag flag FROM IRCodes";
        private string _researchByNumberQuery = "SELECT numero, nom, code, code2, code3, codestop, libelle, flag FROM IRCodes WHERE numero=:numero";
        private string _researchByNameQuery = "SELECT numero, nom, code, code2, code3, codestop, libelle, flag FROM IRCodes WHERE nom=:nom";
        /// <summary>
        /// The parameter is a component number, not a code number: the join follows that
        /// component's fk_ircodes column to the code it uses.
        /// </summary>
        private string _researchByComponentQuery =
            "SELECT i.numero, i.nom, i.code, i.code2, i.code3, i.codestop, i.libelle, i.flag FROM IRCodes i JOIN Composants c ON c.fk_ircodes=i.numero WHERE c.numero=:numero";

        private string _researchByIconQuery = "SELECT numero, nom, code, code2, code3, codestop, libelle, flag FROM IRCodes WHERE fk_icones=:numero";
        private string _researchByCategoryQuery = "SELECT numero, nom, code, code2, code3, codestop, libelle, flag FROM IRCodes WHERE fk_categories=:numero";
        /// <summary>
        /// Goes through the IRCodes_IRGroupes link table, so a code is returned once for every link
        /// row tying it to the group.
        /// </summary>
        private string _researchByIRGroupQuery = "SELECT ic.numero, ic.nom, ic.code, ic.code2, ic.code3, ic.codestop, ic.libelle, ic.flag FROM IRCodes ic JOIN IRCodes_IRGroupes icg ON ic.numero=icg.fk_ircodes WHERE fk_irgroupes = :numero";
        /// <summary>
        /// Unlike the insert, this also writes flag, and it matches the row to change by numero
        /// alone.
        /// </summary>
        private string _updateQuery = "UPDATE IRCodes SET fk_categories=:fk_categories, fk_icones=:fk_icones, nom=:nom, code=:code,code2=:code2,code3=:code3, codestop=:codestop, libelle=:libelle, flag=:flag WHERE numero=:numero";
        private string _deleteQuery = "DELETE FROM IRCodes WHERE numero=:numero";

        public void Create(IRCode iRCode)
        {
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter fkCategories = new SQLiteParameter("fk_categories");
            SQLiteParameter fkIcones = new SQLiteParameter("fk_icones");
            SQLiteParameter name = new SQLiteParameter("nom");
            SQLiteParameter code = new SQLiteParameter("code");
            SQLiteParameter code2 = new SQLiteParameter("code2");
            SQLiteParameter code3 = new SQLiteParameter("code3");
            SQLiteParameter codeStop = new SQLiteParameter("codestop");
            SQLiteParameter label = new SQLiteParameter("libelle");
            // A parameter whose Value is never set binds as NULL, so a code with no Category or
            // Icon is inserted with NULL foreign keys, and the guards avoid dereferencing a null
            // reference.
            if (iRCode.Category != null)
            {
                fkCategories.Value = iRCode.Category.Number;
            }
            if (iRCode.Icon != null)
            {
                fkIcones.Value = iRCode.Icon.Number;
            }
            name.Value = iRCode.Name;
            code.Value = iRCode.Code;
            code2.Value = iRCode.Code2;
            code3.Value = iRCode.Code3;
            codeStop.Value = iRCode.CodeStop;
            label.Value = iRCode.Label;
            // Parameters are matched to the :name placeholders by name, so the Add order below
            // does not have to follow the column order in the query.
            _com.CommandText = _createQuery;
            _com.Parameters.Add(name);
            _com.Parameters.Add(fkCategories);
            _com.Parameters.Add(fkIcones);
            _com.Parameters.Add(code);
            _com.Parameters.Add(code2);
            _com.Parameters.Add(code3);
            _com.Parameters.Add(codeStop);
            _com.Parameters.Add(label);
            try
            {
                _com.ExecuteNonQuery();
            }
            catch (SQLiteException e)
            {
                // A constraint violation is reported as a duplicate name. Any other SQLite error
                // reaches the caller as it is.
                if (e.ResultCode == SQLiteErrorCode.Constraint)
                {
                    throw new IRCodeAlreadyInDatabaseException("This IRCode is already in the database and the field name have to be unique");
                }
                throw;
            }
        }

        /// <summary>
        /// Returns every row as a new IRCode, or an empty list for an empty table; Category and
        /// Icon stay unset because the query does not select the foreign keys.
        /// </summary>
        public List<IRCode> ResearchAll()
        {
            List<IRCode> iRCodes = new List<IRCode>();
            IRCode iRCode = null;
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            _com.CommandText = _researchAllQuery;
            DataTable dataTable = new DataTable();
            // CaseSensitive only governs string comparisons made on the DataTable itself, such as
            // filtering, and leaves the loaded values unchanged.
            dataTable.CaseSensitive = true;
            SQLiteDataReader reader = _com.ExecuteReader();
            // Load copies every row into memory before the reader is closed, so the loop below
            // works on that copy.
            dataTable.Load(reader);
            reader.Close();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];
                iRCode = new IRCode();
                // Convert.ToString turns a NULL column into an empty string, but Convert.ToInt32
                // throws InvalidCastException on NULL, so a NULL numero or flag ends the whole
                // read with an exception.
                iRCode.Number = Convert.ToInt32(row.ItemArray[0]);
                iRCode.Name = Convert.ToString(row.ItemArray[1]);
                iRCode.Code = Convert.ToString(row.ItemArray[2]);
                iRCode.Code2 = Convert.ToString(row.ItemArray[3]);
                iRCode.Code3 = Convert.ToString(row.ItemArray[4]);
                iRCode.CodeStop = Convert.ToString(row.ItemArray[5]);
                iRCode.Label = Convert.ToString(row.ItemArray[6]);
                iRCode.Flag = Convert.ToInt32(row.ItemArray[7]);
                iRCodes.Add(iRCode);
            }
            return iRCodes;
        }


        /// <summary>
        /// Uses the same row mapping as ResearchAll, limited to rows whose fk_categories equals
        /// category.Number; a category with no codes gives an empty list, and category must not be
        /// null because its Number is read before the query runs.
        /// </summary>
        public List<IRCode> ResearchByCategory(Category category)
        {
            List<IRCode> iRCodes = new List<IRCode>();
            IRCode iRCode = null;
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);

            SQLiteParameter number = new SQLiteParameter("numero");
            number.Value = category.Number;
            _com.CommandText = _researchByCategoryQuery;
            _com.Parameters.Add(number);

            DataTable dataTable = new DataTable();
            SQLiteDataReader reader = _com.ExecuteReader();
            dataTable.Load(reader);
            reader.Close();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];
                iRCode = new IRCode();
                iRCode.Number = Convert.ToInt32(row.ItemArray[0]);
                iRCode.Name = Convert.ToString(row.ItemArray[1]);
                iRCode.Code = Convert.ToString(row.ItemArray[2]);
                iRCode.Code2 = Convert.ToString(row.ItemArray[3]);
                iRCode.Code3 = Convert.ToString(row.ItemArray[4]);
                iRCode.CodeStop = Convert.ToString(row.ItemArray[5]);
                iRCode.Label = Convert.ToString(row.ItemArray[6]);
                iRCode.Flag = Convert.ToInt32(row.ItemArray[7]);
                iRCodes.Add(iRCode);
            }
            return iRCodes;
        }

        /// <summary>
        /// Same as ResearchByCategory but filters on fk_icones; icon must not be null, and an icon
        /// that no code uses gives an empty list.
        /// </summary>
        public List<IRCode> ResearchByIcon(Icon icon)
        {
            List<IRCode> iRCodes = new List<IRCode>();
            IRCode iRCode = null;
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);

            SQLiteParameter number = new SQLiteParameter("numero");
            number.Value = icon.Number;
            _com.CommandText = _researchByIconQuery;
            _com.Parameters.Add(number);

            DataTable dataTable = new DataTable();
            SQLiteDataReader reader = _com.ExecuteReader();
            dataTable.Load(reader);
            reader.Close();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];
                iRCode = new IRCode();
                iRCode.Number = Convert.ToInt32(row.ItemArray[0]);
                iRCode.Name = Convert.ToString(row.ItemArray[1]);
                iRCode.Code = Convert.ToString(row.ItemArray[2]);
                iRCode.Code2 = Convert.ToString(row.ItemArray[3]);
                iRCode.Code3 = Convert.ToString(row.ItemArray[4]);
                iRCode.CodeStop = Convert.ToString(row.ItemArray[5]);
                iRCode.Label = Convert.ToString(row.ItemArray[6]);
                iRCode.Flag = Convert.ToInt32(row.ItemArray[7]);
                iRCodes.Add(iRCode);
            }
            return iRCodes;
        }





        /// <summary>
        /// Builds an IRCode only when exactly one row matches the number; zero rows, or two or
        /// more, return null.
        /// </summary>
        public IRCode ResearchByNumber(int number)
        {
            IRCode iRCode = null;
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
                    iRCode = new IRCode();
                    iRCode.Number = Convert.ToInt32(row.ItemArray[0]);
                    iRCode.Name = Convert.ToString(row.ItemArray[1]);
                    iRCode.Code = Convert.ToString(row.ItemArray[2]);
                    iRCode.Code2 = Convert.ToString(row.ItemArray[3]);
                    iRCode.Code3 = Convert.ToString(row.ItemArray[4]);
                    iRCode.CodeStop = Convert.ToString(row.ItemArray[5]);
                    iRCode.Label = Convert.ToString(row.ItemArray[6]);
                    iRCode.Flag = Convert.ToInt32(row.ItemArray[7]);
                }
            }
            else
            {
                iRCode = null;
            }
            return iRCode;         
        }

        /// <summary>
        /// Unlike ResearchByNumber, any row count other than one throws IRCodeNotFoundException
        /// instead of returning null, so callers must catch it rather than test the result.
        /// </summary>
        public IRCode ResearchByName(string name)
        {
            IRCode iRCode = null;
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);

            SQLiteParameter nameParam = new SQLiteParameter("nom");
            nameParam.Value = name;
            _com.CommandText = _researchByNameQuery;
            _com.Parameters.Add(nameParam);

            DataTable dataTable = new DataTable();
            SQLiteDataReader reader = _com.ExecuteReader();
            dataTable.Load(reader);
            reader.Close();
            if (dataTable.Rows.Count == 1)
            {
                DataRow row = dataTable.Rows[0];
                if (row != null)
                {
                    iRCode = new IRCode();
                    iRCode.Number = Convert.ToInt32(row.ItemArray[0]);
                    iRCode.Name = Convert.ToString(row.ItemArray[1]);
                    iRCode.Code = Convert.ToString(row.ItemArray[2]);
                    iRCode.Code2 = Convert.ToString(row.ItemArray[3]);
                    iRCode.Code3 = Convert.ToString(row.ItemArray[4]);
                    iRCode.CodeStop = Convert.ToString(row.ItemArray[5]);
                    iRCode.Label = Convert.ToString(row.ItemArray[6]);
                    iRCode.Flag = Convert.ToInt32(row.ItemArray[7]);
                }
            }
            else
            {
                throw new IRCodeNotFoundException("Code non présent dans la base de données");
            }
            return iRCode;
        }

        /// <summary>
        /// Returns the code the component points to, or null when the component number matches no
        /// row or its fk_ircodes is NULL, since the inner join then yields nothing.
        /// </summary>
        public IRCode ResearchByComponent(Component component)
        {
            IRCode iRCode = null;
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);

            SQLiteParameter numberParam = new SQLiteParameter("numero");
            numberParam.Value = component.Number;
            _com.CommandText = _researchByComponentQuery;
            _com.Parameters.Add(numberParam);

            DataTable dataTable = new DataTable();
            SQLiteDataReader reader = _com.ExecuteReader();
            dataTable.Load(reader);
            reader.Close();
            if (dataTable.Rows.Count == 1)
            {
                DataRow row = dataTable.Rows[0];
                if (row != null)
                {
                    iRCode = new IRCode();
                    iRCode.Number = Convert.ToInt32(row.ItemArray[0]);
                    iRCode.Name = Convert.ToString(row.ItemArray[1]);
                    iRCode.Code = Convert.ToString(row.ItemArray[2]);
                    iRCode.Code2 = Convert.ToString(row.ItemArray[3]);
                    iRCode.Code3 = Convert.ToString(row.ItemArray[4]);
                    iRCode.CodeStop = Convert.ToString(row.ItemArray[5]);
                    iRCode.Label = Convert.ToString(row.ItemArray[6]);
                    iRCode.Flag = Convert.ToInt32(row.ItemArray[7]);
                }
            }
            else
            {
                iRCode = null;
            }
            return iRCode;
        }


        /// <summary>
        /// The row to change is picked by iRCode.Number; if no row has that numero, the statement
        /// changes nothing and no exception is raised, because the affected-row count is not
        /// checked.
        /// </summary>
        public void Update(IRCode iRCode)
        {
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter fkIRCategories = new SQLiteParameter("fk_categories");
            SQLiteParameter fkIRIcones = new SQLiteParameter("fk_icones");
            SQLiteParameter name = new SQLiteParameter("nom");
            SQLiteParameter code = new SQLiteParameter("code");
            SQLiteParameter code2 = new SQLiteParameter("code2");
            SQLiteParameter code3 = new SQLiteParameter("code3");
            SQLiteParameter codestop = new SQLiteParameter("codestop");
            SQLiteParameter label = new SQLiteParameter("libelle");
            SQLiteParameter flag = new SQLiteParameter("flag");
            SQLiteParameter idParam = new SQLiteParameter("numero");
            // As in Create, a missing category or icon is stored as NULL.
            if (iRCode.Category != null)
            {
                fkIRCategories.Value = iRCode.Category.Number;
            }
            if (iRCode.Icon != null)
            {
                fkIRIcones.Value = iRCode.Icon.Number;
            }
            name.Value = iRCode.Name;
            code.Value = iRCode.Code;
            code2.Value = iRCode.Code2;
            code3.Value = iRCode.Code3;
            codestop.Value = iRCode.CodeStop;
            label.Value = iRCode.Label;
            flag.Value = iRCode.Flag;
            idParam.Value = iRCode.Number;
            _com.CommandText = _updateQuery;
            _com.Parameters.Add(fkIRCategories);
            _com.Parameters.Add(fkIRIcones);
            _com.Parameters.Add(name);
            _com.Parameters.Add(code);
            _com.Parameters.Add(code2);
            _com.Parameters.Add(code3);
            _com.Parameters.Add(codestop);
            _com.Parameters.Add(label);
            _com.Parameters.Add(flag);
            _com.Parameters.Add(idParam);
            try
            {
                _com.ExecuteNonQuery();
            }
            catch (SQLiteException e)
            {
                // Same handling as Create: a constraint error becomes a duplicate-name exception
                // and other SQLite errors reach the caller.
                if (e.ResultCode == SQLiteErrorCode.Constraint)
                {
                    throw new IRCodeAlreadyInDatabaseException("This IRCode is already in the database and the field name have to be unique");
                }
                throw;
            }
        }

        /// <summary>
        /// Only iRCode.Number is read from the argument, and a number with no row deletes nothing
        /// without raising an error.
        /// </summary>
        public void Delete(IRCode iRCode)
        {
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter idParam = new SQLiteParameter("numero");
            idParam.Value = iRCode.Number;
            _com.CommandText = _deleteQuery;
            _com.Parameters.Add(idParam);
            try
            {
                _com.ExecuteNonQuery();
            }
            catch(SQLiteException e)
            {
                // A constraint error becomes IRCodeCurrentlyUsedException, and every other
                // SQLiteException, whatever its cause, becomes IRCodeNotFoundException.
                if (e.ResultCode == SQLiteErrorCode.Constraint)
                {
                    throw new IRCodeCurrentlyUsedException("The IRCode is currently use in a composed code");
                }
                else
                {
                    throw new IRCodeNotFoundException("The IRCode is not found, consequently it cannot be deleted though");
                }
            }
        }

        /// <summary>
        /// Reads straight from the reader instead of a DataTable. GetString on columns 1 and 2
        /// throws on a NULL value, while columns 3 to 6 go through GetValue().ToString() and yield
        /// an empty string for NULL, as a code learned once has no code2.
        /// </summary>
        public List<IRCode> ResearchByIRGroup(IRGroup irGroup)
        {
            List<IRCode> iRCodes = new List<IRCode>();
            IRCode iRCode = null;
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter number = new SQLiteParameter("numero");
            number.Value = irGroup.Number;
            _com.CommandText = _researchByIRGroupQuery;
            _com.Parameters.Add(number);
            // Rows are mapped as they are read, with the same indexes 0 to 7 as the DataTable
            // searches, so the ic.-prefixed select list must keep the same column order.
            SQLiteDataReader reader = _com.ExecuteReader();
            while (reader.Read())
            {
                iRCode = new IRCode();
                iRCode.Number = reader.GetInt32(0);
                iRCode.Name = reader.GetString(1);
                iRCode.Code = reader.GetString(2);
                iRCode.Code2 = reader.GetValue(3).ToString();
                iRCode.Code3 = reader.GetValue(4).ToString();
                iRCode.CodeStop = reader.GetValue(5).ToString();
                iRCode.Label = reader.GetValue(6).ToString();
                iRCode.Flag = reader.GetInt32(7);
                iRCodes.Add(iRCode);
            }
            reader.Close();
            return iRCodes;
        }
    }
}
