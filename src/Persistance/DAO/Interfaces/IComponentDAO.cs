/*
 * Data-access contract for components, with create, update and delete plus searches for one
 * component by number or lists of them.
 */
using System.Collections.Generic;
using IRManager.Model;

namespace IRManager.Persistance.DAO.Interfaces
{
    interface IComponentDAO
    {
        void Create(Component component);

        List<Component> ResearchAll();

        /// <summary>
        /// Returns a list, so several components may share one mode.
        /// </summary>
        List<Component> ResearchByMode(Mode mode);

        List<Component> ResearchByIRCode(IRCode iRCode);

        Component ResearchByNumber(int number);

        void Update(Component component);

        void Delete(Component component);
    }
}
