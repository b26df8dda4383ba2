/*
 * Holds one object as read from JSON under the property names below, and maps it and the data
 * nested in it into integration models. MapModel maps the object itself. MapModelParts and
 * MapModelZone walk the areas and their zones, passing this object's Index down as the parent key.
 * MapModelUsers parses a second JSON text. Each collection mapper skips items whose own mapping
 * returns null, and returns an empty sequence rather than null.
 */
using System; using System.Collections.Generic; using System.Text; using Newtonsoft.Json; using System.Linq; using Envelopes;

namespace EVBEBEX.Integration.Solnonex.Models
{
	/// <summary>
	/// Объект охраны
	/// </summary>
	public class ObjectModel
	{
		/// <summary>
		/// Id записи не из АПИ
		/// </summary>
		int index;
		/// <summary>
		/// Номер объекта
		/// </summary>
		int number;
		/// <summary>
		/// Наименование объекта
		/// </summary>
		string name;
		/// <summary>
		/// Регион объекта
		/// </summary>
		string region;
		/// <summary>
		/// Город объекта
		/// </summary>
		string city;
		/// <summary>
		/// Адрес объекта
		/// </summary>
		string adds;
		/// <summary>
		/// Телефоны собственника
		/// </summary>
		string phone;
		/// <summary>
		/// Список разделов
		/// </summary>
		List<PartModel> parts;
		/// <summary>
		/// Raw JSON text of a persons envelope, kept as a string and parsed only when MapModelUsers
		/// is called.
		/// </summary>
		string jsonOfUsers;
		/// <summary>
		/// Id записи не из АПИ
		/// </summary>
		[JsonProperty("id")]
		public int Index { get => index; set => index = value; }
		/// <summary>
		/// Read from "extId"; MapModel treats a value of zero or less as invalid.
		/// </summary>
		[JsonProperty("extId")]
		public int Number { get => number; set => number = value; }
		[JsonProperty("name")]
		public string Name { get => name; set => name = value; }
		[JsonProperty("region")]
		public string Region { get => region; set => region = value; }
		[JsonProperty("city")]
		public string City { get => city; set => city = value; }
		[JsonProperty("addressShort")]
		public string Adds { get => adds; set => adds = value; }
		[JsonProperty("ownersPhone1")]
		public string Phone { get => phone; set => phone = value; }
		/// <summary>
		/// Список разделов
		/// </summary>
		[JsonProperty("areas")]
		public List<PartModel> Parts { get => parts; set => parts = value; }
		[JsonProperty("responsive")]
		public string JsonOfUsers { get => jsonOfUsers; set => jsonOfUsers = value; }
		public EVBEBEX.Integration.Models.IntegrationObject MapModel()
		{
			try
			{
				// An object with a blank name or a non-positive number is not mapped, and callers
				// get null instead of an exception.
				if (string.IsNullOrWhiteSpace(Name) || Number <= 0)
				{
					return null;
				}
				else
				{
					return new EVBEBEX.Integration.Models.IntegrationObject()
					{
						Id = Index,
						Number = Number.ToString(),
						Name = Name,
						City = City,
						Adds = Adds,
						Region = Region,
						Phone = Phone
					};
				}
			}
			catch
			{
				return null;
			}
		}
		public IEnumerable<EVBEBEX.Integration.Models.IntegrationPart> MapModelParts()
		{
			if (Parts != null && Parts.Count > 0)
			{
				// Parts.Count is only an upper bound on capacity, since parts that map to null are
				// skipped.
				var result = new List<EVBEBEX.Integration.Models.IntegrationPart>(Parts.Count);
				foreach (var item in Parts)
				{
					var part = item.MapModel(Index);
					if (part != null)
					{
						result.Add(part);
					}
				}
				return result;
			}
			else
			{
				return new EVBEBEX.Integration.Models.IntegrationPart[] { };
			}
		}
		public IEnumerable<EVBEBEX.Integration.Models.IntegrationZone> MapModelZone()
		{
			if (Parts != null && Parts.Count > 0)
			{
				var result = new List<EVBEBEX.Integration.Models.IntegrationZone>();
				foreach (var part in Parts)
				{
					// Parts without zones add nothing, and zones from all other parts go into one
					// flat list.
					if (part.Zones != null && part.Zones.Count > 0)
					{
						foreach (var zone in part.Zones)
						{
							// Each zone is tied to the object's Index and to its part's Index and
							// Number.
							var z = zone.MapModel(Index, part.Index, part.Number);
							if (z != null)
							{
								result.Add(z);
							}
						}
					}
				}
				return result;
			}
			else
			{
				return new EVBEBEX.Integration.Models.IntegrationZone[] { };
			}
		}
		public IEnumerable<EVBEBEX.Integration.Models.IntegrationUser> MapModelUsers()
		{
			if (string.IsNullOrWhiteSpace(JsonOfUsers) == false)
			{
				try
				{
					// Malformed JSON throws here and the catch returns an empty array.
					var model = JsonConvert.DeserializeObject<PersonsEnvelope>(JsonOfUsers);
					if (model.Persons != null && model.Persons.Count > 0)
					{
						// ToArray runs every mapping inside the try, so an exception from any
						// person also yields the empty array.
						return model.Persons.Select(w => w.MapModel(Index)).Where(w => w != null).ToArray();
					}
				}
				catch
				{
					return new EVBEBEX.Integration.Models.IntegrationUser[] { };
				}
			}
			// Reached when the JSON text is blank or the envelope holds no persons.
			return new EVBEBEX.Integration.Models.IntegrationUser[] { };
		}
	}
}
