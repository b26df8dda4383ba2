using System;

namespace EVBEBEX.DBExchange.Data
{
    /// <summary>
    /// Класс "Пользователь"
    /// </summary>
    public class ExUser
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
        /// Наименование
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// Роль
        /// </summary>
        public String Role { get; set; }
        /// <summary>
        /// Ключ доступа
        /// </summary>
        public String KeyNumber { get; set; }
        /// <summary>
        /// Телефон мобильный
        /// </summary>
        public String PhoneMobile { get; set; }
        /// <summary>
        /// Телефон рабочий
        /// </summary>
        public String PhoneWork { get; set; }
        /// <summary>
        /// Телефон домашний
        /// </summary>
        public String PhoneHome { get; set; }
        /// <summary>
        /// Адрес
        /// </summary>
        public String Adds { get; set; }
        /// <summary>
        /// Признак заполнения push-уведомлений
        /// </summary>
        public Boolean Push { get; set; }
        #endregion

        #region Конструктор
        /// <summary>
        /// Инициализация
        /// </summary>
        public ExUser()
        {
            // Id and ObjectID start at -1 to mark the user as not yet bound to a stored record or
            // a site.
            Id           = -1;
            ObjectID     = -1;
            // Every text field starts empty rather than null, so a user built without phones, key
            // or address still passes empty strings through the exchange.
            ObjectNumber = String.Empty;
            Name         = String.Empty;
            Role         = String.Empty;
            KeyNumber    = String.Empty;
            PhoneMobile  = String.Empty;
            PhoneWork    = String.Empty;
            // Push is not set here and keeps the Boolean default false, so push notifications
            // count as unfilled until a caller sets them.
            PhoneHome    = String.Empty;
            Adds         = String.Empty;
        }
        #endregion
    }
}
