/*
 * Synchronises the TreeSample and Tree rows stored under one reference unit tree with a new list
 * of sample trees, matching rows by their TreeId. UpdateDatabase reads the current trees and
 * sample trees through DBSqlCeRead and indexes the existing rows and the new list in dictionaries
 * keyed by TreeId. It then compares those key sets to decide what to delete, update and insert.
 * Every statement is appended to one query list, and the whole list goes to the inherited
 * ExecuteSqlCommand in a single call at the end, so nothing is executed when the list stays empty.
 * getColumns turns one sample row into the value columns for the generated UPDATE and INSERT
 * statements.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;


namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{

    public class DBSqlCeTreeSample : DBase
    {


        #region Attributes
        private Project _project;
        #endregion


        public DBSqlCeTreeSample(Project project)
          : base(project)
        {
            _project = project;
        }

        /// <summary>
        /// Updates the database.
        /// </summary>
        /// <param name="listOfNewSampleTrees">The list of new sample trees.</param>
        /// <param name="ruTreeGUID">The ru tree GUID.</param>
        public void UpdateDatabase(List<TreeSample> listOfNewSampleTrees, Guid ruTreeGUID)
        {
            #region Create collection of columns that not must be added

            // DateInsert is built by getColumns but then dropped, so neither the sample UPDATE nor
            // the INSERT sets it.
            Dictionary<string, string> dictColumnNotToAdd = new Dictionary<string, string>();
            dictColumnNotToAdd.Add("DateInsert", "DateInsert");


            #endregion

            List<DBColumn> listDBC;
            List<DBColumn> listDBC_PK;

            DBColumn dbc_PK;

            Dictionary<string, ColumnDesc> cDescTree = _project.TreeDesc;
            Dictionary<string, ColumnDesc> cDesc = _project.TreeSampleDesc;
            List<string> listOfQueries = new List<string>();

            StringBuilder sb;
            

            DBSqlCeRead dbRead = new DBSqlCeRead(_project);
            // Both reads take ruTreeGUID, and the DELETE statements below add the same GUID to
            // their WHERE clause.
            List<Tree> listOfTrees = dbRead.GetAllTrees(ruTreeGUID);
            List<TreeSample> listOfSampleTrees = dbRead.GetAllSampleTrees(ruTreeGUID);

            //Create a dictionary of all trees with the treeID as key
            int treeIdOrderTree = cDescTree["TreeId"].ColumnOrder - 1;
            // TreeId values, read through the Tree description's 1-based ColumnOrder, key this
            // dictionary; Dictionary.Add throws ArgumentException if two trees share a TreeId,
            // which stops the method before any SQL runs.
            Dictionary<string, Tree> dictOfTrees = new Dictionary<string, Tree>();
            foreach (Tree tree in listOfTrees)
            {
                dictOfTrees.Add(tree.GetValue(treeIdOrderTree), tree);
            }

            // The TreeSample description may place TreeId at a different position than the Tree
            // description, so its index is computed separately and used for both sample
            // dictionaries.
            int treeIdOrderSample = cDesc["TreeId"].ColumnOrder - 1;
            //Create a dictionary of all sampleTrees in database with the treeID as key
            Dictionary<string, TreeSample> dictOfSampleTrees = new Dictionary<string, TreeSample>();
            foreach (TreeSample tree in listOfSampleTrees)
            {
                dictOfSampleTrees.Add(tree.GetValue(treeIdOrderSample), tree);
            }

            //Create a dictionary of new sampleTree with treeID as key
            Dictionary<string, TreeSample> dictOfNewSampleTrees = new Dictionary<string, TreeSample>();
            foreach (TreeSample tree in listOfNewSampleTrees)
            {
                dictOfNewSampleTrees.Add(tree.GetValue(treeIdOrderSample), tree);
            }

            //1: List of old trees that we should delete
            List<string> listOfOldSampleTreesToDelete = new List<string>();
            // Existing samples whose TreeId is missing from the new list are deleted. Example:
            // stored samples 3, 7 and 9 with a new list of 7 and 12 give deletes for 3 and 9, an
            // update for 7 and an insert for 12.
            foreach (KeyValuePair<string, TreeSample> v in dictOfSampleTrees)
            {
                if (!dictOfNewSampleTrees.ContainsKey(v.Key))
                {
                    listOfOldSampleTreesToDelete.Add(v.Key);
                }
            }

            #region 1: Delete

            //DELETE FROM TreeSample where TreeId in (,...,) 
            if (listOfOldSampleTreesToDelete.Count > 0)
            {
                sb = new StringBuilder();
                // TreeId values go into the IN list as they are, without quotes and comma
                // separated; for 3 and 9 the text becomes DELETE FROM TreeSample WHERE TreeId in
                // (3, 9) AND ReferenceUnitTreeGUID = '{...}'.
                sb.Append("DELETE FROM TreeSample WHERE TreeId in (");
                for (int i = 0; i < listOfOldSampleTreesToDelete.Count; i++)
                {

                    if (i > 0)
                    {
                        sb.Append(", " + listOfOldSampleTreesToDelete[i]);
                    }
                    else
                    {
                        sb.Append(listOfOldSampleTreesToDelete[i]);
                    }

                }
                // Restricting by ReferenceUnitTreeGUID keeps the delete from touching rows with
                // the same TreeId under other reference unit trees.
                sb.Append(") AND ReferenceUnitTreeGUID = '{" + ruTreeGUID.ToString() + "}'");
                listOfQueries.Add(sb.ToString());
            }
            #endregion

            //2: List of sample trees in tree that are no longer sampled
            List<string> listOfOldTreesToSetSample = new List<string>();

            int sampleTreeOrderTree = cDescTree["IsSampleTree"].ColumnOrder - 1;
            foreach (KeyValuePair<string, Tree> v in dictOfTrees)
            {
                // Only trees flagged through IsSampleTree at the Tree description's position
                // qualify; when such a tree is missing from the new sample list, its whole Tree
                // row is deleted, not only the flag.
                if (!dictOfNewSampleTrees.ContainsKey(v.Key) && v.Value.IsSampleTree(sampleTreeOrderTree))
                {
                    listOfOldTreesToSetSample.Add(v.Key);
                }
            }

            #region 2: Delete from tree
            //DELETE FROM Tree where TreeId in (,...,, 
            if (listOfOldTreesToSetSample.Count > 0)
            {
                sb = new StringBuilder();
                sb.Append("DELETE FROM Tree WHERE TreeId in (");
                for (int i = 0; i < listOfOldTreesToSetSample.Count; i++)
                {

                    if (i > 0)
                    {
                        sb.Append(", " + listOfOldTreesToSetSample[i]);
                    }
                    else
                    {
                        sb.Append(listOfOldTreesToSetSample[i]);
                    }

                }
                sb.Append(") AND ReferenceUnitTreeGUID = '{" + ruTreeGUID.ToString() + "}'");
                listOfQueries.Add(sb.ToString());
            }
            #endregion

            //4: List of Trees to Update
            List<TreeSample> listOfNewSampleTreesToUpdate = new List<TreeSample>();
            // Sample trees present both in the database and in the new list are updated with the
            // new list's values, since each entry is taken from dictOfNewSampleTrees.
            foreach (KeyValuePair<string, TreeSample> v in dictOfSampleTrees)
            {

                if (dictOfNewSampleTrees.ContainsKey(v.Key))
                {
                    listOfNewSampleTreesToUpdate.Add(dictOfNewSampleTrees[v.Key]);
                }

            }

            #region 3: Update sample tree

            if (listOfNewSampleTreesToUpdate.Count > 0)
            {
                foreach (TreeSample treeSample in listOfNewSampleTreesToUpdate)
                {
                    listDBC = new List<DBColumn>();
                    //Add PK column
                    DBColumn dbc = new DBColumn();
                    // TreeId and ReferenceUnitTreeGUID form the key list, so the UPDATE targets
                    // the row matching both; TreeId stays unquoted while the GUID is wrapped as
                    // '{...}'.
                    dbc.ColumnName = "TreeId";
                    dbc.ColumnValue = treeSample.GetValue(cDesc["TreeId"].ColumnOrder - 1);
                    listDBC.Add(dbc);

                    //Get both PK
                    dbc = new DBColumn();
                    dbc.ColumnName = "ReferenceUnitTreeGUID";
                    dbc.ColumnValue = "'{" + treeSample.GetValue(cDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1) + "}'";
                    // The Guid parse throws FormatException on a malformed GUID value, which
                    // aborts the method before any query in the list is executed.
                    dbc.IdGUID = new Guid(treeSample.GetValue(cDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1));

                    listDBC.Add(dbc);

                    Dictionary<string, string> dictColumnsToExclude = new Dictionary<string, string>();
                    dictColumnsToExclude.Add("TreeId", "TreeId");
                    dictColumnsToExclude.Add("ReferenceUnitTreeGUID", "ReferenceUnitTreeGUID");

                    // Both key columns are excluded so they appear only in the key list and not
                    // among the SET values.
                    listDBC_PK = getColumns(treeSample, dictColumnsToExclude, dictColumnNotToAdd);

                    

                    listOfQueries.Add(buildUpdate("TreeSample", listDBC, listDBC_PK));

                }
            }

            #endregion

            //5: List of Trees to Set sampe tree
            List<TreeSample> listOfNewTreesSampleToUpdate = new List<TreeSample>();
            sampleTreeOrderTree = cDescTree["IsSampleTree"].ColumnOrder - 1;
            foreach (KeyValuePair<string, TreeSample> v in dictOfSampleTrees)
            {
                if (dictOfNewSampleTrees.ContainsKey(v.Key) && v.Value.IsSampleTree(sampleTreeOrderTree))
                {
                    listOfNewTreesSampleToUpdate.Add(dictOfNewSampleTrees[v.Key]);
                }
            }

            #region 4: Update Tree

            // One Tree UPDATE is queued per sample tree in listOfNewSampleTreesToUpdate, the same
            // set as the TreeSample updates above, keyed by the same TreeId and GUID pair.
            if (listOfNewSampleTreesToUpdate.Count > 0)
            {
                sb = new StringBuilder();
                sb.Append("UPDATE Tree SET ");
                //Set sampletree
                //SpeciesCode, Diameter, TypeCode, DistA, DistB, DistC, XCoordinate, YCoordinate
                //WHERE
                foreach (TreeSample treeSample in listOfNewSampleTreesToUpdate)
                {
                    listDBC = new List<DBColumn>();

                    //Add PK column
                    DBColumn dbc = new DBColumn();
                    dbc.ColumnName = "TreeId";
                    dbc.ColumnValue = treeSample.GetValue(cDesc["TreeId"].ColumnOrder - 1);
                    listDBC.Add(dbc);

                    //Get both PK
                    dbc = new DBColumn();
                    dbc.ColumnName = "ReferenceUnitTreeGUID";
                    dbc.ColumnValue = "'{" + treeSample.GetValue(cDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1) + "}'";
                    dbc.IdGUID = new Guid(treeSample.GetValue(cDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1));

                    listDBC.Add(dbc);

                    Dictionary<string, string> dictColumnsToExclude = new Dictionary<string, string>();
                    dictColumnsToExclude.Add("TreeId", "TreeId");
                    dictColumnsToExclude.Add("ReferenceUnitTreeGUID", "ReferenceUnitTreeGUID");

                    //Add columns that we should update
                    listDBC_PK = new List<DBColumn>();

                    // Nine measurement fields are copied from the sample onto the Tree row; their
                    // positions come from the TreeSample description, and the raw GetValue text is
                    // passed on without going through formatValue.
                    dbc_PK = new DBColumn();
                    dbc_PK.ColumnName = "SpeciesCode";
                    dbc_PK.ColumnValue = treeSample.GetValue(cDesc["SpeciesCode"].ColumnOrder - 1);
                    listDBC_PK.Add(dbc_PK);

                    dbc_PK = new DBColumn();
                    dbc_PK.ColumnName = "Diameter";
                    dbc_PK.ColumnValue = treeSample.GetValue(cDesc["Diameter"].ColumnOrder - 1);
                    listDBC_PK.Add(dbc_PK);

                    dbc_PK = new DBColumn();
                    dbc_PK.ColumnName = "TypeCode";
                    dbc_PK.ColumnValue = treeSample.GetValue(cDesc["TypeCode"].ColumnOrder - 1);
                    listDBC_PK.Add(dbc_PK);

                    dbc_PK = new DBColumn();
                    dbc_PK.ColumnName = "DistA";
                    dbc_PK.ColumnValue = treeSample.GetValue(cDesc["DistA"].ColumnOrder - 1);
                    listDBC_PK.Add(dbc_PK);

                    dbc_PK = new DBColumn();
                    dbc_PK.ColumnName = "DistB";
                    dbc_PK.ColumnValue = treeSample.GetValue(cDesc["DistB"].ColumnOrder - 1);
                    listDBC_PK.Add(dbc_PK);

                    dbc_PK = new DBColumn();
                    dbc_PK.ColumnName = "DistC";
                    dbc_PK.ColumnValue = treeSample.GetValue(cDesc["DistC"].ColumnOrder - 1);
                    listDBC_PK.Add(dbc_PK);

                    dbc_PK = new DBColumn();
                    dbc_PK.ColumnName = "XCoordinate";
                    dbc_PK.ColumnValue = treeSample.GetValue(cDesc["XCoordinate"].ColumnOrder - 1);
                    listDBC_PK.Add(dbc_PK);

                    dbc_PK = new DBColumn();
                    dbc_PK.ColumnName = "YCoordinate";
                    dbc_PK.ColumnValue = treeSample.GetValue(cDesc["YCoordinate"].ColumnOrder - 1);
                    listDBC_PK.Add(dbc_PK);

                    dbc_PK = new DBColumn();
                    dbc_PK.ColumnName = "Distance";
                    dbc_PK.ColumnValue = treeSample.GetValue(cDesc["Distance"].ColumnOrder - 1);
                    listDBC_PK.Add(dbc_PK);

                    listOfQueries.Add(buildUpdate("Tree", listDBC, listDBC_PK));

                }
            }

            #endregion

            //6: List of SampleTree to insert
            List<TreeSample> listOfNewSampleTreesToSave = new List<TreeSample>();
            // Entries in the new list whose TreeId has no stored sample are inserted.
            foreach (KeyValuePair<string, TreeSample> v in dictOfNewSampleTrees)
            {
                if (!dictOfSampleTrees.ContainsKey(v.Key))
                {
                    listOfNewSampleTreesToSave.Add(v.Value);
                }
            }

            #region 5: Insert New sample trees
            if (listOfNewSampleTreesToSave.Count > 0)
            {
                foreach (TreeSample treeSample in listOfNewSampleTreesToSave)
                {
                    listDBC = new List<DBColumn>();

                    //Get both PK
                    DBColumn dbc = new DBColumn();
                    // The insert key list holds ReferenceUnitTreeGUID and TreeSampleGUID, both
                    // wrapped as '{...}' and both parsed as Guid, so a malformed value throws
                    // FormatException.
                    dbc.ColumnName = "ReferenceUnitTreeGUID";
                    dbc.ColumnValue = "'{" + listOfNewSampleTreesToSave[0].GetValue(cDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1) + "}'";
                    dbc.IdGUID = new Guid(listOfNewSampleTreesToSave[0].GetValue(cDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1));

                    listDBC.Add(dbc);
                    //Add PK column
                    dbc = new DBColumn();
                    dbc.ColumnName = "TreeSampleGUID";
                    dbc.ColumnValue = "'{" + treeSample.GetValue(cDesc["TreeSampleGUID"].ColumnOrder - 1) + "}'";
                    dbc.IdGUID = new Guid(treeSample.GetValue(cDesc["TreeSampleGUID"].ColumnOrder - 1));
                    
                    listDBC.Add(dbc);

                    Dictionary<string, string> dictColumnsToExclude = new Dictionary<string, string>();
                    dictColumnsToExclude.Add("ReferenceUnitTreeGUID", "ReferenceUnitTreeGUID");
                    dictColumnsToExclude.Add("TreeSampleGUID", "TreeSampleGUID");

                    //Add columns that we should insert
                    listDBC_PK = getColumns(treeSample, dictColumnsToExclude, dictColumnNotToAdd);

                    // getColumns supplies every other column, including TreeId, which here is
                    // written as an ordinary value column.
                    listOfQueries.Add(buildInsert("TreeSample", listDBC, listDBC_PK));
                }
            }

            // All queued statements go to ExecuteSqlCommand together, in the order deletes,
            // TreeSample updates, Tree updates and inserts.
            if (listOfQueries.Count > 0)
            {
                ExecuteSqlCommand(listOfQueries);
            }

            #endregion

        }

        /// <summary>
        /// Builds the value columns for one sample row: columns named in columnsToExclude are
        /// skipped before any lookup, while columns in dictColumnNotToAdd are fully built and then
        /// left out of the result.
        /// </summary>
        private List<DBColumn> getColumns(TreeSample treeSample, Dictionary<string, string> columnsToExclude, Dictionary<string, string> dictColumnNotToAdd)
        {
            List<DBColumn> listDBC_PK = new List<DBColumn>();
            for(int i = 0; i < treeSample.Count; i++)
            {
                if (!columnsToExclude.ContainsKey(treeSample.GetName(i)))
                {
                    // Each included column name must exist in TreeSampleDesc; otherwise the lookup
                    // throws KeyNotFoundException.
                    string defaultVal = _project.TreeSampleDesc[treeSample.GetName(i)].DefaultValue;
                    DBColumn dbc = new DBColumn();
                    dbc.ColumnName = treeSample.GetName(i);
                    // The base-class formatValue receives the row's data type, the raw value and
                    // the description's default, and its result becomes the column's SQL text.
                    dbc.ColumnValue = formatValue(treeSample.GetDataType(i), treeSample.GetValue(i), defaultVal);

                    // When formatValue yields the empty literal '' for DateInsert, the current
                    // local date is put in as year-month-day with month and day padded to two
                    // digits, so March gives 03.
                    if (dbc.ColumnName == "DateInsert" && dbc.ColumnValue == "''")
                    {
                        dbc.ColumnValue = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Day.ToString().PadLeft(2, '0');
                    }

                    dbc.DefaultValue = defaultVal;
                    dbc.DataType = _project.TreeSampleDesc[treeSample.GetName(i)].DataType;
                    // With the dictionary that UpdateDatabase passes, DateInsert is dropped here,
                    // so the date filled in above does not reach the SQL.
                    if (!dictColumnNotToAdd.ContainsKey(dbc.ColumnName))
                    {
                        listDBC_PK.Add(dbc);
                    }
                }

            }
            return listDBC_PK;
        }

    }
}
