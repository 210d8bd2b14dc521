/*
 * Saves ReferenceUnitAlphaDelta rows to the project database by choosing between an UPDATE and an
 * INSERT. UpdateDatabase builds the two key columns from the row, using positions from
 * ReferenceAlphaDeltaDesc. getColumns turns the remaining columns into formatted values.
 * DBSqlCeRead then checks whether a row with both keys exists, and the chosen statement is built
 * by the base class and run as a one-command list. The class follows the same order of steps as
 * the ReferenceUnit and ReferenceUnitPlant writers, differing only in table name, key names and
 * description set.
 */
using System;
using System.Collections.Generic;

using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBSqlCeReferenceUnitAlphaDelta : DBase
    {

        #region Private variables

        /// <summary>
        /// Source of ReferenceAlphaDeltaDesc and of the project handed to DBSqlCeRead.
        /// </summary>
        private Project _project;

        #endregion

        #region Constructor

        public DBSqlCeReferenceUnitAlphaDelta(Project project)
            : base(project)
        {
            _project = project;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Updates the project database with a ReferenceUnitAlphaDelta row, inserting it if it does not exist.
        /// </summary>
        /// <param name="ruAlphaDelta">A ReferenceUnitAlphaDelta row of data to save in the database</param>
        public void UpdateDatabase(ReferenceUnitAlphaDelta ruAlphaDelta)
        {
            // Key lookups by name throw KeyNotFoundException if the description set lacks
            // ReferenceUnitGUID or ReferenceUnitAlphaDeltaGUID.
            Dictionary<string, ColumnDesc> desc = _project.ReferenceAlphaDeltaDesc;
            List<DBColumn> wherecolumns = new List<DBColumn>();
            DBColumn refIdColumn = new DBColumn();
            refIdColumn.ColumnName = "ReferenceUnitGUID";
            // ColumnOrder is one-based, so ColumnOrder 2 reads index 1. The text form wraps the
            // value in quotes and braces, and the Guid form throws FormatException when the value
            // is not a GUID.
            refIdColumn.ColumnValue = "'{" + ((TableBase)ruAlphaDelta).GetValue((int)desc["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
            refIdColumn.IdGUID = new Guid(((TableBase)ruAlphaDelta).GetValue((int)desc["ReferenceUnitGUID"].ColumnOrder - 1));
            wherecolumns.Add(refIdColumn);

            DBColumn rIdColumn = new DBColumn();
            rIdColumn.ColumnName = "ReferenceUnitAlphaDeltaGUID";
            rIdColumn.ColumnValue = "'{" + ((TableBase)ruAlphaDelta).GetValue((int)desc["ReferenceUnitAlphaDeltaGUID"].ColumnOrder - 1) + "}'";
            rIdColumn.IdGUID = new Guid(((TableBase)ruAlphaDelta).GetValue((int)desc["ReferenceUnitAlphaDeltaGUID"].ColumnOrder - 1));
            wherecolumns.Add(rIdColumn);

            // Only the keys are used from this dictionary, so both key columns stay out of the
            // value list and appear only as row identifiers.
            Dictionary<string, string> columnsToExclude = new Dictionary<string, string>();
            columnsToExclude.Add("ReferenceUnitGUID", "ReferenceUnitGUID");
            columnsToExclude.Add("ReferenceUnitAlphaDeltaGUID", "ReferenceUnitAlphaDeltaGUID");

            List<DBColumn> setColumns = getColumns(ruAlphaDelta, columnsToExclude);

            DBSqlCeRead read = new DBSqlCeRead(_project);
            List<String> sqlCommands;
            // The check and the write are separate database calls; the check's result alone
            // decides whether buildUpdate or buildInsert produces the statement.
            if (read.ReferenceUnitAlphaDeltaExist(refIdColumn, rIdColumn))
            {
                sqlCommands = new List<string>();
                sqlCommands.Add(buildUpdate("ReferenceUnitAlphaDelta", wherecolumns, setColumns));
                ExecuteSqlCommand(sqlCommands);
            }
            else
            {
                sqlCommands = new List<string>();
                sqlCommands.Add(buildInsert("ReferenceUnitAlphaDelta", wherecolumns, setColumns));
                ExecuteSqlCommand(sqlCommands);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Return all columns for a ReferenceAlphaDelta table except the specified columns for exclusion
        /// </summary>
        /// <param name="ruAlphaDelta">A row of ReferenceAlphaDelta data</param>
        /// <param name="columnsToExclude">A list of columns that should not be included in the result</param>
        private List<DBColumn> getColumns(ReferenceUnitAlphaDelta ruAlphaDelta, Dictionary<string, string> columnsToExclude)
        {
            List<DBColumn> list = new List<DBColumn>();
            // Each value is formatted from the row's own data type and the description's default,
            // but the DataType stored on the column is taken from the description. A row column
            // whose name is absent from ReferenceAlphaDeltaDesc throws KeyNotFoundException.
            for (int i = 0; i < (int)((TableBase)ruAlphaDelta).Count; i++)
            {
                if (!columnsToExclude.ContainsKey(((TableBase)ruAlphaDelta).GetName(i)))
                {
                    String defaultValue = _project.ReferenceAlphaDeltaDesc[((TableBase)ruAlphaDelta).GetName(i)].DefaultValue;

                    DBColumn column = new DBColumn();
                    column.ColumnName = ((TableBase)ruAlphaDelta).GetName(i);
                    column.ColumnValue = formatValue(((TableBase)ruAlphaDelta).GetDataType(i), ((TableBase)ruAlphaDelta).GetValue(i), defaultValue);
                    column.DefaultValue = defaultValue;
                    column.DataType = _project.ReferenceAlphaDeltaDesc[((TableBase)ruAlphaDelta).GetName(i)].DataType;
                    list.Add(column);
                }
            }
            return list;
        }

        #endregion

    }
}
