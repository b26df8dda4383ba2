/*
 * Holds a key record's ids and text fields; the constructor sets both ids to -1 and every string
 * to empty rather than null.
 */
namespace EVBEBEX.DBExchange.Data
{
  public class ExKey
  {
    public int Id { get; set; }

    public int ObjectID { get; set; }

    public string ObjectNumber { get; set; }

    public string Number { get; set; }

    public string Name { get; set; }

    public ExKey()
    {
      Id = -1;
      ObjectID = -1;
      ObjectNumber = string.Empty;
      Number = string.Empty;
      Name = string.Empty;
    }
  }
}
