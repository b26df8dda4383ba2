namespace EVBEBEX.DBExchange.Properties
{
    /// <summary>
    /// Texts of the XML importer's results and errors.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Getter properties: each read gives the same fixed text, with no resource lookup or
        /// culture fallback.
        /// </summary>
        internal static string ImportAllErrorKey => "Не удалось импортировать XML файл";
        /// <summary>
        /// Text for a request to import one object, which the XML importer does not support.
        /// </summary>
        internal static string ImportSingleError => "Импорт одного объекта из XML файла не поддерживается";
        internal static string ErrorFile => "Ошибка файла";
        internal static string ErrorFileNotFound => "Файл не найден";
        internal static string ErrorCommon => "Ошибка";
        internal static string ErrorLoadFile => "Не удалось загрузить файл";
        internal static string ErrorImportObject => "Ошибка импорта объектов";
        internal static string ErrorImportUser => "Ошибка импорта пользователей";
        internal static string ErrorImportSection => "Ошибка импорта разделов";
        internal static string ErrorImportZone => "Ошибка импорта зон";
    }
}
