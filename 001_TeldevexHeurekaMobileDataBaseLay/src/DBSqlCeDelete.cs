using System.Data.SqlServerCe;

using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;


namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    /// <summary>
    /// This class handles delete operations for database rows.
    /// </summary>
    public class DBSqlCeDelete : DBase
    {
        /// <summary>
        /// Project whose column descriptions and database this instance uses. It is set once in the
        /// constructor.
        /// </summary>
        Project _project;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project">Project object</param>
        public DBSqlCeDelete(Project project)
            : base(project)
        {
            _project = project;
        }    
    }
}
