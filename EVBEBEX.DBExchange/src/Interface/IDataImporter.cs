using System;
using EVBEBEX.DBExchange.Arguments;

namespace EVBEBEX.DBExchange.Interface
{
    /// <summary>
    /// A source of objects; the setters return the importer so that calls can be chained.
    /// </summary>
    public interface IDataImporter
    {
        event EventHandler<ErrorArgs> OnErrorImport;

        ImportResult ImportAll();
        ImportResult ImportSingle(string number);

        IDataImporter SetServer(string value);
        IDataImporter SetPort(int value);
        IDataImporter SetDatabase(string value);
        IDataImporter SetLogin(string value);
        IDataImporter SetPassword(string value);
        IDataImporter SetFile(string value);

        bool TestConnection();
    }
}
