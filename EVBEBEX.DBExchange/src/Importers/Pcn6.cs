/*
 * Reads monitored objects, their sections, zones and users from a MySQL database and packs them
 * into an ImportResult, either for every object or for one object number. Callers set the
 * connection settings through the chained Set methods before calling ImportAll, ImportSingle or
 * TestConnection, and those values are built into a connection string each time a connection is
 * needed. Each getter opens and disposes its own connection, runs one query, maps the rows to Ex
 * types and drops rows that fail to parse or fail range checks. Failures are reported by a getter
 * returning null and by OnErrorImport being raised on a thread-pool task, so handlers run
 * asynchronously to the caller.
 */
using System;
using System.Text;
using System.Data;
using System.Timers;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.Generic;

using MySql.Data.MySqlClient;

using EVBEBEX.DBExchange.Data;
using EVBEBEX.DBExchange.Interface;
using EVBEBEX.DBExchange.Arguments;

namespace EVBEBEX.DBExchange.Importers
{
	/// <summary>
	/// Implements IDataImporter and holds only connection settings, so an instance keeps no
	/// imported data between calls.
	/// </summary>
	public class Pcn6 : IDataImporter
	{
		/// <summary>
		/// Connection settings are written only by the Set methods through the private properties
		/// and read only by GetConnectionString. All of them start empty, so an unset value yields
		/// an empty pair such as "Port=;" in the connection string.
		/// </summary>
		private string sAddress;
		private string strPort;
		private string sDatabase;
		private string sLogin;
		private string sPassword;

		/// <summary>
		/// Raised through Task.Factory.StartNew, so handlers run on a pool thread, possibly after
		/// the reporting method has returned. One failed import can raise it more than once: for
		/// example, once from GetMysqlConnection with the driver's message and again from ImportAll
		/// with empty strings.
		/// </summary>
		public event EventHandler<ErrorArgs> OnErrorImport;

		#region Constructor

		public Pcn6()
		{
			this.sAddress = string.Empty;
			this.strPort = string.Empty;
			this.sDatabase = string.Empty;
			this.sLogin = string.Empty;
			this.sPassword = string.Empty;
		}

		#endregion Constructor

		//############################################################################################################

		#region Properties

		private string Address
		{
			get { return sAddress; }
			set { sAddress = value; }
		}

		private string Port
		{
			get { return strPort; }
			set { strPort = value; }
		}

		private string Database
		{
			get { return sDatabase; }
			set { sDatabase = value; }
		}

		private string Login
		{
			get { return sLogin; }
			set { sLogin = value; }
		}

		private string Password
		{
			get { return sPassword; }
			set { sPassword = value; }
		}

		#endregion Properties

		//############################################################################################################

		#region Public Methods

		public ImportResult ImportAll()
		{
			// Time in the result covers all four queries and is measured as wall-clock time with
			// DateTime.Now.
			var currentTime = DateTime.Now;
			List<ExSection> sections = null;
			List<ExZone> zones = null;
			List<ExUser> users = null;

			try
			{
				// The four queries run one after another, each on its own connection. A failure in
				// one does not stop the later ones, because every getter catches its own errors
				// and returns null.
				var objects = GetListObjects();

				sections = GetListSections();

				zones = GetListZones();

				users = GetListUsers();

				// Null means the connection did not open or the query threw, while an empty list
				// means the query ran and found no valid rows. Only null fails the import.
				if (objects == null || sections == null || zones == null || users == null)
				{
					// The message and stack trace are empty because the specific error, if there
					// was one, was already reported by the getter or by GetMysqlConnection.
					Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(string.Empty, string.Empty)));
					return new ImportResult()
					{
						Time = DateTime.Now - currentTime,
						Success = false,
						ErrorText = "Error.DataBaseRequest"
					};
				}

				// This importer never reads keys, so ListKey is always an empty list.
				return (new ImportResult()
				{
					Time = DateTime.Now - currentTime,
					Success = true,
					Data = new DataExCollection()
					{
						ListObject = objects,
						ListSection = sections,
						ListZone = zones,
						ListKey = new List<ExKey>(),
						ListUser = users,
					}
				});
			}
			catch (Exception err)
			{
				// Reached only by exceptions that the getters do not catch themselves. Execution
				// then falls through to the failure result below.
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
			}

			return (new ImportResult()
			{
				Time = DateTime.Now - currentTime,
				Success = false,
				ErrorText = "Error.DataBaseRequest"
			});
		}

		public ImportResult ImportSingle(string number)
		{
			var currentTime = DateTime.Now;
			ExObject data = null;
			List<ExSection> sections = null;
			List<ExZone> zones = null;
			List<ExUser> users = null;

			// Unlike ImportAll there is no try block here, so this relies on each getter catching
			// its own exceptions. The number is passed through as a query parameter and is not
			// checked or parsed here.
			data = GetInfoObjectByNumber(number);
			sections = GetListSectionsByNumber(number);
			zones = GetListZonesByNumber(number);
			users = GetListUsersByNumber(number);

			// A null list from any getter fails the import.
			if (data == null || sections == null || users == null || zones == null)
			{
				// Also fires when the object simply does not exist, because GetInfoObjectByNumber
				// returns null in that case as well.
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(string.Empty, string.Empty)));
				return new ImportResult()
				{
					Time = DateTime.Now - currentTime,
					Success = false,
					ErrorText = "Error.DataBaseRequest"
				};
			}

			// The single object is wrapped in a one-item list so the result has the same shape as
			// ImportAll's.
			return (new ImportResult()
			{
				Time = DateTime.Now - currentTime,
				Success = true,
				Data = new DataExCollection()
				{
					ListObject = new List<ExObject>() { data },
					ListSection = sections,
					ListZone = zones,
					ListKey = new List<ExKey>(),
					ListUser = users,
				}
			});
		}

		/// <summary>
		/// The value is accepted and ignored, since this importer reads only from a server. It
		/// still returns itself so calls can be chained.
		/// </summary>
		public IDataImporter SetFile(string value)
		{
			return (this);
		}
		public IDataImporter SetServer(string value)
		{
			Address = value;

			return (this);
		}
		/// <summary>
		/// Stored as text because it is appended straight into the connection string.
		/// </summary>
		public IDataImporter SetPort(int value)
		{
			Port = value.ToString();

			return (this);
		}
		public IDataImporter SetDatabase(string value)
		{
			Database = value;

			return (this);
		}
		public IDataImporter SetLogin(string value)
		{
			Login = value;

			return (this);
		}
		public IDataImporter SetPassword(string value)
		{
			Password = value;

			return (this);
		}

		/// <summary>
		/// Opens a fresh connection just to check it. GetMysqlConnection swallows open failures, so
		/// a bad setting gives false here plus an OnErrorImport event rather than an exception.
		/// </summary>
		public bool TestConnection()
		{
			var myConnection = GetMysqlConnection();

			var ret = (myConnection.State == ConnectionState.Open);
			// Disposed right away, since the connection is used only to read its state.
			myConnection.Dispose();

			return (ret);
		}

		#endregion Public Methods

		//############################################################################################################

		#region Private Methods

		private string GetConnectionString()
		{
			// Example: server "db", port 3306, database "guard", login "u" and password "p" give
			// "Server=db;Port=3306;Database=guard;Uid=u;Pwd=p;". Values are appended exactly as
			// set.
			var strConnection = new StringBuilder();

			strConnection.Append("Server=");
			strConnection.Append(this.Address);
			strConnection.Append(";Port=");
			strConnection.Append(this.Port);
			strConnection.Append(";Database=");
			strConnection.Append(this.Database);
			strConnection.Append(";Uid=");
			strConnection.Append(this.Login);
			strConnection.Append(";Pwd=");
			strConnection.Append(this.Password);
			strConnection.Append(";");

			return (strConnection.ToString());
		}

		/// <summary>
		/// Always returns a connection object, whether or not it opened. Callers must check State
		/// themselves and are responsible for disposing it.
		/// </summary>
		private MySqlConnection GetMysqlConnection()
		{
			var myConnection = new MySqlConnection(GetConnectionString());

			try
			{
				myConnection.Open();
			}
			catch (Exception err)
			{
				// The exception is swallowed here and reported only through the event.
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
			}

			return (myConnection);
		}

		/// <summary>
		/// Lists all objects from grs_objtbl. It returns null if the connection did not open or the
		/// query threw, and otherwise a list that may be empty.
		/// </summary>
		private List<ExObject> GetListObjects()
		{
			try
			{
				var dataList = new List<ExObject>();

				using (var dataConnection = GetMysqlConnection())
				{
					if (dataConnection.State == ConnectionState.Open)
					{
						using (var dataCommand = new MySqlCommand("SELECT  *  FROM `grs_objtbl`", dataConnection))
						{
							using (var dataReader = dataCommand.ExecuteReader())
							{
								while (dataReader.Read())
								{
									// A row whose num is not an integer, or that lacks a read
									// column, throws here and is skipped silently, while the
									// remaining rows still load.
									try
									{
										// Id and Number both come from num: Id as an integer and
										// Number as its text form.
										var data = new ExObject()
										{
											Id = int.Parse(dataReader["num"].ToString()),
											Number = dataReader["num"].ToString(),
											Name = dataReader["name"].ToString(),
											City = dataReader["town"].ToString(),
											Region = dataReader["dir"].ToString(),

											Adds = CreateAdditionalFields(
												dataReader["chief"].ToString(),
												dataReader["chief_phone"].ToString(),
												dataReader["chief_mobile"].ToString(),
												dataReader["tel1"].ToString(),
												dataReader["tel2"].ToString()),
										};

										// Rows with a zero or negative num are dropped. For
										// example, num "-5" parses but fails this check.
										if ((data.Id > 0) && (int.Parse(data.Number) > 0))
										{
											dataList.Add(data);
										}
									}
									catch { }
								}

								// Closed explicitly, and the using block then disposes it as well.
								dataReader.Close();
							}
						}
					}
					else
					{
						// Null rather than an empty list, so ImportAll can tell a connection
						// failure apart from a table with no rows.
						dataList = null;
					}
				}

				return (dataList);
			}
			catch (Exception err)
			{
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
				return (null);
			}
		}

		/// <summary>
		/// Returns the object whose num equals number, or null when the connection did not open, no
		/// row matches, num is not positive, or any step threw.
		/// </summary>
		private ExObject GetInfoObjectByNumber(string number)
		{
			try
			{
				using (var dataConnection = GetMysqlConnection())
				{
					if (dataConnection.State == ConnectionState.Open)
					{
						using (var dataCommand = new MySqlCommand("SELECT  `grs_objtbl`.*  FROM `grs_objtbl` WHERE `grs_objtbl`.`num`=@number  LIMIT 1", dataConnection))
						{
							// The number is sent as a parameter, so its text never becomes part of
							// the SQL.
							dataCommand.Parameters.AddWithValue("@number", number);
							using (var dataReader = dataCommand.ExecuteReader())
							{
								// Only the first row is read, and LIMIT 1 already caps the result
								// at one row.
								if (dataReader.Read())
								{
									// There is no per-row catch here, so a parse failure reaches
									// the outer catch, which raises OnErrorImport and returns
									// null.
									var data = new ExObject()
									{
										Id = int.Parse(dataReader["num"].ToString()),
										Number = dataReader["num"].ToString(),
										Name = dataReader["name"].ToString(),
										City = dataReader["town"].ToString(),
										Region = dataReader["dir"].ToString(),

										Adds = CreateAdditionalFields(
											dataReader["chief"].ToString(),
											dataReader["chief_phone"].ToString(),
											dataReader["chief_mobile"].ToString(),
											dataReader["tel1"].ToString(),
											dataReader["tel2"].ToString()),
									};

									if ((data.Id > 0) && (int.Parse(data.Number) > 0))
									{
										return (data);
									}
								}
							}
						}
					}
				}

				return (null);
			}
			catch (Exception err)
			{
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
				return (null);
			}
		}

		/// <summary>
		/// Lists every row of grs_crdtbl joined to grs_objtbl on the object number. The SELECT
		/// takes only grs_crdtbl columns.
		/// </summary>
		private List<ExUser> GetListUsers()
		{
			try
			{
				var dataList = new List<ExUser>();

				using (var dataConnection = GetMysqlConnection())
				{
					if (dataConnection.State == ConnectionState.Open)
					{
						using (var dataCommand = new MySqlCommand("SELECT  `grs_crdtbl`.*  FROM `grs_crdtbl` LEFT JOIN  `grs_objtbl` ON  `grs_crdtbl`.`obj_num` = `grs_objtbl`.`num`", dataConnection))
						{
							using (var dataReader = dataCommand.ExecuteReader())
							{
								while (dataReader.Read())
								{
									try
									{
										// ObjectID and ObjectNumber both come from obj_num, as an
										// integer and as text.
										var data = new ExUser()
										{
											Id = int.Parse(dataReader["num"].ToString()),

											ObjectID = int.Parse(dataReader["obj_num"].ToString()),
											ObjectNumber = dataReader["obj_num"].ToString(),

											Name = dataReader["fio"].ToString(),
											Role = dataReader["role"].ToString(),
											KeyNumber = dataReader["key_id"].ToString(),

											PhoneMobile = dataReader["tel_mobile"].ToString(),
											PhoneWork = dataReader["tel_work"].ToString(),
											PhoneHome = dataReader["tel_home"].ToString(),

											Adds = CreateUserAdditionalFields(
												dataReader["town"].ToString(),
												dataReader["chief"].ToString(),
												dataReader["chief_phone"].ToString(),
												dataReader["tel1"].ToString(),
												dataReader["tel2"].ToString()),
										};

										// A user is kept only when its own num and its obj_num are
										// both positive. The name, role, key and phone fields are
										// not checked.
										if ((data.Id > 0) && (data.ObjectID > 0) && (int.Parse(data.ObjectNumber) > 0))
										{
											dataList.Add(data);
										}
									}
									catch { }
								}

								dataReader.Close();
							}
						}
					}
					else
					{
						dataList = null;
					}
				}

				return (dataList);
			}
			catch (Exception err)
			{
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
				return (null);
			}
		}

		/// <summary>
		/// Uses the same mapping and filter as GetListUsers, limited to rows whose obj_num equals
		/// number.
		/// </summary>
		private List<ExUser> GetListUsersByNumber(string number)
		{
			try
			{
				var dataList = new List<ExUser>();

				using (var dataConnection = GetMysqlConnection())
				{
					if (dataConnection.State == ConnectionState.Open)
					{
						using (var dataCommand = new MySqlCommand("SELECT  `grs_crdtbl`.*  FROM `grs_crdtbl` LEFT JOIN  `grs_objtbl` ON  `grs_crdtbl`.`obj_num` = `grs_objtbl`.`num`  WHERE `grs_crdtbl`.`obj_num`=@number", dataConnection))
						{
							dataCommand.Parameters.AddWithValue("@number", number);
							using (var dataReader = dataCommand.ExecuteReader())
							{
								while (dataReader.Read())
								{
									try
									{
										var data = new ExUser()
										{
											Id = int.Parse(dataReader["num"].ToString()),

											ObjectID = int.Parse(dataReader["obj_num"].ToString()),
											ObjectNumber = dataReader["obj_num"].ToString(),

											Name = dataReader["fio"].ToString(),
											Role = dataReader["role"].ToString(),
											KeyNumber = dataReader["key_id"].ToString(),

											PhoneMobile = dataReader["tel_mobile"].ToString(),
											PhoneWork = dataReader["tel_work"].ToString(),
											PhoneHome = dataReader["tel_home"].ToString(),

											Adds = CreateUserAdditionalFields(
												dataReader["town"].ToString(),
												dataReader["chief"].ToString(),
												dataReader["chief_phone"].ToString(),
												dataReader["tel1"].ToString(),
												dataReader["tel2"].ToString()),
										};

										if ((data.Id > 0) && (data.ObjectID > 0) && (int.Parse(data.ObjectNumber) > 0))
										{
											dataList.Add(data);
										}
									}
									catch { }
								}

								dataReader.Close();
							}
						}
					}
					else
					{
						dataList = null;
					}
				}

				return (dataList);
			}
			catch (Exception err)
			{
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
				return (null);
			}
		}

		/// <summary>
		/// Sections come from grk_groups. Only grk_groups columns are selected, so the join adds no
		/// mapped fields.
		/// </summary>
		private List<ExSection> GetListSections()
		{
			try
			{
				var dataList = new List<ExSection>();

				using (var dataConnection = GetMysqlConnection())
				{
					if (dataConnection.State == ConnectionState.Open)
					{
						using (var dataCommand = new MySqlCommand("SELECT `grk_groups`.* FROM `grk_groups` LEFT JOIN `grs_objtbl` ON `grs_objtbl`.`num` = `grk_groups`.`obj_num`", dataConnection))
						{
							using (var dataReader = dataCommand.ExecuteReader())
							{
								while (dataReader.Read())
								{
									try
									{
										// shs_num must parse as an integer here. Text such as "A1"
										// throws, and the catch below skips the row.
										var data = new ExSection()
										{
											Id = int.Parse(dataReader["num"].ToString()),

											ObjectID = int.Parse(dataReader["obj_num"].ToString()),
											ObjectNumber = dataReader["obj_num"].ToString(),

											Number = int.Parse(dataReader["shs_num"].ToString()),
											Name = dataReader["name"].ToString(),
										};

										// Example: shs_num 12 with the name "Hall" is kept, while
										// shs_num 0 or 100, or a blank name, drops the row.
										if ((data.Id > 0) && (data.ObjectID > 0) && (int.Parse(data.ObjectNumber) > 0) && (data.Number >= 1 && data.Number <= 99) && !string.IsNullOrWhiteSpace(data.Name))
										{
											dataList.Add(data);
										}
									}
									catch { }
								}

								dataReader.Close();
							}
						}
					}
					else
					{
						dataList = null;
					}
				}

				return (dataList);
			}
			catch (Exception err)
			{
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
				return (null);
			}
		}

		/// <summary>
		/// Same as GetListSections, limited through the parameter to one object's rows.
		/// </summary>
		private List<ExSection> GetListSectionsByNumber(string number)
		{
			try
			{
				var dataList = new List<ExSection>();

				using (var dataConnection = GetMysqlConnection())
				{
					if (dataConnection.State == ConnectionState.Open)
					{
						using (var dataCommand = new MySqlCommand("SELECT `grk_groups`.* FROM `grk_groups` LEFT JOIN `grs_objtbl` ON `grs_objtbl`.`num` = `grk_groups`.`obj_num` WHERE `grk_groups`.`obj_num` = @number", dataConnection))
						{
							dataCommand.Parameters.AddWithValue("@number", number);
							using (var dataReader = dataCommand.ExecuteReader())
							{
								while (dataReader.Read())
								{
									try
									{
										var data = new ExSection()
										{
											Id = int.Parse(dataReader["num"].ToString()),

											ObjectID = int.Parse(dataReader["obj_num"].ToString()),
											ObjectNumber = dataReader["obj_num"].ToString(),

											Number = int.Parse(dataReader["shs_num"].ToString()),
											Name = dataReader["name"].ToString(),
										};

										if ((data.Id > 0) && (data.ObjectID > 0) && (int.Parse(data.ObjectNumber) > 0) && (data.Number >= 1 && data.Number <= 99) && !string.IsNullOrWhiteSpace(data.Name))
										{
											dataList.Add(data);
										}
									}
									catch { }
								}

								dataReader.Close();
							}
						}
					}
					else
					{
						dataList = null;
					}
				}

				return (dataList);
			}
			catch (Exception err)
			{
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
				return (null);
			}
		}

		/// <summary>
		/// Zones come from grk_lines. The joins on object number, and on section number plus object
		/// number, add no selected columns.
		/// </summary>
		private List<ExZone> GetListZones()
		{
			try
			{
				var dataList = new List<ExZone>();

				using (var dataConnection = GetMysqlConnection())
				{
					if (dataConnection.State == ConnectionState.Open)
					{
						using (var dataCommand = new MySqlCommand("SELECT `grk_lines`.* FROM `grk_lines` LEFT JOIN `grs_objtbl` ON `grs_objtbl`.`num` = `grk_lines`.`obj_num` LEFT JOIN `grk_groups` ON `grk_groups`.`shs_num` = `grk_lines`.`shs_num` AND `grk_groups`.`obj_num` = `grk_lines`.`obj_num`", dataConnection))
						{
							using (var dataReader = dataCommand.ExecuteReader())
							{
								while (dataReader.Read())
								{
									try
									{
										// Unlike sections, shs_num and key_id are kept as text
										// without parsing. A zone is therefore not dropped for a
										// non-numeric or out-of-range section number.
										var data = new ExZone()
										{
											Id = int.Parse(dataReader["num"].ToString()),

											ObjectID = int.Parse(dataReader["obj_num"].ToString()),
											ObjectNumber = dataReader["obj_num"].ToString(),

											SectionNumber = dataReader["shs_num"].ToString(),

											Number = dataReader["key_id"].ToString(),
											Name = dataReader["name"].ToString(),
										};

										// Only the zone's num and obj_num are checked.
										if ((data.Id > 0) && (data.ObjectID > 0) && (int.Parse(data.ObjectNumber) > 0))
										{
											dataList.Add(data);
										}
									}
									catch { }
								}

								dataReader.Close();
							}
						}
					}
					else
					{
						dataList = null;
					}
				}

				return (dataList);
			}
			catch (Exception err)
			{
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
				return (null);
			}
		}

		/// <summary>
		/// Same as GetListZones, limited to one object.
		/// </summary>
		private List<ExZone> GetListZonesByNumber(string number)
		{
			try
			{
				var dataList = new List<ExZone>();

				using (var dataConnection = GetMysqlConnection())
				{
					if (dataConnection.State == ConnectionState.Open)
					{
						using (var dataCommand = new MySqlCommand("SELECT `grk_lines`.* FROM `grk_lines` LEFT JOIN `grs_objtbl` ON `grs_objtbl`.`num` = `grk_lines`.`obj_num` LEFT JOIN `grk_groups` ON `grk_groups`.`shs_num` = `grk_lines`.`shs_num` AND `grk_groups`.`obj_num` = `grk_lines`.`obj_num` WHERE `grk_lines`.`obj_num`=@number", dataConnection))
						{
							dataCommand.Parameters.AddWithValue("@number", number);
							using (var dataReader = dataCommand.ExecuteReader())
							{
								while (dataReader.Read())
								{
									try
									{
										var data = new ExZone()
										{
											Id = int.Parse(dataReader["num"].ToString()),

											ObjectID = int.Parse(dataReader["obj_num"].ToString()),
											ObjectNumber = dataReader["obj_num"].ToString(),

											SectionNumber = dataReader["shs_num"].ToString(),

											Number = dataReader["key_id"].ToString(),
											Name = dataReader["name"].ToString(),
										};

										if ((data.Id > 0) && (data.ObjectID > 0) && (int.Parse(data.ObjectNumber) > 0))
										{
											dataList.Add(data);
										}
									}
									catch { }
								}

								dataReader.Close();
							}
						}
					}
					else
					{
						dataList = null;
					}
				}

				return (dataList);
			}
			catch (Exception err)
			{
				Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new ErrorArgs(err.Message, err.StackTrace)));
				return (null);
			}
		}

		/// <summary>
		/// Joins up to five values into one comma-separated line and skips blank ones. The first
		/// value gets a Table.Town label, and the second and third share one Table.Dir label when
		/// both are present. Example: ("A", "B", "C", "", "D") builds "Table.Town A,Table.Dir B,
		/// C,D,", which is trimmed to "Table.Town A,Table.Dir B, C,D".
		/// </summary>
		private string CreateAdditionalFields(string first, string second, string third, string fourth, string fifth)
		{
			var builder = new StringBuilder();

			if (!string.IsNullOrWhiteSpace(first))
			{
				builder.Append("Table.Town " + first + ",");
			}

			if (!string.IsNullOrWhiteSpace(second) && !string.IsNullOrWhiteSpace(third))
			{
				builder.Append("Table.Dir " + second + ", " + third + ",");
			}
			else if (!string.IsNullOrWhiteSpace(second))
			{
				builder.Append("Table.Dir " + second + ",");
			}
			else if (!string.IsNullOrWhiteSpace(third))
			{
				builder.Append("Table.Dir " + third + ",");
			}

			if (!string.IsNullOrWhiteSpace(fourth))
			{
				builder.Append(fourth + ",");
			}

			if (!string.IsNullOrWhiteSpace(fifth))
			{
				builder.Append(fifth + ",");
			}

			// Trim removes commas and spaces only at both ends, which drops the trailing comma.
			// All-blank input gives an empty string.
			return (builder.ToString().Trim(new char[] { ',', ' ' }));
		}

		/// <summary>
		/// Joins values the same way as CreateAdditionalFields, but the first value is unlabelled,
		/// the second gets Table.Town and the third gets its own Table.Dir. Example: ("X", "Y", "",
		/// "", "Z") gives "X,Table.Town Y,Z".
		/// </summary>
		private string CreateUserAdditionalFields(string first, string second, string third, string fourth, string fifth)
		{
			var builder = new StringBuilder();

			if (!string.IsNullOrWhiteSpace(first))
			{
				builder.Append(first + ",");
			}

			if (!string.IsNullOrWhiteSpace(second))
			{
				builder.Append("Table.Town " + second + ",");
			}

			if (!string.IsNullOrWhiteSpace(third))
			{
				builder.Append("Table.Dir " + third + ",");
			}

			if (!string.IsNullOrWhiteSpace(fourth))
			{
				builder.Append(fourth + ",");
			}

			if (!string.IsNullOrWhiteSpace(fifth))
			{
				builder.Append(fifth + ",");
			}

			return (builder.ToString().Trim(new char[] { ',', ' ' }));
		}

		#endregion Private Methods
	}
}
