/*
 * Imports objects, their sections and their users from a password-protected Access database read
 * through the Jet 4.0 OLE DB provider. SetFile and SetPassword must be called before
 * TestConnection or ImportAll, because the connection string is built from those two fields; the
 * other setters only return the importer for chaining. ImportAll reads scheme rows and person rows
 * over separate connections, then folds runs of scheme rows whose GetNumberInt values go xx00,
 * xx01, ... into one composite object with sections and moves the users of those rows onto it.
 * Failures are raised through OnErrorImport from a task that is not awaited and reach the caller
 * as a failed ImportResult, not as an exception.
 */
using EVBEBEX.DBExchange.Arguments;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.DBExchange.Interface;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace EVBEBEX.DBExchange.Importers
{
    /// <summary>
    /// Importer for the Access scheme/person tables; only the file path and password affect how it
    /// connects.
    /// </summary>
    public class RifGuard202 : IDataImporter
    {
        /// <summary>
        /// Fixed SQL texts assigned once in the constructor; the column names in them must match
        /// the names read back through the data reader.
        /// </summary>
        private readonly string ObjectsQuery;
        private readonly string UsersQuery;

        /// <summary>
        /// Путь к файлу БД
        /// </summary>
        private string _file;
        /// <summary>
        /// Пароль для входа в БД
        /// </summary>
        private string _password;

        /// <summary>
        /// Raised from queued tasks that are never awaited, so handlers may run after the method
        /// that reported the error has already returned.
        /// </summary>
        public event EventHandler<ErrorArgs> OnErrorImport;

        /// <summary>
        /// Starts with empty path and password, so a connection attempt before SetFile fails to
        /// open and is reported through OnErrorImport.
        /// </summary>
        public RifGuard202()
        {
            _file = string.Empty;
            _password = string.Empty;
            ObjectsQuery = @"SELECT TBLScheme.ID, TBLScheme.Number, TBLScheme.SchemeType, TBLScheme.Name, TBLScheme.AdditionalText FROM TBLScheme";
            UsersQuery = @"SELECT TBLPersonSet.ID, TBLPersonSet.SchemeID, TBLPersonSet.PersonNumber, TBLPersonSet.PersonName, TBLPersonSet.TelephoneHome, TBLPersonSet.TelephoneW, TBLPersonSet.AdditionalText FROM TBLPersonSet";
        }
        
        /// <summary>
        /// Collects objects and users, regroups composite objects into sections, and returns
        /// everything in one DataExCollection together with the elapsed time.
        /// </summary>
        public ImportResult ImportAll()
        {
            // Wall-clock start used to fill ImportResult.Time on every return path, including
            // failures.
            DateTime timeStart = DateTime.Now;
            try
            {
                var listObjData = GetDataObjects();
                var listSectionData = new List<ExSection>();
                var listZoneData = new List<ExZone>();
                //Подгружаем пользователей
                var listUserData = GetDataUsers();
                // A null list means a fetch could not open its connection or its query threw; the
                // whole import is then reported as failed.
                if (listObjData == null || listSectionData == null || listZoneData == null || listUserData == null)
                {
                    // The error event carries only a fixed title here, since the fetch that failed
                    // has already raised its own event with the details.
                    Task.Factory.StartNew(() =>
                    {
                        OnErrorImport?.Invoke(this, new ErrorArgs
                        (
                            "Импорт объектов",
                            ""
                        ));
                    });
                    return new ImportResult
                    {
                        Time = DateTime.Now - timeStart,
                        Success = false,
                        ErrorText = @"Возникла проблемма при получении данных"
                    };
                }
                //Заполняем данные
                //Создаем самостоятельные объекты
                CreateDataObjects(ref listObjData, ref listSectionData, ref listUserData);
                // CreateDataObjects took listObjData by ref and replaced it with a sorted list, so
                // the collection receives the regrouped, ordered objects and the sections it
                // built.
                return new ImportResult()
                {
                    Time = DateTime.Now - timeStart,
                    Success = true,
                    Data = new DataExCollection()
                    {
                        ListObject = listObjData,
                        ListSection = listSectionData,
                        ListZone = new List<ExZone>(),
                        ListKey = new List<ExKey>(),
                        ListUser = listUserData
                    }
                };
            }
            catch (Exception ex)
            {
                Task.Factory.StartNew(() =>
                {
                    OnErrorImport?.Invoke(this, new ErrorArgs(ex.Message, ex.StackTrace));
                });
                return new ImportResult
                {
                    Time = DateTime.Now - timeStart,
                    Success = false,
                    ErrorText = @"Возникла проблемма при получении данных"
                };
            }
        }

        /// <summary>
        /// Импортирует и возвращает одиночный объект с указанным номером
        /// </summary>
        /// <param name="number">Номер объекта/раздела</param>
        /// <returns>Данные по объекту/разделу с указанным номером</returns>
        public ImportResult ImportSingle(string number)
        {
            // Single-object import is not supported; it returns a failure without touching the
            // database.
            return new ImportResult
            {
                Time = TimeSpan.Zero,
                Success = false,
                ErrorText = "Импорт разделов Новелла не поддерживается"
            };
        }

        /// <summary>
        /// Database, login, port and server play no part in an Access file connection, so these
        /// setters ignore the value and only return the importer for chaining.
        /// </summary>
        public IDataImporter SetDatabase(string value) => this;

        /// <summary>
        /// Устанавливает путь к файлу с БД
        /// </summary>
        /// <param name="value">Путь к файлу с БД</param>
        /// <returns>Объект импортера</returns>
        public IDataImporter SetFile(string value)
        {
            // Stored as-is and read only when the connection string is built, so a change affects
            // the next connection.
            _file = value;
            return this;
        }

        public IDataImporter SetLogin(string value) => this;

        public IDataImporter SetPassword(string value)
        {
            _password = value;
            return this;
        }

        public IDataImporter SetPort(int value) => this;

        public IDataImporter SetServer(string value) => this;

        /// <summary>
        /// Opens a connection and reports whether it reached the Open state; GetConnection raises
        /// the error event itself when opening fails.
        /// </summary>
        public bool TestConnection()
        {
            using (var conn = GetConnection())
                return conn.State == System.Data.ConnectionState.Open;
        }

        /// <summary>
        /// Never throws on a failed open: it raises OnErrorImport and returns the unopened
        /// connection, so every caller has to check State before use.
        /// </summary>
        private OleDbConnection GetConnection()
        {
            var result = new OleDbConnection(ConnectionString());
            try
            {
                result.Open();
            }
            catch (Exception ex)
            {
                Task.Run(() =>
                {
                    OnErrorImport?.Invoke(this, new ErrorArgs(ex.Message, ex.StackTrace));
                });
            }
            return result;
        }

        /// <summary>
        /// Формирует строку подключения к Access
        /// </summary>
        private string ConnectionString()
        {
            // Yields Provider=Microsoft.Jet.OLEDB.4.0;Data Source=<path>;Jet OLEDB:Database
            // Password=<password>; with both values inserted unescaped.
            var builder = new StringBuilder();
            builder.Append("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=");
            builder.Append(_file);
            builder.Append(";Jet OLEDB:Database Password=");
            builder.Append(_password);
            builder.Append(";");
            return builder.ToString();
        }

        /// <summary>
        /// Получение списка объектов
        /// </summary>
        private List<ExObject> GetDataObjects()
        {
            // Returns null when the connection did not open or the query threw, and a possibly
            // empty list otherwise; ImportAll treats null as failure.
            try
            {
                //создаем список объектов на выдачу
                var listObjData = new List<ExObject>();
                //подключаемся
                using (var conn = GetConnection())
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        using (var command = new OleDbCommand(ObjectsQuery, conn))
                        {
                            var reader = command.ExecuteReader();

                            while (reader.Read())
                            {
                                //получаем данные объекта
                                try
                                {
                                    // A non-numeric ID becomes -1 instead of throwing, so such a
                                    // row is rejected by the check below.
                                    var obj = new ExObject
                                    {
                                        Id = int.TryParse(reader["ID"].ToString(), out var id) ? id : -1,
                                        Number = reader["Number"].ToString(),
                                        Type = reader["SchemeType"].ToString(),
                                        Name = reader["Name"].ToString(),
                                        Adds = reader["AdditionalText"].ToString()
                                    };
                                    // int.Parse throws on a non-numeric Number and the catch below
                                    // skips that row; only rows with a positive Id and a positive
                                    // numeric Number are kept.
                                    if (obj.Id > 0 && int.Parse(obj.Number) > 0)
                                        listObjData.Add(obj);
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                            //закрываем Reader
                            reader.Close();
                        }
                    }
                    else
                        return null;
                return listObjData;
            }
            catch (Exception ex)
            {
                Task.Factory.StartNew(() =>
                {
                    OnErrorImport?.Invoke(this, new ErrorArgs(ex.Message, ex.StackTrace));
                });
                return null;
            }
        }

        /// <summary>
        /// Получение списка пользователей
        /// </summary>
        private List<ExUser> GetDataUsers()
        {
            // Same null-on-failure contract as GetDataObjects, over the person table.
            try
            {
                //создаем список пользователей на выдачу
                var listUserData = new List<ExUser>();
                //подключаемся
                using (var conn = GetConnection())
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        using (var command = new OleDbCommand(UsersQuery, conn))
                        {
                            var reader = command.ExecuteReader();

                            while (reader.Read())
                            {
                                //получаем данные пользователя
                                try
                                {
                                    // ID and SchemeID go through int.Parse, so a row with a
                                    // non-numeric value in either throws and is skipped by the
                                    // catch; PersonNumber is stored as ObjectNumber.
                                    var user = new ExUser
                                    {
                                        Id = int.Parse(reader["ID"].ToString()),
                                        ObjectID = int.Parse(reader["SchemeID"].ToString()),
                                        ObjectNumber = reader["PersonNumber"].ToString(),
                                        Name = reader["PersonName"].ToString(),
                                        PhoneHome = reader["TelephoneHome"].ToString(),
                                        PhoneWork = reader["TelephoneW"].ToString(),
                                        Adds = reader["AdditionalText"].ToString()
                                    };
                                    // Digits are stripped from the name and the ends trimmed, e.g.
                                    // "Ab 12" becomes "Ab".
                                    user.Name = new string(user.Name.ToCharArray().Where(o => !Char.IsDigit(o)).ToArray()).Trim();
                                    // A user is kept only with positive Id and ObjectID and a
                                    // cleaned name of at least three characters, so "Ab" from the
                                    // example above is dropped.
                                    if (user.Id > 0 && user.ObjectID > 0 && !string.IsNullOrWhiteSpace(user.Name) && user.Name.Length >= 3)
                                        listUserData.Add(user);
                                }
                                catch (Exception)
                                {
                                    // ignored
                                }
                            }
                            //закрываем Reader
                            reader.Close();
                        }
                    }
                    else
                        return null;
                return listUserData;
            }
            catch (Exception ex)
            {
                Task.Factory.StartNew(() =>
                {
                    OnErrorImport?.Invoke(this, new ErrorArgs(ex.Message, ex.StackTrace));
                });
                return null;
            }
        }

        /// <summary>
        /// The object and user lists are changed in place, and listObj is finally reassigned to a
        /// sorted copy, which is why it is passed by ref.
        /// </summary>
        private void CreateDataObjects(ref List<ExObject> listObj, ref List<ExSection> listSection, ref List<ExUser> listUser)
        {
            // GetComplexObjects returns a separate dictionary, so adding to and removing from
            // listObj inside this loop does not disturb the enumeration.
            foreach (var pair in GetComplexObjects(listObj))
            {
                var obj = pair.Key;
                // The composite object takes the Id of its xx00 row, so that row's Id becomes both
                // the object Id and a section Id.
                listObj.Add(obj);
                foreach (var t in pair.Value)
                {
                    // Each grouped row stops being a standalone object and becomes a section of
                    // the composite.
                    listObj.Remove(t);
                    // The section number is the last two digits, e.g. 1201 % 100 gives section 1
                    // and 1200 gives section 0.
                    listSection.Add(new ExSection
                    {
                        Id = t.Id,
                        ObjectID = obj.Id,
                        ObjectNumber = obj.Number,
                        Number = t.GetNumberInt() % 100,
                        Name = t.Name
                    });
                    // Users that pointed at a grouped row now point at the composite object and
                    // take its number as ObjectNumber.
                    foreach (var user in listUser.Where(o => o.ObjectID == t.Id))
                    {
                        user.ObjectID = obj.Id;
                        user.ObjectNumber = obj.Number;
                    }
                }
            }
            //отсортируем объекты
            listObj = listObj.OrderBy(o => o.GetNumberInt()).ToList();
        }
        /// <summary>
        /// Finds runs of rows that can be merged into composite objects; the keys are new ExObject
        /// instances and the values are the original rows to turn into sections.
        /// </summary>
        Dictionary<ExObject, List<ExObject>> GetComplexObjects(List<ExObject> listObj)
        {
            var result = new Dictionary<ExObject, List<ExObject>>();
            // Sorting by GetNumberInt puts the rows of one hundred-block next to each other, which
            // the run detection below depends on.
            var array = listObj.OrderBy(o => o.GetNumberInt()).ToArray();
            for (int i = 0; i < array.Length; i++)
            {
                var current = array[i];
                // A run starts only at a multiple of 100 directly followed by the next value, e.g.
                // 1200 then 1201; a lone 1200 is left as an ordinary object.
                if (current.GetNumberInt() % 100 == 0 && i + 1 < array.Length && array[i + 1].GetNumberInt() == current.GetNumberInt() + 1)
                {
                    // Composite number is the hundreds part, e.g. 1200 / 100 = 12.
                    int objId = current.GetNumberInt() / 100;
                    var listSection = new List<ExObject>();
                    // When an object whose value already equals that number (12 here) exists, the
                    // run is not grouped and its rows stay standalone.
                    var isContanced = listObj.Any(o => o.GetNumberInt() == objId);

                    if (!isContanced)
                    {
                        // Collects at most nine consecutive rows, from i to i + 8, that share the
                        // same hundreds value.
                        for (int j = i; j <= i + 8; j++)
                        {
                            if (j < array.Length && array[j].GetNumberInt() / 100 == objId)
                                listSection.Add(array[j]);
                            else
                            {
                                // Jumps past the collected rows; with 1200, 1201, 1202, 1300 three
                                // rows are taken, i grows by 2, and the loop increment lands on
                                // 1300.
                                i += listSection.Count - 1;
                                break;
                            }
                        }
                        // Name, type and notes of the composite object are copied from its xx00
                        // row.
                        result.Add(new ExObject
                        {
                            Id = current.Id,
                            Number = objId.ToString(),
                            Type = current.Type,
                            Name = current.Name,
                            Adds = current.Adds
                        }, listSection);
                    }
                }
            }
            // Empty when no run qualifies, in which case CreateDataObjects only sorts the objects.
            return result;
        }
    }
}
