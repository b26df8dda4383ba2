/*
 * Checks the SDK's helper types directly, with no server or main window: password hashing, the
 * field lists of database rows, the URI and header builders, flattening of the object tree,
 * mapping of objects to import data, and the keyed delayed job runner. Each test builds its input
 * inline and asserts on return values, so the tests don't depend on each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EVBEBEX.Integration.Rest;
using EVBEBEX.Integration.Solnonex.Helpers;
using EVBEBEX.Integration.Solnonex.Models;
using EVBEBEX.Integration.Solnonex.Models.Responses;
using EVBEBEX.Kobra8NetSdk.DataElements;
using EVBEBEX.Kobra8NetSdk.Http;
using Xunit;

namespace EVBEBEX.Tests
{
    public class SdkRulesTests
    {
        [Fact]
        public void PudHashIsUpperCaseMd5()
        {
            // PUDHash is the MD5 of the PUD text written as upper-case hex; for "123" that is the
            // value shown.
            Assert.Equal("202CB962AC59075B964B07152D234B70", new ServerSettings { PUD = "123" }.PUDHash);
        }

        [Fact]
        public void RowFieldListsLeaveOutUnsetFieldsInDeclaredOrder()
        {
            // The fifth argument is null, and that field is missing from the list. Five fields
            // come back, in the order shown below rather than argument order.
            var user = User.User_Add("Иванов", "Директор", "111", "222", null, "ул. 1");
            var link = UserReferens.Referens_Add(7, 9, "3", "3", true);

            // Each element is a one-entry dictionary, so the key order of the list is the field
            // order.
            Assert.Equal(new[] { "dolznost", "fio", "address", "phones", "phonew" }, user.GetDictonary().Select(d => d.Keys.Single()));
            Assert.Equal("111", user.GetDictonary().Single(d => d.ContainsKey("phones"))["phones"]);
            var fields = link.GetDictonary().ToDictionary(d => d.Keys.Single(), d => d.Values.Single());
            // true is written as "1", and the two "3" arguments land in numc and pass.
            Assert.Equal(new Dictionary<string, string> { ["n_obj"] = "7", ["n_otvl"] = "9", ["numc"] = "3", ["lk"] = "1", ["pass"] = "3" }, fields);
        }

        [Fact]
        public void UriBuildersEncodeParametersAndKeepTheLastValueOfAKey()
        {
            // Setting "q" twice keeps only "c&d". The ampersand is encoded as %26 so it can't
            // split the query, and the trailing slash of the path is dropped.
            var http = new EVBEBEX.Integration.Http.UriBuilder("http://host:1/").SetPath("/api/x/").SetParam("q", "a b").SetParam("q", "c&d");
            var rest = new EVBEBEX.Integration.Rest.UriBuilder().SetBaseUrl("http://host:1/").SetPath("api").SetParam("start", 5);

            Assert.Equal("http://host:1/api/x?q=c%26d", http.Build().ToString());
            // A base without a path still builds with a single "/".
            Assert.Equal("http://host:1/", new EVBEBEX.Integration.Http.UriBuilder("http://host:1").Build().ToString());
            Assert.Equal("http://host:1/api?start=5", rest.Build());
            // The Rest builder rejects a null parameter value with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => rest.SetParam("k", null));
        }

        [Fact]
        public void HeadersAreReplacedBlankValuesIgnoredAndSentOnTheClient()
        {
            // The second apiKey replaces the first, and a value of only whitespace is not stored
            // at all.
            var builder = new HttpClientBuilder().AddTimeout(5).AddHeader("apiKey", "one").AddHeader("apiKey", "two").AddHeader("empty", " ");
            // RemoveAuthorization drops the bearer header added just before it, which leaves the
            // lower-case "user-agent" key alone.
            var web = new EVBEBEX.Integration.Http.WebClientBuilder().AddBearerToken("t").RemoveAuthorization().AddUserAgent("ua");

            using (var client = builder.Build())
                Assert.Equal("two", client.DefaultRequestHeaders.GetValues("apiKey").Single());
            Assert.False(builder.Headers.ContainsKey("empty"));
            Assert.Equal(new[] { "user-agent" }, web.Headers.Keys);
            // A timeout of 500 ms is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => builder.AddTimeout(TimeSpan.FromMilliseconds(500)));
        }

        [Fact]
        public void ObjectTreeKeepsOnlyObjectsOfCompanyGroupsAtAnyDepth()
        {
            // The root group's own object 1 is not in a company group. Object 2 sits in a company
            // directly under the root, and object 3 in a company one group deeper.
            var tree = new ObjectsTreeResponse
            {
                GroupType = (int)TreeGroupType.Group,
                Objects = new List<ObjectModel> { new ObjectModel { Index = 1 } },
                ObjectGroups = new List<ObjectsTreeResponse>
                {
                    new ObjectsTreeResponse { GroupType = (int)TreeGroupType.Company, Objects = new List<ObjectModel> { new ObjectModel { Index = 2 } } },
                    new ObjectsTreeResponse { GroupType = (int)TreeGroupType.Group, ObjectGroups = new List<ObjectsTreeResponse>
                    {
                        new ObjectsTreeResponse { GroupType = (int)TreeGroupType.Company, Objects = new List<ObjectModel> { new ObjectModel { Index = 3 } } }
                    } }
                }
            };

            // Only 2 and 3 come back, in tree order.
            Assert.Equal(new[] { 2, 3 }, tree.GetAllObjects().Select(o => o.Index));
        }

        [Fact]
        public void ObjectModelMapsOnlyNamedPositiveObjectsWithPartsZonesAndUsers()
        {
            // Number 1205 maps to the text "1205" and Index to Id. Users come from the "persons"
            // array in the JSON string.
            var model = new ObjectModel
            {
                Index = 5, Number = 1205, Name = "Склад", City = "Тверь",
                Parts = new List<PartModel> { new PartModel { Index = 50, Number = 1, Name = "Зал", Zones = new List<ZoneModel> { new ZoneModel { Index = 500, Number = 3, Name = "Дверь" } } } },
                JsonOfUsers = "{\"persons\":[{\"name\":\"Петров\",\"key\":\"2\"}]}"
            };

            var mapped = model.MapModel();

            Assert.Equal("1205", mapped.Number);
            Assert.Equal(5, mapped.Id);
            // A zero number gives null, and so does a missing name.
            Assert.Null(new ObjectModel { Index = 6, Number = 0, Name = "x" }.MapModel());
            Assert.Null(new ObjectModel { Index = 7, Number = 8 }.MapModel());
            // Parts carry the object's Index (5) as ObjectId, not its number.
            Assert.Equal(5, model.MapModelParts().Single().ObjectId);
            Assert.Equal("Дверь", model.MapModelZone().Single().Name);
            Assert.Equal("Петров", model.MapModelUsers().Single().Name);
        }

        [Fact]
        public void TokenSessionReplacesTheJobRegisteredUnderTheSameKey()
        {
            // Registering a second job under the same key replaces the pending one, so the worker
            // count stays 1. Once the 300 ms delay has passed, only the second job has run and the
            // count is back to 0.
            var session = new KeyedTaskHost.TokenSession();
            var ran = new List<string>();

            session.Register("obj", TimeSpan.FromMilliseconds(300), t => { lock (ran) ran.Add("first"); return Task.CompletedTask; });
            session.Register("obj", TimeSpan.FromMilliseconds(300), t => { lock (ran) ran.Add("second"); return Task.CompletedTask; });
            Assert.Equal(1, session.GetWorkerCount());

            // SpinUntil waits up to 5 seconds for the worker to finish and be removed.
            Assert.True(SpinWait.SpinUntil(() => session.GetWorkerCount() == 0, 5000));
            Assert.Equal(new[] { "second" }, ran);
        }
    }
}
