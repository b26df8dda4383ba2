/*
 * Defines numeric system-type codes and one shared list pairing each code with a display name, so
 * callers can look a code up or fill a selection list.
 */
namespace DBExchange.Setting
{
    using System;
    using System.Collections.Generic;

    using EVBEBEX.Kobra8NetSdk;

    public static class Kobra8AddSystemType
    {
        public const int  TYPE_AUTONOM = 10;

        public const int TYPE_LCCPM = 16;

        public const int TYPE_ADEMCO = 18;

        public const int TYPE_200P   = 24;
        public const int TYPE_200RD   = 22;
        public const int TYPE_202P   = 25;

        /// <summary>
        /// Holds one code-to-name pair; the parameterless constructor leaves Index at 0 and Name
        /// null.
        /// </summary>
        public class CollectionItem
        {
            public CollectionItem() { }
            public CollectionItem(int id, string name) { this.Index = id; this.Name = name; }
            public int Index { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Entries keep their written order, not numeric order, so TYPE_200RD (22) comes after
        /// TYPE_200P (24).
        /// </summary>
        public static List<CollectionItem>  Collection = new List<CollectionItem>(6)
        {
            new CollectionItem(TYPE_AUTONOM,"40-10中心"),
            new CollectionItem(TYPE_LCCPM,"40-16中心"),
            new CollectionItem(TYPE_ADEMCO,"40-18中心"),
            new CollectionItem(TYPE_200P,"200-50中心"),
            new CollectionItem(TYPE_200RD,"200-52中心"),
            new CollectionItem(TYPE_202P,"202-30中心"),
        };
    }
}
