/*
 * Concrete DAO factory backed by SQLite. Each getter returns a new DAO object, and Commit and
 * Rollback always throw NotSupportedException, so transactions are begun and committed through
 * DBFactory instead.
 */
using IRManager.Persistance.DAO.Interfaces;
using IRManager.Persistance.DAO.SQLite;
using IRManager.Model;

namespace IRManager.Persistance.Factories
{
    class SQLiteDAOFactory : AbstractDAOFactory
    {
        public override ICategoryDAO GetCategoryDAO()
        {
            return new CategoryDAOSQLite();
        }

        public override IComponentDAO GetComponentDAO()
        {
            return new ComponentDAOSQLite();
        }

        public override IIconDAO GetIconDAO()
        {
            return new IconDAOSQLite();
        }

        public override IIRCodeDAO GetIRCodeDAO()
        {
            return new IRCodeDAOSQLite();
        }

        public override IModeDAO GetModeDAO()
        {
            return new ModeDAOSQLite();
        }

        public override IPositioningDAO GetPositioningDAO()
        {
            // A new instance per call is enough because PositioningDAOSQLite keeps only query
            // strings and takes the connection from DBFactory each time.
            return new PositioningDAOSQLite();
        }

        public override IIRGroupDAO GetIRGroupDAO()
        {
            return new IRGroupDAOSQLite();
        }

        public override void Commit()
        {
            throw new System.NotSupportedException();
        }

        public override void Rollback()
        {
            throw new System.NotSupportedException();
        }
    }
}
