/*
 * Holds a category's number, code and label. Its IR codes are fetched through the DAO factory on
 * first read and kept afterwards, while its icon list exists only in memory and starts empty.
 */
using System;
using System.Collections.Generic;
using IRManager.Persistance.Factories;


namespace IRManager.Model
{
    /// <summary>
    /// Class for representing Category
    /// </summary>
    public class Category
    {
        private int _number;
        private String _code;
        private String _label;
        private List<IRCode> _iRCodes;
        private List<Icon> _icons = new List<Icon>();
               

        public Category()
        {
            
        }

        public int Number
        {
            get { return _number; }
            set { _number=value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public List<IRCode> IRCodes
        {
            get 
            { 
                if(_iRCodes == null)
                {
                    // The query runs only while the field is null, so a null result makes the next
                    // read query again, and a loaded list is never refreshed.
                    _iRCodes = AbstractDAOFactory.GetDAOFactory().GetIRCodeDAO().ResearchByCategory(this);
                }
                return _iRCodes; 
            }
        }

        public List<Icon> Icons
        {
            get 
            {
                return _icons; 
            }
        }
    }
}
