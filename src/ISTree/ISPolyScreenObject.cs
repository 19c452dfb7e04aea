using System;
using System.Collections.Generic;
using System.ComponentModel;
using Point = System.Windows.Point;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object drawn through a list of points: a polyline or a polygon. A polyline can
    /// also show alarm locations (for example along a fence) as markers placed by meter.
    /// </summary>
    [Serializable]
    public class ISPolyScreenObject : ISScreenObject
    {
        private NodeLink<ISAlarmZone> alarmZone;
        private NodeLink<ISImage> activeImage;
        private NodeLink<ISImage> inactiveImage;

        private List<double> alarmLocations;
        private List<bool> alarmsActive;

        /// <summary>
        /// Creates a 100-pixel horizontal polyline at the origin.
        /// </summary>
        public ISPolyScreenObject()
        {
            this.Style = ScreenObjectStyle.Polyline;
            this.DrawingRegion = new List<Point> { new Point(0, 0), new Point(100, 0) };
            this.alarmLocations = new List<double>();
            this.alarmsActive = new List<bool>();
        }

        /// <summary>
        /// The dash pattern of the line.
        /// </summary>
        public PolyLineStyle LineStyle { get; set; }

        /// <summary>
        /// The alarm zone whose sensors report the alarm locations, or null.
        /// </summary>
        public ISAlarmZone AlarmZone
        {
            get { return this.alarmZone.Get(this); }
            set { this.alarmZone.Set(value); }
        }

        /// <summary>
        /// The meter at the start of the line.
        /// </summary>
        public ushort StartMeter { get; set; }

        /// <summary>
        /// The meter at the end of the line.
        /// </summary>
        public ushort EndMeter { get; set; }

        /// <summary>
        /// The marker drawn at an active alarm location, or null.
        /// </summary>
        public ISImage ActiveImage
        {
            get { return this.activeImage.Get(this); }
            set { this.activeImage.Set(value); }
        }

        /// <summary>
        /// The marker drawn at an inactive alarm location, or null.
        /// </summary>
        public ISImage InactiveImage
        {
            get { return this.inactiveImage.Get(this); }
            set { this.inactiveImage.Set(value); }
        }

        /// <summary>
        /// The alarm locations reported by the zone's sensors, in meters.
        /// </summary>
        [Browsable(false)]
        public List<double> AlarmLocations
        {
            get
            {
                if (this.alarmLocations == null)
                {
                    this.alarmLocations = new List<double>();
                }

                return this.alarmLocations;
            }
        }

        /// <summary>
        /// For each entry of AlarmLocations, whether its alarm is active.
        /// </summary>
        [Browsable(false)]
        public List<bool> AlarmsActive
        {
            get
            {
                if (this.alarmsActive == null)
                {
                    this.alarmsActive = new List<bool>();
                }

                return this.alarmsActive;
            }
        }

        /// <summary>
        /// Checks the object, and that the meter range runs forwards when an alarm zone is set.
        /// </summary>
        public override List<ValidationError> Validate()
        {
            List<ValidationError> errors = base.Validate();
            if (this.AlarmZone != null && this.EndMeter < this.StartMeter)
            {
                errors.Add(new ValidationError("The ending location cannot be before the starting location."));
            }

            return errors;
        }
    }
}
