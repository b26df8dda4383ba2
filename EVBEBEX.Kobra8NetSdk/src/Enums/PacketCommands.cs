namespace EVBEBEX.Kobra8NetSdk.Enums
{
    public enum PacketCommands
    {
        /// <summary>
        /// The numeric values are sent in requests, so keep them unchanged.
        /// </summary>
        d_table = 0, //Запрос таблицы - получить информацию для синхронизации баз данных.
        d_setobsl = 1,
        s_writesystem = 2,
    }
}
