/*
 * Data-access contract for IR codes, with create, update and delete and searches by number, name,
 * category, icon, group or component.
 */
using System.Collections.Generic;
using IRManager.Model;

namespace IRManager.Persistance.DAO.Interfaces
{
    interface IIRCodeDAO
    {
        void Create(IRCode iRCode);

        List<IRCode> ResearchAll();

        /// <summary>
        /// Category, icon and group lookups return lists; number, name and component lookups return
        /// one code.
        /// </summary>
        List<IRCode> ResearchByCategory(Category category);

        List<IRCode> ResearchByIcon(Icon icon);

        List<IRCode> ResearchByIRGroup(IRGroup irGroup);

        IRCode ResearchByNumber(int number);

        IRCode ResearchByName(string name);

        IRCode ResearchByComponent(Component component);

        void Update(IRCode iRCode);

        void Delete(IRCode iRCode);
    }
}
