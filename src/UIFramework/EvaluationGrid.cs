using System.Collections.Generic;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.UIFramework
{
    /// <summary>
    /// Edits the expressions that make a state active.
    /// </summary>
    public class EvaluationGrid : ListEditor<Expression>
    {
        private List<Expression> dataSource;

        /// <summary>
        /// Creates the grid; a read-only grid has no buttons.
        /// </summary>
        public EvaluationGrid(SessionInfo session, bool readOnly, ButtonPosition buttonPosition)
            : base(session, readOnly, buttonPosition)
        {
        }

        /// <summary>
        /// The expressions, edited in place. Reading it first commits a pending cell edit.
        /// </summary>
        public List<Expression> DataSource
        {
            get
            {
                this.Grid.EndEdit();
                return this.dataSource;
            }

            set
            {
                this.dataSource = value;
                this.Bind(value);
            }
        }
    }
}
