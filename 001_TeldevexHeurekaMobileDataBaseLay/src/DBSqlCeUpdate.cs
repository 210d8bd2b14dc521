/*
 * Holds a Project for a DBase-derived class whose only method, InsertTrees, has an empty body, so
 * calling it does no database work.
 */
using System.Collections.Generic;

using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory
{
    public class DBSqlCeUpdate : DBase
    {
        #region Private variables

        private Project _project;

        #endregion

        #region Constructor

        public DBSqlCeUpdate(Project project)
            : base(project)
        {
            _project = project;
        }

        #endregion

        #region Public methods

        public void InsertTrees(ColumnDesc coldesc,List<Tree> _listOfTrees)
        {
        }
        #endregion
    }
}
