/*
 * Data-access contract for modes, with full listing, create, update, delete and single-result
 * lookups by number or component.
 */
using System.Collections.Generic;
using IRManager.Model;

namespace IRManager.Persistance.DAO.Interfaces
{
    interface IModeDAO
    {
        void Create(Mode mode);

        List<Mode> ResearchAll();

        Mode ResearchByNumber(int number);

        Mode ResearchByComponent(Component component);

        void Update(Mode mode);

        void Delete(Mode mode);
    }
}
