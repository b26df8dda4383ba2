/*
 * Imports alarm-system data from a Firebird database into the exchange model: objects, their
 * sections, their zones and the users attached to objects. Connection settings are stored through
 * chained setters and turned into a connection string each time a connection is opened. ImportAll
 * and ImportSingle read the DEVICE rows once and then pass the same table through three builders
 * in a fixed order. Each builder keys its output by DEVICE id and feeds the next: objects (type 4)
 * feed sections (type 6, reached through type 5 rows), and sections feed zones (type 8, reached
 * through type 7 rows). Users come from a separate USERS query and are kept only when their PARENT
 * is a loaded object. Failures are reported through the OnErrorImport event, raised on a
 * background task, and also through an ImportResult with Success false.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using System.Data.Common;
using System.Threading.Tasks;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.DBExchange.Interface;
using BufferDecoding;

namespace EVBEBEX.DBExchange.Importers
{
    /// <summary>
    /// Класс, описывающий функционал импорта базы Planar16 с помощью FireBird
    /// </summary>
    public class Planar16 : IDataImporter
    {
        /// <summary>
        /// Событие, возникающее при ошибке чтения данных.
        /// </summary>
        public event EventHandler<Arguments.ErrorArgs> OnErrorImport;

        /// <summary>
        /// Имя источника данных, по которому в дельнейшем импортирует параметры подключения.
        /// Для FireBird это адрес и путь к хранилищу БД 
        /// </summary>
        private string server { get; set; }

        /// <summary>
        /// Логин к БД
        /// </summary>
        private string login { get; set; }

        /// <summary>
        /// Пароль к БД
        /// </summary>
        private string password { get; set; }

        /// <summary>
        /// Имя файла БД FireBird
        /// </summary>
        private string file { get; set; }

        /// <summary>
        ///     Конструктор по умолчанию
        /// </summary>
        public Planar16()
        {
            // The settings start as empty strings until the setters run, so the connection string
            // can be built before any setter has been called.
            server = string.Empty;
            login = string.Empty;
            password = string.Empty;
            file = string.Empty;
        }

        /// <summary>
        /// Метод, проверяющий подключения в БД FireBird
        /// </summary>
        /// <returns>Результат подключения</returns>
        public bool TestConnection()
        {
            // getConnection returns the connection even when Open failed, so checking State is
            // what tells success from failure here. A failed open also raises OnErrorImport.
            var connection = getConnection();
            var result = (connection.State == ConnectionState.Open);
            // The close is started on a background task, so this method returns without waiting
            // for the close to finish.
            Task.Run(() => connection.Close());

            return result;
        }

        /// <summary>
        /// Метод, опрделяющий строку доступа к БД FireBird
        /// </summary>
        /// <returns>Строка доступа</returns>
        private string getConnectionString()
        {
            // Values are appended as given, with no quoting. For example, server "host", login
            // "u", password "p" and file "db.fdb" give
            // "server=host;user=u;password=p;database=db.fdb". SetDatabase and SetPort store
            // nothing, so they never reach this string.
            var sb = new StringBuilder();

            sb.Append("server=");
            sb.Append(server);
            sb.Append(";user=");
            sb.Append(login);
            sb.Append(";password=");
            sb.Append(password);
            sb.Append(";database=");
            sb.Append(file);

            return sb.ToString();
        }

        /// <summary>
        /// Метод формирования класса, позволяющего прочитать данные из БД FireBird
        /// </summary>
        /// <returns>Экземпляр класса подключения к FireBird</returns>
        private FbConnection getConnection()
        {
            // The connection is created before the try block, so the caller always gets an
            // instance back. When Open throws, the instance is returned closed.
            var result = new FbConnection(getConnectionString());
            try
            {
                result.Open();
            }
            catch (Exception ex)
            {
                // The handler runs on a thread-pool task, so it may run after this method has
                // returned and on another thread. The exception itself is not passed on to the
                // caller.
                Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs(ex.Message, ex.StackTrace)));
            }

            return result;
        }

        /// <summary>
        /// Метод, который возвращает дата сет устройств из БД FireBird
        /// </summary>
        /// <returns>Дата сет FireBird</returns>
        private DataTable getData()
        {
            // Each query method opens its own connection and disposes it in finally. ImportAll
            // therefore opens two connections, one after the other.
            var connection = getConnection();

            try
            {
                // The type range filter here matches the 4 to 8 check repeated in each list
                // builder, which read DEVICE, OWNER and DATA as well. Rows come ordered by type, so
                // every owner row is read before the rows that point to it.
                using (var command = new FbCommand(@"SELECT DEVICE, TYPE, NUMBER, NAME, KEYS, OWNER, DATA FROM DEVICE WHERE (TYPE>=4 AND TYPE<=8) ORDER BY TYPE, NUMBER", connection))
                {
                    // The DataSet and the table filled into it are disconnected from the database,
                    // so the returned table is still usable after the connection is disposed in
                    // finally.
                    var adapter = new FbDataAdapter(command);
                    var dataSet = new DataSet();

                    adapter.Fill(dataSet);

                    // A single SELECT fills exactly one table. Any other count is treated as no
                    // data, and each list builder turns a null table into an empty dictionary.
                    if (dataSet.Tables.Count != 1) return null;
                    else return dataSet.Tables[0];
                }
            }
            catch (Exception ex)
            {
                Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs(ex.Message, ex.StackTrace)));
            }
            finally
            {
                // This also runs on the early returns inside the using block, so the connection is
                // released whether the method returns a table, returns null or catches an error.
                if (connection != null) connection.Dispose();
            }

            return null;
        }

        /// <summary>
        /// Метод, который возвращает дата сет пользователей из БД FireBird
        /// </summary>
        /// <returns>Дата сет FireBird</returns>
        private DataTable getUsers()
        {
            // Reads every USERS row with no filter. getListUsers later drops the rows whose PARENT
            // is not a loaded object.
            var connection = getConnection();

            try
            {
                using (var command = new FbCommand(@"SELECT * FROM USERS", connection))
                {
                    var adapter = new FbDataAdapter(command);
                    var dataSet = new DataSet();

                    adapter.Fill(dataSet);

                    if (dataSet.Tables.Count != 1) return null;
                    else return dataSet.Tables[0];
                }
            }
            catch (Exception ex)
            {
                Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs(ex.Message, ex.StackTrace)));
            }
            finally
            {
                if (connection != null) connection.Dispose();
            }

            return null;
        }

        /// <summary>
        /// Метод, который возвращает дата сет пользователей указанного объекта из БД FireBird
        /// </summary>
        /// <param name="objectId">Идентификатор объекта</param>
        /// <returns>Дата сет FireBird</returns>
        private DataTable getUsers(int objectId)
        {
            // Reads only the USERS rows whose PARENT equals objectId. ImportSingle passes the
            // DEVICE id of its one matched object.
            var connection = getConnection();

            try
            {
                using (var command = new FbCommand(@"SELECT * FROM USERS WHERE PARENT=@parent", connection))
                {
                    // The id is sent as a command parameter rather than joined into the SQL text.
                    command.Parameters.AddWithValue("@parent", objectId);

                    var adapter = new FbDataAdapter(command);
                    var dataSet = new DataSet();

                    adapter.Fill(dataSet);

                    if (dataSet.Tables.Count != 1) return null;
                    else return dataSet.Tables[0];
                }
            }
            catch (Exception ex)
            {
                Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs(ex.Message, ex.StackTrace)));
            }
            finally
            {
                if (connection != null) connection.Dispose();
            }

            return null;
        }

        /// <summary>
        /// Метод, который возвращает коллекцию объектов (организаций) для импорта
        /// </summary>
        /// <param name="dataObjects">Данные об объектах из БД FireBird</param>
        /// <returns></returns>
        private Dictionary<int, ExObject> getListObjects(DataTable dataObjects)
        {
            // Builds the type 4 objects keyed by their DEVICE id. This key is what type 5 rows
            // name in OWNER and what USERS rows name in PARENT.
            var dictionary = new Dictionary<int, ExObject>();

            if (dataObjects != null)
            {
                foreach (DataRow dataRow in dataObjects.Rows)
                {
                    // A TYPE value that is not a short, DBNull included, skips the row.
                    var type = default(short);
                    var param = dataRow["TYPE"];

                    if (param is short) type = (short)param;
                    else continue;

                    if ((type >= 4) &&(type <= 8))
                    {
                        try
                        {
                            // Rows of types 5 to 8 pass the range check but are ignored here. Only
                            // type 4 rows become objects.
                            if (type == 4) 
                            {
                                var objectId = (int) dataRow["DEVICE"];
                                var name = dataRow["NUMBER"].ToString();
                                // A null DATA cell becomes an empty array, so the parsers always
                                // get an array.
                                var data = dataRow["DATA"] as byte[] ?? new byte[0];

                                var city = BufferFieldParser.ReadCity(data);
                                var region = BufferFieldParser.ReadRegion(data);
                                var street = BufferFieldParser.ReadStreet(data);
                                var buildingNumber = BufferFieldParser.ReadBuildingNumber(data);
                                var apartmentNumber = BufferFieldParser.ReadApartmentNumber(data);
                                var objectNumber = BufferFieldParser.ReadObjectNumber(data);

                                // Name comes from the NUMBER column, while Number is the object
                                // number parsed from DATA. Adds joins street, building, object
                                // number and apartment with single spaces, and Trim removes only
                                // the outer spaces. For example, street "Main", building "5",
                                // object number 12 and an empty apartment give "Main 5 12".
                                var newObject = new ExObject
                                {
                                    Id = objectId,
                                    Number = objectNumber.ToString(),
                                    Name = name,
                                    City = city,
                                    Region = region,
                                    Adds = (street + " " + buildingNumber + " " + objectNumber.ToString() + " " + apartmentNumber).Trim()
                                };

                                // If two rows share a DEVICE id, Add throws and the empty catch
                                // skips the later row, so the first one is kept. Any cast or parse
                                // error drops the row in the same way.
                                dictionary.Add(objectId, newObject);
                            }
                        }
                        catch { }
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Метод, который возвращает коллекцию объектов для импорта
        /// </summary>
        /// <param name="dataObjects">Данные об объектах из БД FireBird</param>
        /// <param name="number">Номер объекта для поиска</param>
        /// <returns></returns>
        private Dictionary<int, ExObject> getListObjects(DataTable dataObjects, string number)
        {
            // Same parsing as the single-argument overload, but it keeps only the object whose
            // parsed number equals the requested one. With a null number, Equals throws inside the
            // try, every row is skipped, and the result is empty.
            var dictionary = new Dictionary<int, ExObject>();

            if (dataObjects != null)
            {
                foreach (DataRow dataRow in dataObjects.Rows)
                {
                    short type = default(short);
                    
                    var param = dataRow["TYPE"];

                    if (param is short) type = (short)param; 
                    else continue;

                    if ((type >= 4) && (type <= 8))
                    {
                        try
                        {
                            if (type == 4)
                            {
                                var objectId = (int)dataRow["DEVICE"];
                                var name = dataRow["NUMBER"].ToString();
                                var data = dataRow["DATA"] as byte[] ?? new byte[0];

                                var city = BufferFieldParser.ReadCity(data);
                                var region = BufferFieldParser.ReadRegion(data);
                                var street = BufferFieldParser.ReadStreet(data);
                                var buildingNumber = BufferFieldParser.ReadBuildingNumber(data);
                                var apartmentNumber = BufferFieldParser.ReadApartmentNumber(data);
                                var objectNumber = BufferFieldParser.ReadObjectNumber(data);

                                // The comparison is ordinal and exact. "007" does not match an
                                // object number of 7.
                                if (number.Equals(objectNumber.ToString()))
                                {
                                    // The object is built in the same way as in
                                    // getListObjects(DataTable).
                                    var newObject = new ExObject
                                    {
                                        Id = objectId,
                                        Number = objectNumber.ToString(),
                                        Name = name,
                                        City = city,
                                        Region = region,
                                        Adds = (street + " " + buildingNumber + " " + objectNumber.ToString() + " " + apartmentNumber).Trim()
                                    };

                                    dictionary.Add(objectId, newObject);

                                    // Returns on the first match, so the result never holds more
                                    // than one entry. A later row with the same number is never
                                    // read.
                                    return dictionary;
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            
            return dictionary;
        }

        /// <summary>
        /// Метод, который коллекцию разделов для импорта
        /// </summary>
        /// <param name="dataObjects">Данные об объектах из БД FireBird</param>
        /// <param name="listObjects">Коллекция объектов</param>
        /// <returns></returns>
        private Dictionary<int, ExSection> getListSections(DataTable dataObjects, Dictionary<int, ExObject> listObjects)
        {
            // The map goes from a type 5 DEVICE id to the object id it belongs to. It is local, so
            // it lasts only for this call.
            var bind = new Dictionary<int, int>();
            var dictionary = new Dictionary<int, ExSection>();

            // With no objects there is nothing for a section to attach to, so the table is not
            // scanned.
            if (dataObjects != null && listObjects.Count > 0)
            {
                foreach (DataRow dataRow in dataObjects.Rows)
                {
                    short type = default(short);

                    var param = dataRow["TYPE"];

                    if (param is short) type = (short)param;
                    else continue;

                    if ((type >= 4) && (type <= 8))
                    {
                        // Only types 5 and 6 are handled. The other types in the range fall
                        // through the switch without effect.
                        switch (type)
                        {
                            case 5:
                                param = dataRow["OWNER"];
                                if (!(param is int)) continue;

                                var objectId = (int)param;
                                if (!listObjects.ContainsKey(objectId)) continue;

                                // This maps a type 5 device to its object. Type 6 rows find their
                                // object only through this map. Rows are visited ordered by type,
                                // so every type 5 owner is seen before the type 6 rows.
                                bind.Add((int)dataRow["DEVICE"], objectId);
                                break;

                            case 6:
                                param = dataRow["OWNER"];
                                if (!(param is int)) continue;

                                var parentID = (int)param;
                                if (!bind.ContainsKey(parentID)) continue;

                                // Unlike the other builders, this method has no try/catch. A
                                // failed cast, or a duplicate DEVICE id on Add, throws out to the
                                // calling import method, and that method then returns a failed
                                // ImportResult.
                                var id = (int)dataRow["DEVICE"];

                                var data = dataRow["DATA"] as byte[];

                                var number = BufferFieldParser.ReadSectionNumber(data);

                                // A row reaches this point only when parentID is in bind, and bind
                                // holds only object ids found in listObjects. The lookup therefore
                                // finds an object, and the -1 and empty-string fallbacks below are
                                // not reached on this path.
                                var obj = bind.TryGetValue(parentID, out var value) ? listObjects[value] : null;

                                var newSection = new ExSection()
                                {
                                    Id = id,
                                    ObjectID = obj?.Id ?? -1,
                                    ObjectNumber = obj?.Number ?? string.Empty,
                                    Name = dataRow["NUMBER"].ToString(),
                                    Number = number
                                };

                                // Sections are keyed by DEVICE id, because type 7 rows name that
                                // id in their OWNER column.
                                dictionary.Add(id, newSection);
                                break;
                        }
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Метод, который коллекцию доп. устройств (зон) для импорта
        /// </summary>
        /// <param name="dataObjects">Данные об объектах из БД FireBird</param>
        /// <param name="listSections">Коллекция разделов</param>
        /// <returns></returns>
        private Dictionary<int, ExZone> getListZones(DataTable dataObjects, Dictionary<int, ExSection> listSections)
        {
            // The map goes from a type 7 DEVICE id to the section id it belongs to, in the same
            // way as the type 5 map in getListSections.
            var bind = new Dictionary<int, int>();
            var dictionary = new Dictionary<int, ExZone>();

            // With no sections, no zones can be linked, so the result is empty. ImportAll treats
            // an empty result as a failure.
            if (dataObjects != null && listSections.Count > 0)
            {
                foreach (DataRow dataRow in dataObjects.Rows)
                {
                    short type = default(short);

                    var param = dataRow["TYPE"];

                    if (param is short) type = (short)param;
                    else continue;

                    if ((type >= 4) && (type <= 8))
                    {
                        try
                        {
                            switch (type)
                            {
                                case 7:
                                    param = dataRow["OWNER"];
                                    if (param is int)
                                    {
                                        var sectionID = (int)param;
                                        if (listSections.ContainsKey(sectionID))
                                        {
                                            // A duplicate type 7 DEVICE id makes Add throw. The
                                            // catch below then skips that row and keeps the first
                                            // mapping.
                                            bind.Add((int)dataRow["DEVICE"], sectionID);
                                        }
                                    }
                                    break;
                                case 8:
                                    param = dataRow["OWNER"];
                                    if (param is int)
                                    {
                                        var zoneID = (int)param;
                                        if (bind.ContainsKey(zoneID))
                                        {
                                            var id = (int)dataRow["DEVICE"];

                                            var data = dataRow["DATA"] as byte[];

                                            // A null DATA cell is passed to the parser as null
                                            // here. It is not replaced with an empty array.
                                            var zoneNumber = BufferFieldParser.ReadZoneNumber(data);

                                            // The zone inherits the object id and object number
                                            // stored on its section. SectionNumber is the
                                            // section's parsed Number turned into text.
                                            var section = bind.TryGetValue(zoneID, out var value) ? listSections[value] : null;

                                            var newZone = new ExZone()
                                            {
                                                Id = id,
                                                ObjectID = section?.ObjectID ?? -1,
                                                ObjectNumber = section?.ObjectNumber ?? string.Empty,
                                                SectionNumber = section?.Number.ToString() ?? "0",
                                                Number = zoneNumber.ToString(),
                                                Name = dataRow["NUMBER"].ToString()
                                            };

                                            // A duplicate zone id makes Add throw, and the empty
                                            // catch skips that row.
                                            dictionary.Add(id, newZone);
                                        }
                                    }
                                    break;
                                }
                        } 
                        catch { }
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Метод, который коллекцию пользователей для импорта
        /// </summary>
        /// <param name="dataObjects">Данные о пользователях из БД FireBird</param>
        /// <param name="listObjects">Коллекция объектов</param>
        /// <returns></returns>
        private List<ExUser> getListUsers(DataTable dataObjects, Dictionary<int, ExObject> listObjects)
        {
            // Users are not keyed by any database id. Their Id is their position in this list plus
            // one, so the ids run 1, 2, 3 in read order.
            var list = new List<ExUser>(200);

            if (dataObjects != null && listObjects.Count > 0)
            {
                foreach (DataRow dataRow in dataObjects.Rows)
                {
                    int parentID;

                    var param = dataRow["PARENT"];

                    // Rows whose PARENT is not an int, DBNull included, are skipped.
                    if (param is int) parentID = (int)param;
                    else continue;

                    if (listObjects.ContainsKey(parentID))
                    {
                        // The parsed phones are used by position: the first is mobile, the second
                        // is home and the third is work. For example, two parsed phones fill
                        // mobile and home and leave work empty.
                        var phones = BufferFieldParser.ReadPhones(dataRow["PHONE"].ToString());
                        // No try/catch surrounds this code. If a column named here is missing, the
                        // exception goes up to the import method's catch.
                        var newUser = new ExUser()
                        {
                            Id = list.Count + 1,
                            ObjectID = parentID,
                            KeyNumber = dataRow["ID"].ToString(),
                            Name = BufferFieldParser.ReadContractNumber(dataRow),
                            Adds = dataRow["ADDS1"].ToString().Trim(),
                            Role = dataRow["ADDS2"].ToString().Trim(),
                            PhoneMobile = phones.Count() > 0 ? phones[0] : string.Empty,
                            PhoneHome = phones.Count() >= 2 ? phones[1] : string.Empty,
                            PhoneWork = phones.Count() >= 3 ? phones[2] : string.Empty
                        };

                        list.Add(newUser);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Метод, задающий сервер для подключения к БД FireBird
        /// </summary>
        /// <param name="value">Строка доступа</param>
        /// <returns>Интерфейс Импортёра</returns>
        public IDataImporter SetServer(string value)
        {
            // Each setter returns this, so calls can be chained before ImportAll or ImportSingle.
            server = value;
            return this;
        }

        /// <summary>
        /// Метод, задающий имя БД для подключения к БД FireBird - значение не используется
        /// </summary>
        /// <param name="value">Строка БД</param>
        /// <returns>Интерфейс Импортёра</returns>
        public IDataImporter SetDatabase(string value)
        {
            // The value is discarded. The database is given through SetFile.
            return this;
        }

        /// <summary>
        /// Метод, задающий логин для подключения к БД FireBird
        /// </summary>
        /// <param name="value">Реквизит доступа - логин</param>
        /// <returns>Интерфейс Импортёра</returns>
        public IDataImporter SetLogin(string value)
        {
            login = value;
            return this;
        }

        /// <summary>
        /// Метод, задающий пароль для подключения к БД FireBird
        /// </summary>
        /// <param name="value">Реквизит доступа - пароль</param>
        /// <returns>Интерфейс Импортёра</returns>
        public IDataImporter SetPassword(string value)
        {
            password = value;
            return this;
        }

        /// <summary>
        /// Метод, задающий порт для подключения к БД FireBird - значение не используется
        /// </summary>
        /// <param name="value">Порт (3050)</param>
        /// <returns>Интерфейс Импортёра</returns>
        public IDataImporter SetPort(int value)
        {
            // The value is discarded, and no port is written into the connection string.
            return this;
        }

        /// <summary>
        /// Метод, задающий файл для подключения к БД FireBird
        /// </summary>
        /// <param name="value">Имя файла</param>
        /// <returns>Интерфейс Импортёра</returns>
        public IDataImporter SetFile(string value)
        {
            // Stored as the database part of the connection string.
            file = value;
            return this;
        }

        /// <summary>
        /// Метод, позволяющий импортировать все данные из БД FireBird
        /// </summary>
        /// <returns>Результат импорта</returns>
        public ImportResult ImportAll()
        {
            var timer = DateTime.Now;
            // Every result carries the time elapsed since this moment.
            var startTime = timer;

            try
            {
                // Both queries run before any parsing. If either returns null, the builders
                // produce empty collections instead of throwing.
                var data = getData();

                var dataUsers = getUsers();

                // The builders must run in this order, because sections need the object dictionary
                // and zones need the section dictionary.
                var listObjects = getListObjects(data);

                var listSections = getListSections(data, listObjects);

                var listZones = getListZones(data, listSections);

                var listUsers = getListUsers(dataUsers, listObjects);

                // An import with no objects, no sections or no zones counts as a failure, but an
                // empty user list does not. The details go only to the event, and the result
                // carries the generic text.
                if (listObjects.Count == 0 || listSections.Count == 0 || listZones.Count == 0)
                {
                    Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs("Loaded incorrect objects", "")));

                    return new ImportResult()
                    {
                        Time = DateTime.Now - startTime,
                        Success = false,
                        ErrorText = "Import error",
                    };
                }

                // ListKey is always an empty list, since this importer reads no key data.
                return new ImportResult()
                {
                    Time = DateTime.Now - startTime,
                    Success = true,
                    Data = new DataExCollection()
                    {
                        ListObject = listObjects.Select(o => o.Value).ToList(),
                        ListSection = listSections.Select(o => o.Value).ToList(),
                        ListZone = listZones.Select(o => o.Value).ToList(),
                        ListKey = new List<ExKey>(),
                        ListUser = listUsers
                    }
                };
            }
            catch (Exception ex)
            {
                // Exceptions from the builders that have no catch of their own, such as
                // getListSections and getListUsers, end up here.
                Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs(ex.Message, ex.StackTrace)));

                var timeSpane = DateTime.Now - startTime;

                return new ImportResult()
                {
                    Time = timeSpane,
                    Success = false,
                    ErrorText = "Import error",
                };
            }
        }

        /// <summary>
        /// Метод, позволяющий импортировать избранные данные из БД FireBird
        /// </summary>
        /// <param name="number">Номер импортируемого объекта</param>
        /// <returns>Результат импорта</returns>
        public ImportResult ImportSingle(string number)
        {
            var timer = DateTime.Now;
            var startTime = timer;

            try
            {
                // Users are not read yet. They are queried only after exactly one object is found,
                // and only for that object.
                var data = getData();

                // The single object restricts everything that follows: sections attach only to it,
                // and zones only to those sections.
                var listObjects = getListObjects(data, number);

                // Zero matches cause a failure. More than one match cannot happen, because the
                // builder returns at the first match.
                if (listObjects.Count != 1)
                {
                    Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs("Loaded incorrect objects", "")));
                    return new ImportResult()
                    {
                        Time = DateTime.Now - startTime,
                        Success = false,
                        ErrorText = "Import error",
                    };
                }

                // Unlike ImportAll, this path lets the zone list be empty without failing.
                var listSections = getListSections(data, listObjects);

                var listZones = getListZones(data, listSections);

                // The key of the only entry is that object's DEVICE id, which is compared against
                // the USERS PARENT column.
                var dataUsers = getUsers(listObjects.First().Key);

                var listUsers = getListUsers(dataUsers, listObjects);

                // This is checked after the users have been loaded, so an object without sections
                // still costs the users query before it fails.
                if (listSections.Count == 0)
                {
                    Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs("Loaded incorrect objects", "")));
                    return new ImportResult()
                    {
                        Time = DateTime.Now - startTime,
                        Success = false,
                        ErrorText = "Import error",
                    };
                }

                // The result has the same shape as in ImportAll, but it holds only the one object
                // and the data attached to it.
                return new ImportResult()
                {
                    Time = DateTime.Now - startTime,
                    Success = true,
                    Data = new DataExCollection()
                    {
                        ListObject = listObjects.Select(o => o.Value).ToList(),
                        ListSection = listSections.Select(o => o.Value).ToList(),
                        ListZone = listZones.Select(o => o.Value).ToList(),
                        ListKey = new List<ExKey>(),
                        ListUser = listUsers
                    }
                };
            }
            catch (Exception ex)
            {
                // Errors are reported in the same way as in ImportAll: the event gets the message
                // and stack trace, and the result gets the fixed text.
                Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs(ex.Message, ex.StackTrace)));

                var timeSpane = DateTime.Now - startTime;

                return new ImportResult()
                {
                    Time = timeSpane,
                    Success = false,
                    ErrorText = "Import error",
                };
            }
        }
    }
}
