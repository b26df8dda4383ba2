/*
 * Data record for the otvl table, filled by GetUsers and sent by AddUser; only non-null properties
 * reach the server.
 */
namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    public partial class User : DictonaryBuilder
    {
        public string n_abs { get; set; }
        public string dolznost { get; set; }
        public string fio { get; set; }
        public string address { get; set; }
        public string phoneh { get; set; }
        public string phones { get; set; }
        public string phonew { get; set; }
    }
}
