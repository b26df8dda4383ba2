/*
 * Holds the server host, port and pud text, and derives from them the two values every request
 * needs: the base Url and the hashed pud.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace EVBEBEX.Kobra8NetSdk.Http
{
    public class ServerSettings
    {
        public string ServerHost { get; set; } = "127.0.0.1";
        public int ServerPort { get; set; } = 8201;
        public string PUD { get; set; } = String.Empty;
        public string PUDHash
        {
            get
            {
                using (var md5 = MD5.Create())
                {
                    // Recomputed on each read: MD5 gives 16 bytes, each written as two hex digits,
                    // so the result is 32 upper-case characters.
                    var hash = md5.ComputeHash(Encoding.Default.GetBytes(this.PUD));

                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < hash.Length; i++)
                    {
                        sb.Append(hash[i].ToString("x2"));
                    }

                    return sb.ToString().ToUpper();
                }
            }
        }
        public string Url 
        { 
            get
            {
                return $"http://{this.ServerHost}:{this.ServerPort.ToString()}/";
            }
        }
    }
}
