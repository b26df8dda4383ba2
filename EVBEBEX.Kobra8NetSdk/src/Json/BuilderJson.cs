/*
 * Wraps Newtonsoft.Json so the SDK can serialize outgoing packets and parse server replies without
 * exceptions, reporting failure as null instead; the typed helpers only fix the target type for
 * each table's row list.
 */
using System;
using System.Collections.Generic;
using EVBEBEX.Kobra8NetSdk.DataElements;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Object = EVBEBEX.Kobra8NetSdk.DataElements.Object;

namespace EVBEBEX.Kobra8NetSdk.Json
{
    public static class BuilderJson
    {
        #region public fucntion
        /// <summary>
        /// Output is compact, with no indentation; any exception gives null.
        /// </summary>
        public static string ClientDataToJson(object data)
        {
            try
            {
                return JsonConvert.SerializeObject(data, Formatting.None);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Any parse error, including malformed or null input, yields default(T), which is null for
        /// the packet and list types used here, so a bad reply looks like no reply.
        /// </summary>
        public static T JsonToObject<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Parses the outer reply; its data part stays a JSON token that the list helpers below
        /// re-read via ToString.
        /// </summary>
        public static ServerPacket ServerJsonToData(string json)
        {
            return JsonToObject<ServerPacket>(json);
        }

        public static List<Operator> GetListServiceUsers(string json)
        {
            return JsonToObject<List<Operator>>(json);
        }

        public static List<Object> GetListObject(string json)
        {
            return JsonToObject<List<Object>>(json);
        }

        public static List<User> GetListUser(string json)
        {
            return JsonToObject<List<User>>(json);
        }

        public static List<UserReferens> GetListUserReferens(string json)
        {
            return JsonToObject<List<UserReferens>>(json);
        }

        public static List<EventOverride> GetListEventOverride(string json)
        {
            return JsonToObject<List<EventOverride>>(json);
        }

        public static List<GsmIntegration> GetListGsmIntegration(string json)
        {
            return JsonToObject<List<GsmIntegration>>(json);
        }
        #endregion
    }
}
