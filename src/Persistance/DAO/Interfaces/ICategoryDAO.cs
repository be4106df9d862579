/*
 * Declares create, read, update and delete operations for categories, with single-result lookups
 * by number or by IR code.
 */
using System.Collections.Generic;
using IRManager.Model;

namespace IRManager.Persistance.DAO.Interfaces
{
    interface ICategoryDAO
    {
        void Create(Category category);

        List<Category> ResearchAll();

        Category ResearchByNumber(int number);

        Category ResearchByIRCode(IRCode iRCode);

        void Update(Category category);

        void Delete(Category category);
    }
}
