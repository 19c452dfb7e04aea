/*
 * Serves as a black Panel base for controls that show a screen object within a session, with
 * virtual value, enable, resize and change hooks for subclasses. When the parent is a DesignPanel,
 * mouse and key events from the control and from every nested child wired by RegisterEventHandlers
 * go to that panel, with mouse positions shifted by ParentOffset into the panel's space. The same
 * parent check forces the children disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient
{
	public class CustomControl : Panel
	{
		public SessionInfo Session { get; set; }
		public ISScreenObject ScreenObject { get; set; }
		public ToolTip ToolTip { get; set; }

		public CustomControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor so the background is set first. The final
		/// SetEnabled(false) affects only child controls already present, and the panel's own
		/// Enabled stays true.
		/// </summary>
		public CustomControl(SessionInfo session, ISScreenObject screenObject) :
			this()
		{
			this.Session = session;
			this.ScreenObject = screenObject;
			this.Enabled = true;

			// The tool tip belongs to the control's components, which are disposed with it.
			this.components = new Container();
			this.ToolTip = new ToolTip(this.components);
			this.SetEnabled(false);
		}

		#region Event Handler Methods

		/// <summary>
		/// Walks the child tree as it is at call time, so children added later are not wired.
		/// Calling it twice on a control subscribes each handler twice.
		/// </summary>
		public void RegisterEventHandlers(Control control)
		{
			control.MouseDown += this.OnMouseDown;
			control.MouseUp += this.OnMouseUp;
			control.MouseMove += this.OnMouseMove;
			control.KeyDown += this.OnKeyDown;
			control.KeyUp += this.OnKeyUp;

			foreach (Control cc in control.Controls)
			{
				this.RegisterEventHandlers(cc);
			}
		}

		/// <summary>
		/// Mirrors RegisterEventHandlers. Removing a handler that was never added has no effect.
		/// </summary>
		public virtual void UnregisterEventHandlers(Control control)
		{
			control.MouseDown -= this.OnMouseDown;
			control.MouseUp -= this.OnMouseUp;
			control.MouseMove -= this.OnMouseMove;
			control.KeyDown -= this.OnKeyDown;
			control.KeyUp -= this.OnKeyUp;

			foreach (Control cc in control.Controls)
			{
				this.UnregisterEventHandlers(cc);
			}
		}

		#endregion

		#region Shared Methods

		/// <summary>
		/// The base returns null and SetValue ignores its argument, so subclasses must override
		/// both.
		/// </summary>
		public virtual object GetValue(bool searching = false)
		{
			return null;
		}

		public virtual void SetValue(object value)
		{
		}

		/// <summary>
		/// With no control, it applies the state to the direct children and recurses. Inside a
		/// DesignPanel the state is always false.
		/// </summary>
		public virtual void SetEnabled(bool enabled, Control control = null)
		{
			enabled = enabled && !(this.Parent is DesignPanel);

			ControlCollection controls = this.Controls;

			if (control != null)
			{
				control.Enabled = enabled;
				controls = control.Controls;
			}

			foreach (Control childControl in controls)
			{
				this.SetEnabled(enabled, childControl);
			}
		}

		public virtual void RefreshControl(Rectangle newRect)
		{
			this.Size = new Size(newRect.Width, newRect.Height);
			this.Location = new Point(newRect.Left, newRect.Top);
		}

		/// <summary>
		/// Casting both sides to object forces a reference comparison, so a different instance with
		/// equal content returns false.
		/// </summary>
		public virtual bool ControlChanged(ISObject changed)
		{
			return ((object)this.ScreenObject == (object)changed);
		}

		#endregion

		#region Event Methods

		internal Point ParentOffset(Control control)
		{
			Int32 x = this.Location.X;
			Int32 y = this.Location.Y;

			if (control != this)
			{
				// Sums the locations of the sender and of every container between it and this
				// control, stopping at this control or at the top if the sender is not nested
				// inside it; added to this control's own location, it maps sender coordinates to
				// the DesignPanel. Example: this at (100,50), sender at (0,0) inside a child at
				// (10,5), click at (3,4) gives (113,59).
				for (Control cc = control; ((cc != this) && (cc != null)); cc = cc.Parent)
				{
					x += cc.Location.X;
					y += cc.Location.Y;
				}
			}

			return (new Point(x, y));
		}

		/// <summary>
		/// The event is forwarded only under a DesignPanel and is otherwise dropped. The panel gets
		/// the original sender with panel-space coordinates and a wheel delta of 0. Mouse up and
		/// mouse move work the same way.
		/// </summary>
		internal virtual void OnMouseDown(Object sender, MouseEventArgs e)
		{
			Control control = sender as Control;

			if (this.Parent is DesignPanel)
			{
				Point offset = this.ParentOffset(control);
				MouseEventArgs ee = new MouseEventArgs(e.Button, e.Clicks,
					e.X + offset.X, e.Y + offset.Y, 0);
				((DesignPanel)this.Parent).OnMouseDown(sender, ee);
			}
		}

		internal virtual void OnMouseUp(Object sender, MouseEventArgs e)
		{
			Control control = sender as Control;

			if (this.Parent is DesignPanel)
			{
				Point offset = this.ParentOffset(control);
				MouseEventArgs ee = new MouseEventArgs(e.Button, e.Clicks,
					e.X + offset.X, e.Y + offset.Y, 0);
				((DesignPanel)this.Parent).OnMouseUp(sender, ee);
			}
		}

		internal virtual void OnMouseMove(Object sender, MouseEventArgs e)
		{
			Control control = sender as Control;

			if (this.Parent is DesignPanel)
			{
				Point offset = this.ParentOffset(control);
				MouseEventArgs ee = new MouseEventArgs(e.Button, e.Clicks,
					e.X + offset.X, e.Y + offset.Y, 0);
				((DesignPanel)this.Parent).OnMouseMove(sender, ee);
			}
		}

		internal virtual void OnKeyUp(Object sender, KeyEventArgs e)
		{
			this.SharedOnKeyUp(e);
		}

		internal virtual void OnKeyDown(Object sender, KeyEventArgs e)
		{
			this.SharedOnKeyDown(e);
		}

		#endregion

		#region Event Helper Methods

		/// <summary>
		/// A true result exempts the key from dialog-key preprocessing so that it reaches KeyDown.
		/// Under a DesignPanel, the panel decides this.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (this.Parent is DesignPanel)
			{
				return (((DesignPanel)this.Parent).SharedIsInputKey(keyData));
			}
			else
			{
				return (base.IsInputKey(keyData));
			}
		}

		protected void SharedOnKeyDown(KeyEventArgs e)
		{
			if (this.Parent is DesignPanel)
			{
				((DesignPanel)this.Parent).SharedOnKeyDown(e);
			}
		}

		protected void SharedOnKeyUp(KeyEventArgs e)
		{
			if (this.Parent is DesignPanel)
			{
				((DesignPanel)this.Parent).SharedOnKeyUp(e);
			}
		}

		#endregion

		#region Clean-Up Code

		/// <summary>
		/// components owns the ToolTip. It is null when only the parameterless constructor ran.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer Generated Code

		private IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CustomControl
			// 
			this.BackColor = Color.Black;
			this.ResumeLayout(false);
		}

		#endregion
	}
}
