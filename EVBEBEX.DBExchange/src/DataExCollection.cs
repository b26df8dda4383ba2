/*
 * Groups exchanged records by the object they belong to. The collection holds five separate lists:
 * objects, sections, zones, keys and users. The constructor creates them empty, and callers fill
 * or replace them through the properties. BuildDataList walks every object and gathers, from each
 * of the other four lists, the records whose ObjectID equals the object's Id or whose ObjectNumber
 * string equals its Number. TryGetFirst applies the same matching to the first object only,
 * through Object-typed static helpers, and reports failure instead of throwing.
 */
using EVBEBEX.DBExchange.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVBEBEX.DBExchange
{
    public partial class DataExCollection
    {
        /// <summary>
        /// The setter accepts null. A null ListObject makes both BuildDataList and TryGetFirst
        /// throw, while a null in any other list makes BuildDataList throw and TryGetFirst return
        /// false.
        /// </summary>
        private List<ExObject> _listObject;

        public List<ExObject> ListObject
        {
            get
            {
                return _listObject;
            }
            set
            {
                _listObject = value;
            }
        }

        private List<ExSection> _listSection;

        public List<ExSection> ListSection
        {
            get
            {
                return _listSection;
            }
            set
            {
                _listSection = value;
            }
        }

        private List<ExZone> _listZone;

        public List<ExZone> ListZone
        {
            get
            {
                return _listZone;
            }
            set
            {
                _listZone = value;
            }
        }

        private List<ExKey> _listKey;

        public List<ExKey> ListKey
        {
            get
            {
                return _listKey;
            }
            set
            {
                _listKey = value;
            }
        }

        private List<ExUser> _listUser;

        public List<ExUser> ListUser
        {
            get
            {
                return _listUser;
            }
            set
            {
                _listUser = value;
            }
        }

        public DataExCollection()
        {
            _listObject = new List<ExObject>();
            _listSection = new List<ExSection>();
            _listZone = new List<ExZone>();
            _listKey = new List<ExKey>();
            _listUser = new List<ExUser>();
            // Runs only after all five lists exist, so whatever the partial method does with the
            // collection sees empty, non-null lists.
            xkGpcA2frldQTGAXGo(this);
        }

        partial void xkGpcA2frldQTGAXGo(DataExCollection collection);

        public List<DataExCollectionItem> BuildDataList()
        {
            var items = new List<DataExCollectionItem>();
            // Each loop walks a ToArray snapshot rather than the live list. The work grows as
            // objects × (sections + zones + keys + users) comparisons.
            foreach (ExObject o in ListObject.ToArray())
            {
                var entry = new DataExCollectionItem()
                {
                    MainObject = o
                };
                foreach (ExSection section in ListSection.ToArray())
                {
                    // A record matches on either key. For an object with Id 5 and Number "A1", a
                    // section with ObjectID 5 and ObjectNumber "B7" matches by Id, and one with
                    // ObjectID 0 and ObjectNumber "A1" matches by number. The string comparison is
                    // ordinal and case-sensitive. A null ObjectNumber throws here unless the Id
                    // already matched, because || short-circuits. A record that matches several
                    // objects is added to each of them.
                    if (section.ObjectID == o.Id || section.ObjectNumber.Equals(o.Number))
                    {
                        entry.ListSection.Add(section);
                    }
                }
                foreach (ExZone zone in ListZone.ToArray())
                {
                    if (zone.ObjectID == o.Id || zone.ObjectNumber.Equals(o.Number))
                    {
                        entry.ListZone.Add(zone);
                    }
                }
                foreach (ExKey key in ListKey.ToArray())
                {
                    if (key.ObjectID == o.Id || key.ObjectNumber.Equals(o.Number))
                    {
                        entry.ListKey.Add(key);
                    }
                }
                foreach (ExUser user in ListUser.ToArray())
                {
                    if (user.ObjectID == o.Id || user.ObjectNumber.Equals(o.Number))
                    {
                        entry.ListUser.Add(user);
                    }
                }
                // Adds exactly one entry per object, in ListObject order, even when no record
                // matched it.
                items.Add(entry);
            }
            return items;
        }

        public Boolean TryGetFirst(out DataExCollectionItem item)
        {
            // The count check sits outside the try, so a null ListObject throws instead of
            // returning false. An empty list returns false with item set to null.
            if (CountObjects(ListObject) > 0)
            {
                // Any exception raised while matching is swallowed and falls through to the false
                // result, for example from a null list or a null number paired with a non-matching
                // Id.
                try
                {
                    ExObject o = ListObject[0];
                    DataExCollectionItem first = new DataExCollectionItem();
                    SetMainObject(first, o);

                    // From here on the steps mirror one pass of BuildDataList's outer loop, but
                    // each access goes through the helpers below.
                    ExSection[] sections = (ExSection[])ToSectionArray(ListSection);
                    for (Int32 i = 0; i < sections.Length; i++)
                    {
                        ExSection section = sections[i];
                        if (GetSectionObjectId(section) == GetObjectId(o) || NumbersEqual(GetSectionObjectNumber(section), GetObjectNumber(o)))
                        {
                            first.ListSection.Add(section);
                        }
                    }

                    ExZone[] zones = (ExZone[])ToZoneArray(ListZone);
                    for (Int32 i = 0; i < zones.Length; i++)
                    {
                        ExZone zone = zones[i];
                        if (GetZoneObjectId(zone) == GetObjectId(o) || NumbersEqual(GetZoneObjectNumber(zone), GetObjectNumber(o)))
                        {
                            first.ListZone.Add(zone);
                        }
                    }

                    ExKey[] keys = (ExKey[])ToKeyArray(ListKey);
                    for (Int32 i = 0; i < keys.Length; i++)
                    {
                        ExKey key = keys[i];
                        if (GetKeyObjectId(key) == GetObjectId(o) || NumbersEqual(GetKeyObjectNumber(key), GetObjectNumber(o)))
                        {
                            first.ListKey.Add(key);
                        }
                    }

                    ExUser[] users = (ExUser[])ToUserArray(ListUser);
                    for (Int32 i = 0; i < users.Length; i++)
                    {
                        ExUser user = users[i];
                        if (GetUserObjectId(user) == GetObjectId(o) || NumbersEqual(GetUserObjectNumber(user), GetObjectNumber(o)))
                        {
                            first.ListUser.Add(user);
                        }
                    }

                    // item is assigned only after all four scans finish, so a failure never hands
                    // the caller a partly filled entry.
                    item = first;
                    return true;
                }
                catch
                {
                }
            }
            item = null;
            return false;
        }

        /// <summary>
        /// Called outside TryGetFirst's try, so a null argument or one that is not a
        /// List&lt;ExObject&gt; propagates to the caller.
        /// </summary>
        internal static Int32 CountObjects(Object o)
        {
            return ((List<ExObject>)o).Count;
        }

        internal static void SetMainObject(Object o, Object s)
        {
            ((DataExCollectionItem)o).MainObject = (ExObject)s;
        }

        /// <summary>
        /// This helper and those after it cast their Object argument to the concrete type they
        /// expect. A wrong type throws InvalidCastException, which TryGetFirst's catch turns into
        /// false.
        /// </summary>
        internal static Object ToSectionArray(Object o)
        {
            return ((List<ExSection>)o).ToArray();
        }

        internal static Int32 GetSectionObjectId(Object o)
        {
            return ((ExSection)o).ObjectID;
        }

        internal static Int32 GetObjectId(Object o)
        {
            return ((ExObject)o).Id;
        }

        internal static Object GetSectionObjectNumber(Object o)
        {
            return ((ExSection)o).ObjectNumber;
        }

        internal static Object GetObjectNumber(Object o)
        {
            return ((ExObject)o).Number;
        }

        /// <summary>
        /// Uses ordinal string equality. A null left value throws NullReferenceException, while a
        /// null right value just yields false.
        /// </summary>
        internal static Boolean NumbersEqual(Object left, Object right)
        {
            return ((String)left).Equals((String)right);
        }

        internal static Object ToZoneArray(Object o)
        {
            return ((List<ExZone>)o).ToArray();
        }

        internal static Int32 GetZoneObjectId(Object o)
        {
            return ((ExZone)o).ObjectID;
        }

        internal static Object GetZoneObjectNumber(Object o)
        {
            return ((ExZone)o).ObjectNumber;
        }

        internal static Object ToKeyArray(Object o)
        {
            return ((List<ExKey>)o).ToArray();
        }

        internal static Int32 GetKeyObjectId(Object o)
        {
            return ((ExKey)o).ObjectID;
        }

        internal static Object GetKeyObjectNumber(Object o)
        {
            return ((ExKey)o).ObjectNumber;
        }

        /// <summary>
        /// Returns a copy, like the other To...Array helpers, so TryGetFirst's loop is unaffected
        /// by changes made to ListUser afterwards.
        /// </summary>
        internal static Object ToUserArray(Object o)
        {
            return ((List<ExUser>)o).ToArray();
        }

        internal static Int32 GetUserObjectId(Object o)
        {
            return ((ExUser)o).ObjectID;
        }

        internal static Object GetUserObjectNumber(Object o)
        {
            return ((ExUser)o).ObjectNumber;
        }
    }
}
