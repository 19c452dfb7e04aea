// Stand-in for the Windows Image Acquisition interop (Interop.WIA), which is a device: one plain
// stand-in camera that gives a generated picture.

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace WIA
{
    /// <summary>
    /// The device dialogs: choose a device, acquire an image. The stand-in shows no dialog; it
    /// chooses the stand-in camera and gives a generated picture.
    /// </summary>
    public class CommonDialogClass
    {
        /// <summary>
        /// Width of the generated picture in pixels.
        /// </summary>
        private const int PictureWidth = 640;

        /// <summary>
        /// Height of the generated picture in pixels.
        /// </summary>
        private const int PictureHeight = 480;

        /// <summary>
        /// Chooses a device of the given kind: the stand-in camera, or null when a kind other than
        /// a camera is asked for.
        /// </summary>
        public Device ShowSelectDevice(WiaDeviceType DeviceType = WiaDeviceType.UnspecifiedDeviceType, bool AlwaysSelectDevice = false, bool CancelError = false)
        {
            if (DeviceType != WiaDeviceType.UnspecifiedDeviceType && DeviceType != WiaDeviceType.CameraDeviceType)
                return null;
            return new Device();
        }

        /// <summary>
        /// Acquires an image from a device of the given kind: a generated picture (a gradient with
        /// the device name and the time) in the file format named by FormatID (a WIA format GUID,
        /// the same as the GDI+ one; PNG when unknown). Null when a kind other than a camera is
        /// asked for.
        /// </summary>
        public ImageFile ShowAcquireImage(WiaDeviceType DeviceType, WiaImageIntent Intent, WiaImageBias Bias, string FormatID, bool AlwaysSelectDevice, bool UseCommonUI, bool CancelError)
        {
            if (DeviceType != WiaDeviceType.UnspecifiedDeviceType && DeviceType != WiaDeviceType.CameraDeviceType)
                return null;

            Guid formatGuid;
            Guid.TryParse(FormatID, out formatGuid);
            ImageFormat format = new ImageFormat[] { ImageFormat.Bmp, ImageFormat.Png, ImageFormat.Gif, ImageFormat.Jpeg, ImageFormat.Tiff }
                .FirstOrDefault(f => f.Guid == formatGuid) ?? ImageFormat.Png;

            using (Bitmap bitmap = new Bitmap(PictureWidth, PictureHeight))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (LinearGradientBrush background = new LinearGradientBrush(new Rectangle(0, 0, PictureWidth, PictureHeight), Color.SteelBlue, Color.LightGray, LinearGradientMode.ForwardDiagonal))
            using (Font font = new Font(FontFamily.GenericSansSerif, 24f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (StringFormat centred = new StringFormat())
            using (MemoryStream stream = new MemoryStream())
            {
                centred.Alignment = StringAlignment.Center;
                centred.LineAlignment = StringAlignment.Center;
                graphics.FillRectangle(background, 0, 0, PictureWidth, PictureHeight);
                graphics.DrawString("Stand-in camera" + Environment.NewLine + DateTime.Now.ToString("G"), font, Brushes.White, new RectangleF(0, 0, PictureWidth, PictureHeight), centred);
                bitmap.Save(stream, format);
                return new ImageFile(stream.ToArray());
            }
        }
    }
}
