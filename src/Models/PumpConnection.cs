using System.Collections.Generic;
using GALRAVIO.Helpers;

namespace GALRAVIO.Models
{
    /// <summary>
    /// One unit in the connections list: its name, the details that identify it and its tags
    /// (tag name to value). The connections filter searches all three, and the filtered list is
    /// what gets saved to a file. It also holds the connection state behind
    /// PumpConnectInfo.Connected.
    /// </summary>
    public class PumpConnection : NotificationObject
    {
        private bool mConnected;

        public string Name { get; set; } = "";
        public string IDDetails { get; set; } = "";
        public Dictionary<string, string> Tags { get; set; } = new Dictionary<string, string>();

        /// <summary>True while the program is connected to this unit.</summary>
        public bool Connected
        {
            get { return mConnected; }
            set { mConnected = value; RaisePropertyChanged(() => Connected); }
        }
    }
}
