/*
 * Holds a single position as three latitude/longitude pairs, one per named reference system, in
 * plain get/set properties. Nothing here converts between the systems or keeps the pairs
 * consistent, so whoever fills an instance must set each pair it needs.
 */
namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory
{
    public class GPSPos
    {
        /// <summary>
        /// Backing fields start at 0, so a pair that was never set reads as 0, 0 and cannot be told
        /// apart from a real position at those coordinates.
        /// </summary>
        private double _WGS84_Latitude;
        public double WGS84_Latitude
        {
            get
            {
                return _WGS84_Latitude;
            }
            set
            {
                _WGS84_Latitude = value;
            }
        }

        private double _WGS84_Longitude;
        public double WGS84_Longitude
        {
            get
            {
                return _WGS84_Longitude;
            }
            set
            {
                _WGS84_Longitude = value;
            }
        }

        /// <summary>
        /// Each setter stores the value exactly as given, with no range check, independently of the
        /// other pairs.
        /// </summary>
        private double _RT90_Latitude;
        public double RT90_Latitude
        {
            get
            {
                return _RT90_Latitude;
            }
            set
            {
                _RT90_Latitude = value;
            }
        }

        private double _RT90_Longitude;
        public double RT90_Longitude
        {
            get
            {
                return _RT90_Longitude;
            }
            set
            {
                _RT90_Longitude = value;
            }
        }

        private double _SWEREF99_Latitude;
        public double SWEREF99_Latitude
        {
            get
            {
                return _SWEREF99_Latitude;
            }
            set
            {
                _SWEREF99_Latitude = value;
            }
        }

        private double _SWEREF99_Longitude;
        public double SWEREF99_Longitude
        {
            get
            {
                return _SWEREF99_Longitude;
            }
            set
            {
                _SWEREF99_Longitude = value;
            }
        }
    }
}
