/*
 * Declares the program's classes and its standard-library containers as opaque structs. Each Size
 * matches the byte count the struct is allocated with, so sizeof and pointer arithmetic line up
 * with the fixed offsets the code reads and writes. Structs with no Size are empty and take one
 * byte.
 */
using System.Runtime.InteropServices;

// The program's own classes, as blocks of memory of a 32-bit build; their fields are read at fixed offsets.
[StructLayout(LayoutKind.Sequential, Size = 7320)] internal struct CPayee { }
[StructLayout(LayoutKind.Sequential, Size = 472)] internal struct CPayer3 { }
[StructLayout(LayoutKind.Sequential, Size = 208)] internal struct PayrollYear { }
[StructLayout(LayoutKind.Sequential, Size = 472)] internal struct PDSHowTo { }
[StructLayout(LayoutKind.Sequential, Size = 344)] internal struct PermDataSetMenu { }
/// <summary>
/// This equals NewProgressWnd's 424. The bar object starts at 296, and its handle is read at 328,
/// which is 32 bytes in, where a CWnd keeps its handle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 424)] internal struct CProgressWnd { }
[StructLayout(LayoutKind.Sequential, Size = 268)] internal struct CSortListCtrl { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ItemData { }
/// <summary>
/// The 28 bytes are seven ints: the window at 0, then the page size, display size and scroll
/// position, each a width and height pair, at 4, 12 and 20.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CScrollHelper { }
[StructLayout(LayoutKind.Sequential, Size = 64)] internal struct prcat { }
[StructLayout(LayoutKind.Sequential, Size = 304)] internal struct PrhstNew { }
internal struct Prhst { }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct CPayers { }
[StructLayout(LayoutKind.Sequential, Size = 176)] internal struct YTDObject { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CNtpTime { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CNtpTimePacket { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct Rijndael { }
internal struct set1 { }
internal struct CSNTPClient { }

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 100)] internal struct PayersNode { }
    /// <summary>
    /// 200 bytes is the size that Deallocate passes to delete for each node.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 200)] internal struct YTDNode { }
    /// <summary>
    /// 4 bytes is one pointer of the 32-bit build.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PayersTree { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct YTDTree { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PayersIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct rn { }
    internal struct PayersPair { }
    internal struct YTDPair { }
    internal struct zp { }
    internal struct zq { }
    internal struct nq { }
    internal struct PayersAllocator { }
    internal struct YTDAllocator { }
}
