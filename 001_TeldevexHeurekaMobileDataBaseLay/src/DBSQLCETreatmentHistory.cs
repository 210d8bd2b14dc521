using System;
using System.Collections.Generic;
using System.Text;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using System.Data;
using System.Data.SqlServerCe;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{

    /// <summary>
    /// Class DBSqlCeTreatmentHistory
    ///
    /// This class isn't used as the reference unit is the same as the treatment unit.
    /// </summary>
    [Obsolete("Class not used")]
    public class DBSqlCeTreatmentHistory : DBase
    {
        private Project _project;

        public DBSqlCeTreatmentHistory(Project project)
            : base(project)
        {
            _project = project;
        }

        /// <summary>
        /// Updates an entire treatment history part by the old flavor.
        /// based upon ReferenceUnitGUID
        /// </summary>
        /// <param name="listOfNewTreatmentHistorys"></param>
        /// <param name="ruGUID"></param>
        public void UpdateDatabase(List<TreatmentHistory> listOfNewTreatmentHistorys, Guid ruGUID)
        {

            // The column descriptions give both the position of each field in a TreatmentHistory
            // and its default value and data type.
            Dictionary<String, ColumnDesc> TreatmentHistoryDesc = _project.TreatmentHistoryDesc;

            DBSqlCeRead readDb = new DBSqlCeRead(_project);

            /// Get all the treatment histories for this reference unit
            /// as a list.
            List<TreatmentHistory> listOfOldTreatmentHistorys = readDb.GetAllTreatmentHistories(ruGUID);

            List<string> execMatrix = new List<string>();

            List<DBColumn> setColumns;
            List<DBColumn> whereClase;
            DBColumn column;

            // ColumnOrder is 1-based, so subtract 1. TreatmentHistoryId is the key used to match
            // old rows to new ones.
            int TreatmentHistoryIdColumn = TreatmentHistoryDesc["TreatmentHistoryId"].ColumnOrder - 1;
            // Convert it to dictionaries with TreatmentHistoryId as key for better search function

            Dictionary <string, TreatmentHistory> oldTreatmentHistorys = new Dictionary<string, TreatmentHistory>();
            foreach (TreatmentHistory treatmentHistorytEntry in listOfOldTreatmentHistorys)
            {
                // Dictionary.Add throws an ArgumentException on a duplicate TreatmentHistoryId, so
                // ids must be unique among the stored rows.
                oldTreatmentHistorys.Add(treatmentHistorytEntry.GetValue(TreatmentHistoryIdColumn), treatmentHistorytEntry);
            }

            Dictionary<string,TreatmentHistory> newTreatmentHistorys = new Dictionary<string, TreatmentHistory>();
            foreach (TreatmentHistory treatmentHistoryEntry in listOfNewTreatmentHistorys)
            {
                // The same uniqueness rule applies to the incoming list: a repeated id throws here
                // before any SQL is built.
                newTreatmentHistorys.Add(treatmentHistoryEntry.GetValue(TreatmentHistoryIdColumn), treatmentHistoryEntry);
            }

            Dictionary<string, string> columnToExclude;
            StringBuilder delete;
            // Work your way through
            /// The drill is this:
            ///         get all old stuff, loop through the new list to see if it is there, if it is
            ///         not there - make a delete sql statement.  If anything untouched - then create
            ///         an update statement.
            ///
            ///         We haven't any performance problems doing it this way, if we would see some
            ///         problems we restructure the code to be faster. Right now, KISS works all right.

            // First fix the ones to be deleted.
            List<string> toBedeleted = new List<string>();
            foreach (KeyValuePair<string, TreatmentHistory> oldEntry in oldTreatmentHistorys)
            {
                // Rows to delete are the old ids that no longer appear in the new set.
                if (!newTreatmentHistorys.ContainsKey(oldEntry.Key))
                {
                    toBedeleted.Add(oldEntry.Key);
                }
            }

            if (toBedeleted.Count > 0)
            {
                // we have a lot to delete... - do it.
                delete = new StringBuilder();
                delete.Append("DELETE FROM TreatmentHistory WHERE TreatmentHistoryId in (");
                // Ids are joined unquoted, so they must be numeric text. For example, ids 3 and 7
                // give "in (3, 7)".
                for (int i = 0; i < toBedeleted.Count; i++)
                {

                    if (i > 0)
                    {
                        delete.Append(", " + toBedeleted[i]);
                    }
                    else
                    {
                        delete.Append(toBedeleted[i]);
                    }
                }

                // THIS IS VERY IMPORTANT.
                // Delete only those treatment histories owned by the
                // given reference unit, otherwise we risk deleting
                // treatment histories from all past units.
                delete.Append(") AND ReferenceUnitGUID = '{" + ruGUID.ToString() + "}'");

                execMatrix.Add(delete.ToString());
            }

            // Do the updates then
            List<TreatmentHistory> toBeUpdated = new List<TreatmentHistory>();
            // Ids found in both sets are updated, and the values come from the new entry.
            foreach (KeyValuePair<string, TreatmentHistory> oldEntry in oldTreatmentHistorys)
            {
                if (newTreatmentHistorys.ContainsKey(oldEntry.Key))
                {
                    toBeUpdated.Add(newTreatmentHistorys[oldEntry.Key]);
                }
            }
            

            if (toBeUpdated.Count > 0)
            {
                // We have a bunch to update, do it..
                delete = new StringBuilder();
                delete.Append("UPDATE TreatmentHistory SET ");

                foreach (TreatmentHistory treatmentHistory in toBeUpdated)
                {
                    // Each history row gets its own statement. The two GUID columns are built by
                    // hand in the '{guid}' form, and the Guid constructor checks their format
                    // first.
                    setColumns = new List<DBColumn>();
                    column = new DBColumn();
                    column.ColumnName = "TreatmentHistoryGUID";
                    column.ColumnValue = "'{" + treatmentHistory.GetValue(TreatmentHistoryDesc["TreatmentHistoryGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(treatmentHistory.GetValue(TreatmentHistoryDesc["TreatmentHistoryGUID"].ColumnOrder - 1));
                    setColumns.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "ReferenceUnitGUID";
                    column.ColumnValue = "'{" + treatmentHistory.GetValue(TreatmentHistoryDesc["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(treatmentHistory.GetValue(TreatmentHistoryDesc["ReferenceUnitGUID"].ColumnOrder - 1));
                    setColumns.Add(column);

                    columnToExclude = new Dictionary<string, string>();
                    // Both GUID columns are excluded so getColumns does not emit them a second
                    // time.
                    columnToExclude.Add("TreatmentHistoryGUID", "TreatmentHistoryGUID");
                    columnToExclude.Add("ReferenceUnitGUID", "ReferenceUnitGUID");

                    whereClase = getColumns(treatmentHistory, columnToExclude);

                    execMatrix.Add( buildUpdate("TreatmentHistory", setColumns, whereClase));
                }
           }

            // newTreatmentHistorys - oldTreatmentHistorys = do the inserts..
            List<TreatmentHistory> toBeInserted = new List<TreatmentHistory>();
            foreach (KeyValuePair<string, TreatmentHistory> newEntry in newTreatmentHistorys)
            {
                // Rows to insert are the new ids with no stored counterpart.
                if (!oldTreatmentHistorys.ContainsKey(newEntry.Key))
                {
                    toBeInserted.Add(newEntry.Value);
                }
            }

            if (toBeInserted.Count > 0)
            {
                // here we go
                foreach (TreatmentHistory TreatmentHistory in toBeInserted)
                {
                    setColumns = new List<DBColumn>();
                    column = new DBColumn();
                    column.ColumnName = "ReferenceUnitGUID";
                    column.ColumnValue = "'{" + toBeInserted[0].GetValue(TreatmentHistoryDesc["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(toBeInserted[0].GetValue(TreatmentHistoryDesc["ReferenceUnitGUID"].ColumnOrder - 1));
                    setColumns.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "TreatmentHistoryGUID";
                    // The row's own GUID must parse as a Guid, or a FormatException is thrown and
                    // nothing is executed.
                    column.ColumnValue = "'{" + TreatmentHistory.GetValue(TreatmentHistoryDesc["TreatmentHistoryGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(TreatmentHistory.GetValue(TreatmentHistoryDesc["TreatmentHistoryGUID"].ColumnOrder - 1));
                    setColumns.Add(column);

                    columnToExclude = new Dictionary<string, string>();
                    columnToExclude.Add("ReferenceUnitGUID", "ReferenceUnitGUID");
                    // Both GUID columns are excluded here too, because they are already in
                    // setColumns.
                    columnToExclude.Add("TreatmentHistoryGUID", "TreatmentHistoryGUID");

                    whereClase = getColumns(TreatmentHistory, columnToExclude);

                    execMatrix.Add(buildInsert("TreatmentHistory", setColumns, whereClase));
                }
            }

            // Finally, execute it.
            if (execMatrix.Count > 0)
            {
                // All statements are sent in one call, in the order delete, update, insert.
                // Nothing is sent when the old and new sets produced no statements.
                ExecuteSqlCommand(execMatrix);
            }

        }

        /// <summary>
        /// Just get the columns from the tableBase class..
        /// Private to this class only...
        /// </summary>
        /// <param name="treatmentHistory"></param>
        /// <param name="columnsToExclude"></param>
        /// <returns></returns>
        private List<DBColumn> getColumns(TreatmentHistory treatmentHistory, Dictionary<string, string> columnsToExclude)
        {
            List<DBColumn> cols = new List<DBColumn>();

            // Every column name on the row must be a key in TreatmentHistoryDesc, or the lookups
            // below throw KeyNotFoundException.
            for (int counter = 0; counter < treatmentHistory.Count; counter++)
            {
                if (!columnsToExclude.ContainsKey(treatmentHistory.GetName(counter)))

                {
                    // Wade through the tables and parts
                    string defaultValue = _project.TreatmentHistoryDesc[treatmentHistory.GetName(counter)].DefaultValue;

                    DBColumn col = new DBColumn();
                    col.ColumnName = treatmentHistory.GetName(counter);
                    // formatValue receives the data type, the raw value and the project default,
                    // so an empty value can fall back to that default.
                    col.ColumnValue = formatValue(treatmentHistory.GetDataType(counter), treatmentHistory.GetValue(counter), defaultValue);
                    col.DefaultValue = defaultValue;
                    col.DataType = _project.TreatmentHistoryDesc[treatmentHistory.GetName(counter)].DataType;
                    cols.Add(col);
                }

            }

            return cols;
        }
    }
}
