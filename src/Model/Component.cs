/*
 * Links one component to its IR code, positioning and mode. Each is fetched through the DAO
 * factory with ResearchByComponent the first time it is read while its field is null, then cached.
 * Setting a value first skips that query, and setting null makes the next read query again.
 */
using IRManager.Persistance.Factories;

namespace IRManager.Model
{
    /// <summary>
    /// Class Representing Components (or subIRCodes)
    /// </summary>
    public class Component
    {
        private int _number;
        private IRCode _iRCode;
        private Positioning _positioning;
        private Mode _mode;
        

        public Component()
        {

        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public IRCode IRCode
        {
            get 
            {
                if (_iRCode == null)
                {
                    _iRCode = AbstractDAOFactory.GetDAOFactory().GetIRCodeDAO().ResearchByComponent(this);
                }
                return _iRCode; 
            }
            // A value set here takes the place of any lazy load, and nothing is written to the
            // database.
            set { _iRCode = value; }
        }

        public Positioning Positioning
        {
            get 
            {
                if (_positioning == null)
                {
                    _positioning = AbstractDAOFactory.GetDAOFactory().GetPositioningDAO().ResearchByComponent(this);
                }
                return _positioning; 
            }
            set { _positioning = value; }
        }

        public Mode Mode
        {
            get 
            {
                if (_mode == null)
                {
                    _mode = AbstractDAOFactory.GetDAOFactory().GetModeDAO().ResearchByComponent(this);
                }
                return _mode; 
            }
            set { _mode = value; }
        }
    }
}
