/*
 * Imports objects, zones and users from a Kobra8 server through Kobra8Sdk and maps them into
 * ExObject, ExZone and ExUser records wrapped in an ImportResult. Server host and password reach
 * the single shared SDK instance only through SetServer and SetPassword, so these must be called
 * before an import if the defaults are not wanted. ImportAll reads full lists, while ImportSingle
 * resolves one object by number and reads only its zones and users. In both, any fetch that
 * returns null fails the whole import. Exceptions inside a fetch, including a failed Int32.Parse,
 * are caught and turned into null, and errors reach listeners through OnErrorImport on a
 * background task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.DBExchange.Interface;
using EVBEBEX.Kobra8NetSdk;
using EVBEBEX.Kobra8NetSdk.DataElements;


namespace EVBEBEX.DBExchange.Importers
{
    /// <summary>
    /// Setters that this importer has no use for accept their value, drop it and return this, so
    /// chained configuration calls still work.
    /// </summary>
    public class Kobra8 : IDataImporter
    {
        public String ServerHost { get; set; }
        public String Password { get; set; }

        /// <summary>
        /// Raised from a Task.Factory task rather than the calling thread, so handlers may run
        /// after the import call has already returned and must not rely on the caller's thread.
        /// </summary>
        public event EventHandler<Arguments.ErrorArgs> OnErrorImport;

        /// <summary>
        /// One SDK client for the lifetime of the instance; every fetch and TestConnection go
        /// through it, using whatever config the last SetServer or SetPassword pushed.
        /// </summary>
        private Kobra8Sdk kobraController;

        public Kobra8()
        {
            // Defaults are stored only in the properties; the constructor does not call
            // SetNewConfig, so the SDK receives them only once SetServer or SetPassword runs.
            // Assigning ServerHost or Password directly also skips that push.
            ServerHost = "127.0.0.1:80";
            Password = String.Empty;
            kobraController = new Kobra8Sdk();
            kobraController.ErrorHttp += KobraController_ErrorHttp;
        }

        private void KobraController_ErrorHttp(object o, string s)
        {
            // Forwards SDK HTTP errors under the category "HTTP ERROR" with the SDK's message,
            // without waiting for handlers.
            Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs("HTTP ERROR", s)));
        }

        /// <summary>
        /// These four ignore their argument; only server and password affect this importer.
        /// </summary>
        public IDataImporter SetDatabase(string value) { return this; }
        public IDataImporter SetFile(string value) { return this; }
        public IDataImporter SetLogin(string value) { return this; }
        public IDataImporter SetPort(Int32 value) { return this; }
        public IDataImporter SetServer(string value)
        {
            ServerHost = value;
            // Both values are sent together, so changing the server re-sends the password as
            // currently stored, and vice versa.
            kobraController.SetNewConfig(ServerHost, Password);
            return this;
        }
        public IDataImporter SetPassword(string value)
        {
            Password = value;
            kobraController.SetNewConfig(ServerHost, Password);
            return this;
        }

        public Boolean TestConnection()
        {
            return kobraController.TestConnection();
        }

        public ImportResult ImportAll()
        {
            DateTime startTime = DateTime.Now;
            // Three independent full reads; all run even when an earlier one has already returned
            // null.
            var objects = GetObjectsFromKobra8();
            var zones = GetZonesFromKobra8();
            var users = GetUsersFromKobra8();
            // A null list means that fetch failed or threw; one failure discards the other two
            // results, so partial data is never returned. Empty lists are not failures and produce
            // Success = true.
            if (objects == null || zones == null || users == null)
            {
                // The event carries an empty detail text; the failure reason is not passed on.
                Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs("Import", "")));
                var resultC = new ImportResult();
                resultC.Success = false;
                resultC.ErrorText = "Ошибка разбора пакета данных!";
                var endTimeC = DateTime.Now;
                // Time covers fetching and mapping, measured by wall-clock DateTime.Now.
                resultC.Time = endTimeC - startTime;
                return resultC;
            }
            // ListKey is always empty here; keys are not read, although each ExUser carries its
            // KeyNumber.
            var result = new ImportResult()
            {
                Success = true,
                Data = new DataExCollection()
                {
                    ListObject = objects,
                    ListZone = zones,
                    ListUser = users,
                    ListKey = new List<ExKey>()
                }
            };
            var endTime = DateTime.Now;
            result.Time = endTime - startTime;
            return result;
        }

        public ImportResult ImportSingle(string number)
        {
            DateTime startTime = DateTime.Now;
            // Each finder calls GetObject(number) on its own, so one single import makes three
            // object lookups; an unknown number makes all three return null and the import fails.
            var objects = FindObject(number);
            var zones = FindZone(number);
            var users = FindUser(number);
            if (objects == null || zones == null || users == null)
            {
                Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs("Import", "")));
                var resultC = new ImportResult();
                resultC.Success = false;
                resultC.ErrorText = "Ошибка разбора пакета данных!";
                var endTimeC = DateTime.Now;
                resultC.Time = endTimeC - startTime;
                return resultC;
            }
            // The one object is wrapped in a list so the result has the same shape as ImportAll's.
            var result = new ImportResult()
            {
                Success = true,
                Data = new DataExCollection()
                {
                    ListObject = new List<ExObject>() { objects },
                    ListZone = zones,
                    ListUser = users,
                    ListKey = new List<ExKey>()
                }
            };
            var endTime = DateTime.Now;
            result.Time = endTime - startTime;
            return result;
        }

        #region Internal Methods

        private List<ExObject> GetObjectsFromKobra8()
        {
            var result = new List<ExObject>();
            try
            {
                var objects = kobraController.GetObjects();
                if(objects != null)
                {
                    var objs = objects.ToArray();
                    foreach (var o in objs)
                    {
                        var exob = new ExObject()
                        {
                            Id = Int32.Parse(o.n_abs),
                            Number = o.number,
                            Type = o.objtnum,
                            Name = o.name,
                            City = o.addrcity,
                            Region = o.addrnp,
                            Adds = o.address
                        };
                        // Records with a non-positive Id or Number are skipped, e.g. Number "0012"
                        // parses to 12 and is kept, "0" is dropped. A non-numeric Number throws
                        // instead, and the catch then turns the whole list into null, failing
                        // ImportAll rather than skipping that record.
                        if((exob.Id > 0) && (Int32.Parse(exob.Number) > 0)) result.Add(exob);
                    }
                }
                else result = null;

            }
            catch { result = null; }
            return result;
        }

        private ExObject FindObject(string number)
        {
            ExObject result = null;
            try
            {
                var t = kobraController.GetObject(number);
                if (t != null)
                {
                    var tExR = new ExObject()
                    {
                        Id = Int32.Parse(t.n_abs),
                        Number = t.number,
                        Type = t.objtnum,
                        Name = t.name,
                        City = t.addrcity,
                        Region = t.addrnp,
                        Adds = t.address
                    };
                    result = tExR;
                }
                else return null;

                // Checks run after mapping; an n_abs or number that fails to parse throws and also
                // ends as null through the catch.
                if (result.Id <= 0) return null;
                if (Int32.Parse(result.Number) <= 0) return null;
            }
            catch { result = null; }
            return result;
        }

        /// <summary>
        /// Joins reference records with user records: for each reference, the user whose n_abs
        /// equals the reference's n_otvl supplies name, role, phones and address, while Id,
        /// ObjectID and KeyNumber come from the reference. References with no matching user are
        /// skipped; the match is a linear Find per reference.
        /// </summary>
        private List<ExUser> GetUsersFromKobra8()
        {
            var result = new List<ExUser>();
            try
            {
                var users = kobraController.GetUsers();
                var usersRef = kobraController.GetUserReferens();

                if (users!=null && usersRef != null)
                {
                    var uRK = usersRef.ToArray();
                    for (int j = 0; j < uRK.Length; j++)
                    {
                       // Matching is exact string equality, so an n_otvl of "07" does not find a
                       // user whose n_abs is "7".
                       var t =  users.Find(o => o.n_abs.Equals(uRK[j].n_otvl));
                        if(t!=null)
                        {
                            // Push is true only when lk equals that one-letter string exactly; any
                            // other value gives false, and a null lk throws, which nulls the whole
                            // list through the catch.
                            var exR = new ExUser()
                            {
                                Id = Int32.Parse(uRK[j].n_abs),
                                ObjectID = Int32.Parse(uRK[j].n_obj),
                                Role = t.dolznost,
                                Name = t.fio,
                                KeyNumber = uRK[j].numc,
                                PhoneMobile = t.phones,
                                PhoneHome = t.phoneh,
                                PhoneWork = t.phonew,
                                Adds = t.address,
                                Push = uRK[j].lk.Equals("Г")
                            };
                            // Both Id and ObjectID must be positive; a reference pointing at
                            // object 0 is dropped.
                            if ((exR.Id > 0) && (exR.ObjectID>0)) result.Add(exR);
                        }
                    }
                }
                else result = null;
            }
            catch { result = null; }
            return result;
        }

        /// <summary>
        /// Same join as GetUsersFromKobra8, but references are requested only for the object's
        /// n_abs, while GetUsers still loads every user to match against.
        /// </summary>
        private List<ExUser> FindUser(string number)
        {
            var result = new List<ExUser>();
            try
            {
                var tObj = kobraController.GetObject(number);
                // An unknown number returns null directly, which ImportSingle treats as a failure.
                if (tObj != null)
                {
                    var users = kobraController.GetUsers();
                    var usersRef = kobraController.GetUserReferens(tObj.n_abs);

                    if (users != null && usersRef != null)
                    {
                        var uRK = usersRef.ToArray();
                        for (int j = 0; j < uRK.Length; j++)
                        {
                            var t = users.Find(o => o.n_abs.Equals(uRK[j].n_otvl));
                            if (t != null)
                            {
                                var exR = new ExUser()
                                {
                                    Id = Int32.Parse(uRK[j].n_abs),
                                    ObjectID = Int32.Parse(uRK[j].n_obj),
                                    Role = t.dolznost,
                                    Name = t.fio,
                                    KeyNumber = uRK[j].numc,
                                    PhoneMobile = t.phones,
                                    PhoneHome = t.phoneh,
                                    PhoneWork = t.phonew,
                                    Adds = t.address,
                                    Push = uRK[j].lk.Equals("Г")
                                };
                                if ((exR.Id > 0) && (exR.ObjectID > 0)) result.Add(exR);
                            }
                        }
                    }
                    else result = null;
                }
                else return null;
            }
            catch { result = null; }
            return result;
        }

        /// <summary>
        /// Zone Number must parse as an integer; ObjectID is parsed from objabs but, unlike for
        /// users, its value is not checked.
        /// </summary>
        private List<ExZone> GetZonesFromKobra8()
        {
            var result = new List<ExZone>();
            try
            {
                var objects = kobraController.GetZones();
                if (objects != null)
                {
                    var objs = objects.ToArray();
                    foreach (var o in objs)
                    {
                        var exz = new ExZone()
                        {
                            Id = Int32.Parse(o.n_abs),
                            ObjectID = Int32.Parse(o.objabs),
                            Number = o.zone,
                            Name = o.desc
                        };
                        // Only Id and zone number are tested; a zone with ObjectID 0 is kept.
                        if ((exz.Id > 0) && Int32.Parse(exz.Number) > 0) result.Add(exz);
                    }
                }
                else result = null;
            }
            catch { result = null; }
            return result;
        }

        /// <summary>
        /// Resolves the number to an object first and asks GetZones for that object's n_abs, so the
        /// SDK returns only that object's zones; mapping and skip rules match GetZonesFromKobra8.
        /// </summary>
        private List<ExZone> FindZone(string number)
        {
            var result = new List<ExZone>();
            try
            {
                var t = kobraController.GetObject(number);
                if (t != null)
                {
                    var objects = kobraController.GetZones(t.n_abs);
                    if (objects != null)
                    {
                        var objs = objects.ToArray();
                        foreach (var o in objs)
                        {
                            var exz = new ExZone()
                            {
                                Id = Int32.Parse(o.n_abs),
                                ObjectID = Int32.Parse(o.objabs),
                                Number = o.zone,
                                Name = o.desc
                            };
                            if ((exz.Id > 0) && Int32.Parse(exz.Number) > 0) result.Add(exz);
                        }
                    }
                    else result = null;
                }
                else return null;
            }
            catch { result = null; }
            // An object with no zones yields an empty list, which still counts as success.
            return result;
        }

        #endregion
    }
}
