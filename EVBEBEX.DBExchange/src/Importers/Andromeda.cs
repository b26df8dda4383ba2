/*
 * Imports security sites with their sections, zones and users from a remote server through
 * AndromedaClient, and maps them into a DataExCollection using the RecordMapper parse methods.
 * ImportAll pages through every site and drops those with a blank name or no account number. It
 * then asks the server for each remaining site's sections, zones and users; ImportSingle does the
 * same for one site fetched by number. The Set methods configure host, port and API key
 * beforehand, because each client is built from those properties at the moment it is created.
 * Failures raise OnErrorImport on a background task and return an ImportResult with Success false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EVBEBEX.AndromedaNetSdk;
using EVBEBEX.AndromedaNetSdk.Models;
using EVBEBEX.DBExchange.Arguments;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.DBExchange.Helper;
using EVBEBEX.DBExchange.Interface;
using RecordMapper = EVBEBEX.DBExchange.Utils.Andromeda;

namespace EVBEBEX.DBExchange.Importers
{
    /// <summary>
    /// Implements IDataImporter as a builder: the Set methods return the same instance, so calls
    /// can be chained before an import.
    /// </summary>
    public class Andromeda : IDataImporter
    {
        /// <summary>
        /// Raised from a thread-pool task, so handlers run on another thread and may run after the
        /// import method has already returned.
        /// </summary>
        public event EventHandler<ErrorArgs> OnErrorImport;

        public string ApiKey { get; set; } = "";
        public string ServerHost { get; set; } = @"203.0.113.10";
        public int ServerPort { get; set; } = 9002;


        /// <summary>
        /// Each read creates a new client from the current host, port and API key, so settings
        /// changed between calls take effect on the next read; the list helpers read it once and
        /// pass that client to every per-site call.
        /// </summary>
        private AndromedaClient GetDevice => new AndromedaClient($"http://{ServerHost}:{ServerPort}", ApiKey);
        
        /// <inheritdoc />
        public ImportResult ImportAll()
        {
            var time = DateTime.Now;
            var securityObject = GetObjectList();
            
            var listObject = RecordMapper.ParseObjects(securityObject);
            var listSection = GetSectionList(securityObject);
            var listZone = GetZoneList(securityObject);
            var listUser = GetUserList(securityObject);
            // Cleared only after sections, zones and users have been fetched, because those calls
            // iterate this list; clearing earlier would yield empty child lists.
            securityObject.Clear();

            // The fetch helpers return an empty list rather than null when a server request fails.
            // A failed child request therefore still gives Success true with fewer records, and
            // this branch only catches a null from ParseObjects or a helper.
            if (listObject is null || listSection is null || listZone is null || listUser is null)
            {
                OnError();
                var resultError = new ImportResult
                {
                    Success = false,
                    ErrorText = SessionStatus.Failed,
                };
                resultError.Time = DateTime.Now - time;
                return resultError;
            }

            var result = new ImportResult
            {
                Success = true,
                Data = new DataExCollection
                {
                    ListObject = listObject,
                    ListSection = listSection,
                    ListZone = listZone,
                    ListKey = new List<ExKey>(),
                    ListUser = listUser
                }
            };
            
            result.Time = DateTime.Now - time;
            return result;
        }

        private void OnError(string text = SessionStatus.Failed)
        {
            // StartNew does not wait, so the import goes on without knowing whether a handler ran;
            // the second ErrorArgs argument is always empty.
            Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(text, "")));
        }

        /// <inheritdoc />
        public ImportResult ImportSingle(string number)
        {
            var time = DateTime.Now;
            var securityObject = GetObject(number);
            // As on the bulk path, a site without an account number is not imported.
            if (securityObject is null || securityObject.AccountNumber is null)
            {
                OnError();
                var resultError = new ImportResult
                {
                    Success = false,
                    ErrorText = SessionStatus.Failed,
                };
                resultError.Time = DateTime.Now - time;
                return resultError;
            }
                
            // On the single-object path the name is not filtered; ParseObject gives null for a
            // blank name.
            var @object = RecordMapper.ParseObject(securityObject);
            // These single-site calls pass no client, so each one builds its own through
            // GetDevice.
            var listSection = GetSectionList(securityObject);
            var listZone = GetZoneList(securityObject);
            var listUser = GetUserList(securityObject);

            if (@object is null || listSection is null || listZone is null || listUser is null)
            {
                OnError();
                var resultError = new ImportResult
                {
                    Success = false,
                    ErrorText = SessionStatus.Failed,
                };
                resultError.Time = DateTime.Now - time;
                return resultError;
            }

            var result = new ImportResult
            {
                Success = true,
                Data = new DataExCollection
                {
                    ListObject = new List<ExObject>{@object},
                    ListSection = listSection,
                    ListZone = listZone,
                    ListKey = new List<ExKey>(),
                    ListUser = listUser
                }
            };
            
            result.Time = DateTime.Now - time;
            return result;
        }

        /// <inheritdoc />
        public IDataImporter SetDatabase(string value)
        {
            // Database, file and login have no meaning for this source, so the value is ignored
            // and the instance is returned unchanged.
            return this;
        }

        /// <inheritdoc />
        public IDataImporter SetFile(string value)
        {
            return this;
        }

        /// <inheritdoc />
        public IDataImporter SetLogin(string value)
        {
            return this;
        }

        /// <inheritdoc />
        public IDataImporter SetPassword(string value)
        {
            // The password slot carries the API key that every client built by GetDevice is given.
            ApiKey = value;
            return this;
        }

        /// <inheritdoc />
        public IDataImporter SetPort(int value)
        {
            ServerPort = value;
            return this;
        }

        /// <inheritdoc />
        public IDataImporter SetServer(string value)
        {
            ServerHost = value;
            return this;
        }

        /// <inheritdoc />
        public bool TestConnection()
        {
            // Blocks on the first page of sites; any non-OK result counts as a failed connection,
            // and its message is passed to OnErrorImport.
            var response = GetDevice.GetObjects().GetAwaiter().GetResult();
            if (response.Type != ApiResult.ResultType.OK)
            {
                OnError(response.Message);
                return false;
            }
            
            return true;
        }

        private List<SecurityObject> GetObjectList()
        {
            var result = new List<SecurityObject>(200);
            var device = GetDevice;
            // The first call passes no start value; each later call passes result.Count+1. For
            // example, after a first page of 100 sites the next request is GetObjects(101).
            var response = device.GetObjects().Result;
            if (response.Type == ApiResult.ResultType.OK)
                while (response.Type == ApiResult.ResultType.OK && response is ApiResult<IEnumerable<SecurityObject>> objectResult &&
                       objectResult.Data.Count() > 0)
                {
                    result.AddRange(objectResult.Data);
                    // Waits 100 ms before each next page request.
                    Thread.Sleep(100);
                    response = device.GetObjects(result.Count+1).Result;
                }
            else
                OnError(response.Type + SessionStatus.AccessCode + response.Message);
            
            // After this filter every returned site has a non-blank name and an AccountNumber,
            // which the section, zone and user helpers read through .Value without a null check.
            result.RemoveAll(o => String.IsNullOrWhiteSpace(o.Name) || o.AccountNumber == null);
            return result;
        }

        private SecurityObject GetObject(string number)
        {
            var response = GetDevice.GetObject(number).Result;
            if (response.Type != ApiResult.ResultType.OK)
            {
                OnError(response.Type + SessionStatus.AccessCode + response.Message);
                return null;
            }
            
            // A non-OK response raises an event here and ImportSingle raises a second one for the
            // null. An OK response of another type or without data returns null, and only
            // ImportSingle reports it.
            if (response is ApiResult<SecurityObject> objectResult && objectResult.Data != null)
                return objectResult.Data;
            
            return null;
        }

        /// <summary>
        /// Collects the sections of all sites with one shared client; a site whose request fails
        /// adds nothing, but the other sites still contribute.
        /// </summary>
        private List<ExSection> GetSectionList(List<SecurityObject> list)
        {
            var device = GetDevice;
            var sectionList = new List<ExSection>();
            foreach (var @object in list)
                sectionList.AddRange(GetSectionList(@object, device));
            return sectionList;
        }

        private List<ExSection> GetSectionList(SecurityObject @object, AndromedaClient device = null)
        {
            var sectionList = new List<ExSection>(20);
            if(device == null)
                device = GetDevice;
            // Requests are made with the server's Id, while the mapped records are keyed by the
            // site's AccountNumber.
            var response = device.GetParts(@object.Id).Result;
            if (response.Type == ApiResult.ResultType.OK)
            {
                if (response is ApiResult<IEnumerable<PartObject>> sectionResult && sectionResult.Data.Count() > 0)
                {
                    foreach (var section in sectionResult.Data)
                    {
                        // Unlike the zone and user mapping, an exception thrown here is not caught
                        // and propagates out of the import method.
                        var result = RecordMapper.ParseSection(@object.AccountNumber.Value, section);
                        if(result is not null)
                            sectionList.Add(result);
                    }
                }
            }
            else
                OnError(response.Type + SessionStatus.AccessCode + response.Message);
         
            return sectionList;
        }

        private List<ExZone> GetZoneList(List<SecurityObject> list)
        {
            var device = GetDevice;
            var zoneList = new List<ExZone>();
            foreach (var @object in list)
                zoneList.AddRange(GetZoneList(@object, device));
            return zoneList;
        }

        private List<ExZone> GetZoneList(SecurityObject @object, AndromedaClient device = null)
        {
            var zoneList = new List<ExZone>(30);
            if(device == null)
                device = GetDevice;
            var response = device.GetZones(@object.Id).Result;
            if (response.Type == ApiResult.ResultType.OK)
            {
                if (response is ApiResult<IEnumerable<ZoneObject>> zoneResult && zoneResult.Data.Count() > 0)
                {
                    foreach (var zone in zoneResult.Data)
                    {
                        // A zone whose mapping throws is skipped silently, as is one for which
                        // ParseZone returns null, and the rest of the site's zones are still read.
                        try
                        {
                            var result = RecordMapper.ParseZone(@object.AccountNumber.Value, zone);
                            if(result is not null)
                                zoneList.Add(result);
                        }
                        catch{}
                    }
                }
            }
            else
                OnError(response.Type + SessionStatus.AccessCode + response.Message);
         
            return zoneList;
        }

        private List<ExUser> GetUserList(List<SecurityObject> list)
        {
            var device = GetDevice;
            var userList = new List<ExUser>();
            foreach (var @object in list)
                userList.AddRange(GetUserList(@object, device));
            return userList;
        }

        private List<ExUser> GetUserList(SecurityObject @object, AndromedaClient device = null)
        {
            var userList = new List<ExUser>(30);
            if(device == null)
                device = GetDevice;
            // Users are fetched per site by Id, like sections and zones, and a failed request adds
            // no users for that site.
            var response = device.GetUsers(@object.Id).Result;
            if (response.Type == ApiResult.ResultType.OK)
            {
                if (response is ApiResult<IEnumerable<CustomerObject>> userResult && userResult.Data.Count() > 0)
                {
                    foreach (var user in userResult.Data)
                    {
                        // As with zones, a user whose mapping throws is dropped without any error
                        // event.
                        try
                        {
                            var result = RecordMapper.ParseUser(@object.AccountNumber.Value, user);
                            if(result is not null)
                                userList.Add(result);
                        }
                        catch{}
                    }
                }
            }
            else
                OnError(response.Type + SessionStatus.AccessCode + response.Message);
            
            return userList;
        }
    }
}
