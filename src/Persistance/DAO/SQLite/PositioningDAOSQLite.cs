/*
 * Reads and writes rows of the positions table, which holds a number and X/Y coordinates, through
 * the single connection from DBFactory. Create inserts a coordinate pair. The three lookups find
 * one position by its number, by exact coordinates, or through the composants row whose
 * fk_positions points to it. Each lookup copies the reader into a DataTable and builds a
 * Positioning only when exactly one row came back, so no match and several matches both give null.
 */
using System;
using System.Data.SQLite;
using System.Data;
using IRManager.Model;
using IRManager.Persistance.DAO.Interfaces;
using IRManager.Persistance.Factories;
using JALTANIX.Logging;

namespace IRManager.Persistance.DAO.SQLite
{
    class PositioningDAOSQLite : IPositioningDAO
    {
        /// <summary>
        /// numero is not in the column list, so Create neither sets it nor reads it back into
        /// positioning.Number.
        /// </summary>
        private string _createQuery = "INSERT INTO positions (positionX, positionY) VALUES(:positionX,:positionY)";

        private string _researchByNumberQuery = "SELECT numero, positionX, positionY FROM positions WHERE numero=:numero";

        private string _researchByPositioningQuery = "SELECT numero, positionX, positionY FROM positions WHERE positionX=:positionX AND positionY=:positionY";

        private string _researchByComponentQuery = "SELECT p.numero, p.positionX, p.positionY FROM positions p JOIN composants c ON c.fk_positions=p.numero WHERE c.numero=:numero";

        public void Create(Positioning positioning)
        {
            SQLiteConnection conn = DBFactory.GetSQLiteConnection();
            // The connection is shared by every caller of DBFactory, so it is not closed here.
            SQLiteCommand command = new SQLiteCommand(conn);

            // Parameter names match the :positionX and :positionY placeholders without the colon.
            SQLiteParameter paramX = new SQLiteParameter("positionX");
            SQLiteParameter paramY = new SQLiteParameter("positionY");

            paramX.Value = positioning.XPositioning;
            paramY.Value = positioning.YPositioning;

            command.CommandText = this._createQuery;
            command.Parameters.Add(paramX);
            command.Parameters.Add(paramY);

            // Runs at once on the shared connection; no transaction is started here.
            command.ExecuteNonQuery();
        }

        public Positioning ResearchByNumber(int number)
        {
            Positioning positioning = null;
            SQLiteConnection conn = DBFactory.GetSQLiteConnection();
            SQLiteCommand command = new SQLiteCommand(conn);
            SQLiteParameter param = new SQLiteParameter("numero");

            param.Value = number;

            command.CommandText = this._researchByNumberQuery;
            command.Parameters.Add(param);

            DataTable res = new DataTable();

            SQLiteDataReader reader = command.ExecuteReader();

            // Load copies all rows before the reader is closed, so the reader does not outlive
            // this method.
            res.Load(reader);

            reader.Close();

            if (res.Rows.Count == 1)
            {
                DataRow row = res.Rows[0];

                if (row != null)
                {
                    positioning = new Positioning();
                    // ItemArray follows the SELECT order numero, positionX, positionY;
                    // Convert.ToInt32 throws if a column is NULL.
                    positioning.Number = Convert.ToInt32(row.ItemArray[0]);
                    positioning.XPositioning = Convert.ToInt32(row.ItemArray[1]);
                    positioning.YPositioning = Convert.ToInt32(row.ItemArray[2]);
                }
            }
            else
            {
                positioning = null;
            }
         
            return positioning;
        }

        /// <summary>
        /// Matches on exact equality of both coordinates; two stored positions with the same pair
        /// make the count 2 and the result null.
        /// </summary>
        public Positioning ResearchByPositioning(Positioning positioning)
        {
            Positioning positioningFound = null;
            SQLiteConnection conn = DBFactory.GetSQLiteConnection();
            SQLiteCommand command = new SQLiteCommand(conn);
            SQLiteParameter paramX = new SQLiteParameter("positionX");
            SQLiteParameter paramY = new SQLiteParameter("positionY");

            paramX.Value = positioning.XPositioning;
            paramY.Value = positioning.YPositioning;

            command.CommandText = this._researchByPositioningQuery;
            command.Parameters.Add(paramX);
            command.Parameters.Add(paramY);

            DataTable res = new DataTable();

            SQLiteDataReader reader = command.ExecuteReader();

            res.Load(reader);

            reader.Close();

            if (res.Rows.Count == 1)
            {
                DataRow row = res.Rows[0];

                if (row != null)
                {
                    positioningFound = new Positioning();
                    positioningFound.Number = Convert.ToInt32(row.ItemArray[0]);
                    positioningFound.XPositioning = Convert.ToInt32(row.ItemArray[1]);
                    positioningFound.YPositioning = Convert.ToInt32(row.ItemArray[2]);
                }
            }
            else
            {
                positioningFound = null;
            }

            return positioningFound;
        }

        public Positioning ResearchByComponent(Component component)
        {
            Positioning positioningFound = null;
            SQLiteConnection conn = DBFactory.GetSQLiteConnection();
            SQLiteCommand command = new SQLiteCommand(conn);
            SQLiteParameter param = new SQLiteParameter("numero");

            // component.Number is matched against composants.numero, and the join follows that
            // component's fk_positions to the position row.
            param.Value = component.Number;

            command.CommandText = this._researchByComponentQuery;
            command.Parameters.Add(param);

            DataTable res = new DataTable();

            SQLiteDataReader reader = command.ExecuteReader();

            res.Load(reader);

            reader.Close();

            if (res.Rows.Count == 1)
            {
                DataRow row = res.Rows[0];

                if (row != null)
                {
                    positioningFound = new Positioning();
                    positioningFound.Number = Convert.ToInt32(row.ItemArray[0]);
                    positioningFound.XPositioning = Convert.ToInt32(row.ItemArray[1]);
                    positioningFound.YPositioning = Convert.ToInt32(row.ItemArray[2]);
                }
            }
            else
            {
                positioningFound = null;
            }

            return positioningFound;
        }
    }
}
