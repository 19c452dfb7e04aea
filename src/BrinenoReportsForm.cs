/*
 * A dialog that shows one button for each report under a "Brineno" placeholder in the session
 * project's application reports. Clicking a button stores that report in SelectedReport and closes
 * the form. The buttons are built on Load, and then the form height is changed to fit them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CaldaVan.ISTree;

namespace CaldaVan.DesktopClient {
  /// <summary>Represents the reports form.</summary>
  public class BrinenoReportsForm : Form {
    /// <summary>Initializes a new instance of the BrinenoReportsForm class.</summary>
    public BrinenoReportsForm() {
      InitializeComponent();
    }

    /// <summary>The selected report.</summary>
    public ISReport SelectedReport { get; set; }

    private void OnLoad(object sender, EventArgs e) {
      // If no "Brineno" placeholder is found, no buttons are added and the form keeps its
      // designer size.
      ISPlaceholder root = DesktopClientForm.MainForm.Session.Project.Root_ApplicationReports.FindChild<ISPlaceholder>("Brineno", true, false);
      if (root != null) {
        foreach (ISReport report in root) {
          Button button = new Button();
          // The caption is the report name up to ".rdl", for example "Sales.rdl" becomes "Sales".
          button.Text = report.Name.Substring(0, report.Name.IndexOf(".rdl"));
          button.Tag = report;
          button.Size = new Size(reportsPanel.Width - 6, 30);
          // Only the first button gets a top margin, so the buttons stack with 3-pixel gaps from
          // their bottom margins.
          button.Margin = new Padding(3, (report.Index == 0 ? 3 : 0), 3, 3);
          button.Padding = new Padding(0, 0, 0, 0);
          button.Click += new EventHandler(OnReportClick);
          reportsPanel.Controls.Add(button);
        }
        // Each button takes 30 pixels plus a 3-pixel bottom margin, which is 33. The extra 3 is
        // for the first button's top margin. For example, 4 reports give a panel height of 135.
        Size = new Size(Size.Width, Size.Height - reportsPanel.Height + (reportsPanel.Controls.Count * 33) + 3);
      }
    }

    private void OnReportClick(object sender, EventArgs e) {
      // Tag holds the ISReport that was attached when the button was built in OnLoad.
      SelectedReport = (sender as Button).Tag as ISReport;
      Close();
    }

    #region Designer Code

    /// <summary>Clean up any resources being used.</summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.reportsPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.SuspendLayout();
      //
      // reportsPanel
      //
      this.reportsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.reportsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this.reportsPanel.Location = new System.Drawing.Point(0, 0);
      this.reportsPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.reportsPanel.Name = "reportsPanel";
      this.reportsPanel.Size = new System.Drawing.Size(192, 262);
      this.reportsPanel.TabIndex = 0;
      //
      // BrinenoReportsForm
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(192, 262);
      this.Controls.Add(this.reportsPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BrinenoReportsForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select Report";
      this.Load += new System.EventHandler(this.OnLoad);
      this.ResumeLayout(false);
    }

    #endregion

    #region Data Members

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.FlowLayoutPanel reportsPanel;

    #endregion
  }
}
