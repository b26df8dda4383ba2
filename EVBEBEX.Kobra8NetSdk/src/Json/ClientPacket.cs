/*
 * Outer envelope for table requests: the command enum's name, the hashed pud and a query object,
 * which Kobra8Sdk always fills with a ClientQuery.
 */
using EVBEBEX.Kobra8NetSdk.Enums;

namespace EVBEBEX.Kobra8NetSdk.Json
{
    public class ClientPacket
    {
        public string command { get; set; }
        public string pud { get; set; }
        public object query { get; set; }

        public ClientPacket()
        {

        }

        public ClientPacket(PacketCommands type_command, string server_pud, object client_query)
        {
            this.command = type_command.ToString();
            this.pud = server_pud;
            this.query = client_query;
        }
    }
}
