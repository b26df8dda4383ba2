/*
 * Holds one object's descriptive fields, all strings except Id, and converts the text Number to an
 * integer on demand.
 */
namespace EVBEBEX.DBExchange.Data
{
  public class ExObject
  {
    public int          Id     { get; set; }
    public string       Type   { get; set; }
    public string       Name   { get; set; }
    public string       City   { get; set; }
    public string       Region { get; set; }
    public string       Adds   { get; set; }
    public string       Number { get; set; }

    /// <summary>
    /// Получить номер по счёту в int
    /// </summary>
    public int GetNumberInt()
    {
      int result;
      // Any text that does not parse, such as empty, letters or out-of-range values, yields 0. For
      // example, "12" gives 12 and "" gives 0.
      return !int.TryParse(Number, out result) ? 0 : result;
    }

    public ExObject()
    {
      // A fresh object has Id -1 and empty strings, so GetNumberInt returns 0 until Number is set.
      Id     = -1;
      Type   = string.Empty;
      Name   = string.Empty;
      City   = string.Empty;
      Region = string.Empty;
      Adds   = string.Empty;
      Number = string.Empty;
    }
  }
}
