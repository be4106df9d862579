/*
 * Gathers everything the program can send into one observable list. Each stored code is added
 * first, then each group, read through the DAO factory.
 */
using System;
using System.Collections.ObjectModel;
using IRManager.Model;
using IRManager.Persistance.Factories;

namespace IRManager.Services
{
    class DataRetriever
    {
        /// <summary>
        /// Every stored code, then every group, as the main window's grid lists them.
        /// </summary>
        public static ObservableCollection<Object> GetAllCodes()
        {
            ObservableCollection<Object> all = new ObservableCollection<Object>();
            AbstractDAOFactory factory = AbstractDAOFactory.GetDAOFactory();

            foreach (IRCode iRCode in factory.GetIRCodeDAO().ResearchAll())
            {
                all.Add(iRCode);
            }

            // Only the group rows are read here. Each group's codes are loaded the first time its
            // IRCodes is accessed.
            foreach (IRGroup iRGroup in factory.GetIRGroupDAO().ResearchAll())
            {
                all.Add(iRGroup);
            }

            return all;
        }
    }
}
