/*
 * Decodes fields from a fixed-layout byte record, and also builds a contract number from a DataRow
 * and phone numbers from a string. Each reader casts its object argument directly, so an argument
 * of the wrong type throws InvalidCastException. Text fields are decoded with Encoding.Default
 * after zero bytes are removed. Numeric fields are read with BitConverter in machine byte order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BufferDecoding
{
    internal class BufferFieldParser
    {
        public static string ReadCity(object o)
        {
            // Takes bytes 10 to 29 and drops every zero byte, not only trailing padding, so a zero
            // in the middle of the field is removed rather than ending the text.
            return Encoding.Default.GetString(((IEnumerable<byte>)o).Skip(10).Take(20).Where(b => b != 0).ToArray<byte>());
        }

        public static string ReadRegion(object o)
        {
            return Encoding.Default.GetString(((IEnumerable<byte>)o).Skip(41).Take(25).Where(b => b != 0).ToArray<byte>());
        }

        public static string ReadStreet(object o)
        {
            return Encoding.Default.GetString(((IEnumerable<byte>)o).Skip(66).Take(35).Where(b => b != 0).ToArray<byte>());
        }

        public static string ReadBuildingNumber(object o)
        {
            return Encoding.Default.GetString(((IEnumerable<byte>)o).Skip(269).Take(10).Where(b => b != 0).ToArray<byte>());
        }

        public static string ReadApartmentNumber(object o)
        {
            // Has no length limit: it reads from byte 279 to the end of the record.
            return Encoding.Default.GetString(((IEnumerable<byte>)o).Skip(279).Where(b => b != 0).ToArray<byte>());
        }

        public static int ReadObjectNumber(object o)
        {
            byte[] array = ((IEnumerable<byte>)o).Skip(160).Take(4).ToArray<byte>();
            // Reads bytes 160 to 163. If the record is shorter than 164 bytes, fewer than four
            // bytes come back and BitConverter throws.
            return BitConverter.ToInt32(array, 0);
        }

        public static int ReadSectionNumber(object o)
        {
            byte[] array = ((IEnumerable<byte>)o).Skip(12).Take(2).ToArray<byte>();
            return BitConverter.ToInt16(array, 0);
        }

        public static int ReadZoneNumber(object o)
        {
            // Only the first two of the remaining bytes are used, which are bytes 10 and 11.
            byte[] array = ((IEnumerable<byte>)o).Skip(10).ToArray<byte>();
            return BitConverter.ToInt16(array, 0);
        }

        public static string ReadContractNumber(object o)
        {
            // Joins the three parts with hyphens; for example, "12", "A" and "7" give "12-A-7".
            string text = (((DataRow)o)["Contract1"].ToString().Trim() + "-" + ((DataRow)o)["Contract2"].ToString().Trim() + "-" + ((DataRow)o)["Contract3"].ToString().Trim()).Trim();
            if (string.IsNullOrWhiteSpace(text))
            {
                return ((DataRow)o)["ContractNo"].ToString();
            }
            return text;
        }

        public static string[] ReadPhones(object o)
        {
            // Pieces are not trimmed, so "1, 2" yields "1" and " 2". Only the first three pieces
            // are kept.
            return ((string)o).Split(new string[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries).Take(3).ToArray<string>();
        }
    }
}
