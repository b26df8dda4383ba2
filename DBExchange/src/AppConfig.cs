/*
 * Holds connection, credential and import/export settings for several external systems in one
 * shared object. The constructor fills every field with a default, taken either from an indexed
 * string table or from a fixed number. Instance builds that object lazily under a lock and calls
 * the inherited Initialize, using a provider that reads a JSON file from the application's base
 * directory. Both the static and the instance constructor run the runtime startup routine before
 * doing anything else. The properties are plain get/set pairs, except Kobra8Prefix, which trims
 * and pads what it is given.
 */
namespace DBExchange
{
    using AppNetConfiguration;
    using AppNetConfiguration.Providers;
    using System;

    /// <summary>
    /// Instance relies on the inherited initialized flag and Initialize method from AppNetConfig,
    /// and OnCreateDefaultProvider overrides a hook on that base class.
    /// </summary>
    public class AppConfig : AppNetConfig
    {
        /// <summary>
        /// The lock object for Instance. It is assigned in the static constructor after
        /// InitializeRuntime, so it exists before any call to Instance can take the lock.
        /// </summary>
        private static object syncRoot;
        /// <summary>
        /// Stays null until the first call to Instance. Only Instance assigns it after the static
        /// constructor has run.
        /// </summary>
        private static volatile AppConfig instance;
        private string suggestionsHost;
        private string token;
        private string andromedaHost;
        private int andromedaPort;
        private string andromedaApiKey;
        private string solnoNexHost;
        private string solnoNexLogin;
        private string solnoNexPassword;
        private string planar16Host;
        private string planar16User;
        private string planar16Password;
        private string planar16File;
        private string lavina6File;
        private string rifGuardFile;
        private string rifGuardPassword;
        private string pcn6DbHost;
        private int pcn6DbPort;
        private string pcn6DbName;
        private string pcn6DbUser;
        private string pcn6DbPassword;
        private string kobra8Server;
        private string kobra8Pud;
        private string importXmlPath;
        private string kobra8ExpServer;
        private string kobra8ExpPud;
        private bool kobra8AddPrefix;
        private bool kobra8SectionAsPrefix;
        /// <summary>
        /// Holds one of the Setting.Kobra8AddSystemType constants, but the property setter accepts
        /// any int without checking it.
        /// </summary>
        private int kobraObjectSystem;
        /// <summary>
        /// The property setter cuts a value to at most two characters before storing it. The
        /// constructor writes this field directly, so the default value does not go through that
        /// trimming.
        /// </summary>
        private string kobra8Prefix;
        private bool kobra8ChangePrefix;
        private int kobra8PrefixIntAdd;
        private bool kobra8AddSectionAsObject;
        private string exportXmlPath;

        /// <summary>
        /// The runtime accepts no static constructor arguments and runs this constructor once,
        /// before the type is first used. Startup therefore happens before syncRoot and instance
        /// are set.
        /// </summary>
        static AppConfig()
        {
            InitializeRuntime();
            syncRoot = new object();
            instance = null;
        }

        /// <summary>
        /// Fields left out here, which are the booleans kobra8AddPrefix, kobra8SectionAsPrefix,
        /// kobra8ChangePrefix and kobra8AddSectionAsObject, keep their default value false.
        /// </summary>
        public AppConfig()
        {
            InitializeRuntime();
            this.suggestionsHost = LookupConfigString(0);
            this.token = System.String.Empty;
            // Index 82 also supplies planar16Host, kobra8Server and kobra8ExpServer, so those four
            // start out equal. Index 200 is shared by three fields in the same way, and index 152
            // by two.
            this.andromedaHost = LookupConfigString(82);
            this.andromedaPort = 9002;
            this.andromedaApiKey = System.String.Empty;
            this.solnoNexHost = LookupConfigString(104);
            this.solnoNexLogin = LookupConfigString(152);
            this.solnoNexPassword = LookupConfigString(164);
            this.planar16Host = LookupConfigString(82);
            this.planar16User = LookupConfigString(184);
            this.planar16Password = LookupConfigString(200);
            this.planar16File = LookupConfigString(216);
            this.lavina6File = LookupConfigString(328);
            this.rifGuardFile = LookupConfigString(364);
            this.rifGuardPassword = LookupConfigString(392);
            this.pcn6DbHost = LookupConfigString(398);
            this.pcn6DbPort = 3306;
            this.pcn6DbName = LookupConfigString(420);
            this.pcn6DbUser = LookupConfigString(152);
            this.pcn6DbPassword = LookupConfigString(438);
            this.kobra8Server = LookupConfigString(82);
            this.kobra8Pud = LookupConfigString(200);
            // Both XML paths, this one and exportXmlPath, stay empty until something assigns them.
            this.importXmlPath = System.String.Empty;
            this.kobra8ExpServer = LookupConfigString(82);
            this.kobra8ExpPud = LookupConfigString(200);
            // The default object system is the TYPE_LCCPM constant from
            // Setting.Kobra8AddSystemType.
            this.kobraObjectSystem = Setting.Kobra8AddSystemType.TYPE_LCCPM;
            this.kobra8Prefix = LookupConfigString(460);
            this.kobra8PrefixIntAdd = 1;
            this.exportXmlPath = System.String.Empty;
        }

        /// <summary>
        /// Builds a JSON provider whose directory is the base directory of the current AppDomain
        /// and whose file name comes from table index 468. The file name is taken from the table
        /// each time this method runs.
        /// </summary>
        protected override AppNetConfiguration.Providers.IConfigProvider OnCreateDefaultProvider() => 
            new JsonConfigProvider<AppConfig>().SetPath(AppDomain.CurrentDomain.BaseDirectory).SetFileName(LookupConfigString(468));

        /// <summary>
        /// Returns the shared object, creating it and calling Initialize when needed. A caller can
        /// still get an instance that is not initialized if Initialize completes without setting
        /// the flag.
        /// </summary>
        public static AppConfig Instance()
        {
            // Double-checked locking: the unlocked read skips the lock once the instance exists and
            // is loaded, and the volatile field keeps other threads from seeing a half-built object.
            if (instance == null || !instance.initialized)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new AppConfig();
                    }
                    // Sits inside the lock but outside the null check, so a previous call that
                    // created the instance but left it uninitialized is retried here. Callers
                    // skip the lock only once the instance is loaded.
                    if (!instance.initialized)
                    {
                        // The wait interval is set before Initialize, so it is already in place
                        // when loading starts.
                        instance.SetWaitInterval(1000);
                        // Initialize runs while the lock is held, so a concurrent caller that
                        // found the flag unset waits here until this loading has finished.
                        instance.Initialize(null);
                    }
                }
            }
            return instance;
        }

        internal static void InitializeRuntime()
        {
            App.Bootstrap.Bootstrapper.RunStartup();
        }

        /// <summary>
        /// Looks up the entry at the given index in Resources2.StringTable and casts the result to
        /// string. Nothing is cached, so every call repeats the lookup.
        /// </summary>
        internal static string LookupConfigString(int index)
        {
            return (string) Resources2.StringTable.svqvxhp2kJ(index);
        }

        public string SuggestionsHost
        {
            get => 
                this.suggestionsHost;
            set => 
                this.suggestionsHost = value;
        }

        public string Token
        {
            get => 
                this.token;
            set => 
                this.token = value;
        }

        public string AndromedaHost
        {
            get => 
                this.andromedaHost;
            set => 
                this.andromedaHost = value;
        }

        public int AndromedaPort
        {
            get => 
                this.andromedaPort;
            set => 
                this.andromedaPort = value;
        }

        public string AndromedaApiKey
        {
            get => 
                this.andromedaApiKey;
            set => 
                this.andromedaApiKey = value;
        }

        public string SolnoNexHost
        {
            get => 
                this.solnoNexHost;
            set => 
                this.solnoNexHost = value;
        }

        public string SolnoNexLogin
        {
            get => 
                this.solnoNexLogin;
            set => 
                this.solnoNexLogin = value;
        }

        public string SolnoNexPassword
        {
            get => 
                this.solnoNexPassword;
            set => 
                this.solnoNexPassword = value;
        }

        public string Planar16Host
        {
            get => 
                this.planar16Host;
            set => 
                this.planar16Host = value;
        }

        public string Planar16User
        {
            get => 
                this.planar16User;
            set => 
                this.planar16User = value;
        }

        public string Planar16Password
        {
            get => 
                this.planar16Password;
            set => 
                this.planar16Password = value;
        }

        public string Planar16File
        {
            get => 
                this.planar16File;
            set => 
                this.planar16File = value;
        }

        public string Lavina6File
        {
            get => 
                this.lavina6File;
            set => 
                this.lavina6File = value;
        }

        public string RifGuardFile
        {
            get => 
                this.rifGuardFile;
            set => 
                this.rifGuardFile = value;
        }

        public string RifGuardPassword
        {
            get => 
                this.rifGuardPassword;
            set => 
                this.rifGuardPassword = value;
        }

        public string Pcn6DbHost
        {
            get => 
                this.pcn6DbHost;
            set => 
                this.pcn6DbHost = value;
        }

        public int Pcn6DbPort
        {
            get => 
                this.pcn6DbPort;
            set => 
                this.pcn6DbPort = value;
        }

        public string Pcn6DbName
        {
            get => 
                this.pcn6DbName;
            set => 
                this.pcn6DbName = value;
        }

        public string Pcn6DbUser
        {
            get => 
                this.pcn6DbUser;
            set => 
                this.pcn6DbUser = value;
        }

        public string Pcn6DbPassword
        {
            get => 
                this.pcn6DbPassword;
            set => 
                this.pcn6DbPassword = value;
        }

        public string Kobra8Server
        {
            get => 
                this.kobra8Server;
            set => 
                this.kobra8Server = value;
        }

        public string Kobra8Pud
        {
            get => 
                this.kobra8Pud;
            set => 
                this.kobra8Pud = value;
        }

        public string ImportXmlPath
        {
            get => 
                this.importXmlPath;
            set => 
                this.importXmlPath = value;
        }

        public string Kobra8ExpServer
        {
            get => 
                this.kobra8ExpServer;
            set => 
                this.kobra8ExpServer = value;
        }

        public string Kobra8ExpPud
        {
            get => 
                this.kobra8ExpPud;
            set => 
                this.kobra8ExpPud = value;
        }

        public bool Kobra8AddPrefix
        {
            get => 
                this.kobra8AddPrefix;
            set => 
                this.kobra8AddPrefix = value;
        }

        public bool Kobra8SectionAsPrefix
        {
            get => 
                this.kobra8SectionAsPrefix;
            set => 
                this.kobra8SectionAsPrefix = value;
        }

        public int KobraObjectSystem
        {
            get => 
                this.kobraObjectSystem;
            set => 
                this.kobraObjectSystem = value;
        }

        /// <summary>
        /// After a set, reading this property returns the stored, normalized value rather than the
        /// raw input.
        /// </summary>
        public string Kobra8Prefix
        {
            get => 
                this.kobra8Prefix;
            set
            {
                // Keeps the first two characters of longer input, for example "ABCD" becomes "AB".
                // A null value would throw here, because Length is read before any check.
                string prefix = (value.Length > 2) ? value.Substring(0, 2) : value;
                // Left-pads the prefix from the start of table string 490 up to two characters.
                // For input "AB", 2 minus 2 is 0, so nothing is taken and "AB" is stored. For
                // input "X", one character of the table string is placed in front of "X".
                this.kobra8Prefix = string.Concat(LookupConfigString(490).Substring(0, 2 - prefix.Length), prefix);
            }
        }

        public bool Kobra8ChangePrefix
        {
            get => 
                this.kobra8ChangePrefix;
            set => 
                this.kobra8ChangePrefix = value;
        }

        public int Kobra8PrefixIntAdd
        {
            get => 
                this.kobra8PrefixIntAdd;
            set => 
                this.kobra8PrefixIntAdd = value;
        }

        public bool Kobra8AddSectionAsObject
        {
            get => 
                this.kobra8AddSectionAsObject;
            set => 
                this.kobra8AddSectionAsObject = value;
        }

        /// <summary>
        /// Starts empty in the constructor and is stored exactly as given, with no path check.
        /// </summary>
        public string ExportXmlPath
        {
            get => 
                this.exportXmlPath;
            set => 
                this.exportXmlPath = value;
        }
    }
}
