namespace CaldaVan.DesktopClient
{
	partial class EditScreenObject
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.propertiesPage = new System.Windows.Forms.TabPage();
			this.hoverText = new CaldaVan.PropertyPageEditor.DropBox();
			this.hoverTextLabel = new System.Windows.Forms.Label();
			this.hoverObject = new CaldaVan.PropertyPageEditor.DropBox();
			this.hoverObjectLabel = new System.Windows.Forms.Label();
			this.alarmLocationsGroup = new System.Windows.Forms.GroupBox();
			this.inactiveImage = new CaldaVan.PropertyPageEditor.DropBox();
			this.inactiveImageLabel = new System.Windows.Forms.Label();
			this.activeImage = new CaldaVan.PropertyPageEditor.DropBox();
			this.activeImageLabel = new System.Windows.Forms.Label();
			this.endingLocation = new System.Windows.Forms.NumericUpDown();
			this.endingLocationLabel = new System.Windows.Forms.Label();
			this.startingLocation = new System.Windows.Forms.NumericUpDown();
			this.startingLocationLabel = new System.Windows.Forms.Label();
			this.alarmZone = new CaldaVan.PropertyPageEditor.DropBox();
			this.alarmZoneLabel = new System.Windows.Forms.Label();
			this.notes = new System.Windows.Forms.TextBox();
			this.notesLabel = new System.Windows.Forms.Label();
			this.displaySetup = new System.Windows.Forms.GroupBox();
			this.deletePointButton = new System.Windows.Forms.Button();
			this.addPointButton = new System.Windows.Forms.Button();
			this.lineStyle = new System.Windows.Forms.ComboBox();
			this.lineStyleLabel = new System.Windows.Forms.Label();
			this.frameStyle = new System.Windows.Forms.ComboBox();
			this.frameStyleLabel = new System.Windows.Forms.Label();
			this.location = new System.Windows.Forms.GroupBox();
			this.pointGrid = new System.Windows.Forms.DataGridView();
			this.xOffsetColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.yOffsetColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.height = new System.Windows.Forms.NumericUpDown();
			this.heightLabel = new System.Windows.Forms.Label();
			this.width = new System.Windows.Forms.NumericUpDown();
			this.widthLabel = new System.Windows.Forms.Label();
			this.yPosition = new System.Windows.Forms.NumericUpDown();
			this.yPositionLabel = new System.Windows.Forms.Label();
			this.xPosition = new System.Windows.Forms.NumericUpDown();
			this.xPositionLabel = new System.Windows.Forms.Label();
			this.attributes = new System.Windows.Forms.GroupBox();
			this.lockWindow = new System.Windows.Forms.CheckBox();
			this.lockWindowLabel = new System.Windows.Forms.Label();
			this.freezeEdit = new System.Windows.Forms.CheckBox();
			this.freezeEditLabel = new System.Windows.Forms.Label();
			this.picture = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel = new System.Windows.Forms.Panel();
			this.id = new System.Windows.Forms.NumericUpDown();
			this.logWhenSelectedLabel = new System.Windows.Forms.Label();
			this.logWhenSelected = new System.Windows.Forms.CheckBox();
			this.userLevel = new System.Windows.Forms.ComboBox();
			this.userLevelLabel = new System.Windows.Forms.Label();
			this.idLabel = new System.Windows.Forms.Label();
			this.name = new System.Windows.Forms.TextBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.statesPage = new System.Windows.Forms.TabPage();
			this.stateProperties = new System.Windows.Forms.GroupBox();
			this.stateHoverText = new CaldaVan.PropertyPageEditor.DropBox();
			this.stateHoverTextLabel = new System.Windows.Forms.Label();
			this.stateHoverObject = new CaldaVan.PropertyPageEditor.DropBox();
			this.stateHoverObjectLabel = new System.Windows.Forms.Label();
			this.popUpY = new System.Windows.Forms.NumericUpDown();
			this.lockObject = new System.Windows.Forms.CheckBox();
			this.yLabel = new System.Windows.Forms.Label();
			this.stateName = new System.Windows.Forms.TextBox();
			this.popUpX = new System.Windows.Forms.NumericUpDown();
			this.stateNameLabel = new System.Windows.Forms.Label();
			this.xLabel = new System.Windows.Forms.Label();
			this.labelProperties = new System.Windows.Forms.GroupBox();
			this.shadowButton = new System.Windows.Forms.Button();
			this.fontButton = new System.Windows.Forms.Button();
			this.vJustification = new System.Windows.Forms.ComboBox();
			this.hJustification = new System.Windows.Forms.ComboBox();
			this.vJustificationLabel = new System.Windows.Forms.Label();
			this.hJustificationLabel = new System.Windows.Forms.Label();
			this.labelObject = new CaldaVan.PropertyPageEditor.DropBox();
			this.labelObjectLabel = new System.Windows.Forms.Label();
			this.label = new System.Windows.Forms.TextBox();
			this.displayProperties = new System.Windows.Forms.GroupBox();
			this.stretch = new System.Windows.Forms.CheckBox();
			this.effectsButton = new System.Windows.Forms.Button();
			this.flashToState = new System.Windows.Forms.ComboBox();
			this.flashRate = new System.Windows.Forms.NumericUpDown();
			this.flashRateLabel = new System.Windows.Forms.Label();
			this.flashToLabel = new System.Windows.Forms.Label();
			this.rotation = new System.Windows.Forms.NumericUpDown();
			this.rotationLabel = new System.Windows.Forms.Label();
			this.image = new CaldaVan.PropertyPageEditor.DropBox();
			this.imageLabel = new System.Windows.Forms.Label();
			this.stateDisplay = new System.Windows.Forms.Panel();
			this.statesPanel = new System.Windows.Forms.Panel();
			this.statesGrid = new System.Windows.Forms.DataGridView();
			this.stateControlPanel = new System.Windows.Forms.Panel();
			this.gotoFirstButton = new System.Windows.Forms.Button();
			this.gotoLast = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.insertState = new System.Windows.Forms.Button();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.propertiesPage.SuspendLayout();
			this.alarmLocationsGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.endingLocation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startingLocation)).BeginInit();
			this.displaySetup.SuspendLayout();
			this.location.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pointGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.height)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.width)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xPosition)).BeginInit();
			this.attributes.SuspendLayout();
			this.picture.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.id)).BeginInit();
			this.statesPage.SuspendLayout();
			this.stateProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.popUpY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popUpX)).BeginInit();
			this.labelProperties.SuspendLayout();
			this.displayProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.flashRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rotation)).BeginInit();
			this.statesPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statesGrid)).BeginInit();
			this.stateControlPanel.SuspendLayout();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.propertiesPage);
			this.tabControl.Controls.Add(this.statesPage);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(592, 692);
			this.tabControl.TabIndex = 0;
			// 
			// propertiesPage
			// 
			this.propertiesPage.Controls.Add(this.hoverText);
			this.propertiesPage.Controls.Add(this.hoverTextLabel);
			this.propertiesPage.Controls.Add(this.hoverObject);
			this.propertiesPage.Controls.Add(this.hoverObjectLabel);
			this.propertiesPage.Controls.Add(this.alarmLocationsGroup);
			this.propertiesPage.Controls.Add(this.notes);
			this.propertiesPage.Controls.Add(this.notesLabel);
			this.propertiesPage.Controls.Add(this.displaySetup);
			this.propertiesPage.Controls.Add(this.id);
			this.propertiesPage.Controls.Add(this.logWhenSelectedLabel);
			this.propertiesPage.Controls.Add(this.logWhenSelected);
			this.propertiesPage.Controls.Add(this.userLevel);
			this.propertiesPage.Controls.Add(this.userLevelLabel);
			this.propertiesPage.Controls.Add(this.idLabel);
			this.propertiesPage.Controls.Add(this.name);
			this.propertiesPage.Controls.Add(this.nameLabel);
			this.propertiesPage.Location = new System.Drawing.Point(4, 22);
			this.propertiesPage.Name = "propertiesPage";
			this.propertiesPage.Padding = new System.Windows.Forms.Padding(3);
			this.propertiesPage.Size = new System.Drawing.Size(584, 666);
			this.propertiesPage.TabIndex = 0;
			this.propertiesPage.Text = "Properties";
			this.propertiesPage.UseVisualStyleBackColor = true;
			// 
			// hoverText
			// 
			this.hoverText.AllowDrop = true;
			this.hoverText.Location = new System.Drawing.Point(356, 321);
			this.hoverText.Name = "hoverText";
			this.hoverText.ReadOnly = true;
			this.hoverText.Session = null;
			this.hoverText.Size = new System.Drawing.Size(189, 20);
			this.hoverText.TabIndex = 14;
			this.hoverText.Value = null;
			// 
			// hoverTextLabel
			// 
			this.hoverTextLabel.AutoSize = true;
			this.hoverTextLabel.Location = new System.Drawing.Point(282, 325);
			this.hoverTextLabel.Name = "hoverTextLabel";
			this.hoverTextLabel.Size = new System.Drawing.Size(63, 13);
			this.hoverTextLabel.TabIndex = 13;
			this.hoverTextLabel.Text = "Hover Text:";
			// 
			// hoverObject
			// 
			this.hoverObject.AllowDrop = true;
			this.hoverObject.Location = new System.Drawing.Point(81, 321);
			this.hoverObject.Name = "hoverObject";
			this.hoverObject.ReadOnly = true;
			this.hoverObject.Session = null;
			this.hoverObject.Size = new System.Drawing.Size(189, 20);
			this.hoverObject.TabIndex = 11;
			this.hoverObject.Value = null;
			// 
			// hoverObjectLabel
			// 
			this.hoverObjectLabel.AutoSize = true;
			this.hoverObjectLabel.Location = new System.Drawing.Point(7, 325);
			this.hoverObjectLabel.Name = "hoverObjectLabel";
			this.hoverObjectLabel.Size = new System.Drawing.Size(73, 13);
			this.hoverObjectLabel.TabIndex = 10;
			this.hoverObjectLabel.Text = "Hover Object:";
			// 
			// alarmLocationsGroup
			// 
			this.alarmLocationsGroup.Controls.Add(this.inactiveImage);
			this.alarmLocationsGroup.Controls.Add(this.inactiveImageLabel);
			this.alarmLocationsGroup.Controls.Add(this.activeImage);
			this.alarmLocationsGroup.Controls.Add(this.activeImageLabel);
			this.alarmLocationsGroup.Controls.Add(this.endingLocation);
			this.alarmLocationsGroup.Controls.Add(this.endingLocationLabel);
			this.alarmLocationsGroup.Controls.Add(this.startingLocation);
			this.alarmLocationsGroup.Controls.Add(this.startingLocationLabel);
			this.alarmLocationsGroup.Controls.Add(this.alarmZone);
			this.alarmLocationsGroup.Controls.Add(this.alarmZoneLabel);
			this.alarmLocationsGroup.Location = new System.Drawing.Point(9, 516);
			this.alarmLocationsGroup.Name = "alarmLocationsGroup";
			this.alarmLocationsGroup.Size = new System.Drawing.Size(538, 112);
			this.alarmLocationsGroup.TabIndex = 12;
			this.alarmLocationsGroup.TabStop = false;
			this.alarmLocationsGroup.Text = "Alarm Locations";
			// 
			// inactiveImage
			// 
			this.inactiveImage.AllowDrop = true;
			this.inactiveImage.Location = new System.Drawing.Point(358, 45);
			this.inactiveImage.Name = "inactiveImage";
			this.inactiveImage.ReadOnly = true;
			this.inactiveImage.Session = null;
			this.inactiveImage.Size = new System.Drawing.Size(169, 20);
			this.inactiveImage.TabIndex = 9;
			this.inactiveImage.Value = null;
			// 
			// inactiveImageLabel
			// 
			this.inactiveImageLabel.AutoSize = true;
			this.inactiveImageLabel.Location = new System.Drawing.Point(276, 49);
			this.inactiveImageLabel.Name = "inactiveImageLabel";
			this.inactiveImageLabel.Size = new System.Drawing.Size(80, 13);
			this.inactiveImageLabel.TabIndex = 8;
			this.inactiveImageLabel.Text = "Inactive Image:";
			// 
			// activeImage
			// 
			this.activeImage.AllowDrop = true;
			this.activeImage.Location = new System.Drawing.Point(358, 20);
			this.activeImage.Name = "activeImage";
			this.activeImage.ReadOnly = true;
			this.activeImage.Session = null;
			this.activeImage.Size = new System.Drawing.Size(169, 20);
			this.activeImage.TabIndex = 7;
			this.activeImage.Value = null;
			// 
			// activeImageLabel
			// 
			this.activeImageLabel.AutoSize = true;
			this.activeImageLabel.Location = new System.Drawing.Point(284, 24);
			this.activeImageLabel.Name = "activeImageLabel";
			this.activeImageLabel.Size = new System.Drawing.Size(72, 13);
			this.activeImageLabel.TabIndex = 6;
			this.activeImageLabel.Text = "Active Image:";
			// 
			// endingLocation
			// 
			this.endingLocation.Location = new System.Drawing.Point(141, 70);
			this.endingLocation.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.endingLocation.Name = "endingLocation";
			this.endingLocation.Size = new System.Drawing.Size(63, 20);
			this.endingLocation.TabIndex = 5;
			// 
			// endingLocationLabel
			// 
			this.endingLocationLabel.AutoSize = true;
			this.endingLocationLabel.Location = new System.Drawing.Point(45, 74);
			this.endingLocationLabel.Name = "endingLocationLabel";
			this.endingLocationLabel.Size = new System.Drawing.Size(87, 13);
			this.endingLocationLabel.TabIndex = 4;
			this.endingLocationLabel.Text = "Ending Location:";
			// 
			// startingLocation
			// 
			this.startingLocation.Location = new System.Drawing.Point(141, 45);
			this.startingLocation.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.startingLocation.Name = "startingLocation";
			this.startingLocation.Size = new System.Drawing.Size(63, 20);
			this.startingLocation.TabIndex = 3;
			// 
			// startingLocationLabel
			// 
			this.startingLocationLabel.AutoSize = true;
			this.startingLocationLabel.Location = new System.Drawing.Point(45, 49);
			this.startingLocationLabel.Name = "startingLocationLabel";
			this.startingLocationLabel.Size = new System.Drawing.Size(90, 13);
			this.startingLocationLabel.TabIndex = 2;
			this.startingLocationLabel.Text = "Starting Location:";
			// 
			// alarmZone
			// 
			this.alarmZone.AllowDrop = true;
			this.alarmZone.Location = new System.Drawing.Point(86, 19);
			this.alarmZone.Name = "alarmZone";
			this.alarmZone.ReadOnly = true;
			this.alarmZone.Session = null;
			this.alarmZone.Size = new System.Drawing.Size(169, 20);
			this.alarmZone.TabIndex = 1;
			this.alarmZone.Value = null;
			this.alarmZone.TextAlignChanged += new System.EventHandler(this.OnAlarmZoneChanged);
			// 
			// alarmZoneLabel
			// 
			this.alarmZoneLabel.AutoSize = true;
			this.alarmZoneLabel.Location = new System.Drawing.Point(12, 23);
			this.alarmZoneLabel.Name = "alarmZoneLabel";
			this.alarmZoneLabel.Size = new System.Drawing.Size(64, 13);
			this.alarmZoneLabel.TabIndex = 0;
			this.alarmZoneLabel.Text = "Alarm Zone:";
			// 
			// notes
			// 
			this.notes.Location = new System.Drawing.Point(8, 368);
			this.notes.Multiline = true;
			this.notes.Name = "notes";
			this.notes.Size = new System.Drawing.Size(539, 139);
			this.notes.TabIndex = 11;
			// 
			// notesLabel
			// 
			this.notesLabel.AutoSize = true;
			this.notesLabel.Location = new System.Drawing.Point(8, 350);
			this.notesLabel.Name = "notesLabel";
			this.notesLabel.Size = new System.Drawing.Size(38, 13);
			this.notesLabel.TabIndex = 10;
			this.notesLabel.Text = "Notes:";
			// 
			// displaySetup
			// 
			this.displaySetup.Controls.Add(this.deletePointButton);
			this.displaySetup.Controls.Add(this.addPointButton);
			this.displaySetup.Controls.Add(this.lineStyle);
			this.displaySetup.Controls.Add(this.lineStyleLabel);
			this.displaySetup.Controls.Add(this.frameStyle);
			this.displaySetup.Controls.Add(this.frameStyleLabel);
			this.displaySetup.Controls.Add(this.location);
			this.displaySetup.Controls.Add(this.attributes);
			this.displaySetup.Controls.Add(this.picture);
			this.displaySetup.Location = new System.Drawing.Point(8, 76);
			this.displaySetup.Name = "displaySetup";
			this.displaySetup.Size = new System.Drawing.Size(539, 239);
			this.displaySetup.TabIndex = 9;
			this.displaySetup.TabStop = false;
			this.displaySetup.Text = "Display Setup";
			// 
			// deletePointButton
			// 
			this.deletePointButton.Location = new System.Drawing.Point(453, 202);
			this.deletePointButton.Name = "deletePointButton";
			this.deletePointButton.Size = new System.Drawing.Size(54, 23);
			this.deletePointButton.TabIndex = 8;
			this.deletePointButton.Text = "Delete";
			this.deletePointButton.UseVisualStyleBackColor = true;
			this.deletePointButton.Click += new System.EventHandler(this.OnDeletePoint);
			// 
			// addPointButton
			// 
			this.addPointButton.Location = new System.Drawing.Point(387, 202);
			this.addPointButton.Name = "addPointButton";
			this.addPointButton.Size = new System.Drawing.Size(54, 23);
			this.addPointButton.TabIndex = 7;
			this.addPointButton.Text = "Add";
			this.addPointButton.UseVisualStyleBackColor = true;
			this.addPointButton.Click += new System.EventHandler(this.OnAddPoint);
			// 
			// lineStyle
			// 
			this.lineStyle.FormattingEnabled = true;
			this.lineStyle.Items.AddRange(new object[] {
            "Solid",
            "Dash",
            "Dot",
            "DashDot",
            "DashDotDot"});
			this.lineStyle.Location = new System.Drawing.Point(80, 212);
			this.lineStyle.Name = "lineStyle";
			this.lineStyle.Size = new System.Drawing.Size(111, 21);
			this.lineStyle.TabIndex = 6;
			this.lineStyle.SelectedIndexChanged += new System.EventHandler(this.OnLineStyleChanged);
			// 
			// lineStyleLabel
			// 
			this.lineStyleLabel.AutoSize = true;
			this.lineStyleLabel.Location = new System.Drawing.Point(18, 216);
			this.lineStyleLabel.Name = "lineStyleLabel";
			this.lineStyleLabel.Size = new System.Drawing.Size(56, 13);
			this.lineStyleLabel.TabIndex = 5;
			this.lineStyleLabel.Text = "Line Style:";
			// 
			// frameStyle
			// 
			this.frameStyle.FormattingEnabled = true;
			this.frameStyle.Items.AddRange(new object[] {
            "None",
            "Frame",
            "Rectangle",
            "Rounded Rectangle",
            "Ellipse",
            "Triangle",
            "Diamond",
            "Pentagon",
            "Hexagon",
            "Octagon",
            "Arrow",
            "4-pointed Star",
            "5-pointed Star",
            "Cube",
            "Cylinder",
            "Circle-Slash"});
			this.frameStyle.Location = new System.Drawing.Point(80, 187);
			this.frameStyle.Name = "frameStyle";
			this.frameStyle.Size = new System.Drawing.Size(244, 21);
			this.frameStyle.TabIndex = 4;
			this.frameStyle.SelectedIndexChanged += new System.EventHandler(this.OnFrameStyleChanged);
			// 
			// frameStyleLabel
			// 
			this.frameStyleLabel.AutoSize = true;
			this.frameStyleLabel.Location = new System.Drawing.Point(9, 190);
			this.frameStyleLabel.Name = "frameStyleLabel";
			this.frameStyleLabel.Size = new System.Drawing.Size(65, 13);
			this.frameStyleLabel.TabIndex = 3;
			this.frameStyleLabel.Text = "Frame Style:";
			// 
			// location
			// 
			this.location.Controls.Add(this.pointGrid);
			this.location.Controls.Add(this.height);
			this.location.Controls.Add(this.heightLabel);
			this.location.Controls.Add(this.width);
			this.location.Controls.Add(this.widthLabel);
			this.location.Controls.Add(this.yPosition);
			this.location.Controls.Add(this.yPositionLabel);
			this.location.Controls.Add(this.xPosition);
			this.location.Controls.Add(this.xPositionLabel);
			this.location.Location = new System.Drawing.Point(369, 13);
			this.location.Name = "location";
			this.location.Size = new System.Drawing.Size(159, 165);
			this.location.TabIndex = 2;
			this.location.TabStop = false;
			this.location.Text = "Location";
			// 
			// pointGrid
			// 
			this.pointGrid.AllowUserToAddRows = false;
			this.pointGrid.AllowUserToDeleteRows = false;
			this.pointGrid.AllowUserToResizeColumns = false;
			this.pointGrid.AllowUserToResizeRows = false;
			this.pointGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.pointGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.xOffsetColumn,
            this.yOffsetColumn});
			this.pointGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.pointGrid.Location = new System.Drawing.Point(7, 71);
			this.pointGrid.Name = "pointGrid";
			this.pointGrid.RowHeadersVisible = false;
			this.pointGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.pointGrid.Size = new System.Drawing.Size(142, 112);
			this.pointGrid.TabIndex = 8;
			// 
			// xOffsetColumn
			// 
			this.xOffsetColumn.HeaderText = "X Offset";
			this.xOffsetColumn.Name = "xOffsetColumn";
			this.xOffsetColumn.Width = 69;
			// 
			// yOffsetColumn
			// 
			this.yOffsetColumn.HeaderText = "Y Offset";
			this.yOffsetColumn.Name = "yOffsetColumn";
			this.yOffsetColumn.Width = 69;
			// 
			// height
			// 
			this.height.CausesValidation = false;
			this.height.Location = new System.Drawing.Point(75, 97);
			this.height.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.height.Name = "height";
			this.height.Size = new System.Drawing.Size(74, 20);
			this.height.TabIndex = 7;
			this.height.ValueChanged += new System.EventHandler(this.OnSizeChanged);
			// 
			// heightLabel
			// 
			this.heightLabel.AutoSize = true;
			this.heightLabel.Location = new System.Drawing.Point(31, 99);
			this.heightLabel.Name = "heightLabel";
			this.heightLabel.Size = new System.Drawing.Size(41, 13);
			this.heightLabel.TabIndex = 6;
			this.heightLabel.Text = "Height:";
			// 
			// width
			// 
			this.width.CausesValidation = false;
			this.width.Location = new System.Drawing.Point(75, 71);
			this.width.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.width.Name = "width";
			this.width.Size = new System.Drawing.Size(74, 20);
			this.width.TabIndex = 5;
			this.width.ValueChanged += new System.EventHandler(this.OnSizeChanged);
			// 
			// widthLabel
			// 
			this.widthLabel.AutoSize = true;
			this.widthLabel.Location = new System.Drawing.Point(34, 73);
			this.widthLabel.Name = "widthLabel";
			this.widthLabel.Size = new System.Drawing.Size(38, 13);
			this.widthLabel.TabIndex = 4;
			this.widthLabel.Text = "Width:";
			// 
			// yPosition
			// 
			this.yPosition.CausesValidation = false;
			this.yPosition.Location = new System.Drawing.Point(75, 45);
			this.yPosition.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.yPosition.Minimum = new decimal(new int[] {
            65535,
            0,
            0,
            -2147483648});
			this.yPosition.Name = "yPosition";
			this.yPosition.Size = new System.Drawing.Size(74, 20);
			this.yPosition.TabIndex = 3;
			// 
			// yPositionLabel
			// 
			this.yPositionLabel.AutoSize = true;
			this.yPositionLabel.Location = new System.Drawing.Point(15, 48);
			this.yPositionLabel.Name = "yPositionLabel";
			this.yPositionLabel.Size = new System.Drawing.Size(57, 13);
			this.yPositionLabel.TabIndex = 2;
			this.yPositionLabel.Text = "Y Position:";
			// 
			// xPosition
			// 
			this.xPosition.CausesValidation = false;
			this.xPosition.Location = new System.Drawing.Point(75, 19);
			this.xPosition.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.xPosition.Minimum = new decimal(new int[] {
            65535,
            0,
            0,
            -2147483648});
			this.xPosition.Name = "xPosition";
			this.xPosition.Size = new System.Drawing.Size(74, 20);
			this.xPosition.TabIndex = 1;
			// 
			// xPositionLabel
			// 
			this.xPositionLabel.AutoSize = true;
			this.xPositionLabel.Location = new System.Drawing.Point(15, 22);
			this.xPositionLabel.Name = "xPositionLabel";
			this.xPositionLabel.Size = new System.Drawing.Size(57, 13);
			this.xPositionLabel.TabIndex = 0;
			this.xPositionLabel.Text = "X Position:";
			// 
			// attributes
			// 
			this.attributes.Controls.Add(this.lockWindow);
			this.attributes.Controls.Add(this.lockWindowLabel);
			this.attributes.Controls.Add(this.freezeEdit);
			this.attributes.Controls.Add(this.freezeEditLabel);
			this.attributes.Location = new System.Drawing.Point(188, 13);
			this.attributes.Name = "attributes";
			this.attributes.Size = new System.Drawing.Size(160, 165);
			this.attributes.TabIndex = 1;
			this.attributes.TabStop = false;
			this.attributes.Text = "Attributes";
			// 
			// lockWindow
			// 
			this.lockWindow.AutoSize = true;
			this.lockWindow.Location = new System.Drawing.Point(92, 42);
			this.lockWindow.Name = "lockWindow";
			this.lockWindow.Size = new System.Drawing.Size(15, 14);
			this.lockWindow.TabIndex = 3;
			this.lockWindow.UseVisualStyleBackColor = true;
			this.lockWindow.Visible = false;
			// 
			// lockWindowLabel
			// 
			this.lockWindowLabel.AutoSize = true;
			this.lockWindowLabel.Location = new System.Drawing.Point(11, 42);
			this.lockWindowLabel.Name = "lockWindowLabel";
			this.lockWindowLabel.Size = new System.Drawing.Size(76, 13);
			this.lockWindowLabel.TabIndex = 2;
			this.lockWindowLabel.Text = "Lock Window:";
			this.lockWindowLabel.Visible = false;
			// 
			// freezeEdit
			// 
			this.freezeEdit.AutoSize = true;
			this.freezeEdit.Location = new System.Drawing.Point(92, 21);
			this.freezeEdit.Name = "freezeEdit";
			this.freezeEdit.Size = new System.Drawing.Size(15, 14);
			this.freezeEdit.TabIndex = 1;
			this.freezeEdit.UseVisualStyleBackColor = true;
			// 
			// freezeEditLabel
			// 
			this.freezeEditLabel.AutoSize = true;
			this.freezeEditLabel.Location = new System.Drawing.Point(23, 21);
			this.freezeEditLabel.Name = "freezeEditLabel";
			this.freezeEditLabel.Size = new System.Drawing.Size(63, 13);
			this.freezeEditLabel.TabIndex = 0;
			this.freezeEditLabel.Text = "Freeze Edit:";
			// 
			// picture
			// 
			this.picture.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picture.Controls.Add(this.panel1);
			this.picture.Location = new System.Drawing.Point(9, 23);
			this.picture.Name = "picture";
			this.picture.Size = new System.Drawing.Size(160, 160);
			this.picture.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.panel);
			this.panel1.Location = new System.Drawing.Point(-2, -2);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(160, 160);
			this.panel1.TabIndex = 1;
			// 
			// panel
			// 
			this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel.Location = new System.Drawing.Point(-2, -6);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(160, 160);
			this.panel.TabIndex = 2;
			this.panel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// id
			// 
			this.id.Enabled = false;
			this.id.Location = new System.Drawing.Point(454, 11);
			this.id.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.id.Name = "id";
			this.id.Size = new System.Drawing.Size(93, 20);
			this.id.TabIndex = 8;
			// 
			// logWhenSelectedLabel
			// 
			this.logWhenSelectedLabel.AutoSize = true;
			this.logWhenSelectedLabel.Location = new System.Drawing.Point(343, 44);
			this.logWhenSelectedLabel.Name = "logWhenSelectedLabel";
			this.logWhenSelectedLabel.Size = new System.Drawing.Size(105, 13);
			this.logWhenSelectedLabel.TabIndex = 7;
			this.logWhenSelectedLabel.Text = "Log When Selected:";
			// 
			// logWhenSelected
			// 
			this.logWhenSelected.AutoSize = true;
			this.logWhenSelected.Location = new System.Drawing.Point(454, 43);
			this.logWhenSelected.Name = "logWhenSelected";
			this.logWhenSelected.Size = new System.Drawing.Size(15, 14);
			this.logWhenSelected.TabIndex = 6;
			this.logWhenSelected.UseVisualStyleBackColor = true;
			// 
			// userLevel
			// 
			this.userLevel.FormattingEnabled = true;
			this.userLevel.Location = new System.Drawing.Point(102, 40);
			this.userLevel.Name = "userLevel";
			this.userLevel.Size = new System.Drawing.Size(230, 21);
			this.userLevel.TabIndex = 5;
			// 
			// userLevelLabel
			// 
			this.userLevelLabel.AutoSize = true;
			this.userLevelLabel.Location = new System.Drawing.Point(30, 43);
			this.userLevelLabel.Name = "userLevelLabel";
			this.userLevelLabel.Size = new System.Drawing.Size(61, 13);
			this.userLevelLabel.TabIndex = 4;
			this.userLevelLabel.Text = "User Level:";
			// 
			// idLabel
			// 
			this.idLabel.AutoSize = true;
			this.idLabel.Location = new System.Drawing.Point(427, 13);
			this.idLabel.Name = "idLabel";
			this.idLabel.Size = new System.Drawing.Size(21, 13);
			this.idLabel.TabIndex = 2;
			this.idLabel.Text = "ID:";
			// 
			// name
			// 
			this.name.Location = new System.Drawing.Point(102, 9);
			this.name.Name = "name";
			this.name.Size = new System.Drawing.Size(230, 20);
			this.name.TabIndex = 1;
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new System.Drawing.Point(53, 12);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(38, 13);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "Name:";
			// 
			// statesPage
			// 
			this.statesPage.Controls.Add(this.stateProperties);
			this.statesPage.Controls.Add(this.statesPanel);
			this.statesPage.Location = new System.Drawing.Point(4, 22);
			this.statesPage.Name = "statesPage";
			this.statesPage.Padding = new System.Windows.Forms.Padding(3);
			this.statesPage.Size = new System.Drawing.Size(584, 666);
			this.statesPage.TabIndex = 1;
			this.statesPage.Text = "States";
			this.statesPage.UseVisualStyleBackColor = true;
			// 
			// stateProperties
			// 
			this.stateProperties.Controls.Add(this.stateHoverText);
			this.stateProperties.Controls.Add(this.stateHoverTextLabel);
			this.stateProperties.Controls.Add(this.stateHoverObject);
			this.stateProperties.Controls.Add(this.stateHoverObjectLabel);
			this.stateProperties.Controls.Add(this.popUpY);
			this.stateProperties.Controls.Add(this.lockObject);
			this.stateProperties.Controls.Add(this.yLabel);
			this.stateProperties.Controls.Add(this.stateName);
			this.stateProperties.Controls.Add(this.popUpX);
			this.stateProperties.Controls.Add(this.stateNameLabel);
			this.stateProperties.Controls.Add(this.xLabel);
			this.stateProperties.Controls.Add(this.labelProperties);
			this.stateProperties.Controls.Add(this.displayProperties);
			this.stateProperties.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.stateProperties.Location = new System.Drawing.Point(3, 94);
			this.stateProperties.Name = "stateProperties";
			this.stateProperties.Size = new System.Drawing.Size(578, 569);
			this.stateProperties.TabIndex = 1;
			this.stateProperties.TabStop = false;
			this.stateProperties.Text = "State Properties";
			// 
			// stateHoverText
			// 
			this.stateHoverText.AllowDrop = true;
			this.stateHoverText.Location = new System.Drawing.Point(369, 328);
			this.stateHoverText.Name = "stateHoverText";
			this.stateHoverText.ReadOnly = true;
			this.stateHoverText.Session = null;
			this.stateHoverText.Size = new System.Drawing.Size(189, 20);
			this.stateHoverText.TabIndex = 20;
			this.stateHoverText.Value = null;
			// 
			// stateHoverTextLabel
			// 
			this.stateHoverTextLabel.AutoSize = true;
			this.stateHoverTextLabel.Location = new System.Drawing.Point(295, 332);
			this.stateHoverTextLabel.Name = "stateHoverTextLabel";
			this.stateHoverTextLabel.Size = new System.Drawing.Size(63, 13);
			this.stateHoverTextLabel.TabIndex = 19;
			this.stateHoverTextLabel.Text = "Hover Text:";
			// 
			// stateHoverObject
			// 
			this.stateHoverObject.AllowDrop = true;
			this.stateHoverObject.Location = new System.Drawing.Point(94, 328);
			this.stateHoverObject.Name = "stateHoverObject";
			this.stateHoverObject.ReadOnly = true;
			this.stateHoverObject.Session = null;
			this.stateHoverObject.Size = new System.Drawing.Size(189, 20);
			this.stateHoverObject.TabIndex = 18;
			this.stateHoverObject.Value = null;
			// 
			// stateHoverObjectLabel
			// 
			this.stateHoverObjectLabel.AutoSize = true;
			this.stateHoverObjectLabel.Location = new System.Drawing.Point(20, 332);
			this.stateHoverObjectLabel.Name = "stateHoverObjectLabel";
			this.stateHoverObjectLabel.Size = new System.Drawing.Size(73, 13);
			this.stateHoverObjectLabel.TabIndex = 17;
			this.stateHoverObjectLabel.Text = "Hover Object:";
			// 
			// popUpY
			// 
			this.popUpY.Location = new System.Drawing.Point(444, 299);
			this.popUpY.Maximum = new decimal(new int[] {
            1600,
            0,
            0,
            0});
			this.popUpY.Name = "popUpY";
			this.popUpY.Size = new System.Drawing.Size(63, 20);
			this.popUpY.TabIndex = 15;
			// 
			// lockObject
			// 
			this.lockObject.AutoSize = true;
			this.lockObject.Location = new System.Drawing.Point(482, 23);
			this.lockObject.Name = "lockObject";
			this.lockObject.Size = new System.Drawing.Size(84, 17);
			this.lockObject.TabIndex = 16;
			this.lockObject.Text = "Lock Object";
			this.lockObject.UseVisualStyleBackColor = true;
			// 
			// yLabel
			// 
			this.yLabel.AutoSize = true;
			this.yLabel.Location = new System.Drawing.Point(388, 303);
			this.yLabel.Margin = new System.Windows.Forms.Padding(0);
			this.yLabel.Name = "yLabel";
			this.yLabel.Size = new System.Drawing.Size(53, 13);
			this.yLabel.TabIndex = 14;
			this.yLabel.Text = "PopUp Y:";
			// 
			// stateName
			// 
			this.stateName.Location = new System.Drawing.Point(52, 21);
			this.stateName.Name = "stateName";
			this.stateName.Size = new System.Drawing.Size(263, 20);
			this.stateName.TabIndex = 6;
			// 
			// popUpX
			// 
			this.popUpX.Location = new System.Drawing.Point(308, 299);
			this.popUpX.Maximum = new decimal(new int[] {
            1600,
            0,
            0,
            0});
			this.popUpX.Name = "popUpX";
			this.popUpX.Size = new System.Drawing.Size(63, 20);
			this.popUpX.TabIndex = 13;
			// 
			// stateNameLabel
			// 
			this.stateNameLabel.AutoSize = true;
			this.stateNameLabel.Location = new System.Drawing.Point(8, 25);
			this.stateNameLabel.Name = "stateNameLabel";
			this.stateNameLabel.Size = new System.Drawing.Size(38, 13);
			this.stateNameLabel.TabIndex = 5;
			this.stateNameLabel.Text = "Name:";
			// 
			// xLabel
			// 
			this.xLabel.AutoSize = true;
			this.xLabel.Location = new System.Drawing.Point(252, 303);
			this.xLabel.Margin = new System.Windows.Forms.Padding(0);
			this.xLabel.Name = "xLabel";
			this.xLabel.Size = new System.Drawing.Size(53, 13);
			this.xLabel.TabIndex = 0;
			this.xLabel.Text = "PopUp X:";
			// 
			// labelProperties
			// 
			this.labelProperties.Controls.Add(this.shadowButton);
			this.labelProperties.Controls.Add(this.fontButton);
			this.labelProperties.Controls.Add(this.vJustification);
			this.labelProperties.Controls.Add(this.hJustification);
			this.labelProperties.Controls.Add(this.vJustificationLabel);
			this.labelProperties.Controls.Add(this.hJustificationLabel);
			this.labelProperties.Controls.Add(this.labelObject);
			this.labelProperties.Controls.Add(this.labelObjectLabel);
			this.labelProperties.Controls.Add(this.label);
			this.labelProperties.Location = new System.Drawing.Point(246, 192);
			this.labelProperties.Name = "labelProperties";
			this.labelProperties.Size = new System.Drawing.Size(328, 101);
			this.labelProperties.TabIndex = 2;
			this.labelProperties.TabStop = false;
			this.labelProperties.Text = "Label Properties";
			// 
			// shadowButton
			// 
			this.shadowButton.Location = new System.Drawing.Point(261, 19);
			this.shadowButton.Name = "shadowButton";
			this.shadowButton.Size = new System.Drawing.Size(60, 23);
			this.shadowButton.TabIndex = 18;
			this.shadowButton.Text = "Shadow";
			this.shadowButton.UseVisualStyleBackColor = true;
			this.shadowButton.Click += new System.EventHandler(this.OnShadow);
			// 
			// fontButton
			// 
			this.fontButton.Location = new System.Drawing.Point(197, 19);
			this.fontButton.Name = "fontButton";
			this.fontButton.Size = new System.Drawing.Size(60, 23);
			this.fontButton.TabIndex = 13;
			this.fontButton.Text = "Font";
			this.fontButton.UseVisualStyleBackColor = true;
			this.fontButton.Click += new System.EventHandler(this.OnFont);
			// 
			// vJustification
			// 
			this.vJustification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.vJustification.FormattingEnabled = true;
			this.vJustification.Items.AddRange(new object[] {
            "Top",
            "Center",
            "Bottom"});
			this.vJustification.Location = new System.Drawing.Point(249, 73);
			this.vJustification.Name = "vJustification";
			this.vJustification.Size = new System.Drawing.Size(71, 21);
			this.vJustification.TabIndex = 17;
			this.vJustification.SelectedIndexChanged += new System.EventHandler(this.OnUpdateStateDisplay);
			// 
			// hJustification
			// 
			this.hJustification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.hJustification.FormattingEnabled = true;
			this.hJustification.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
			this.hJustification.Location = new System.Drawing.Point(249, 47);
			this.hJustification.Name = "hJustification";
			this.hJustification.Size = new System.Drawing.Size(71, 21);
			this.hJustification.TabIndex = 16;
			this.hJustification.SelectedIndexChanged += new System.EventHandler(this.OnUpdateStateDisplay);
			// 
			// vJustificationLabel
			// 
			this.vJustificationLabel.AutoSize = true;
			this.vJustificationLabel.Location = new System.Drawing.Point(199, 77);
			this.vJustificationLabel.Name = "vJustificationLabel";
			this.vJustificationLabel.Size = new System.Drawing.Size(45, 13);
			this.vJustificationLabel.TabIndex = 15;
			this.vJustificationLabel.Text = "V. Just.:";
			// 
			// hJustificationLabel
			// 
			this.hJustificationLabel.AutoSize = true;
			this.hJustificationLabel.Location = new System.Drawing.Point(199, 51);
			this.hJustificationLabel.Name = "hJustificationLabel";
			this.hJustificationLabel.Size = new System.Drawing.Size(46, 13);
			this.hJustificationLabel.TabIndex = 14;
			this.hJustificationLabel.Text = "H. Just.:";
			// 
			// labelObject
			// 
			this.labelObject.AllowDrop = true;
			this.labelObject.Location = new System.Drawing.Point(78, 73);
			this.labelObject.Name = "labelObject";
			this.labelObject.ReadOnly = true;
			this.labelObject.Session = null;
			this.labelObject.Size = new System.Drawing.Size(115, 20);
			this.labelObject.TabIndex = 13;
			this.labelObject.Value = null;
			this.labelObject.TextChanged += new System.EventHandler(this.OnUpdateStateDisplay);
			this.labelObject.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
			this.labelObject.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
			// 
			// labelObjectLabel
			// 
			this.labelObjectLabel.AutoSize = true;
			this.labelObjectLabel.Location = new System.Drawing.Point(6, 77);
			this.labelObjectLabel.Name = "labelObjectLabel";
			this.labelObjectLabel.Size = new System.Drawing.Size(70, 13);
			this.labelObjectLabel.TabIndex = 1;
			this.labelObjectLabel.Text = "Label Object:";
			// 
			// label
			// 
			this.label.Location = new System.Drawing.Point(8, 21);
			this.label.Multiline = true;
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(184, 44);
			this.label.TabIndex = 0;
			this.label.TextChanged += new System.EventHandler(this.OnUpdateStateDisplay);
			// 
			// displayProperties
			// 
			this.displayProperties.Controls.Add(this.stretch);
			this.displayProperties.Controls.Add(this.effectsButton);
			this.displayProperties.Controls.Add(this.flashToState);
			this.displayProperties.Controls.Add(this.flashRate);
			this.displayProperties.Controls.Add(this.flashRateLabel);
			this.displayProperties.Controls.Add(this.flashToLabel);
			this.displayProperties.Controls.Add(this.rotation);
			this.displayProperties.Controls.Add(this.rotationLabel);
			this.displayProperties.Controls.Add(this.image);
			this.displayProperties.Controls.Add(this.imageLabel);
			this.displayProperties.Controls.Add(this.stateDisplay);
			this.displayProperties.Location = new System.Drawing.Point(7, 192);
			this.displayProperties.Name = "displayProperties";
			this.displayProperties.Size = new System.Drawing.Size(233, 132);
			this.displayProperties.TabIndex = 1;
			this.displayProperties.TabStop = false;
			this.displayProperties.Text = "Display Properties";
			// 
			// stretch
			// 
			this.stretch.AutoSize = true;
			this.stretch.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.stretch.Location = new System.Drawing.Point(161, 76);
			this.stretch.Name = "stretch";
			this.stretch.Size = new System.Drawing.Size(63, 17);
			this.stretch.TabIndex = 13;
			this.stretch.Text = "Stretch:";
			this.stretch.UseVisualStyleBackColor = true;
			this.stretch.CheckedChanged += new System.EventHandler(this.OnUpdateStateDisplay);
			// 
			// effectsButton
			// 
			this.effectsButton.Location = new System.Drawing.Point(153, 101);
			this.effectsButton.Name = "effectsButton";
			this.effectsButton.Size = new System.Drawing.Size(71, 23);
			this.effectsButton.TabIndex = 12;
			this.effectsButton.Text = "Effects";
			this.effectsButton.UseVisualStyleBackColor = true;
			this.effectsButton.Click += new System.EventHandler(this.OnEffects);
			// 
			// flashToState
			// 
			this.flashToState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flashToState.FormattingEnabled = true;
			this.flashToState.Location = new System.Drawing.Point(154, 19);
			this.flashToState.Name = "flashToState";
			this.flashToState.Size = new System.Drawing.Size(70, 21);
			this.flashToState.TabIndex = 11;
			// 
			// flashRate
			// 
			this.flashRate.Location = new System.Drawing.Point(154, 47);
			this.flashRate.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
			this.flashRate.Minimum = new decimal(new int[] {
            250,
            0,
            0,
            0});
			this.flashRate.Name = "flashRate";
			this.flashRate.Size = new System.Drawing.Size(48, 20);
			this.flashRate.TabIndex = 10;
			this.flashRate.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			// 
			// flashRateLabel
			// 
			this.flashRateLabel.AutoSize = true;
			this.flashRateLabel.Location = new System.Drawing.Point(65, 51);
			this.flashRateLabel.Name = "flashRateLabel";
			this.flashRateLabel.Size = new System.Drawing.Size(83, 13);
			this.flashRateLabel.TabIndex = 9;
			this.flashRateLabel.Text = "Flash Rate (ms):";
			// 
			// flashToLabel
			// 
			this.flashToLabel.AutoSize = true;
			this.flashToLabel.Location = new System.Drawing.Point(65, 23);
			this.flashToLabel.Name = "flashToLabel";
			this.flashToLabel.Size = new System.Drawing.Size(79, 13);
			this.flashToLabel.TabIndex = 7;
			this.flashToLabel.Text = "Flash To State:";
			// 
			// rotation
			// 
			this.rotation.Location = new System.Drawing.Point(82, 101);
			this.rotation.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
			this.rotation.Name = "rotation";
			this.rotation.Size = new System.Drawing.Size(53, 20);
			this.rotation.TabIndex = 6;
			this.rotation.ValueChanged += new System.EventHandler(this.OnUpdateStateDisplay);
			// 
			// rotationLabel
			// 
			this.rotationLabel.AutoSize = true;
			this.rotationLabel.Location = new System.Drawing.Point(6, 105);
			this.rotationLabel.Name = "rotationLabel";
			this.rotationLabel.Size = new System.Drawing.Size(72, 13);
			this.rotationLabel.TabIndex = 5;
			this.rotationLabel.Text = "Rotate (deg.):";
			// 
			// image
			// 
			this.image.AllowDrop = true;
			this.image.Location = new System.Drawing.Point(45, 74);
			this.image.Name = "image";
			this.image.ReadOnly = true;
			this.image.Session = null;
			this.image.Size = new System.Drawing.Size(112, 20);
			this.image.TabIndex = 4;
			this.image.Value = null;
			this.image.TextChanged += new System.EventHandler(this.OnUpdateStateDisplay);
			this.image.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
			this.image.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
			// 
			// imageLabel
			// 
			this.imageLabel.AutoSize = true;
			this.imageLabel.Location = new System.Drawing.Point(5, 78);
			this.imageLabel.Name = "imageLabel";
			this.imageLabel.Size = new System.Drawing.Size(39, 13);
			this.imageLabel.TabIndex = 3;
			this.imageLabel.Text = "Image:";
			// 
			// stateDisplay
			// 
			this.stateDisplay.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.stateDisplay.Location = new System.Drawing.Point(6, 20);
			this.stateDisplay.Name = "stateDisplay";
			this.stateDisplay.Size = new System.Drawing.Size(50, 50);
			this.stateDisplay.TabIndex = 2;
			this.stateDisplay.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// statesPanel
			// 
			this.statesPanel.Controls.Add(this.statesGrid);
			this.statesPanel.Controls.Add(this.stateControlPanel);
			this.statesPanel.Location = new System.Drawing.Point(6, 6);
			this.statesPanel.Name = "statesPanel";
			this.statesPanel.Size = new System.Drawing.Size(570, 82);
			this.statesPanel.TabIndex = 0;
			// 
			// statesGrid
			// 
			this.statesGrid.AllowUserToAddRows = false;
			this.statesGrid.AllowUserToDeleteRows = false;
			this.statesGrid.AllowUserToOrderColumns = true;
			this.statesGrid.AllowUserToResizeColumns = false;
			this.statesGrid.AllowUserToResizeRows = false;
			this.statesGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.statesGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.statesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.statesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statesGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.statesGrid.GridColor = System.Drawing.SystemColors.ControlLight;
			this.statesGrid.Location = new System.Drawing.Point(0, 0);
			this.statesGrid.MultiSelect = false;
			this.statesGrid.Name = "statesGrid";
			this.statesGrid.ReadOnly = true;
			this.statesGrid.RowHeadersVisible = false;
			this.statesGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.statesGrid.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.statesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.statesGrid.ShowCellToolTips = false;
			this.statesGrid.ShowEditingIcon = false;
			this.statesGrid.ShowRowErrors = false;
			this.statesGrid.Size = new System.Drawing.Size(463, 82);
			this.statesGrid.TabIndex = 1;
			this.statesGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnChangeState);
			// 
			// stateControlPanel
			// 
			this.stateControlPanel.Controls.Add(this.gotoFirstButton);
			this.stateControlPanel.Controls.Add(this.gotoLast);
			this.stateControlPanel.Controls.Add(this.deleteButton);
			this.stateControlPanel.Controls.Add(this.addButton);
			this.stateControlPanel.Controls.Add(this.insertState);
			this.stateControlPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.stateControlPanel.Location = new System.Drawing.Point(463, 0);
			this.stateControlPanel.Name = "stateControlPanel";
			this.stateControlPanel.Size = new System.Drawing.Size(107, 82);
			this.stateControlPanel.TabIndex = 0;
			// 
			// gotoFirstButton
			// 
			this.gotoFirstButton.Location = new System.Drawing.Point(4, 41);
			this.gotoFirstButton.Name = "gotoFirstButton";
			this.gotoFirstButton.Size = new System.Drawing.Size(29, 23);
			this.gotoFirstButton.TabIndex = 4;
			this.gotoFirstButton.Text = "<<";
			this.gotoFirstButton.UseVisualStyleBackColor = true;
			this.gotoFirstButton.Click += new System.EventHandler(this.OnPreviousState);
			// 
			// gotoLast
			// 
			this.gotoLast.Location = new System.Drawing.Point(4, 16);
			this.gotoLast.Name = "gotoLast";
			this.gotoLast.Size = new System.Drawing.Size(29, 23);
			this.gotoLast.TabIndex = 3;
			this.gotoLast.Text = ">>";
			this.gotoLast.UseVisualStyleBackColor = true;
			this.gotoLast.Click += new System.EventHandler(this.OnNextState);
			// 
			// deleteButton
			// 
			this.deleteButton.Location = new System.Drawing.Point(38, 54);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(63, 23);
			this.deleteButton.TabIndex = 2;
			this.deleteButton.Text = "Delete";
			this.deleteButton.UseVisualStyleBackColor = true;
			this.deleteButton.Click += new System.EventHandler(this.OnDeleteState);
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(38, 29);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(63, 23);
			this.addButton.TabIndex = 1;
			this.addButton.Text = "Add";
			this.addButton.UseVisualStyleBackColor = true;
			this.addButton.Click += new System.EventHandler(this.OnAddState);
			// 
			// insertState
			// 
			this.insertState.Location = new System.Drawing.Point(39, 4);
			this.insertState.Name = "insertState";
			this.insertState.Size = new System.Drawing.Size(63, 23);
			this.insertState.TabIndex = 0;
			this.insertState.Text = "Insert";
			this.insertState.UseVisualStyleBackColor = true;
			this.insertState.Click += new System.EventHandler(this.OnInsertState);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Controls.Add(this.okButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 662);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(592, 30);
			this.buttonPanel.TabIndex = 1;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(514, 4);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.OnCancel);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(433, 4);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.OnOK);
			// 
			// EditScreenObject
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(592, 692);
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditScreenObject";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Edit Screen Object";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.Load += new System.EventHandler(this.OnLoad);
			this.tabControl.ResumeLayout(false);
			this.propertiesPage.ResumeLayout(false);
			this.propertiesPage.PerformLayout();
			this.alarmLocationsGroup.ResumeLayout(false);
			this.alarmLocationsGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.endingLocation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.startingLocation)).EndInit();
			this.displaySetup.ResumeLayout(false);
			this.displaySetup.PerformLayout();
			this.location.ResumeLayout(false);
			this.location.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pointGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.height)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.width)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xPosition)).EndInit();
			this.attributes.ResumeLayout(false);
			this.attributes.PerformLayout();
			this.picture.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.id)).EndInit();
			this.statesPage.ResumeLayout(false);
			this.stateProperties.ResumeLayout(false);
			this.stateProperties.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.popUpY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popUpX)).EndInit();
			this.labelProperties.ResumeLayout(false);
			this.labelProperties.PerformLayout();
			this.displayProperties.ResumeLayout(false);
			this.displayProperties.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.flashRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rotation)).EndInit();
			this.statesPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statesGrid)).EndInit();
			this.stateControlPanel.ResumeLayout(false);
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage propertiesPage;
		private System.Windows.Forms.TabPage statesPage;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TextBox notes;
		private System.Windows.Forms.Label notesLabel;
		private System.Windows.Forms.GroupBox displaySetup;
		private System.Windows.Forms.ComboBox frameStyle;
		private System.Windows.Forms.Label frameStyleLabel;
		private System.Windows.Forms.GroupBox location;
		private System.Windows.Forms.NumericUpDown height;
		private System.Windows.Forms.Label heightLabel;
		private System.Windows.Forms.NumericUpDown width;
		private System.Windows.Forms.Label widthLabel;
		private System.Windows.Forms.NumericUpDown yPosition;
		private System.Windows.Forms.Label yPositionLabel;
		private System.Windows.Forms.NumericUpDown xPosition;
		private System.Windows.Forms.Label xPositionLabel;
		private System.Windows.Forms.GroupBox attributes;
		private System.Windows.Forms.CheckBox lockWindow;
		private System.Windows.Forms.Label lockWindowLabel;
		private System.Windows.Forms.CheckBox freezeEdit;
		private System.Windows.Forms.Label freezeEditLabel;
		private System.Windows.Forms.Panel picture;
		private System.Windows.Forms.NumericUpDown id;
		private System.Windows.Forms.Label logWhenSelectedLabel;
		private System.Windows.Forms.CheckBox logWhenSelected;
		private System.Windows.Forms.ComboBox userLevel;
		private System.Windows.Forms.Label userLevelLabel;
		private System.Windows.Forms.Label idLabel;
		private System.Windows.Forms.TextBox name;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.GroupBox stateProperties;
		private System.Windows.Forms.GroupBox labelProperties;
		private System.Windows.Forms.GroupBox displayProperties;
		private System.Windows.Forms.Button effectsButton;
		private System.Windows.Forms.ComboBox flashToState;
		private System.Windows.Forms.NumericUpDown flashRate;
		private System.Windows.Forms.Label flashRateLabel;
		private System.Windows.Forms.Label flashToLabel;
		private System.Windows.Forms.NumericUpDown rotation;
		private System.Windows.Forms.Label rotationLabel;
		private PropertyPageEditor.DropBox image;
		private System.Windows.Forms.Label imageLabel;
		private System.Windows.Forms.Panel stateDisplay;
		private System.Windows.Forms.Panel statesPanel;
		private System.Windows.Forms.DataGridView statesGrid;
		private System.Windows.Forms.Panel stateControlPanel;
		private System.Windows.Forms.Button gotoFirstButton;
		private System.Windows.Forms.Button gotoLast;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button insertState;
		private System.Windows.Forms.NumericUpDown popUpY;
		private System.Windows.Forms.Label yLabel;
		private System.Windows.Forms.NumericUpDown popUpX;
		private System.Windows.Forms.Label xLabel;
		private System.Windows.Forms.Button fontButton;
		private System.Windows.Forms.ComboBox vJustification;
		private System.Windows.Forms.ComboBox hJustification;
		private System.Windows.Forms.Label vJustificationLabel;
		private System.Windows.Forms.Label hJustificationLabel;
		private PropertyPageEditor.DropBox labelObject;
		private System.Windows.Forms.Label labelObjectLabel;
		private System.Windows.Forms.TextBox label;
		private System.Windows.Forms.TextBox stateName;
		private System.Windows.Forms.Label stateNameLabel;
		private System.Windows.Forms.CheckBox lockObject;
		private System.Windows.Forms.CheckBox stretch;
		private System.Windows.Forms.Button shadowButton;
		private System.Windows.Forms.ComboBox lineStyle;
		private System.Windows.Forms.Label lineStyleLabel;
		private System.Windows.Forms.Button deletePointButton;
		private System.Windows.Forms.Button addPointButton;
		private System.Windows.Forms.DataGridView pointGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn xOffsetColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn yOffsetColumn;
		private System.Windows.Forms.GroupBox alarmLocationsGroup;
		private PropertyPageEditor.DropBox activeImage;
		private System.Windows.Forms.Label activeImageLabel;
		private System.Windows.Forms.NumericUpDown endingLocation;
		private System.Windows.Forms.Label endingLocationLabel;
		private System.Windows.Forms.NumericUpDown startingLocation;
		private System.Windows.Forms.Label startingLocationLabel;
		private PropertyPageEditor.DropBox alarmZone;
		private System.Windows.Forms.Label alarmZoneLabel;
		private PropertyPageEditor.DropBox inactiveImage;
		private System.Windows.Forms.Label inactiveImageLabel;
		private PropertyPageEditor.DropBox hoverObject;
		private System.Windows.Forms.Label hoverObjectLabel;
		private PropertyPageEditor.DropBox hoverText;
		private System.Windows.Forms.Label hoverTextLabel;
		private PropertyPageEditor.DropBox stateHoverText;
		private System.Windows.Forms.Label stateHoverTextLabel;
		private PropertyPageEditor.DropBox stateHoverObject;
		private System.Windows.Forms.Label stateHoverObjectLabel;
	}
}
