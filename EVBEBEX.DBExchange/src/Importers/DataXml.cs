/*
 * Reads an XML file of guarded objects and turns it into lists of objects, sections, zones and
 * users for an import result. ImportAll calls four readers in turn. Each reader loads and parses
 * the whole file again through LoadDocument, walks the object elements and builds its own list,
 * skipping elements without a non-blank number and name. The only state they share is the file
 * path, so SetFile must be called before ImportAll or TestConnection. Exceptions inside the
 * readers are caught, turned into null results or skipped entries, and reported through
 * OnErrorImport on thread-pool tasks.
 */
namespace EVBEBEX.DBExchange.Importers
{
    using Arguments;
    using Data;
    using Interface;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;
    using System.Xml;

    /// <summary>
    /// Класс: категории - объекты, разделы, зоны, пользователи.
    /// </summary>
    public class DataXml : IDataImporter
    {
        /// <summary>
        /// Файл импорта.
        /// </summary>
        private string _file = string.Empty;

        /// <summary>
        /// Событие ошибки.
        /// </summary>
        public event EventHandler<ErrorArgs> OnErrorImport;

        #region Методы

        /// <summary>
        /// Все разом.
        /// </summary>
        /// <returns>Результат операции.</returns>
        public ImportResult ImportAll()
        {
            // The returned Time is the difference between two readings of the clock, taken at the
            // start and at the end of the import.
            var tsFull = new DateTime();
            // The four lists start as null because each reader returns null when the file cannot
            // be loaded or the reader itself fails.
            List<ExObject> lsObject = null;
            List<ExSection> lsSection = null;
            List<ExZone> lsZone = null;
            List<ExUser> lsUser = null;
            var dtEnd = default(DateTime);

            // The same clock reading becomes the start time. Later readings of dtEnd are
            // subtracted from it.
            dtEnd = DateTime.Now;
            tsFull = dtEnd;

            // Each reader opens and parses the file on its own, so a full import reads it four
            // times. The file is taken as it is at the moment of each call.
            lsObject = this.GetObjects();

            lsSection = this.GetSections();

            lsZone = this.GetZones();

            lsUser = this.GetUsers();

            // Only objects, zones and users decide failure. A null section list does not fail the
            // import and is passed on as null in ListSection. An empty list, such as from a file
            // with no object elements, still counts as success.
            if ((lsObject == null) || (lsZone == null) || (lsUser == null))
            {
                var irFail = new ImportResult();

                dtEnd = DateTime.Now;

                // On failure the result still carries the elapsed time, including time spent in
                // readers that had already succeeded.
                irFail.Time = dtEnd - tsFull;
                irFail.Success = false;
                irFail.ErrorText = Properties.Resources.ImportAllErrorKey;

                return irFail;
            }

            var irSuccess = new ImportResult();

            dtEnd = DateTime.Now;

            irSuccess.Time = dtEnd - tsFull;
            irSuccess.Success = true;
            // Keys are not present in this XML format, so ListKey is always an empty list rather
            // than null.
            irSuccess.Data = new DataExCollection
                {
                    ListObject = lsObject,
                    ListSection = lsSection,
                    ListZone = lsZone,
                    ListKey = new List<ExKey>(),
                    ListUser = lsUser
                };

            return irSuccess;

        }

        /// <summary>
        /// Один.
        /// </summary>
        /// <param name="number">Номер объекта для импорта.</param>
        /// <returns>Результат операции.</returns>
        public ImportResult ImportSingle(string number)
        {
            // Importing a single object is not supported by this importer. Every call returns a
            // failed result with a fixed error text, whatever number is passed, and raises no
            // event.
            var irFail = new ImportResult();
            irFail.Success = false;
            irFail.ErrorText = Properties.Resources.ImportSingleError;

            return irFail;
        }

        /// <summary>
        /// Установка файла данных.
        /// </summary>
        /// <param name="value">Путь к файлу данных.</param>
        /// <returns>Доменная сущность.</returns>
        public IDataImporter SetFile(string value)
        {
            // The path is stored without checks. A missing or unreadable file is only detected
            // later, when LoadDocument runs.
            this._file = value;

            return this;
        }

        /// <summary>
        /// Установка базы данных.
        /// </summary>
        /// <param name="value">База данных.</param>
        /// <returns>Доменная сущность.</returns>
        public IDataImporter SetDatabase(string value)
        {
            // This and the remaining setters keep nothing and only return this, so calls can be
            // chained in any order with SetFile and do not affect reading.
            return this;
        }

        /// <summary>
        /// Установка учетки для подключения.
        /// </summary>
        /// <param name="value">Учетка.</param>
        /// <returns>Доменная сущность.</returns>
        public IDataImporter SetLogin(string value)
        {
            return this;
        }

        /// <summary>
        /// Установка пароля для подключения.
        /// </summary>
        /// <param name="value">Пароль.</param>
        /// <returns>Доменная сущность.</returns>
        public IDataImporter SetPassword(string value)
        {
            return this;
        }

        /// <summary>
        /// Установка порта.
        /// </summary>
        /// <param name="value">Порт.</param>
        /// <returns>Доменная сущность.</returns>
        public IDataImporter SetPort(int value)
        {
            return this;
        }

        /// <summary>
        /// Установка сервера.
        /// </summary>
        /// <param name="value">Сервер.</param>
        /// <returns>Доменная сущность.</returns>
        public IDataImporter SetServer(string value)
        {
            return this;
        }

        /// <summary>
        /// Тест подключения к данным.
        /// </summary>
        /// <returns>Статус.</returns>
        public bool TestConnection()
        {
            // This performs a full read and parse of the file, not just an existence check. An XML
            // syntax error makes it return false and also raises the load-error events.
            return this.LoadDocument() != null;
        }

        /// <summary>
        /// Получение доменной сущности из XML файла.
        /// </summary>
        /// <returns>Доменная сущность.</returns>
        private XmlDocument LoadDocument()
        {
            // File.Exists returns false for an empty or null path as well, so calling this before
            // SetFile takes this branch.
            if (File.Exists(this._file) == false)
            {
                // The event is raised on a thread-pool task, so handlers run on another thread and
                // may run after this method has already returned null. Subscribers must not assume
                // they run on the caller's thread.
                Task.Factory.StartNew(() =>
                {
                    this.OnErrorImport?.Invoke(this, new ErrorArgs(Properties.Resources.ErrorFile, Properties.Resources.ErrorFileNotFound));
                });

                return null;
            }

            try
            {
                var xtResult = new XmlDocument();
                // With no resolver, the parser does not fetch external resources such as DTDs or
                // external entities named in the file.
                xtResult.XmlResolver = null;
                var bRead = File.ReadAllBytes(this._file);
                // The file bytes are taken to be Windows-1251 and re-encoded into UTF-8, then
                // decoded with UTF-8, so no character is lost whatever the system's code page.
                bRead = Encoding.Convert(Encoding.GetEncoding("Windows-1251"), Encoding.UTF8, bRead);
                // NUL characters are not allowed in XML and would make LoadXml throw, so each one
                // is replaced by a space before parsing. For example, a padded field "12\0\0"
                // becomes "12  ".
                xtResult.LoadXml(Encoding.UTF8.GetString(bRead).Replace(char.Parse("\0"), char.Parse(" ")));
                return xtResult;
            }
            catch (Exception e)
            {
                Task.Factory.StartNew(() =>
                {
                    this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace));
                    this.OnErrorImport?.Invoke(this, new ErrorArgs(Properties.Resources.ErrorCommon, Properties.Resources.ErrorLoadFile));
                });

                return null;
            }
        }

        /// <summary>
        /// Получение объектов из XML файла.
        /// </summary>
        /// <returns>Объекты.</returns>
        private List<ExObject> GetObjects()
        {
            // The list is created before the try so that node-level failures only drop single
            // entries. The method returns null only when the document cannot be loaded or the
            // outer loop itself throws.
            var lsResult = new List<ExObject>();

            try
            {
                var xtDoc = this.LoadDocument();
                if (xtDoc != null)
                {
                    // GetElementsByTagName matches object elements at any depth in the document,
                    // not only direct children of the root.
                    var xmlList = xtDoc.GetElementsByTagName("росгвардия_объект");
                    foreach (XmlNode xmlNode in xmlList)
                    {
                        try
                        {
                            var xmlNumber = xmlNode["объект_сн"];
                            var xmlType = xmlNode["код_тип_объекта"];
                            // The region is read from whichever of the two alternative child tags
                            // is present, with the first tag taking priority. If neither exists,
                            // the region becomes an empty string.
                            var xmlRegion = xmlNode["код_рег"] ?? xmlNode["код_регион"];
                            var xmlName = xmlNode["наименование"];
                            var xmlCity = xmlNode["город"];
                            var xmlAdds = xmlNode["адрес"];
                            // Objects without a non-blank number or name are skipped silently, and
                            // no error event is raised for them.
                            if ((xmlNumber != null) && (string.IsNullOrWhiteSpace(xmlNumber.InnerText) == false) && (xmlName != null) && (string.IsNullOrWhiteSpace(xmlName.InnerText) == false))
                            {
                                // Id comes from int.Parse of the number, which accepts surrounding
                                // whitespace. Text " 12 " therefore gives Id 12 and Number " 12 ".
                                // Text such as "12A" throws a FormatException, which is caught
                                // below, so only that object is dropped.
                                var rObject = new ExObject
                                {
                                    Id = int.Parse(xmlNumber.InnerText),
                                    Number = xmlNumber.InnerText ?? string.Empty,
                                    Type = xmlType?.InnerText ?? string.Empty,
                                    Region = xmlRegion?.InnerText ?? string.Empty,
                                    Name = xmlName.InnerText ?? string.Empty,
                                    City = xmlCity?.InnerText ?? string.Empty,
                                    Adds = xmlAdds?.InnerText ?? string.Empty
                                };

                                lsResult.Add(rObject);
                            }
                        }
                        catch (Exception e)
                        {
                            // A per-node failure reports only the message, with an empty detail
                            // text, and the loop continues with the next object.
                            Task.Factory.StartNew(() =>
                            {
                                this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, ""));
                            });
                        }
                    }

                    // The list is returned even if some nodes failed, so callers cannot tell
                    // partial success from full success except through the events.
                    return lsResult;
                }

                // A null document means LoadDocument has already queued its own error events, so
                // none is added here.
                return null;
            }
            catch (Exception e)
            {
                // The summary error and the exception details go to two separate tasks. The thread
                // pool does not guarantee the order in which handlers receive them.
                Task.Factory.StartNew(() =>
                {
                    this.OnErrorImport?.Invoke(this, new ErrorArgs(Properties.Resources
                        .ErrorCommon, Properties.Resources.ErrorImportObject));
                });

                Task.Factory.StartNew(() =>
                {
                    this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message,
                        e.StackTrace));
                });

                return null;
            }
        }

        /// <summary>
        /// Получение пользователей из XML файла.
        /// </summary>
        /// <returns>Пользователи.</returns>
        private List<ExUser> GetUsers()
        {
            var lsResult = new List<ExUser>();

            try
            {
                var xtDoc = this.LoadDocument();
                if (xtDoc != null)
                {
                    var xmlList = xtDoc.GetElementsByTagName("росгвардия_объект");
                    // The counter runs across all objects, so user Ids are 1, 2, 3 and so on over
                    // the whole file rather than restarting per object.
                    var iCounter = 0;
                    foreach (XmlNode xmlNode in xmlList)
                    {
                        try
                        {
                            var xmlObjectNumber = xmlNode["объект_сн"];
                            var xmlName = xmlNode["наименование"];
                            // Users are only read from objects that pass the same number and name
                            // test as in GetObjects and that have a child counterparty container.
                            // Users of skipped objects are never imported.
                            if ((xmlObjectNumber != null) && (string.IsNullOrWhiteSpace(xmlObjectNumber.InnerText) == false) && (xmlName != null) && (string.IsNullOrWhiteSpace(xmlName.InnerText) == false) && (xmlNode["контрагенты"] != null))
                            {
                                // The inner tag search also covers all descendants of the
                                // container, so nested counterparty elements are included too.
                                foreach (XmlNode xmlNodeUser in xmlNode["контрагенты"].GetElementsByTagName("контрагент"))
                                {
                                    try
                                    {
                                        var xmlsn = xmlNodeUser["пацсн"];
                                        var xmlFIO = xmlNodeUser["наименование"];
                                        // The role is taken from the first of two alternative
                                        // tags. It stays null, not empty, when neither tag is
                                        // present.
                                        var xmlType = xmlNodeUser["код_тип_объектового"] ?? xmlNodeUser["код_тип_объекта"];
                                        var xmlPhone = xmlNodeUser["телефоны"];
                                        var xmlPhone1 = xmlNodeUser["телефон1"];
                                        var xmlPhone2 = xmlNodeUser["телефон2"];
                                        // A counterparty needs a non-blank name and a non-blank
                                        // phone list. Missing or blank entries are skipped without
                                        // an event.
                                        if ((xmlFIO != null) && (string.IsNullOrWhiteSpace(xmlFIO.InnerText) == false) && (xmlPhone != null) && (string.IsNullOrWhiteSpace(xmlPhone.InnerText) == false))
                                        {
                                            // The counter is increased before int.Parse of the
                                            // object number. If that parse throws, the Id is used
                                            // up and the next user gets the following number, so
                                            // Ids can have gaps.
                                            iCounter++;
                                            // Only the main phone field is normalised, by removing
                                            // dashes, brackets, plus signs and spaces. For
                                            // example, "+1 (234) 567-89-00" becomes "12345678900".
                                            // The change is written into the in-memory node, which
                                            // is discarded with the document.
                                            xmlPhone.InnerText = xmlPhone.InnerText.Replace("-", "").Replace("(", "").Replace(")", "").Replace("+", "").Replace(" ", "");
                                            // PhoneWork and PhoneHome are copied without
                                            // normalisation and are null when their tags are
                                            // missing. KeyNumber falls back to an empty string.
                                            var rUser = new ExUser
                                            {
                                                Id = iCounter,
                                                ObjectID = int.Parse(xmlObjectNumber.InnerText),
                                                ObjectNumber = xmlObjectNumber.InnerText,
                                                Role = xmlType?.InnerText,
                                                Name = xmlFIO.InnerText,
                                                KeyNumber = xmlsn?.InnerText ?? string.Empty,
                                                PhoneMobile = xmlPhone.InnerText,
                                                PhoneWork = xmlPhone1?.InnerText,
                                                PhoneHome = xmlPhone2?.InnerText
                                            };

                                            lsResult.Add(rUser);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, ""));
                                        });
                                    }
                                }

                            }
                        }
                        catch (Exception e)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, ""));
                            });
                        }
                    }

                    // A failure in one counterparty only drops that user, while a failure at the
                    // object level drops the remaining users of that object.
                    return lsResult;
                }

                return null;
            }
            catch (Exception e)
            {
                Task.Factory.StartNew(() =>
                {
                    this.OnErrorImport?.Invoke(this, new ErrorArgs(Properties.Resources
                        .ErrorCommon, Properties.Resources.ErrorImportUser));
                });

                Task.Factory.StartNew(() =>
                {
                    this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message,
                        e.StackTrace));
                });

                return null;
            }
        }

        /// <summary>
        /// Получение разделов из XML файла.
        /// </summary>
        /// <returns>Разделы.</returns>
        private List<ExSection> GetSections()
        {
            var lsResult = new List<ExSection>();

            try
            {
                var xtDoc = this.LoadDocument();
                if (xtDoc != null)
                {
                    var xmlList = xtDoc.GetElementsByTagName("росгвардия_объект");
                    // Section Ids are numbered across the whole file, starting at 1, in the same
                    // way as user Ids.
                    var iCounter = 0;
                    foreach (XmlNode xmlNode in xmlList)
                    {
                        try
                        {
                            var xmlObjectNumber = xmlNode["объект_сн"];
                            var xmlName = xmlNode["наименование"];
                            // The object filter matches the one in GetUsers, so sections of
                            // objects that GetObjects skips are never imported either.
                            if ((xmlObjectNumber != null) && (string.IsNullOrWhiteSpace(xmlObjectNumber.InnerText) == false) && (xmlName != null) && (string.IsNullOrWhiteSpace(xmlName.InnerText) == false) && (xmlNode["разделы"] != null))
                            {
                                // Each section's own number is read from a child with the same tag
                                // name as the object number, but inside the section element.
                                foreach (XmlNode xmlNodeSection in xmlNode["разделы"].GetElementsByTagName("раздел"))
                                {
                                    try
                                    {
                                        var xmlNumber = xmlNodeSection["объект_сн"];
                                        var xmlName1 = xmlNodeSection["наименование"];
                                        // The counter is increased before both int.Parse calls. A
                                        // section with a non-numeric number or parent number
                                        // throws, consumes an Id and is dropped.
                                        if ((xmlNumber != null) && (string.IsNullOrWhiteSpace(xmlNumber.InnerText) == false) && (xmlName1 != null) && (string.IsNullOrWhiteSpace(xmlName1.InnerText) == false))
                                        {
                                            iCounter++;
                                            // Unlike zones, a section number is stored as an
                                            // integer, so "03" becomes 3 and its leading zero is
                                            // lost.
                                            var rSection = new ExSection
                                            {
                                                Id = iCounter,
                                                ObjectID = int.Parse(xmlObjectNumber.InnerText),
                                                ObjectNumber = xmlObjectNumber.InnerText,
                                                Number = int.Parse(xmlNumber.InnerText),
                                                Name = xmlName1.InnerText
                                            };

                                            lsResult.Add(rSection);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, ""));
                                        });
                                    }
                                }

                            }
                        }
                        catch (Exception e)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, ""));
                            });
                        }
                    }

                    // The list may be empty when no object has a sections container. Empty does
                    // not mean failure.
                    return lsResult;
                }

                return null;
            }
            catch (Exception e)
            {
                Task.Factory.StartNew(() =>
                {
                    this.OnErrorImport?.Invoke(this, new ErrorArgs(Properties.Resources.ErrorCommon, Properties.Resources.ErrorImportSection));
                });

                // This is the same two-event failure report as in the other readers, written as a
                // one-line task.
                Task.Factory.StartNew(() => this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace)));

                return null;
            }
        }

        /// <summary>
        /// Получение зон из XML файла.
        /// </summary>
        /// <returns>Зоны.</returns>
        private List<ExZone> GetZones()
        {
            var lsResult = new List<ExZone>();

            try
            {
                var xtDoc = this.LoadDocument();
                if (xtDoc != null)
                {
                    var xmlList = xtDoc.GetElementsByTagName("росгвардия_объект");
                    // Zone Ids are numbered across the whole file, starting at 1, in the same way
                    // as sections and users.
                    var iCounter = 0;
                    foreach (XmlNode xmlNode in xmlList)
                    {
                        try
                        {
                            var xmlObjectNumber = xmlNode["объект_сн"];
                            var xmlName = xmlNode["наименование"];
                            if ((xmlObjectNumber != null) && (string.IsNullOrWhiteSpace(xmlObjectNumber.InnerText) == false) && (xmlName != null) && (string.IsNullOrWhiteSpace(xmlName.InnerText) == false) && (xmlNode["зоны"] != null))
                            {
                                // Zones are read from the zones container of each accepted object,
                                // with all descendant zone elements matched.
                                foreach (XmlNode xmlNodeSection in xmlNode["зоны"].GetElementsByTagName("зона"))
                                {
                                    try
                                    {
                                        var xmlNumber = xmlNodeSection["объект_сн"];
                                        var xmlName1 = xmlNodeSection["наименование"];
                                        if ((xmlNumber != null) && (string.IsNullOrWhiteSpace(xmlNumber.InnerText) == false) && (xmlName1 != null) && (string.IsNullOrWhiteSpace(xmlName1.InnerText) == false))
                                        {
                                            iCounter++;
                                            // The zone number is kept as raw text, so "03" stays
                                            // "03" and is not parsed. Only the parent object
                                            // number must be an integer.
                                            var xmlZone = new ExZone
                                            {
                                                Id = iCounter,
                                                ObjectID = int.Parse(xmlObjectNumber.InnerText),
                                                ObjectNumber = xmlObjectNumber.InnerText,
                                                Number = xmlNumber.InnerText,
                                                Name = xmlName1.InnerText
                                            };

                                            lsResult.Add(xmlZone);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Task.Factory.StartNew(() =>
                                        {
                                            this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, ""));
                                        });
                                    }
                                }

                            }
                        }
                        catch (Exception e)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, ""));
                            });
                        }
                    }

                    // As with the other readers, a successful load always gives a non-null list.
                    // ImportAll treats only null as failure.
                    return lsResult;
                }

                return null;
            }
            catch (Exception e)
            {
                Task.Factory.StartNew(() =>
                {
                    this.OnErrorImport?.Invoke(this, new ErrorArgs(Properties.Resources.ErrorCommon, Properties.Resources.ErrorImportZone));
                });

                // Returning null here makes ImportAll report an overall failure, because zones are
                // one of the lists it requires.
                Task.Factory.StartNew(() => this.OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace)));

                return null;
            }
        }
        #endregion
    }
}
