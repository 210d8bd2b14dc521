using System.Collections.Generic;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Controll;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Utils;

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// Builds column descriptions and stored rows for the table and check tests.
    /// </summary>
    static class Columns
    {
        /// <summary>
        /// An int column; its ColumnOrder is given by Desc.
        /// </summary>
        public static ColumnDesc Col(string name, string validValues = null, bool mandatory = false)
        {
            ColumnDesc desc = new ColumnDesc();
            desc.ColumnName = name;
            desc.DescShort = name;
            desc.DataType = SqlCeDataType.intCE;
            desc.AllowNull = true;
            desc.ValidValues = validValues;
            desc.Mandatory = mandatory;
            return desc;
        }

        /// <summary>
        /// The columns keyed by name, numbered 1, 2, ... in the order given.
        /// </summary>
        public static Dictionary<string, ColumnDesc> Desc(params ColumnDesc[] columns)
        {
            Dictionary<string, ColumnDesc> dict = new Dictionary<string, ColumnDesc>();
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i].ColumnOrder = i + 1;
                dict.Add(columns[i].ColumnName, columns[i]);
            }
            return dict;
        }

        /// <summary>
        /// One stored row as the database layer reads it for the checks, values in column order.
        /// </summary>
        public static List<CheckColumn> Row(Dictionary<string, ColumnDesc> desc, params string[] values)
        {
            List<CheckColumn> row = new List<CheckColumn>();
            foreach (ColumnDesc column in desc.Values)
            {
                CheckColumn cv = new CheckColumn();
                Validation.fill(cv, column);
                cv.Value = values[row.Count];
                row.Add(cv);
            }
            return row;
        }
    }
}
