using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object hosted as a control: Shows the live video of a camera.
    /// </summary>
    [Serializable]
    public class ISVideoDisplay : ISScreenObject
    {
        /// <summary>
        /// Always true: the object is shown as a hosted control.
        /// </summary>
        public override bool IsCustomControl
        {
            get { return true; }
        }

        /// <summary>
        /// ID of the camera shown; 0 = none.
        /// </summary>
        public uint CameraID { get; set; }

        /// <summary>
        /// The camera shown, or null.
        /// </summary>
        public ISGenProtoCamera Camera
        {
            get { return this.ResolveNode<ISGenProtoCamera>(this.CameraID); }
            set { this.CameraID = value != null ? value.ID : 0; }
        }
    }
}
