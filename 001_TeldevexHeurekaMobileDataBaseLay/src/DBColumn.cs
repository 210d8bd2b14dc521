/*
 * Holds one column of a row being written: its name, the SQL text of its value, the default from
 * the column description and its data type. The table classes fill lists of these and hand them to
 * the base-class statement builders, one list for key columns and one for value columns.
 */
using System;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBColumn
    {

        #region Attributes

        private Guid _IdGUID;
        /// <summary>
        /// Stores ready-made SQL literal text; the callers shown wrap GUIDs as '{...}' and pass
        /// TreeId unquoted.
        /// </summary>
        private string _ColumnValue;
        private string _DefaultValue;
        private string _ColumnName;
        private string _ColumnShortName;
        private SqlCeDataType _DateType;

        #endregion

        #region Properties

        public Guid IdGUID
        {
            get { return _IdGUID; }
            set { _IdGUID = value; }
        }
        public string ColumnValue
        {
            get { return _ColumnValue; }
            set { _ColumnValue = value; }
        }
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        public string ColumnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value; }
        }
        public string ColumnShortName
        {
            get { return _ColumnShortName; }
            set { _ColumnShortName = value; }
        }
        public SqlCeDataType DataType
        {
            get { return _DateType; }
            set { _DateType = value; }
        }
        
        #endregion
    }
}
