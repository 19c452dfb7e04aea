using System.Linq;
using System.Windows.Forms;
using CaldaVan.CommonUtil;
using Xunit;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// The program's start: the main window builds every view and waits logged off.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void MainWindowStartsLoggedOff()
        {
            using (var form = new DesktopClientForm())
            {
                Assert.Same(form, DesktopClientForm.MainForm);
                Assert.NotNull(form.LiveView);
                Assert.NotNull(form.VideoView);
                Assert.NotNull(form.AlarmQueue);
                // The constructor only logs a failure; the brand caption is its last step.
                Assert.Equal(ProductInfo.Current.Brand, form.Text);
                Assert.NotNull(form.Icon);

                // Logged off, the menu offers only Logon, About and Exit.
                var menu = form.Controls.OfType<StatusStrip>().Single().Items.OfType<ToolStripDropDownButton>().Single();
                var offered = menu.DropDownItems.OfType<ToolStripItem>().Where(item => item.Available).Select(item => item.Text);
                Assert.Equal(new[] { "Logon", "About", "Exit" }, offered.ToArray());
            }
        }
    }
}
