using System.Collections.Generic;
using System.ComponentModel;
using CaldaVan.ISTree;

namespace CaldaVan.ISClientDialogs
{
    /// <summary>
    /// Copies a screen object into a grid of columns and rows, spaced by a gap.
    /// </summary>
    public class Replicate
    {
        /// <summary>
        /// Creates the dialog for a screen object: one column, one row, 10 units apart.
        /// </summary>
        public Replicate(ISScreenObject templateObject)
        {
            this.TemplateObject = templateObject;
            this.HorizontalCount = 1;
            this.VerticalCount = 1;
            this.HorizontalSpacing = 10;
            this.VerticalSpacing = 10;
        }

        /// <summary>
        /// The screen object copied.
        /// </summary>
        [Browsable(false)]
        public ISScreenObject TemplateObject { get; private set; }

        /// <summary>
        /// The number of columns, the original included.
        /// </summary>
        [DisplayName("Horizontal Count"), Description("The number of columns, the original included.")]
        public int HorizontalCount { get; set; }

        /// <summary>
        /// The number of rows, the original included.
        /// </summary>
        [DisplayName("Vertical Count"), Description("The number of rows, the original included.")]
        public int VerticalCount { get; set; }

        /// <summary>
        /// The gap between columns.
        /// </summary>
        [DisplayName("Horizontal Spacing"), Description("The gap between columns.")]
        public double HorizontalSpacing { get; set; }

        /// <summary>
        /// The gap between rows.
        /// </summary>
        [DisplayName("Vertical Spacing"), Description("The gap between rows.")]
        public double VerticalSpacing { get; set; }

        /// <summary>
        /// Makes the copies, each moved to its place in the grid; the original's place (first
        /// column, first row) gets none. The copies have ID 0 (not yet assigned): the server
        /// numbers the nodes it adds.
        /// </summary>
        public List<ISScreenObject> ReplicateTemplateObject()
        {
            List<ISScreenObject> copies = new List<ISScreenObject>();
            for (int row = 0; row < this.VerticalCount; row++)
            {
                for (int column = 0; column < this.HorizontalCount; column++)
                {
                    if (row == 0 && column == 0)
                        continue;

                    ISScreenObject copy = (ISScreenObject)this.TemplateObject.Project.Clone(this.TemplateObject, false);
                    copy.ID = 0;
                    foreach (ISObject node in NodeSearch.Descendants(copy))
                        node.ID = 0;
                    copy.Left = this.TemplateObject.Left + column * (this.TemplateObject.Width + this.HorizontalSpacing);
                    copy.Top = this.TemplateObject.Top + row * (this.TemplateObject.Height + this.VerticalSpacing);
                    copies.Add(copy);
                }
            }

            return copies;
        }
    }
}
