/*
 * Holds an IR code with up to three code strings, a stop code and a flag. Its components, icon and
 * category are fetched through the DAO factory on first read and cached. GetNbCodes counts the
 * filled code strings in order, Check compares the lengths of the first two, and ToString builds
 * display text from the name and label inherited from IRClass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IRManager.Persistance.Factories;

namespace IRManager.Model
{
    /// <summary>
    /// Object code to represent a code
    /// </summary>
    public class IRCode : IRClass
    {
        private String _code;
        private String _code2;
        private String _code3;
        private String _codeStop;
        private int _flag;
        private Icon _icon;
        private Category _category;
        private List<Component> _components = new List<Component>();
        

        public IRCode()
        {

        }

        public String Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public String Code2
        {
            get { return _code2; }
            set { _code2 = value; }
        }

        public String Code3
        {
            get { return _code3; }
            set { _code3 = value; }
        }

        public String CodeStop
        {
            get { return _codeStop; }
            set { _codeStop = value; }
        }

        public int Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public List<Component> Components
        {
            get 
            { 
                // An empty list counts as not loaded, so an IR code that has no components queries
                // the DAO again on every read, and whatever list the DAO returns replaces the
                // current one.
                if(_components.Count==0)
                {
                    _components = AbstractDAOFactory.GetDAOFactory().GetComponentDAO().ResearchByIRCode(this);
                }
                return _components; 
            }
        }

        public Icon Icon
        {
            get 
            {
                if (_icon == null)
                {
                    _icon = AbstractDAOFactory.GetDAOFactory().GetIconDAO().ResearchByIRCode(this);
                }
                return _icon;
                
            }
            set { _icon = value; }
        }

        public Category Category
        {
            get 
            {
                if (_category == null)
                {
                    _category = AbstractDAOFactory.GetDAOFactory().GetCategoryDAO().ResearchByIRCode(this);
                }
                return _category;
            }
            set { _category = value; }
        }

        
        /// <summary>
        /// Method for knowing how much codes the IRCode has
        /// </summary>
        /// <returns></returns>
        public virtual int GetNbCodes()
        {
            // Counts only filled strings in a row, starting from Code; null and empty both count
            // as unfilled. For example, Code and Code3 filled with Code2 empty gives 1, and all
            // three filled gives 3.
            int nbCodesFull = 0;

            if (_code != null && _code != "")
            {
                if (_code2 != null && _code2 != "")
                {
                    if (_code3 != null && _code3 != "")
                    {
                        nbCodesFull = 3;
                    }
                    else
                    {
                        nbCodesFull = 2;
                    }
                }
                else
                {
                    nbCodesFull = 1;
                }
            }

            return nbCodesFull;

        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(_name);
            // With name "Power" and label "TV" the result is "Power : TV"; a null or empty label
            // leaves just the name.
            if (_label != "" && _label != null)
            {
                builder.Append(" : ");
                builder.Append(_label);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Method for checking IRCode
        /// </summary>
        /// <returns>True if checkCode correct else false</returns>
        public bool Check()
        {
            bool check = false;

            // True only when both Code and Code2 are non-null and the same length, such as 8 and
            // 8; lengths 8 and 6 give false, and Code3 is never checked.
            if (_code != null && _code2 != null)
            {
                int size1 = _code.Length;
                int size2 = _code2.Length;
                

                if (size2 == size1)
                {
                    check = true;
                }
            }

            return check;
        }
    }
}
