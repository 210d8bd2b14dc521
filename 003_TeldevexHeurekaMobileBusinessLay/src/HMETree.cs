using System;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory
{
    /// <summary>
    /// HMETree keeps value for the just logged tree
    /// </summary>
    public class HMETree
    {
        /// <summary>
        /// Height and the timing fields are plain storage with no range checks; the DateTime fields
        /// read as DateTime.MinValue until set.
        /// </summary>
        double _Height;
        System.DateTime _TimeTaken;
        System.DateTime _TimeStartLogg;
        private int _TickStartLogg;
        int _TickCount;
        /// <summary>
        /// Starts as null, unlike ErrorCode, which starts as an empty string.
        /// </summary>
        private string _CompleteMessage;

        /// <summary>
        /// Distances are kept as whole numbers and divided by 100 when the position is worked out,
        /// so 1234 becomes 12.34.
        /// </summary>
        int _DistA;
        int _DistB;
        int _DistC;

        double _XPos;
        double _YPos;
        double _Dist;
        private int _timerInterval;

        /// <summary>
        /// Height of a tree in meters
        /// </summary>
        public Double Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
            }
        }

        /// <summary>
        /// Time taken for the tree, used for TIME in Correction Factor Model
        /// </summary>
        public DateTime TimeTaken
        {
            get
            {
                return _TimeTaken;
            }
            set
            {
                _TimeTaken = value;
            }
        }

        /// <summary>
        /// The start of the logging
        /// </summary>
        public DateTime TimeStartLogg
        {
            get
            {
                return _TimeStartLogg;
            }
            set
            {
                _TimeStartLogg = value;
            }
        }

        public int TickStartLogg
        {
            get
            {
                return _TickStartLogg;
            }
            set
            {
                _TickStartLogg = value;
            }
        }

        /// <summary>
        /// The time for the tree logging
        /// </summary>
        public int TickCount
        {
            get
            {
                return _TickCount;
            }
            set
            {
                _TickCount = value;
            }
        }

        /// <summary>
        /// The CompleteMessage is placed in the log of the plots
        /// </summary>
        public String CompleteMessage
        {
            get
            {
                return _CompleteMessage;
            }
            set
            {
                _CompleteMessage = value;
            }
        }

        public int DistA
        {
            get
            {
                return _DistA;
            }
            set
            {
                _DistA = value;
            }
        }

        public int DistB
        {
            get
            {
                return _DistB;
            }
            set
            {
                _DistB = value;
            }
        }

        public int DistC
        {
            get
            {
                return _DistC;
            }
            set
            {
                _DistC = value;
            }
        }


        /// <summary>
        /// The XPosition in EAST
        /// </summary>
        public Double XPos
        {
            get
            {
                return _XPos;
            }
            set
            {
                _XPos = value;
            }
        }

        /// <summary>
        /// The YPosition in NORTH
        /// </summary>
        public Double YPos
        {
            get
            {
                return _YPos;
            }
            set
            {
                _YPos = value;
            }
        }

        /// <summary>
        /// The Distance from Plot to Tree
        /// </summary>
        public Double Dist
        {
            get
            {
                return _Dist;
            }
            set
            {
                _Dist = value;
            }
        }

        /// <summary>
        /// Calculates Positions for the just logged tree
        /// </summary>
        public void CalculateData()
        {
            // Dividing by 100.0 rather than 100 keeps the fraction; integer division would turn
            // 1234 into 12.
            var pos = new HMEpos(_DistA / 100.0, _DistB / 100.0, _DistC / 100.0);
            // XPos, YPos and Dist change only here, so after DistA, DistB or DistC are set they
            // keep their old values until this method runs again.
            _XPos = pos.PosEastDMEadjust;
            _YPos = pos.PosNorthDMEadjust;
            _Dist = pos.DistDMEadjust;
        }

        public int TimerIntervall
        {
            get
            {
                return _timerInterval;
            }
            set
            {
                _timerInterval = value;
            }
        }

        public string ErrorCode
        {
            get
            {
                return _ErrorCode;
            }
            set
            {
                _ErrorCode = value;
            }
        }

        /// <summary>
        /// Initialised to empty so ErrorCode reads as an empty string, not null, until a value is
        /// assigned.
        /// </summary>
        string _ErrorCode = String.Empty;
    }
}
