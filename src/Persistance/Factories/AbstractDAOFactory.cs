/*
 * Declares the DAO getters and transaction calls that every data factory provides; GetDAOFactory
 * creates one SQLiteDAOFactory on first use and hands that same instance to all later callers.
 */
using IRManager.Persistance.DAO.SQLite;
using IRManager.Persistance.DAO.Interfaces;

namespace IRManager.Persistance.Factories
{
    abstract class AbstractDAOFactory
    {
        private static AbstractDAOFactory _daoFactory = null;

        abstract public void Commit();

        abstract public void Rollback();

        abstract public ICategoryDAO GetCategoryDAO();

        abstract public IComponentDAO GetComponentDAO();

        abstract public IIconDAO GetIconDAO();

        abstract public IIRCodeDAO GetIRCodeDAO();

        abstract public IModeDAO GetModeDAO();

        abstract public IPositioningDAO GetPositioningDAO();

        abstract public IIRGroupDAO GetIRGroupDAO();

        public static AbstractDAOFactory GetDAOFactory()
        {
            // The instance is created on the first call and never replaced.
            if (_daoFactory == null)
            {
                _daoFactory = new SQLiteDAOFactory();
            }

            return _daoFactory;
        }
    }
}
