using System;
using System.Collections.Generic;

namespace EVBEBEX.DBExchange.Arguments
{
    /// <summary>
    /// Аргументы события "Ошибка"
    /// </summary>
    public class ErrorArgs : EventArgs
    {
        #region Поля и свойства
        /// <summary>
        /// Текст ошибки
        /// </summary>
        public String Message { get; private set; }
        /// <summary>
        /// Stack trace
        /// </summary>
        public String StackTrace { get; private set; }
        #endregion

        #region Конструктор
        /// <summary>
        /// Создание аргументов события в/с появления ошибки
        /// </summary>
        /// <param name="msg"> Сообщение об ошибке </param>
        /// <param name="trace"> Stack trace об ошибке </param>
        internal ErrorArgs( String msg, String trace = "" )
        {
            // Both values are stored as given; a null msg stays null, since the constructor does
            // no check.
            Message    = msg;
            // The trace defaults to an empty string, so errors raised without one report an empty
            // StackTrace rather than null.
            StackTrace = trace;
        }
        #endregion
    }
}
