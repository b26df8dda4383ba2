/*
 * Reports an export's success, elapsed time and error text, which starts empty rather than null.
 */
namespace EVBEBEX.DBExchange
{
	using System;
	public class ExportResult
	{
		public bool Success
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

		public ExportResult()
		{
			ErrorText = string.Empty;
		}
	}
}
