namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory
{
    /// <summary>
    /// One tree read from the caliper: the project's species code, the diameter in mm and whether
    /// the sample-tree draw picked it.
    /// </summary>
    public class CaliperTree
    {
        private int _SpeciesCode;
        public int SpeciesCode
        {
            get { return _SpeciesCode; }
            set { _SpeciesCode = value; }
        }

        private int _Diameter;
        public int Diameter
        {
            get { return _Diameter; }
            set { _Diameter = value; }
        }

        private bool _IsSampleTree;
        public bool IsSampleTree
        {
            get { return _IsSampleTree; }
            set { _IsSampleTree = value; }
        }
    }
}
