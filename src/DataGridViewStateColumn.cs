/*
 * Defines a fixed 50-pixel, non-resizable grid column whose cells draw an ISScreenObject value as
 * a scaled picture instead of text. Each cell paints a background, then hands the drawing to
 * ISDraw with the main form's session, and outlines itself when selected.
 */
using System;
using System.Windows.Forms;
using CaldaVan.ISTree;
using System.Drawing;

namespace CaldaVan.DesktopClient
{
    public class DataGridViewStateColumn: DataGridViewColumn
    {
        public DataGridViewStateColumn(): base()
        {
            Width = 50;
            Resizable = DataGridViewTriState.False;
            CellTemplate = new DataGridViewStateCell();
        }

        public DataGridViewStateColumn(string headerText): this()
        {
            HeaderText = headerText;
        }
    }

    public class DataGridViewStateCell: DataGridViewCell
    {
        public DataGridViewStateCell()
        {
            
        }

        public DataGridViewStateCell(ISScreenObject screenObject)
            : this()
        {
            Value = screenObject;
        }

        public override Type FormattedValueType
        {
            get { return typeof(ISScreenObject); }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // A selected cell gets a white background and any other cell gets light gray; the
            // background is painted first so the object is drawn over it.
            graphics.FillRectangle(Selected ? Brushes.White : Brushes.LightGray, cellBounds);
            ISDraw drawObjectScaled = new ISDraw(DesktopClientForm.MainForm.Session, true);
            // A value that is not an ISScreenObject, including null, leaves only the background.
            ISScreenObject screenObject = Value as ISScreenObject;
            if (screenObject != null)
            {
                drawObjectScaled.DrawScaled(screenObject, graphics, null, null, cellBounds, ColumnIndex);
            }
            if (Selected)
            {

                // Width and height shrink by one so the right and bottom edges of the outline fall
                // inside the cell bounds.
                Rectangle iRect = new Rectangle(cellBounds.Left, cellBounds.Top, cellBounds.Width - 1, cellBounds.Height - 1);
                graphics.DrawRectangle(Pens.Black, iRect);
            }
        }
    }
}
