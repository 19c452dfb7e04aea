namespace CaldaVan.VideoCommon
{
    /// <summary>
    /// What raised a video alarm.
    /// </summary>
    public enum VideoAlarmType
    {
        /// <summary>Not known.</summary>
        Unknown = 0,

        /// <summary>Motion seen by the camera.</summary>
        Motion = 1,

        /// <summary>The camera's video was lost.</summary>
        VideoLoss = 2,

        /// <summary>An alarm from outside the camera, such as an access-control point.</summary>
        External = 3
    }
}
