/*
 * Holds the program's working list of exchange items and moves it between external sources, a
 * Kobra8 server and an XML file, reporting progress through events. Each Import method builds an
 * importer from the current AppConfig, tests its connection, runs ImportAll and, on success,
 * replaces ListItems and raises RefreshList. ExportKobra8 walks a snapshot of ListItems and adds
 * each main object with its users and zones, plus section objects whose codes come from AddPrefix
 * and ChancgePrefix. Status text reaches EventsLogs on a new thread per message. A suggestions
 * client, created only when a token is configured, answers address and name queries through
 * FindAdds and FindName, which search ListItems behind a 60-second cache.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using EVBEBEX.DBExchange;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.DBExchange.Interface;

using EVBEBEX.Kobra8NetSdk;
using EVBEBEX.Kobra8NetSdk.DataElements;

using EVBEBEX.DBExchange.Importers;
using EVBEBEX.DBExchange.Exporters;

using DBExchange.Suggestions;

using System.Diagnostics;

using TinyCache;
using TinyCache.Extensions;

namespace DBExchange
{
    /// <summary>
    /// getInstance hands out one lazily created shared instance, but the constructor is public, so
    /// other instances can exist, each with its own list, SDK object, cache and suggestions client.
    /// </summary>
    public class MainApp
    {
        /// <summary>
        /// Raised with the List object that ListItems refers to at that moment, after a successful
        /// import, a successful XML export or List_Clear.
        /// </summary>
        public event ChangeListHandler RefreshList;
        public event ChangeItemHandler ItemAdd;
        public event ChangeItemHandler ItemEdited;
        public event ChangeItemHandler ItemDelete;
        /// <summary>
        /// Raised only from CreateStatusMessage, so its handlers run on a background thread rather
        /// than the caller's.
        /// </summary>
        public event EventsHandler EventsLogs;
        /// <summary>
        /// A single SDK object serves every Kobra8 export; ExportKobra8 points it at the configured
        /// export server before each run, and the export helpers add objects, users and zones
        /// through it.
        /// </summary>
        Kobra8Sdk k8sdk;
        /// <summary>
        /// Each successful import assigns a new list here rather than merging into the old one; the
        /// exports, GetItem and the suggestion searches all read whatever list is current.
        /// </summary>
        public List<DataExCollectionItem> ListItems { get; set; }
        private static MainApp _Instance = null;
        private static readonly object _Lock = new object();
        /// <summary>
        /// Null until InitSuggestionsClient finds a token, and set back to null on each later call
        /// before a new client is built.
        /// </summary>
        public ISuggestionsClient suggestions { get; private set; }
        IMemoryCache _MemoryCache;
        /// <summary>
        /// Absolute lifetime given to each cached search result in FindItems; an entry is not
        /// extended by being read.
        /// </summary>
        private readonly TimeSpan _TimeCacheHold = TimeSpan.FromSeconds(60);
        /// <summary>
        /// Double-checked creation: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both saw null from each creating an instance.
        /// </summary>
        public static MainApp getInstance()
        {
            if (_Instance == null)
            {
                lock (_Lock)
                {
                    if (_Instance == null)
                        _Instance = new MainApp();
                }
            }

            return _Instance;
        }
        /// <summary>
        /// The list and cache are created before InitSuggestionsClient, because the handlers bound
        /// there search ListItems through _MemoryCache.
        /// </summary>
        public MainApp()
        {
            k8sdk = new Kobra8Sdk();
            ListItems = new List<DataExCollectionItem>();

            _MemoryCache = new MemoryCache(new MemoryCacheOptions());

            InitSuggestionsClient();
        }
        public void InitSuggestionsClient()
        {
            var config = AppConfig.Instance();
            // The using block disposes the current client (a null client is skipped) and clears
            // the property, so when the token check below returns early no client is left.
            using (suggestions)
                suggestions = null;
            if (string.IsNullOrWhiteSpace(config.Token))
                return;
            // The address and name handlers are bound to this instance's FindAdds and FindName, so
            // queries arriving through the client search this instance's ListItems.
            suggestions = (new SuggestionsClient(
                    new SignalrClientOptions(config.SuggestionsHost, config.Token)
                )
            )
                .SetAddsHandler(e => this.FindAdds(e))
                .SetNameHandler(e => this.FindName(e))
                ;
        }
        /// <summary>
        /// Clears the existing list in place, so any holder of the same reference, such as a
        /// RefreshList handler, also sees it empty.
        /// </summary>
        public void List_Clear()
        {
            ListItems.Clear();

            if (RefreshList == null)
                return;

            RefreshList(ListItems);
        }
        /// <summary>
        /// Each message gets its own thread. Threads are scheduled independently, so messages sent
        /// in quick succession can reach EventsLogs in a different order from the calls. The
        /// handler check runs on that new thread, at the moment it executes.
        /// </summary>
        private void CreateStatusMessage(string message, EventType type = EventType.None)
        {
            new Thread(() =>
            {
                if (EventsLogs != null)
                    EventsLogs(DateTime.Now, message, type);
            }).Start();
        }
        /// <summary>
        /// Setup and the connection test run on the caller's thread; only ImportAll and the
        /// reporting run on the thread pool, so the method returns before the import ends. A failed
        /// connection returns without touching ListItems.
        /// </summary>
        public void ImporAndromeda()
        {
            IDataImporter importer;

            CreateStatusMessage("Выполняется запуск импортера Andromeda", EventType.None);

            // AppConfig is read on every call, so settings edited after start-up apply to the next
            // import.
            var paramAndromeda = AppConfig.Instance();
            importer = new Andromeda()
                .SetServer(paramAndromeda.AndromedaHost)
                .SetPort(paramAndromeda.AndromedaPort)
                .SetPassword(paramAndromeda.AndromedaApiKey);

            CreateStatusMessage("Импортер Andromeda выполнил процедуру инициализации без ошибок", EventType.None);

            if (!importer.TestConnection())
            {
                CreateStatusMessage("Нет подключения к серверу Andromeda", EventType.Error);
                return;
            }
            else
                CreateStatusMessage("Установлено подключение к серверу Andromeda", EventType.None);

            CreateStatusMessage("Выполняется импорт данных с помощью Andromeda", EventType.None);

            // Everything inside this task, including replacing ListItems and raising RefreshList,
            // happens on a thread-pool thread, so RefreshList handlers are not called on the
            // caller's thread.
            Task.Run(() =>
            {
                var result = importer.ImportAll();
                if (result.Success)
                {
                    CreateStatusMessage("Результат импорта Andromeda:", EventType.None);
                    CreateStatusMessage($"Контроллеры доступа: {result.Data.ListObject.Count}", EventType.None);
                    CreateStatusMessage($"Пользователи:        {result.Data.ListUser.Count}", EventType.None);
                    CreateStatusMessage($"Разделы:             {result.Data.ListSection.Count}", EventType.None);
                    CreateStatusMessage($"Зоны:                {result.Data.ListZone.Count}", EventType.None);
                    CreateStatusMessage("Выполнен импорт данных с помощью Andromeda", EventType.Succes);

                    // The imported collections are turned into DataExCollectionItem entries; the
                    // previous list is dropped, not merged.
                    ListItems = result.Data.BuildDataList();
                    RefreshList?.Invoke(ListItems);
                }
                else
                {
                    CreateStatusMessage($"Ошибка при выполнении импорта данных с помощью Andromeda: {result.ErrorText}", EventType.Error);
                }
            });
        }
        /// <summary>
        /// Same flow as ImporAndromeda, with a login in place of a port, and the import likewise
        /// runs in the background.
        /// </summary>
        public void ImporSolnoNex()
        {
            IDataImporter importer;

            CreateStatusMessage("Выполняется запуск импортера SolnoNex", EventType.None);

            var paramSolnoNex = AppConfig.Instance();
            importer = new SolnoNex()
                .SetServer(paramSolnoNex.SolnoNexHost)
                .SetLogin(paramSolnoNex.SolnoNexLogin)
                .SetPassword(paramSolnoNex.SolnoNexPassword);

            CreateStatusMessage("Импортер SolnoNex выполнил процедуру инициализации без ошибок", EventType.None);

            if (!importer.TestConnection())
            {
                CreateStatusMessage("Нет подключения к серверу SolnoNex", EventType.Error);
                return;
            }
            else
                CreateStatusMessage("Установлено подключение к серверу SolnoNex", EventType.None);

            CreateStatusMessage("Выполняется импорт данных с помощью SolnoNex", EventType.None);

            // Runs on the thread pool like the Andromeda import, so the method returns before the
            // SolnoNex import ends.
            Task.Run(() =>
            {
                var result = importer.ImportAll();
                if (result.Success)
                {
                    CreateStatusMessage("Результат импорта SolnoNex:", EventType.None);
                    CreateStatusMessage($"Контроллеры доступа: {result.Data.ListObject.Count}", EventType.None);
                    CreateStatusMessage($"Пользователи:        {result.Data.ListUser.Count}", EventType.None);
                    CreateStatusMessage($"Разделы:             {result.Data.ListSection.Count}", EventType.None);
                    CreateStatusMessage($"Зоны:                {result.Data.ListZone.Count}", EventType.None);
                    CreateStatusMessage("Выполнен импорт данных с помощью SolnoNex", EventType.Succes);

                    ListItems = result.Data.BuildDataList();
                    RefreshList?.Invoke(ListItems);
                }
                else
                {
                    CreateStatusMessage($"Ошибка при выполнении импорта данных с помощью SolnoNex: {result.ErrorText}", EventType.Error);
                }
            });
        }
        /// <summary>
        /// Unlike the Andromeda and SolnoNex imports, this runs entirely on the caller's thread,
        /// which stays blocked until ImportAll returns; RefreshList is raised on that same thread.
        /// </summary>
        public void ImportPlanar16()
        {
            AppConfig paramPlanar16;
            IDataImporter importer;
            ImportResult result;

            CreateStatusMessage("Выполняется запуск импортера Planar16", EventType.None);

            paramPlanar16 = AppConfig.Instance();
            importer = new Planar16()
                        .SetServer(paramPlanar16.Planar16Host)
                        .SetLogin(paramPlanar16.Planar16User)
                        .SetPassword(paramPlanar16.Planar16Password)
                        .SetFile(paramPlanar16.Planar16File);

            CreateStatusMessage("Импортер Planar16 выполнил процедуру инициализации без ошибок", EventType.None);

            if (!importer.TestConnection())
            {
                CreateStatusMessage("Нет подключения к серверу Planar16", EventType.Error);
                return;
            }
            CreateStatusMessage("Установлено подключение к серверу Planar16", EventType.None);
            CreateStatusMessage("Выполняется импорт данных с помощью Planar16", EventType.None);

            // Reached only after TestConnection succeeded; a failed connection has already
            // returned with ListItems unchanged.
            result = importer.ImportAll();
            if (result.Success)
            {
                CreateStatusMessage("Результат импорта Planar16:", EventType.None);
                CreateStatusMessage($"Контроллеры доступа: {result.Data.ListObject.Count}", EventType.None);
                CreateStatusMessage($"Пользователи:        {result.Data.ListUser.Count}", EventType.None);
                CreateStatusMessage($"Разделы:             {result.Data.ListSection.Count}", EventType.None);
                CreateStatusMessage($"Зоны:                {result.Data.ListZone.Count}", EventType.None);

                CreateStatusMessage("Выполнен импорт данных с помощью Planar16", EventType.Succes);

                ListItems = result.Data.BuildDataList();
                RefreshList?.Invoke(ListItems);
            }
            else
            {
                CreateStatusMessage($"Ошибка при выполнении импорта данных с помощью Planar16: {result.ErrorText}", EventType.Error);
            }
        }
        /// <summary>
        /// Configured with a file path only, so TestConnection here checks access to that database
        /// file rather than to a server. Runs synchronously on the caller's thread.
        /// </summary>
        public void ImportLavina6()
        {
            AppConfig paramLavina6;
            IDataImporter importer;
            ImportResult result;

            CreateStatusMessage("Выполняется запуск импортера Lavina6", EventType.None);

            paramLavina6 = AppConfig.Instance();
            importer = new Lavina6().SetFile(paramLavina6.Lavina6File);

            CreateStatusMessage("Импортер Lavina6 выполнил процедуру инициализации без ошибок", EventType.None);

            if (!importer.TestConnection())
            {
                CreateStatusMessage("Нет подключения к базе данных Lavina6", EventType.Error);
                return;
            }
            CreateStatusMessage("Установлено подключение к базе данных Lavina6", EventType.None);
            CreateStatusMessage("Выполняется импорт данных с помощью Lavina6", EventType.None);

            result = importer.ImportAll();
            if (result.Success)
            {
                CreateStatusMessage("Результат импорта Lavina6:", EventType.None);
                CreateStatusMessage($"Контроллеры доступа: {result.Data.ListObject.Count}", EventType.None);
                CreateStatusMessage($"Пользователи:        {result.Data.ListUser.Count}", EventType.None);
                CreateStatusMessage($"Разделы:             {result.Data.ListSection.Count}", EventType.None);
                CreateStatusMessage($"Зоны:                {result.Data.ListZone.Count}", EventType.None);
                CreateStatusMessage("Выполнен импорт данных с помощью Lavina6", EventType.Succes);

                ListItems = result.Data.BuildDataList();
                RefreshList?.Invoke(ListItems);
            }
            else
            {
                CreateStatusMessage($"Ошибка при выполнении импорта данных с помощью Lavina6: {result.ErrorText}", EventType.Error);
            }
        }
        /// <summary>
        /// Opens a database file with a password; synchronous, like the Planar16 import.
        /// </summary>
        public void ImportRifGuard()
        {
            AppConfig paramRifGuard;
            IDataImporter importer;
            ImportResult result;

            CreateStatusMessage("Выполняется запуск импортера RifGuard202", EventType.None);

            paramRifGuard = AppConfig.Instance();
            importer = new RifGuard202()
                        .SetFile(paramRifGuard.RifGuardFile)
                        .SetPassword(paramRifGuard.RifGuardPassword);

            CreateStatusMessage("Импортер RifGuard202 выполнил процедуру инициализации без ошибок", EventType.None);

            if (!importer.TestConnection())
            {
                CreateStatusMessage("Нет подключения к базе данных RifGuard202", EventType.Error);
                return;
            }
            CreateStatusMessage("Установлено подключение к базе данных RifGuard202", EventType.None);
            CreateStatusMessage("Выполняется импорт данных с помощью RifGuard202", EventType.None);

            result = importer.ImportAll();
            if (result.Success)
            {
                CreateStatusMessage("Результат импорта RifGuard202:", EventType.None);
                CreateStatusMessage($"Контроллеры доступа: {result.Data.ListObject.Count}", EventType.None);
                CreateStatusMessage($"Пользователи:        {result.Data.ListUser.Count}", EventType.None);
                CreateStatusMessage($"Разделы:             {result.Data.ListSection.Count}", EventType.None);
                CreateStatusMessage($"Зоны:                {result.Data.ListZone.Count}", EventType.None);
                CreateStatusMessage("Выполнен импорт данных с помощью RifGuard202", EventType.Succes);

                ListItems = result.Data.BuildDataList();
                RefreshList?.Invoke(ListItems);
            }
            else
            {
                CreateStatusMessage($"Ошибка при выполнении импорта данных с помощью RifGuard202: {result.ErrorText}", EventType.Error);
            }
        }
        /// <summary>
        /// Connects to a database server with host, port, database name, login and password, and
        /// runs synchronously on the caller's thread.
        /// </summary>
        public void ImportPcn6()
        {
            AppConfig paramPcn6;
            IDataImporter importer;
            ImportResult result;

            CreateStatusMessage("Выполняется запуск импортера Pcn6", EventType.None);

            paramPcn6 = AppConfig.Instance();
            importer = new Pcn6()
                        .SetServer(paramPcn6.Pcn6DbHost)
                        .SetPort(paramPcn6.Pcn6DbPort)
                        .SetDatabase(paramPcn6.Pcn6DbName)
                        .SetLogin(paramPcn6.Pcn6DbUser)
                        .SetPassword(paramPcn6.Pcn6DbPassword);

            CreateStatusMessage("Импортер Pcn6 выполнил процедуру инициализации без ошибок", EventType.None);

            if (!importer.TestConnection())
            {
                CreateStatusMessage("Нет подключения к базе данных Pcn6", EventType.Error);
                return;
            }
            CreateStatusMessage("Установлено подключение к базе данных Pcn6", EventType.None);
            CreateStatusMessage("Выполняется импорт данных с помощью Pcn6", EventType.None);

            result = importer.ImportAll();
            if (result.Success)
            {
                CreateStatusMessage("Результат импорта Pcn6:", EventType.None);
                CreateStatusMessage($"Контроллеры доступа: {result.Data.ListObject.Count}", EventType.None);
                CreateStatusMessage($"Пользователи:        {result.Data.ListUser.Count}", EventType.None);
                CreateStatusMessage($"Разделы:             {result.Data.ListSection.Count}", EventType.None);
                CreateStatusMessage($"Зоны:                {result.Data.ListZone.Count}", EventType.None);
                CreateStatusMessage("Выполнен импорт данных с помощью Pcn6", EventType.Succes);

                ListItems = result.Data.BuildDataList();
                RefreshList?.Invoke(ListItems);

            }
            else
            {
                CreateStatusMessage($"Ошибка при выполнении импорта данных с помощью Pcn6: {result.ErrorText}", EventType.Error);
            }
        }
        /// <summary>
        /// Reads items from the XML file named in ImportXmlPath. Unlike the other imports, no start
        /// message is sent before the importer is built.
        /// </summary>
        public void ImportXml()
        {
            AppConfig paramXmlImport;
            IDataImporter importer;
            ImportResult result;

            paramXmlImport = AppConfig.Instance();
            importer = new EVBEBEX.DBExchange.Importers.DataXml()
                        .SetFile(paramXmlImport.ImportXmlPath);

            CreateStatusMessage("Импортер Xml файла выполнил процедуру инициализации без ошибок", EventType.None);

            if (!importer.TestConnection())
            {
                CreateStatusMessage("Нет доступа к Xml файлу", EventType.Error);
                return;
            }
            CreateStatusMessage("Выполняется импорт данных из Xml файла", EventType.None);

            result = importer.ImportAll();
            if (result.Success)
            {
                CreateStatusMessage("Результат импорта Xml файла:", EventType.None);
                CreateStatusMessage($"Контроллеры доступа: {result.Data.ListObject.Count}", EventType.None);
                CreateStatusMessage($"Пользователи:        {result.Data.ListUser.Count}", EventType.None);
                CreateStatusMessage($"Разделы:             {result.Data.ListSection.Count}", EventType.None);
                CreateStatusMessage($"Зоны:                {result.Data.ListZone.Count}", EventType.None);
                CreateStatusMessage("Выполнен импорт данных с помощью Xml файла", EventType.Succes);

                ListItems = result.Data.BuildDataList();
                RefreshList?.Invoke(ListItems);

            }
            else
            {
                CreateStatusMessage($"Ошибка при выполнении импорта данных с помощью Xml: {result.ErrorText}", EventType.Error);
            }
        }

        /// <summary>
        /// Builds test data without any importer or status messages: one object and one user per
        /// number from 100 through 250, 151 of each.
        /// </summary>
        public void ImportGenerate()
        {
            var data = new DataExCollection();

            int i = 100;

            // The bound is inclusive, so i = 250 is generated; for i = 100 the object gets Number
            // "100" and its user the phone "+7900000100".
            while (i <= 250)
            {
                var Object = new ExObject();
                Object.Id = i;
                Object.Number = i.ToString();
                Object.Name = $"Тестовый объект {i}";
                Object.Adds = $"ТО{i} строение, улица {i}";
                Object.City = "Город";

                data.ListObject.Add(Object);

                var User = new ExUser();
                // Every generated user has Id 1 and the same KeyNumber text; the user is tied to
                // its object through ObjectID and ObjectNumber, both taken from i.
                User.Id = 1;
                User.KeyNumber = "администратор";
                User.Push = true;
                User.Name = $"Тестовый пользователь {i}";
                User.ObjectID = i;
                User.ObjectNumber = i.ToString();
                User.PhoneMobile = $"+7900000{i}";
                data.ListUser.Add(User);

                i++;
            }

            // Replaces the working list exactly as a successful import does.
            ListItems = data.BuildDataList();
            RefreshList?.Invoke(ListItems);
        }
        
        /// <summary>
        /// Reads from the server named in Kobra8Server with Kobra8Pud; exporting uses the separate
        /// Kobra8ExpServer and Kobra8ExpPud settings, so import and export can target different
        /// servers.
        /// </summary>
        public void ImportKobra8()
        {
            AppConfig paramKobra8;
            IDataImporter importer;
            ImportResult result;

            paramKobra8 = AppConfig.Instance();

            CreateStatusMessage("Выполняется запуск импортера K8", EventType.None);

            importer = new Kobra8()
                        .SetServer(paramKobra8.Kobra8Server)
                        .SetPassword(paramKobra8.Kobra8Pud);

            CreateStatusMessage("Импортер K8 выполнил процедуру инициализации без ошибок", EventType.None);

            if (!importer.TestConnection())
            {
                CreateStatusMessage("Нет подключения к серверу Кобра8", EventType.Error);
                return;
            }
            CreateStatusMessage("Установлено подключение к серверу Кобра8", EventType.None);

            result = importer.ImportAll();
            if (result.Success)
            {
                CreateStatusMessage("Результат импорта Кобра8:", EventType.None);
                CreateStatusMessage($"Контроллеры доступа: {result.Data.ListObject.Count}", EventType.None);
                CreateStatusMessage($"Пользователи:        {result.Data.ListUser.Count}", EventType.None);
                CreateStatusMessage($"Разделы:             {result.Data.ListSection.Count}", EventType.None);
                CreateStatusMessage($"Зоны:                {result.Data.ListZone.Count}", EventType.None);
                CreateStatusMessage("Выполнен импорт данных с помощью Кобра8", EventType.Succes);

                ListItems = result.Data.BuildDataList();
                RefreshList?.Invoke(ListItems);
            }
            else
            {
                CreateStatusMessage($"Ошибка при выполнении импорта данных с помощью Кобра8: {result.ErrorText}", EventType.Error);
            }
        }
        /// <summary>
        /// Writes every current item to the export server, then reports the elapsed time and writes
        /// a debug log. There is no status message when an item's main object is not added, apart
        /// from the missing "object added" line.
        /// </summary>
        public void ExportKobra8()
        {
            AppConfig paramKobra8;
            Stopwatch timer;
            StringBuilder timerview;
            TimeSpan time;
            string str;
            DataExCollectionItem[] arrayListItems;

            CreateStatusMessage("Выполняется запуск экспортера K8", EventType.None);

            paramKobra8 = AppConfig.Instance();

            // Points the shared SDK object at the export settings before testing the connection,
            // so each run uses the settings current at that moment.
            k8sdk.SetNewConfig(paramKobra8.Kobra8ExpServer, paramKobra8.Kobra8ExpPud);
            CreateStatusMessage("Импортер K8 выполнил процедуру инициализации без ошибок", EventType.None);

            if (!k8sdk.TestConnection())
            {
                CreateStatusMessage("Нет подключения к серверу Кобра8", EventType.Error);
                return;
            }
            CreateStatusMessage("Установлено подключение к серверу Кобра8", EventType.None);

            timer = new Stopwatch();
            timer.Start();

            timerview = new StringBuilder();
            timerview.AppendLine("Экспорт Кобра8");

            // Iterates over a copy of the list, so a later import that assigns a new list to
            // ListItems does not change this run.
            arrayListItems = ListItems.ToArray();
            foreach (DataExCollectionItem item in arrayListItems)
            {
                // The mode is read from the config instance fetched once at the start of the
                // export, and it is tested for each item.
                if (paramKobra8.Kobra8SectionAsPrefix)
                {
                    ExportKobra8_SectionPrefix(item);
                }
                else
                {
                    ExportKobra8_Default(item, timerview);
                }
            }

            timer.Stop();

            time = timer.Elapsed;
            // Milliseconds are divided by 10 to give hundredths; for example 1 min 5.237 s prints
            // as "00:01:05.23".
            str = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", time.Hours, time.Minutes, time.Seconds, time.Milliseconds / 10);
            CreateStatusMessage($"Время выполнения экспорта: {str}", EventType.Succes);

            try
            {
                // The log holds the header line plus whatever ExportKobra8_Default appended. In
                // section-prefix mode nothing else is appended, so it contains only the header.
                // Any error while writing is swallowed by the empty catch.
                File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + $"\\debug-{DateTime.Now.Ticks.ToString()}.log", timerview.ToString());
            }
            catch { }
        }
        /// <summary>
        /// Adds the main object, then one extra object per non-zero section, with a code built from
        /// both the main number and the section number. It does not check whether adding the main
        /// object succeeded.
        /// </summary>
        public void ExportKobra8_SectionPrefix(DataExCollectionItem item)
        {
            ExportKobra8_AddMainObject(item);

            foreach (var s in item.ListSection)
            {
                // Section 0 is skipped.
                if (s.Number == 0)
                    continue;

                // The code goes through AddPrefix only, without ChancgePrefix. With
                // Kobra8AddPrefix off, main number "123" and section 5 give "0" + "5" + "0" +
                // "123" = "050123". The name joins the main name and the section name with a
                // space.
                var child = EVBEBEX.Kobra8NetSdk.DataElements.Object.Object_Add(
                    AddPrefix(item.MainObject.Number, s.Number.ToString()),
                    item.MainObject.Type,
                    item.MainObject.Name + " " + s.Name,
                    item.MainObject.City,
                    item.MainObject.Region,
                    item.MainObject.Adds,
                    "",
                    AppConfig.Instance().KobraObjectSystem.ToString(),
                    "0");

                // The id returned for the section object is not used, so a failed add for one
                // section does not stop the others.
                k8sdk.AddObject(child);
            }
        }
        /// <summary>
        /// Adds the main object, then, when Kobra8AddSectionAsObject is on and the main number is
        /// at most three characters, adds section objects and appends code notes to the debug log
        /// in sb.
        /// </summary>
        public void ExportKobra8_Default(DataExCollectionItem item, StringBuilder sb)
        {

            string prefix;

            ExportKobra8_AddMainObject(item);

            // The result of adding the main object is not checked, so section objects are still
            // attempted when that add returned false.
            if (!AppConfig.Instance().Kobra8AddSectionAsObject)
                return;
            if (!ExportKobra8_AddSectionObject(item))
                return;

            // Same conditions under which ExportKobra8_AddSectionObject adds nothing: no sections,
            // or exactly sections 0 and 1. In that case PREFIX and KEY lines go to the log instead
            // of zone lines.
            if (item.ListSection.Count == 0
                || (item.ListSection.Count == 2 && item.ListSection[0].Number == 0 && item.ListSection[1].Number == 1))
            {
                // Example: number "45" with Kobra8AddPrefix off gives "000045", and dropping the
                // first two characters leaves "0045", logged as "45 [PREFIX] 0045" and "45 [KEY]
                // 0045".
                prefix = AddPrefix(item.MainObject.Number, "0000");
                prefix = prefix.Substring(2);

                sb.Append(item.MainObject.Number + " [PREFIX] " + prefix + "\r\n");
                sb.Append(item.MainObject.Number + " [KEY] " + prefix + "\r\n");
                return;
            }

            foreach (var s in item.ListSection)
            {
                string str = ""; 

                str = AddPrefix(item.MainObject.Number, s.Number.ToString());
                str = str.Substring(2);

                // Zone entries are appended with a trailing space and no line break. With
                // Kobra8AddPrefix off the section number does not reach AddPrefix's result, so
                // number "45" section 2 logs "[ZONE] [45]: 2 0045 ".
                string search = string.Format("[ZONE] [{0}]: {1} {2} ", item.MainObject.Number, s.Number, str);
                sb.Append(search);
            }
        }
        /// <summary>
        /// Adds the main object first, because its returned id is needed to link each user and zone
        /// to it. Returns false, adding no users or zones, when the object add returns -1.
        /// </summary>
        public bool ExportKobra8_AddMainObject(DataExCollectionItem item)
        {
            AppConfig paramKobra8;
            string prefix;
            EVBEBEX.Kobra8NetSdk.DataElements.Object Object;
            int K8ID;

            paramKobra8 = AppConfig.Instance();

            // Example: number "45" with Kobra8AddPrefix on, a Kobra8Prefix rendering as "12" and
            // Kobra8AddSectionAsObject off gives "120045". ChancgePrefix with an offset of 10 then
            // makes it "220045".
            prefix = AddPrefix(item.MainObject.Number, "0000");
            prefix = ChancgePrefix(prefix);
            Object = EVBEBEX.Kobra8NetSdk.DataElements.Object.Object_Add(prefix, item.MainObject.Type, item.MainObject.Name, item.MainObject.City, item.MainObject.Region, item.MainObject.Adds, "", paramKobra8.KobraObjectSystem.ToString(), "0");
            K8ID = k8sdk.AddObject(Object);

            if (K8ID == -1)
                return false;

            ExUser[] arrayUsers;
            ExUser user;

            arrayUsers = item.ListUser.ToArray();
            for (int i = 0; i < arrayUsers.Length; i++)
            {
                user = arrayUsers[i];
                var User = EVBEBEX.Kobra8NetSdk.DataElements.User.User_Add(user.Name, user.Role, user.PhoneMobile, user.PhoneWork, user.PhoneHome, user.Adds);
                // A user whose add returns -1 is skipped without being linked, and the loop
                // continues with the next user.
                int K8ID_User = k8sdk.AddUser(User);
                if (K8ID_User == -1)
                    continue;

                // The link ties the new user to the object by their ids and passes KeyNumber for
                // two separate arguments, together with the Push flag.
                var UserRef = EVBEBEX.Kobra8NetSdk.DataElements.UserReferens.Referens_Add(K8ID, K8ID_User, user.KeyNumber, user.KeyNumber, user.Push);
                k8sdk.AddUserReferens(UserRef);
            }

            foreach (var zone in item.ListZone)
            {
                // Each zone is added against the object id with its own number and name; the
                // results are not checked.
                var Zone = EVBEBEX.Kobra8NetSdk.DataElements.EventOverride.Zone_Add(K8ID, zone.Number, zone.Name);
                k8sdk.AddZoneAndKey(Zone);
            }
            
            CreateStatusMessage($"Добавлен объект: {item.MainObject.Name}", EventType.None);

            // True means only that the main object was added; individual users or zones may still
            // have failed.
            return true;
        }
        /// <summary>
        /// Returns false without adding anything when the main number is longer than three
        /// characters. Returns true when there is nothing to add or after adding one object per
        /// non-zero section.
        /// </summary>
        public bool ExportKobra8_AddSectionObject(DataExCollectionItem item)
        {
            AppConfig paramKobra8;

            paramKobra8 = AppConfig.Instance();

            if (item.MainObject.Number.Length > 3)
                return false;

            if (item.ListSection.Count == 0)
                return true;
            // Exactly two sections numbered 0 and 1, in that order, are treated like having no
            // sections.
            if (item.ListSection.Count == 2 && item.ListSection[0].Number == 0 && item.ListSection[1].Number == 1)
                return true;

            foreach (var s in item.ListSection)
            {
                if (s.Number == 0)
                    continue;

                string str;
                EVBEBEX.Kobra8NetSdk.DataElements.Object Object;

                // Example: number "45", section 2, Kobra8AddPrefix and Kobra8AddSectionAsObject
                // on, Kobra8Prefix "12": "12" + "2" + "0" + "45" = "122045". It is six characters,
                // so ChancgePrefix may shift its first two digits.
                str = AddPrefix(item.MainObject.Number, s.Number.ToString());
                str = ChancgePrefix(str);
                Object = EVBEBEX.Kobra8NetSdk.DataElements.Object.Object_Add(str, item.MainObject.Type, s.Name, item.MainObject.City, item.MainObject.Region, item.MainObject.Adds, "", paramKobra8.KobraObjectSystem.ToString(), "0");
                // The returned id is ignored, so a section that fails to add still leaves the
                // method returning true.
                k8sdk.AddObject(Object);
            }
            return true;
        }
        /// <summary>
        /// Writes the current ListItems to the file in ExportXmlPath and reports the outcome; a
        /// blank path stops before any exporter is created.
        /// </summary>
        public void ExportXmlFile()
        {
            AppConfig paramXmlExport;
            ExportResult result;

            paramXmlExport = AppConfig.Instance();

            CreateStatusMessage("Выполняется запуск экспортера Xml файла", EventType.None);

            if (string.IsNullOrWhiteSpace(paramXmlExport.ExportXmlPath))
            {
                CreateStatusMessage("Не указан путь к Xml файлу", EventType.Error);
                return;
            }

            // The exporter is cast to IDataExporter to call ExportAll, passing the list as it
            // stands at this moment.
            result = ((IDataExporter)new EVBEBEX.DBExchange.Exporters.DataXml()
                        .SetFile(paramXmlExport.ExportXmlPath))
                        .ExportAll(ListItems);

            if (result.Success)
            {
                CreateStatusMessage("Экспортер Xml файла завершил операцию", EventType.None);
                // The message prints the configured path prefixed with "..\" as literal text.
                CreateStatusMessage(@"Xml файл: ..\" + paramXmlExport.ExportXmlPath, EventType.None);
                CreateStatusMessage(string.Format("Время выполнения экспорта: {0}", result.Time), EventType.None);
                CreateStatusMessage("Выполнен экспорт данных в Xml", EventType.Succes);

                // The list is not changed by the export; RefreshList is raised with the same list.
                RefreshList?.Invoke(ListItems);
            }
            else
            {
                CreateStatusMessage("Экспортер Xml файла завершил операцию с ошибками", EventType.Error);
                CreateStatusMessage("Ошибка при выполнении экспорта данных с помощью Xml: " + result.ErrorText, EventType.Error);
            }

        }


        /// <summary>
        /// Returns the first item whose main object has this id, or null when none matches, since
        /// List.Find returns the default value.
        /// </summary>
        public DataExCollectionItem GetItem(int id)
        {
            return ListItems.Find(o => o.MainObject.Id == id);
        }
        public DataExCollectionItem GetItem(string number)
        {
            // Exact, case-sensitive match on the main object's Number; null when none matches.
            return ListItems.Find(o => o.MainObject.Number.Equals(number));
        }
        /// <summary>
        /// Builds the Kobra8 object code for a number. With Kobra8AddPrefix on, the configured
        /// prefix is placed before a padded number. Otherwise, when section-as-prefix mode is on,
        /// the result is a two-digit section plus a four-digit number, and in any other case the
        /// number is zero-padded to six digits.
        /// </summary>
        public string AddPrefix(string value, string sectionNum = "0")
        {
            var _Config = AppConfig.Instance();
            var strPrefix = "000000000000";

            if (_Config.Kobra8AddPrefix)
            {
                // Numbers longer than four characters keep only their last four: "12345" with
                // prefix "12" gives "122345".
                if (value.Length > 4)
                    return $"{_Config.Kobra8Prefix}{value.Substring(value.Length - 4, 4)}";
                // Short numbers carry sectionNum and are padded to three digits: "45" with section
                // "2" gives "12" + "2" + "0" + "45". The main object passes "0000", giving
                // "120000045".
                if (value.Length <= 3 && _Config.Kobra8AddSectionAsObject)
                    return $"{_Config.Kobra8Prefix}{sectionNum}{strPrefix.Substring(0, (3 - value.Length))}{value}";
                // Numbers of at most four characters are padded to four: "45" gives "120045". A
                // four-character number such as "1234" falls through to here when
                // Kobra8AddSectionAsObject is on.
                return $"{_Config.Kobra8Prefix}{strPrefix.Substring(0, (4 - value.Length))}{value}";
            }

            // A section of "0000", as the main-object calls pass it, fails the two-character test
            // and falls through to plain six-digit padding.
            if (_Config.Kobra8SectionAsPrefix)
                if (sectionNum.Length <= 2 && value.Length <= 4)
                    return $"{strPrefix.Substring(0, (2 - sectionNum.Length))}{sectionNum}{strPrefix.Substring(0, (4 - value.Length))}{value}";

            // "45" gives "000045". A value longer than six characters reaching this line makes
            // Substring throw ArgumentOutOfRangeException.
            return $"{strPrefix.Substring(0, (6 - value.Length))}{value}";
        }
        /// <summary>
        /// Shifts the first two digits of a six-character code by Kobra8PrefixIntAdd when
        /// Kobra8ChangePrefix is on and section-as-prefix mode is off; any other input comes back
        /// unchanged.
        /// </summary>
        public string ChancgePrefix(string value)
        {
            var strValue = value;
            var _Config = AppConfig.Instance();
            try
            {
                // Codes of any other length, such as the nine-character main-object code, pass
                // through untouched.
                if (value.Length == 6)
                    if (!_Config.Kobra8SectionAsPrefix)
                        if (_Config.Kobra8ChangePrefix)
                        {
                            // If the first two characters do not parse as an int, the catch
                            // returns the original value unchanged.
                            var k8prefix = int.Parse(strValue.Substring(0, 2));
                            k8prefix += _Config.Kobra8PrefixIntAdd;
                            // Values from 100 up wrap by subtracting 100. For example "950012"
                            // with an offset of 10 gives 105, then 5, and the result is "50012".
                            // The result is not re-padded, so it can be shorter than 6 characters.
                            if (k8prefix >= 100)
                                k8prefix -= 100;
                            strValue = $"{k8prefix}{value.Substring(2)}";
                        }
            }
            catch
            {
                return value;
            }

            return strValue;
        }
        /// <summary>
        /// Matches objects whose address or city contains the query, ignoring case.
        /// </summary>
        public SuggestionsItem[] FindAdds(string query)
        {
            return FindItems(query, o => o.Adds.IndexOf(query, StringComparison.InvariantCultureIgnoreCase) >= 0 || o.City.IndexOf(query, StringComparison.InvariantCultureIgnoreCase) >= 0);
        }
        /// <summary>
        /// Matches objects whose name or number contains the query, ignoring case.
        /// </summary>
        public SuggestionsItem[] FindName(string query)
        {
            return FindItems(query, o => o.Name.IndexOf(query, StringComparison.InvariantCultureIgnoreCase) >= 0 || o.Number.IndexOf(query, StringComparison.InvariantCultureIgnoreCase) >= 0);
        }
        /// <summary>
        /// Shared search behind FindAdds and FindName: returns an empty array for blank queries or
        /// queries under three characters, otherwise at most eight matches from ListItems, cached
        /// per search and query.
        /// </summary>
        public SuggestionsItem[] FindItems(string query, Func<ExObject, bool> predicte)
        {
            SuggestionsItem[] result = new SuggestionsItem[]
            {
            };

            if (string.IsNullOrWhiteSpace(query))
                return result;

            // Queries of one or two characters return nothing and create no cache entry.
            if (query.Length < 3)
                return result;

            // The cache key is the search (FindAdds or FindName) and the query text. Within the
            // 60-second hold a query returns the result stored first, and results do not reflect
            // a re-import until the entry expires.
            result = _MemoryCache.GetOrCreate<SuggestionsItem[]>((predicte.Method, query), entry => {
                List<SuggestionsItem> items = new List<SuggestionsItem>(8);
                // The list is read once, so a re-import that replaces it cannot shorten it mid-loop.
                var listItems = ListItems;
                if (listItems != null)
                    if (listItems.Count > 0)
                        for (int i = 0; i < listItems.Count; i++)
                        {
                            // Stops after eight matches, so later items in the list are never
                            // offered even when they match.
                            if (items.Count >= 8)
                                break;

                            var item = listItems[i];
                            // Objects with a blank address are skipped in both searches, including
                            // FindName.
                            if (string.IsNullOrWhiteSpace(item.MainObject.Adds))
                                continue;

                            if (predicte(item.MainObject))
                            {
                                // The display text is the number and name joined by a space;
                                // double quotes are removed from the address and city placed in
                                // the suggestion.
                                items.Add(new SuggestionsItem(
                                    item.MainObject.Number + " " + item.MainObject.Name,
                                    new ObjectAddsSuggestion(
                                        item.MainObject.Number,
                                        item.MainObject.Name,
                                        item.MainObject.Adds.Replace("\"", string.Empty),
                                        item.MainObject.City.Replace("\"", string.Empty)
                                    )
                                ));
                            }
                        }

                // The array is stored with an absolute expiry of _TimeCacheHold. The key compares
                // query text exactly, so "abc" and "ABC" are cached separately even though
                // matching ignores case.
                entry.SetAbsoluteExpiration(_TimeCacheHold).SetValue(items.ToArray());
            });

            return result;
        }

        /// <summary>
        /// Signature for item-level change events, carrying the affected item.
        /// </summary>
        public delegate void ChangeItemHandler(DataExCollectionItem Item);
        public delegate void ChangeListHandler(List<DataExCollectionItem> ListItems);
        /// <summary>
        /// Receives the time the message was created, the text and its kind; the kind defaults to
        /// EventType.None.
        /// </summary>
        public delegate void EventsHandler(DateTime EventTime, string Message, EventType Type = EventType.None);
    }
}
