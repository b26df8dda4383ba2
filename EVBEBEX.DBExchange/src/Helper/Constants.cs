namespace EVBEBEX.DBExchange
{
    /// <summary>
    /// Texts of the SolnoNex importer's errors.
    /// </summary>
    public static class Constants
    {
        public const string LoginFailed = "Не удалось войти в SolnoNex или получить его объекты";
        public const string NoDataError = "Нет данных для импорта";
        public const string HasMessage = "Сервер SolnoNex вернул сообщение об ошибке";
        public const string ClientUnavailable = "Клиент SolnoNex недоступен";
        /// <summary>
        /// AnotherError carries the no-connection text, not a generic error text.
        /// </summary>
        public const string AnotherError = "Нет подключения к серверу SolnoNex";
    }
}
