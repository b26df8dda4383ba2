  /*
   * Reads objects, sections, zones and users from an xBase IV database through the Jet 4.0 OLE DB
   * provider and packs them into a DataExCollection for the importer interface. A caller sets the
   * location with SetFile and then calls ImportAll, which runs four loaders one after another.
   * Each loader gets its own connection from GetConnection, runs one command text from the s
   * fields and maps the rows into entities. In the list loaders, a row whose mapping throws is
   * dropped and reading goes on. Loaders return null when the connection does not open or the
   * query throws, and an empty list when no row qualifies. Failures are reported through
   * OnErrorImport on a queued task, not thrown, so callers learn of them from ImportResult.Success
   * and the event.
   */
  using EVBEBEX.DBExchange.Arguments;
  using EVBEBEX.DBExchange.Data;
  using EVBEBEX.DBExchange.Interface;
  using System;
  using System.Collections.Generic;
  using System.Data.OleDb;
  using System.Text;
  using System.Threading.Tasks;
  using TT = EVBEBEX.DBExchange.Repositories.TextTable;
  
  #pragma warning disable 1591
  
  namespace EVBEBEX.DBExchange.Importers
  {
      public partial class Lavina6 : IDataImporter
      {
          /// <summary>
          /// The eight command texts, one per loader in the order they are declared below, are read
          /// from TT.s when the instance is built. Index 8 of the same table is used as the
          /// parameter name by the filtered loaders.
          /// </summary>
          readonly string s = TT.s[0];
          readonly string s1 = TT.s[1];
          readonly string s2 = TT.s[2];
          readonly string s3 = TT.s[3];
          readonly string s4 = TT.s[4];
          readonly string s5 = TT.s[5];
          readonly string s6 = TT.s[6];
          readonly string s7 = TT.s[7];
  
          /// <summary>
          /// Until SetFile is called, CreateConnectionString puts an empty Data Source into the
          /// connection string.
          /// </summary>
          public Lavina6()
          {
              Path = string.Empty;
          }
  
          /// <summary>
          /// Raised for every reported failure. Handlers are started as separate tasks that nobody
          /// awaits, so they may run after the reporting method has already returned, and their
          /// exceptions never reach the importer's caller.
          /// </summary>
          public event EventHandler<ErrorArgs> OnErrorImport;
          /// <summary>
          /// Raises OnErrorImport with a fixed message and an empty stack text, and throws nothing.
          /// ImportAll uses it when a loader returns null. Any exception details from that loader
          /// were already sent by the loader itself.
          /// </summary>
          private void ThrowOnErrorImport()
          {
              OnErrorImport?.Invoke(this, new ErrorArgs("Incorrect collection of importers, the interface does not contain files for the Lavina6 method", ""));
          }
  
          /// <summary>
          /// Set only by SetFile and read only by CreateConnectionString.
          /// </summary>
          string Path { get; set; }
  
          /// <summary>
          /// Runs the four loaders, turns any null into a failed ImportResult, and otherwise wraps
          /// the lists in a DataExCollection. Time covers the whole run in both cases.
          /// </summary>
          public ImportResult ImportAll()
          {
              var startTime = DateTime.Now;
  
              try
              {
                  // All four loaders run before any result is checked, so an early failure does
                  // not stop the later ones. Each one opens and closes its own connection, which
                  // opens the database four times per import.
                  var list_a1_kor = this.GetList();
                  var listSection = this.GetListSection();
                  var listZone = this.ImportListZone();
                  var listUser = this.GetListUser();
  
                  // Null means a loader could not open its connection or hit an exception. An
                  // empty list passes this check: a database with no qualifying users still gives
                  // Success true with an empty ListUser.
                  if (list_a1_kor is null || listSection is null || listZone is null || listUser is null)
                  {
                      // Sends the generic event without waiting for it and returns at once. The
                      // specific cause, if any, was reported earlier by the loader that returned
                      // null.
                      Task.Factory.StartNew(() => ThrowOnErrorImport());
                      // This failure result carries the elapsed time and the shared error text.
                      return new ImportResult { Time = DateTime.Now - startTime, Success = false, ErrorText = ExText.s[2550], };
                  }
                
                  // ListKey is always a new empty list, because none of the loaders here reads
                  // keys.
                  return new ImportResult
                  {
                      Time = DateTime.Now - startTime,
                      Success = true,
                      Data = new DataExCollection { ListObject = list_a1_kor, ListSection = listSection, ListZone = listZone, ListKey = new List<ExKey>(), ListUser = listUser, },
                  };
              }
              catch (Exception ex)
              {
                  // The handler gets the exception's message and stack trace. The result returned
                  // below carries the same generic error text as the null case.
                  Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(ex.Message, ex.StackTrace)));
                  
                  return new ImportResult { Time = DateTime.Now - startTime, Success = false, ErrorText = ExText.s[2550], };
              }
          }
        
          /// <summary>
          /// The connection string uses only Path, so these setters discard their value and return
          /// the same instance so the calls can be chained.
          /// </summary>
          public IDataImporter SetDatabase(string value) => this;
          /// <summary>
          /// Stores the value as is, with no check. A bad location only shows up when a connection
          /// is opened, as a closed connection plus an OnErrorImport event.
          /// </summary>
          public IDataImporter SetFile(string value)
          {
              this.Path = value;
              return this;
          }
          
          public IDataImporter SetLogin(string value) => this;
          public IDataImporter SetPassword(string value) => this;
          public IDataImporter SetPort(int value) => this;
          public IDataImporter SetServer(string value) => this;
  
          /// <summary>
          /// Opens a fresh connection only to read its state. When Open fails, GetConnection has
          /// already queued an OnErrorImport event and this returns false.
          /// </summary>
          public bool TestConnection() 
          {
              var connection = GetConnection();
              var state = connection.State == System.Data.ConnectionState.Open;
              connection.Close();
  
              return state;
          }
          
          /// <summary>
          /// Returns the connection whether or not it opened. An exception from Open is reported
          /// through OnErrorImport and swallowed, so every caller must test State before using the
          /// connection, as each loader does.
          /// </summary>
          OleDbConnection GetConnection()
          {
              OleDbConnection conn = new OleDbConnection(CreateConnectionString());
                  
              try
              {
                  conn.Open();
              }
              catch (Exception ex)
              {
                  // Task.Run queues the handler the same way the other methods' StartNew calls do.
                  // The caller then sees only a connection that is not Open.
                  Task.Run(() => OnErrorImport?.Invoke(this, new ErrorArgs(ex.Message, ex.StackTrace)));
              }
  
              return conn;
          }
  
          /// <summary>
          /// Builds a Jet 4.0 connection string with xBase IV extended properties. Path is placed
          /// unchanged between "Data Source=" and the semicolon that follows it.
          /// </summary>
          string CreateConnectionString() 
          {
              var connectionString = new StringBuilder();
              connectionString.Append(@"Provider=Microsoft.Jet.OLEDB.4.0; Data Source=");
              connectionString.Append(this.Path);
              connectionString.Append(@";Extended Properties=xBase IV");
              
              return connectionString.ToString();
          }
          
          /// <summary>
          /// Loads all objects with command s. Only rows that have a positive Id and a Number that
          /// parses to a positive integer are kept.
          /// </summary>
          List<ExObject> GetList()
          {
              var list = new List<ExObject>();
              try
              {
                  using (var connection = GetConnection())
                  {
                      // A closed connection means Open failed and was already reported. Execution
                      // falls through to setting list to null.
                      if (connection.State == System.Data.ConnectionState.Open)
                      {
                          using (var command = new OleDbCommand(s, connection))
                          {
                              using (var reader = command.ExecuteReader())
                              {
                                  while (reader.Read())
                                  {
                                      try
                                      {
                                          // Id falls back to -1 when its column does not parse,
                                          // and the check below then rejects the row. Number, Name
                                          // and Adds are kept as the raw ToString text.
                                          ExObject item = new ExObject()
                                          {
                                              Id = int.TryParse(reader[TT.sx[0]].ToString(), out int r) ? r : -1,
                                              Number = reader[TT.sx[1]].ToString(),
                                              Name = reader[TT.sx[2]].ToString(),
                                              Adds = reader[TT.sx[5]].ToString(),
                                          };
  
                                          // int.Parse throws on a Number such as "A1" or an empty
                                          // value, and the catch below drops that row. For
                                          // example, Id "7" with Number "12" is kept; Id "7" with
                                          // Number "0" is dropped; Id "x" becomes -1 and is
                                          // dropped.
                                          if (item.Id > 0 && int.Parse(item.Number) > 0)
                                          {
                                              list.Add(item);
                                          }
                                      }
                                      catch
                                      {
                                          // ignored
                                      }
                                  }
  
                                  reader.Close();
                              }
  
                              // Once the connection opens, the method always returns a list, empty
                              // when no row qualifies. The using blocks still dispose the command
                              // and the connection on this early return.
                              return list;
                          }
                      }
  
                      // Reached only when the connection did not open. Null, not an empty list, is
                      // what makes ImportAll report a failure.
                      list = null;
                  }
  
                  return list;
              }
              catch (Exception e)
              {
                  // Errors from the command or the reader end the whole load. The rows read so far
                  // are discarded, the exception goes to OnErrorImport, and null is returned.
                  Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace)));
                  return null;
              }
          }
  
          /// <summary>
          /// Looks up one object by v with command s1 and maps only the first row returned. Unlike
          /// in the list loaders, a Number that does not parse throws into the outer catch, which
          /// raises OnErrorImport. A first row that fails the Id or Number check, no row at all, or
          /// an unopened connection each gives null with no event.
          /// </summary>
          ExObject GetListB(string v)
          {
              try
              {
                  using (var connection = GetConnection())
                  {
                      if (connection.State == System.Data.ConnectionState.Open)
                      {
                          using (var command = new OleDbCommand(s1, connection))
                          {
                              // The parameter name comes from TT.s[8], the same name that every
                              // filtered loader uses.
                              command.Parameters.AddWithValue(TT.s[8], v);
  
                              using (var reader = command.ExecuteReader())
                              {
                                  if (reader.Read())
                                  {
                                      ExObject item = new ExObject()
                                      {
                                          Id = int.TryParse(reader[TT.sx[0]].ToString(), out int r) ? r : -1,
                                          Number = reader[TT.sx[1]].ToString(),
                                          Name = reader[TT.sx[2]].ToString(),
                                          Adds = reader[TT.sx[5]].ToString(),
                                      };
  
                                      if (item.Id > 0 && int.Parse(item.Number) > 0)
                                      {
                                          // Returning here skips reader.Close below, and the using
                                          // block disposes the reader instead.
                                          return item;
                                      }
                                  }
  
                                  reader.Close();
                              }
                          }
                      }
  
                      return null;
                  }
              }
              catch (Exception exception)
              {
                  Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(exception.Message, exception.StackTrace)));
                  return null;
              }
          }
          
          /// <summary>
          /// Loads every section with command s2. Sections have no filter: Id, ObjectID and Number
          /// become -1 when their columns do not parse, and such rows are still added.
          /// </summary>
          List<ExSection> GetListSection()
          {
              var list = new List<ExSection>();
              try
              {
                  using (var connection = GetConnection())
                  {
                      if (connection.State == System.Data.ConnectionState.Open)
                      {
                          using (var command = new OleDbCommand(s2, connection))
                          {
                              using (var reader = command.ExecuteReader())
                              {
                                  while (reader.Read())
                                  {
                                      try
                                      {
                                          // ObjectNumber stays text while Number is parsed to int.
                                          // For example, Number "04" becomes 4, and Number ""
                                          // becomes -1.
                                          ExSection item = new ExSection()
                                          {
                                              Id = int.TryParse(reader[TT.sx[0]].ToString(), out int r) ? r : -1,
                                              ObjectID = int.TryParse(reader[TT.sx[3]].ToString(), out int ro) ? ro : -1,
                                              ObjectNumber = reader[TT.sx[4]].ToString(),
                                              Number = int.TryParse(reader[TT.sx[1]].ToString(), out int rn) ? rn : -1,
                                              Name = reader[TT.sx[2]].ToString(),
                                          };
                                          
                                          // The catch only drops a row when reading a column
                                          // throws, for example when a column name is missing from
                                          // the command's result.
                                          list.Add(item);
                                      }
                                      catch
                                      {
                                          // ignored
                                      }
                                  }
  
                                  reader.Close();
                              }
  
                              return list;
                          }
                      }
  
                      // Null here, as in every loader, marks a connection that did not open, as
                      // opposed to a query that returned nothing.
                      list = null;
                  }
  
                  return list;
              }
              catch (Exception e)
              {
                  Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace)));
                  return null;
              }
          }
          
          /// <summary>
          /// Uses the same mapping and the same null versus empty rules as the overload without a
          /// parameter, but runs command s3 with value bound under the shared parameter name.
          /// </summary>
          List<ExSection> GetListSection(string value)
          {
              var list = new List<ExSection>();
              try
              {
                  using (var connection = GetConnection())
                  {
                      if (connection.State == System.Data.ConnectionState.Open)
                      {
                          using (var command = new OleDbCommand(s3, connection))
                          {
                              command.Parameters.AddWithValue(TT.s[8], value);
                              
                              using (var reader = command.ExecuteReader())
                              {
                                  while (reader.Read())
                                  {
                                      try
                                      {
                                          ExSection item = new ExSection()
                                          {
                                              Id = int.TryParse(reader[TT.sx[0]].ToString(), out int r) ? r : -1,
                                              ObjectID = int.TryParse(reader[TT.sx[3]].ToString(), out int ro) ? ro : -1,
                                              ObjectNumber = reader[TT.sx[4]].ToString(),
                                              Number = int.TryParse(reader[TT.sx[1]].ToString(), out int rn) ? rn : -1,
                                              Name = reader[TT.sx[2]].ToString(),
                                          };
                                          
                                          list.Add(item);
                                      }
                                      catch
                                      {
                                          // ignored
                                      }
                                  }
  
                                  reader.Close();
                              }
  
                              return list;
                          }
                      }
  
                      list = null;
                  }
  
                  return list;
              }
              catch (Exception e)
              {
                  Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace)));
                  return null;
              }
          }
          
          /// <summary>
          /// Loads all zones with command s4. Id and ObjectID use int.Parse, so a value that is not
          /// numeric throws and the row is dropped, where sections would have used -1.
          /// </summary>
          List<ExZone> ImportListZone()
          {
              var list = new List<ExZone>();
              try
              {
                  using (var connection = GetConnection())
                  {
                      if (connection.State == System.Data.ConnectionState.Open)
                      {
                          using (var command = new OleDbCommand(s4, connection))
                          {
                              using (var reader = command.ExecuteReader())
                              {
                                  while (reader.Read())
                                  {
                                      try
                                      {
                                          // Number and ObjectNumber are copied as text, and only
                                          // ObjectNumber is checked below.
                                          ExZone item = new ExZone()
                                          {
                                              Id = int.Parse(reader[TT.sx[0]].ToString()),
                                              ObjectID = int.Parse(reader[TT.sx[3]].ToString()),
                                              ObjectNumber = reader[TT.sx[4]].ToString(),
                                              Number = reader[TT.sx[1]].ToString(),
                                              Name = reader[TT.sx[2]].ToString(),
                                          };
                                          
                                          // A row is kept only if Id > 0, ObjectID > 0 and
                                          // ObjectNumber parses to a positive integer. For
                                          // example, ObjectNumber "0012" parses to 12 and is kept,
                                          // while "0" is dropped and "" throws and is dropped.
                                          if (item.Id > 0 && item.ObjectID > 0 && int.Parse(item.ObjectNumber) > 0)
                                          {
                                              list.Add(item);
                                          }
                                      }
                                      catch
                                      {
                                          // ignored
                                      }
                                  }
  
                                  reader.Close();
                              }
  
                              return list;
                          }
                      }
  
                      list = null;
                  }
  
                  return list;
              }
              catch (Exception e)
              {
                  Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace)));
                  return null;
              }
          }
          
          /// <summary>
          /// The filtered version of ImportListZone runs command s5 with value bound as the
          /// parameter. It applies the same parse and positivity rules, so the two methods differ
          /// only in which rows the database returns.
          /// </summary>
          List<ExZone> GetListZone(string value)
          {
              var list = new List<ExZone>();
              try
              {
                  using (var connection = GetConnection())
                  {
                      if (connection.State == System.Data.ConnectionState.Open)
                      {
                          using (var command = new OleDbCommand(s5, connection))
                          {
                              command.Parameters.AddWithValue(TT.s[8], value);
                              
                              using (var reader = command.ExecuteReader())
                              {
                                  while (reader.Read())
                                  {
                                      try
                                      {
                                          ExZone item = new ExZone()
                                          {
                                              Id = int.Parse(reader[TT.sx[0]].ToString()),
                                              ObjectID = int.Parse(reader[TT.sx[3]].ToString()),
                                              ObjectNumber = reader[TT.sx[4]].ToString(),
                                              Number = reader[TT.sx[1]].ToString(),
                                              Name = reader[TT.sx[2]].ToString(),
                                          };
                                          
                                          // This is the same three-part check as in
                                          // ImportListZone. A zone with a non-positive
                                          // ObjectNumber is dropped here even if the filter value
                                          // matched it.
                                          if (item.Id > 0 && item.ObjectID > 0 && int.Parse(item.ObjectNumber) > 0)
                                          {
                                              list.Add(item);
                                          }
                                      }
                                      catch
                                      {
                                          // ignored
                                      }
                                  }
  
                                  reader.Close();
                              }
  
                              return list;
                          }
                      }
  
                      list = null;
                  }
  
                  return list;
              }
              catch (Exception e)
              {
                  Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace)));
                  return null;
              }
          }
          
          /// <summary>
          /// Loads users with command s6. Id and ObjectID must parse and be positive, while
          /// KeyNumber, PhoneMobile, Name and Adds are copied as text with no checks. ObjectNumber
          /// is not set in this overload.
          /// </summary>
          List<ExUser> GetListUser()
          {
              var list = new List<ExUser>();
              try
              {
                  using (var connection = GetConnection())
                  {
                      if (connection.State == System.Data.ConnectionState.Open)
                      {
                          using (var command = new OleDbCommand(s6, connection))
                          {
                              using (var reader = command.ExecuteReader())
                              {
                                  while (reader.Read())
                                  {
                                      try
                                      {
                                          // int.Parse makes a row with a non-numeric Id or
                                          // ObjectID throw, and the catch below drops it.
                                          ExUser item = new ExUser()
                                          {
                                              Id = int.Parse(reader[TT.sx[0]].ToString()),
                                              ObjectID = int.Parse(reader[TT.sx[3]].ToString()),
                                              Name = reader[TT.sx[2]].ToString(),
                                              KeyNumber = reader[TT.sx[6]].ToString(),
                                              PhoneMobile = reader[TT.sx[7]].ToString(),
                                              Adds = reader[TT.sx[5]].ToString(),
                                          };
                                          
                                          // KeyNumber is not required. A user with an empty key
                                          // column is still added if both ids are positive.
                                          if (item.Id > 0 && item.ObjectID > 0)
                                          {
                                              list.Add(item);
                                          }
                                      }
                                      catch
                                      {
                                          // ignored
                                      }
                                  }
  
                                  reader.Close();
                              }
  
                              return list;
                          }
                      }
  
                      list = null;
                  }
  
                  return list;
              }
              catch (Exception e)
              {
                  Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace)));
                  return null;
              }
          }
          
          /// <summary>
          /// Loads users filtered by value with command s7. Unlike the overload without a
          /// parameter, it gives each returned user ObjectNumber equal to value instead of reading
          /// it from the row.
          /// </summary>
          List<ExUser> GetListUser(string value)
          {
              var list = new List<ExUser>();
              try
              {
                  using (var connection = GetConnection())
                  {
                      if (connection.State == System.Data.ConnectionState.Open)
                      {
                          using (var command = new OleDbCommand(s7, connection))
                          {
                              command.Parameters.AddWithValue(TT.s[8], value);
                              
                              using (var reader = command.ExecuteReader())
                              {
                                  while (reader.Read())
                                  {
                                      try
                                      {
                                          // ObjectNumber comes from the argument, not from the
                                          // reader, so every item in the returned list carries the
                                          // caller's string unchanged.
                                          ExUser item = new ExUser()
                                          {
                                              Id = int.Parse(reader[TT.sx[0]].ToString()),
                                              ObjectID = int.Parse(reader[TT.sx[3]].ToString()),
                                              ObjectNumber = value,
                                              Name = reader[TT.sx[2]].ToString(),
                                              KeyNumber = reader[TT.sx[6]].ToString(),
                                              PhoneMobile = reader[TT.sx[7]].ToString(),
                                              Adds = reader[TT.sx[5]].ToString(),
                                          };
                                          
                                          // The positivity check matches the overload without a
                                          // parameter. Value itself is not checked, so an empty
                                          // string is copied as is into each item's ObjectNumber.
                                          if (item.Id > 0 && item.ObjectID > 0)
                                          {
                                              list.Add(item);
                                          }
                                      }
                                      catch
                                      {
                                          // ignored
                                      }
                                  }
  
                                  reader.Close();
                              }
  
                              return list;
                          }
                      }
  
                      // As elsewhere, this null means the connection did not open. Errors raised
                      // inside the query are handled by the catch below.
                      list = null;
                  }
  
                  return list;
              }
              catch (Exception e)
              {
                  Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(e.Message, e.StackTrace)));
                  return null;
              }
          }
      }
  }
