// Stand-in for the AppNetConfiguration library, which no package registry serves: only the members
// this program calls. A settings class derives from AppNetConfig; its public properties are kept
// in a JSON file through Newtonsoft.Json.
using System;
using System.IO;
using System.Threading;
using AppNetConfiguration.Providers;
using Newtonsoft.Json;

namespace AppNetConfiguration
{
    public abstract class AppNetConfig
    {
        protected bool initialized;
        private int waitInterval = Timeout.Infinite;
        private IConfigProvider provider;
        private readonly object writeLock = new object();

        protected abstract IConfigProvider OnCreateDefaultProvider();

        public void SetWaitInterval(int milliseconds)
        {
            waitInterval = milliseconds;
        }

        /// <summary>
        /// Reads the stored values over the current ones; null takes the default provider.
        /// </summary>
        public void Initialize(IConfigProvider configProvider)
        {
            provider = configProvider ?? OnCreateDefaultProvider();
            provider.Read(this);
            initialized = true;
        }

        /// <summary>
        /// Writes every public setting, waiting at most the wait interval for a write in progress.
        /// </summary>
        public void WriteAwait()
        {
            if (!Monitor.TryEnter(writeLock, waitInterval))
                return;
            try
            {
                provider.Write(this);
            }
            finally
            {
                Monitor.Exit(writeLock);
            }
        }
    }
}

namespace AppNetConfiguration.Providers
{
    public interface IConfigProvider
    {
        void Read(object config);

        void Write(object config);
    }

    public class JsonConfigProvider<T> : IConfigProvider
    {
        private string path = string.Empty;
        private string fileName = typeof(T).Name + ".json";

        public JsonConfigProvider<T> SetPath(string value)
        {
            path = value;
            return this;
        }

        public JsonConfigProvider<T> SetFileName(string value)
        {
            fileName = value;
            return this;
        }

        private string FullName => Path.Combine(path, fileName);

        public void Read(object config)
        {
            if (File.Exists(FullName))
                JsonConvert.PopulateObject(File.ReadAllText(FullName), config);
        }

        public void Write(object config)
        {
            File.WriteAllText(FullName, JsonConvert.SerializeObject(config, Formatting.Indented));
        }
    }
}
