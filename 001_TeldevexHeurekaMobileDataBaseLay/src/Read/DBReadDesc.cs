/*
 * Reads the column metadata stored for the ReferenceUnit table in the ColumnDescription table of a
 * SQL Server CE database and returns it as a list of ColumnDesc objects. GetReferenceUnitDesc runs
 * the query on the connection supplied by the base class, builds one object per row and uses
 * ConvertSqlType to turn the stored type name into a SqlCeDataType value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using System.Data.SqlServerCe;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory.Read
{
    /// <summary>
    /// Class for getting data from Desc databases.
    /// </summary>
    public class DBReadDesc : DBase
    {
        /// <summary>
        /// Passes the project to DBase, whose Connection() the query runs on.
        /// </summary>
        public DBReadDesc(Project project)
            : base(project)
        {
        }

        /// <summary>
        /// Returns one ColumnDesc per matching row, or an empty list when none match. The list
        /// keeps the reader's row order, since the query has no ORDER BY and nothing here sorts by
        /// ColumnOrder.
        /// </summary>
        public List<ColumnDesc> GetReferenceUnitDesc()
        {
            // The getters below read by ordinal, so columns 0 to 8 must stay in this select order.
            string sqlCommandTxt = "SELECT ColumnName, ColumnOrder, " +
                "DataType, DataLength, NumberOfDecimals, ValidValues, " +
                "ValidValuesDesc, Mandatory, Visible " +
                "FROM ColumnDescription " +
                "WHERE TableName = 'ReferenceUnit'";


            SqlCeCommand sqlCommand = new SqlCeCommand(sqlCommandTxt, Connection());
            SqlCeDataReader resultSetFromDatabase = null;

            ColumnDesc objColumnDesc;
            List<ColumnDesc> lstColumnDesc = new List<ColumnDesc>();

            resultSetFromDatabase = sqlCommand.ExecuteReader();
            while (resultSetFromDatabase.Read())
            {
                objColumnDesc = new ColumnDesc();
                objColumnDesc.ColumnName = resultSetFromDatabase.GetString(0);
                objColumnDesc.ColumnOrder = resultSetFromDatabase.GetInt32(1);
                // Maps the stored type name to the enum; for example, "nvarchar" becomes
                // nvarcharCE.
                objColumnDesc.DataType = ConvertSqlType(resultSetFromDatabase.GetString(2));
                // Columns 3 to 6 may be NULL. A NULL leaves that property at whatever value a new
                // ColumnDesc holds.
                if (!resultSetFromDatabase.IsDBNull(3))
                    objColumnDesc.DataLength = resultSetFromDatabase.GetInt32(3);
                if (!resultSetFromDatabase.IsDBNull(4))
                    objColumnDesc.NumberOfDecimals = resultSetFromDatabase.GetInt32(4);
                if (!resultSetFromDatabase.IsDBNull(5))
                    objColumnDesc.ValidValues = resultSetFromDatabase.GetString(5);
                if (!resultSetFromDatabase.IsDBNull(6))
                    objColumnDesc.ValidValuesDesc = resultSetFromDatabase.GetString(6);
                // Mandatory and Visible are read without a NULL check, unlike the four columns
                // above.
                objColumnDesc.Mandatory = resultSetFromDatabase.GetBoolean(7);
                objColumnDesc.Visible = resultSetFromDatabase.GetBoolean(8);

                lstColumnDesc.Add(objColumnDesc);
            }
            // The reader is closed before its command is disposed. The connection from
            // Connection() is left as it is.
            resultSetFromDatabase.Close();
            sqlCommand.Dispose();

            return lstColumnDesc;
        }

        /// <summary>
        /// Tolkar databasens/SqlCe:s datatyp och konverterar den till klassens
        /// datatyp(som är densamma som ett c#-objekts).
        /// </summary>
        /// <param name="value">Datatypen som det lästs in.</param>
        /// <returns>Den konverterade datatypen</returns>
        private SqlCeDataType ConvertSqlType(string value)
        {
            // intCE is also the fallback. The case match is exact, so an unlisted or differently
            // cased name such as "ntext" or "BIT" returns intCE.
            SqlCeDataType returnSqlCeDataType = SqlCeDataType.intCE;

            switch (value)
            {
                case "bit":
                    returnSqlCeDataType = SqlCeDataType.bitCE;
                    break;
                case "datetime":
                    returnSqlCeDataType = SqlCeDataType.datetimeCE;
                    break;
                case "float":
                    returnSqlCeDataType = SqlCeDataType.floatCE;
                    break;
                case "int":
                    returnSqlCeDataType = SqlCeDataType.intCE;
                    break;
                case "nvarchar":
                    returnSqlCeDataType = SqlCeDataType.nvarcharCE;
                    break;
                case "real":
                    returnSqlCeDataType = SqlCeDataType.realCE;
                    break;
                case "smallint":
                    returnSqlCeDataType = SqlCeDataType.smallintCE;
                    break;
                case "uniqueidentifier":
                    returnSqlCeDataType = SqlCeDataType.uniqueidentifierCE;
                    break;
            }

            return returnSqlCeDataType;
        }
    }
}
