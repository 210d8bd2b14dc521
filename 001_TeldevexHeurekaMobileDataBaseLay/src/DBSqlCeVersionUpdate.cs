/*
 * Brings a SQL Server Compact database up to the schema version passed to Update. For "1.00",
 * Version100 calls versionTableExist, which checks for a Version table and, as a side effect,
 * creates it and seeds it with "1.00" when it is missing. Version100 then changes a set of int
 * columns to allow NULL, but only when that check reported the table missing. After the first such
 * run the table exists, so later calls skip the alterations. Connection, DisconnectDb and
 * ExecuteSqlCommand come from the DBase base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlServerCe;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
	public class DBSqlCeVersionUpdate : DBase
	{
        /// <summary>
        /// Project given to the constructor, which also passes it to DBase.
        /// </summary>
        Project _project;


        public DBSqlCeVersionUpdate(Project project)
            : base(project)
        {
            this._project = project;
        }

		/// <summary>
		/// Runs the update for the given database version
		/// </summary>
		/// <param name="version">Database version to update to</param>
        public void Update(string version)
        {
            // Any other version string, including null, falls to the default branch and changes
            // nothing.
            switch (version)
            {
                case "1.00":
                    Version100();
                    break;
                default:
                    break;
            }
        }

        private bool versionTableExist()
        {
            // INFORMATION_SCHEMA.TABLES holds one row per table. Only whether a row with this name
            // comes back matters, not what the row contains.
            string sql = "SELECT * " +
                        "FROM INFORMATION_SCHEMA.TABLES " +
                        "WHERE TABLE_NAME = 'Version'";

            SqlCeConnection conn = Connection();
            SqlCeCommand command = new SqlCeCommand(sql, conn);
            SqlCeDataReader reader = command.ExecuteReader();
            bool tableExist = false;
            // The flag becomes true if at least one row is returned. Zero rows leaves it false.
            while (reader.Read())
            {
                tableExist = true;
            }
            reader.Close();

            // The reader and connection are closed here, before the table is created below with
            // separate ExecuteSqlCommand calls.
            DisconnectDb();

            if (!tableExist)
            {
                // The table has a single nullable nvarchar(25) column holding the schema version
                // text.
                StringBuilder createTable = new StringBuilder();
                createTable.Append(" CREATE TABLE Version ( ");
                createTable.Append(" DatabaseVersion nvarchar(25) NULL");
                createTable.Append(" ) ");

                //Creates the table if it does not exist
                List<string> createSql = new List<string>();
                createSql.Add(createTable.ToString());
                ExecuteSqlCommand(createSql);

                //Populate the table
                string updateVersion = "INSERT INTO Version (DatabaseVersion) VALUES ('1.00')";
                createSql = new List<string>();
                createSql.Add(updateVersion);
                // The seed row is inserted in a second call, after the CREATE TABLE call has run.
                ExecuteSqlCommand(createSql);
            }

            // The value reflects the state before creation. False means the table was just created
            // and seeded, so the caller treats false as a database still needing the 1.00 changes.
            return tableExist;
        }

        /// <summary>
        /// Add Version Table
        /// </summary>
        private void Version100()
        {
            // For example, a database without a Version table gets the table created and seeded,
            // this call gets false, and the alterations run. On the next call the table is found,
            // true comes back, and the block is skipped.
            if (!versionTableExist())
            {
                List<string> sql = new List<string>();

                //Change Column setting to NULL
                sql.Add("ALTER TABLE PlantBi ALTER COLUMN SpeciesCode int NULL");
                // Each statement keeps the column as int and drops its NOT NULL rule, so rows may
                // leave these codes unset.
                sql.Add("ALTER TABLE ReferenceUnit ALTER COLUMN ClimateCode int NULL");
                sql.Add("ALTER TABLE ReferenceUnitPlant ALTER COLUMN RegenerationType int NULL");
                sql.Add("ALTER TABLE ReferenceUnitPlant ALTER COLUMN RejuvenationProposal int NULL");
                sql.Add("ALTER TABLE ReferenceUnitPlant ALTER COLUMN CleaningProposal int NULL");
                sql.Add("ALTER TABLE ReferenceUnitPlant ALTER COLUMN TreatmentPriority int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN Peat int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN SoilMoistCode int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN LaterW int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN TextureCode int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN SoilDepth int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN GroundLayerCode int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN VegitationTypeCode int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN Ditch int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN Direction int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN DominantSpeciesCode int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN GroundCondition int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN Boulder int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN Slope int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN SmallTreesS int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN SmallTreesB int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN SmallTreesOther int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN DamageCause int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN Split int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN PositionTypeCode1 int NULL");
                sql.Add("ALTER TABLE ReferenceUnitSiteData ALTER COLUMN PositionTypeCode2 int NULL");
                sql.Add("ALTER TABLE ReferenceUnitTree ALTER COLUMN EvenAgedCode int NULL");
                sql.Add("ALTER TABLE ReferenceUnitTree ALTER COLUMN LastThinning int NULL");
                sql.Add("ALTER TABLE ReferenceUnitTree ALTER COLUMN LastCleaning int NULL");
                sql.Add("ALTER TABLE TreatmentUnit ALTER COLUMN MaturityClassCode int NULL");
                sql.Add("ALTER TABLE Tree ALTER COLUMN SpeciesCode int NULL");


                sql.Add("ALTER TABLE TreeDead ALTER COLUMN SpeciesCode int NULL");
                sql.Add("ALTER TABLE TreeDead ALTER COLUMN Position int NULL");
                sql.Add("ALTER TABLE TreeDead ALTER COLUMN DecayClass int NULL");

                sql.Add("ALTER TABLE TreeSample ALTER COLUMN SpeciesCode int NULL");
                sql.Add("ALTER TABLE TreeSample ALTER COLUMN Quality int NULL");
                sql.Add("ALTER TABLE TreeSample ALTER COLUMN Damage int NULL");


                sql.Add("ALTER TABLE ReferenceUnitTree ALTER COLUMN EvenAgedCode int NULL");


                // All statements go to ExecuteSqlCommand as one list in the order they were added.
                ExecuteSqlCommand(sql);
            }
        }
    }
}
