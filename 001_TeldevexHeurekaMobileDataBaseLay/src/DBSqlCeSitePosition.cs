using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBSqlCeSitePosition : DBase
    {
        public DBSqlCeSitePosition(Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Project project)
            : base(project)
        {
            _project = project;
        }

        Project _project;
        public void UpdateDatabase(List<SitePosition> listOfNewSitePositions, 
                                   Guid ruGUID)
        {
            // Column metadata keyed by column name; each ColumnOrder is 1-based.
            Dictionary<string, ColumnDesc> columns = _project.SitePositionDesc;

            StringBuilder sql;

            // get the existing set of site positions that belong to the specified ruGUID
            DBSqlCeRead dbRead = new DBSqlCeRead(_project);
            // Only this reference unit's rows are compared, so positions of other units are never
            // deleted or updated here.
            List<SitePosition> existingSitePositions = dbRead.GetAllSitePositions(ruGUID); 

            List<string> listOfSql = new List<string>();
            List<DBColumn> cols, insertCols;
            DBColumn col;
            
            // index of the SitePositionId column
            int sitePositionIdColumn = columns["SitePositionId"].ColumnOrder-1;

            // create a dictionary of the existing table for quick lookup
            Dictionary<string, SitePosition> existingSitePositionDict = new Dictionary<string, SitePosition>();
            foreach (SitePosition value in existingSitePositions)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so SitePositionId
                // must be unique among the stored rows.
                existingSitePositionDict.Add(value.GetValue(sitePositionIdColumn), value);
            }

            // create a new dictionary of the list of new site positions that the user gave us for quick lookup
            Dictionary<string, SitePosition> replaceSitePositionDictionary = new Dictionary<string, SitePosition>();
            foreach (SitePosition value in listOfNewSitePositions)
            {
                // Same rule for the new list: a repeated SitePositionId throws before any SQL
                // runs. An empty new list marks every stored position for deletion.
                replaceSitePositionDictionary.Add(value.GetValue(sitePositionIdColumn), value);
            }

            // Look through the existing site positions and find those that are no longer given
            List<string> sitePositionsIdsToDelete = new List<string>();
            // Matching is by SitePositionId, but the DELETE and UPDATE statements below address
            // rows by SitePositionGUID.
            foreach (KeyValuePair<string, SitePosition> ent in existingSitePositionDict)
            {
                // if current SitePosition is not part of the replacement list, we delete it
                if (!replaceSitePositionDictionary.ContainsKey(ent.Key))
                {
                    // add to delete list
                    sitePositionsIdsToDelete.Add(ent.Key);
                }
            }

            // if there are any values to delete, delete those
            if (sitePositionsIdsToDelete.Count > 0)
            {
                sql = new StringBuilder();
                
                sql.Append("DELETE FROM SitePosition WHERE SitePositionGUID in (");

                for (int k = 0; k < sitePositionsIdsToDelete.Count; k++)
                {
                    SitePosition spToDelete = existingSitePositionDict[sitePositionsIdsToDelete[k]];
                    // The Guid constructor throws FormatException if the stored value is not a
                    // valid GUID string.
                    Guid spGuid = new Guid(spToDelete.GetValue(columns["SitePositionGUID"].ColumnOrder - 1));
                    // The comma goes only before the second and later items, giving e.g. IN
                    // ('{a}', '{b}').
                    if (k > 0)
                    {
                        sql.Append(", '{" + spGuid.ToString() + "}'");
                    }
                    else
                    {
                        sql.Append("'{" + spGuid.ToString() + "}'");
                    }

                }
                // The ReferenceUnitGUID condition limits the delete to this unit even if a GUID
                // matched elsewhere.
                sql.Append(") AND ReferenceUnitGUID = '{" + ruGUID.ToString() + "}'");

                // Statements are queued in the order delete, update, insert, and that order is
                // kept when they are passed to ExecuteSqlCommand.
                listOfSql.Add(sql.ToString());
            }
            // if there exists site positions that we have been given that are already in the database then we 
            // want to update those
            List<SitePosition> sitePositionUpdate = new List<SitePosition>();
            foreach (KeyValuePair<string, SitePosition> ent in existingSitePositionDict)
            {
                // if a site position is part of the replacement list, we put it onto
                // a list of things we want to update
                if (replaceSitePositionDictionary.ContainsKey(ent.Key))
                {
                    // The new list's object is queued, not the stored one, so the update writes
                    // the caller's values.
                    sitePositionUpdate.Add(replaceSitePositionDictionary[ent.Key]);
                }
            }
            // update the site positions that already exist in the database
            if (sitePositionUpdate.Count > 0)
            {
                // create the update statement based on the list of site positions we have
                foreach (SitePosition sp in sitePositionUpdate)
                {
                    cols = new List<DBColumn>();

                    // add the where clause
                    col = new DBColumn();
                    col.ColumnName = "SitePositionGUID";
                    // GUIDs are written in braces inside quotes, matching the form used in the
                    // DELETE.
                    col.ColumnValue = "'{" + sp.GetValue(columns["SitePositionGUID"].ColumnOrder - 1) + "}'";
                    col.IdGUID = new Guid(sp.GetValue(columns["SitePositionGUID"].ColumnOrder - 1));
                    cols.Add(col);
                    col = new DBColumn();
                    col.ColumnName = "ReferenceUnitGUID";
                    col.ColumnValue = "'{" + sp.GetValue(columns["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
                    col.IdGUID = new Guid(sp.GetValue(columns["ReferenceUnitGUID"].ColumnOrder - 1));
                    cols.Add(col);

                    Dictionary<string, string> columnsToExclude = new Dictionary<string, string>();
                    // Key columns are left out of the column list so they appear only as the row
                    // identifier, not among the assigned values.
                    columnsToExclude.Add("SitePositionGUID", @"SitePositionGUID");
                    columnsToExclude.Add("ReferenceUnitGUID", @"ReferenceUnitGUID");

                    insertCols = getColumns(sp, columnsToExclude);

                    // add the update code
                    listOfSql.Add(buildUpdate("SitePosition", cols, insertCols));
                }
            }
            // and if there are site positions that we have been given that are new, we want to add those
            List<SitePosition> sitePositionInsert = new List<SitePosition>();
            foreach (KeyValuePair<string, SitePosition> en in replaceSitePositionDictionary)
            {
                // if the site position is not part of the existing table, we want to insert it
                if (!existingSitePositionDict.ContainsKey(en.Key))
                {
                    sitePositionInsert.Add(en.Value);
                }
            }
            // and add the SQL for this step
            if (sitePositionInsert.Count > 0)
            {
                foreach (SitePosition sp in sitePositionInsert)
                {
                    cols = new List<DBColumn>();

                    // add the key columns
                    col = new DBColumn();
                    col.ColumnName = "ReferenceUnitGUID";
                    // ReferenceUnitGUID is read from the first queued item for every insert, not
                    // from sp.
                    col.ColumnValue = "'{" + sitePositionInsert[0].GetValue(columns["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
                    col.IdGUID = new Guid(sitePositionInsert[0].GetValue(columns["ReferenceUnitGUID"].ColumnOrder - 1));
                    cols.Add(col);
                    col = new DBColumn();
                    col.ColumnName = "SitePositionGUID";
                    col.ColumnValue = "'{" + sp.GetValue(columns["SitePositionGUID"].ColumnOrder - 1) + "}'";
                    col.IdGUID = new Guid(sp.GetValue(columns["SitePositionGUID"].ColumnOrder - 1));
                    cols.Add(col);

                    Dictionary<string, string> columnsToExclude = new Dictionary<string, string>();
                    columnsToExclude.Add("ReferenceUnitGUID", @"ReferenceUnitGUID");
                    columnsToExclude.Add("SitePositionGUID", @"SitePositionGUID");
                    // The same key columns are excluded here, since they are supplied separately
                    // in cols.
                    insertCols = getColumns(sp, columnsToExclude);

                    // add the insert code
                    listOfSql.Add(buildInsert("SitePosition", cols, insertCols));
                }
            }

            // With no deletes, updates or inserts, no command is executed at all.
            if (listOfSql.Count > 0)
            {
                ExecuteSqlCommand(listOfSql);
            }
        }

        /// <summary>
        /// This is a shortcut to get the column names and values into a format
        /// that can be used by buildUpdate and buildInsert
        /// </summary>
        /// <param name="sitePosition">The site position to use to perform the insert and update</param>
        /// <param name="columnsToExclude">Names of the columns to exclude from the data</param>
        /// <returns>List of DBColumn objects with the relevant data</returns>
        private List<DBColumn> getColumns(SitePosition sitePosition, Dictionary<string, string> columnsToExclude)
        {
            List<DBColumn> columnsList = new List<DBColumn>();
            for (int colCount = 0; colCount < sitePosition.Count; colCount++)
            {
                // The exclusion set is matched by exact column name, as a dictionary key.
                if (!columnsToExclude.ContainsKey(sitePosition.GetName(colCount)))
                {
                    // get the default value
                    string defaultValue = _project.SitePositionDesc[sitePosition.GetName(colCount)].DefaultValue;
                    DBColumn col = new DBColumn();
                    col.ColumnName = sitePosition.GetName(colCount);
                    // formatValue receives the default so it can fall back to it; the raw default
                    // is also kept on the column.
                    col.ColumnValue = formatValue(sitePosition.GetDataType(colCount), sitePosition.GetValue(colCount), defaultValue);
                    col.DefaultValue = defaultValue;
                    // DataType comes from the project description, while formatting above uses the
                    // site position's own data type.
                    col.DataType = _project.SitePositionDesc[sitePosition.GetName(colCount)].DataType;
                    columnsList.Add(col);
                }
            }
            return columnsList;
        }
    }
}
