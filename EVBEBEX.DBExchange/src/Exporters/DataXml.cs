/*
 * Writes a list of collection items to one XML file: a thrombon root holds one person element per
 * item, with the main object's fields followed by section, zone and user lists. SetFile supplies
 * the only path, so it must be called before ExportAll. The other setters and TestConnection just
 * return for chaining or report true. ExportAll builds the whole tree in memory, saves it, and
 * returns success plus elapsed time; on failure it raises OnErrorExport asynchronously.
 */
using System;
using System.Collections.Generic;
using EVBEBEX.DBExchange.Arguments;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.DBExchange.Interface;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace EVBEBEX.DBExchange.Exporters
{
  public class DataXml : IDataExporter
  {
    /// <summary>
    /// Raised on a separate task with the exception's message and stack trace whenever ExportAll
    /// fails.
    /// </summary>
    public event EventHandler<ErrorArgs> OnErrorExport;

    /// <summary>
    /// Имя файла для выгрузки
    /// </summary>
    private string _fileName;

    /// <summary>
    /// Any exception while building or saving is caught and returned as a failed result rather than
    /// rethrown, including one from a null list or a null item member.
    /// </summary>
    public ExportResult ExportAll(List<DataExCollectionItem> value)
    {
      var now = DateTime.Now;

      try
      {
        var doc = new XmlDocument();
        // DocumentElement is still null here, so InsertBefore appends the declaration as the first
        // child, ahead of the root added next.
        var docNode = doc.CreateXmlDeclaration("1.0", "utf-8", null);
        var rootNode = doc.DocumentElement;
        doc.InsertBefore(docNode, rootNode);

        var xmlTag = doc.CreateElement("thrombon");

        doc.AppendChild(xmlTag);


        foreach (var item in value)
        {
          var personNode = doc.CreateElement("person");
          var numberNode = doc.CreateElement("number");
          var typeNode = doc.CreateElement("type");
          var nameNode = doc.CreateElement("name");
          var regionNode = doc.CreateElement("region");
          var cityNode = doc.CreateElement("city");
          var addNode = doc.CreateElement("address");

          numberNode.InnerText = item.MainObject.Number;
          typeNode.InnerText = item.MainObject.Type;
          nameNode.InnerText = item.MainObject.Name;
          regionNode.InnerText = item.MainObject.Region;
          cityNode.InnerText = item.MainObject.City;
          addNode.InnerText = item.MainObject.Adds;

          personNode.AppendChild(numberNode);
          personNode.AppendChild(typeNode);
          personNode.AppendChild(nameNode);
          personNode.AppendChild(regionNode);
          personNode.AppendChild(cityNode);
          personNode.AppendChild(addNode);

          // The sections, zones and users wrappers are always added, so an empty list still
          // produces an empty element.
          var sectionNodeList = doc.CreateElement("sections");
          foreach (var section in item.ListSection)
          {
            var xmlSectionNode = doc.CreateElement("section");

            var xmlSectionNumber = doc.CreateElement("number");
            var xmlSectionName = doc.CreateElement("name");

            xmlSectionNumber.InnerText = section.Number.ToString();
            xmlSectionName.InnerText = section.Name;

            xmlSectionNode.AppendChild(xmlSectionNumber);
            xmlSectionNode.AppendChild(xmlSectionName);

            sectionNodeList.AppendChild(xmlSectionNode);
          }

          var zoneNodeList = doc.CreateElement("zones");
          foreach (var zone in item.ListZone)
          {
            var xmlZoneNode = doc.CreateElement("zone");

            var xmlZoneNumber = doc.CreateElement("number");
            var xmlZoneName = doc.CreateElement("name");

            xmlZoneNumber.InnerText = zone.Number.ToString();
            xmlZoneName.InnerText = zone.Name;

            xmlZoneNode.AppendChild(xmlZoneNumber);
            xmlZoneNode.AppendChild(xmlZoneName);

            zoneNodeList.AppendChild(xmlZoneNode);
          }

          var userNodeList = doc.CreateElement("users");
          foreach (var user in item.ListUser)
          {
            var makUser = doc.CreateElement("user");

            var key_id = doc.CreateElement("key_id");
            var type = doc.CreateElement("type");
            var name = doc.CreateElement("name");
            var phone_work = doc.CreateElement("phone_work");
            var phone_mobile = doc.CreateElement("phone_mobile");
            var phone_home = doc.CreateElement("phone_home");
            var addres = doc.CreateElement("address");


            key_id.InnerText = user.KeyNumber.ToString();
            type.InnerText = user.Role;
            name.InnerText = user.Name;
            phone_work.InnerText = user.PhoneWork;
            phone_mobile.InnerText = user.PhoneMobile;
            phone_home.InnerText = user.PhoneHome;
            addres.InnerText = user.Adds;


            makUser.AppendChild(key_id);
            makUser.AppendChild(type);
            makUser.AppendChild(name);
            makUser.AppendChild(phone_work);
            makUser.AppendChild(phone_mobile);
            makUser.AppendChild(phone_home);
            makUser.AppendChild(addres);

            userNodeList.AppendChild(makUser);
          }

          // Inside person, children end up in the order number, type, name, region, city, address,
          // then sections, zones, users.
          personNode.AppendChild(sectionNodeList);
          personNode.AppendChild(zoneNodeList);
          personNode.AppendChild(userNodeList);

          xmlTag.AppendChild(personNode);
        }




        // Nothing is written until the whole tree is built, so a failure inside the loop leaves
        // the file untouched. With the default empty file name, the writer throws and the export
        // fails.
        using (var writer = new XmlTextWriter(_fileName, Encoding.GetEncoding("UTF-8")))
        {
          doc.Save(writer);
        }

        // Elapsed time covers both tree building and the save, measured from the start of the
        // call.
        var timeEnd = DateTime.Now;
        var time = timeEnd - now;
        return new ExportResult()
        {
          Success = true,
          Time = time
        };
      }
      catch (Exception exception)
      {
        // Because the event fires on a separate task, handlers may run after this method has
        // returned, and their exceptions never reach the caller.
        Task.Factory.StartNew(() =>
        {
          OnErrorExport?.Invoke(this, new ErrorArgs(exception.Message, exception.StackTrace));
        });

        // ErrorText is a fixed message; only OnErrorExport subscribers receive the exception
        // detail.
        return new ExportResult
        {
          Success = false,
          Time = DateTime.Now - now,
          ErrorText = "ExportAll - Ошибка выгрузки данных"
        };
      }
    }

    /// <summary>
    /// Stores the output path read by ExportAll and returns this exporter so setters can be
    /// chained.
    /// </summary>
    public IDataExporter SetFile(string value)
    {
      _fileName = value;

      return this;
    }

    /// <summary>
    /// Database settings play no part in XML output; the value is discarded and the exporter
    /// returned for chaining.
    /// </summary>
    public IDataExporter SetDatabase(string value)
    {
      return this;
    }

    public IDataExporter SetLogin(string value)
    {
      return this;
    }

    public IDataExporter SetPassword(string value)
    {
      return this;
    }

    public IDataExporter SetPort(int value)
    {
      return this;
    }

    public IDataExporter SetServer(string value)
    {
      return this;
    }

    /// <summary>
    /// No connection or path is checked, so this returns true regardless of settings.
    /// </summary>
    public bool TestConnection()
    {
      return true;
    }

    /// <summary>
    /// The file name starts empty, so SetFile is required before ExportAll can succeed.
    /// </summary>
    public DataXml()
    {
      _fileName = String.Empty;
    }
  }
}
