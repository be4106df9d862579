using System.Collections.Generic;
using IRManager.Persistance.Factories;

namespace IRManager.Model
{
    /// <summary>
    /// Class Representing a group of codes sent one after another
    /// </summary>
    public class IRGroup : IRClass
    {
        private List<IRCode> _iRCodes;


        public IRGroup()
        {

        }

        /// <summary>
        /// The group's codes in sending order, read from the database the first time they are asked
        /// for; a code may stand more than once.
        /// </summary>
        public List<IRCode> IRCodes
        {
            get
            {
                if (_iRCodes == null)
                {
                    _iRCodes = AbstractDAOFactory.GetDAOFactory().GetIRCodeDAO().ResearchByIRGroup(this);
                }
                return _iRCodes;
            }
        }
    }
}
