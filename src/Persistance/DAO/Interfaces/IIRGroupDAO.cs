/*
 * Data-access contract for IR groups, searchable by number or name.
 */
using System.Collections.Generic;
using IRManager.Model;

namespace IRManager.Persistance.DAO.Interfaces
{
    interface IIRGroupDAO
    {
        /// <summary>
        /// Returns an int, unlike Create on the other DAO interfaces.
        /// </summary>
        int Create(IRGroup iRGroup);

        List<IRGroup> ResearchAll();

        IRGroup ResearchByNumber(int number);

        IRGroup ResearchByName(string name);

        void Update(IRGroup iRGroup);

        void Delete(IRGroup iRGroup);
    }
}
