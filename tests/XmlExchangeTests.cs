/*
 * Checks the XML importer and exporter from end to end, plus the grouping step between them. The
 * importer reads a sample file written into the test folder into flat lists of objects, sections,
 * zones and users. BuildDataList then groups those lists into one item per object, and the
 * exporter writes the items to a new file that is read back with XPath. The last test builds the
 * flat lists by hand, so the grouping rules can be checked without a file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using EVBEBEX.DBExchange;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.DBExchange.Interface;
using Xunit;

namespace EVBEBEX.Tests
{
    public class XmlExchangeTests
    {
        internal const string Sample = @"<?xml version=""1.0"" encoding=""windows-1251""?>
<данные>
  <росгвардия_объект>
    <объект_сн>101</объект_сн><код_тип_объекта>Магазин</код_тип_объекта><код_рег>77</код_рег>
    <наименование>Аптека</наименование><город>Москва</город><адрес>ул. Ленина, 1</адрес>
    <разделы><раздел><объект_сн>1</объект_сн><наименование>Зал</наименование></раздел>
      <раздел><объект_сн>2</объект_сн><наименование>Склад</наименование></раздел></разделы>
    <зоны><зона><объект_сн>5</объект_сн><наименование>Дверь</наименование></зона></зоны>
    <контрагенты><контрагент><пацсн>3</пацсн><наименование>Иванов</наименование>
      <код_тип_объектового>Директор</код_тип_объектового><телефоны>+7 (900) 111-22-33</телефоны></контрагент>
      <контрагент><наименование>Петров</наименование><телефоны>222</телефоны></контрагент></контрагенты>
  </росгвардия_объект>
  <росгвардия_объект>
    <объект_сн>102</объект_сн><код_регион>50</код_регион><наименование>Кафе</наименование><город>Химки</город><адрес>пр. Мира, 2</адрес>
    <зоны><зона><объект_сн>1</объект_сн><наименование>Окно</наименование></зона></зоны>
  </росгвардия_объект>
  <росгвардия_объект><объект_сн>103</объект_сн><наименование> </наименование></росгвардия_объект>
</данные>";

        internal static string WriteSample()
        {
            var file = TestSupport.NewFile("objects.xml");
            // The bytes are encoded with code page 1251 to match the encoding named in the
            // sample's XML declaration.
            File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes(Sample));
            return file;
        }

        [Fact]
        public void ImportReadsObjectsWithTheirListsAndSkipsNamelessOnes()
        {
            var result = new EVBEBEX.DBExchange.Importers.DataXml().SetFile(WriteSample()).ImportAll();

            Assert.True(result.Success);
            // Object 103 has a name made only of a space, so the importer is expected to drop it
            // and keep just 101 and 102.
            Assert.Equal(new[] { "101", "102" }, result.Data.ListObject.Select(o => o.Number));
            // The first object gives its region under код_рег and the second under код_регион;
            // both are expected to end up in Region.
            Assert.Equal("77", result.Data.ListObject[0].Region);
            Assert.Equal("50", result.Data.ListObject[1].Region);
            Assert.Equal(new[] { "Зал", "Склад" }, result.Data.ListSection.Select(s => s.Name));
            Assert.Equal(2, result.Data.ListZone.Count);
            // Петров has no пацсн element, so his KeyNumber is expected to be an empty string
            // rather than null.
            Assert.Equal(new[] { "3", "" }, result.Data.ListUser.Select(u => u.KeyNumber));
            var user = result.Data.ListUser[0];
            // "+7 (900) 111-22-33" is expected to be stored as digits only.
            Assert.Equal("79001112233", user.PhoneMobile);
            // A user's ObjectID comes from the объект_сн of the object that contains it.
            Assert.Equal(101, user.ObjectID);
        }

        [Fact]
        public void ImportOfMissingFileFailsWithItsErrorEvent()
        {
            var importer = new EVBEBEX.DBExchange.Importers.DataXml();
            var errors = new List<string>();
            // The handler may run on another thread, so the list is locked; the error text travels
            // in the event's StackTrace property.
            importer.OnErrorImport += (s, e) => { lock (errors) errors.Add(e.StackTrace); };

            var result = importer.SetFile(TestSupport.NewFile("missing.xml")).ImportAll();

            Assert.False(result.Success);
            // WaitFor pumps messages until the error event has arrived, for at most 15 seconds by
            // default.
            Assert.True(TestSupport.WaitFor(() => { lock (errors) return errors.Contains("Файл не найден"); }));
        }

        [Fact]
        public void ExportWritesEveryObjectWithSectionsZonesAndUsers()
        {
            var items = new EVBEBEX.DBExchange.Importers.DataXml().SetFile(WriteSample()).ImportAll().Data.BuildDataList();
            var file = TestSupport.NewFile("export.xml");

            var result = new EVBEBEX.DBExchange.Exporters.DataXml().SetFile(file).ExportAll(items);

            Assert.True(result.Success);
            var doc = new XmlDocument();
            doc.Load(file);
            // Only two person nodes are expected, because object 103 was dropped on import.
            var persons = doc.SelectNodes("/thrombon/person");
            Assert.Equal(2, persons.Count);
            Assert.Equal("Аптека", persons[0]["name"].InnerText);
            Assert.Equal(2, persons[0].SelectNodes("sections/section").Count);
            Assert.Equal("Дверь", persons[0].SelectSingleNode("zones/zone/name").InnerText);
            Assert.Equal("Иванов", persons[0].SelectSingleNode("users/user/name").InnerText);
            // Кафе has no контрагенты, so its users element is expected to have no user children.
            Assert.Empty(persons[1].SelectNodes("users/user").Cast<XmlNode>());
        }

        [Fact]
        public void ExportWithoutFileNameFails()
        {
            IDataExporter exporter = new EVBEBEX.DBExchange.Exporters.DataXml();

            // SetFile is never called, so the exporter has no path to write to.
            var result = exporter.ExportAll(new List<DataExCollectionItem> { new DataExCollectionItem { MainObject = new ExObject() } });

            Assert.False(result.Success);
            Assert.False(string.IsNullOrEmpty(result.ErrorText));
        }

        [Fact]
        public void BuildDataListJoinsRecordsByIdOrByNumber()
        {
            var data = new DataExCollection();
            data.ListObject.Add(new ExObject { Id = 1, Number = "10" });
            data.ListObject.Add(new ExObject { Id = 2, Number = "20" });
            // This section's number "x" matches no object, but its ObjectID 1 joins it to object
            // 1.
            data.ListSection.Add(new ExSection { ObjectID = 1, ObjectNumber = "x" });
            // ObjectID -1 matches no object, so number "20" joins this zone to object 2.
            data.ListZone.Add(new ExZone { ObjectID = -1, ObjectNumber = "20" });
            data.ListKey.Add(new ExKey { ObjectID = 2, ObjectNumber = "" });
            // ObjectID 9 matches no object, so number "10" joins this user to object 1.
            data.ListUser.Add(new ExUser { ObjectID = 9, ObjectNumber = "10" });

            var items = data.BuildDataList();

            Assert.Single(items[0].ListSection);
            Assert.Single(items[0].ListUser);
            Assert.Empty(items[0].ListZone);
            Assert.Single(items[1].ListZone);
            Assert.Single(items[1].ListKey);
            Assert.Empty(items[1].ListSection);
        }
    }
}
