/*
 * Request body for the s_writesystem command sent by SetWriteMessage; the constructor takes the
 * hashed pud, which goes into the pud field.
 */
using EVBEBEX.Kobra8NetSdk.Enums;

namespace EVBEBEX.Kobra8NetSdk.Json
{
    public class ClientMessage
    {
        public string command { get; set; } = PacketCommands.s_writesystem.ToString();
        public string pud { get; set; }
        public string number { get; set; }
        public string desc { get; set; }
        public string user { get; set; }

        public ClientMessage()
        {

        }

        public ClientMessage(string pud_hash)
        {
            this.pud = pud_hash;
        }
    }
}
