/*
 * Saves ReferenceUnitPlant rows to the project database. UpdateDatabase reads the
 * ReferenceUnitGUID and ReferenceUnitPlantGUID keys from positions given by ReferenceUnitPlantDesc
 * and collects the other columns through getColumns. It then asks DBSqlCeRead whether that key
 * pair exists before sending a single UPDATE or INSERT through ExecuteSqlCommand.
 */
using System;
using System.Collections.Generic;

using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBSqlCeReferenceUnitPlant : DBase
    {
        private Project _project;

        public DBSqlCeReferenceUnitPlant(Project project)
            : base(project)
        {
            _project = project;
        }

        public void UpdateDatabase(ReferenceUnitPlant ruPlant)
        {
            Dictionary<string, ColumnDesc> desc = _project.ReferenceUnitPlantDesc;
            List<DBColumn> whereColumns = new List<DBColumn>();

            DBColumn refIdColumn = new DBColumn();
            refIdColumn.ColumnName = "ReferenceUnitGUID";
            // The one-based ColumnOrder is reduced by one to index the row. The value is quoted
            // inside braces for the SQL text and parsed into a Guid, which throws FormatException
            // if it is not a GUID.
            refIdColumn.ColumnValue = "'{" + ((TableBase)ruPlant).GetValue((int)desc["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
            refIdColumn.IdGUID = new Guid(((TableBase)ruPlant).GetValue((int)desc["ReferenceUnitGUID"].ColumnOrder - 1));
            whereColumns.Add(refIdColumn);

            DBColumn rIdColumn = new DBColumn();
            rIdColumn.ColumnName = "ReferenceUnitPlantGUID";
            rIdColumn.ColumnValue = "'{" + ((TableBase)ruPlant).GetValue((int)desc["ReferenceUnitPlantGUID"].ColumnOrder - 1) + "}'";
            rIdColumn.IdGUID = new Guid(((TableBase)ruPlant).GetValue((int)desc["ReferenceUnitPlantGUID"].ColumnOrder - 1));
            whereColumns.Add(rIdColumn);

            // Keys are left out of the value list since they only identify the row.
            Dictionary<string, string> columnsToExclude = new Dictionary<string, string>();
            columnsToExclude.Add("ReferenceUnitGUID", "ReferenceUnitGUID");
            columnsToExclude.Add("ReferenceUnitPlantGUID", "ReferenceUnitPlantGUID");

            List<DBColumn> setColumns = getColumns(ruPlant, columnsToExclude);

            DBSqlCeRead read = new DBSqlCeRead(_project);
            List<String> sqlCommands;
            // An existing key pair leads to an UPDATE of the value columns; a missing one leads to
            // an INSERT built from the same key and value lists.
            if (read.ReferenceUnitPlantExist(refIdColumn, rIdColumn))
            {
                sqlCommands = new List<string>();
                sqlCommands.Add(buildUpdate("ReferenceUnitPlant", whereColumns, setColumns));
                ExecuteSqlCommand(sqlCommands);
            }
            else
            {
                sqlCommands = new List<string>();
                sqlCommands.Add(buildInsert("ReferenceUnitPlant", whereColumns, setColumns));
                ExecuteSqlCommand(sqlCommands);
            }

        }

        #region Private methods

        /// <summary>
        /// Returns the non-excluded columns in the row's index order, each with its formatted
        /// value, default and the description's DataType. A column name missing from
        /// ReferenceUnitPlantDesc throws.
        /// </summary>
        private List<DBColumn> getColumns(ReferenceUnitPlant ruPlant, Dictionary<string, string> columnsToExclude)
        {
            List<DBColumn> list = new List<DBColumn>();
            for (int i = 0; i < (int)((TableBase)ruPlant).Count; i++)
            {
                if (!columnsToExclude.ContainsKey(((TableBase)ruPlant).GetName(i)))
                {
                    String defaultValue = _project.ReferenceUnitPlantDesc[((TableBase)ruPlant).GetName(i)].DefaultValue;

                    DBColumn column = new DBColumn();
                    column.ColumnName = ((TableBase)ruPlant).GetName(i);
                    column.ColumnValue = formatValue(((TableBase)ruPlant).GetDataType(i), ((TableBase)ruPlant).GetValue(i), defaultValue);
                    column.DefaultValue = defaultValue;
                    column.DataType = _project.ReferenceUnitPlantDesc[((TableBase)ruPlant).GetName(i)].DataType;
                    list.Add(column);
                }
            }
            return list;
        }

        #endregion
    }
}
