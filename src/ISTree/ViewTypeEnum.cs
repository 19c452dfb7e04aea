namespace CaldaVan.ISTree
{
    /// <summary>
    /// The view a logon opens first.
    /// </summary>
    public enum ViewTypeEnum
    {
        /// <summary>The live view.</summary>
        LiveView,

        /// <summary>The Brineno view.</summary>
        BrinenoView,

        /// <summary>The design view.</summary>
        DesignView,

        /// <summary>The access management view.</summary>
        AccessManagementView,

        /// <summary>The documentation view.</summary>
        DocumentationView,

        /// <summary>The reports view.</summary>
        ReportsView,

        /// <summary>The hardware management view.</summary>
        HardwareManagementView,

        /// <summary>The activity view.</summary>
        ActivityView,

        /// <summary>The scheduled events view.</summary>
        ScheduledEventsView,

        /// <summary>The video view.</summary>
        VideoView,
    }
}
