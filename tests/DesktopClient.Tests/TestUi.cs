using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CaldaVan.ISClientDialogs;

namespace CaldaVan.DesktopClient.Tests
{
    /// <summary>
    /// What the UI tests share: waiting with the message loop running, logging on, finding
    /// controls and reading private fields.
    /// </summary>
    internal static class TestUi
    {
        /// <summary>
        /// Runs the message loop until the condition holds or the time is up; returns the condition
        /// </summary>
        internal static bool PumpUntil(Func<bool> condition, double seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            return condition();
        }

        /// <summary>
        /// Fills the README's user into a logon dialog and presses OK
        /// </summary>
        internal static void FillLogon(LogonForm logon)
        {
            var boxes = logon.Controls.OfType<TextBox>().ToList();
            boxes[0].Text = "operator";
            boxes[1].Text = "caldavan";
            logon.AcceptButton.PerformClick();
        }

        /// <summary>
        /// The first control of a type with a text, searched depth first below a parent
        /// </summary>
        internal static T Find<T>(Control parent, string text) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child is T && child.Text == text ? (T)child : Find<T>(child, text);
                if (found != null)
                    return found;
            }

            return null;
        }

        /// <summary>
        /// A private instance field's value
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
