using System;
using System.Collections.Generic;
using EVBEBEX.DBExchange.Arguments;

namespace EVBEBEX.DBExchange.Interface
{
    /// <summary>
    /// A target for objects; the setters return the exporter so that calls can be chained.
    /// </summary>
    public interface IDataExporter
    {
        event EventHandler<ErrorArgs> OnErrorExport;

        ExportResult ExportAll(List<DataExCollectionItem> value);

        IDataExporter SetServer(string value);
        IDataExporter SetPort(int value);
        IDataExporter SetDatabase(string value);
        IDataExporter SetLogin(string value);
        IDataExporter SetPassword(string value);
        IDataExporter SetFile(string value);

        bool TestConnection();
    }
}
