using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Utils;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Map
{
    /// <summary>
    /// One tree as the plot map and the basal area list read it. Columns left null in the
    /// database keep the defaults.
    /// </summary>
    public class TreePos
    {
        private int _TreeId;
        private int _Diameter;
        private double _XCord;
        private double _YCord;
        private bool _IsSampleTree;
        private double _Distance;
        private double _Angle;
        private int _SpeciesCode;
        private int _DistA;
        private int _DistB;
        private int _DistC;
        private double _BasalArea;

        public int TreeId
        {
            get { return _TreeId; }
            set { _TreeId = value; }
        }

        /// <summary>
        /// Diameter in mm.
        /// </summary>
        public int Diameter
        {
            get { return _Diameter; }
            set { _Diameter = value; }
        }

        /// <summary>
        /// Position east of the plot centre, in metres.
        /// </summary>
        public double XCord
        {
            get { return _XCord; }
            set { _XCord = value; }
        }

        /// <summary>
        /// Position north of the plot centre, in metres.
        /// </summary>
        public double YCord
        {
            get { return _YCord; }
            set { _YCord = value; }
        }

        public bool IsSampleTree
        {
            get { return _IsSampleTree; }
            set { _IsSampleTree = value; }
        }

        public double Distance
        {
            get { return _Distance; }
            set { _Distance = value; }
        }

        public double Angle
        {
            get { return _Angle; }
            set { _Angle = value; }
        }

        public int SpeciesCode
        {
            get { return _SpeciesCode; }
            set { _SpeciesCode = value; }
        }

        public int DistA
        {
            get { return _DistA; }
            set { _DistA = value; }
        }

        public int DistB
        {
            get { return _DistB; }
            set { _DistB = value; }
        }

        public int DistC
        {
            get { return _DistC; }
            set { _DistC = value; }
        }

        /// <summary>
        /// Basal area of the species in m2/ha, set only in the per-species list.
        /// </summary>
        public double BasalArea
        {
            get { return _BasalArea; }
            set { _BasalArea = value; }
        }

        /// <summary>
        /// The species name, empty for an unknown code.
        /// </summary>
        public string Tree()
        {
            return Validation.GetTreeName(_SpeciesCode);
        }
    }
}
