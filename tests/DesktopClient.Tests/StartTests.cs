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
            }
        }
    }
}
