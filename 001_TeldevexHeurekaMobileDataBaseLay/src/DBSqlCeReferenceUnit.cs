/*
 * Saves ReferenceUnit rows to the project database as SQL text and moves a reference unit to
 * another treatment unit. UpdateDatabase takes the two key GUIDs from the row and gathers every
 * other column through getColumns. It then asks DBSqlCeRead whether the keyed row exists and sends
 * one UPDATE or INSERT through ExecuteSqlCommand. MoveReferenceUnit takes the needed GUIDs and the
 * plot number from the selected rows and hands them to UpdatePlotWithNewTreatmentUnit, which
 * builds a single UPDATE. Column positions come from the project's column descriptions, whose
 * ColumnOrder becomes a zero-based index by subtracting one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBSqlCeReferenceUnit : DBase
    {
        /// <summary>
        /// Kept so the column descriptions can be read and a DBSqlCeRead can be built for the same
        /// project.
        /// </summary>
        private Project _project;
        public DBSqlCeReferenceUnit(Project project) : base (project)
        {
            _project = project;
        }

        public void UpdateDatabase(ReferenceUnit ru)
        {
            Dictionary<string, ColumnDesc> desc = _project.ReferenceUnitDesc;
            List<DBColumn> wherecolumns = new List<DBColumn>();
            DBColumn tuIdColumn = new DBColumn();
            tuIdColumn.ColumnName = "TreatmentUnitGUID";
            // A missing key name throws KeyNotFoundException. With ColumnOrder 3, the value at
            // index 2 is wrapped as '{value}' for the SQL text, and the next line's new Guid
            // throws FormatException if that value is not a GUID.
            tuIdColumn.ColumnValue = "'{" + ((TableBase)ru).GetValue((int)desc["TreatmentUnitGUID"].ColumnOrder - 1) + "}'";
            tuIdColumn.IdGUID = new Guid(((TableBase)ru).GetValue((int)desc["TreatmentUnitGUID"].ColumnOrder - 1));
            wherecolumns.Add(tuIdColumn);

            DBColumn ruIdColumn = new DBColumn();
            ruIdColumn.ColumnName = "ReferenceUnitGUID";
            ruIdColumn.ColumnValue = "'{" + ((TableBase)ru).GetValue((int)desc["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
            ruIdColumn.IdGUID = new Guid(((TableBase)ru).GetValue((int)desc["ReferenceUnitGUID"].ColumnOrder - 1));
            wherecolumns.Add(ruIdColumn);

            // Both key columns are left out of the value list because they already identify the
            // row through wherecolumns.
            Dictionary<string, string> columnsToExclude = new Dictionary<string, string>();
            columnsToExclude.Add("TreatmentUnitGUID", "TreatmentUnitGUID");
            columnsToExclude.Add("ReferenceUnitGUID", "ReferenceUnitGUID");

            List<DBColumn> setColumns = getColumns(ru, columnsToExclude);

            DBSqlCeRead read = new DBSqlCeRead(_project);
            List<String> sqlCommands;
            // An existing key pair gets an UPDATE; otherwise an INSERT is built from the same key
            // and value columns.
            if (read.ReferenceUnitExist(tuIdColumn, ruIdColumn))
            {
                sqlCommands = new List<string>();
                sqlCommands.Add(buildUpdate("ReferenceUnit", wherecolumns, setColumns));
                ExecuteSqlCommand(sqlCommands);
            }
            else 
            {
                sqlCommands = new List<string>();
                sqlCommands.Add(buildInsert("ReferenceUnit", wherecolumns, setColumns));
                ExecuteSqlCommand(sqlCommands);
            }

        }

        /// <summary>
        /// Walks the row's columns in index order and skips the excluded names. Each remaining
        /// value is formatted with the row's data type and the description's default, while
        /// DataType comes from ReferenceUnitDesc; a name missing there throws.
        /// </summary>
        private List<DBColumn> getColumns(ReferenceUnit ru, Dictionary<string, string> columnsToExclude)
        {

            List<DBColumn> list = new List<DBColumn>();
            for (int i = 0; i < (int)((TableBase)ru).Count; i++)
            {
                if (!columnsToExclude.ContainsKey(((TableBase)ru).GetName(i)))
                {
                    String defaultValue = _project.ReferenceUnitDesc[((TableBase)ru).GetName(i)].DefaultValue;

                    DBColumn column = new DBColumn();
                    column.ColumnName = ((TableBase)ru).GetName(i);
                    column.ColumnValue = formatValue(((TableBase)ru).GetDataType(i), ((TableBase)ru).GetValue(i), defaultValue);
                    column.DefaultValue = defaultValue;
                    column.DataType = _project.ReferenceUnitDesc[((TableBase)ru).GetName(i)].DataType;
                    list.Add(column);
                }
            }
            return list;
        }

        #region Public methods

        public void MoveReferenceUnit(ReferenceUnit selectedRu, TreatmentUnit selectedTu, Guid fromTuGuid)
        {
            Dictionary<string, ColumnDesc> ruDesc = _project.ReferenceUnitDesc;
            Int32 orgRefNrc = (Int32)ruDesc["ReferenceUnitGUID"].ColumnOrder - 1;
            Guid refGUID = new Guid(((TableBase)selectedRu).GetValue(orgRefNrc));

            // Get current plot number
            Int32 plotnrc = (Int32)ruDesc["PlotNr"].ColumnOrder - 1;
            Int32 orgPlotNr = Convert.ToInt32(((TableBase)selectedRu).GetValue(plotnrc));
            // Get the new treatmentUnit guid
            Dictionary<string, ColumnDesc> tuDesc = _project.TreatmentUnitDesc;
            Int32 tuOrgNrc = (Int32)tuDesc["TreatmentUnitGUID"].ColumnOrder - 1;
            Guid toTuGUID = new Guid(((TableBase)selectedTu).GetValue(tuOrgNrc));

            // The current plot number is passed as both new and original number, so PlotNr keeps
            // its value, PlotNrOriginal records it and fromTuGuid becomes
            // TreatmentUnitoriginalGuid.
            UpdatePlotWithNewTreatmentUnit(refGUID, toTuGUID, orgPlotNr, orgPlotNr, fromTuGuid);
        }


        #endregion

        #region Private method

        private void UpdatePlotWithNewTreatmentUnit(Guid refGUID, Guid tuGUID, Int32 plotNr, Int32 orgPlotNr, Guid fromTuGuid)
        {

            StringBuilder sqlCmd = new StringBuilder();
            // Guid.ToString() gives the hyphenated form without braces, unlike the '{...}' form
            // UpdateDatabase writes.
            sqlCmd.Append(" UPDATE ReferenceUnit SET TreatmentUnitGUID = '" + tuGUID.ToString() + "'");
            sqlCmd.Append(", PlotNr = " + plotNr.ToString() + ", PlotNrOriginal =" + orgPlotNr.ToString() + ", TreatmentUnitoriginalGuid = '" + fromTuGuid.ToString() + "'");
            sqlCmd.Append(" WHERE ReferenceUnitGUID = '" + refGUID.ToString() + "'");
            List<string> sqlCommands = new List<string>();
            sqlCommands.Add(sqlCmd.ToString());

            ExecuteSqlCommand(sqlCommands);
        }


        #endregion
    }
}
