using System;
using System.Collections.Generic;
using IRManager.Persistance.DAO.Interfaces;
using System.Data.SQLite;
using IRManager.Model;
using IRManager.Persistance.Factories;

namespace IRManager.Persistance.DAO.SQLite
{
    /// <summary>
    /// DD Category for PC SQLite DB
    /// </summary>
    class CategoryDAOSQLite : ICategoryDAO
    {
             
        //Queries
        private string _createQuery = "INSERT INTO Categories (code, libelle) VALUES(:code,:libelle)";
        /// <summary>
        /// Every SELECT here must keep the column order numero, code, libelle, because rows are
        /// mapped by position rather than by name.
        /// </summary>
        private string _researchAllQuery = "SELECT numero, code, libelle FROM Categories";
        private string _researchByNumberQuery = "SELECT numero, code, libelle FROM Categories WHERE numero=:numero";
        private string _researchByIRCodeQuery = "SELECT c.numero, c.code, c.libelle FROM Categories c JOIN IRCodes i ON i.fk_categories=c.numero WHERE i.numero=:numero";
        private string _updateQuery = "UPDATE Categories SET code=:code, libelle=:libelle WHERE numero=:numero";
        private string _deleteQuery = "DELETE FROM Categories WHERE numero=:numero";



        #region Interface Methods

        /// <summary>
        /// Method for creation of a category
        /// </summary>
        /// <param name="category">Category to create</param>
        public void Create(Category category)
        {
            //get the connectionSQLite
            SQLiteConnection connectionSQLite = DBFactory.GetSQLiteConnection();

            //initialisathion of command
            SQLiteCommand commandSQLite = new SQLiteCommand(connectionSQLite);

            //initialisation of parameters
            SQLiteParameter codeSQLiteParameter = new SQLiteParameter("code");
            // numero is not inserted, so the database assigns it. The new number is not read back,
            // and category.Number is left unchanged.
            SQLiteParameter labelSQLiteParameter = new SQLiteParameter("libelle");

            //set the parameters
            codeSQLiteParameter.Value = category.Code;
            labelSQLiteParameter.Value = category.Label;

            commandSQLite.CommandText = _createQuery;
            // Parameter names omit the colon and bind to the :code and :libelle placeholders in
            // the query text.
            commandSQLite.Parameters.Add(codeSQLiteParameter);
            commandSQLite.Parameters.Add(labelSQLiteParameter);

            //llaunch of execution
            commandSQLite.ExecuteNonQuery();

            
        }

        /// <summary>
        /// Method for searching all Category
        /// </summary>
        /// <returns>List of Categorys</returns>
        public List<Category> ResearchAll()
        {
            //declare list of Categorys
            List<Category> categories = new List<Category>();
            Category category = null;

            //get the connection SQLite
            SQLiteConnection connectionSQLite = DBFactory.GetSQLiteConnection();

            //initialisathion of command
            SQLiteCommand commandSQLite = new SQLiteCommand(connectionSQLite);
            // With no ORDER BY, the list follows whatever order SQLite returns the rows in.
            commandSQLite.CommandText = _researchAllQuery;
            System.Data.DataTable rs = new System.Data.DataTable();

            // The reader is drained into a DataTable and closed before any row is mapped.
            SQLiteDataReader readerSQLite = commandSQLite.ExecuteReader();
            //add the reader in datatable
            rs.Load(readerSQLite);
            //close the reader
            readerSQLite.Close();
            //go tru the table
            for (int i = 0; i < rs.Rows.Count; i++)
            {
                //take row peer row
                System.Data.DataRow rw = rs.Rows[i];
                //initialisation of Category
                category = new Category();
                category.Number = Convert.ToInt32(rw.ItemArray[0]);
                // Convert.ToString turns a NULL column (DBNull) into an empty string, so Code and
                // Label are never null after loading.
                category.Code = Convert.ToString(rw.ItemArray[1]);
                category.Label = Convert.ToString(rw.ItemArray[2]);
                //add the Category in the table of Categorys
                categories.Add(category);
            }

            return categories;
        }

        /// <summary>
        /// Method for searching a Category by his number
        /// </summary>
        /// <param name="number">Number of the Category</param>
        /// <returns>Category else NULL</returns>
        public Category ResearchByNumber(int number)
        {
            //declare the Category
            Category category=null;

            //get the connection SQLite
            SQLiteConnection connectionSQLite = DBFactory.GetSQLiteConnection();

            //initialisathion of command
            SQLiteCommand commandSQLite = new SQLiteCommand(connectionSQLite);
            SQLiteParameter numberSQLiteParameter = new SQLiteParameter("numero");

            numberSQLiteParameter.Value = number;
            commandSQLite.CommandText = _researchByNumberQuery;
            commandSQLite.Parameters.Add(numberSQLiteParameter);
            System.Data.DataTable rs = new System.Data.DataTable();

            SQLiteDataReader readerSQLite = commandSQLite.ExecuteReader();
            //add the reader in datatable
            rs.Load(readerSQLite);
            //close the reader
            readerSQLite.Close();
            
            //test if the search return something
            if (rs.Rows.Count == 1)
            {
                //take row peer row
                System.Data.DataRow rw = rs.Rows[0];
                // This is reached only when the query returned exactly one row. Zero rows, or
                // several, leave the result null.
                if(rw!=null)
                {
                    //initialisation of Category
                    category = new Category();
                    category.Number = Convert.ToInt32(rw.ItemArray[0]);
                    category.Code = Convert.ToString(rw.ItemArray[1]);
                    category.Label = Convert.ToString(rw.ItemArray[2]);
                }

            }
            else
            {
                category = null;
            }
            
            return category;
        }

        /// <summary>
        /// Method for searching a Category by the ircode
        /// </summary>
        /// <param name="iRCode">IRCode of the Category</param>
        /// <returns>Category else NULL</returns>
        public Category ResearchByIRCode(IRCode iRCode)
        {
            //declare the Category
            Category category = null;

            //get the connection SQLite
            SQLiteConnection connectionSQLite = DBFactory.GetSQLiteConnection();

            //initialisathion of command
            SQLiteCommand commandSQLite = new SQLiteCommand(connectionSQLite);
            SQLiteParameter numberSQLiteParameter = new SQLiteParameter("numero");

            // Only the IRCode's Number is used, so it must already be set.
            numberSQLiteParameter.Value = iRCode.Number;
            commandSQLite.CommandText = _researchByIRCodeQuery;
            commandSQLite.Parameters.Add(numberSQLiteParameter);
            System.Data.DataTable rs = new System.Data.DataTable();

            SQLiteDataReader readerSQLite = commandSQLite.ExecuteReader();
            //add the reader in datatable
            rs.Load(readerSQLite);
            //close the reader
            readerSQLite.Close();

            //test if the search return something
            if (rs.Rows.Count == 1)
            {
                //take row peer row
                System.Data.DataRow rw = rs.Rows[0];
                // An IRCode without a matching category yields null, and IRCode.Category then
                // queries again on its next read.
                if (rw != null)
                {
                    //initialisation of Category
                    category = new Category();
                    category.Number = Convert.ToInt32(rw.ItemArray[0]);
                    category.Code = Convert.ToString(rw.ItemArray[1]);
                    category.Label = Convert.ToString(rw.ItemArray[2]);
                }

            }
            else
            {
                category = null;
            }

            return category;
        }

        /// <summary>
        /// Method for Update a Category
        /// </summary>
        /// <param name="category">Category</param>
        public void Update(Category category)
        {
            //get the connectionSQLite
            SQLiteConnection connectionSQLite = DBFactory.GetSQLiteConnection();

            //initialisathion of command
            SQLiteCommand commandSQLite = new SQLiteCommand(connectionSQLite);

            //initialisation of parameters
            SQLiteParameter codeSQLiteParameter = new SQLiteParameter("code");
            SQLiteParameter labelSQLiteParameter = new SQLiteParameter("libelle");
            SQLiteParameter numberSQLiteParameter = new SQLiteParameter("numero");

            //set the parameters
            codeSQLiteParameter.Value = category.Code;
            labelSQLiteParameter.Value = category.Label;
            numberSQLiteParameter.Value = category.Number;

            // Rows are matched by Number alone. If none matches, nothing changes and no error is
            // raised, because the affected-row count is ignored.
            commandSQLite.CommandText = _updateQuery;
            commandSQLite.Parameters.Add(codeSQLiteParameter);
            commandSQLite.Parameters.Add(labelSQLiteParameter);
            commandSQLite.Parameters.Add(numberSQLiteParameter);

            //launch of execution
            commandSQLite.ExecuteNonQuery();
        }

        /// <summary>
        /// Method for deleting a Category
        /// </summary>
        /// <param name="category">Category to delete</param>
        public void Delete(Category category)
        {
            //get the connectionSQLite
            SQLiteConnection connectionSQLite = DBFactory.GetSQLiteConnection();

            //initialisathion of command
            SQLiteCommand commandSQLite = new SQLiteCommand(connectionSQLite);

            //initialisation of parameters
            SQLiteParameter numberSQLiteParameter = new SQLiteParameter("numero");

            //set the parameters
            numberSQLiteParameter.Value = category.Number;

            // Deletion also matches by Number only, and a missing row is silently ignored.
            commandSQLite.CommandText = _deleteQuery;
            commandSQLite.Parameters.Add(numberSQLiteParameter);

            //llaunch of execution
            commandSQLite.ExecuteNonQuery();
        }

        

        #endregion

    }
}
