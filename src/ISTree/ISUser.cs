using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A user of the system. Its children are its logon entries (<see cref="ISUserLogon"/>).
    /// </summary>
    [Serializable]
    public class ISUser : ISObject
    {
        /// <summary>
        /// Creates a user with no view options.
        /// </summary>
        public ISUser()
        {
            this.ViewOptions = new List<UserViewOptions>();
        }

        /// <summary>
        /// IDs of the user levels the user holds (optional, so that projects saved before it
        /// still load).
        /// </summary>
        [OptionalField]
        private List<uint> userLevels;

        /// <summary>
        /// IDs of the user levels the user holds; nodes that need another level are closed to
        /// the user.
        /// </summary>
        public List<uint> UserLevels
        {
            get { return this.userLevels ?? (this.userLevels = new List<uint>()); }
            set { this.userLevels = value; }
        }

        /// <summary>
        /// The view options the user has.
        /// </summary>
        public List<UserViewOptions> ViewOptions { get; set; }

        /// <summary>
        /// The logon entry that fits any computer (the one with no computer), or else the first
        /// logon entry; null when the user has none.
        /// </summary>
        public ISUserLogon DefaultLogon
        {
            get
            {
                ISUserLogon first = null;
                foreach (ISObject child in this)
                {
                    ISUserLogon logon = child as ISUserLogon;
                    if (logon == null)
                    {
                        continue;
                    }

                    if (logon.ComputerID == 0)
                    {
                        return logon;
                    }

                    if (first == null)
                    {
                        first = logon;
                    }
                }

                return first;
            }
        }

        /// <summary>
        /// True when the user has the given view option.
        /// </summary>
        public bool GetViewOption(UserViewOptions option)
        {
            return this.ViewOptions != null && this.ViewOptions.Contains(option);
        }

        /// <summary>
        /// The logon entry for the given computer, or the default one when there is none.
        /// </summary>
        public ISUserLogon CurrentLogon(ISComputer computer)
        {
            if (computer != null)
            {
                foreach (ISObject child in this)
                {
                    ISUserLogon logon = child as ISUserLogon;
                    if (logon != null && logon.ComputerID != 0 && logon.ComputerID == computer.ID)
                    {
                        return logon;
                    }
                }
            }

            return this.DefaultLogon;
        }
    }
}
