using System;

namespace IRManager.Model
{
    /// <summary>
    /// Base of what can be named, stored and sent: a code or a group of codes. A Number of 0 marks
    /// an object not stored yet.
    /// </summary>
    public abstract class IRClass
    {
        private int _number;
        protected String _name;
        protected String _label;

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String Label
        {
            get { return _label; }
            set { _label = value; }
        }
    }
}
