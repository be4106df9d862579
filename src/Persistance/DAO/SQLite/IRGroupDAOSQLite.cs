/*
 * Maps groups to SQLite rows in IRGroupes, plus their code links in IRCodes_IRGroupes. The
 * connection is taken from DBFactory for each call. Every query shares one reading path: Read
 * turns result rows into groups, and ResearchOne narrows that to a single group. Create and Update
 * send name writes through ExecuteWithUniqueName, which turns a constraint failure into the group
 * exception. Groups read back have no codes loaded; IRGroup fetches them itself on first access.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using IRManager.Model;
using IRManager.Persistance.Factories;
using IRManager.Persistance.DAO.Interfaces;
using IRManager.Persistance.Exceptions;

namespace IRManager.Persistance.DAO.SQLite
{
    /// <summary>
    /// SQLite implementation of the group store. A group's codes are the rows of IRCodes_IRGroupes
    /// that point to it, one a code, written in sending order.
    /// </summary>
    class IRGroupDAOSQLite : IIRGroupDAO
    {
        /// <summary>
        /// The :name placeholders are bound by SQLiteParameter objects of the same name without the
        /// colon, so values never enter the SQL text.
        /// </summary>
        private string _createQuery = "INSERT INTO IRGroupes (nom, libelle) VALUES(:nom,:libelle)";
        private string _createLinkQuery = "INSERT INTO IRCodes_IRGroupes (fk_ircodes, fk_irgroupes) VALUES(:fk_ircodes,:fk_irgroupes)";
        private string _researchAllQuery = "SELECT numero, nom, libelle FROM IRGroupes";
        private string _researchByNumberQuery = "SELECT numero, nom, libelle FROM IRGroupes WHERE numero=:numero";
        private string _researchByNameQuery = "SELECT numero, nom, libelle FROM IRGroupes WHERE nom=:nom";
        private string _updateQuery = "UPDATE IRGroupes SET nom=:nom, libelle=:libelle WHERE numero=:numero";
        private string _deleteLinksQuery = "DELETE FROM IRCodes_IRGroupes WHERE fk_irgroupes=:numero";
        private string _deleteQuery = "DELETE FROM IRGroupes WHERE numero=:numero";

        /// <summary>
        /// Inserts the group, then one link for each of its codes in list order, and returns the
        /// number the database gave the group. A taken name throws IRGroupAlreadyInDatabaseException.
        /// </summary>
        public int Create(IRGroup iRGroup)
        {
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter name = new SQLiteParameter("nom");
            SQLiteParameter label = new SQLiteParameter("libelle");
            name.Value = iRGroup.Name;
            label.Value = iRGroup.Label;
            _com.CommandText = _createQuery;
            _com.Parameters.Add(name);
            _com.Parameters.Add(label);
            // The group row must exist before its links, because each link needs the number the
            // database assigns here.
            ExecuteWithUniqueName(_com);
            // LastInsertRowId belongs to the connection, so it is read right after the insert,
            // before the link inserts change it. Convert.ToInt32 throws if the id exceeds Int32.
            int number = Convert.ToInt32(_con.LastInsertRowId);

            // One row per list entry, in list order, repeats included. For example, codes numbered
            // 5, 7, 5 in group 12 give links (5,12), (7,12), (5,12). Each code's Number must
            // already be its stored number.
            foreach (IRCode iRCode in iRGroup.IRCodes)
            {
                SQLiteCommand linkCommand = new SQLiteCommand(_con);
                SQLiteParameter fkIRCodes = new SQLiteParameter("fk_ircodes");
                SQLiteParameter fkIRGroupes = new SQLiteParameter("fk_irgroupes");
                fkIRCodes.Value = iRCode.Number;
                fkIRGroupes.Value = number;
                linkCommand.CommandText = _createLinkQuery;
                linkCommand.Parameters.Add(fkIRCodes);
                linkCommand.Parameters.Add(fkIRGroupes);
                linkCommand.ExecuteNonQuery();
            }
            return number;
        }

        public List<IRGroup> ResearchAll()
        {
            SQLiteCommand _com = new SQLiteCommand(DBFactory.GetSQLiteConnection());
            _com.CommandText = _researchAllQuery;
            return Read(_com);
        }

        /// <summary>
        /// Returns null when no group has this number.
        /// </summary>
        public IRGroup ResearchByNumber(int number)
        {
            // Both lookups share ResearchOne and differ only in the column and parameter they
            // filter on.
            return ResearchOne(_researchByNumberQuery, "numero", number);
        }

        /// <summary>
        /// Returns null when no group has this name.
        /// </summary>
        public IRGroup ResearchByName(string name)
        {
            return ResearchOne(_researchByNameQuery, "nom", name);
        }

        /// <summary>
        /// Rewrites the name and label of the group identified by Number; its codes stay as they
        /// are. A taken name throws IRGroupAlreadyInDatabaseException.
        /// </summary>
        public void Update(IRGroup iRGroup)
        {
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            SQLiteCommand _com = new SQLiteCommand(_con);
            SQLiteParameter name = new SQLiteParameter("nom");
            SQLiteParameter label = new SQLiteParameter("libelle");
            SQLiteParameter idParam = new SQLiteParameter("numero");
            name.Value = iRGroup.Name;
            label.Value = iRGroup.Label;
            idParam.Value = iRGroup.Number;
            _com.CommandText = _updateQuery;
            _com.Parameters.Add(name);
            _com.Parameters.Add(label);
            _com.Parameters.Add(idParam);
            ExecuteWithUniqueName(_com);
        }

        /// <summary>
        /// Removes the group's links, then the group; its codes stay stored.
        /// </summary>
        public void Delete(IRGroup iRGroup)
        {
            SQLiteConnection _con = DBFactory.GetSQLiteConnection();
            // Links go first, so no link row is left pointing at a group number that no longer
            // exists. Both commands bind the same group number.
            foreach (string query in new string[] { _deleteLinksQuery, _deleteQuery })
            {
                SQLiteCommand _com = new SQLiteCommand(_con);
                SQLiteParameter idParam = new SQLiteParameter("numero");
                idParam.Value = iRGroup.Number;
                _com.CommandText = query;
                _com.Parameters.Add(idParam);
                _com.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Any SQLite constraint failure, not only a duplicate name, is reported as the group
        /// exception. Every other SQLite error is rethrown unchanged with its stack.
        /// </summary>
        private void ExecuteWithUniqueName(SQLiteCommand command)
        {
            try
            {
                command.ExecuteNonQuery();
            }
            catch (SQLiteException e)
            {
                if (e.ResultCode == SQLiteErrorCode.Constraint)
                {
                    throw new IRGroupAlreadyInDatabaseException("This IRGroup is already in the database and the field name have to be unique");
                }
                throw;
            }
        }

        private IRGroup ResearchOne(string query, string parameterName, object value)
        {
            SQLiteCommand _com = new SQLiteCommand(DBFactory.GetSQLiteConnection());
            SQLiteParameter parameter = new SQLiteParameter(parameterName);
            parameter.Value = value;
            _com.CommandText = query;
            _com.Parameters.Add(parameter);
            List<IRGroup> iRGroups = Read(_com);
            // Exactly one row gives the group. Zero rows, or several, give null.
            return iRGroups.Count == 1 ? iRGroups[0] : null;
        }

        private List<IRGroup> Read(SQLiteCommand command)
        {
            List<IRGroup> iRGroups = new List<IRGroup>();
            // The result is loaded into a DataTable and the reader is closed before any group is
            // built.
            DataTable dataTable = new DataTable();
            SQLiteDataReader reader = command.ExecuteReader();
            dataTable.Load(reader);
            reader.Close();
            foreach (DataRow row in dataTable.Rows)
            {
                IRGroup iRGroup = new IRGroup();
                // Columns are read by position, so the order numero, nom, libelle in every SELECT
                // above must stay. A NULL label reads back as an empty string.
                iRGroup.Number = Convert.ToInt32(row.ItemArray[0]);
                iRGroup.Name = Convert.ToString(row.ItemArray[1]);
                iRGroup.Label = Convert.ToString(row.ItemArray[2]);
                iRGroups.Add(iRGroup);
            }
            return iRGroups;
        }
    }
}
