/*
 * Holds one exchange object with its sections, zones, keys and users, and can add key records
 * built from the users for key numbers not yet listed.
 */
namespace EVBEBEX.DBExchange
{

	using Data;
	using System;
	using System.Collections.Generic;
	public class DataExCollectionItem
	{
		public ExObject MainObject
		{
			get;
			set;
		}

		public List<ExSection> ListSection
		{
			get;
			set;
		}

		public List<ExZone> ListZone
		{
			get;
			set;
		}

		public List<ExKey> ListKey
		{
			get;
			set;
		}

		public List<ExUser> ListUser
		{
			get;
			set;
		}

		public void BuildKeyList()
		{
			foreach (ExUser user in ListUser)
			{
				// Any exception for one user, such as a null MainObject, is swallowed and that user
				// skipped.
				try
				{
					// Key numbers are matched with ordinal string equality, so two users sharing a
					// number give a single key, named after the first user.
					if (ListKey.Find((ExKey o) => string.Equals(o.Number, user.KeyNumber)) == null)
					{
						ListKey.Add(new ExKey
						{
							ObjectID = MainObject.Id,
							ObjectNumber = MainObject.Number,
							Number = user.KeyNumber,
							Name = user.Name
						});
					}
				}
				catch
				{
				}
			}
		}

		public DataExCollectionItem()
		{
			ListSection = new List<ExSection>();
			ListZone = new List<ExZone>();
			ListKey = new List<ExKey>();
			ListUser = new List<ExUser>();
		}
	}
}
