/*
 * Reads the inventory database into business objects for one project: column metadata, treatment
 * and reference units, trees, sample and dead trees, plants, site positions and related records,
 * along with counts, existence checks, map positions and basal area per species. Most readers
 * follow the same steps: build an SQL string, run it on the connection from the base class's
 * Connection(), walk the reader, then close it and call DisconnectDb() before returning. Rows
 * become objects generically. Each column name is looked up in a per-table ColumnDesc dictionary
 * held by the project, and ColumnOrder minus one picks the slot in the object's Items list, which
 * populateColVal fills. Those descriptions must therefore be present on the project before any
 * entity read. GetColumnDescData produces exactly that kind of name-keyed ColumnDesc dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Controll;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Utils;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Map;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    /// <summary>     
    /// Responsible for reading in data.
    /// </summary>
    public class DBSqlCeRead : DBase
    {
        /// <summary>
        /// The project supplies the per-table column descriptions (TreatmentUnitDesc, TreeDesc and
        /// the rest) that map reader columns to item slots, and the PlotRadiusTree used by
        /// GetBasalArea. It is also handed to every entity constructor, so the new objects share
        /// it.
        /// </summary>
        Project _project;

        /// <summary>
        /// The same project goes to the base class and is kept here for the column lookups and
        /// entity constructors below.
        /// </summary>
        public DBSqlCeRead(Project project)
            : base(project)
        {
            _project = project;
        }

        /// <summary>
        /// Reads column description table into a dictionary.
        /// </summary>
        public Dictionary<string, ColumnDesc> GetColumnDescData(string tableName)
        {
            StringBuilder sb = new StringBuilder();
            // The rows come back sorted by ColumnOrder, so the dictionary is filled in column
            // order. The table name is bound as a parameter instead of being written into the
            // text.
            sb.Append(" SELECT TableName, ColumnName, ColumnOrder, DataType, DataLength, NumberOfDecimals, ValidValues, ValidValuesDesc, Mandatory, Visible, DescShort, DescLong, AllowNull, IsEditable, DefaultValue ");
            sb.Append(" FROM ColumnDescription ");
            sb.Append(" WHERE TableName = @tableName ORDER BY ColumnOrder ASC");

            // Connection() and DisconnectDb() belong to DBase. Every reader method here takes the
            // connection at the start and calls DisconnectDb only after the reader is closed.
            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sb.ToString(), conn);
            // A null table name is sent as an empty string. It then matches only rows whose
            // TableName is empty, which normally gives an empty dictionary.
            cmd.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            ColumnDesc colDesc;
            // The ordinals are resolved once, before the loop, so each row is read by position
            // rather than by a name search per column.
            int tableNameIndex = dataReader.GetOrdinal("TableName");
            int columnNameIndex = dataReader.GetOrdinal("ColumnName");
            int columnOrderIndex = dataReader.GetOrdinal("ColumnOrder");
            int dataTypeIndex = dataReader.GetOrdinal("DataType");
            int datalengthIndex = dataReader.GetOrdinal("DataLength");
            int numberOfDecimalsIndex = dataReader.GetOrdinal("NumberOfDecimals");
            int validValuesIndex = dataReader.GetOrdinal("ValidValues");
            int validValuesDescIndex = dataReader.GetOrdinal("ValidValuesDesc");
            int mandatoryIndex = dataReader.GetOrdinal("Mandatory");
            int visibleIndex = dataReader.GetOrdinal("Visible");
            int descShortIndex = dataReader.GetOrdinal("DescShort");
            int descLongIndex = dataReader.GetOrdinal("DescLong");
            int allowNullIndex = dataReader.GetOrdinal("AllowNull");
            int editableIndex = dataReader.GetOrdinal("IsEditable");
            int defaultValueIndex = dataReader.GetOrdinal("DefaultValue");
            
            Dictionary<string, ColumnDesc> retCols = new Dictionary<string, ColumnDesc>();

            while (dataReader.Read())
            {
                colDesc = new ColumnDesc();
                
                // TableName, ColumnName and ColumnOrder are read without a null check. A NULL in
                // any of them makes GetString or GetInt32 throw, and the method ends before the
                // reader is closed.
                colDesc.TableName = dataReader.GetString(tableNameIndex);
                colDesc.ColumnName = dataReader.GetString(columnNameIndex);
                colDesc.ColumnOrder = dataReader.GetInt32(columnOrderIndex);

                // The stored type name is matched exactly and case-sensitively. Any other text,
                // such as "NVARCHAR" or "ntext", matches no case and leaves DataType at whatever a
                // new ColumnDesc starts with.
                switch (dataReader.GetString(dataTypeIndex))
                {
                    case "bit":
                        colDesc.DataType = SqlCeDataType.bitCE;
                        break;
                    case "datetime":
                        colDesc.DataType = SqlCeDataType.datetimeCE;
                        break;
                    case "float":
                        colDesc.DataType = SqlCeDataType.floatCE;
                        break;
                    case "int":
                        colDesc.DataType = SqlCeDataType.intCE;
                        break;
                    case "nvarchar":
                        colDesc.DataType = SqlCeDataType.nvarcharCE;
                        break;
                    case "real":
                        colDesc.DataType = SqlCeDataType.realCE;
                        break;
                    case "smallint":
                        colDesc.DataType = SqlCeDataType.smallintCE;
                        break;
                    case "uniqueidentifier":
                        colDesc.DataType = SqlCeDataType.uniqueidentifierCE;
                        break;
                }
                // Each optional column is assigned only when it is not NULL. A NULL therefore
                // keeps the ColumnDesc default and does not overwrite it. The same pattern repeats
                // for every field down to DefaultValue.
                if (!dataReader.IsDBNull(datalengthIndex))
                {
                    colDesc.Datalength = dataReader.GetInt32(datalengthIndex);
                }
                
                if (!dataReader.IsDBNull(numberOfDecimalsIndex))
                {
                    colDesc.NumberOfDecimals = dataReader.GetInt32(numberOfDecimalsIndex);
                }
                
                if (!dataReader.IsDBNull(validValuesIndex))
                {
                    colDesc.ValidValues = dataReader.GetString(validValuesIndex);
                }
                
                if (!dataReader.IsDBNull(validValuesDescIndex))
                {
                    colDesc.ValidValuesDesc = dataReader.GetString(validValuesDescIndex);
                }
                
                if (!dataReader.IsDBNull(mandatoryIndex))
                {
                    colDesc.Mandatory = dataReader.GetBoolean(mandatoryIndex);
                }

                if (!dataReader.IsDBNull(visibleIndex))
                {
                    colDesc.Visible = dataReader.GetBoolean(visibleIndex);
                }

                if (!dataReader.IsDBNull(descShortIndex))
                {
                    colDesc.DescShort = dataReader.GetString(descShortIndex);
                }

                if (!dataReader.IsDBNull(descLongIndex))
                {
                    // DescLong is stored in the Description property.
                    colDesc.Description = dataReader.GetString(descLongIndex);
                }

                if (!dataReader.IsDBNull(allowNullIndex))
                {
                    colDesc.AllowNull = dataReader.GetBoolean(allowNullIndex);
                }

                if (!dataReader.IsDBNull(editableIndex))
                {
                    colDesc.Editable = dataReader.GetBoolean(editableIndex);
                }

                if (!dataReader.IsDBNull(defaultValueIndex))
                {
                    // DefaultValue stays null when the column is NULL. That null is what
                    // populateColVal checks before it substitutes a default for empty input.
                    colDesc.DefaultValue = dataReader.GetString(defaultValueIndex);
                }
                // The dictionary is keyed by ColumnName with the default case-sensitive string
                // comparer. A second row with the same ColumnName makes Add throw
                // ArgumentException. Lookups by reader.GetName elsewhere must match the stored
                // spelling exactly.
                retCols.Add(colDesc.ColumnName, colDesc);
            }
            // The reader is closed before DisconnectDb. Every method below keeps this
            // close-then-disconnect order.
            dataReader.Close();

            DisconnectDb();

            return retCols;
        }

        #region TreatmentUnit

      
        /// <summary>
        /// Reads all plots/TreatmentUnit.
        /// </summary>
        public List<TreatmentUnit> GetAllTreatmentUnits()
        {
 
            StringBuilder sql = new StringBuilder();

            // SELECT * returns every column of the table. Each name must have an entry in
            // TreatmentUnitDesc for the lookup in readTreatmentUnit to succeed, so a column added
            // to the table without a matching description breaks this read.
            sql.Append(" SELECT * FROM TreatmentUnit Order By Description");

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<TreatmentUnit> retVal = new List<TreatmentUnit>();

            while (dataReader.Read())
            {
                // A new TreatmentUnit is created for each row. Its Items list must already hold a
                // slot for every ColumnOrder, because readTreatmentUnit only indexes into it and
                // never adds.
                TreatmentUnit tu = new TreatmentUnit(_project);
                readTreatmentUnit(dataReader, tu);
                retVal.Add(tu);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }

        /// <summary>
        /// Walks the row's columns by position and finds each column's description by name. It
        /// writes the text value into the item slot at ColumnOrder - 1, so ColumnOrder 1 fills
        /// Items[0] and ColumnOrder 5 fills Items[4]. Unlike the other entity readers, it does not
        /// copy a Description column into a Description property.
        /// </summary>
        private void readTreatmentUnit(SqlCeDataReader reader, TreatmentUnit tu)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                // The same description object is used twice: for the slot index, and later inside
                // populateColVal for type, default and SplitId handling.
                ColumnDesc desc = _project.TreatmentUnitDesc[name];
                int index = desc.ColumnOrder - 1;
                ColumnValue current = tu.Items[index];

                // GetValue(i).ToString() turns DBNull into an empty string. NULL columns therefore
                // reach populateColVal as "" and can pick up the column's default value.
                string val = reader.GetValue(i).ToString();
                populateColVal(val, desc, current);
            }
        }

        /// <summary>
        /// Normalises one text value and stores it in colVal.Value. Validation.fill runs first with
        /// the description. Datetime text is then rewritten, an empty SplitId becomes "0", and any
        /// value still empty is replaced by the column's DefaultValue when one is set.
        /// </summary>
        private static void populateColVal(string value, ColumnDesc desc, ColumnValue colVal)
        {
             // This runs before Value is assigned, so whatever fill sets up from desc is in place
             // when the value arrives.
             Validation.fill(colVal, desc);
                
            if(desc.DataType == SqlCeDataType.datetimeCE)
            {
                // Empty text is skipped because Convert.ToDateTime cannot parse it. Non-empty text
                // is parsed with the current culture and rewritten with the format yyyy-MM-dd
                // HH:mm:ss.
                if (!string.IsNullOrEmpty(value))
                {
                    value = Convert.ToDateTime(value).ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
            // The name is compared in upper case, so SplitId, SPLITID and splitid all match. An
            // empty SplitId becomes "0" here, so a DefaultValue on that column is never used for
            // empty input.
            if (desc.ColumnName.ToUpper() == "SPLITID" && string.IsNullOrEmpty(value))
            {
                value = "0";
            }
            // Both null and "" count as empty. Value "" with DefaultValue "1" stores "1". Value ""
            // with DefaultValue null stores "". Value "7" stores "7" whatever the default.
            colVal.Value = string.IsNullOrEmpty(value) && desc.DefaultValue != null ? desc.DefaultValue : value;
        }
        

        
        /// <summary>
        /// This overload returns the same units as GetAllTreatmentUnits(), filtered to those whose
        /// Description starts with the given text.
        /// </summary>
        public List<TreatmentUnit> GetAllTreatmentUnits(string description)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT * FROM TreatmentUnit WHERE Description LIKE @description  Order By Description");

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            // The text plus % is bound as a parameter, so "Abc" matches descriptions that start
            // with Abc. A null argument concatenates to just "%", which matches every row whose
            // Description is not NULL. A % or _ inside the argument acts as a LIKE wildcard.
            cmd.Parameters.AddWithValue("@description", description + "%");
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<TreatmentUnit> retVal = new List<TreatmentUnit>();

            while (dataReader.Read())
            {
                TreatmentUnit tu = new TreatmentUnit(_project);
                readTreatmentUnit(dataReader, tu);
                retVal.Add(tu);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }

 
        public TreatmentUnit GetTreatmentUnit(System.Guid tuGUID)
        {
            StringBuilder sql = new StringBuilder();

            // The Guid is written into the SQL text in its default hyphenated form inside quotes
            // and compared with the TreatmentUnitGUID column. The other GUID readers below build
            // their filters the same way.
            sql.AppendFormat("SELECT * FROM TreatmentUnit WHERE TreatmentUnitGUID ='{0}'", tuGUID);
        
            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            // The unit is created before the query. If no row matches, the caller gets an unfilled
            // TreatmentUnit rather than null. If several rows matched, each would write over the
            // same object and the last would win.
            TreatmentUnit tu = new TreatmentUnit(_project);

            while (dataReader.Read())
            {
                readTreatmentUnit(dataReader, tu);                
            }

            dataReader.Close();
            DisconnectDb();

            return tu;
        }

        #endregion

        #region ReferenceUnit

        /// <summary>
        /// Gets all plot levels in a treatment unit.
        /// </summary>
        public List<ReferenceUnit> GetAllReferenceUnits(System.Guid tuGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns all reference units of one treatment unit, ordered by PlotNr.
            sql.AppendFormat("SELECT * FROM ReferenceUnit WHERE TreatmentUnitGUID ='{0}' ORDER BY PlotNr", tuGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<ReferenceUnit> retVal = new List<ReferenceUnit>();

            while (dataReader.Read())
            {
                ReferenceUnit ru = new ReferenceUnit(_project);
                // This uses the same name-to-slot mapping as readTreatmentUnit, done inline with
                // ReferenceUnitDesc. Like readTreatmentUnit, it does not set a Description
                // property.
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    // The slot is ColumnOrder - 1 from ReferenceUnitDesc; for a column with
                    // ColumnOrder 3 the value lands in ru.Items[2].
                    int index = _project.ReferenceUnitDesc[name].ColumnOrder - 1;

                    populateColVal(val, _project.ReferenceUnitDesc[name], ru.Items[index]);
                }
                retVal.Add(ru);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;

        }

   
        /// <summary>
        /// Passes only the reference unit GUID and leaves the treatment unit argument null, so the
        /// check covers this one reference unit.
        /// </summary>
        public bool TreeOrPlantExistInReferenceUnit(System.Guid ruGUID)
        {
            return treeOrPlantExist(null, ruGUID);
        }

     
        /// <summary>
        /// Passes only the treatment unit GUID, so the check covers every reference unit under that
        /// treatment unit.
        /// </summary>
        public bool TreeOrPlantExistInTreatmentUnit(System.Guid tuGUID)
        {
            return treeOrPlantExist(tuGUID, null);
        }

        /// <summary>
        /// Answers whether any tree, sample tree, dead tree, main plant or bi plant hangs below the
        /// given treatment unit or reference unit. One argument is expected. When both are set, the
        /// treatment unit is used because it is tested first.
        /// </summary>
        private bool treeOrPlantExist(Nullable<Guid> tuGuid, Nullable<Guid> ruGuid)
        {
            // With neither GUID there is nothing to filter on, so it returns false without
            // touching the database.
            if(tuGuid == null && ruGuid == null)
            {
                return false;
            }

            bool retVal = false;

            // Every branch starts from TreatmentUnit joined to its ReferenceUnits. The same WHERE
            // clause can therefore filter on either the treatment unit column or the reference
            // unit column.
            string commonSelect = " SELECT TreatmentUnit.TreatmentUnitGuid, ReferenceUnit.ReferenceUnitGuid "
                + " FROM TreatmentUnit "
                + " INNER JOIN ReferenceUnit on ReferenceUnit.TreatmentUnitGuid = TreatmentUnit.TreatmentUnitGuid ";

            string whereClause = string.Empty;
            
            if(tuGuid != null)
            {
                // tuGuid is used when present, and ruGuid is read only in the else branch. A call
                // with only ruGuid therefore never reaches tuGuid.Value.
                whereClause = " WHERE TreatmentUnit.TreatmentUnitGuid = '" + tuGuid.Value.ToString() + "' ";
            }
            else
            {
                whereClause = " WHERE ReferenceUnit.ReferenceUnitGuid = '" + ruGuid.Value.ToString() + "' ";
            }

            StringBuilder sql = new StringBuilder();
            // Five SELECTs are joined by UNION, one per child path. Tree and TreeSample are
            // reached via ReferenceUnitTree, TreeDead directly on ReferenceUnit, and PlantMain and
            // PlantBi via ReferenceUnitPlant. Because every join is inner, a branch yields rows
            // only when a child record exists. UNION drops duplicate GUID pairs.
            sql.Append(commonSelect)
            .Append(" INNER JOIN ReferenceUnitTree on ReferenceUnitTree.ReferenceUnitGuid = ReferenceUnit.ReferenceUnitGuid ")
            .Append(" INNER JOIN Tree on Tree.ReferenceUnitTreeGuid = ReferenceUnitTree.ReferenceUnitTreeGuid ")
            .Append(whereClause)
            .Append("   UNION ")
            .Append(commonSelect)
            .Append(" INNER JOIN ReferenceUnitTree on ReferenceUnitTree.ReferenceUnitGuid = ReferenceUnit.ReferenceUnitGuid ")        
            .Append(" INNER JOIN TreeSample on TreeSample.ReferenceUnitTreeGuid = ReferenceUnitTree.ReferenceUnitTreeGuid ")
            .Append(whereClause)
            .Append("   UNION ")
            .Append(commonSelect)
            .Append(" INNER JOIN TreeDead on TreeDead.ReferenceUnitGuid = ReferenceUnit.ReferenceUnitGuid ")
            .Append(whereClause)
            .Append("   UNION ")
            .Append(commonSelect)
            .Append(" INNER JOIN ReferenceUnitPlant on ReferenceUnitPlant.ReferenceUnitGuid = ReferenceUnit.ReferenceUnitGuid ")
            .Append(" INNER JOIN PlantMain on PlantMain.ReferenceUnitPlantGuid = ReferenceUnitPlant.ReferenceUnitPlantGuid ")
            .Append(whereClause)
            .Append("   UNION ")
            .Append(commonSelect)
            .Append(" INNER JOIN ReferenceUnitPlant on ReferenceUnitPlant.ReferenceUnitGuid = ReferenceUnit.ReferenceUnitGuid ")
            .Append(" INNER JOIN PlantBi on PlantBi.ReferenceUnitPlantGuid = ReferenceUnitPlant.ReferenceUnitPlantGuid ")
            .Append(whereClause);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            // Only the first row matters. Any row from any branch means at least one tree or plant
            // exists, so the rest of the result is not fetched.
            if(dataReader.Read())
            {
                retVal = true;
            }
            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        #endregion

        #region Tree

        /// <summary>
        /// Gets all trees for one reference unit tree.
        /// </summary>
        public List<Tree> GetAllTrees(System.Guid ruTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns every Tree row of one reference unit tree, in no particular order because
            // the query has no ORDER BY.
            sql.AppendFormat("SELECT * FROM Tree WHERE ReferenceUnitTreeGUID ='{0}'", ruTreeGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<Tree> retVal = new List<Tree>();

            while (dataReader.Read())
            {
                Tree tree = new Tree(_project);
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    // The slot comes from TreeDesc. A Tree column without a description fails this
                    // lookup for the whole list.
                    int index = _project.TreeDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.TreeDesc[name], tree.Items[index]);
                    // The check is case-insensitive on the column name. The raw column text, not
                    // the value after populateColVal's default substitution, is copied to
                    // Description, so a NULL description gives "".
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        tree.Description = val;
                    }
                }
                retVal.Add(tree);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;

        }


        /// <summary>
        /// Gets all tree diameters.
        /// </summary>
        public List<int> GetAllTreeDiameter(System.Guid ruTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

         
            // NULL diameters are filtered out in SQL because GetInt32 cannot read a NULL. The list
            // is ascending and keeps repeats, so diameters 30, 12 and 30 come back as 12, 30, 30.
            sql.AppendFormat("SELECT Diameter FROM Tree WHERE Diameter IS NOT NULL AND ReferenceUnitTreeGUID ='{0}' ORDER BY Diameter", ruTreeGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<int> retVal = new List<int>();

            while (dataReader.Read())
            {
                // GetInt32 expects the Diameter column to be stored as an int.
                retVal.Add(dataReader.GetInt32(0));
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;

        }

        #endregion

        #region ReferenceUnitPlant

        /// <summary>
        /// Gets the count of number of plants.
        /// </summary>
        public int GetNumberOfPlants(System.Guid ruPlantGUID)
        {
            StringBuilder sqlBiPlants = new StringBuilder();

            // In these count queries the GUID text is wrapped in braces inside the quotes, unlike
            // the unbraced form used by the AppendFormat readers.
            sqlBiPlants.Append(" SELECT COUNT(ReferenceUnitPlantGUID) AS NumberOfPlants FROM PlantBi WHERE ReferenceUnitPlantGUID = '{" + ruPlantGUID.ToString() + "}'");
            // UNION ALL keeps both count rows even when they are equal. With plain UNION, counts
            // of 4 and 4 would collapse into one row, and the sum would be 4 instead of 8.
            sqlBiPlants.Append(" UNION ALL ");
            sqlBiPlants.Append(" SELECT COUNT(ReferenceUnitPlantGUID) AS NumberOfPlants FROM PlantMain WHERE ReferenceUnitPlantGUID = '{" + ruPlantGUID.ToString() + "}'");
            
            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sqlBiPlants.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            int plantCount = 0;

            // Adds the count from each row. For example, 3 bi plants and 5 main plants give rows 3
            // and 5 and a total of 8. An unknown GUID gives two rows of 0 and a total of 0.
            while (dataReader.Read())
            {
                plantCount = plantCount + dataReader.GetInt32(0);
            }

            dataReader.Close();
            DisconnectDb();

            return plantCount;

        }

        /// <summary>
        /// Gets the count of number of plants.
        /// </summary>
        public int GetNumberOfMainPlants(System.Guid ruPlantGUID)
        {
            StringBuilder sqlMainPlants = new StringBuilder();

            // The query returns one COUNT row, so the loop runs once and the result is that count,
            // or 0 when no main plant refers to the GUID.
            sqlMainPlants.Append(" SELECT COUNT(ReferenceUnitPlantGUID) AS NumberOfPlants FROM PlantMain WHERE ReferenceUnitPlantGUID = '{" + ruPlantGUID.ToString() + "}'");

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sqlMainPlants.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            int plantCount = 0;

            while (dataReader.Read())
            {
                plantCount = plantCount + dataReader.GetInt32(0);
            }

            dataReader.Close();
            DisconnectDb();

            return plantCount;

        }

        /// <summary>
        /// Gets the count of number bi plants.
        /// </summary>
        public int GetNumberOfBiPlants(System.Guid ruPlantGUID)
        {
            StringBuilder sqlBiPlants = new StringBuilder();

            // This counts PlantBi only. GetNumberOfPlants adds this figure to the main plant
            // count.
            sqlBiPlants.Append(" SELECT COUNT(ReferenceUnitPlantGUID) AS NumberOfPlants FROM PlantBi WHERE ReferenceUnitPlantGUID = '{" + ruPlantGUID.ToString() + "}'");
           
            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sqlBiPlants.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            int plantCount = 0;

            while (dataReader.Read())
            {
                plantCount = plantCount + dataReader.GetInt32(0);
            }

            dataReader.Close();
            DisconnectDb();

            return plantCount;

        }

        #endregion

        #region Trees
        /// <summary>
        /// Gets the number of trees for given reference unit tree.
        /// </summary>
        public int GetNumberOfTrees(System.Guid ruTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

            // COUNT(TreeGUID) skips rows whose TreeGUID is NULL. The single result row is copied
            // into populationCount by the loop.
            sql.Append(" SELECT COUNT(TreeGUID) AS NumberOfTrees FROM Tree WHERE ReferenceUnitTreeGUID = '{" + ruTreeGUID.ToString() + "}'");
           
            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            int populationCount = 0;

            while (dataReader.Read())
            {
                populationCount = populationCount + dataReader.GetInt32(0);
            }

            dataReader.Close();
            DisconnectDb();

            return populationCount;

        }

        /// <summary>
        /// Gets the number of sample trees for given reference unit tree.
        /// </summary>
        public int GetNumberOfSampleTrees(System.Guid ruTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Sample trees are counted by the same ReferenceUnitTreeGUID that GetNumberOfTrees
            // uses for Tree.
            sql.Append(" SELECT COUNT(TreeSampleGUID) AS NumberOfSampleTrees FROM TreeSample WHERE ReferenceUnitTreeGUID = '{" + ruTreeGUID.ToString() + "}'");

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            int sampleCount = 0;

            while (dataReader.Read())
            {
                sampleCount = sampleCount + dataReader.GetInt32(0);
            }

            dataReader.Close();
            DisconnectDb();

            return sampleCount;

        }

        /// <summary>
        /// Gets the number of dead trees.
        /// </summary>
        public int GetNumberOfDeadTrees(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Dead trees hang directly on the reference unit. This count therefore filters on
            // ReferenceUnitGUID, not on a reference unit tree GUID.
            sql.Append(" SELECT COUNT(TreeDeadGUID) AS NumberOfDeadTrees FROM TreeDead WHERE ReferenceUnitGUID = '{" + ruGUID.ToString() + "}'");

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            int count = 0;
          
            while (dataReader.Read())
            {
               count  = count + dataReader.GetInt32(0);
            }
            
            dataReader.Close();
            DisconnectDb();

            return count;
        }
        

        #endregion

        #region TreeSample

        /// <summary>
        /// Returns the TreeSampleGUIDs of the sample trees marked checked under one reference unit
        /// tree.
        /// </summary>
        public List<System.Guid> GetAllCheckedSampleTrees(System.Guid ruTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Checked = 1 selects the checked rows. A row whose Checked is NULL appears neither
            // here nor in GetAllUnCheckedSampleTrees.
            sql.AppendFormat("SELECT TreeSampleGUID FROM TreeSample WHERE Checked = 1 AND ReferenceUnitTreeGUID ='{0}'", ruTreeGUID);


            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<System.Guid> retVal = new List<System.Guid>();

            while (dataReader.Read())
            {
                retVal.Add(dataReader.GetGuid(0));
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }

        /// <summary>
        /// Returns the TreeId numbers, not the GUIDs, of the sample trees marked Checked = 0 under
        /// one reference unit tree.
        /// </summary>
        public List<int> GetAllUnCheckedSampleTrees(System.Guid ruTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("SELECT TreeId FROM TreeSample WHERE Checked = 0 AND ReferenceUnitTreeGUID ='{0}'", ruTreeGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<int> retVal = new List<int>();

            while (dataReader.Read())
            {
                // GetInt32 expects TreeId to be stored as an int and not NULL.
                retVal.Add(dataReader.GetInt32(0));
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }

        #endregion

        #region PlantMain

        public List<PlantMain> GetAllMainPlants(System.Guid ruPlantGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Reads every PlantMain row of one reference unit plant. The mapping is the same
            // column-to-slot scheme as GetAllTrees, using PlantMainDesc.
            sql.AppendFormat("SELECT * FROM PlantMain WHERE ReferenceUnitPlantGUID ='{0}'", ruPlantGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<PlantMain> retVal = new List<PlantMain>();

            while (dataReader.Read())
            {
                PlantMain mainPlant = new PlantMain(_project);
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    int index = _project.PlantMainDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.PlantMainDesc[name], mainPlant.Items[index]);

                    // Description is copied from the raw column text, so "" stands for a NULL
                    // description.
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        mainPlant.Description = val;
                    }
                }
                retVal.Add(mainPlant);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }


        #endregion

        #region PlantBi

        public List<PlantBi> GetAllBiPlants(System.Guid ruMainPlantGUID)
        {
            StringBuilder sql = new StringBuilder();

            // This filters PlantBi on ReferenceUnitPlantGUID, the same column GetAllMainPlants
            // uses. The argument is compared with that column.
            sql.AppendFormat("SELECT * FROM PlantBi WHERE ReferenceUnitPlantGUID ='{0}'", ruMainPlantGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<PlantBi> retVal = new List<PlantBi>();

            while (dataReader.Read())
            {
                PlantBi biPlant = new PlantBi(_project);
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    // Slots come from PlantBiDesc, which must describe every PlantBi column for
                    // this loop to finish.
                    int index = _project.PlantBiDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.PlantBiDesc[name], biPlant.Items[index]);
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        biPlant.Description = val;
                    }
                }
                retVal.Add(biPlant);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }
        #endregion

        #region TreeDead

        public List<TreeDead> GetAllDeadTrees(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Dead trees are read per reference unit, the same scope GetNumberOfDeadTrees counts.
            sql.AppendFormat("SELECT * FROM TreeDead WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<TreeDead> retVal = new List<TreeDead>();

            while (dataReader.Read())
            {
                TreeDead deadTree = new TreeDead(_project);
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    // TreeDeadDesc supplies both the slot index and the description passed on to
                    // populateColVal.
                    int index = _project.TreeDeadDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.TreeDeadDesc[name], deadTree.Items[index]);
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        deadTree.Description = val;
                    }
                }
                retVal.Add(deadTree);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;

        }
        #endregion

        #region SitePosition

        public List<SitePosition> GetAllSitePositions(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns every site position of one reference unit. Each row becomes its own
            // SitePosition object.
            sql.AppendFormat("SELECT * FROM SitePosition WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<SitePosition> retVal = new List<SitePosition>();

            while (dataReader.Read())
            {
                SitePosition sitePos = new SitePosition(_project);
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    int index = _project.SitePositionDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.SitePositionDesc[name], sitePos.Items[index]);
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        sitePos.Description = val;
                    }
                }
                retVal.Add(sitePos);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }

        #endregion

        #region TreatmentHistory
        /// <summary>
        /// This reads TreatmentHistory rows per reference unit with the same mapping as the other
        /// entity lists, using TreatmentHistoryDesc.
        /// </summary>
        [Obsolete("Method not used")]
        public List<TreatmentHistory> GetAllTreatmentHistories(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("SELECT * FROM TreatmentHistory WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<TreatmentHistory> retVal = new List<TreatmentHistory>();

            while (dataReader.Read())
            {
                TreatmentHistory treatHist = new TreatmentHistory(_project);
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    int index = _project.TreatmentHistoryDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.TreatmentHistoryDesc[name], treatHist.Items[index]);
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        treatHist.Description = val;
                    }
                }
                retVal.Add(treatHist);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }
        #endregion

        #region TreeSample

        public List<TreeSample> GetAllSampleTrees(System.Guid ruTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns the full sample tree rows, including both checked and unchecked ones, for
            // one reference unit tree.
            sql.AppendFormat("SELECT * FROM TreeSample WHERE ReferenceUnitTreeGUID ='{0}'", ruTreeGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<TreeSample> retVal = new List<TreeSample>();

            while (dataReader.Read())
            {
                TreeSample sampleTree = new TreeSample(_project);
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    // Slots come from TreeSampleDesc, so the order of Items follows that table's
                    // ColumnOrder values.
                    int index = _project.TreeSampleDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.TreeSampleDesc[name], sampleTree.Items[index]);
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        sampleTree.Description = val;
                    }
                }
                retVal.Add(sampleTree);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }

        #endregion

        #region Controll


        /// <summary>
        /// Reads one column of the current row as text for a CheckColumn. NULL becomes a null
        /// string, and anything else goes through Convert.ToString. populateColVal treats null like
        /// "", so a default can still fill it. A CheckColumn is passed where populateColVal takes a
        /// ColumnValue.
        /// </summary>
        private void populateChkCol(SqlCeDataReader reader, int index, ColumnDesc desc, CheckColumn col)
        {
            string val = null;
            if (!reader.IsDBNull(index))
            {
                val = Convert.ToString(reader.GetValue(index));
            }
            populateColVal(val, desc, col);
        }

        /// <summary>
        /// Gets all the columns from the ReferenceUnit table.
        /// </summary>
        public List<CheckColumn> GetControlReferenceUnit(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns one CheckColumn per column, in the reader's column order, for the matching
            // ReferenceUnit row.
            sql.AppendFormat("SELECT * FROM ReferenceUnit WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> retVal = new List<CheckColumn>();
            // Columns from all matched rows go into one flat list with no row boundary. With two
            // matching rows of 20 columns, the list would hold 40 entries.
            while (dataReader.Read())
            {
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    // A new CheckColumn per column, so no two entries share state.
                    CheckColumn col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.ReferenceUnitDesc[dataReader.GetName(i)], col);
                    retVal.Add(col);
                }
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the ReferenceUnitSiteData table.
        /// </summary>
        public List<CheckColumn> GetControlReferenceUnitSitedata(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Same flat per-column list, here for the ReferenceUnitSiteData row of one reference
            // unit, described by ReferenceUnitSiteDataDesc.
            sql.AppendFormat("SELECT * FROM ReferenceUnitSiteData WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> retVal = new List<CheckColumn>();

            while (dataReader.Read())
            {
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    CheckColumn col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.ReferenceUnitSiteDataDesc[dataReader.GetName(i)], col);
                    retVal.Add(col);
                }
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the ReferenceUnitTree table.
        /// </summary>
        public List<CheckColumn> GetControlReferenceUnitTree(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Same flat per-column list for the ReferenceUnitTree row of one reference unit,
            // described by ReferenceUnitTreeDesc.
            sql.AppendFormat("SELECT * FROM ReferenceUnitTree WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> retVal = new List<CheckColumn>();

            while (dataReader.Read())
            {
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    CheckColumn col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.ReferenceUnitTreeDesc[dataReader.GetName(i)], col);
                    retVal.Add(col);
                }
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the ReferenceUnitPlant table.
        /// </summary>
        public List<CheckColumn> GetControlReferenceUnitPlant(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Same flat per-column list for the ReferenceUnitPlant row of one reference unit,
            // described by ReferenceUnitPlantDesc.
            sql.AppendFormat("SELECT * FROM ReferenceUnitPlant WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> retVal = new List<CheckColumn>();
            while (dataReader.Read())
            {
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    CheckColumn col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.ReferenceUnitPlantDesc[dataReader.GetName(i)], col);
                    retVal.Add(col);
                }
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the SitePosition table.
        /// </summary>
        public List<List<CheckColumn>> GetControlSitePosition(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Unlike the flat readers above, this returns one inner list per SitePosition row, so
            // the caller can tell the rows apart.
            sql.AppendFormat("SELECT * FROM SitePosition WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> cols;
            CheckColumn col;
            List<List<CheckColumn>> retVal = new List<List<CheckColumn>>();
            while (dataReader.Read())
            {
                // A new inner list is started for each row so rows never share a list.
                cols = new List<CheckColumn>();
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.SitePositionDesc[dataReader.GetName(i)], col);
                    cols.Add(col);
                }
                retVal.Add(cols);
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }

        /// <summary>
        /// Gets all the columns from the TreatmentHistory table.
        /// </summary>
        public List<List<CheckColumn>> GetControlTreatmentHistory(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns one inner list per TreatmentHistory row of the reference unit, built the
            // same way as GetControlSitePosition.
            sql.AppendFormat("SELECT * FROM TreatmentHistory WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> cols;
            CheckColumn col;
            List<List<CheckColumn>> retVal = new List<List<CheckColumn>>();
            while (dataReader.Read())
            {
                cols = new List<CheckColumn>();
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.TreatmentHistoryDesc[dataReader.GetName(i)], col);
                    cols.Add(col);
                }
                retVal.Add(cols);
            }
            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the ReferenceUnit table.
        /// </summary>
        public List<List<CheckColumn>> GetControlReferenceUnits(System.Guid tuGUID)
        {
            StringBuilder sql = new StringBuilder();

            // This filters on TreatmentUnitGUID and keeps each reference unit's columns in its own
            // inner list. GetControlReferenceUnit returns a single flat list for one reference
            // unit.
            sql.AppendFormat("SELECT * FROM ReferenceUnit WHERE TreatmentUnitGUID ='{0}'", tuGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> cols;
            List<List<CheckColumn>> retVal = new List<List<CheckColumn>>();

            while (dataReader.Read())
            {
                cols = new List<CheckColumn>();
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    CheckColumn col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.ReferenceUnitDesc[dataReader.GetName(i)], col);
                    cols.Add(col);
                }
                retVal.Add(cols);
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the Tree table.
        /// </summary>
        public List<List<CheckColumn>> GetControlTree(System.Guid ruTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns one inner list per Tree row of one reference unit tree. Each column is
            // described by TreeDesc.
            sql.AppendFormat("SELECT * FROM Tree WHERE ReferenceUnitTreeGUID ='{0}'", ruTreeGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> cols;
            CheckColumn col;
            List<List<CheckColumn>> retVal = new List<List<CheckColumn>>();
            while (dataReader.Read())
            {
                cols = new List<CheckColumn>();
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.TreeDesc[dataReader.GetName(i)], col);
                    cols.Add(col);
                }
                retVal.Add(cols);
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the TreeSample table.
        /// </summary>
        public List<List<CheckColumn>> GetControlTreeSample(System.Guid ruTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns one inner list per TreeSample row, covering both checked and unchecked
            // sample trees.
            sql.AppendFormat("SELECT * FROM TreeSample WHERE ReferenceUnitTreeGUID ='{0}'", ruTreeGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> cols;
            CheckColumn col;
            List<List<CheckColumn>> retVal = new List<List<CheckColumn>>();
            while (dataReader.Read())
            {
                cols = new List<CheckColumn>();
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.TreeSampleDesc[dataReader.GetName(i)], col);
                    cols.Add(col);
                }
                retVal.Add(cols);
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the TreeDead table.
        /// </summary>
        public List<List<CheckColumn>> GetControlTreeDead(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns one inner list per TreeDead row, selected by the reference unit GUID.
            sql.AppendFormat("SELECT * FROM TreeDead WHERE ReferenceUnitGUID ='{0}'", ruGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> cols;
            CheckColumn col;
            List<List<CheckColumn>> retVal = new List<List<CheckColumn>>();
            while (dataReader.Read())
            {
                cols = new List<CheckColumn>();
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.TreeDeadDesc[dataReader.GetName(i)], col);
                    cols.Add(col);
                }
                retVal.Add(cols);
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the PlantMain table.
        /// </summary>
        public List<List<CheckColumn>> GetControlPlantMain(System.Guid ruPlantGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns one inner list per PlantMain row of the reference unit plant.
            sql.AppendFormat("SELECT * FROM PlantMain WHERE ReferenceUnitPlantGUID ='{0}'", ruPlantGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> cols;
            CheckColumn col;
            List<List<CheckColumn>> retVal = new List<List<CheckColumn>>();
            while (dataReader.Read())
            {
                cols = new List<CheckColumn>();
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.PlantMainDesc[dataReader.GetName(i)], col);
                    cols.Add(col);
                }
                retVal.Add(cols);
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        /// <summary>
        /// Gets all the columns from the PlantBi table.
        /// </summary>
        public List<List<CheckColumn>> GetControlPlantBi(System.Guid ruPlantGUID)
        {
            StringBuilder sql = new StringBuilder();

            // Returns one inner list per PlantBi row, filtered on the same ReferenceUnitPlantGUID
            // column as PlantMain.
            sql.AppendFormat("SELECT * FROM PlantBi WHERE ReferenceUnitPlantGUID ='{0}'", ruPlantGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();
            List<CheckColumn> cols;
            CheckColumn col;
            List<List<CheckColumn>> retVal = new List<List<CheckColumn>>();
            while (dataReader.Read())
            {
                cols = new List<CheckColumn>();
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    col = new CheckColumn();
                    this.populateChkCol(dataReader, i, _project.PlantBiDesc[dataReader.GetName(i)], col);
                    cols.Add(col);
                }
                retVal.Add(cols);
            }

            dataReader.Close();
            DisconnectDb();
            return retVal;
        }
        #endregion

        #region ReferenceUnitPlant

        /// <summary>
        /// Loads the ReferenceUnitPlant row of a reference unit or, when none exists, returns a new
        /// one keyed to it. The exist flag tells the caller which of the two happened.
        /// </summary>
        public ReferenceUnitPlant GetReferenceUnitPlant(System.Guid ruGUID, ref bool exist)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("SELECT * FROM ReferenceUnitPlant WHERE ReferenceUnitGUID ='{0}'", ruGUID);
            // exist is reset first, so a true left over from the caller cannot survive an empty
            // result.
            exist = false;

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            ReferenceUnitPlant retVal = new ReferenceUnitPlant(_project);

            while (dataReader.Read())
            {
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    int index = _project.ReferenceUnitPlantDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.ReferenceUnitPlantDesc[name], retVal.Items[index]);
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        retVal.Description = val;
                    }
                    // exist is set inside the column loop, so it becomes true as soon as a row
                    // with at least one column is read. With several rows, each overwrites the
                    // same object and the last wins.
                    exist = true;
                }
            }
            // When no row exists, the foreign key column gets ruGUID and the primary key column
            // gets a newly generated GUID, both as text via SetValue at ColumnOrder - 1. Each call
            // that finds no stored row produces a different primary key.
            if (!exist)
            {
                //Create new pk
                int ruIndex = _project.ReferenceUnitPlantDesc["ReferenceUnitGUID"].ColumnOrder - 1;
                retVal.SetValue(ruIndex, ruGUID.ToString());

                int ruPlantIndex = _project.ReferenceUnitPlantDesc["ReferenceUnitPlantGUID"].ColumnOrder - 1;
                retVal.SetValue(ruPlantIndex, Guid.NewGuid().ToString());
            }
            dataReader.Close();
            DisconnectDb();

            return retVal;

        }
        #endregion

        #region ReferenceUnitAlphaDelta

        /// <summary>
        /// This uses the same load-or-create scheme as GetReferenceUnitPlant, for the alpha-delta
        /// record of a reference unit, with descriptions from ReferenceAlphaDeltaDesc.
        /// </summary>
        public ReferenceUnitAlphaDelta GetReferenceUnitAlphaDelta(System.Guid ruGUID, ref bool exist)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("SELECT * FROM ReferenceUnitAlphaDelta WHERE ReferenceUnitGUID ='{0}'", ruGUID);
            exist = false;

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            ReferenceUnitAlphaDelta retVal = new ReferenceUnitAlphaDelta(_project);

            while (dataReader.Read())
            {
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    int index = _project.ReferenceAlphaDeltaDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.ReferenceAlphaDeltaDesc[name], retVal.Items[index]);
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        retVal.Description = val;
                    }
                    // exist is true once any column of a matching row has been read.
                    exist = true;
                }
            }
            if (!exist)
            {
                //Create new pk
                int ruIndex = _project.ReferenceAlphaDeltaDesc["ReferenceUnitGUID"].ColumnOrder - 1;
                retVal.SetValue(ruIndex, ruGUID.ToString());

                // The new primary key goes into ReferenceUnitAlphaDeltaGUID, and the reference
                // unit GUID into its foreign key slot.
                int ruAlphaIndex = _project.ReferenceAlphaDeltaDesc["ReferenceUnitAlphaDeltaGUID"].ColumnOrder - 1;
                retVal.SetValue(ruAlphaIndex, Guid.NewGuid().ToString());
            }
            dataReader.Close();
            DisconnectDb();

            return retVal;

        }
        #endregion

        #region ReferenceUnitTree

        /// <summary>
        /// This uses the same load-or-create scheme for the ReferenceUnitTree record of a reference
        /// unit.
        /// </summary>
        public ReferenceUnitTree GetReferenceUnitTree(System.Guid ruGUID, ref bool exist)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("SELECT * FROM ReferenceUnitTree WHERE ReferenceUnitGUID ='{0}'", ruGUID);
            exist = false;

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            ReferenceUnitTree retVal = new ReferenceUnitTree(_project);

            while (dataReader.Read())
            {
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    int index = _project.ReferenceUnitTreeDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.ReferenceUnitTreeDesc[name], retVal.Items[index]);
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        retVal.Description = val;
                    }
                }
                // Here exist is set after each whole row, not per column. The outcome is the same:
                // true whenever at least one row was read.
                exist = true;
            }
            if (!exist)
            {
                //Create new pk
                int ruIndex = _project.ReferenceUnitTreeDesc["ReferenceUnitGUID"].ColumnOrder - 1;
                retVal.SetValue(ruIndex, ruGUID.ToString());

                int ruTreeIndex = _project.ReferenceUnitTreeDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1;
                // A fresh ReferenceUnitTreeGUID is generated only when nothing was stored. A tree
                // record read from the database keeps its own key.
                retVal.SetValue(ruTreeIndex, Guid.NewGuid().ToString());
            }
            dataReader.Close();
            DisconnectDb();

            return retVal;

        }
        #endregion

        /// <summary>
        /// This uses the same load-or-create scheme for ReferenceUnitSiteData. Here exist is local,
        /// so the caller gets no flag saying whether the record was stored or newly made.
        /// </summary>
        public ReferenceUnitSiteData GetReferenceUnitSiteData(System.Guid ruGUID)
        {
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat("SELECT * FROM ReferenceUnitSiteData WHERE ReferenceUnitGUID ='{0}'", ruGUID);
            bool exist = false;

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            ReferenceUnitSiteData retVal = new ReferenceUnitSiteData(_project);

            while (dataReader.Read())
            {
                for (int i = 0; i < dataReader.FieldCount; i++)
                {
                    string name = dataReader.GetName(i);
                    string val = dataReader.GetValue(i).ToString();
                    int index = _project.ReferenceUnitSiteDataDesc[name].ColumnOrder - 1;
                    populateColVal(val, _project.ReferenceUnitSiteDataDesc[name], retVal.Items[index]);
                    if (name.ToUpper() == "DESCRIPTION")
                    {
                        retVal.Description = val;
                    }
                }
                exist = true;
            }
            if (!exist)
            {
                //Create new pk
                int ruIndex = _project.ReferenceUnitSiteDataDesc["ReferenceUnitGUID"].ColumnOrder - 1;
                retVal.SetValue(ruIndex, ruGUID.ToString());

                // The generated key goes into the ReferenceUnitSiteDataGUID column.
                int ruPlantIndex = _project.ReferenceUnitSiteDataDesc["ReferenceUnitSiteDataGUID"].ColumnOrder - 1;
                retVal.SetValue(ruPlantIndex, Guid.NewGuid().ToString());
            }
            dataReader.Close();
            DisconnectDb();

            return retVal;

        }

        /// <summary>
        /// Runs the given SQL and reports whether it returned at least one row. Only one Read is
        /// done, so no further rows are fetched.
        /// </summary>
        private bool hasRows(string sqlString)
        {
            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sqlString, conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            bool retVal = false;
            retVal = dataReader.Read();
            dataReader.Close();
            DisconnectDb();
            return retVal;
        }

        public bool ReferenceUnitTreeExist(DBColumn referenceUnit, DBColumn referenceUnitTree)
        {
            StringBuilder sql = new StringBuilder();

            // The IdGUID of each DBColumn is formatted into the text. The result is true only when
            // both GUIDs sit on the same row, so a tree record under a different reference unit
            // does not count.
            sql.AppendFormat("SELECT * FROM ReferenceUnitTree WHERE ReferenceUnitGUID ='{0}' AND ReferenceUnitTreeGUID ='{1}'",
                            referenceUnit.IdGUID,
                            referenceUnitTree.IdGUID);

            return hasRows(sql.ToString());
        }

        public bool ReferenceUnitExist(DBColumn treatmentUnit, DBColumn referenceUnit)
        {
            StringBuilder sql = new StringBuilder();

            // True only when this reference unit exists under the given treatment unit.
            sql.AppendFormat("SELECT * FROM ReferenceUnit WHERE TreatmentUnitGUID ='{0}' AND ReferenceUnitGUID ='{1}'",
                             treatmentUnit.IdGUID,
                             referenceUnit.IdGUID);

            return hasRows(sql.ToString());

        }

        public bool TreatmentUnitExist(DBColumn treatmentUnit)
        {
            StringBuilder sql = new StringBuilder();

            // True when any TreatmentUnit row has this IdGUID.
            sql.AppendFormat("SELECT * FROM TreatmentUnit WHERE TreatmentUnitGUID ='{0}'",
                             treatmentUnit.IdGUID);
            return hasRows(sql.ToString());
        }

        public bool ReferenceUnitPlantExist(DBColumn referenceUnit, DBColumn referenceUnitPlant)
        {
            StringBuilder sql = new StringBuilder();

            // True only when the plant record exists with exactly this reference unit as its
            // parent.
            sql.AppendFormat("SELECT * FROM ReferenceUnitPlant WHERE ReferenceUnitGUID ='{0}' AND ReferenceUnitPlantGUID ='{1}'",
                referenceUnit.IdGUID,
                referenceUnitPlant.IdGUID);

            return hasRows(sql.ToString());
            
        }

        public bool ReferenceUnitAlphaDeltaExist(DBColumn referenceUnit, DBColumn referenceUnitAlphaDelta)
        {
            StringBuilder sql = new StringBuilder();

            // True only when the alpha-delta record with this GUID belongs to the given reference
            // unit.
            sql.AppendFormat("SELECT * FROM ReferenceUnitAlphaDelta WHERE ReferenceUnitGUID ='{0}' AND ReferenceUnitAlphaDeltaGUID ='{1}'",
                referenceUnit.IdGUID,
                referenceUnitAlphaDelta.IdGUID);

            return hasRows(sql.ToString());
        }

        public bool ReferenceUnitSiteDataExist(DBColumn referenceUnit, DBColumn referenceUnitSiteData)
        {
            StringBuilder sql = new StringBuilder();

            // True only when the site data record with this GUID belongs to the given reference
            // unit.
            sql.AppendFormat("SELECT * FROM ReferenceUnitSiteData WHERE ReferenceUnitGUID ='{0}' AND ReferenceUnitSiteDataGUID ='{1}'",
                referenceUnit.IdGUID,
                referenceUnitSiteData.IdGUID);

            return hasRows(sql.ToString());
        }

        /// <summary>
        /// Returns the highest TreeId under one reference unit tree in the named table, or 0 when
        /// there is none. Tree and TreeSample both carry TreeId and ReferenceUnitTreeGUID in the
        /// queries here.
        /// </summary>
        public int GetMaxTreeId(string tableName, System.Guid referenceTreeGUID)
        {
            StringBuilder sql = new StringBuilder();

            // A table name cannot be a parameter, so it is bracket-quoted with any ] doubled. Tree
            // becomes [Tree], a]b becomes [a]]b], and null becomes [].
            string quotedTableName = "[" + (tableName ?? string.Empty).Replace("]", "]]") + "]";
            sql.AppendFormat("SELECT MAX(TreeId) As MaxTreeId FROM " + quotedTableName + " WHERE ReferenceUnitTreeGUID = '{0}'", 
                referenceTreeGUID);

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            int result = 0;
            // MAX over no matching rows still returns one row holding NULL, which the IsDBNull
            // check turns into the result 0. Convert.ToInt32 accepts whichever numeric type the
            // column holds.
            while (dataReader.Read())
            {
                if (!dataReader.IsDBNull(0))
                {
                    result = System.Convert.ToInt32(dataReader.GetValue(0));
                }
            }

            dataReader.Close();
            DisconnectDb();
            return result;

        }

        #region Map functions
        /// <summary>
        /// Collects the positions and attributes of every tree under the reference unit's
        /// ReferenceUnitTree records into TreePos objects for the map.
        /// </summary>
        public List<TreePos> GetMapTrees(System.Guid ReferenceUnitGUID)
        {
            StringBuilder sql = new StringBuilder();

      
            sql.Append(" SELECT a.TreeId, a.Diameter, a.XCoordinate, a.YCoordinate, a.IsSampleTree, a.Distance, a.Angle, a.SpeciesCode, a.DistA, a.DistB, a.DistC, c.GPSCordEast, c.GPSCordNorth, c.TCordEast, c.TCordNorth ");
            // Comma joins: a is tied to b by ReferenceUnitTreeGUID, while c is tied only by its
            // own GUID filter. Every tree row therefore carries the same reference unit's
            // coordinate columns.
            sql.Append(" FROM tree a, referenceunittree b, referenceunit c ");
            sql.Append(" WHERE a.ReferenceunitTreeGUID = b.ReferenceunitTreeGUID ");
            sql.Append(" AND b.ReferenceUnitGUID = '{" + ReferenceUnitGUID.ToString() + "}' ");
            sql.Append(" AND c.ReferenceUnitGUID = '{" + ReferenceUnitGUID.ToString() + "}'");

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            List<TreePos> retVal = new List<TreePos>();

            while (dataReader.Read())
            {
                TreePos tree = new TreePos();
                // Columns are read by position in SELECT order: 0 TreeId, 1 Diameter, 2 and 3 the
                // coordinates, 4 IsSampleTree, 5 Distance, 6 Angle, 7 SpeciesCode, 8 to 10 DistA
                // to DistC. Reordering the SELECT requires renumbering these reads. A NULL leaves
                // that TreePos member at its default.
                if (!dataReader.IsDBNull(0))
                {
                    tree.TreeId = System.Convert.ToInt32(dataReader.GetValue(0));
                }

                if (!dataReader.IsDBNull(1))
                {
                    // If the stored diameter is fractional, Convert.ToInt32 rounds it to the
                    // nearest integer, with halves going to the even neighbour: 12.5 gives 12 and
                    // 13.5 gives 14.
                    tree.Diameter = System.Convert.ToInt32(dataReader.GetValue(1));
                }

                if (!dataReader.IsDBNull(2))
                {
                    tree.XCord = System.Convert.ToDouble(dataReader.GetValue(2));
                }
                if (!dataReader.IsDBNull(3))
                {
                    tree.YCord = System.Convert.ToDouble(dataReader.GetValue(3));
                }
                if (!dataReader.IsDBNull(4))
                {
                    // Convert.ToBoolean accepts a bit column value directly and nonzero numbers as
                    // true.
                    tree.IsSampleTree = System.Convert.ToBoolean(dataReader.GetValue(4));
                }
                //distance, angle, species code
                if (!dataReader.IsDBNull(5))
                {
                    tree.Distance = System.Convert.ToDouble(dataReader.GetValue(5));
                }
                if (!dataReader.IsDBNull(6))
                {
                    tree.Angle = System.Convert.ToDouble(dataReader.GetValue(6));
                }
                if (!dataReader.IsDBNull(7))
                {
                    tree.SpeciesCode = System.Convert.ToInt32(dataReader.GetValue(7));
                }
                //tree and sample corners
                if (!dataReader.IsDBNull(8))
                {
                    // DistA to DistC go through the same integer conversion and rounding as
                    // Diameter.
                    tree.DistA = System.Convert.ToInt32(dataReader.GetValue(8));
                }
                if (!dataReader.IsDBNull(9))
                {
                    tree.DistB = System.Convert.ToInt32(dataReader.GetValue(9));
                }
                if (!dataReader.IsDBNull(10))
                {
                    tree.DistC = System.Convert.ToInt32(dataReader.GetValue(10));
                }

                retVal.Add(tree);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }

        /// <summary>
        /// Sums diameter² × 0.25 per species over all trees of one reference unit and scales the
        /// total by the plot area taken from the project's PlotRadiusTree. Each returned TreePos
        /// carries only SpeciesCode and BasalArea.
        /// </summary>
        public List<TreePos> GetBasalArea(System.Guid ReferenceUnitGUID)
        {

            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT a.SpeciesCode, a.Diameter  ");
            sql.Append(" FROM tree a, ReferenceunitTree b ");
            sql.Append(" WHERE b.ReferenceunitGUID = '{" + ReferenceUnitGUID.ToString() + "}'");
            sql.Append(" AND a.ReferenceunitTreeGUID =  b.ReferenceunitTreeGUID ");
            sql.Append(" ORDER BY SpeciesCode ");

            SqlCeConnection conn = Connection();
            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), conn);
            SqlCeDataReader dataReader = cmd.ExecuteReader();

            double radius = _project.PlotRadiusTree;
            // areaPlot = 0.0001 × radius², so a radius of 10 gives 0.0001 × 100 = 0.01. With
            // radius 0 it is 0, and the division below gives infinity, or NaN for a species whose
            // summed area is also 0.
            double areaPlot = 0.0001 * radius * radius;

            List<TreePos> retVal = new List<TreePos>();
            Dictionary<int, double> dicAreaPerAdt = new Dictionary<int, double>();

            while (dataReader.Read())
            {
                int adt = 0;

                // Rows with a NULL species are skipped entirely, and rows with a NULL diameter add
                // nothing. A species whose diameters are all NULL therefore gets no result entry.
                if (!dataReader.IsDBNull(0))
                {
                    adt = System.Convert.ToInt32(dataReader.GetValue(0));

                    if (!dataReader.IsDBNull(1))
                    {
                        double diam = System.Convert.ToDouble(dataReader.GetValue(1));
                        // Each tree adds diam² × 0.25, so a diameter of 200 adds 200 × 200 × 0.25
                        // = 10000 to its species' total.
                        double actarea = diam * diam * 0.25;

                        // The first tree of a species creates its entry, and later trees of that
                        // species add to it.
                        if (dicAreaPerAdt.ContainsKey(adt))
                        {
                            dicAreaPerAdt[adt] += actarea;
                        }
                        else
                        {
                            dicAreaPerAdt.Add(adt, actarea);
                        }                        
                    }
                }
            }

            // The output order follows the dictionary's enumeration rather than the SQL ORDER BY,
            // since Dictionary does not promise any order.
            foreach(KeyValuePair<int, double> areaAdt in dicAreaPerAdt)
            {
                TreePos tmpTree = new TreePos();

                tmpTree.SpeciesCode = areaAdt.Key;
                // For one tree of diameter 200 on a radius-10 plot this gives 0.000001 × 10000 /
                // 0.01 = 1.0.
                tmpTree.BasalArea = 0.000001 * areaAdt.Value / areaPlot;

                retVal.Add(tmpTree);
            }

            dataReader.Close();
            DisconnectDb();

            return retVal;
        }

        /// <summary>
        /// Probes ReferenceUnitAlphaDelta by selecting from it and returns true when the query
        /// runs. Any exception, such as from a missing table, leads to CreateTableAlphaDelta. The
        /// method then returns true if that call succeeds and false if it throws too.
        /// </summary>
        public bool AlphaDeltaExist()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("SELECT * FROM ReferenceUnitAlphaDelta");
            try
            {
                SqlCeConnection conn = Connection();
                SqlCeCommand cmd = new SqlCeCommand(sb.ToString(), conn);
                SqlCeDataReader dataReader = cmd.ExecuteReader();

                // Every row is drained. The rows themselves are not used; only the fact that
                // reading finished without an error matters.
                while (dataReader.Read()) { }

                dataReader.Close();
                DisconnectDb();
                return true;
            }
            catch
            {
                try
                {
                    // This is reached only after the probe threw. CreateTableAlphaDelta comes from
                    // DBase.
                    CreateTableAlphaDelta();
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            
        }

        #endregion
    }
}
