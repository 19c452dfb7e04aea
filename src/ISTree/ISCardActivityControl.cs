using System;
using System.Collections.Generic;
using Color = System.Windows.Media.Color;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A screen object hosted as a row of cells showing the latest card reads at a reader, each
    /// drawn with a card layout screen.
    /// </summary>
    [Serializable]
    public class ISCardActivityControl : ISScreenObject
    {
        private NodeLink<ISScreen> screen;
        private NodeLink<ISReader> reader;

        /// <summary>
        /// Creates a control of four cells with a light red warning colour.
        /// </summary>
        public ISCardActivityControl()
        {
            this.NumCells = 4;
            this.InvalidBackgroundColor = Color.FromRgb(255, 160, 160);
        }

        /// <summary>
        /// The layout drawn in each cell, or null.
        /// </summary>
        public ISScreen Screen
        {
            get { return this.screen.Get(this); }
            set { this.screen.Set(value); }
        }

        /// <summary>
        /// The reader whose card reads are shown, or null.
        /// </summary>
        public ISReader Reader
        {
            get { return this.reader.Get(this); }
            set { this.reader.Set(value); }
        }

        /// <summary>
        /// The number of reads shown.
        /// </summary>
        public int NumCells { get; set; }

        /// <summary>
        /// The background of a cell whose read was not valid.
        /// </summary>
        public Color InvalidBackgroundColor { get; set; }

        /// <summary>
        /// The width in whole pixels (the hosted control is sized in pixels).
        /// </summary>
        public new int Width
        {
            get { return (int)base.Width; }
            set { base.Width = value; }
        }

        /// <summary>
        /// The height in whole pixels (the hosted control is sized in pixels).
        /// </summary>
        public new int Height
        {
            get { return (int)base.Height; }
            set { base.Height = value; }
        }

        /// <summary>
        /// False: its own settings are edited in a property grid.
        /// </summary>
        public override bool HasCustomUIForm
        {
            get { return false; }
        }

        /// <summary>
        /// Always true: the object is shown as a hosted control.
        /// </summary>
        public override bool IsCustomControl
        {
            get { return true; }
        }

        /// <summary>
        /// Adds to fields, once each, the database fields used by the objects of a layout (and
        /// of their children): those of field controls and field displays.
        /// </summary>
        public void LoadFields(ISObject layout, List<ISDBField> fields)
        {
            if (layout == null)
            {
                return;
            }

            foreach (ISObject child in layout)
            {
                ISDBFieldControl fieldControl = child as ISDBFieldControl;
                ISDBFieldDisplay fieldDisplay = child as ISDBFieldDisplay;
                if (fieldControl != null)
                {
                    AddField(fieldControl.DBField, fields);
                }
                else if (fieldDisplay != null && fieldDisplay.SourceFields != null)
                {
                    foreach (SourceField source in fieldDisplay.SourceFields)
                    {
                        if (source != null)
                        {
                            AddField(source.DatabaseField, fields);
                        }
                    }
                }

                this.LoadFields(child, fields);
            }
        }

        /// <summary>
        /// Adds a field to the list unless it is null or already there.
        /// </summary>
        private static void AddField(ISDBField field, List<ISDBField> fields)
        {
            if (field != null && !fields.Contains(field))
            {
                fields.Add(field);
            }
        }
    }
}
