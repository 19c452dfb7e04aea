namespace CaldaVan.ISTree
{
    /// <summary>
    /// What a computer does when the connection to the server is lost.
    /// </summary>
    public enum ShutdownActions
    {
        /// <summary>Nothing; the program stays as it is.</summary>
        None,

        /// <summary>The program exits.</summary>
        Exit,

        /// <summary>The user is logged off this workstation.</summary>
        LogoffWorkstation,

        /// <summary>The user is logged off the whole group of workstations.</summary>
        LogoffGroup,
    }
}
