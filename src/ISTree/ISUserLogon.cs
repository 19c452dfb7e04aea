using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A logon entry of a user: how the program looks when the user logs on at a computer (or
    /// at any computer, when no computer is set).
    /// </summary>
    [Serializable]
    public class ISUserLogon : ISObject
    {
        /// <summary>
        /// Creates an entry with the title bar and the alarm queue shown.
        /// </summary>
        public ISUserLogon()
        {
            this.TitleBarVisible = true;
            this.IMVisible = true;
        }

        /// <summary>
        /// ID of the computer this entry is for; 0 = any computer.
        /// </summary>
        public uint ComputerID { get; set; }

        /// <summary>
        /// The computer this entry is for; null = any computer.
        /// </summary>
        public ISComputer Computer
        {
            get { return this.ResolveNode<ISComputer>(this.ComputerID); }
            set { this.ComputerID = value != null ? value.ID : 0; }
        }

        /// <summary>
        /// Whether the main window shows its title bar.
        /// </summary>
        public bool TitleBarVisible { get; set; }

        /// <summary>
        /// Whether the alarm queue (incident manager) is shown.
        /// </summary>
        public bool IMVisible { get; set; }

        /// <summary>
        /// The view opened after logon.
        /// </summary>
        public ViewTypeEnum View { get; set; }

        /// <summary>
        /// ID of the incident manager layout used; 0 = none.
        /// </summary>
        public uint IMLayoutID { get; set; }

        /// <summary>
        /// The incident manager (alarm queue) layout used.
        /// </summary>
        public ISIMLayout IMLayout
        {
            get { return this.ResolveNode<ISIMLayout>(this.IMLayoutID); }
            set { this.IMLayoutID = value != null ? value.ID : 0; }
        }
    }
}
