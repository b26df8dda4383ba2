/*
 * Holds one task or ticket record as plain settable properties with a nested list of contact
 * users; strings start empty and the list starts empty, so none is null by default.
 */
using System.Collections.Generic;

namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    public class TaskMark
    {
        public bool ticket_status { get; set; } = false;
        /// <summary>
        /// Starts at -1 rather than 0 until a real mark is assigned.
        /// </summary>
        public int ticket_mark { get; set; } = -1;
        public string ticket_type { get; set; } = string.Empty;
        public string time { get; set; } = string.Empty;
        public string tech_name { get; set; } = string.Empty;
        public string object_num { get; set; } = string.Empty;
        public List<User> users { get; set; } = new List<User>();

        public class User
        {
            public string name { get; set; } = string.Empty;
            public string phone { get; set; } = string.Empty;
        }
    }
}
