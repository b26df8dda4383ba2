/*
 * Entry point of the SDK: each public method builds a request object, turns it into JSON, posts it
 * to the address in the shared ServerSettings and interprets the reply. Table operations go
 * through SendJson, which wraps a ClientQuery in a ClientPacket and parses the answer into a
 * ServerPacket, while the service and message commands go through TrySendJson and only look for
 * "ok" in the raw reply text. HTTP failures and empty replies reach callers through the ErrorHttp
 * event, while the methods themselves report failure as null, false or -1. Every request carries
 * the hashed pud, recomputed from the current settings, so SetNewConfig takes effect on the next
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVBEBEX.Kobra8NetSdk.DataElements;
using EVBEBEX.Kobra8NetSdk.Enums;
using EVBEBEX.Kobra8NetSdk.Http;
using EVBEBEX.Kobra8NetSdk.Json;
using Object = EVBEBEX.Kobra8NetSdk.DataElements.Object;

namespace EVBEBEX.Kobra8NetSdk
{
    public class Kobra8Sdk
    {
        #region delegate
        /// <summary>
        /// Signature for ErrorHttp: the sender is this SDK instance and e is the error text.
        /// </summary>
        public delegate void ErrorHttpEventHandler(object Sender, string e);

        /// <summary>
        /// Raised by SendJson when the POST fails or returns an empty body, and by TestConnection
        /// on an exception; TrySendJson never raises it, and an unparsable reply gives null without
        /// raising it.
        /// </summary>
        public event ErrorHttpEventHandler ErrorHttp;
        #endregion

        #region vars
        /// <summary>
        /// Connection settings shared by every request; Url and PUDHash are read from it at send
        /// time, not cached.
        /// </summary>
        private ServerSettings vals = new ServerSettings();
        #endregion

        #region constructor
        /// <summary>
        /// Keeps the default settings: local host, port 8201 and an empty pud.
        /// </summary>
        public Kobra8Sdk()
        {
        }

        /// <summary>
        /// The port stays at the ServerSettings default of 8201; no member of this class changes
        /// it.
        /// </summary>
        public Kobra8Sdk(string server, string pud)
        {
            vals = new ServerSettings()
            {
                ServerHost = server,
                PUD = pud
            };
        }
        #endregion

        #region public function
        #region server config
        /// <summary>
        /// Устанавливает новые значения подключения
        /// </summary>
        /// <param name="server"></param>
        /// <param name="pud"></param>
        public void SetNewConfig(string server, string pud)
        {
            // Takes effect for the next request because nothing derived from these values is
            // stored.
            vals.ServerHost = server;
            vals.PUD = pud;
        }

        /// <summary>
        /// Тестируем подключение
        /// </summary>
        /// <returns></returns>
        public bool TestConnection()
        {
            try
            {
                // Sends a gettable query on the object table with null fields; any reply that
                // parses as a ServerPacket counts as a working connection, whatever its data.
                ClientQuery cq = new ClientQuery(QueryCommands.gettable, "object", null);
                ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);

                var q = SendJson(cp);
                if (q != null)
                {
                    return true;
                }
                else return false;
            }
            catch (Exception ex)
            {
                // Client already turns HTTP errors into results, so this catch reports only
                // exceptions raised outside the HTTP call itself, such as while building the
                // packet.
                ErrorHttp?.Invoke(this, ex.Message);
            }
            return false;
        }
        #endregion

        #region serrvice
        /// <summary>
        /// Ставит объект на обслуживание
        /// </summary>
        /// <param name="number">ПЦН оборудования</param>
        /// <param name="time">Время обслуживания</param>
        /// <param name="who_set">Кто поставил на обслуживание</param>
        /// <param name="reason">Причина обслуживания</param>
        /// <returns></returns>
        public bool SetObjToService(string number, TimeSpan time, string who_set, string reason)
        {
            // The hashed pud goes into the body; the plain pud is never sent.
            ClientCommand cc = new ClientCommand(vals.PUDHash);
            cc.number = number;
            // The hh format keeps only the hours component, so 1 hour 30 minutes becomes 01:30:00
            // and a span of 1 day 2 hours becomes 02:00:00.
            cc.time = time.ToString("hh\\:mm\\:ss");
            cc.who = who_set;
            cc.cause = reason;
            cc.user = who_set;
            string s;
            var b = TrySendJson(cc, out s);
            // The reply is not parsed as JSON: the call succeeds when the lowered body contains
            // "ok" anywhere, so "OK" and a JSON text holding "ok" both pass.
            if (b && s != null && s.ToLowerInvariant().Contains("ok"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Пишет сообщение
        /// </summary>
        /// <param name="number">ПЦН оборудования</param>
        /// <param name="user">Кто создал</param>
        /// <param name="message">Сообщение</param>
        /// <returns></returns>
        public bool SetWriteMessage(string number, string user, string message)
        {
            ClientMessage cm = new ClientMessage(vals.PUDHash);
            cm.number = number;
            cm.user = user;
            cm.desc = message;
            string s;
            // Same acceptance rule as SetObjToService: a delivered reply whose lowered text
            // contains "ok".
            var b = TrySendJson(cm, out s);
            if (b && s != null && s.ToLowerInvariant().Contains("ok"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Получает список пользователей от кому можно поставить на обслуживание
        /// </summary>
        /// <returns></returns>
        public List<Operator> GetServiceUsers()
        {
            // Fields are an empty string rather than a field list, so the serialized query carries
            // an empty string as fields for the sl_sm table.
            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "sl_sm", string.Empty);
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);

            var q = SendJson(cp);
            if (q != null)
            {
                // q.data holds the parsed JSON token, so ToString gives its JSON text back for the
                // list helper to parse; a failed parse returns null, the same as no reply.
                return BuilderJson.GetListServiceUsers(q.data.ToString());
            }
            else return null;
        }
        #endregion

        #region Object

        /// <summary>
        /// Добавляет объект в базу данных центрального сервера
        /// </summary>
        /// <param name="obj">Заполненный класс объекта</param>
        public int AddObject(Object obj)
        {
            // GetDictonary sends only the non-null properties, so fields the caller left unset are
            // absent from the request rather than sent as empty.
            ClientQuery cq = new ClientQuery(QueryCommands.addtable, "object", obj.GetDictonary());
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);

            var q = SendJson(cp);
            if (q != null)
            {
                // The server's n_abs for the new row; -1 marks a request that got no parsable
                // reply, and a reply without n_abs yields 0.
                return q.n_abs;
            }
            else return -1;
        }
        #endregion

        #region User
        /// <summary>
        /// Добавляет запись об участнике в базу данных центрального сервера
        /// </summary>
        /// <param name="user">Заполненный класс пользователя</param>
        public int AddUser(User user)
        {
            // Same flow as AddObject against the otvl table; returns n_abs or -1.
            ClientQuery cq = new ClientQuery(QueryCommands.addtable, "otvl", user.GetDictonary());
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);

            var q = SendJson(cp);
            if (q != null)
            {
                return q.n_abs;
            }
            else return -1;
        }
        #endregion

        #region User Referens
        /// <summary>
        /// Добавляет запись об ссылке на участника в базу данных центрального сервера
        /// </summary>
        /// <param name="user_ref">Заполненный класс ссылки на участников</param>
        public int AddUserReferens(UserReferens user_ref)
        {
            // Same flow against the otvls table; returns n_abs or -1.
            ClientQuery cq = new ClientQuery(QueryCommands.addtable, "otvls", user_ref.GetDictonary());
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);

            var q = SendJson(cp);
            if (q != null)
            {
                return q.n_abs;
            }
            else return -1;
        }
        #endregion

        #region ZoneAndKeys
        /// <summary>
        /// Добавляет запись о зоне или ключе в базу данных центрального сервера
        /// </summary>
        /// <param name="evn_orverride">Заполненный класс события переопределения</param>
        public int AddZoneAndKey(EventOverride evn_orverride)
        {
            // Both Key_Add and Zone_Add records go to the shuser table; only their code value
            // differs.
            ClientQuery cq = new ClientQuery(QueryCommands.addtable, "shuser", evn_orverride.GetDictonary());
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);

            var q = SendJson(cp);
            if (q != null)
            {
                return q.n_abs;
            }
            else return -1;
        }
        #endregion

        #region GSM Integration
        /// <summary>
        /// Добавляет запись об интеграции GSM в базу данных центрального сервера
        /// </summary>
        /// <param name="obj">Заполненный класс интеграции GSM</param>
        public int AddGsmIntegration(GsmIntegration obj)
        {
            // Because of GsmIntegration's "0" defaults, most fields are sent even when the caller
            // sets only a few.
            ClientQuery cq = new ClientQuery(QueryCommands.addtable, "gsm", obj.GetDictonary());
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);

            var q = SendJson(cp);
            if (q != null)
            {
                return q.n_abs;
            }
            else return -1;
        }
        #endregion
        #endregion
        #region Sync functions
        /// <summary>
        /// Возвращает все объекты с системы 
        /// </summary>
        /// <returns></returns>
        public List<Object> GetObjects()
        {
            // Only the properties set here, each with the value "1", go into the fields list,
            // because GetDictonary drops null properties; the other Object properties are left out
            // of the query.
            Object o = new Object()
            {
                n_abs = "1",
                number = "1",
                objtnum = "1",
                name = "1",
                addrcity = "1",
                addrnp = "1",
                address = "1"
            };

            // No filter is added, so the query names the table and fields only.
            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "object", o.GetDictonary());
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);
            var q = SendJson(cp);
            if (q != null)
            {
                // Returns null when the request or the parse fails, and the parsed list otherwise.
                return BuilderJson.GetListObject(q.data.ToString());
            }
            else return null;
        }

        /// <summary>
        /// Возвращает объект с системы
        /// </summary>
        /// <param name="number">ПЦН объекта</param>
        /// <returns></returns>
        public Object GetObject(string number)
        {
            Object o = new Object()
            {
                n_abs = "1",
                number = "1",
                objtnum = "1",
                name = "1",
                addrcity = "1",
                addrnp = "1",
                address = "1"
            };

            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "object", o.GetDictonary());
            // The filter on number narrows the same query GetObjects sends.
            cq.FilteAdd("number", number);
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);
            var q = SendJson(cp);
            if (q != null)
            {
                var objects = BuilderJson.GetListObject(q.data.ToString());
                // Null is returned for no reply, an unparsable list or an empty list; when several
                // objects share the number only the first is returned.
                if (objects != null && objects.Count > 0)
                {
                    return objects[0];
                }
                else return null;
            }
            else return null;
        }

        /// <summary>
        /// Получает всех ответсвенных с системы
        /// </summary>
        /// <returns></returns>
        public List<User> GetUsers()
        {
            // Every User property is set to "1", so the fields list names all seven of them.
            User o = new User()
            {
                n_abs = "1",
                dolznost = "1",
                fio = "1",
                address = "1",
                phoneh = "1",
                phones = "1",
                phonew = "1"
            };

            // Reads the otvl table, the same one AddUser writes to.
            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "otvl", o.GetDictonary());
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);
            var q = SendJson(cp);
            if (q != null)
            {
                return BuilderJson.GetListUser(q.data.ToString());
            }
            else return null;
        }

        /// <summary>
        /// Получает ссылки на всех ответсвенных у объектов
        /// </summary>
        /// <returns></returns>
        public List<UserReferens> GetUserReferens()
        {
            // Only five of the ten UserReferens properties are set, so v_dl, pdu, isearch, icount
            // and idirect stay out of the fields list.
            UserReferens o = new UserReferens()
            {
                n_obj = "1",
                n_abs = "1",
                n_otvl = "1",
                numc = "1",
                lk = "1"
            };

            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "otvls", o.GetDictonary());
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);
            var q = SendJson(cp);
            if (q != null)
            {
                return BuilderJson.GetListUserReferens(q.data.ToString());
            }
            else return null;
        }

        /// <summary>
        /// Получает ссылки на ответсвенных конкретного объекта
        /// </summary>
        /// <param name="obj_abs">ABS номер объекта</param>
        /// <returns></returns>
        public List<UserReferens> GetUserReferens(string obj_abs)
        {
            UserReferens o = new UserReferens()
            {
                n_obj = "1",
                n_abs = "1",
                n_otvl = "1",
                numc = "1",
                lk = "1"
            };

            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "otvls", o.GetDictonary());
            // Same query as the overload above plus one filter matching n_obj to obj_abs.
            cq.FilteAdd("n_obj", obj_abs);
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);
            var q = SendJson(cp);
            if (q != null)
            {
                return BuilderJson.GetListUserReferens(q.data.ToString());
            }
            else return null;
        }

        /// <summary>
        /// Возвращает доступность объекта
        /// </summary>
        /// <param name="number">ПЦН объекта</param>
        /// <returns></returns>
        public bool GetObjectStatus(string number)
        {
            // Only sost is set, so sost is the only field in the query, and it is all GetStatus
            // reads.
            Object o = new Object()
            {
                sost = "1",
            };

            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "object", o.GetDictonary());
            cq.FilteAdd("number", number);
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);
            
            var q = SendJson(cp);
            if (q != null)
            {
                // Takes the first object for the number; a null or empty list leaves o null.
                o = BuilderJson.GetListObject(q.data.ToString())?.FirstOrDefault() ?? null;
                // A missing object or unparsable sost reports false, the same as an object with
                // the Deactivated or Obsluzhivanie flag.
                return o?.GetStatus() ?? false;
            }
            // A failed request leaves the status unknown, so the object is not reported available.
            else return false;
        }

        /// <summary>
        /// Получает все зоны
        /// </summary>
        /// <returns></returns>
        public List<EventOverride> GetZones()
        {
            // Four fields are set, so only n_abs, objabs, zone and desc go into the query's
            // fields.
            EventOverride o = new EventOverride()
            {
                n_abs = "1",
                objabs = "1",
                zone = "1",
                desc = "1",
            };

            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "shuser", o.GetDictonary());
            // Code 999 is the value Zone_Add writes, so rows made by Key_Add with code 998 are not
            // matched.
            cq.FilteAdd("code", "999");
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);
            var q = SendJson(cp);
            if (q != null)
            {
                return BuilderJson.GetListEventOverride(q.data.ToString());
            }
            else return null;
        }

        /// <summary>
        /// Получает зоны конкретного объекта
        /// </summary>
        /// <param name="obj_abs">ABS номер объекта</param>
        /// <returns></returns>
        public List<EventOverride> GetZones(string obj_abs)
        {
            EventOverride o = new EventOverride()
            {
                n_abs = "1",
                objabs = "1",
                zone = "1",
                desc = "1",
            };

            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "shuser", o.GetDictonary());
            cq.FilteAdd("code", "999");
            // Both filters are sent as separate entries, code first, then objabs with the given
            // obj_abs text.
            cq.FilteAdd("objabs", obj_abs);
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);
            var q = SendJson(cp);
            if (q != null)
            {
                return BuilderJson.GetListEventOverride(q.data.ToString());
            }
            else return null;
        }

        /// <summary>
        /// Получает все интеграции GSM по протоколам SIA TCP\IP
        /// </summary>
        /// <returns></returns>
        public List<GsmIntegration> GetGsmIntegration()
        {
            // Although only number and numtel are set to "1", the other properties keep their "0"
            // defaults and are sent too; only n_abs and dost, which start null, are omitted.
            GsmIntegration o = new GsmIntegration()
            {
                number = "1",
                numtel = "1"
            };

            ClientQuery cq = new ClientQuery(QueryCommands.gettable, "gsm", o.GetDictonary());
            // sys 5 is the value GsmIntegration.Add writes.
            cq.FilteAdd("sys", "5");
            ClientPacket cp = new ClientPacket(PacketCommands.d_table, vals.PUDHash, cq);
            var q = SendJson(cp);
            if (q != null)
            {
                return BuilderJson.GetListGsmIntegration(q.data.ToString());
            }
            else return null;
        }
        #endregion

        #region private function
        /// <summary>
        /// Посылает данные конечному серверу в формате JSON
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        private ServerPacket SendJson(object packet)
        {
            // A null here comes from a serialization error; the POST then fails inside Client and
            // is reported through ErrorHttp.
            var data = BuilderJson.ClientDataToJson(packet);

            // A new Client, and so a new WebClient, is created for each request; nothing is kept
            // between calls.
            Client client = new Client();
            var http = client.RequestPost(vals.Url, data);

            // A reply body that is empty or only whitespace counts as a failure even though the
            // POST itself succeeded.
            if (http.Success && !string.IsNullOrWhiteSpace(http.Data))
            {
                // Can still return null when the body is not valid ServerPacket JSON; that case
                // raises no event.
                return BuilderJson.ServerJsonToData(http.Data);
            }
            else
            {
                // Client's error text is preferred; the fixed message covers a successful POST
                // with an empty body.
                if (!string.IsNullOrWhiteSpace(http.Error))
                {
                    ErrorHttp?.Invoke(this, http.Error);
                }
                else
                {
                    ErrorHttp?.Invoke(this, "Сервер Кобра 8 вернул пустой результат или нет подключения");
                }
            }

            return null;
        }

        /// <summary>
        /// Posts like SendJson but hands back the raw reply text for callers that match on it,
        /// without parsing it and without raising ErrorHttp.
        /// </summary>
        private bool TrySendJson(object packet, out string data)
        {
            var json = BuilderJson.ClientDataToJson(packet);

            Client client = new Client();
            var http = client.RequestPost(vals.Url, json);

            // A success with an empty body still returns true, leaving the caller's text check to
            // reject it.
            if (http != null && http.Success)
            {
                data = http.Data;
                return true;
            }

            data = null;
            return false;
        }
        #endregion
    }
}
