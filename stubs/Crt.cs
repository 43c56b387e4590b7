// Stand-in for the C runtime and the few C and Winsock functions the program calls. The heap is one region
// mapped below 2 GB, since the program keeps pointers in 32-bit ints.
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private const long HeapBase = 0x20000000, HeapSize = 0x10000000;
    private static long heapTop;
    private static readonly Dictionary<long, long> liveBlocks = new Dictionary<long, long>();
    private static readonly Dictionary<long, Stack<long>> freeBlocks = new Dictionary<long, Stack<long>>();

    [DllImport("libc")]
    private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    /// <summary>
    /// operator new: a zeroed block from the heap. A request the heap cannot hold throws, as std::bad_alloc.
    /// </summary>
    internal static unsafe void* @new(uint size)
    {
        if (heapTop == 0)
        {
            // PROT_READ | PROT_WRITE; MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE
            if ((long) mmap((IntPtr) HeapBase, (UIntPtr) HeapSize, 3, 0x4022, -1, IntPtr.Zero) != HeapBase)
                throw new InvalidOperationException("the heap could not be mapped below 2 GB");
            heapTop = HeapBase;
        }
        long length = Math.Max(8L, (size + 7L) & ~7L);
        long block;
        if (freeBlocks.TryGetValue(length, out Stack<long> blocks) && blocks.Count > 0)
        {
            block = blocks.Pop();
            NativeMemory.Clear((void*) block, (nuint) length);
        }
        else if (heapTop + length <= HeapBase + HeapSize)
        {
            block = heapTop;
            heapTop += length;
        }
        else
            throw new OutOfMemoryException($"the heap cannot hold {size} bytes");
        liveBlocks[block] = length;
        return (void*) block;
    }

    /// <summary>
    /// Allocation of large blocks; the same heap.
    /// </summary>
    internal static unsafe void* _Allocate_manually_vector_aligned(uint size) => Module1.@new(size);

    /// <summary>
    /// operator delete. Freeing a block that is not live throws.
    /// </summary>
    internal static unsafe void delete(void* block, uint size) => Module1.deleteArray(block);

    /// <summary>
    /// operator delete[].
    /// </summary>
    internal static unsafe void deleteArray(void* block)
    {
        if (block == null)
            return;
        if (!liveBlocks.Remove((long) block, out long length))
            throw new InvalidOperationException($"freeing 0x{(long) block:x}, which is not a live block");
        if (!freeBlocks.TryGetValue(length, out Stack<long> blocks))
            freeBlocks[length] = blocks = new Stack<long>();
        blocks.Push((long) block);
    }

    internal static unsafe bool IsLive(void* block) => liveBlocks.ContainsKey((long) block);

    internal static int isdigit(int c) => char.IsAsciiDigit((char) c) ? 1 : 0;

    internal static unsafe int lstrlenA(sbyte* text) => text == null ? 0 : MemoryMarshal.CreateReadOnlySpanFromNullTerminated((byte*) text).Length;

    internal static uint htonl(uint value) => (uint) IPAddress.HostToNetworkOrder((int) value);
}
