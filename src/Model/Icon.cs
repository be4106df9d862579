/*
 * Holds an icon's number, code, label and URI. Its IR codes are fetched through the DAO factory
 * with ResearchByIcon on first read and then cached. Its category list lives only in memory,
 * starts empty and has no setter, so callers fill it by adding to the list it returns.
 */
using System;
using System.Collections.Generic;
using IRManager.Persistance.Factories;

namespace IRManager.Model
{
    /// <summary>
    /// Class Represeting Icon for solutions view
    /// </summary>
    public class Icon
    {
        private int _number;
        private String _code;
        private String _label;
        private String _uri;
        private List<IRCode> _iRCodes;
        private List<Category> _categories = new List<Category>();
        

        public Icon()
        {

        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public String Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public String Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public String Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }

        public List<Category> Category
        {
            get 
            {
                return _categories; 
            }
        }

        public List<IRCode> IRCodes
        {
            get 
            {
                if (_iRCodes == null)
                {
                    // Runs only while the field is null, so a null DAO result means the next read
                    // queries again, and a loaded list is never reloaded.
                    _iRCodes = AbstractDAOFactory.GetDAOFactory().GetIRCodeDAO().ResearchByIcon(this);
                }
                return _iRCodes; 
            }
        }
    }
}
