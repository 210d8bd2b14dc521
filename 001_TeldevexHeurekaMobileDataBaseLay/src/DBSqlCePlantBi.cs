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
    /// Brings the stored PlantBi rows of one reference unit plant in line with a new list. It
    /// deletes, updates and inserts rows, and all statements are sent together at the end.
    /// </summary>
    public class DBSqlCePlantBi : DBase
    {
        private Project _project;
        
        public DBSqlCePlantBi(Project project)
            : base(project)
        {
            _project = project;
        }


        // Rutin som uppdaterar möjlighet att importera ändringar i "PlantBi".
        // Rutinerna är knutna till en referenytgrupp.
        // Man lagrar vilken referensyta man importerat och
        // rutinerna korrigera ER om man importerat ändringar i "PlantBi".
        public void UpdateDatabase(List<PlantBi> listOfNewPlantBi,
                            Guid ruPlantGUID)
        {
            // DateInsert is kept out of the UPDATE statements so an existing row keeps its insert
            // date. The insert branch below replaces this set with an empty one.
            Dictionary<string, string> dictColumnNotToUpdate = new Dictionary<string, string>();
            dictColumnNotToUpdate.Add("DateInsert", "DateInsert");
            Dictionary<string, ColumnDesc> dictColumnOrder =
                _project.PlantBiDesc;
            StringBuilder sbSqlText;

            DBSqlCeRead clsRead = new DBSqlCeRead(_project);
            // Only rows of the same ruPlantGUID are read, so the comparison below never touches
            // other reference units.
            List<PlantBi> listOfOrginalPlantBi = clsRead.GetAllBiPlants(ruPlantGUID);


            // Lagrar alla körningskommandon.
            List<string> listSqlCommandText = new List<string>();

            List<DBColumn> lsrDBColumn;
            List<DBColumn> lsrDBColumnToUpdate;
            
            DBColumn objDbColumn;

            // Nyckelkolumnen för PlantBi
            int intPlantIdOrder = dictColumnOrder["PlantId"].ColumnOrder - 1;
            
            // Skapar en ordinarie matris med alla data i befintliga PlantBi.
            // Key = PlantId, value = PlantBi
            Dictionary<string, PlantBi> dictOriginalPlantBi =
                new Dictionary<string, PlantBi>();

            // The key is the PlantId value at ColumnOrder - 1, because ColumnOrder is 1-based
            // (ColumnOrder 3 is index 2). Dictionary.Add throws on a duplicate PlantId, which ends
            // the method before any SQL is run.
            foreach (PlantBi objPlantBi in listOfOrginalPlantBi)
            {
                dictOriginalPlantBi.Add(objPlantBi.GetValue(intPlantIdOrder), objPlantBi);
            }

            // Skapar en matris med alla data från trädet.
            // Key = PlantId, value = PlantBi
            Dictionary<string, PlantBi> dictUpdatePlantBi =
                new Dictionary<string, PlantBi>();
                
            foreach (PlantBi objPlantBi in listOfNewPlantBi)
            {
                // A PlantId that occurs twice in the new list throws here as well, so the input
                // must hold unique PlantId values.
                dictUpdatePlantBi.Add(objPlantBi.GetValue(intPlantIdOrder), objPlantBi);
            }


            // Börjar med att se vilka träd som finns i innan treslaget, som inte
            // finns i det aktuella.
            List<string> lstPlantBi = new List<string>();

            // With stored ids 1, 2, 3 and new ids 2, 3, 4, id 1 is deleted, 2 and 3 are updated
            // and 4 is inserted.
            foreach (KeyValuePair<string, PlantBi> orgPlantBi in dictOriginalPlantBi)
            {
                if (!dictUpdatePlantBi.ContainsKey(orgPlantBi.Key))
                {
                    // Aktuell träart fanns inte i uppsättningen med
                    // träslag lagra den i en lista för att radera den.
                    lstPlantBi.Add(orgPlantBi.Key);
                }
            }


            // The DELETE is only built when something is missing, so an empty IN list is never
            // produced.
            if (lstPlantBi.Count > 0)
            {
                // Bygger upp sql-kommandot för att radera träslag,
                // som inte finns med i uppsättningen med träslag.
                sbSqlText = new StringBuilder();
                sbSqlText.Append("DELETE FROM PlantBi WHERE " +
                                "PlantId in (");

                // Paketera alla träslag som skall raderas.
                for (int i = 0; i < lstPlantBi.Count; i++)
                {
                    // The ids are written as they stand, without quotes, so ids 1 and 5 give
                    // "PlantId in (1, 5)".
                    if (i > 0)
                    {
                        sbSqlText.Append(", " + lstPlantBi[i]);
                    }
                    else
                    {
                        sbSqlText.Append(lstPlantBi[i]);
                    }
                }

                // Komplettera med aktuell referensyta.
                sbSqlText.Append(") AND ReferenceUnitPlantGUID = '{" +
                    ruPlantGUID.ToString() + "}'");
                // The reference unit condition limits the delete to the current reference unit.
                // The GUID is written in braces form inside quotes.
                listSqlCommandText.Add(sbSqlText.ToString());
                
            }

            // Nu finns det kvar där även finns i nuvarande uppsättning av PlantBi, dessa skall
            // uppdateras. Det är de som finns med både i dict1 och dict2.
            List<PlantBi> lstUpDateablePlantBi = new List<PlantBi>();
            // The loop runs over the stored rows but takes the object from the new set, so the
            // UPDATE carries the new values.
            foreach (KeyValuePair<string, PlantBi> orgPlantBi in dictOriginalPlantBi)
            {
                if (dictUpdatePlantBi.ContainsKey(orgPlantBi.Key))
                {
                    lstUpDateablePlantBi.Add(dictUpdatePlantBi[orgPlantBi.Key]);
                }
            }


            if (lstUpDateablePlantBi.Count > 0)
            {
                sbSqlText = new StringBuilder();
                sbSqlText.Append("UPDATE PlantBi SET ");

                foreach (PlantBi objPlantBi in lstUpDateablePlantBi)
                {
                    lsrDBColumnToUpdate = new List<DBColumn>();

                    // The two GUID columns go into their own list for buildUpdate, apart from the
                    // value columns. new Guid throws FormatException on a value that is not a
                    // GUID, and then no statement at all is executed.
                    objDbColumn = new DBColumn();
                    objDbColumn.ColumnName = "PlantGUID";
                    objDbColumn.ColumnValue = "'{" +
                        objPlantBi.GetValue(dictColumnOrder["PlantGUID"].ColumnOrder - 1) + "}'";
                    objDbColumn.IdGUID = new Guid(objPlantBi.GetValue(dictColumnOrder["PlantGUID"].ColumnOrder - 1));
                    lsrDBColumnToUpdate.Add(objDbColumn);

                    objDbColumn = new DBColumn();
                    objDbColumn.ColumnName = "ReferenceUnitPlantGUID";
                    objDbColumn.ColumnValue = "'{" +
                        objPlantBi.GetValue(dictColumnOrder["ReferenceUnitPlantGUID"].ColumnOrder - 1) + "}'";
                    objDbColumn.IdGUID = new Guid(objPlantBi.GetValue(dictColumnOrder["ReferenceUnitPlantGUID"].ColumnOrder - 1));
                    lsrDBColumnToUpdate.Add(objDbColumn);

                    // Exludera Key värde och kolumnen "DateInsert".
                    Dictionary<string, string> dictColumnToExclude =
                                            new Dictionary<string, string>();
                    // These columns are excluded from getColumns so they do not also appear among
                    // the value columns.
                    dictColumnToExclude.Add("PlantGUID", "PlantGUID");
                    dictColumnToExclude.Add("ReferenceUnitPlantGUID", "ReferenceUnitPlantGUID");

                    // Hämtar värden ur klassen "Table"
                    // För alla kolumner förutom Primärnyckeln och kolumnen "DateInsert".
                    lsrDBColumn = getColumns(objPlantBi, dictColumnToExclude, dictColumnNotToUpdate);


                    // Lagra undan sql-kommandot.
                    listSqlCommandText.Add(buildUpdate("PlantBi", lsrDBColumnToUpdate, lsrDBColumn));
                }
            }

            // Nu återstår de som finns med i Lotsa,
            // men inte i nuvarnde uppsättning. Dessa skall läggas till.
            List<PlantBi> lstNewBorntPlantBi = new List<PlantBi>();
            // This is the reverse check: rows in the new set that have no stored counterpart.
            foreach (KeyValuePair<string, PlantBi> objPlantBi in dictUpdatePlantBi)
            {
                if (!dictOriginalPlantBi.ContainsKey(objPlantBi.Key))
                {
                    lstNewBorntPlantBi.Add(objPlantBi.Value);
                }
            }


            // Lagra de nya PlantBi som finns i Lotsa.
            if (lstNewBorntPlantBi.Count > 0)
            {
                // Each new row keeps the PlantGUID it brings with it; no GUID is generated here.
                foreach (PlantBi objPlantBi in lstNewBorntPlantBi)
                {
                    // Lägg till de som finns i nuvarande uppsättning, men inte förut.
                    lsrDBColumnToUpdate = new List<DBColumn>();

                    objDbColumn = new DBColumn();
                    objDbColumn.ColumnName = "ReferenceUnitPlantGUID";
                    objDbColumn.ColumnValue = "'{" +
                        lstNewBorntPlantBi[0].GetValue(dictColumnOrder["ReferenceUnitPlantGUID"].ColumnOrder - 1) + "}'";
                    objDbColumn.IdGUID = new Guid(lstNewBorntPlantBi[0].GetValue(dictColumnOrder["ReferenceUnitPlantGUID"].ColumnOrder - 1));
                    lsrDBColumnToUpdate.Add(objDbColumn);

                    objDbColumn = new DBColumn();
                    objDbColumn.ColumnName = "PlantGUID";
                    objDbColumn.ColumnValue = "'{" +
                        objPlantBi.GetValue(dictColumnOrder["PlantGUID"].ColumnOrder - 1) + "}'";
                    objDbColumn.IdGUID = new Guid(objPlantBi.GetValue(dictColumnOrder["PlantGUID"].ColumnOrder - 1));
                    lsrDBColumnToUpdate.Add(objDbColumn);


                    // Exkludera Key värde och referensyta
                    Dictionary<string, string> dictColumnToExclude =
                                                        new Dictionary<string, string>();
                    dictColumnToExclude.Add("ReferenceUnitPlantGUID", "ReferenceUnitPlantGUID");
                    dictColumnToExclude.Add("PlantGUID", "PlantGUID");

                    // Inserts write DateInsert too. This reassignment comes after all UPDATE
                    // statements are built, so those still leave DateInsert out. Moving the insert
                    // branch first would change that.
                    dictColumnNotToUpdate = new Dictionary<string, string>();

                    // Hämtar värden ur klassen "Table"
                    // För alla kolumner förutom Primärnyckeln och referensyte kolumnen.
                    lsrDBColumn = getColumns(objPlantBi, dictColumnToExclude, dictColumnNotToUpdate);


                    // Lagra undan sql-kommandot.
                    listSqlCommandText.Add(buildInsert("PlantBi", lsrDBColumnToUpdate, lsrDBColumn));
                }
            }


            // The order is delete, update, insert. With nothing to do, no database call is made.
            if (listSqlCommandText.Count > 0)
            {
                ExecuteSqlCommand(listSqlCommandText);
            }
        }

        /// <summary>
        /// Metoden som tar fram alla kolumner som skall uppdateras för en PlantBi.
        /// </summary>
        /// <param name="plantBi"></param>
        /// <param name="columnsToExclude">Kolumner som inte skall ingå som uppdaterbara.</param>
        /// <param name="dictColumnNotToAdd">Kolumner som skall undantas.</param>
        /// <returns>Lista med kolumner som skall ingå i uppdateringen,
        /// plus beskrivande data.</returns>
        private List<DBColumn> getColumns(PlantBi plantBi,
                                          Dictionary<string, string> columnsToExclude,
                                          Dictionary<string, string> dictColumnNotToAdd)
        {
            string strColumnValue;

            // Kolumner med tillhörande värden som skall upptadteras.
            List<DBColumn> lstColumnToUpdate = new List<DBColumn>();

            DBColumn objColumn;

            // Columns follow the index order of plantBi. Every column name must exist in
            // PlantBiDesc, otherwise the indexer throws KeyNotFoundException.
            for (int i = 0; i < plantBi.Count; i++)
            {
                // Se till att referensyteID och GUID inte kommer med i uppdateringen.
                if (!columnsToExclude.ContainsKey(plantBi.GetName(i)))
                {
                    // Hämta defaultvärdet för kolumnen.
                    string defaultValue = this._project.PlantBiDesc[plantBi.GetName(i)].DefaultValue;
                    
                    // Skapa DBColumn.
                    objColumn = new DBColumn();
                    objColumn.ColumnName = plantBi.GetName(i);

                    // The value is formatted with the row's own data type and the described
                    // default value. The DataType stored on the column comes from the description.
                    strColumnValue = formatValue(plantBi.GetDataType(i), plantBi.GetValue(i), defaultValue);
                    objColumn.ColumnValue = strColumnValue;
                    objColumn.DefaultValue = defaultValue;
                    objColumn.DataType = this._project.PlantBiDesc[plantBi.GetName(i)].DataType;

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
