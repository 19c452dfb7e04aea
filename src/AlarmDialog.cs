/*
 * Shows one alarm and lets the operator acknowledge and clear it through the session. The
 * constructor stores the session, layout and alarm. OnLoad fills in the description, comments,
 * canned responses and operator instructions, and decides which of the two action buttons is
 * enabled. Typing or picking a comment enables the button that a required report was holding back.
 * The two button handlers call Session.AckAlarm or ClearAlarm as the layout's AckOperation and
 * ClearOperation direct.
 */
using CaldaVan.ISTree;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.ISMessaging;

namespace CaldaVan.DesktopClient
{
	public class AlarmDialog : Form
	{
		// components
		private IContainer components;

		// visuals
		private Label alarmDescriptionLabel;
		private TextBox alarmDescription;
		private GroupBox operatorInstructionsGroup;
		private TextBox operatorInstructions;
		private Button speakButton;
		private GroupBox responseCommentsGroup;
		private TextBox comments;
		private Button nextCommentButton;
		private Button previousCommentButton;
		private ListBox commentsListBox;
		private Button ackClearButton1;
		private Button ackClearButton2;
		private Button closeButton;
		private Button forgiveAPBViolationButton;
		private Button viewCardRecordButton;

		public SessionInfo Session { get; set; }
		public ISIMLayout IMLayout { get; set; }
		public AlarmData Alarm { get; set; }

		// ctor
		public AlarmDialog(SessionInfo session, ISIMLayout imLayout, AlarmData alarm)
		{
			InitializeComponent();
			Session = session;
			IMLayout = imLayout;
			Alarm = alarm;
		}

		// message handlers
		private void OnLoad(object sender, System.EventArgs e)
		{
			alarmDescription.Text = Alarm.Description;
			comments.Text = Alarm.Comments;
			// Existing comments lock the comment box, and the canned list and its navigation
			// buttons follow that lock.
			comments.Enabled = Alarm.Comments.Length == 0;
			commentsListBox.Enabled = comments.Enabled;
			previousCommentButton.Enabled = comments.Enabled;
			nextCommentButton.Enabled = comments.Enabled;

			viewCardRecordButton.Visible = !string.IsNullOrEmpty(Alarm.Card);

			foreach (string s in IMLayout.ResponseComments)
			{
				commentsListBox.Items.Add(s);
			}

			ackClearButton1.Text = IMLayout.AckButtonText;
			ackClearButton2.Text = IMLayout.ClearButtonText;

			// These states are set after the comment text is assigned, so they override whatever
			// OnCommentsChanged set during loading. For example, with a report required and no
			// comments, both buttons stay disabled until text is entered. With an ack pending and
			// comments present, only button 1 is enabled.
			bool needComment = Alarm.ReportRequired && Alarm.Comments.Length == 0;
			ackClearButton1.Enabled = Alarm.AckRequired && !Alarm.Acked && !needComment;
			ackClearButton2.Enabled = !ackClearButton1.Enabled && !needComment;

			// Instructions come from the project node matched by PointID; if none is found or it
			// is not an ISIOPoint, the box stays empty.
			ISIOPoint p = Session.Project.FindNodeByID(Alarm.PointID) as ISIOPoint;
			if (p != null)
			{
				operatorInstructions.Text = p.OperatorInstructions;
			}
		}

		private void OnSpeak (object sender, System.EventArgs e)
		{
		}

		private void OnPreviousComment(object sender, System.EventArgs e)
		{
			// Moves up only when a row exists above the selection, so with no selection (-1)
			// nothing happens.
			if (commentsListBox.Items.Count > 0 && commentsListBox.SelectedIndex > 0)
			{
				commentsListBox.SelectedIndex--;
			}
		}

		private void OnNextComment(object sender, System.EventArgs e)
		{
			// With three items, index -1 moves to 0, and index 2 stays put.
			if (commentsListBox.Items.Count > 0 && (commentsListBox.SelectedIndex < commentsListBox.Items.Count - 1))
			{
				commentsListBox.SelectedIndex++;
			}
		}

		private void OnAckClearButton1(object sender, System.EventArgs e)
		{
			Session.AckAlarm(Alarm.AlarmID, comments.Text);
			// AckOperation values above AckComment also clear in the same click; otherwise the
			// dialog hands over to the clear button.
			if (IMLayout.AckOperation > AckOperation.AckComment)
			{
				bool ignored1, ignored2, ignored3;
				Session.ClearAlarm(Alarm.AlarmID, comments.Text, out ignored1, out ignored2, out ignored3);
			}
			else
			{
				ackClearButton1.Enabled = false;
				ackClearButton2.Enabled = true;
			}

			if (IMLayout.AckOperation == AckOperation.AckComment || IMLayout.AckOperation == AckOperation.AckCommentClear)
			{
				Close();
			}
		}

		private void OnAckClearButton2(object sender, System.EventArgs e)
		{
			// Ignore makes the clear button do nothing; the three out flags from ClearAlarm are
			// discarded.
			if (IMLayout.ClearOperation != ClearOperation.Ignore)
			{
				bool ignored1, ignored2, ignored3;
				Session.ClearAlarm(Alarm.AlarmID, comments.Text, out ignored1, out ignored2, out ignored3);
				if (IMLayout.ClearOperation == ClearOperation.ClearComment)
				{
					Close();
				}
				else
				{
					ackClearButton2.Enabled = false;
				}
			}
		}

		private void OnClose(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OnCommentsSelectionChanged(object sender, System.EventArgs e)
		{
			// Copies the chosen canned response into the comment box, which raises
			// OnCommentsChanged.
			comments.Text = commentsListBox.Items[commentsListBox.SelectedIndex].ToString();
		}

		private void OnCommentsChanged(object sender, System.EventArgs e)
		{
			if (Alarm.ReportRequired)
			{
				string s = comments.Text.Trim();
				// An alarm that is already acknowledged waits for the clear button (button 2).
				if (!Alarm.AckRequired || Alarm.Acked)
				{
					ackClearButton2.Enabled = (s.Length > 0);
				}
				else
				{
					ackClearButton1.Enabled = (s.Length > 0);
				}
			}
		}

		private void OnViewCardRecord(object sender, EventArgs e)
		{
			// The access management view is opened on the main form before it is asked for this
			// alarm's card record.
			DesktopClientForm.MainForm.OnAccessManagementView(this, e);
			DesktopClientForm.MainForm.AccessManagementView.OnViewCardRecord(Alarm);
			Close();
		}

		private void OnForgiveAPBViolation(object sender, System.EventArgs e)
		{
		}

		#region Component Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.alarmDescriptionLabel = new System.Windows.Forms.Label();
			this.alarmDescription = new System.Windows.Forms.TextBox();
			this.operatorInstructionsGroup = new System.Windows.Forms.GroupBox();
			this.operatorInstructions = new System.Windows.Forms.TextBox();
			this.speakButton = new System.Windows.Forms.Button();
			this.responseCommentsGroup = new System.Windows.Forms.GroupBox();
			this.commentsListBox = new System.Windows.Forms.ListBox();
			this.previousCommentButton = new System.Windows.Forms.Button();
			this.nextCommentButton = new System.Windows.Forms.Button();
			this.comments = new System.Windows.Forms.TextBox();
			this.ackClearButton1 = new System.Windows.Forms.Button();
			this.ackClearButton2 = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.forgiveAPBViolationButton = new System.Windows.Forms.Button();
			this.viewCardRecordButton = new System.Windows.Forms.Button();
			this.operatorInstructionsGroup.SuspendLayout();
			this.responseCommentsGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// alarmDescriptionLabel
			// 
			this.alarmDescriptionLabel.AutoSize = true;
			this.alarmDescriptionLabel.Location = new System.Drawing.Point(13, 13);
			this.alarmDescriptionLabel.Name = "alarmDescriptionLabel";
			this.alarmDescriptionLabel.Size = new System.Drawing.Size(92, 13);
			this.alarmDescriptionLabel.TabIndex = 0;
			this.alarmDescriptionLabel.Text = "Alarm Description:";
			// 
			// alarmDescription
			// 
			this.alarmDescription.Enabled = false;
			this.alarmDescription.Location = new System.Drawing.Point(112, 9);
			this.alarmDescription.Name = "alarmDescription";
			this.alarmDescription.Size = new System.Drawing.Size(396, 20);
			this.alarmDescription.TabIndex = 1;
			// 
			// operatorInstructionsGroup
			// 
			this.operatorInstructionsGroup.Controls.Add(this.operatorInstructions);
			this.operatorInstructionsGroup.Controls.Add(this.speakButton);
			this.operatorInstructionsGroup.Location = new System.Drawing.Point(10, 40);
			this.operatorInstructionsGroup.Name = "operatorInstructionsGroup";
			this.operatorInstructionsGroup.Size = new System.Drawing.Size(507, 121);
			this.operatorInstructionsGroup.TabIndex = 2;
			this.operatorInstructionsGroup.TabStop = false;
			this.operatorInstructionsGroup.Text = "Operator Instructions";
			// 
			// operatorInstructions
			// 
			this.operatorInstructions.Enabled = false;
			this.operatorInstructions.Location = new System.Drawing.Point(102, 20);
			this.operatorInstructions.Multiline = true;
			this.operatorInstructions.Name = "operatorInstructions";
			this.operatorInstructions.Size = new System.Drawing.Size(396, 90);
			this.operatorInstructions.TabIndex = 1;
			// 
			// speakButton
			// 
			this.speakButton.Location = new System.Drawing.Point(12, 45);
			this.speakButton.Name = "speakButton";
			this.speakButton.Size = new System.Drawing.Size(75, 41);
			this.speakButton.TabIndex = 0;
			this.speakButton.Text = "Speak";
			this.speakButton.UseVisualStyleBackColor = true;
			this.speakButton.Click += new System.EventHandler(this.OnSpeak);
			// 
			// responseCommentsGroup
			// 
			this.responseCommentsGroup.Controls.Add(this.comments);
			this.responseCommentsGroup.Controls.Add(this.nextCommentButton);
			this.responseCommentsGroup.Controls.Add(this.previousCommentButton);
			this.responseCommentsGroup.Controls.Add(this.commentsListBox);
			this.responseCommentsGroup.Location = new System.Drawing.Point(10, 169);
			this.responseCommentsGroup.Name = "responseCommentsGroup";
			this.responseCommentsGroup.Size = new System.Drawing.Size(507, 168);
			this.responseCommentsGroup.TabIndex = 3;
			this.responseCommentsGroup.TabStop = false;
			this.responseCommentsGroup.Text = "Response Comments";
			// 
			// commentsListBox
			// 
			this.commentsListBox.FormattingEnabled = true;
			this.commentsListBox.Location = new System.Drawing.Point(9, 19);
			this.commentsListBox.Name = "commentsListBox";
			this.commentsListBox.Size = new System.Drawing.Size(411, 82);
			this.commentsListBox.TabIndex = 0;
			this.commentsListBox.SelectedIndexChanged += new System.EventHandler(this.OnCommentsSelectionChanged);
			// 
			// previousCommentButton
			// 
			this.previousCommentButton.Location = new System.Drawing.Point(426, 19);
			this.previousCommentButton.Name = "previousCommentButton";
			this.previousCommentButton.Size = new System.Drawing.Size(75, 41);
			this.previousCommentButton.TabIndex = 2;
			this.previousCommentButton.Text = "Previous Comment";
			this.previousCommentButton.UseVisualStyleBackColor = true;
			this.previousCommentButton.Click += new System.EventHandler(this.OnPreviousComment);
			// 
			// nextCommentButton
			// 
			this.nextCommentButton.Location = new System.Drawing.Point(426, 60);
			this.nextCommentButton.Name = "nextCommentButton";
			this.nextCommentButton.Size = new System.Drawing.Size(75, 41);
			this.nextCommentButton.TabIndex = 3;
			this.nextCommentButton.Text = "Next Comment";
			this.nextCommentButton.UseVisualStyleBackColor = true;
			this.nextCommentButton.Click += new System.EventHandler(this.OnNextComment);
			// 
			// comments
			// 
			this.comments.Location = new System.Drawing.Point(9, 108);
			this.comments.Multiline = true;
			this.comments.Name = "comments";
			this.comments.Size = new System.Drawing.Size(492, 51);
			this.comments.TabIndex = 4;
			this.comments.TextChanged += new System.EventHandler(this.OnCommentsChanged);
			// 
			// ackClearButton1
			// 
			this.ackClearButton1.Location = new System.Drawing.Point(10, 345);
			this.ackClearButton1.Name = "ackClearButton1";
			this.ackClearButton1.Size = new System.Drawing.Size(75, 41);
			this.ackClearButton1.TabIndex = 2;
			this.ackClearButton1.UseVisualStyleBackColor = true;
			this.ackClearButton1.Click += new System.EventHandler(this.OnAckClearButton1);
			// 
			// ackClearButton2
			// 
			this.ackClearButton2.Location = new System.Drawing.Point(91, 345);
			this.ackClearButton2.Name = "ackClearButton2";
			this.ackClearButton2.Size = new System.Drawing.Size(75, 41);
			this.ackClearButton2.TabIndex = 4;
			this.ackClearButton2.UseVisualStyleBackColor = true;
			this.ackClearButton2.Click += new System.EventHandler(this.OnAckClearButton2);
			// 
			// closeButton
			// 
			this.closeButton.Location = new System.Drawing.Point(442, 343);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 41);
			this.closeButton.TabIndex = 5;
			this.closeButton.Text = "Close";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new System.EventHandler(this.OnClose);
			// 
			// forgiveAPBViolationButton
			// 
			this.forgiveAPBViolationButton.Location = new System.Drawing.Point(173, 344);
			this.forgiveAPBViolationButton.Name = "forgiveAPBViolationButton";
			this.forgiveAPBViolationButton.Size = new System.Drawing.Size(143, 41);
			this.forgiveAPBViolationButton.TabIndex = 6;
			this.forgiveAPBViolationButton.Text = "Forgive Antipassback Violation";
			this.forgiveAPBViolationButton.UseVisualStyleBackColor = true;
			this.forgiveAPBViolationButton.Visible = false;
			this.forgiveAPBViolationButton.Click += new System.EventHandler(this.OnForgiveAPBViolation);
			// 
			// viewCardRecordButton
			// 
			this.viewCardRecordButton.Location = new System.Drawing.Point(322, 344);
			this.viewCardRecordButton.Name = "viewCardRecordButton";
			this.viewCardRecordButton.Size = new System.Drawing.Size(75, 41);
			this.viewCardRecordButton.TabIndex = 7;
			this.viewCardRecordButton.Text = "View Card Record";
			this.viewCardRecordButton.UseVisualStyleBackColor = true;
			this.viewCardRecordButton.Visible = false;
			this.viewCardRecordButton.Click += new System.EventHandler(this.OnViewCardRecord);
			// 
			// AlarmDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(527, 395);
			this.ControlBox = false;
			this.Controls.Add(this.viewCardRecordButton);
			this.Controls.Add(this.forgiveAPBViolationButton);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.ackClearButton2);
			this.Controls.Add(this.ackClearButton1);
			this.Controls.Add(this.responseCommentsGroup);
			this.Controls.Add(this.operatorInstructionsGroup);
			this.Controls.Add(this.alarmDescription);
			this.Controls.Add(this.alarmDescriptionLabel);
			this.Name = "AlarmDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Alarm Acknowledge/Clear";
			this.Load += new System.EventHandler(this.OnLoad);
			this.operatorInstructionsGroup.ResumeLayout(false);
			this.operatorInstructionsGroup.PerformLayout();
			this.responseCommentsGroup.ResumeLayout(false);
			this.responseCommentsGroup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
