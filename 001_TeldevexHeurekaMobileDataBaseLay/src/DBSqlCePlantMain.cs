/*
 * Synchronizes the stored PlantMain rows of one reference unit with a new list of plants, matching
 * old and new rows by their PlantId value. UpdateDatabase reads the current rows through
 * DBSqlCeRead and splits the ids into three groups: those only stored, those in both lists and
 * those only new. It queues one DELETE for the first group, one UPDATE per plant in the second and
 * one INSERT per plant in the third. Column lists come from getColumns, which reads the project's
 * PlantMainDesc descriptions, and the SQL text comes from the base class's buildUpdate and
 * buildInsert. The queued statements go to ExecuteSqlCommand as one list, with deletes first, then
 * updates, then inserts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;
using System.Data;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBSqlCePlantMain : DBase
    {
        /// <summary>
        /// Kept so that the column descriptions in PlantMainDesc stay reachable after construction;
        /// the base class receives the same project.
        /// </summary>
        private Project _project;

        public DBSqlCePlantMain(Project project) : base(project)
        {
            _project = project;
        }

        /// <summary>
        /// The new list is taken as the full desired state for ruPlantGUID, so any stored plant of
        /// that unit missing from it is deleted. If the new list is empty and rows are stored, only
        /// the DELETE is queued; if both lists are empty, no SQL is run.
        /// </summary>
        public void UpdateDatabase(List<PlantMain> listOfNewPlantMain, Guid ruPlantGUID)
        {
            Dictionary<string, string> columnsToExcludeInsert = new Dictionary<string, string>();
            // Passed to getColumns as the not-to-add set for updates, so DateInsert is left out of
            // every UPDATE SET list.
            columnsToExcludeInsert.Add("DateInsert", "DateInsert");//exclude this column in insert, use default value

            Dictionary<string, ColumnDesc> columnDict = _project.PlantMainDesc;

            StringBuilder sb;
            DBSqlCeRead dbRead = new DBSqlCeRead(_project);


            List<PlantMain> listOfOldPlantMain = dbRead.GetAllMainPlants(ruPlantGUID); // get all plants for reference unit GUID

            List<string> listSqlStatement = new List<string>();
            List<DBColumn> listDBColumn, list;
            DBColumn dbColumn;
            // ColumnOrder counts from 1 while GetValue takes an index from 0, so a PlantId with
            // ColumnOrder 3 is read with GetValue(2).
            int plantIdColumnOrder = columnDict["PlantId"].ColumnOrder - 1;//index of position of PlantId column
            Dictionary<string, PlantMain> dictOfOldPlantMain = new Dictionary<string, PlantMain>();//dict 
            // Dictionary.Add throws ArgumentException when two rows share a PlantId, so ids must
            // be unique within the stored rows and within the new list.
            foreach (PlantMain tObj in listOfOldPlantMain)
                dictOfOldPlantMain.Add(tObj.GetValue(plantIdColumnOrder), tObj);

            Dictionary<string, PlantMain> dictOfNewPlantMain = new Dictionary<string, PlantMain>();//dict 
            foreach (PlantMain tObj in listOfNewPlantMain)
                dictOfNewPlantMain.Add(tObj.GetValue(plantIdColumnOrder), tObj);

            //first remove any old plants that should be deleted
            List<string> listOfPlantIdToDelete = new List<string>();
            foreach (KeyValuePair<string, PlantMain> kvp in dictOfOldPlantMain)
            {
                if (!dictOfNewPlantMain.ContainsKey(kvp.Key))//this plant does not exist in new data, delete it
                {
                    listOfPlantIdToDelete.Add(kvp.Key);
                }
            }
            if (listOfPlantIdToDelete.Count > 0)
            {
                sb = new StringBuilder();
                // Ids are appended without quotes, so ids 4 and 9 give "PlantId in (4, 9)".
                sb.Append("DELETE FROM PlantMain WHERE PlantId in (");
                for (int i = 0; i < listOfPlantIdToDelete.Count; i++)
                {
                    if (i > 0)
                        sb.Append(", " + listOfPlantIdToDelete[i]);
                    else
                        sb.Append(listOfPlantIdToDelete[i]);
                }

                // The braced GUID filter limits the delete to the rows of this reference unit.
                sb.Append(") AND ReferenceUnitPlantGUID = '{" + ruPlantGUID.ToString() + "}'");//GUID is unique no need for si filter

                listSqlStatement.Add(sb.ToString());
            }

            List<PlantMain> listOfCommonPlantMainPlants = new List<PlantMain>();
            foreach (KeyValuePair<string, PlantMain> kvp in dictOfOldPlantMain)
            {
                if (dictOfNewPlantMain.ContainsKey(kvp.Key))//this plant exists in both old and new data, update it
                {
                    listOfCommonPlantMainPlants.Add(dictOfNewPlantMain[kvp.Key]);
                }
            }

            if (listOfCommonPlantMainPlants.Count > 0)// potential update
            {
                sb = new StringBuilder();
                sb.Append("UPDATE PlantMain SET ");
                foreach (PlantMain plantMain in listOfCommonPlantMainPlants)
                {

                    // The key list holds the new row's PlantGUID and ReferenceUnitPlantGUID, each
                    // wrapped as '{...}'. The Guid constructor parses the same text and throws
                    // FormatException if it is not a valid GUID.
                    list = new List<DBColumn>();
                    dbColumn = new DBColumn();
                    dbColumn.ColumnName = "PlantGUID";
                    dbColumn.ColumnValue = "'{" + plantMain.GetValue(columnDict["PlantGUID"].ColumnOrder - 1) + "}'";
                    dbColumn.IdGUID = new Guid(plantMain.GetValue(columnDict["PlantGUID"].ColumnOrder - 1));
                    list.Add(dbColumn);
                    dbColumn = new DBColumn();
                    dbColumn.ColumnName = "ReferenceUnitPlantGUID";
                    dbColumn.ColumnValue = "'{" + plantMain.GetValue(columnDict["ReferenceUnitPlantGUID"].ColumnOrder - 1) + "}'";
                    dbColumn.IdGUID = new Guid(plantMain.GetValue(columnDict["ReferenceUnitPlantGUID"].ColumnOrder - 1));
                    list.Add(dbColumn);
                  
                    // The two key columns are skipped in the SET list, so they appear only in the
                    // key list passed to buildUpdate.
                    Dictionary<string, string> columnsToExcludeForUpdateWhere = new Dictionary<string, string>();
                    columnsToExcludeForUpdateWhere.Add("PlantGUID", "PlantGUID"); //exclude this column in update
                    columnsToExcludeForUpdateWhere.Add("ReferenceUnitPlantGUID", "ReferenceUnitPlantGUID"); // exclude this column in update,

                    listDBColumn = getColumns(plantMain, columnsToExcludeForUpdateWhere, columnsToExcludeInsert);
                    listSqlStatement.Add(buildUpdate("PlantMain", list, listDBColumn));
                }

            }


            // Plants whose PlantId is found only in the new data become inserts.
            List<PlantMain> listOfNew = new List<PlantMain>();
            foreach (KeyValuePair<string, PlantMain> kvp in dictOfNewPlantMain)
            {
                if (!dictOfOldPlantMain.ContainsKey(kvp.Key))//this plant does not exist in old data, insert it
                {
                    listOfNew.Add(kvp.Value);
                }
            }
            if (listOfNew.Count > 0)
            {

                foreach (PlantMain plantMain in listOfNew)
                {//insert


                    list = new List<DBColumn>();
                    dbColumn = new DBColumn();
                    dbColumn.ColumnName = "ReferenceUnitPlantGUID";
                    // The ReferenceUnitPlantGUID for every insert is read from the first new row,
                    // while PlantGUID is read from each row in turn.
                    dbColumn.ColumnValue = "'{" + listOfNew[0].GetValue(columnDict["ReferenceUnitPlantGUID"].ColumnOrder - 1) + "}'";
                    dbColumn.IdGUID = new Guid(listOfNew[0].GetValue(columnDict["ReferenceUnitPlantGUID"].ColumnOrder - 1));
                    list.Add(dbColumn);
                    dbColumn = new DBColumn();
                    dbColumn.ColumnName = "PlantGUID";
                    dbColumn.ColumnValue = "'{" + plantMain.GetValue(columnDict["PlantGUID"].ColumnOrder - 1) + "}'";
                    dbColumn.IdGUID = new Guid(plantMain.GetValue(columnDict["PlantGUID"].ColumnOrder - 1));
                    list.Add(dbColumn);

                    Dictionary<string, string> columnsToExcludeForUpdateWhere = new Dictionary<string, string>();
                    columnsToExcludeForUpdateWhere.Add("ReferenceUnitPlantGUID", "ReferenceUnitPlantGUID"); //exclude this column in insert
                    columnsToExcludeForUpdateWhere.Add("PlantGUID", "PlantGUID"); // exclude this column in insert,
                    // This set is empty, so every non-key column of the row, DateInsert included,
                    // goes into the insert column list.
                    Dictionary<string, string> dictColumnNotToAdd = new Dictionary<string, string>();
                    listDBColumn = getColumns(plantMain, columnsToExcludeForUpdateWhere, dictColumnNotToAdd);
                    listSqlStatement.Add(buildInsert("PlantMain", list, listDBColumn));
                }
            }

            // Nothing is executed when no deletes, updates or inserts were queued.
            if (listSqlStatement.Count > 0)
                ExecuteSqlCommand(listSqlStatement);


        }


        /// <summary>
        /// Walks the row's columns by index. A column named in columnsToExclude is skipped
        /// entirely. Every other column gets its name, formatted value, default value and data type
        /// from PlantMainDesc, and is then added unless it is named in dictColumnNotToAdd. The
        /// description lookup throws KeyNotFoundException if a row column has no entry in
        /// PlantMainDesc.
        /// </summary>
        private List<DBColumn> getColumns(PlantMain plantMain, Dictionary<string, string> columnsToExclude, Dictionary<string, string> dictColumnNotToAdd)
        {
            List<DBColumn> listDBColumn = new List<DBColumn>();
            for (int i = 0; i < plantMain.Count; i++)
            {
                if (!columnsToExclude.ContainsKey(plantMain.GetName(i)))
                {
                    String defaultValue = _project.PlantMainDesc[plantMain.GetName(i)].DefaultValue;
                    DBColumn dbColumn = new DBColumn();
                    dbColumn.ColumnName = plantMain.GetName(i);
                    // formatValue receives the row's data type, the raw value and the described
                    // default, and its result becomes the value text used in the SQL.
                    dbColumn.ColumnValue = formatValue(plantMain.GetDataType(i), plantMain.GetValue(i), defaultValue);
                    dbColumn.DefaultValue = defaultValue;
                    dbColumn.DataType = _project.PlantMainDesc[plantMain.GetName(i)].DataType;
                    if (!dictColumnNotToAdd.ContainsKey(dbColumn.ColumnName))
                    listDBColumn.Add(dbColumn);
                }
            }
            return listDBColumn;
        }


    }
}
