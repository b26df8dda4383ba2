/*
 * Loads objects from a remote service through a SolnonexClient built from Host, Login and
 * Password, maps each one to an ExObject, then fetches its sections, zones and users and packs
 * everything into an ImportResult with the elapsed time. ImportAll and ImportSingle follow the
 * same order: load, map, stop early if nothing is usable, then sections, zones and users. Each
 * remote call blocks on its task's Result. A failing call is caught, reported through
 * OnErrorImport on a background task, and replaced by an empty list or null, so the remaining
 * loads still run.
 */
using EVBEBEX.DBExchange.Arguments;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.DBExchange.Interface;
using EVBEBEX.Integration;
using EVBEBEX.Integration.Solnonex;
using EVBEBEX.Integration.Models;
using ExportMapper = EVBEBEX.DBExchange.Utils.Solnonex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EVBEBEX.DBExchange.Importers
{
    public class SolnoNex : IDataImporter
    {
        /// <summary>
        /// Raised from a task started with Task.Factory.StartNew, so handlers run on a thread-pool
        /// thread, may run after the import has returned, and have no fixed order between messages.
        /// </summary>
        public event EventHandler<ErrorArgs> OnErrorImport;

        /// <summary>
        /// Host, Login and Password are read each time a client is created, so values set through
        /// the setters take effect on the next import or connection test.
        /// </summary>
        public string Host { get; set; } = "YOUR_HOST";
        public string Login { get; set; } = "YOUR_LOGIN";
        public string Password { get; set; } = "YOUR_PASSWORD";

        public ImportResult ImportAll()
        {
            // Time is measured as the difference of two DateTime.Now readings at start and end.
            DateTime oDateTime = DateTime.Now;
            DateTime oTime = oDateTime;
            var oResult = new ImportResult();

            IClientIntegration oClient = new SolnonexClient(new SolnonexConfig(Host, Login, Password));
            List<IntegrationObject> oObjects;
            IEnumerable<ExObject> oExObjects;
            List<ExSection> oSections;
            List<ExZone> oZones;
            List<ExUser> oUsers;

            // Returns an empty list when the call throws, so the check below covers both a failed
            // request and a service that returned no objects.
            oObjects = SafeLoadObjectsAsync(oClient);

            // Получение исходных данных
            if (oObjects == null || oObjects.Count <= 0)
            {
                // When the load threw, an event with the exception message has already been
                // raised, so subscribers get two error events in that case.
                InvokeImportError(Constants.LoginFailed);
                oResult.Success = false;
                oDateTime = DateTime.Now;
                oResult.ErrorText = Constants.NoDataError;
                oResult.Time = oDateTime - oTime;
                return oResult;
            }

            // This is a lazy query, so every Count(), every pass in the SafeLoad loops and the
            // final ToList run ParseObject again over oObjects; objects that map to null are
            // dropped each time.
            oExObjects = oObjects
                .Select(o => (ExObject)ExportMapper.ParseObject(o))
                .Where(o => o != null);

            // Reached when objects were loaded but every one of them mapped to null.
            if (oExObjects.Count() == 0)
            {
                InvokeImportError(Constants.LoginFailed);
                oResult.Success = false;
                oDateTime = DateTime.Now;
                oResult.ErrorText = Constants.NoDataError;
                oResult.Time = oDateTime - oTime;
                return oResult;
            }

            // Sections, zones and users are each fetched with one request per object, in that
            // order; a failing request contributes an empty list and an error event.
            oSections = SafeLoadPartsAsync(oExObjects, oClient);

            oZones = SafeLoadZonesAsync(oExObjects, oClient);

            oUsers = SafeLoadUsersAsync(oExObjects, oClient);

            oResult.Success = true;
            // ListKey is always an empty list here; the other lists hold whatever the per-object
            // loads returned.
            oResult.Data = new DataExCollection { ListObject = oExObjects.ToList(), ListSection = oSections, ListZone = oZones, ListKey = new List<Data.ExKey>(), ListUser = oUsers };
            oDateTime = DateTime.Now;
            oResult.Time = oDateTime - oTime;
            return oResult;
        }

        public ImportResult ImportSingle(string number)
        {
            DateTime oDateTime = DateTime.Now;
            DateTime oTime = oDateTime;
            var oResult = new ImportResult();

            IClientIntegration oClient = new SolnonexClient(new SolnonexConfig(Host, Login, Password));
            List<ExSection> oSections;
            List<ExZone> oZones;
            List<ExUser> oUsers;
            IntegrationObject oObject;

            // Null results from either the service or a caught exception end the import with the
            // same LoginFailed and NoDataError outcome.
            oObject = SafeLoadObjectAsync(number, oClient);
            if (oObject == null)
            {
                InvokeImportError(Constants.LoginFailed);
                oResult.Success = false;
                oDateTime = DateTime.Now;
                oResult.ErrorText = Constants.NoDataError;
                oResult.Time = oDateTime - oTime;
                return oResult;
            }
            var oExObject = (ExObject)ExportMapper.ParseObject(oObject);
            if (oExObject == null)
            {
                InvokeImportError(Constants.LoginFailed);
                oResult.Success = false;
                oDateTime = DateTime.Now;
                oResult.ErrorText = Constants.NoDataError;
                oResult.Time = oDateTime - oTime;
                return oResult;
            }

            // The id and number come from the raw IntegrationObject, whereas ImportAll takes them
            // from the mapped ExObject.
            oSections = SafeLoadPartsAsync(oObject.Id, oObject.Number, oClient);

            oZones = SafeLoadZonesAsync(oObject.Id, oObject.Number, oClient);

            oUsers = SafeLoadUsersAsync(oObject.Id, oObject.Number, oClient);

            oResult.Success = true;
            oResult.Data = new DataExCollection { ListObject = new List<ExObject> { oExObject }, ListSection = oSections, ListZone = oZones, ListKey = new List<Data.ExKey>(), ListUser = oUsers };
            oDateTime = DateTime.Now;
            oResult.Time = oDateTime - oTime;
            return oResult;
        }

        private void InvokeImportError(string message)
        {
            // Fire-and-forget: the caller does not wait for handlers, and the second ErrorArgs
            // argument is always an empty string.
            Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(message, "")));
        }

        /// <summary>
        /// SetDatabase, SetFile and SetPort ignore their value and only return this so calls can be
        /// chained.
        /// </summary>
        public IDataImporter SetDatabase(string value)
        {
            return this;
        }

        public IDataImporter SetFile(string value)
        {
            return this;
        }

        public IDataImporter SetPort(int value)
        {
            return this;
        }

        public IDataImporter SetLogin(string value)
        {
            Login = value;
            return this;
        }

        public IDataImporter SetPassword(string value)
        {
            Password = value;
            return this;
        }

        public IDataImporter SetServer(string value)
        {
            Host = value;
            return this;
        }

        /// <summary>
        /// Blocks until the test finishes. It returns true only for Success; every other outcome
        /// raises a matching error event and returns false.
        /// </summary>
        public bool TestConnection()
        {
            var oClient = new SolnonexClient(new SolnonexConfig(Host, Login, Password));

            var oResult = oClient.TestConnection(default).Result;

            switch (oResult)
            {
                case ConnectionTestResult.HasErrorMessage:
                    InvokeImportError(Constants.HasMessage);
                    break;

                case ConnectionTestResult.ClientUnavailable:
                    InvokeImportError(Constants.ClientUnavailable);
                    break;

                case ConnectionTestResult.Success:
                    return true;

                default:
                    InvokeImportError(Constants.AnotherError);
                    break;
            }

            return false;
        }

        private List<IntegrationObject> SafeLoadObjectsAsync(IClientIntegration client)
        {
            try
            {
                // Result blocks until the task completes and raises a fault as an
                // AggregateException, whose Message is what gets reported below.
                return client.LoadObjects(default).Result.ToList();
            }
            catch (Exception ex)
            {
                InvokeImportError(ex.Message);
                return new List<IntegrationObject>();
            }
        }

        private IntegrationObject SafeLoadObjectAsync(string number, IClientIntegration client)
        {
            try
            {
                return client.LoadObject(number, default).Result;
            }
            catch (Exception ex)
            {
                InvokeImportError(ex.Message);
                return null;
            }
        }

        private List<ExSection> SafeLoadPartsAsync(IEnumerable<ExObject> objects, IClientIntegration client)
        {
            // The capacity is only a starting size: for 5 objects it is 10, and the list grows if
            // more sections arrive. Count() also runs the lazy mapping once more.
            var oList = new List<ExSection>(objects.Count() * 2);

            foreach (var oObject in objects)
            {
                // A failure for one object yields an empty list here, so the loop moves on to the
                // next object.
                var oSections = SafeLoadPartsAsync(oObject.Id, oObject.Number, client);
                if (oSections.Count > 0)
                {
                    oList.AddRange(oSections);
                }
            }

            return oList;
        }

        /// <summary>
        /// The owner's number is passed to ParseSection with each part so the section can be tied
        /// to its object; parts that map to null are dropped.
        /// </summary>
        private List<ExSection> SafeLoadPartsAsync(object id, string number, IClientIntegration client)
        {
            try
            {
                return client.LoadParts(id, default).Result
                    .Select(p => (ExSection)ExportMapper.ParseSection(p, number))
                    .Where(p => p != null)
                    .ToList();
            }
            catch (Exception ex)
            {
                InvokeImportError(ex.Message);
                return new List<ExSection>();
            }
        }

        private List<ExZone> SafeLoadZonesAsync(IEnumerable<ExObject> objects, IClientIntegration client)
        {
            // Eight zones per object is the starting capacity, so 3 objects reserve 24 slots; more
            // are added as needed.
            var oList = new List<ExZone>(objects.Count() * 8);

            foreach (var oObject in objects)
            {
                var oZones = SafeLoadZonesAsync(oObject.Id, oObject.Number, client);
                if (oZones.Count > 0)
                {
                    oList.AddRange(oZones);
                }
            }

            return oList;
        }

        private List<ExZone> SafeLoadZonesAsync(object id, string number, IClientIntegration client)
        {
            try
            {
                // Same pattern as sections: one blocking request, mapping with the owner's number,
                // nulls filtered, and an empty list plus an error event on failure.
                return client.LoadZones(id, default).Result
                    .Select(z => (ExZone)ExportMapper.ParseZone(z, number))
                    .Where(z => z != null)
                    .ToList();
            }
            catch (Exception ex)
            {
                InvokeImportError(ex.Message);
                return new List<ExZone>();
            }
        }

        private List<ExUser> SafeLoadUsersAsync(IEnumerable<ExObject> objects, IClientIntegration client)
        {
            // Same per-object loop as for zones, with eight users per object as the starting
            // capacity.
            var oList = new List<ExUser>(objects.Count() * 8);

            foreach (var oObject in objects)
            {
                var oUsers = SafeLoadUsersAsync(oObject.Id, oObject.Number, client);
                if (oUsers.Count > 0)
                {
                    oList.AddRange(oUsers);
                }
            }

            return oList;
        }

        private List<ExUser> SafeLoadUsersAsync(object id, string number, IClientIntegration client)
        {
            try
            {
                // Users are mapped with the owner's number and null results are removed before the
                // list is returned.
                return client.LoadUsers(id, default).Result
                    .Select(u => (ExUser)ExportMapper.ParseUser(u, number))
                    .Where(u => u != null)
                    .ToList();
            }
            catch (Exception ex)
            {
                InvokeImportError(ex.Message);
                return new List<ExUser>();
            }
        }
    }
}
