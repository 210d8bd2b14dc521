/*
 * Builds SQL Server Compact statement text and runs it against a database file whose location
 * comes from a Project. formatValue turns raw column strings into SQL literals, and buildInsert,
 * buildUpdate, buildDelete and buildDeleteIn use it to assemble statements from DBColumn lists.
 * Connection opens a connection and keeps it in the shared myConnection field, which DisconnectDb,
 * ExecuteSqlCommand and Dispose later close. ExecuteSqlCommand runs a list of statements in one
 * transaction, and CreateTableAlphaDelta uses it to add the ReferenceUnitAlphaDelta table together
 * with its ColumnDescription rows.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Data.SqlServerCe;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBase : IDisposable
    {
        /// <summary>
        /// The three location parts are joined as path + dir + "\" + file, with no separator placed
        /// between path and dir, so the path must end with its own separator.
        /// </summary>
        private string _databasePath;
        private string _databaseFileName;
        private string _databaseDir;

        /// <summary>
        /// Holds the connection most recently opened by Connection; it is shared by DisconnectDb,
        /// ExecuteSqlCommand and Dispose.
        /// </summary>
        private SqlCeConnection myConnection = null;

		#region Construktor

		/// <summary>
		/// Copies the location parts once, so later changes to the Project do not move this
		/// instance to another file.
		/// </summary>
		public DBase(Project project)
        {
            _databasePath = project.DatabasePath;
            _databaseFileName = project.DatabaseFile;
            _databaseDir = project.DatabaseDir;
        }

		#endregion

		#region Dispose

		#region IDisposable Members

        /// <summary>
        /// Closes and disposes the current connection, then clears the field so a second Dispose
        /// call does nothing.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (myConnection != null)
            {
                myConnection.Close();
                myConnection.Dispose();
                myConnection = null;
            }
        }

		#endregion //IDisposable Members

		#endregion //Dispose

		#region DataBase

        /// <summary>
        /// Each call builds and opens a new connection and stores it in myConnection, replacing the
        /// reference to any earlier one. With path "\Data\", dir "Proj" and file "inv.sdf" the data
        /// source is "\Data\Proj\inv.sdf". If opening fails, the connection is closed and the
        /// SqlCeException is thrown on to the caller.
        /// </summary>
        public SqlCeConnection Connection()
        {
            this.myConnection = null;

            try
            {
                this.myConnection = new SqlCeConnection("Data Source=" + _databasePath + _databaseDir + "\\" + _databaseFileName);
                this.myConnection.Open();

            }
            catch (System.Data.SqlServerCe.SqlCeException ex)
            {
                if (this.myConnection != null)
                {
                    this.myConnection.Close();
                }

                throw ex;
            }
            return this.myConnection;
        }

        /// <summary>
        /// Closes the connection but keeps the object, so Dispose can still release it later.
        /// </summary>
        public void DisconnectDb()
        {
            if (this.myConnection != null)
            {
                this.myConnection.Close();
            }
        }


        /// <summary>
        /// A null value returns defaultValue exactly as given, with no quoting or other formatting.
        /// Types not listed in the switch are returned unquoted after the comma step.
        /// </summary>
        public string formatValue(SqlCeDataType dataType, string value, string defaultValue)
        {
            if (value == null)
            {
                value = defaultValue;
            }
            else
            {
                // Applies to every non-null value, text included, so "1,5" becomes "1.5" and "a,b"
                // becomes 'a.b'.
                value = value.Replace(",", ".");
                switch (dataType)
                {
                    // The match ignores case, so "true" becomes 1 and "False" becomes 0; any other
                    // text is left unchanged.
                    case SqlCeDataType.bitCE:
                        if (value.ToUpper() == "TRUE")
                            value = "1";
                        else if (value.ToUpper() == "FALSE")
                            value = "0";
                        break;

                    case SqlCeDataType.nvarcharCE:
                        // buildInsert and buildUpdate format the callers' formatted values again,
                        // so a value that is already a quoted literal stays as it is.
                        if (!(value.Length > 1 && value.StartsWith("'") && value.EndsWith("'")))
                            value = "'" + value.Replace("'", "''") + "'";
                        break;

                    // A value without a brace is wrapped, so abc becomes '{abc}'; a value that
                    // already contains "{" is returned as it is.
                    case SqlCeDataType.uniqueidentifierCE:
                        if (value.IndexOf("{") < 0)
                            value = "'{" + value + "}'";
                        break;
                }
            }

            return value;
        }


        /// <summary>
        /// The first key column's name and value are written without a leading comma, and every
        /// later column gets one. This means at least one key column is needed for valid SQL.
        /// </summary>
        public string buildInsert(string tablename, List<DBColumn> listOfKeyColumns, List<DBColumn> listOfColumns)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("INSERT INTO " + tablename + " (");

            for (int xi = 0; xi < listOfKeyColumns.Count; xi++)
            {
                if (xi == 0)
                {
                    sb.Append(listOfKeyColumns[xi].ColumnName);
                }
                else
                {
                    sb.Append("," + listOfKeyColumns[xi].ColumnName);
                }
            }

			foreach (DBColumn Column in listOfColumns)
			{
				sb.Append("," + Column.ColumnName);
			}

			sb.Append(") VALUES (");

            for (int xi = 0; xi < listOfKeyColumns.Count; xi++)
            {
                if (xi == 0)
                {
                    // The first key value goes in exactly as given, while the later key values
                    // pass through formatValue.
                    sb.Append(listOfKeyColumns[xi].ColumnValue);
                }
                else
                {
                    sb.Append("," + formatValue(listOfKeyColumns[xi].DataType, listOfKeyColumns[xi].ColumnValue, listOfKeyColumns[xi].DefaultValue));
                }
            }

			foreach (DBColumn Column in listOfColumns)
			{
				// A null value, the text NULL, or an empty or blank value all take DefaultValue
				// unformatted, or the SQL NULL when there is no default. For example, a blank
				// nvarchar column with default 'n/a' writes ,'n/a'.
				if (Column.ColumnValue == null || Column.ColumnValue == "NULL" || Column.ColumnValue.Trim().Length == 0)
                {
                    if (Column.DefaultValue == null)
                    {
                        sb.Append(",NULL");
                    }
                    else
                    {
                        sb.Append("," + Column.DefaultValue);
                    }
                }
                else
                {
                    sb.Append("," + formatValue(Column.DataType, Column.ColumnValue, Column.DefaultValue));

                }
			}

			sb.Append(")");

			return sb.ToString();
        }


        /// <summary>
        /// Key columns appear only in the WHERE clause and are joined with AND; their values must
        /// already be SQL literals. For example, A="x" (nvarchar), B=null with no default, and key
        /// Id='{g}' give UPDATE T SET A='x',B=NULL WHERE Id='{g}'.
        /// </summary>
        public string buildUpdate(string tablename, List<DBColumn> listOfKeyColumns, List<DBColumn> listOfColumns)
        {
            string value = string.Empty;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.Append("UPDATE " + tablename + " SET ");

            for (int xi = 0; xi < listOfColumns.Count; xi++)
            {
                // Unlike buildInsert, an empty quoted GUID '{}' also counts as no value here, so
                // it falls back to the default or NULL.
                if (listOfColumns[xi].ColumnValue == null || listOfColumns[xi].ColumnValue == "NULL" || listOfColumns[xi].ColumnValue == "'{}'" || listOfColumns[xi].ColumnValue.Trim().Length == 0)
                {
                    if (listOfColumns[xi].DefaultValue == null)
                    {
                        value = "NULL";
                    }
                    else
                    {
                        value = listOfColumns[xi].DefaultValue;
                    }
                }
                else
                {
                    value = formatValue(listOfColumns[xi].DataType, listOfColumns[xi].ColumnValue, listOfColumns[xi].DefaultValue);
                }

                if (xi == 0)
                {
                    sb.Append(listOfColumns[xi].ColumnName + "=" + value);
                }
                else
                {
                    sb.Append("," + listOfColumns[xi].ColumnName + "=" + value);
                }
            }

            sb.Append(" WHERE ");

            for (int xi = 0; xi < listOfKeyColumns.Count; xi++)
            {
                if (xi == 0)
                {
                    sb.Append(listOfKeyColumns[xi].ColumnName + "=" + listOfKeyColumns[xi].ColumnValue);
                }
                else
                {
                    sb.Append(" AND " + listOfKeyColumns[xi].ColumnName + "=" + listOfKeyColumns[xi].ColumnValue);
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// Key values are inserted as given, so they must already be literals. An empty key list
        /// leaves nothing after WHERE.
        /// </summary>
        public string buildDelete(string tablename, List<DBColumn> listOfKeyColumns)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("DELETE FROM " + tablename + " ");            
            sb.Append(" WHERE ");

            for (int xi = 0; xi < listOfKeyColumns.Count; xi++)
            {
                if (xi == 0)
                {
                    sb.Append(listOfKeyColumns[xi].ColumnName + "=" + listOfKeyColumns[xi].ColumnValue);
                }
                else
                {
                    sb.Append(" AND " + listOfKeyColumns[xi].ColumnName + "=" + listOfKeyColumns[xi].ColumnValue);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Every value is matched against the first column's name, so the list must not be empty
        /// and all entries should describe the same column. Values 'a' and 'b' on column Id give
        /// DELETE FROM T  WHERE Id IN ('a' ,'b').
        /// </summary>
        public string buildDeleteIn(string tablename, List<DBColumn> listOfColumns)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("DELETE FROM " + tablename + " ");
            sb.Append(" WHERE " + listOfColumns[0].ColumnName+" IN (");

            for (int xi = 0; xi < listOfColumns.Count; xi++)
            {
                if (xi == 0)
                {
                    sb.Append(listOfColumns[xi].ColumnValue);
                }
                else
                {
                    sb.Append(" ," + listOfColumns[xi].ColumnValue);
                }
            }
            sb.Append(")");

            return sb.ToString();
        }

        /// <summary>
        /// Collects four ColumnDescription rows, then CREATE TABLE, the primary key, and the
        /// foreign key, and hands all of them to ExecuteSqlCommand as a single list in that order.
        /// </summary>
        public void CreateTableAlphaDelta()
        {
            List<string> lsitOfSqlStatments = new List<string>();

            System.Text.StringBuilder sbInsert = new System.Text.StringBuilder();

            sbInsert.Append(" INSERT INTO ColumnDescription ");
            sbInsert.Append(" ([TableName], [ColumnName], [ColumnOrder], [DescShort], [DescLong], [DataType], [DataLength], [NumberOfDecimals], [ValidValues], [ValidValuesDesc], [Mandatory], [AllowNull], [IsEditable], [Visible],[DefaultValue]) ");
            sbInsert.Append(" VALUES (");
            // The metadata columns are written in the order of the column list above. The two GUID
            // columns are marked as not editable and not visible.
            sbInsert.Append("'ReferenceUnitAlphaDelta','ReferenceUnitAlphaDeltaGUID',1,'ADGuid','ReferenceUnitAlphaDeltaGUID','uniqueidentifier',NULL,NULL,NULL,NULL,1,0,0,0,NULL");
            sbInsert.Append(" )");

            lsitOfSqlStatments.Add(sbInsert.ToString());

            sbInsert = new System.Text.StringBuilder();

            sbInsert.Append(" INSERT INTO ColumnDescription ");
            sbInsert.Append(" ([TableName], [ColumnName], [ColumnOrder], [DescShort], [DescLong], [DataType], [DataLength], [NumberOfDecimals], [ValidValues], [ValidValuesDesc], [Mandatory], [AllowNull], [IsEditable], [Visible],[DefaultValue]) ");
            sbInsert.Append(" VALUES (");
            sbInsert.Append("'ReferenceUnitAlphaDelta','ReferenceUnitGUID',2,'RGuid','ReferenceUnitGUID','uniqueidentifier',NULL,NULL,NULL,NULL,1,0,0,0,NULL");
            sbInsert.Append(" )");

            lsitOfSqlStatments.Add(sbInsert.ToString());

            sbInsert = new System.Text.StringBuilder();

            sbInsert.Append(" INSERT INTO ColumnDescription ");
            sbInsert.Append(" ([TableName], [ColumnName], [ColumnOrder], [DescShort], [DescLong], [DataType], [DataLength], [NumberOfDecimals], [ValidValues], [ValidValuesDesc], [Mandatory], [AllowNull], [IsEditable], [Visible],[DefaultValue]) ");
            sbInsert.Append(" VALUES (");
            // Alpha and Delta are described as real values with 2 decimals, the range 0-100000,
            // and editable and visible in the UI.
            sbInsert.Append("'ReferenceUnitAlphaDelta','Alpha',3,'Alpha','Alpha','real',NULL, 2,'0-100000',NULL,1,1,1,1,NULL");
            sbInsert.Append(" )");

            lsitOfSqlStatments.Add(sbInsert.ToString());

            sbInsert = new System.Text.StringBuilder();

            sbInsert.Append(" INSERT INTO ColumnDescription ");
            sbInsert.Append(" ([TableName], [ColumnName], [ColumnOrder], [DescShort], [DescLong], [DataType], [DataLength], [NumberOfDecimals], [ValidValues], [ValidValuesDesc], [Mandatory], [AllowNull], [IsEditable], [Visible],[DefaultValue]) ");
            sbInsert.Append(" VALUES (");
            sbInsert.Append("'ReferenceUnitAlphaDelta','Delta',4,'Delta','Delta','real',NULL, 2,'0-100000',NULL,1,1,1,1,NULL");
            sbInsert.Append(" )");

            lsitOfSqlStatments.Add(sbInsert.ToString());



            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Both columns are nullable in the table itself, even though their description rows
            // set Mandatory to 1.
            sb.Append(" CREATE TABLE ReferenceUnitAlphaDelta ( ");
            sb.Append(" ReferenceUnitGUID uniqueidentifier NOT NULL, ");
            sb.Append(" ReferenceUnitAlphaDeltaGUID  uniqueidentifier NOT NULL, ");
            sb.Append(" Alpha real NULL, ");
            sb.Append(" Delta real NULL ");
            sb.Append(" ) ");

            lsitOfSqlStatments.Add(sb.ToString());

            System.Text.StringBuilder sbPrimary = new System.Text.StringBuilder();

            // The key is added by a separate ALTER after the table has been created.
            sbPrimary.Append(" ALTER TABLE ReferenceUnitAlphaDelta ADD CONSTRAINT PK_ReferenceUnitAlphaDelta PRIMARY KEY ");
            sbPrimary.Append(" (ReferenceUnitAlphaDeltaGUID) ");

            lsitOfSqlStatments.Add(sbPrimary.ToString());

            System.Text.StringBuilder sbRelation = new System.Text.StringBuilder();

            sbRelation.Append(" ALTER TABLE ReferenceUnitAlphaDelta ");
            // Requires an existing ReferenceUnit table keyed by ReferenceUnitGUID. The cascade
            // rules delete or re-key the alpha/delta rows along with their reference unit.
            sbRelation.Append(" ADD CONSTRAINT FK_ReferenceUnitAlphaDelta_ReferenceUnit FOREIGN KEY (ReferenceUnitGUID) ");
            sbRelation.Append(" REFERENCES ReferenceUnit (ReferenceUnitGUID) ");
            sbRelation.Append(" ON DELETE CASCADE ");
            sbRelation.Append(" ON UPDATE CASCADE ");


            lsitOfSqlStatments.Add(sbRelation.ToString());


            this.ExecuteSqlCommand(lsitOfSqlStatments);
        }


        /// <summary>
        /// Opens a new connection through Connection and runs every statement on that one command
        /// inside a single transaction. The connection is closed in the finally block whether the
        /// statements succeed or fail.
        /// </summary>
        public void ExecuteSqlCommand(List<string> lsitOfSqlStatments)
        {
            this.Connection();

            SqlCeCommand cmd = new SqlCeCommand();
            SqlCeTransaction transaction;

            // Start a local transaction
            transaction = myConnection.BeginTransaction();
            // Assign transaction object for a pending local transaction
            cmd.Connection = myConnection;
            cmd.Transaction = transaction;

            try
            {
                foreach (string sqlstaement in lsitOfSqlStatments)
                {
                    cmd.CommandText = sqlstaement;
                    cmd.ExecuteNonQuery();
                }
                
                // Commit is reached only after every statement has run, so earlier statements are
                // never committed alone.
                transaction.Commit();
            }
            catch (Exception)
            {
                try
                {
                    // When a statement throws, the statements already run are rolled back. A
                    // SqlCeException raised by the rollback itself is caught and ignored, and the
                    // finally block still closes the connection.
                    transaction.Rollback();
                }
                catch (SqlCeException)
                {
                }
            }
            finally
            {
                myConnection.Close();
            }
        }

		#endregion //DataBase
    }
}
