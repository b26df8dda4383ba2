/*
 * Data record for the server's object table, with a factory that fills the fields for a new object
 * and a check that turns the comma-separated sost text into an availability flag. GetStatus reads
 * only sost, so an Object built by the factory, where sost stays null, always reports false until
 * a server reply fills it.
 */
using System;
using System.Linq;
using EVBEBEX.Kobra8NetSdk.Enums;

namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    public class Object : DictonaryBuilder
    {
        public string n_abs { get; set; }
        public string r_dt { get; set; }
        public string number { get; set; }
        public string name { get; set; }
        public string addrcity { get; set; }
        public string addrnp { get; set; }
        public string address { get; set; }
        public string tel { get; set; }
        public string passwrd { get; set; }
        public string obsltex1 { get; set; }
        public string obsltex2 { get; set; }
        public string objtnum { get; set; }
        public string addrec { get; set; }
        public string spi { get; set; }
        public string v_gnr { get; set; }
        public string vhodzad { get; set; }
        public string offtel { get; set; }
        public string dognum { get; set; }
        public string dogdate { get; set; }
        public string keynum { get; set; }
        public string mesto { get; set; }
        public string lchet { get; set; }
        public string chop { get; set; }
        public string manager { get; set; }
        public string sostobj { get; set; }
        public string sost { get; set; }
        public string typeo { get; set; }
        public string evnumber { get; set; }
        public string status { get; set; }

        /// <summary>
        /// obj_region is stored in addrnp and obj_adds in address; status is always set to 4, and
        /// type_system and template_num fall back to 16 and 1020 when omitted.
        /// </summary>
        public static Object Object_Add(string pco_number, string obj_type, string obj_name, string obj_city, string obj_region, string obj_adds, string obj_phone,
            string type_system = "16", string template_num = "1020")
        {
            return new Object()
            {
                number = pco_number,
                objtnum = obj_type,
                name = obj_name,
                addrcity = obj_city,
                address = obj_adds,
                addrnp = obj_region,
                typeo = type_system,
                tel = obj_phone,
                evnumber = template_num,
                status = "4"
            };
        }

        public bool GetStatus()
        {
            if (string.IsNullOrWhiteSpace(this.sost))
            {
                return false;
            }

            // Only the text before the first comma is parsed: for "12,3" l becomes 12, while a
            // non-numeric start such as "x,3" gives false.
            if (!int.TryParse(this.sost.Split(',').FirstOrDefault(), out int l))
            {
                return false;
            }

            var lst = (ObjectSostType)l;

            // The value is treated as flags, so the object counts as available only when neither
            // the Deactivated nor the Obsluzhivanie flag is set, whatever other bits are present.
            if (!lst.HasFlag(ObjectSostType.Deactivated) && !lst.HasFlag(ObjectSostType.Obsluzhivanie))
            {
                return true;
            }

            return false;
        }

    }
}
