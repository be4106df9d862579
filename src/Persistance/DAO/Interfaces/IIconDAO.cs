/*
 * Data-access contract for icons that can create, update, delete and list them, and find one icon
 * by number or by IR code.
 */
using System.Collections.Generic;
using IRManager.Model;

namespace IRManager.Persistance.DAO.Interfaces
{
    interface IIconDAO
    {
        void Create(Icon icon);

        List<Icon> ResearchAll();

        Icon ResearchByNumber(int number);

        Icon ResearchByIRCode(IRCode iRCode);

        void Update(Icon icon);

        void Delete(Icon icon);
    }
}
