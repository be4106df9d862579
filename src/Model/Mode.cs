/*
 * Plain data holder for a mode. Number, code and label are stored exactly as set, with no checks,
 * and a new Mode starts with 0, null and null.
 */
using System;

namespace IRManager.Model
{
    /// <summary>
    /// Class Representing a Mode of components
    /// </summary>
    public class Mode
    {
        private int _number;
        private String _code;
        private String _label;


        public Mode()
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
    }
}
