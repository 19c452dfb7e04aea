namespace CaldaVan.DesktopClient {
    partial class ImageCaptureForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.imageEditingGroupBox = new System.Windows.Forms.GroupBox();
            this.contrastLabel = new System.Windows.Forms.Label();
            this.brightnessLabel = new System.Windows.Forms.Label();
            this.brightnessSlider = new System.Windows.Forms.TrackBar();
            this.contrastSlider = new System.Windows.Forms.TrackBar();
            this.editImageButton = new System.Windows.Forms.Button();
            this.cropButton = new System.Windows.Forms.Button();
            this.captureToolsGroupBox = new System.Windows.Forms.GroupBox();
            this.signatureButton = new System.Windows.Forms.Button();
            this.fileImportButton = new System.Windows.Forms.Button();
            this.wiaImportButton = new System.Windows.Forms.Button();
            this.videoCaptureButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.imageEditingGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brightnessSlider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contrastSlider)).BeginInit();
            this.captureToolsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // imageEditingGroupBox
            // 
            this.imageEditingGroupBox.Controls.Add(this.contrastLabel);
            this.imageEditingGroupBox.Controls.Add(this.brightnessLabel);
            this.imageEditingGroupBox.Controls.Add(this.brightnessSlider);
            this.imageEditingGroupBox.Controls.Add(this.contrastSlider);
            this.imageEditingGroupBox.Controls.Add(this.editImageButton);
            this.imageEditingGroupBox.Controls.Add(this.cropButton);
            this.imageEditingGroupBox.Location = new System.Drawing.Point(373, 4);
            this.imageEditingGroupBox.Name = "imageEditingGroupBox";
            this.imageEditingGroupBox.Size = new System.Drawing.Size(115, 177);
            this.imageEditingGroupBox.TabIndex = 1;
            this.imageEditingGroupBox.TabStop = false;
            this.imageEditingGroupBox.Text = "Image Editing Tools";
            // 
            // contrastLabel
            // 
            this.contrastLabel.AutoSize = true;
            this.contrastLabel.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.contrastLabel.Location = new System.Drawing.Point(32, 100);
            this.contrastLabel.Name = "contrastLabel";
            this.contrastLabel.Size = new System.Drawing.Size(46, 13);
            this.contrastLabel.TabIndex = 8;
            this.contrastLabel.Text = "Contrast";
            // 
            // brightnessLabel
            // 
            this.brightnessLabel.AutoSize = true;
            this.brightnessLabel.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.brightnessLabel.Location = new System.Drawing.Point(29, 50);
            this.brightnessLabel.Name = "brightnessLabel";
            this.brightnessLabel.Size = new System.Drawing.Size(56, 13);
            this.brightnessLabel.TabIndex = 7;
            this.brightnessLabel.Text = "Brightness";
            // 
            // brightnessSlider
            // 
            this.brightnessSlider.Enabled = false;
            this.brightnessSlider.Location = new System.Drawing.Point(6, 22);
            this.brightnessSlider.Maximum = 100;
            this.brightnessSlider.Minimum = -100;
            this.brightnessSlider.Name = "brightnessSlider";
            this.brightnessSlider.Size = new System.Drawing.Size(102, 45);
            this.brightnessSlider.TabIndex = 6;
            this.brightnessSlider.TickStyle = System.Windows.Forms.TickStyle.None;
            this.brightnessSlider.ValueChanged += new System.EventHandler(this.OnSliderChanged);
            // 
            // contrastSlider
            // 
            this.contrastSlider.Enabled = false;
            this.contrastSlider.Location = new System.Drawing.Point(6, 73);
            this.contrastSlider.Maximum = 100;
            this.contrastSlider.Minimum = -100;
            this.contrastSlider.Name = "contrastSlider";
            this.contrastSlider.Size = new System.Drawing.Size(102, 45);
            this.contrastSlider.TabIndex = 5;
            this.contrastSlider.TickStyle = System.Windows.Forms.TickStyle.None;
            this.contrastSlider.ValueChanged += new System.EventHandler(this.OnSliderChanged);
            // 
            // editImageButton
            // 
            this.editImageButton.Enabled = false;
            this.editImageButton.Location = new System.Drawing.Point(14, 146);
            this.editImageButton.Name = "editImageButton";
            this.editImageButton.Size = new System.Drawing.Size(85, 23);
            this.editImageButton.TabIndex = 4;
            this.editImageButton.Text = "Edit Image";
            this.editImageButton.UseVisualStyleBackColor = true;
            this.editImageButton.Click += new System.EventHandler(this.OnEdit);
            // 
            // cropButton
            // 
            this.cropButton.Enabled = false;
            this.cropButton.Location = new System.Drawing.Point(14, 119);
            this.cropButton.Name = "cropButton";
            this.cropButton.Size = new System.Drawing.Size(85, 23);
            this.cropButton.TabIndex = 3;
            this.cropButton.Text = "Crop";
            this.cropButton.UseVisualStyleBackColor = true;
            this.cropButton.Click += new System.EventHandler(this.OnCrop);
            // 
            // captureToolsGroupBox
            // 
            this.captureToolsGroupBox.Controls.Add(this.signatureButton);
            this.captureToolsGroupBox.Controls.Add(this.fileImportButton);
            this.captureToolsGroupBox.Controls.Add(this.wiaImportButton);
            this.captureToolsGroupBox.Controls.Add(this.videoCaptureButton);
            this.captureToolsGroupBox.Location = new System.Drawing.Point(373, 185);
            this.captureToolsGroupBox.Name = "captureToolsGroupBox";
            this.captureToolsGroupBox.Size = new System.Drawing.Size(115, 131);
            this.captureToolsGroupBox.TabIndex = 2;
            this.captureToolsGroupBox.TabStop = false;
            this.captureToolsGroupBox.Text = "Capture Tools";
            // 
            // signatureButton
            // 
            this.signatureButton.Enabled = false;
            this.signatureButton.Location = new System.Drawing.Point(15, 100);
            this.signatureButton.Name = "signatureButton";
            this.signatureButton.Size = new System.Drawing.Size(85, 23);
            this.signatureButton.TabIndex = 3;
            this.signatureButton.Text = "Signature";
            this.signatureButton.UseVisualStyleBackColor = true;
            this.signatureButton.Click += new System.EventHandler(this.OnSignature);
            // 
            // fileImportButton
            // 
            this.fileImportButton.Location = new System.Drawing.Point(15, 73);
            this.fileImportButton.Name = "fileImportButton";
            this.fileImportButton.Size = new System.Drawing.Size(85, 23);
            this.fileImportButton.TabIndex = 2;
            this.fileImportButton.Text = "File Import";
            this.fileImportButton.UseVisualStyleBackColor = true;
            this.fileImportButton.Click += new System.EventHandler(this.OnFileImport);
            // 
            // wiaImportButton
            // 
            this.wiaImportButton.Location = new System.Drawing.Point(15, 46);
            this.wiaImportButton.Name = "wiaImportButton";
            this.wiaImportButton.Size = new System.Drawing.Size(85, 23);
            this.wiaImportButton.TabIndex = 1;
            this.wiaImportButton.Text = "WIA Import";
            this.wiaImportButton.UseVisualStyleBackColor = true;
            this.wiaImportButton.Click += new System.EventHandler(this.OnWIAImport);
            // 
            // videoCaptureButton
            // 
            this.videoCaptureButton.Location = new System.Drawing.Point(15, 19);
            this.videoCaptureButton.Name = "videoCaptureButton";
            this.videoCaptureButton.Size = new System.Drawing.Size(85, 23);
            this.videoCaptureButton.TabIndex = 0;
            this.videoCaptureButton.Text = "Video Capture";
            this.videoCaptureButton.UseVisualStyleBackColor = true;
            this.videoCaptureButton.Click += new System.EventHandler(this.OnVideoCapture);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(388, 331);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(85, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.OnClose);
            // 
            // pictureBox
            // 
            this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox.Location = new System.Drawing.Point(4, 4);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(360, 360);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 4;
            this.pictureBox.TabStop = false;
            // 
            // ImageCaptureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(494, 368);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.captureToolsGroupBox);
            this.Controls.Add(this.imageEditingGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageCaptureForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Image Capture";
            this.imageEditingGroupBox.ResumeLayout(false);
            this.imageEditingGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.brightnessSlider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contrastSlider)).EndInit();
            this.captureToolsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox imageEditingGroupBox;
        private System.Windows.Forms.Button editImageButton;
        private System.Windows.Forms.Button cropButton;
        private System.Windows.Forms.GroupBox captureToolsGroupBox;
        private System.Windows.Forms.Button signatureButton;
        private System.Windows.Forms.Button fileImportButton;
        private System.Windows.Forms.Button wiaImportButton;
        private System.Windows.Forms.Button videoCaptureButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label contrastLabel;
        private System.Windows.Forms.Label brightnessLabel;
        private System.Windows.Forms.TrackBar brightnessSlider;
        private System.Windows.Forms.TrackBar contrastSlider;
    }
}
