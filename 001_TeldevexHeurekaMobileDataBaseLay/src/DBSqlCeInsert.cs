/*
 * Subclasses DBase around a Project and keeps its own reference to that project, with no further
 * behaviour in this class.
 */
using System.Data.SqlServerCe;
using System.Data.SqlClient;

using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBSqlCeInsert : DBase
    {
        public DBSqlCeInsert(Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Project project)
            : base(project)
        {
            _project = project;
        }

        /// <summary>
        /// Assigned once, by the constructor, to the same project handed to the base class.
        /// </summary>
        Project _project;


    }
}
