namespace EVBEBEX.DBExchange.Helper
{
    /// <summary>
    /// Texts of the Andromeda importer's errors; AccessCode joins a response type to its message.
    /// </summary>
    public static class SessionStatus
    {
        public const string Failed = "Не удалось выполнить импорт Andromeda";
        public const string AccessCode = ", код ответа: ";
    }
}
