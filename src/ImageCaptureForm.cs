/*
 * Brings an image into a dialog from a video device, a WIA device or a file, lets the user change
 * its brightness and contrast and crop it, and gives it back through Image. _image holds the
 * unadjusted base picture: slider changes draw an adjusted copy of it into the picture box, a crop
 * cuts both, and leaving edit mode copies the shown picture back into it. EnableControls must run
 * after any mode flag changes, so that the sliders and buttons match the Editing and Crop states.
 * Reading Image returns the shown picture, scaled down to fit the picture box when it is larger,
 * and that read also replaces _image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WIA;

namespace CaldaVan.DesktopClient {
    public partial class ImageCaptureForm : Form {
        /// <summary>
        /// Editing and Crop decide which controls EnableControls turns on; Video tells
        /// OnVideoCapture whether the next press starts the stream or takes a snapshot.
        /// </summary>
        private Boolean Editing { get; set; }
        private Boolean Crop { get; set; }
        private Boolean Video { get; set; }

        /// <summary>
        /// The first device GetDevices returned, attached to the picture box while the stream runs.
        /// </summary>
        private CaptureDevice CaptureDevice { get; set; }
        /// <summary>
        /// Exists only between the press of Crop that starts a crop and the press that applies it.
        /// </summary>
        private CropRect CropRect { get; set; }

        /// <summary>
        /// Base picture that slider adjustments are drawn from and that a crop also cuts.
        /// </summary>
        private Image _image;
        public Image Image {
            // The getter has a side effect: it overwrites _image whenever the picture box holds an
            // image, so a read commits the shown picture, scaled or not, as the new base.
            get {
                // Scale the image down when it is larger than the picture box
                if (pictureBox.Image != null) {
                    if (pictureBox.Image.Width > pictureBox.Width || pictureBox.Image.Height > pictureBox.Height) {

                        float ratioX = (float)pictureBox.Width / pictureBox.Image.Width;
                        float ratioY = (float)pictureBox.Height / pictureBox.Image.Height;
                        // The smaller ratio keeps the aspect and fits both sides: a 720x480 image
                        // in a 360x360 box gives ratios 0.5 and 0.75, so it becomes 360x240.
                        float ratio = Math.Min(ratioX, ratioY);

                        int newWidth = (int)(pictureBox.Image.Width * ratio);
                        int newHeight = (int)(pictureBox.Image.Height * ratio);

                        Bitmap newImage = new Bitmap(newWidth, newHeight);
                        using (Graphics graphics = Graphics.FromImage(newImage)) {
                            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                            graphics.DrawImage(pictureBox.Image, new Rectangle(0, 0, newWidth, newHeight));
                        }
                        _image = newImage;
                    } else {
                        _image = pictureBox.Image;
                    }
                }
                return _image;
            }
            set {
                this._image = value;
            }
        }

        /// <summary>
        /// Called with null when there is no starting image; then only the capture and import
        /// buttons are usable.
        /// </summary>
        public ImageCaptureForm(Image image = null) {
            InitializeComponent();

            this.Editing = false;
            this.Crop = false;
            this.Video = false;
            this.CropRect = null;

            this.CaptureDevice = null;

            this.Image = image;
            // The picture box is still empty here, so the getter returns the passed image at full
            // size, and the Zoom mode only scales how it is shown.
            this.pictureBox.Image = this.Image;

            EnableControls();
        }

        /// <summary>
        /// Sliders work only while editing and not cropping; Crop works only while editing; Edit
        /// needs a picture; file import and video capture are locked while editing.
        /// </summary>
        private void EnableControls() {
            this.brightnessSlider.Enabled = this.Editing && !this.Crop;
            this.brightnessLabel.ForeColor = this.Editing && !this.Crop ? SystemColors.ControlText : SystemColors.InactiveCaption;

            this.contrastSlider.Enabled = this.Editing && !this.Crop;
            this.contrastLabel.ForeColor = this.Editing && !this.Crop ? SystemColors.ControlText : SystemColors.InactiveCaption;

            this.cropButton.Enabled = this.Editing;
            this.editImageButton.Enabled = (this.pictureBox.Image != null);
            this.editImageButton.Text = this.Editing ? "Save Image" : "Edit Image";

            this.fileImportButton.Enabled = !this.Editing;
            this.videoCaptureButton.Enabled = !this.Editing;
        }

        /// <summary>
        /// The adjusted copy is built from _image, the image as it was before the sliders moved,
        /// and is shown without changing _image, so each step matches the sliders. Brightness is
        /// slider/100 (-1.0 to 1.0) added to R, G and B. Contrast is 1 + slider/100 (0.0 to 2.0)
        /// multiplied into them. A contrast slider at 50 scales each channel by 1.5. Alpha passes
        /// through unchanged.
        /// </summary>
        private void OnSliderChanged(Object sender, EventArgs e) {
            Image bmImg = (Image)_image.Clone();
            float brightness = brightnessSlider.Value / 100.0f;
            float contrast = 1.0f + contrastSlider.Value / 100.0f;

            // GDI+ multiplies each pixel, taken as the row [R G B A 1], by this matrix, so the
            // diagonal scales the colour channels and the last row adds the offset: with
            // brightness 0.2 and contrast 1.5, a red of 0.4 becomes 0.4 * 1.5 + 0.2 = 0.8.
            float[][] matrixItems = {
                new float[] {contrast, 0, 0, 0, 0},
                new float[] {0, contrast, 0, 0, 0},
                new float[] {0, 0, contrast, 0, 0},
                new float[] {0, 0, 0, 1, 0},
                new float[] {brightness, brightness, brightness, 0, 1}
            };

            ImageAttributes imgAttributes = new ImageAttributes();
            imgAttributes.ClearColorMatrix();
            imgAttributes.SetColorMatrix(new ColorMatrix(matrixItems), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            Graphics g = Graphics.FromImage(bmImg);
            g.DrawImage(_image, new System.Drawing.Rectangle(0, 0, bmImg.Width, bmImg.Height), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, imgAttributes);
            g.Dispose();
            imgAttributes.Dispose();
            pictureBox.Image = bmImg;
        }

        /// <summary>
        /// The first press shows a crop frame; the second maps that frame from picture box
        /// coordinates to image pixels and cuts the image.
        /// </summary>
        private void OnCrop(Object sender, EventArgs e) {
            Crop = !Crop;
            EnableControls();

            if (Crop) {
                // The starting frame is a 340-pixel square set 10 pixels inside the picture box.
                this.CropRect = new CropRect(new Rectangle(10, 10, 340, 340));
                this.CropRect.SetPictureBox(pictureBox);
                pictureBox.Invalidate();
            } else {
                Bitmap bitmap = new Bitmap(pictureBox.Image);
                Size controlSize = pictureBox.ClientSize;
                Size imageSize = pictureBox.Image.Size;

                // Zoom fits the longer side, so a portrait image is fit by height with side bars
                // of width offsetX, and any other image is fit by width with bars of height
                // offsetY above and below.
                float resizeRatio = imageSize.Height > imageSize.Width ? (float)controlSize.Height / imageSize.Height : (float)controlSize.Width / imageSize.Width;
                float offsetX = imageSize.Height > imageSize.Width ? (controlSize.Width - imageSize.Width * resizeRatio) / 2 : 0;
                float offsetY = imageSize.Height > imageSize.Width ? 0 : (controlSize.Height - imageSize.Height * resizeRatio) / 2;

                float posL = this.CropRect.Rect.Left - offsetX;
                float posT = this.CropRect.Rect.Top - offsetY;
                float posR = this.CropRect.Rect.Right - offsetX;
                float posB = this.CropRect.Rect.Bottom - offsetY;

                // Clamping to the shown image area keeps the rectangle inside the bitmap. With a
                // 360 square client area, a 720x480 image gives ratio 0.5 and offsetY 60, and the
                // frame (10,10)-(350,350) becomes (10,0)-(350,240), then r = (20, 0, 680, 480).
                if (posL < 0) posL = 0;
                if (posT < 0) posT = 0;
                if (posR > imageSize.Width * resizeRatio) posR = imageSize.Width * resizeRatio;
                if (posB > imageSize.Height * resizeRatio) posB = imageSize.Height * resizeRatio;

                Rectangle r = new Rectangle((int)(posL / resizeRatio), (int)(posT / resizeRatio), (int)((posR - posL) / resizeRatio), (int)((posB - posT) / resizeRatio));
                Bitmap croppedBitmap = bitmap.Clone(r, bitmap.PixelFormat);
                // The unadjusted image is cut the same way, so the sliders go on from the crop.
                this._image = new Bitmap(this._image).Clone(r, bitmap.PixelFormat);

                this.CropRect.ClearPictureBox();
                this.CropRect = null;

                pictureBox.Image = croppedBitmap;
            }
        }

        private void OnEdit(Object sender, EventArgs e) {
            Editing = !Editing;
            // Leaving edit mode makes the adjusted picture the new base, so later slider moves
            // start from it.
            if (!Editing) this.Image = pictureBox.Image;
            EnableControls();
        }

        private void OnVideoCapture(Object sender, EventArgs e) {
            Video = !Video;
            // On failure Video is set back, so the button keeps its "Video Capture" text and the
            // next press tries again.
            if (Video) {
                try {
                    List<CaptureDevice> devices = CaptureDevice.GetDevices();
                    if (devices.Count > 0) {
                        this.CaptureDevice = devices[0];
                        this.CaptureDevice.Attach(pictureBox);
                    } else {
                        MessageBox.Show(this, "No capture devices found.");
                        Video = false;
                    }
                } catch (Exception ex) {
                    MessageBox.Show(this, "Error starting video stream, " + ex.ToString());
                    if (this.CaptureDevice != null) this.CaptureDevice.Detach();
                    this.CaptureDevice = null;
                    Video = false;
                }
            } else {
                // The snapshot becomes both the shown picture and the base for editing.
                pictureBox.Image = this.CaptureDevice.Capture();
                this.Image = pictureBox.Image;
                this.CaptureDevice.Detach();
            }

            videoCaptureButton.Text = Video ? "Snapshot" : "Video Capture";
            EnableControls();
        }

        private void OnWIAImport(Object sender, EventArgs e) {
            try {
                DeviceManagerClass managerClass = new DeviceManagerClass();
                if (managerClass.DeviceInfos.Count == 0) {
                    MessageBox.Show("No WIA devices found");
                    return;
                }
                CommonDialogClass dialog = new CommonDialogClass();
                Device device = dialog.ShowSelectDevice(WiaDeviceType.UnspecifiedDeviceType, true, false);
                if (device != null) {
                    // The chosen device's type and the given format string are passed to the
                    // acquire dialog.
                    ImageFile image = dialog.ShowAcquireImage(device.Type, WiaImageIntent.UnspecifiedIntent, WiaImageBias.MinimizeSize, "{B96B3CAF-0728-11D3-9D7B-0000F81EF32E}", false, true, false);

                    if (image != null) {
                        // The acquired file's raw bytes are decoded in memory, without a temporary
                        // file. Unlike file import, this path leaves the sliders and the edit
                        // state as they were.
                        Image img = Image.FromStream(new System.IO.MemoryStream((byte[])image.FileData.get_BinaryData()));
                        this.Image = img;
                        this.pictureBox.Image = img;
                        EnableControls();
                    }
                } else {
                    MessageBox.Show("Result: no device selected or device could not be read. ");
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "WIA error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void OnFileImport(Object sender, EventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.Filter = "Image Files (*.png;*.jpg;*.*.gif;*.tif;*.tiff;*.bmp)|*.png; *.jpg; *.gif; *.tif; *.tiff; *.bmp";
            if (ofd.ShowDialog() == DialogResult.OK) {
                // Clearing the picture box first makes the Image getter below return the newly
                // loaded file at full size, not a scaled copy of the previous picture.
                pictureBox.Image = null;
                this.Image = System.Drawing.Image.FromFile(ofd.FileName);
                this.pictureBox.Image = this.Image;
                // A reset that changes a value raises OnSliderChanged, which redraws from the new
                // _image; once both sliders are 0, the shown picture has no adjustment.
                this.brightnessSlider.Value = 0;
                this.contrastSlider.Value = 0;
                this.Editing = false;
            }
            EnableControls();
        }

        private void OnSignature(Object sender, EventArgs e) {
        }

        private void OnClose(Object sender, EventArgs e) {
            this.Close();
        }
    }
}
