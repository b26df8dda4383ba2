/*
 * Request body for the d_setobsl command built by SetObjToService; command and typeo carry
 * defaults, and the pud constructor receives the hashed pud from ServerSettings.
 */
using EVBEBEX.Kobra8NetSdk.Enums;

namespace EVBEBEX.Kobra8NetSdk.Json
{
    public class ClientCommand
    {
        public string command { get; set; } = PacketCommands.d_setobsl.ToString();
        public string pud { get; set; }
        public string number { get; set; }
        public string time { get; set; }
        public string who { get; set; }
        public string cause { get; set; }
        public string user { get; set; }
        public string typeo { get; set; } = "0";

        public ClientCommand()
        {

        }

        public ClientCommand(string server_pud)
        {
            this.pud = server_pud;
        }
    }
}
