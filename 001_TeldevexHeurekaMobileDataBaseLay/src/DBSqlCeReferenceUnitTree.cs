/*
 * Writes one reference unit tree row to the ReferenceUnitTree table as an insert-or-update.
 * UpdateDatabase takes the two GUID key columns from the row, using the project's
 * ReferenceUnitTreeDesc to find their positions. getColumns turns every other column into a
 * formatted DBColumn. A DBSqlCeRead existence check on the two keys then picks buildUpdate or
 * buildInsert, and the single resulting statement is passed to the inherited ExecuteSqlCommand.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;

using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    /// <summary>
    /// This class handles rows of of one reference units tree.
    /// </summary>
    public class DBSqlCeReferenceUnitTree : DBase
    {
        /// <summary>
        /// Project given at construction; its ReferenceUnitTreeDesc supplies the column positions,
        /// defaults and data types for every lookup in this class.
        /// </summary>
        Project _project;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project">Project object</param>
        public DBSqlCeReferenceUnitTree(Project project)
            : base(project)
        {
            _project = project;
        }

        /// <summary>
        /// Updates database with parameters supplied.
        /// </summary>
        /// <param name="ruTree">ReferenceUnitTree object</param>
        public void UpdateDatabase(ReferenceUnitTree ruTree)
        {
            // ColumnOrder counts from 1 while GetValue takes a zero-based position, hence the - 1:
            // a key whose ColumnOrder is 2 is read from index 1. A name missing from the
            // descriptor dictionary throws KeyNotFoundException.
            Dictionary<string, ColumnDesc> _ruTree = _project.ReferenceUnitTreeDesc;
            List<DBColumn> bindedColumns = new List<DBColumn>();

            DBColumn column = new DBColumn();
            column.ColumnName = "ReferenceUnitGUID";
            // The SQL literal wraps the raw value in braces and single quotes, so value v becomes
            // '{v}'; IdGUID parses the same text and throws FormatException if it is not a GUID.
            column.ColumnValue = "'{" + ruTree.GetValue(_ruTree["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
            column.IdGUID = new Guid(ruTree.GetValue(_ruTree["ReferenceUnitGUID"].ColumnOrder - 1));
            bindedColumns.Add(column);

            column = new DBColumn();
            column.ColumnName = "ReferenceUnitTreeGUID";
            column.ColumnValue = "'{" + ruTree.GetValue(_ruTree["ReferenceUnitTreeGUID"].ColumnOrder - 1) + "}'";
            column.IdGUID = new Guid(ruTree.GetValue(_ruTree["ReferenceUnitTreeGUID"].ColumnOrder - 1));
            bindedColumns.Add(column);



            // Names the key columns so getColumns leaves them out; they are already in
            // bindedColumns, so each column appears in only one of the two lists.
            Dictionary<string, string> dictColumnTmp = new Dictionary<string, string>();
            dictColumnTmp.Add("ReferenceUnitGUID", "ReferenceUnitGUID");
            dictColumnTmp.Add("ReferenceUnitTreeGUID", "ReferenceUnitTreeGUID");
            List<DBColumn> updateList = getColumns(ruTree, dictColumnTmp);

            DBSqlCeRead dbRead = new DBSqlCeRead(_project);

            // The order of bindedColumns matters here: index 0 must be ReferenceUnitGUID and index
            // 1 ReferenceUnitTreeGUID, as added above.
            if (dbRead.ReferenceUnitTreeExist(bindedColumns[0], bindedColumns[1]))
            {
                List<String> sqlCmdList = new List<String>();
                sqlCmdList.Add(buildUpdate("ReferenceUnitTree", bindedColumns, updateList));
                ExecuteSqlCommand(sqlCmdList);
            }
            else
            {
                List<String> sqlCmdList = new List<String>();
                sqlCmdList.Add(buildInsert("ReferenceUnitTree", bindedColumns, updateList));
                ExecuteSqlCommand(sqlCmdList);
            }
        }

        /// <summary>
        /// Gets columns as a list of DBColumn object
        /// </summary>
        /// <param name="ruTree">ReferenceUnitTree class object</param>
        /// <param name="columnsToExclude">List of columns not to be written</param>
        /// <returns></returns>
        private List<DBColumn> getColumns(ReferenceUnitTree ruTree, Dictionary<string, string> columnsToExclude)
        {
            List<DBColumn> updateList = new List<DBColumn>();
            // Walks the row by position; each name not excluded must exist in
            // ReferenceUnitTreeDesc or the indexer throws. formatValue receives the row's data
            // type, its raw value and the descriptor default, and the default and the descriptor's
            // data type are also kept on the column.
            for (int index = 0; index < ruTree.Count; index++)
            {
                if (!columnsToExclude.ContainsKey(ruTree.GetName(index)))
                {
                    string _defaultValue = _project.ReferenceUnitTreeDesc[ruTree.GetName(index)].DefaultValue;
                    DBColumn column = new DBColumn();
                    column.ColumnName = ruTree.GetName(index);
                    column.ColumnValue = formatValue(ruTree.GetDataType(index),
                                                    ruTree.GetValue(index),
                                                     _defaultValue);
                    column.DefaultValue = _defaultValue;
                    column.DataType = _project.ReferenceUnitTreeDesc[ruTree.GetName(index)].DataType;
                    updateList.Add(column);
                }
            }
            return updateList;
        }
    }
}
