/*
 * Numbers two query commands: addtable is 0, gettable is 1.
 */
namespace EVBEBEX.Kobra8NetSdk.Enums
{
    public enum QueryCommands
    {
        addtable = 0,
        gettable = 1,
    }
}
