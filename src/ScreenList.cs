using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
    /// <summary>
    /// Screen control for an ISScreenListControl: the live screens the user may see; choosing one
    /// shows it in the live view.
    /// </summary>
    public class ScreenList : CustomControl
    {
        /// <summary>
        /// Marshals ShowScreen onto the control's thread.
        /// </summary>
        private delegate void ShowScreenDelegate(ISScreen screen);

        /// <summary>
        /// The list of screens; each item is an ISScreen (shown by its name).
        /// </summary>
        public ListBox List { get; private set; }

        /// <summary>
        /// Constructor: builds and fills the list.
        /// </summary>
        public ScreenList(SessionInfo session, ISScreenObject screenObject) :
            base(session, screenObject)
        {
            this.BackColor = SystemColors.Control;
            this.List = new ListBox();
            this.List.Dock = DockStyle.Fill;
            this.List.IntegralHeight = false;
            this.List.MouseClick += this.OnListMouseClick;
            this.List.KeyDown += this.OnListKeyDown;
            this.Controls.Add(this.List);
            this.FillList();
        }

        /// <summary>
        /// Fills the list with the screens of the project, the live screen selected.
        /// </summary>
        public void FillList()
        {
            this.List.BeginUpdate();
            this.List.Items.Clear();
            if (this.Session != null && this.Session.Project != null)
            {
                List<ISScreen> screens = new List<ISScreen>();
                ISLiveView.GetLiveScreens(this.Session, this.Session.Project.Root_SystemLayout, screens);
                // As FindLiveScreen: with none in the system layout, the project's screens.
                if (screens.Count == 0)
                    ISLiveView.GetLiveScreens(this.Session, this.Session.Project, screens);
                foreach (ISScreen screen in screens)
                    this.List.Items.Add(screen);
                if (this.Session.LiveScreen != null)
                    this.List.SelectedItem = this.Session.LiveScreen;
            }
            this.List.EndUpdate();
        }

        /// <summary>
        /// A move, a resize or a change of the project: the list is filled again.
        /// </summary>
        public override void RefreshControl(Rectangle newRect)
        {
            base.RefreshControl(newRect);
            this.FillList();
        }

        /// <summary>
        /// The list works on the live screens only; on a design surface it stays disabled.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            this.SetEnabled(true);
        }

        /// <summary>
        /// A click on a screen shows it.
        /// </summary>
        private void OnListMouseClick(object sender, MouseEventArgs e)
        {
            int index = this.List.IndexFromPoint(e.Location);
            if (index >= 0)
                this.ChooseScreen(this.List.Items[index] as ISScreen);
        }

        /// <summary>
        /// Enter shows the selected screen.
        /// </summary>
        private void OnListKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.ChooseScreen(this.List.SelectedItem as ISScreen);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Posts the screen change: the change replaces this screen's controls, this one
        /// included, so it does not run inside this control's own event.
        /// </summary>
        private void ChooseScreen(ISScreen screen)
        {
            if (screen != null && this.Session != null && screen != this.Session.LiveScreen)
                this.BeginInvoke(new ShowScreenDelegate(this.ShowScreen), screen);
        }

        /// <summary>
        /// Shows a screen in the live views of the main window (the Live and Brineno views share
        /// the session's live screen).
        /// </summary>
        private void ShowScreen(ISScreen screen)
        {
            ScreenChangeArgs args = new ScreenChangeArgs(screen.ID, ChangeType.Normal);
            List<ISLiveView> views = new List<ISLiveView>();
            DesktopClientForm mainForm = DesktopClientForm.MainForm;
            if (mainForm != null)
            {
                views.Add(mainForm.LiveView);
                views.Add(mainForm.BrinenoView);
            }
            // A list on a view the main window does not know still changes its own view.
            for (Control parent = this.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is ISLiveView)
                {
                    views.Add((ISLiveView)parent);
                    break;
                }
                if (parent is PopUpForm)
                {
                    views.Add(((PopUpForm)parent).LiveView);
                    break;
                }
            }
            List<ISLiveView> changed = new List<ISLiveView>();
            foreach (ISLiveView view in views)
            {
                if (view != null && view.Session == this.Session && !changed.Contains(view))
                {
                    changed.Add(view);
                    view.ChangeScreens(args);
                }
            }
        }
    }
}
