/*
 * Data record that the SDK sends to and reads from the shuser table, with two factory methods that
 * fill the same fields and differ only in the code value: 998 for Key_Add and 999 for Zone_Add.
 */
namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    public class EventOverride:DictonaryBuilder
    {
        public string n_abs { get; set; }
        public string p_d { get; set; }
        public string crc { get; set; }
        public string r_dt { get; set; }
        public string dost { get; set; }
        public string user { get; set; }
        public string classs { get; set; }
        public string code { get; set; }
        public string zone { get; set; }
        public string objabs { get; set; }
        public string desc { get; set; }
        public string newobj { get; set; }

        /// <summary>
        /// The key number goes into zone and its name into desc; obj_abs is stored as decimal text
        /// in objabs.
        /// </summary>
        public static EventOverride Key_Add(int obj_abs, string key_number, string key_name)
        {
            return new EventOverride()
            {
                code = "998",
                zone = key_number,
                desc = key_name,
                classs = "255",
                objabs = obj_abs.ToString()
            };
        }

        /// <summary>
        /// Uses code 999, the same value Kobra8Sdk.GetZones puts in its filter.
        /// </summary>
        public static EventOverride Zone_Add(int obj_abs, string zone_number, string zone_name)
        {
            return new EventOverride()
            {
                code = "999",
                zone = zone_number,
                desc = zone_name,
                classs = "255",
                objabs = obj_abs.ToString()
            };
        }
    }
}
