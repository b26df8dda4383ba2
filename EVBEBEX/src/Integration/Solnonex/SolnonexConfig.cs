using System;

namespace EVBEBEX.Integration.Solnonex
{
    /// <summary>
    /// Конфигурация взаимодействия с платформой SolnoNex
    /// </summary>
    public class SolnonexConfig
    {
        public SolnonexConfig(String host, String login, String password)
        {
            Host = host;
            Login = login;
            Password = password;
            IntervalPanicTest = 60;
            ObjectsLoadSize = 100;
            ObjectCacheSeconds = 300;
            HttpClientTimeout = TimeSpan.FromSeconds(30);
        }

        /// <summary>
        /// Базовый адрес веб-сервиса
        /// </summary>
        public String Host
        {
            // All properties are unvalidated auto-properties; the strings hold what the constructor
            // was given.
            get;
            set;
        }

        /// <summary>
        /// Имя пользователя
        /// </summary>
        public String Login
        {
            get;
            set;
        }

        /// <summary>
        /// Пароль пользователя
        /// </summary>
        public String Password
        {
            get;
            set;
        }

        /// <summary>
        /// Интервал опроса метода PanicTest
        /// </summary>
        public Int32 IntervalPanicTest
        {
            get;
            set;
        }

        /// <summary>
        /// Остановить процесс чтения событий, если вызов метода PanicTest вернул false
        /// </summary>
        public Boolean PanicTestAutoStop
        {
            // Left unset, this stays false.
            get;
            set;
        }

        /// <summary>
        /// Размер пачки объектов для чтения
        /// </summary>
        public Int32 ObjectsLoadSize
        {
            // Nothing here checks the range, so zero or a negative batch size is stored as given.
            get;
            set;
        }

        /// <summary>
        /// Время жизни кеша объектов
        /// </summary>
        public Int32 ObjectCacheSeconds
        {
            // This is stored as a plain integer count, and no conversion to TimeSpan happens in
            // this class.
            get;
            set;
        }

        /// <summary>
        /// Тайм-аут на выполнение запроса
        /// </summary>
        public TimeSpan HttpClientTimeout
        {
            // The constructor sets 30 seconds; the class assigns no other value of its
            // own.
            get;
            set;
        }
    }
}
