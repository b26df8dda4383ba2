using System;

namespace EVBEBEX.Kobra8NetSdk.Enums
{
    /// <summary>
    /// Bits combine, so test with HasFlag or a mask rather than equality.
    /// </summary>
    [Flags]
    public enum ObjectSostType
    {
        None = 0,
        HasNotArmed = 1,//0x01
        HasDefect = 2,//0x02
        Deactivated = 4,//0x04
        UnknownParam1 = 8,//0x08
        UnknownParam2 = 0x10,//0x10
        Obsluzhivanie = 32,//0x20
        Proverka = 64,//0x40
        TestError = 128,//0x80
        /// <summary>
        /// 254 sets every bit from 0x02 to 0x80 at once, so a HasFlag check against it needs all of
        /// them.
        /// </summary>
        UnknownParam3 = 254
    }
}
