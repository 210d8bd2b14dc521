/*
 * Wraps one string in a plain read-write property, with no checks.
 */
namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory {
    public class DBValue {
        /// <summary>
        /// Stays null until Value is first set.
        /// </summary>
        private string _value;
        public string Value {
            get { return _value; }
            set { _value = value; }
        }
    }
}
