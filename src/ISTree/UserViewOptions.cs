namespace CaldaVan.ISTree
{
    /// <summary>
    /// The views, pages and features a user may be allowed to see (see
    /// <see cref="ISUser.GetViewOption"/>).
    /// </summary>
    public enum UserViewOptions
    {
        /// <summary>May exit the program.</summary>
        Exit,

        /// <summary>May open the design view.</summary>
        Design,

        /// <summary>May open the live view.</summary>
        LiveView,

        /// <summary>May open the Brineno view.</summary>
        BrinenoView,

        /// <summary>Shows the tag grid in the Brineno view.</summary>
        BrinenoTagGridVisible,

        /// <summary>Shows the tag photo in the Brineno view.</summary>
        BrinenoTagPhotoVisible,

        /// <summary>May open the access management view.</summary>
        AccessManagementView,

        /// <summary>May work with the access sets.</summary>
        AccessSets,

        /// <summary>May work with the holidays.</summary>
        Holidays,

        /// <summary>May work with the time zones.</summary>
        TimeZones,

        /// <summary>May open the hardware management view.</summary>
        HardwareManagementView,

        /// <summary>May configure drivers and comm methods.</summary>
        CONFIG_DRIVERS_COMM_PAGE,

        /// <summary>Shows the reports button of the hardware management view.</summary>
        OPR_CONFIG_REPORTS_PAGE,

        /// <summary>May open the activity view.</summary>
        ActivityView,

        /// <summary>Shows the reports button of the activity view.</summary>
        AllReports,

        /// <summary>May open the scheduled events view.</summary>
        ScheduledEventsView,

        /// <summary>May open the documentation view.</summary>
        DocumentationView,

        /// <summary>May open the reports view.</summary>
        ReportsView,

        /// <summary>May open the video view.</summary>
        VideoView,
    }
}
