/*
 * Saves a treatment unit row to the SQL CE store and reports whether a stored unit has a parent.
 * UpdateDatabase turns the unit's GUID into the key column and gathers all other columns through
 * getColumns. It then asks DBSqlCeRead whether the row exists and sends one update or insert
 * command through the base class. IsSlit reads the parent GUID column straight over the base
 * connection.
 */
using System;
using System.Collections.Generic;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using System.Data.SqlServerCe;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    /// <summary>
    /// Class DBSqlCeTreatmentUnit
    ///
    /// Handles the storage of TreatmentUnits
    /// </summary>
    public class DBSqlCeTreatmentUnit : DBase
    {
        private Project _project;

        public DBSqlCeTreatmentUnit(Project project)
            : base(project)
        {
            _project = project;
        }

        /// <summary>
        /// Updates an treatmentunit or inserts it if it doesn't exist.
        /// </summary>
        /// <param name="tu"></param>
        public void UpdateDatabase(TreatmentUnit tu)
        {
            // ColumnOrder is one-based, so each lookup subtracts one to get the unit's value
            // index: a ColumnOrder of 1 reads index 0.
            Dictionary<String, ColumnDesc> TreatmentUnitDesc = _project.TreatmentUnitDesc;

            List<DBColumn> whereClause = new List<DBColumn>();

            DBColumn column = new DBColumn();
            column.ColumnName = "TreatmentUnitGUID";
            // The GUID is wrapped in braces and quotes to form the SQL literal; the Guid
            // constructor on the next line throws if the stored value does not parse.
            column.ColumnValue = "'{" + tu.GetValue(TreatmentUnitDesc["TreatmentUnitGUID"].ColumnOrder - 1) + "}'";
            column.IdGUID = new Guid(tu.GetValue(TreatmentUnitDesc["TreatmentUnitGUID"].ColumnOrder - 1));
            whereClause.Add(column);

            Dictionary<string, string> columnToExclude = new Dictionary<string, string>();
            columnToExclude.Add("TreatmentUnitGUID", "TreatmentUnitGUID");

            // The GUID column is excluded here because it is already carried separately as the key
            // column.
            List<DBColumn> setColumns = getColumns(tu, columnToExclude);
            DBSqlCeRead read = new DBSqlCeRead(_project);
            // The existence check on the key column alone decides between update and insert, so
            // each call sends exactly one statement.
            if (read.TreatmentUnitExist(column))
            {
                List<string> execMatrix = new List<string>();
                execMatrix.Add(buildUpdate("TreatmentUnit", whereClause, setColumns));
                ExecuteSqlCommand(execMatrix);
            }
            else
            {
                List<string> execMatrix = new List<string>();
                execMatrix.Add(buildInsert("TreatmentUnit", whereClause, setColumns));
                ExecuteSqlCommand(execMatrix);
            }
        }

        /// <summary>
        /// Gets the colums for the database
        /// </summary>
        /// <param name="tu"></param>
        /// <param name="columnsToExclude"></param>
        /// <returns></returns>
        private List<DBColumn> getColumns(TreatmentUnit tu, Dictionary<string, string> columnsToExclude)
        {
            List<DBColumn> cols = new List<DBColumn>();

            for (int counter = 0; counter < tu.Count; counter++)
            {
                // Each remaining column is looked up by name in the project's description; a name
                // missing from that description makes the lookup throw.
                if (!columnsToExclude.ContainsKey(tu.GetName(counter)))

                {
                    // Wade through the tables and parts
                    string defaultValue = _project.TreatmentUnitDesc[tu.GetName(counter)].DefaultValue;

                    DBColumn col = new DBColumn();
                    col.ColumnName = tu.GetName(counter);
                    // The raw value is formatted according to the unit's own data type, with the
                    // described default passed along.
                    col.ColumnValue = formatValue(tu.GetDataType(counter), tu.GetValue(counter), defaultValue);
                    col.DefaultValue = defaultValue;
                    col.DataType = _project.TreatmentUnitDesc[tu.GetName(counter)].DataType;
                    cols.Add(col);
                }

            }

            return cols;
        }

        /// <summary>
        /// Tells if the Treatment Unit passed in argument is a slit. i.e. it comes from
        /// a split of another unit
        /// </summary>
        /// <param name="selectedTu"></param>
        /// <returns></returns>
        public bool IsSlit(TreatmentUnit selectedTu)
        {
            Dictionary<String, ColumnDesc> TreatmentUnitDesc = _project.TreatmentUnitDesc;
            int guid_index = TreatmentUnitDesc["TreatmentUnitGUID"].ColumnOrder - 1;
            Guid id_guid =
                new Guid(selectedTu.GetValue(guid_index));
            bool ret_val = false;
            // The unit's GUID is matched as a plain quoted string, without the braces used in
            // UpdateDatabase.
            string sql_q = "SELECt TreatmentUnitParentGUID FROM TreatmentUnit WHERE TreatmentUnitGUID = '" + id_guid.ToString() + "'";
            SqlCeCommand cmd = new SqlCeCommand(sql_q, Connection());
            SqlCeDataReader reader = null;
            reader = cmd.ExecuteReader();
            // Any matching row with a non-null parent GUID makes the result true; if no row
            // matches, the result stays false.
            while (reader.Read()) {
                if (!reader.IsDBNull(0))
                {
                    ret_val = true;
                }
            }
            reader.Close();
            cmd.Dispose();
            return ret_val;
        }
    }
}
