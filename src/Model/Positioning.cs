/*
 * Plain holder for a positioning's number and X and Y values, with no loading of its own;
 * Component.Positioning fetches it through the DAO factory.
 */
namespace IRManager.Model
{
    /// <summary>
    /// Class Representing an Positioning
    /// </summary>
    public class Positioning
    {
        private int _number;
        private int _xPositioning;
        private int _yPositioning;
        

        public Positioning()
        {

        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public int XPositioning
        {
            get { return _xPositioning; }
            set { _xPositioning = value; }
        }

        public int YPositioning
        {
            get { return _yPositioning; }
            set { _yPositioning = value; }
        }
    }
}
