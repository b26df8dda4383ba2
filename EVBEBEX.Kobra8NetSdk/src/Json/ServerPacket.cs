/*
 * Parsed server reply; Add methods return n_abs and Get methods re-read data.
 */
namespace EVBEBEX.Kobra8NetSdk.Json
{
    public class ServerPacket
    {
        public string command { get; set; }
        public string name { get; set; }
        public object data { get; set; }
        public int n_abs { get; set; }
    }
}
