/*
 * Data record for the gsm table; every property except n_abs and dost defaults to "0", so
 * GetDictonary sends all of them even when a caller sets only a few.
 */
namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    public class GsmIntegration:DictonaryBuilder
    {
        public string n_abs { get; set; }
        public string p_d { get; set; } = "0";
        public string crc { get; set; } = "0";
        public string r_dt { get; set; } = "0";
        public string dost { get; set; }
        public string user { get; set; } = "0";
        public string numtel { get; set; } = "0";
        public string number { get; set; } = "0";
        public string sys { get; set; } = "0";
        public string imea { get; set; } = "0";
        public string numtel2 { get; set; } = "0";
        public string imea2 { get; set; } = "0";
        public string sys2 { get; set; } = "0";
        public string addr { get; set; } = "0";
        public string shablun { get; set; } = "0";
        public string oper { get; set; } = "0";

        /// <summary>
        /// Sets sys to 5, the value GetGsmIntegration filters on; all other fields keep their "0"
        /// defaults.
        /// </summary>
        public static GsmIntegration Add(string phone, string num)
        {
            return new GsmIntegration()
            {
                numtel = phone,
                number = num,
                sys = "5"
            };
        }
    }
}
