using System;

namespace EVBEBEX.DBExchange.Data
{
    /// <summary>
    /// Класс "Секция Подсистема 'Охранная сигнализация'"
    /// </summary>
    public class ExSection
    {
        #region Поля и свойства
        /// <summary>
        /// Id объекта
        /// </summary>
        public Int32 Id { get; set; }
        /// <summary>
        /// Id объекта
        /// </summary>
        public Int32 ObjectID { get; set; }
        /// <summary>
        /// Номер объекта
        /// </summary>
        public String ObjectNumber { get; set; }
        /// <summary>
        /// Номер секции
        /// </summary>
        public Int32 Number { get; set; }
        /// <summary>
        /// Название секции
        /// </summary>
        public String Name { get; set; }
        #endregion

        #region Конструктор
        /// <summary>
        /// Инициализация
        /// </summary>
        public ExSection()
        {
            // -1 marks the record as unset, so a stored or received object is told apart from a
            // fresh one by Id and ObjectID being zero or more.
            Id = -1;
            ObjectID = -1;
            // Strings start empty rather than null, so readers of a fresh record can compare or
            // concatenate them without null checks.
            ObjectNumber = String.Empty;
            Number       = -1;
            Name             = String.Empty;
        }
        #endregion
    }
}
