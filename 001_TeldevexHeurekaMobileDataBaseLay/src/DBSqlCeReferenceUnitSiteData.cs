/*
 * Writes one reference unit site data row to the database as either an UPDATE or an INSERT,
 * depending on whether a row with the same two key GUIDs already exists. The key columns are built
 * by hand from the row's values, and every other column goes through getColumns. The statement
 * text comes from the base-class builders, and a single ExecuteSqlCommand call runs it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBSqlCeReferenceUnitSiteData : DBase
    {
        
       

        #region Attributes
        private Project _project;
        #endregion


        public DBSqlCeReferenceUnitSiteData(Project project)
            : base(project)
        {
            _project = project;
        }

        /// <summary>
        /// Updates the database.
        /// </summary>
        /// <param name="ruSiteData">The reference unit site data.</param>
        public void UpdateDatabase(ReferenceUnitSiteData ruSiteData)
        {
            // The column description maps each column name to a 1-based ColumnOrder, so position n
            // in the row is read with GetValue(n - 1); for ColumnOrder 1 the value sits at index
            // 0.
            Dictionary<string, ColumnDesc> cDesc = _project.ReferenceUnitSiteDataDesc;
            

            List<DBColumn> pk = new List<DBColumn>();

            DBColumn iDBC_PK = new DBColumn();
            iDBC_PK.ColumnName = "ReferenceUnitGUID";
            iDBC_PK.ColumnValue = "'{" + ruSiteData.GetValue(cDesc["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
            // Parsing the same value as a Guid throws FormatException if the stored text is not a
            // valid GUID, and that happens before any SQL is built.
            iDBC_PK.IdGUID = new Guid(ruSiteData.GetValue(cDesc["ReferenceUnitGUID"].ColumnOrder - 1));

            pk.Add(iDBC_PK);

            DBColumn iDBC_PK_SiteData = new DBColumn();
            iDBC_PK_SiteData.ColumnName = "ReferenceUnitSiteDataGUID";
            iDBC_PK_SiteData.ColumnValue = "'{" + ruSiteData.GetValue(cDesc["ReferenceUnitSiteDataGUID"].ColumnOrder - 1) + "}'";
            iDBC_PK_SiteData.IdGUID = new Guid(ruSiteData.GetValue(cDesc["ReferenceUnitSiteDataGUID"].ColumnOrder - 1));
            pk.Add(iDBC_PK_SiteData);

            // The two key columns are left out of the value list because they already go into the
            // key list passed to the builders.
            Dictionary<string, string> dictColumnsToExclude = new Dictionary<string, string>();
            dictColumnsToExclude.Add("ReferenceUnitGUID", "ReferenceUnitGUID");
            dictColumnsToExclude.Add("ReferenceUnitSiteDataGUID", "ReferenceUnitSiteDataGUID");

            List<DBColumn> dbcList = getColumns(ruSiteData, dictColumnsToExclude);

            DBSqlCeRead dbRead = new DBSqlCeRead(_project);

            // Existence is checked with both key columns before choosing UPDATE or INSERT, and
            // only one statement is sent.
            if (dbRead.ReferenceUnitSiteDataExist(iDBC_PK, iDBC_PK_SiteData))
            {
                List<string> sqlCommands = new List<string>();
                sqlCommands.Add(buildUpdate("ReferenceUnitSiteData", pk, dbcList));
                ExecuteSqlCommand(sqlCommands);
            }
            else
            {
                List<string> sqlCommands = new List<string>();
                sqlCommands.Add(buildInsert("ReferenceUnitSiteData", pk, dbcList));
                ExecuteSqlCommand(sqlCommands);
            }

        }

        private List<DBColumn> getColumns(ReferenceUnitSiteData ruSiteData, Dictionary<string, string> columnsToExclude)
        {
            List<DBColumn> listDBC_PK = new List<DBColumn>();
            for (int i = 0; i < ruSiteData.Count; i++)
            {
                // Each remaining column must have an entry under the same name in
                // ReferenceUnitSiteDataDesc; otherwise the dictionary lookup throws
                // KeyNotFoundException.
                if (!columnsToExclude.ContainsKey(ruSiteData.GetName(i)))
                {
                    string defaultVal = _project.ReferenceUnitSiteDataDesc[ruSiteData.GetName(i)].DefaultValue;
                    DBColumn iDBC_PK = new DBColumn();
                    iDBC_PK.ColumnName = ruSiteData.GetName(i);
                    // The raw value, the row's own data type and the description's default go
                    // through the base-class formatValue to produce the SQL text, while the stored
                    // DataType comes from the description instead.
                    iDBC_PK.ColumnValue = formatValue(ruSiteData.GetDataType(i), ruSiteData.GetValue(i), defaultVal);
                    iDBC_PK.DefaultValue = defaultVal;
                    iDBC_PK.DataType = _project.ReferenceUnitSiteDataDesc[ruSiteData.GetName(i)].DataType;
                    listDBC_PK.Add(iDBC_PK);
                }

            }
            return listDBC_PK;
        }


    }
}
