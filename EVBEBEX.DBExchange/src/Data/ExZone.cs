using System;

namespace EVBEBEX.DBExchange.Data
{
    /// <summary>
    /// Класс "Шлейф Подсистема 'Охранная сигнализация'"
    /// </summary>
    public class ExZone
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
        public String SectionNumber { get; set; }
        /// <summary>
        /// Номер шлейфа
        /// </summary>
        public String Number { get; set; }
        /// <summary>
        /// Название шлейфа
        /// </summary>
        public String Name { get; set; }
        #endregion

        #region Конструктор
        /// <summary>
        /// Инициализация
        /// </summary>
        public ExZone()
        {
            // -1 marks the zone and its site as unset until the record is filled.
            Id               = -1;
            ObjectID         = -1;
            ObjectNumber     = String.Empty;
            // Unlike ExSection.Number, the section and zone numbers here are strings, so they
            // start empty rather than -1 and are compared as text, not as numbers.
            SectionNumber    = String.Empty;
            Number           = String.Empty;
            Name             = String.Empty;
        }
        #endregion
    }
}
