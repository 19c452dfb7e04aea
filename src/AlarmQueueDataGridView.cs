/*
 * Treats the Up and Down arrows as input keys for the grid; every other key uses base handling.
 */
using System.Windows.Forms;

namespace CaldaVan.DesktopClient
{
	public class AlarmQueueDataGridView : DataGridView
	{
		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Up || keyData == Keys.Down)
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}
	}
}
