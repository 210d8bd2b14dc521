using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;


namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    /// <summary>
    /// Brings the stored TreeDead rows of one reference unit in line with a new list. All DELETE,
    /// UPDATE and INSERT statements are collected first and executed in one call.
    /// </summary>
    public class DBSqlCeTreeDead : DBase
    {
        private Project _project;
        
        public DBSqlCeTreeDead(Project project)
            : base(project)
        {
            _project = project;
        }


        // Rutin som uppdaterar möjlighet att importera ändringar i "TreeDead".
        // Rutinerna är knutna till en referenytgrupp.
        // Man lagrar vilken referensyta man importerat och
        // rutinerna korrigera ER om man importerat ändringar i "TreeDead".
        public void UpdateDatabase(List<TreeDead> listOfNewDeadTrees,
                            Guid ruGUID)
        {
            // DateInsert is left out of updates so existing rows keep their insert date. The
            // insert branch uses an empty set instead.
            Dictionary<string, string> dictColumnNotToUpdate = new Dictionary<string, string>();
            dictColumnNotToUpdate.Add("DateInsert", "DateInsert");
            Dictionary<string, ColumnDesc> dictColumnOrder =
                _project.TreeDeadDesc;
            StringBuilder sbSqlText;

            DBSqlCeRead clsRead = new DBSqlCeRead(_project);
            // Only dead trees of ruGUID are read, so rows of other reference units are never
            // compared or deleted.
            List<TreeDead> listOfOrginalDeadTrees = clsRead.GetAllDeadTrees(ruGUID);


            // Lagrar alla körningskommandon.
            List<string> listSqlCommandText = new List<string>();

            List<DBColumn> lsrDBColumn;
            List<DBColumn> lsrDBColumnToUpdate;
            
            DBColumn objDbColumn;

            // Nyckelkolumnen för TreeDead
            int intTreeIdOrder = dictColumnOrder["TreeId"].ColumnOrder - 1;
            
            // Skapar en ordinarie matris med alla data i befintliga TreeDead.
            // Key = TreeId, value = TreeDead
            Dictionary<string, TreeDead> dictOriginalTreePlant =
                new Dictionary<string, TreeDead>();

            foreach (TreeDead objDadTree in listOfOrginalDeadTrees)
            {
                // TreeId at ColumnOrder - 1 is the key, because ColumnOrder is 1-based. A
                // duplicate TreeId among the stored rows makes Add throw before any SQL is built.
                dictOriginalTreePlant.Add(objDadTree.GetValue(intTreeIdOrder), objDadTree);
            }

            // Skapar en matris med alla data från trädet.
            // Key = TreeId, value = TreeDead
            Dictionary<string, TreeDead> dictUpdateTreeId =
                new Dictionary<string, TreeDead>();
                
            foreach (TreeDead objDeadTree in listOfNewDeadTrees)
            {
                // Duplicate TreeId values in the new list also throw here, so that list must be
                // unique by TreeId.
                dictUpdateTreeId.Add(objDeadTree.GetValue(intTreeIdOrder), objDeadTree);
            }


            // Börjar med att se vilka träd som finns i innan treslaget, som inte
            // finns i det aktuella.
            List<string> lstDeadTree = new List<string>();

            // With stored TreeId 10, 11 and new 11, 12, TreeId 10 is deleted, 11 updated and 12
            // inserted.
            foreach (KeyValuePair<string, TreeDead> orgDeadTree in dictOriginalTreePlant)
            {
                if (!dictUpdateTreeId.ContainsKey(orgDeadTree.Key))
                {
                    // Aktuell träart fanns inte i uppsättningen med
                    // träslag lagra den i en lista för att radera den.
                    lstDeadTree.Add(orgDeadTree.Key);
                }
            }


            // The statement is only built when at least one id is missing, so the IN list is never
            // empty.
            if (lstDeadTree.Count > 0)
            {
                // Bygger upp sql-kommandot för att radera träslag,
                // som inte finns med i uppsättningen med träslag.
                sbSqlText = new StringBuilder();
                sbSqlText.Append("DELETE FROM TreeDead WHERE " +
                                "TreeId in (");

                // Paketera alla träslag som skall raderas.
                for (int i = 0; i < lstDeadTree.Count; i++)
                {
                    // Ids are joined with ", " and written without quotes, so 10 and 14 give
                    // "TreeId in (10, 14)".
                    if (i > 0)
                    {
                        sbSqlText.Append(", " + lstDeadTree[i]);
                    }
                    else
                    {
                        sbSqlText.Append(lstDeadTree[i]);
                    }
                }

                // Komplettera med aktuell referensyta.
                sbSqlText.Append(") AND ReferenceUnitGUID = '{" +
                    ruGUID.ToString() + "}'");
                // The ReferenceUnitGUID condition keeps the delete inside the current reference
                // unit.
                listSqlCommandText.Add(sbSqlText.ToString());
            }

            // Nu finns det kvar där även finns i nuvarande uppsättning av TreeDead, dessa skall
            // uppdateras. Det är de som finns med både i dict1 och dict2.
            List<TreeDead> lstUpDateableTreeDead = new List<TreeDead>();
            // Stored rows drive the loop, but the object added comes from the new set, so its
            // values are the ones written.
            foreach (KeyValuePair<string, TreeDead> orgDeadTree in dictOriginalTreePlant)
            {
                if (dictUpdateTreeId.ContainsKey(orgDeadTree.Key))
                {
                    lstUpDateableTreeDead.Add(dictUpdateTreeId[orgDeadTree.Key]);
                }
            }


            if (lstUpDateableTreeDead.Count > 0)
            {
                sbSqlText = new StringBuilder();
                sbSqlText.Append("UPDATE TreeDead SET ");

                foreach (TreeDead objDeadTree in lstUpDateableTreeDead)
                {
                    lsrDBColumnToUpdate = new List<DBColumn>();

                    // TreeDeadGUID and ReferenceUnitGUID go to buildUpdate as a separate list. new
                    // Guid throws FormatException on a malformed value, and then nothing collected
                    // so far is executed.
                    objDbColumn = new DBColumn();
                    objDbColumn.ColumnName = "TreeDeadGUID";
                    objDbColumn.ColumnValue = "'{" +
                        objDeadTree.GetValue(dictColumnOrder["TreeDeadGUID"].ColumnOrder - 1) + "}'";
                    objDbColumn.IdGUID = new Guid(objDeadTree.GetValue(dictColumnOrder["TreeDeadGUID"].ColumnOrder - 1));
                    lsrDBColumnToUpdate.Add(objDbColumn);

                    objDbColumn = new DBColumn();
                    objDbColumn.ColumnName = "ReferenceUnitGUID";
                    objDbColumn.ColumnValue = "'{" +
                        objDeadTree.GetValue(dictColumnOrder["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
                    objDbColumn.IdGUID = new Guid(objDeadTree.GetValue(dictColumnOrder["ReferenceUnitGUID"].ColumnOrder - 1));
                    lsrDBColumnToUpdate.Add(objDbColumn);

                    // Exludera Key värde och kolumnen "DateInsert".
                    Dictionary<string, string> dictColumnToExclude =
                                            new Dictionary<string, string>();
                    // Excluding both GUID columns keeps them out of the value column list returned
                    // by getColumns.
                    dictColumnToExclude.Add("TreeDeadGUID", "TreeDeadGUID");
                    dictColumnToExclude.Add("ReferenceUnitGUID", "ReferenceUnitGUID");

                    // Hämtar värden ur klassen "Table"
                    // För alla kolumner förutom Primärnyckeln och kolumnen "DateInsert".
                    lsrDBColumn = getColumns(objDeadTree, dictColumnToExclude, dictColumnNotToUpdate);


                    // Lagra undan sql-kommandot.
                    listSqlCommandText.Add(buildUpdate("TreeDead", lsrDBColumnToUpdate, lsrDBColumn));
                }
            }

            // Nu återstår de som finns med i Lotsa,
            // men inte i nuvarnde uppsättning. Dessa skall läggas till.
            List<TreeDead> lstNewBorntDeadTree = new List<TreeDead>();
            // Rows found only in the new set are collected here for insertion.
            foreach (KeyValuePair<string, TreeDead> objDeadTree in dictUpdateTreeId)
            {
                if (!dictOriginalTreePlant.ContainsKey(objDeadTree.Key))
                {
                    lstNewBorntDeadTree.Add(objDeadTree.Value);
                }
            }


            // Lagra de nya TreeDead som finns i Lotsa.
            if (lstNewBorntDeadTree.Count > 0)
            {
                // Each inserted row keeps its own TreeDeadGUID from the input.
                foreach (TreeDead objDeadTree in lstNewBorntDeadTree)
                {
                    // Lägg till de som finns i nuvarande uppsättning, men inte förut.
                    lsrDBColumnToUpdate = new List<DBColumn>();

                    objDbColumn = new DBColumn();
                    objDbColumn.ColumnName = "ReferenceUnitGUID";
                    objDbColumn.ColumnValue = "'{" +
                        lstNewBorntDeadTree[0].GetValue(dictColumnOrder["ReferenceUnitGUID"].ColumnOrder - 1) + "}'";
                    objDbColumn.IdGUID = new Guid(lstNewBorntDeadTree[0].GetValue(dictColumnOrder["ReferenceUnitGUID"].ColumnOrder - 1));
                    lsrDBColumnToUpdate.Add(objDbColumn);

                    objDbColumn = new DBColumn();
                    objDbColumn.ColumnName = "TreeDeadGUID";
                    objDbColumn.ColumnValue = "'{" +
                        objDeadTree.GetValue(dictColumnOrder["TreeDeadGUID"].ColumnOrder - 1) + "}'";
                    objDbColumn.IdGUID = new Guid(objDeadTree.GetValue(dictColumnOrder["TreeDeadGUID"].ColumnOrder - 1));
                    lsrDBColumnToUpdate.Add(objDbColumn);


                    // Exkludera Key värde och referensyta
                    Dictionary<string, string> dictColumnToExclude =
                                                        new Dictionary<string, string>();
                    dictColumnToExclude.Add("ReferenceUnitGUID", "ReferenceUnitGUID");
                    dictColumnToExclude.Add("TreeDeadGUID", "TreeDeadGUID");

                    // The empty set means inserts also write DateInsert. All UPDATE statements are
                    // already built at this point and kept the exclusion.
                    dictColumnNotToUpdate = new Dictionary<string, string>();

                    // Hämtar värden ur klassen "Table"
                    // För alla kolumner förutom Primärnyckeln och referensyte kolumnen.
                    lsrDBColumn = getColumns(objDeadTree, dictColumnToExclude, dictColumnNotToUpdate);


                    // Lagra undan sql-kommandot.
                    listSqlCommandText.Add(buildInsert("TreeDead", lsrDBColumnToUpdate, lsrDBColumn));
                }
            }


            // The order is delete, update, insert in one call. No call is made when the list is
            // empty.
            if (listSqlCommandText.Count > 0)
            {
                ExecuteSqlCommand(listSqlCommandText);
            }
        }

        /// <summary>
        /// Metoden som tar fram alla kolumner som skall uppdateras för ett döttträd.
        /// </summary>
        /// <param name="treeDead"></param>
        /// <param name="columnsToExclude">Kolumner som inte skall ingå som uppdaterbara.</param>
        /// <param name="dictColumnNotToAdd">Kolumner som skall undantas.</param>
        /// <returns>Lista med kolumner som skall ingå i uppdateringen,
        /// plus beskrivande data.</returns>
        private List<DBColumn> getColumns(TreeDead treeDead,
                                          Dictionary<string, string> columnsToExclude,
                                          Dictionary<string, string> dictColumnNotToAdd)
        {
            string strColumnValue;

            // Kolumner med tillhörande värden som skall upptadteras.
            List<DBColumn> lstColumnToUpdate = new List<DBColumn>();

            DBColumn objColumn;

            // Columns follow the index order of treeDead. A column name missing from TreeDeadDesc
            // throws KeyNotFoundException.
            for (int i = 0; i < treeDead.Count; i++)
            {
                // Se till att referensyteID och GUID inte kommer med i uppdateringen.
                if (!columnsToExclude.ContainsKey(treeDead.GetName(i)))
                {
                    // Hämta defaultvärdet för kolumnen.
                    string defaultValue = this._project.TreeDeadDesc[treeDead.GetName(i)].DefaultValue;
                    
                    // Skapa DBColumn.
                    objColumn = new DBColumn();
                    objColumn.ColumnName = treeDead.GetName(i);

                    // Formatting uses the row's data type and the described default value.
                    // DataType on the column is taken from the description.
                    strColumnValue = formatValue(treeDead.GetDataType(i), treeDead.GetValue(i), defaultValue);
                    objColumn.ColumnValue = strColumnValue;
                    objColumn.DefaultValue = defaultValue;
                    objColumn.DataType = this._project.TreeDeadDesc[treeDead.GetName(i)].DataType;

                    // Se till att vi inte lägger med kolumnen DateInsert.
                    if (!dictColumnNotToAdd.ContainsKey(objColumn.ColumnName))
                    {
                        // Lägg till den till listan med kolumner i.
                        lstColumnToUpdate.Add(objColumn);
                    }
                }
            }

            return lstColumnToUpdate;
        }
    }
}
