/*
 * Reports an import's success, time, error text and data; only this assembly sets them, and data
 * and error text start empty.
 */
namespace EVBEBEX.DBExchange
{
	using System;
	public class ImportResult
	{
		public bool Success
		{
			get;
			internal set;
		}

		public DataExCollection Data
		{
			get;
			internal set;
		}

		public TimeSpan Time
		{
			get;
			internal set;
		}

		public string ErrorText
		{
			get;
			internal set;
		}

		public ImportResult()
		{
			Data = new DataExCollection();
			ErrorText = string.Empty;
		}
	}
}
