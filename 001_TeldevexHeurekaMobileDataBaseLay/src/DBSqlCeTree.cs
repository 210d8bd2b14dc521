/*
 * Synchronises the stored Tree and TreeSample rows of one reference unit tree with a new list of
 * trees, matching rows by their TreeId text. UpdateDatabase reads the current rows through
 * DBSqlCeRead and keys stored trees, stored sample trees and new trees by TreeId. From those
 * dictionaries it derives deletes, updates and inserts. All statements are collected in one
 * command list in the order deletes, updates, inserts, and are passed to the inherited
 * ExecuteSqlCommand only when the list is non-empty. getColumns turns a Tree into DBColumn values
 * using the project's TreeDesc, dropping key columns and any column the caller names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;

using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    /// <summary>
    /// This class handles trees of one reference units tree.
    /// </summary>
    public class DBSqlCeTree : DBase
    {
        /// <summary>
        /// Project given at construction; its TreeDesc and TreeSampleDesc map column names to
        /// descriptors whose ColumnOrder, DefaultValue and DataType drive every lookup here.
        /// </summary>
        Project _project;
        public DBSqlCeTree(Project project)
            : base(project)
        {
            _project = project;
        }

        /// <summary>
        /// This function handles the database update of trees. 
        /// It gets trees from the database as well as the list of the new trees and does a comparison. Database get updated.
        /// </summary>
        /// <param name="listOfNewTrees">New tree data</param>
        /// <param name="ruTreeGUID">Unique reference unit tree ID - identifies the reference units tree</param>
        public void UpdateDatabase(List<Tree> listOfNewTrees, Guid ruTreeGUID)
        {
            List<String> cmdList = new List<String>();

            //new columns ... to be excluded from the columns that must be updated
            Dictionary<string, string> dictColumnExclude = new Dictionary<string, string>();
            // DateInsert is kept out of the value columns when existing Tree rows are updated; the
            // insert path later replaces this dictionary with an empty one, so new rows do get
            // DateInsert written.
            dictColumnExclude.Add("DateInsert", "DateInsert");

            //get values from the project.TreeDesc
            Dictionary<string, ColumnDesc> _tree = _project.TreeDesc;
            Dictionary<string, ColumnDesc> treeSample = _project.TreeSampleDesc;

            //prepare values for the ref unit trees update
            //get the full list of trees for this reference unit
            DBSqlCeRead dbRead = new DBSqlCeRead(_project);
            // Current rows for this reference unit tree, read before any statement is built, so
            // the comparison sees the state before this call.
            List<Tree> treeList = dbRead.GetAllTrees(ruTreeGUID);
            List<TreeSample> sampleTreeList = dbRead.GetAllSampleTrees(ruTreeGUID);

            //create the tree dictionary - treeId is the key. For all trees
            int treeId = _tree["TreeId"].ColumnOrder - 1;
            // treeId is the zero-based position of TreeId in a Tree row: ColumnOrder minus 1, so
            // ColumnOrder 1 gives index 0.
            Dictionary<string, Tree> dictTreeList = new Dictionary<string, Tree>();
            //trees
            foreach (Tree treeItem in treeList)
            {
                // Dictionary.Add throws ArgumentException if two stored trees share a TreeId, so
                // TreeId must be unique within one reference unit tree.
                dictTreeList.Add(treeItem.GetValue(treeId), treeItem);
            }
            //sampleTrees
            int sampleTreeId = treeSample["TreeId"].ColumnOrder - 1; ;
            Dictionary<string, TreeSample> dictSampleTreeList = new Dictionary<string, TreeSample>();
            foreach (TreeSample treeItem in sampleTreeList)
            {
                dictSampleTreeList.Add(treeItem.GetValue(sampleTreeId), treeItem);
            }

            //prepare values for the list of new trees update
            //create the list of new trees dictionary - treeId is the key
            Dictionary<string, Tree> dictNewTreeList = new Dictionary<string, Tree>();
            foreach (Tree newTreeItem in listOfNewTrees)
            {
                // New trees are keyed with the Tree TreeId position; a duplicate TreeId in
                // listOfNewTrees throws here, before any SQL is built.
                dictNewTreeList.Add(newTreeItem.GetValue(treeId), newTreeItem);
            }

            //compare the parameters and filter to remove from database ... not updated ... no change as well
            //get trees in the database that are not in the new list
            List<String> removeTree = new List<string>();
            // A stored tree whose TreeId is absent from the new list is scheduled for deletion; an
            // empty new list therefore removes every stored tree of this reference unit tree.
            foreach (KeyValuePair<string, Tree> treeItemKVP in dictTreeList)
            {
                if (!dictNewTreeList.ContainsKey(treeItemKVP.Key))
                    removeTree.Add(treeItemKVP.Key);
            }

            //delete trees from the database that are not in the new list
            if (removeTree.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("DELETE FROM Tree WHERE TreeId in (");
                // Builds a comma-separated list of the raw TreeId texts, written unquoted.
                // Example: keys 3 and 7 give DELETE FROM Tree WHERE TreeId in (3, 7) AND
                // ReferenceUnitTreeGUID = '{...}'.
                for (int idx = 0; idx < removeTree.Count; idx++)
                {
                    if (idx > 0)
                    {
                        sb.Append(", " + removeTree[idx]);
                    }
                    else
                    {
                        sb.Append(removeTree[idx]);
                    }
                }
                // Guid.ToString() gives the hyphenated form without braces, so the braces are
                // added here to match the '{...}' literal form used for GUID columns in this
                // class.
                sb.Append(") AND ReferenceUnitTreeGUID = '{" + ruTreeGUID.ToString() + "}'");
                cmdList.Add(sb.ToString());
            }

            //get sample trees in the database that are not in the new list
            List<String> removeSampleTree = new List<string>();
            // The keys come from the stored Tree dictionary under the same test as removeTree, so
            // the TreeSample delete targets the same TreeId values as the Tree delete.
            foreach (KeyValuePair<string, Tree> treeItemKVP in dictTreeList)
            {
                if (!dictNewTreeList.ContainsKey(treeItemKVP.Key))
                    removeSampleTree.Add(treeItemKVP.Key);
            }

            //delete sample trees from the database that are not in the new list
            if (removeSampleTree.Count > 0)
            {
                StringBuilder sbs = new StringBuilder();
                // Same statement shape as the Tree delete, limited to rows of this reference unit
                // tree's GUID.
                sbs.Append("DELETE FROM TreeSample WHERE TreeId in (");
                for (int idx = 0; idx < removeSampleTree.Count; idx++)
                {
                    if (idx > 0)
                    {
                        sbs.Append(", " + removeSampleTree[idx]);
                    }
                    else
                    {
                        sbs.Append(removeSampleTree[idx]);
                    }
                }
                sbs.Append(") AND ReferenceUnitTreeGUID = '{" + ruTreeGUID.ToString() + "}'");
                cmdList.Add(sbs.ToString());
            }

            //get updated trees in the database
            List<Tree> updateTree = new List<Tree>();
            // Stored trees whose TreeId is also in the new list are updated, and the new Tree
            // object supplies the values.
            foreach (KeyValuePair<string, Tree> treeItemKVP in dictTreeList)
            {
                if (dictNewTreeList.ContainsKey(treeItemKVP.Key))
                    updateTree.Add(dictNewTreeList[treeItemKVP.Key]);
            }

            //update trees in the database that are in the new list
            if (updateTree.Count > 0)
            {
                List<DBColumn> listOfColumns;
                DBColumn column;
                //build list of column objects and update table
                StringBuilder sb = new StringBuilder();
                sb.Append("UPDATE Tree SET ");
                foreach (Tree treeItem in updateTree)
                {
                    //create and build columns updating list
                    listOfColumns = new List<DBColumn>();
                    // TreeGUID and ReferenceUnitTreeGUID form the key list passed to buildUpdate,
                    // each as a braced, quoted literal with a parsed IdGUID; new Guid throws
                    // FormatException on a value that is not a GUID.
                    column = new DBColumn();
                    column.ColumnName = "TreeGUID";
                    column.ColumnValue = "'{" + treeItem.GetValue(_tree["TreeGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(treeItem.GetValue(_tree["TreeGUID"].ColumnOrder - 1));
                    listOfColumns.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "ReferenceUnitTreeGUID";
                    column.ColumnValue = "'{" + treeItem.GetValue(_tree["ReferenceUnitTreeGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(treeItem.GetValue(_tree["ReferenceUnitTreeGUID"].ColumnOrder - 1));
                    listOfColumns.Add(column);

                    // The same two names are passed to getColumns so the key columns are not
                    // repeated among the value columns, while dictColumnExclude drops DateInsert.
                    Dictionary<string, string> dictColumnWhere = new Dictionary<string, string>();
                    dictColumnWhere.Add("TreeGUID", "TreeGUID");
                    dictColumnWhere.Add("ReferenceUnitTreeGUID", "ReferenceUnitTreeGUID");
                    List<DBColumn> listOfColumnsToUpdate = getColumns(treeItem, dictColumnWhere, dictColumnExclude);

                    // Each updated tree adds its own UPDATE statement to cmdList; nothing is
                    // executed until every statement has been built.
                    cmdList.Add(buildUpdate("Tree", listOfColumns, listOfColumnsToUpdate));
                }
            }

            //get updated sample trees in the database
            List<Tree> updateSampleTree = new List<Tree>();
            // Only stored sample trees whose TreeId also appears in the new list are updated, and
            // the values again come from the new Tree object.
            foreach (KeyValuePair<string, TreeSample> sampleTreeItemKVP in dictSampleTreeList)
            {
                if (dictNewTreeList.ContainsKey(sampleTreeItemKVP.Key))
                    updateSampleTree.Add(dictNewTreeList[sampleTreeItemKVP.Key]);
            }

            //update sample trees in the database that are in the new list
            if (updateSampleTree.Count > 0)
            {
                List<DBColumn> listOfColumns;
                DBColumn column;
                //build list of column objects and update table
                StringBuilder sb = new StringBuilder();
                sb.Append("UPDATE TreeSample SET ");
                foreach (Tree treeItem in updateSampleTree)
                {
                    //create and build columns updating list
                    listOfColumns = new List<DBColumn>();
                    // The TreeSample key column TreeSampleGUID is filled from the tree's TreeGUID
                    // value, so a sample row shares its GUID with its tree row.
                    column = new DBColumn();
                    column.ColumnName = "TreeSampleGUID";
                    column.ColumnValue = "'{" + treeItem.GetValue(_tree["TreeGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(treeItem.GetValue(_tree["TreeGUID"].ColumnOrder - 1));
                    listOfColumns.Add(column);

                    Dictionary<string, string> dictColumnWhere = new Dictionary<string, string>();
                    dictColumnWhere.Add("TreeGUID", "TreeGUID");
                    column = new DBColumn();
                    column.ColumnName = "ReferenceUnitTreeGUID";
                    column.ColumnValue = "'{" + treeItem.GetValue(_tree["ReferenceUnitTreeGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(treeItem.GetValue(_tree["ReferenceUnitTreeGUID"].ColumnOrder - 1));
                    listOfColumns.Add(column);
                    dictColumnWhere.Add("ReferenceUnitTreeGUID", "ReferenceUnitTreeGUID");

                    // Only these nine measurement and position columns are updated on a sample
                    // row. They are read through the Tree descriptor positions and copied as raw
                    // text without formatValue, so no descriptor default is applied.
                    List<DBColumn> listOfColumnsToUpdate = new List<DBColumn>();
                    column = new DBColumn();
                    column.ColumnName = "SpeciesCode";
                    column.ColumnValue = treeItem.GetValue(_tree["SpeciesCode"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "Diameter";
                    column.ColumnValue = treeItem.GetValue(_tree["Diameter"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "TypeCode";
                    column.ColumnValue = treeItem.GetValue(_tree["TypeCode"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);

                    column = new DBColumn();
                    column.ColumnName = "DistA";
                    column.ColumnValue = treeItem.GetValue(_tree["DistA"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "DistB";
                    column.ColumnValue = treeItem.GetValue(_tree["DistB"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "DistC";
                    column.ColumnValue = treeItem.GetValue(_tree["DistC"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);

                    column = new DBColumn();
                    column.ColumnName = "XCoordinate";
                    column.ColumnValue = treeItem.GetValue(_tree["XCoordinate"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "YCoordinate";
                    column.ColumnValue = treeItem.GetValue(_tree["YCoordinate"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "Distance";
                    column.ColumnValue = treeItem.GetValue(_tree["Distance"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);

                    cmdList.Add(buildUpdate("TreeSample", listOfColumns, listOfColumnsToUpdate));
                }   
            }

            //get new trees that are not in the database yet
            List<Tree> insertTree = new List<Tree>();
            //get sample trees ... check if is the sample tree so add the related row in the TreeSample
            List<Tree> insertSampleTree = new List<Tree>();
            // New trees whose TreeId is not among the stored trees become inserts.
            foreach (KeyValuePair<string, Tree> newTreeItemKVP in dictNewTreeList)
            {
                if (!dictTreeList.ContainsKey(newTreeItemKVP.Key))
                {
                    insertTree.Add(newTreeItemKVP.Value);
                }
            }

            // IsSampleTree is read from each new tree; a null value is skipped, otherwise the text
            // counts as true when it equals True in any letter case or is 1. For example, "true"
            // and "1" qualify, while "0" and "False" do not. Only trees being inserted are
            // checked, so an existing tree is never given a TreeSample insert here.
            int isSampleTreeColumn = _tree["IsSampleTree"].ColumnOrder - 1;
            foreach (KeyValuePair<string, Tree> treeItemKVP in dictNewTreeList)
            {
                if (!dictTreeList.ContainsKey(treeItemKVP.Key))
                {
                    if (treeItemKVP.Value.GetValue(isSampleTreeColumn) != null)
                    {
                        if (treeItemKVP.Value.GetValue(isSampleTreeColumn).ToUpper() == bool.TrueString.ToUpper() ||
                            treeItemKVP.Value.GetValue(isSampleTreeColumn).ToUpper() == "1")
                        {
                            insertSampleTree.Add(treeItemKVP.Value);
                        }
                    }
                }
            }

            //insert new trees into the database
            if (insertTree.Count > 0)
            {
                foreach (Tree treeItem in insertTree)
                {
                    //create and add columns to the list for the insert command
                    List<DBColumn> listOfColumns = new List<DBColumn>();
                    DBColumn column = new DBColumn();
                    column.ColumnName = "ReferenceUnitTreeGUID";
                    // Every inserted row takes ReferenceUnitTreeGUID from the first tree of
                    // listOfNewTrees, not from treeItem; index 0 exists because an insert is only
                    // reached when that list has at least one entry.
                    column.ColumnValue = "'{" + listOfNewTrees[0].GetValue(_tree["ReferenceUnitTreeGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(listOfNewTrees[0].GetValue(_tree["ReferenceUnitTreeGUID"].ColumnOrder - 1));
                    listOfColumns.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "TreeGUID";
                    column.ColumnValue = "'{" + treeItem.GetValue(_tree["TreeGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(treeItem.GetValue(_tree["TreeGUID"].ColumnOrder - 1));
                    listOfColumns.Add(column);

                    // These names keep the two key columns out of the value list that getColumns
                    // returns.
                    Dictionary<string, string> dictColumnWhere = new Dictionary<string, string>();
                    dictColumnWhere.Add("ReferenceUnitTreeGUID", "ReferenceUnitTreeGUID");
                    dictColumnWhere.Add("TreeGUID", "TreeGUID");

                    //new trees get all columns written
                    dictColumnExclude = new Dictionary<string, string>();
                    // dictColumnExclude has just been replaced by an empty dictionary, so the
                    // insert writes DateInsert too; the update loops above already used the
                    // original one.
                    List<DBColumn> listOfColumnsToUpdate = getColumns(treeItem, dictColumnWhere, dictColumnExclude);

                    // One INSERT per new tree is queued, after all deletes and updates in cmdList.
                    cmdList.Add(buildInsert("Tree", listOfColumns, listOfColumnsToUpdate));
                }
            }

            //insert new sampleTrees into the database if any otherwise execute cmd...
            if (insertSampleTree.Count > 0)
            {
                foreach (Tree treeItem in insertSampleTree)
                {
                    //create and add columns to the list for the insert command
                    List<DBColumn> listOfColumns = new List<DBColumn>();
                    DBColumn column = new DBColumn();
                    // As for the Tree insert, ReferenceUnitTreeGUID comes from the first new tree,
                    // and TreeSampleGUID reuses the tree's own TreeGUID.
                    column.ColumnName = "ReferenceUnitTreeGUID";
                    column.ColumnValue = "'{" + listOfNewTrees[0].GetValue(_tree["ReferenceUnitTreeGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(listOfNewTrees[0].GetValue(_tree["ReferenceUnitTreeGUID"].ColumnOrder - 1));
                    listOfColumns.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "TreeSampleGUID";
                    column.ColumnValue = "'{" + treeItem.GetValue(_tree["TreeGUID"].ColumnOrder - 1) + "}'";
                    column.IdGUID = new Guid(treeItem.GetValue(_tree["TreeGUID"].ColumnOrder - 1));
                    listOfColumns.Add(column);

                    Dictionary<string, string> dictColumnWhere = new Dictionary<string, string>();
                    dictColumnWhere.Add("ReferenceUnitTreeGUID", "ReferenceUnitTreeGUID");
                    dictColumnWhere.Add("TreeSampleGUID", "TreeSampleGUID");

                    // Values are copied as raw text from the Tree row without formatValue; TreeId
                    // is included because the TreeSample row carries its own copy of it.
                    List<DBColumn> listOfColumnsToUpdate = new List<DBColumn>();
                    column = new DBColumn();
                    column.ColumnName = "TreeId";
                    column.ColumnValue = treeItem.GetValue(_tree["TreeId"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "SpeciesCode";
                    column.ColumnValue = treeItem.GetValue(_tree["SpeciesCode"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "Diameter";
                    column.ColumnValue = treeItem.GetValue(_tree["Diameter"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);

                    column = new DBColumn();
                    column.ColumnName = "DistA";
                    column.ColumnValue = treeItem.GetValue(_tree["DistA"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "DistB";
                    column.ColumnValue = treeItem.GetValue(_tree["DistB"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "DistC";
                    column.ColumnValue = treeItem.GetValue(_tree["DistC"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);

                    column = new DBColumn();
                    column.ColumnName = "XCoordinate";
                    column.ColumnValue = treeItem.GetValue(_tree["XCoordinate"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "YCoordinate";
                    column.ColumnValue = treeItem.GetValue(_tree["YCoordinate"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "Distance";
                    column.ColumnValue = treeItem.GetValue(_tree["Distance"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);

                    // Fixed values: every new sample row gets IsSampleTree and SCode written as 1
                    // and Checked as 0.
                    column = new DBColumn();
                    column.ColumnName = "IsSampleTree";
                    column.ColumnValue = "1";
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "SCode";
                    column.ColumnValue = "1";
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "TypeCode";
                    column.ColumnValue = treeItem.GetValue(_tree["TypeCode"].ColumnOrder - 1);
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "DateInsert";
                    // DateInsert is the only copied value in this list wrapped in single quotes,
                    // making it a string literal in the SQL.
                    column.ColumnValue = "'" + treeItem.GetValue(_tree["DateInsert"].ColumnOrder - 1) + "'";
                    listOfColumnsToUpdate.Add(column);
                    column = new DBColumn();
                    column.ColumnName = "Checked";
                    column.ColumnValue = "0";
                    listOfColumnsToUpdate.Add(column);

                    cmdList.Add(buildInsert("TreeSample", listOfColumns, listOfColumnsToUpdate));
                }
            }


            //execute the sql commands - if any
            if (cmdList.Count > 0)
                ExecuteSqlCommand(cmdList);
        }

        /// <summary>
        /// Gets columns as a list of DBColumn object
        /// </summary>
        /// <param name="tree">Tree object</param>
        /// <param name="columnsToExclude">List of columns not to be written</param>
        /// <param name="dictColumnNotToAdd">List of columns not to be added to the result</param>
        /// <returns></returns>
        private List<DBColumn> getColumns(Tree tree, Dictionary<string, string> columnsToExclude, Dictionary<string, string> dictColumnNotToAdd)
        {
            //build list of column objects and update table
            List<DBColumn> updateList = new List<DBColumn>();
            // Walks the tree by position. Names in columnsToExclude are skipped before any lookup,
            // while names in dictColumnNotToAdd are first looked up and formatted and then
            // dropped, so those must still exist in TreeDesc or the indexer throws
            // KeyNotFoundException.
            for (int index = 0; index < tree.Count; index++)
            {
                if (!columnsToExclude.ContainsKey(tree.GetName(index)))
                {
                    // The descriptor default is passed to formatValue with the row's data type and
                    // raw value, and is also stored on the column along with the descriptor's data
                    // type.
                    string _defaultValue = _project.TreeDesc[tree.GetName(index)].DefaultValue;
                    DBColumn column = new DBColumn();
                    column.ColumnName = tree.GetName(index);
                    column.ColumnValue = formatValue(tree.GetDataType(index),
                                                    tree.GetValue(index),
                                                    _defaultValue);
                    column.DefaultValue = _defaultValue;
                    column.DataType = _project.TreeDesc[tree.GetName(index)].DataType;
                    if (!dictColumnNotToAdd.ContainsKey(column.ColumnName))
                    {
                        updateList.Add(column);
                    }
                }
            }
            // The result follows the tree's column positions, less the skipped names; with both
            // dictionaries empty, every column is returned.
            return updateList;
        }
    }
}
