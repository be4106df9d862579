/*
 * Create and lookup only for positionings, with no update, delete or list-all, and each lookup
 * returns one positioning.
 */
using IRManager.Model;

namespace IRManager.Persistance.DAO.Interfaces
{
    interface IPositioningDAO
    {
        void Create(Positioning positioning);

        Positioning ResearchByNumber(int number);

        Positioning ResearchByPositioning(Positioning positioning);

        Positioning ResearchByComponent(Component component);
    }
}
