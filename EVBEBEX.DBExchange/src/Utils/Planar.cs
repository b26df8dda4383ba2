using System;
using System.Data;
using System.Linq;
using System.Text;

namespace EVBEBEX.DBExchange.Utils
{
    class Planar
    {
        /// <summary>
        /// Возвращает город объекта
        /// </summary>
        public static string ObjectCity(byte[] config)
        {
            // Bytes at offsets 10–29 (Skip 10, Take 20) are read, zero padding is removed, and the
            // rest is decoded with the system's default code page.
            return Encoding.Default.GetString
                (config
                .Skip(10)
                .Take(20)
                .Where(o=>o != 0)
                .ToArray());
        }

        /// <summary>
        /// Возвращает район объекта
        /// </summary>
        public static string ObjectRegion(byte[] config)
        {
            // Offsets 41–65 (Skip 41, Take 25), with zero bytes removed.
            return Encoding.Default.GetString
                (config
                .Skip(41)
                .Take(25)
                .Where(o => o != 0)
                .ToArray());
        }

        /// <summary>
        /// Возвращает улицу объекта
        /// </summary>
        public static string ObjectStreet(byte[] config)
        {
            // Offsets 66–100 (Skip 66, Take 35), with zero bytes removed.
            return Encoding.Default.GetString
                (config
                .Skip(66)
                .Take(35)
                .Where(o => o != 0)
                .ToArray());
        }

        /// <summary>
        /// Возвращает номер дома объекта
        /// </summary>
        public static string ObjectBuildNum(byte[] config)
        {
            // Offsets 269–278 (Skip 269, Take 10), with zero bytes removed; the apartment number
            // starts at 279.
            return Encoding.Default.GetString
                (config
                .Skip(269)
                .Take(10)
                .Where(o => o != 0)
                .ToArray());
        }

        /// <summary>
        /// Возвращает номер апартамента объекта
        /// </summary>
        public static string ObjectApartamentsNum(byte[] config)
        {
            // Everything from offset 279 to the end of the record, with zero bytes removed.
            return Encoding.Default.GetString
                (config
                .Skip(279)
                .Where(o => o != 0)
                .ToArray());
        }

        /// <summary>
        /// Возвращает номер объекта
        /// </summary>
        public static int ObjectNum(byte[] config)
        {
            // Offsets 160–163 are read. BitConverter throws if fewer than 4 bytes remain in the
            // record.
            var bytes = config
                .Skip(160)
                .Take(4)
                .ToArray();
            Array.Reverse(bytes);
            // The reversed bytes are read by BitConverter in the machine's byte order.
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// Возвращает номер раздела
        /// </summary>
        public static int SectionNum(byte[] config)
        {
            // Offsets 12–13 are read, and at least 2 bytes are needed there.
            var bytes = config
                .Skip(12)
                .Take(2)
                .ToArray();
            Array.Reverse(bytes);
            return BitConverter.ToInt16(bytes, 0);
        }

        /// <summary>
        /// Возвращает номер зоны
        /// </summary>
        public static int ZoneNum(byte[] config)
        {
            // Every byte from offset 10 onward is taken and reversed, so ToInt16 reads the last two
            // bytes of the record.
            var bytes = config
                .Skip(10)
                .ToArray();
            Array.Reverse(bytes);
            return BitConverter.ToInt16(bytes, 0);
        }

        /// <summary>
        /// Возвращает Имя Фамилию и Отчество пользователя
        /// </summary>
        public static string GetUserName(DataRow row)
        {
            // The three parts are joined with single spaces and only the ends are trimmed. An
            // empty middle part leaves a double space, so "A", "", "C" becomes "A  C".
            var name = $"{row["NAME"].ToString().Trim()} {row["NAME2"].ToString().Trim()} {row["NAME3"].ToString().Trim()}".Trim();
            // When all three name parts are blank, the login name is used instead.
            if (string.IsNullOrWhiteSpace(name))
                return row["USERNAME"].ToString();
            return name;
        }

        /// <summary>
        /// Имеющиеся телефоны
        /// </summary>
        public static string[] GetPhones(string phones)
        {
            // Splits on spaces or semicolons, drops empty pieces and keeps at most three numbers.
            // A null string throws.
            return phones
                .Split(new string[] { " ", ";" }, StringSplitOptions.RemoveEmptyEntries)
                .Take(3)
                .ToArray();
        }
    }
}
