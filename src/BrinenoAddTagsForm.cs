/*
 * A modal dialog where the user picks one of three ways to give tag numbers: a single tag, a
 * comma-separated list, or a from/to range. Only the text boxes for the checked radio button are
 * enabled. Each text box checks its own text on Validating by parsing it as an unsigned 64-bit
 * number. OnAddTags then checks required fields and range order before returning OK.
 */
using System;
using System.Windows.Forms;

namespace CaldaVan.DesktopClient {
  /// <summary>Represents the add tags form.</summary>
  public class BrinenoAddTagsForm : Form {
    /// <summary>Initializes a new instance of the BrinenoAddTagsForm class.</summary>
    public BrinenoAddTagsForm() {
      InitializeComponent();
      // Runs the handler once so the Enabled state of the text boxes matches the starting
      // selection, where addOneTag is checked by the designer.
      OnSelectionChanged(this, new EventArgs());
    }

    private void OnSelectionChanged(object sender, EventArgs e) {
      // Every radio button's CheckedChanged is wired to this handler, so it runs on each selection
      // change.
      singleTag.Enabled = addOneTag.Checked;
      tagList.Enabled = addListOfTags.Checked;
      from.Enabled = addTagRange.Checked;
      to.Enabled = addTagRange.Checked;
    }

    /// <summary>Validates a tag number.</summary>
    /// <param name="value">The value.</param>
    /// <param name="type">The type of tag.</param>
    /// <returns>true if the tag number is valid; otherwise false</returns>
    public bool ValidateTagNumber(string value, string type) {
      // Empty or null text counts as valid here, because OnAddTags checks for required fields.
      // Parse throws on text such as "abc", "-1" or a value above UInt64.MaxValue.
      if (!String.IsNullOrEmpty(value)) {
        try {
          UInt64.Parse(value);
        }
        catch {
          MessageBox.Show(type + " is invalid.");
          return false;
        }
      }
      return true;
    }

    private void OnValidatingSingleTag(object sender, System.ComponentModel.CancelEventArgs e) {
      // Setting Cancel keeps focus in the text box until its value parses.
      e.Cancel = !ValidateTagNumber(singleTag.Text, "Tag number");
    }

    private void OnValidatingFrom(object sender, System.ComponentModel.CancelEventArgs e) {
      e.Cancel = !ValidateTagNumber(from.Text, "From tag number");
    }

    private void OnValidatingTo(object sender, System.ComponentModel.CancelEventArgs e) {
      e.Cancel = !ValidateTagNumber(to.Text, "To tag number");
    }

    private void OnValidatingTagList(object sender, System.ComponentModel.CancelEventArgs e) {
      // Splits on commas only. An empty entry, as in "1,,2", passes as valid. The loop breaks at
      // the first bad entry, so only one message is shown.
      string[] tags = tagList.Text.Split(',');
      foreach (string tag in tags) {
        if (!ValidateTagNumber(tag, "Tag list")) {
          e.Cancel = true;
          break;
        }
      }
    }

    private void OnAddTags(object sender, EventArgs e) {
      if (addOneTag.Checked && String.IsNullOrEmpty(singleTag.Text)) {
        MessageBox.Show("A tag number is required.");
        return;
      }
      if (addListOfTags.Checked && String.IsNullOrEmpty(tagList.Text)) {
        MessageBox.Show("A tag list is required.");
        return;
      }
      if (addTagRange.Checked) {
        if (String.IsNullOrEmpty(from.Text) || String.IsNullOrEmpty(to.Text)) {
          MessageBox.Show("From and To tag numbers are required.");
          return;
        }
      }
      // Both fields are non-empty by this point. Equal values such as 5 to 5 are rejected, so a
      // range spans at least two tags.
      if (addTagRange.Checked && (Convert.ToUInt64(from.Text) >= Convert.ToUInt64(to.Text))) {
        MessageBox.Show("From tag number must be less than To tag number.");
        return;
      }
      // Setting DialogResult on a modal form ends it with OK. The Close button returns Cancel
      // instead, through its designer DialogResult.
      DialogResult = DialogResult.OK;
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
      this.addOneTag = new System.Windows.Forms.RadioButton();
      this.singleTag = new System.Windows.Forms.TextBox();
      this.addListOfTags = new System.Windows.Forms.RadioButton();
      this.tagList = new System.Windows.Forms.TextBox();
      this.addTagRange = new System.Windows.Forms.RadioButton();
      this.fromLabel = new System.Windows.Forms.Label();
      this.from = new System.Windows.Forms.TextBox();
      this.toLabel = new System.Windows.Forms.Label();
      this.to = new System.Windows.Forms.TextBox();
      this.addTagsButton = new System.Windows.Forms.Button();
      this.closeButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      //
      // addOneTag
      //
      this.addOneTag.AutoSize = true;
      this.addOneTag.Checked = true;
      this.addOneTag.Location = new System.Drawing.Point(13, 13);
      this.addOneTag.Name = "addOneTag";
      this.addOneTag.Size = new System.Drawing.Size(86, 17);
      this.addOneTag.TabIndex = 0;
      this.addOneTag.TabStop = true;
      this.addOneTag.Text = "Add one tag:";
      this.addOneTag.UseVisualStyleBackColor = true;
      this.addOneTag.CheckedChanged += new System.EventHandler(this.OnSelectionChanged);
      //
      // singleTag
      //
      this.singleTag.Location = new System.Drawing.Point(159, 11);
      this.singleTag.Name = "singleTag";
      this.singleTag.Size = new System.Drawing.Size(100, 20);
      this.singleTag.TabIndex = 1;
      this.singleTag.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidatingSingleTag);
      //
      // addListOfTags
      //
      this.addListOfTags.AutoSize = true;
      this.addListOfTags.Location = new System.Drawing.Point(13, 42);
      this.addListOfTags.Name = "addListOfTags";
      this.addListOfTags.Size = new System.Drawing.Size(142, 17);
      this.addListOfTags.TabIndex = 2;
      this.addListOfTags.Text = "Add a list of tags (x, y, z):";
      this.addListOfTags.UseVisualStyleBackColor = true;
      this.addListOfTags.CheckedChanged += new System.EventHandler(this.OnSelectionChanged);
      //
      // tagList
      //
      this.tagList.Location = new System.Drawing.Point(159, 39);
      this.tagList.Name = "tagList";
      this.tagList.Size = new System.Drawing.Size(223, 20);
      this.tagList.TabIndex = 3;
      this.tagList.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidatingTagList);
      //
      // addTagRange
      //
      this.addTagRange.AutoSize = true;
      this.addTagRange.Location = new System.Drawing.Point(13, 69);
      this.addTagRange.Name = "addTagRange";
      this.addTagRange.Size = new System.Drawing.Size(121, 17);
      this.addTagRange.TabIndex = 4;
      this.addTagRange.Text = "Add a range of tags:";
      this.addTagRange.UseVisualStyleBackColor = true;
      this.addTagRange.CheckedChanged += new System.EventHandler(this.OnSelectionChanged);
      //
      // fromLabel
      //
      this.fromLabel.AutoSize = true;
      this.fromLabel.Location = new System.Drawing.Point(159, 71);
      this.fromLabel.Name = "fromLabel";
      this.fromLabel.Size = new System.Drawing.Size(27, 13);
      this.fromLabel.TabIndex = 5;
      this.fromLabel.Text = "from";
      //
      // from
      //
      this.from.Location = new System.Drawing.Point(191, 67);
      this.from.Name = "from";
      this.from.Size = new System.Drawing.Size(79, 20);
      this.from.TabIndex = 6;
      this.from.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidatingFrom);
      //
      // toLabel
      //
      this.toLabel.AutoSize = true;
      this.toLabel.Location = new System.Drawing.Point(280, 71);
      this.toLabel.Name = "toLabel";
      this.toLabel.Size = new System.Drawing.Size(16, 13);
      this.toLabel.TabIndex = 7;
      this.toLabel.Text = "to";
      //
      // to
      //
      this.to.Location = new System.Drawing.Point(302, 67);
      this.to.Name = "to";
      this.to.Size = new System.Drawing.Size(79, 20);
      this.to.TabIndex = 8;
      this.to.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidatingTo);
      //
      // addTagsButton
      //
      this.addTagsButton.Location = new System.Drawing.Point(225, 105);
      this.addTagsButton.Name = "addTagsButton";
      this.addTagsButton.Size = new System.Drawing.Size(75, 23);
      this.addTagsButton.TabIndex = 9;
      this.addTagsButton.Text = "Add Tag(s)";
      this.addTagsButton.UseVisualStyleBackColor = true;
      this.addTagsButton.Click += new System.EventHandler(this.OnAddTags);
      //
      // closeButton
      //
      this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.closeButton.Location = new System.Drawing.Point(306, 105);
      this.closeButton.Name = "closeButton";
      this.closeButton.Size = new System.Drawing.Size(75, 23);
      this.closeButton.TabIndex = 10;
      this.closeButton.Text = "Close";
      this.closeButton.UseVisualStyleBackColor = true;
      //
      // BrinenoAddTagsForm
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(396, 136);
      this.ControlBox = false;
      this.Controls.Add(this.closeButton);
      this.Controls.Add(this.addTagsButton);
      this.Controls.Add(this.to);
      this.Controls.Add(this.toLabel);
      this.Controls.Add(this.from);
      this.Controls.Add(this.fromLabel);
      this.Controls.Add(this.addTagRange);
      this.Controls.Add(this.tagList);
      this.Controls.Add(this.addListOfTags);
      this.Controls.Add(this.singleTag);
      this.Controls.Add(this.addOneTag);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "BrinenoAddTagsForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Add Tag(s)";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region Data Members

    internal System.Windows.Forms.RadioButton addOneTag;
    internal System.Windows.Forms.TextBox singleTag;
    internal System.Windows.Forms.RadioButton addListOfTags;
    internal System.Windows.Forms.TextBox tagList;
    internal System.Windows.Forms.RadioButton addTagRange;
    internal System.Windows.Forms.TextBox from;
    internal System.Windows.Forms.TextBox to;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label fromLabel;
    private System.Windows.Forms.Label toLabel;
    private System.Windows.Forms.Button addTagsButton;
    private System.Windows.Forms.Button closeButton;

    #endregion
  }
}
