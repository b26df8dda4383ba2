/*
 * Describes one table operation inside a ClientPacket: the command, the table name, the fields to
 * send and a list of one-entry filter maps.
 */
using System.Collections.Generic;
using EVBEBEX.Kobra8NetSdk.DataElements;
using EVBEBEX.Kobra8NetSdk.Enums;
using Object = EVBEBEX.Kobra8NetSdk.DataElements.Object;

namespace EVBEBEX.Kobra8NetSdk.Json
{
    public class ClientQuery
    {
        public string command { get; set; }
        public string name { get; set; }
        public string equal { get; set; } = "0";
        /// <summary>
        /// Starts empty rather than null, so the serialized query always has a filter list.
        /// </summary>
        public List<Dictionary<string, string>> filter { get; set; } = new List<Dictionary<string, string>>();
        public object fields { get; set; }

        public ClientQuery()
        {

        }

        public ClientQuery(QueryCommands type_command, string table_name, object data_fields)
        {
            this.command = type_command.ToString();
            this.name = table_name;
            this.fields = data_fields;
        }

        /// <summary>
        /// Appends without checking duplicates; GetZones(obj_abs) ends up with two entries, code
        /// 999 then objabs.
        /// </summary>
        public void FilteAdd(string key, string value)
        {
            this.filter.Add(new Dictionary<string, string>()
            {
                { key, value }
            });
        }
    }
}
