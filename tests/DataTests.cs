/*
 * Tests Module1's date and NTP time conversions, the text shape checks, lower-bound search and
 * node allocation for two tree types, field-by-field record assignment and archive reads. Test
 * parallelism is turned off for the assembly, so tests that share Module1's static state and
 * Console never run at the same time.
 */
using System;
using System.Text;
using ATL;
using std;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class DataTests
{
    [Fact]
    public void JulianDayGoesBothWays()
    {
        // Julian day 2451545 is 2000-01-01, and each date converted there and back must come out
        // unchanged.
        Assert.Equal(2451545, Module1.GetJulianDay(2000, 1, 1));
        foreach ((ushort y, ushort m, ushort d) in new (ushort, ushort, ushort)[] { (2000, 1, 1), (2000, 2, 29), (1999, 2, 28), (2024, 12, 31) })
        {
            ushort year, month, day;
            Module1.GetGregorianDate(Module1.GetJulianDay(y, m, d), &year, &month, &day);
            Assert.Equal((y, m, d), (year, month, day));
        }
        // 2000 is a leap year, so 28 February to 1 March is two days; in 2001 it is one day.
        Assert.Equal(2, Module1.GetJulianDay(2000, 3, 1) - Module1.GetJulianDay(2000, 2, 28));
        Assert.Equal(1, Module1.GetJulianDay(2001, 3, 1) - Module1.GetJulianDay(2001, 2, 28));
        Assert.Equal(1, Module1.GetJulianDay(2001, 1, 1) - Module1.GetJulianDay(2000, 12, 31));
    }

    [Fact]
    public void NtpDifferenceIsSigned()
    {
        // NTP times are 64-bit fixed point, with seconds in the high 32 bits and the fraction in
        // the low 32, so 0x1_8000_0000 is 1.5 seconds.
        long a = 0x1_8000_0000L, b = 0;
        Assert.Equal(1.5, Module1.Subtract((CNtpTime*) &a, (CNtpTime*) &b), 6);
        Assert.Equal(-1.5, Module1.Subtract((CNtpTime*) &b, (CNtpTime*) &a), 6);
    }

    [Fact]
    public void NtpTimeBecomesSystemTimeAndPacket()
    {
        // 2000-01-01 13:45:30.5, a Saturday; NTP counts seconds from 1900-01-01.
        long time = (3155673600L + 13 * 3600 + 45 * 60 + 30) << 32 | 0x80000000L;
        short* st = stackalloc short[8];
        Module1.ToSystemTime((CNtpTime*) &time, (_SYSTEMTIME*) st);
        // SYSTEMTIME holds year, month, day of week, day, hour, minute, second and milliseconds.
        // Saturday is 6, and the half-second fraction gives 500.
        Assert.Equal(new short[] { 2000, 1, 6, 1, 13, 45, 30, 500 }, new Span<short>(st, 8).ToArray());
        byte* packet = stackalloc byte[8];
        Module1.ToPacket((CNtpTime*) &time, (CNtpTimePacket*) packet);
        // The packet holds the seconds, 3155723130 or 0xBC18837A, and then the fraction, each
        // big-endian.
        Assert.Equal(new byte[] { 0xBC, 0x18, 0x83, 0x7A, 0x80, 0, 0, 0 }, new Span<byte>(packet, 8).ToArray());
    }

    /// <summary>
    /// IsNumber accepts only digits, and the empty string counts. IsDate checks only the MM/DD/YYYY
    /// shape, so 99/99/0000 passes, while a one-digit month, dashes or a fifth year digit fail.
    /// </summary>
    [Theory]
    [InlineData("0123456789", true, false)]
    [InlineData("", true, false)]
    [InlineData("-12", false, false)]
    [InlineData("12/31/2024", false, true)]
    [InlineData("99/99/0000", false, true)]
    [InlineData("1/31/2024", false, false)]
    [InlineData("12-31-2024", false, false)]
    [InlineData("12/31/20244", false, false)]
    public void NumbersAndDatesAreCheckedByShape(string text, bool number, bool date)
    {
        sbyte* s = Module1.Str(text);
        Assert.Equal(number, Module1.IsNumber(s));
        Assert.Equal(date, Module1.IsDate(s));
    }

    /// <summary>
    /// A head node and nodes with keys 10, 20 and 30 in the 32-bit layout: left 0, parent 4, right 8, nil flag
    /// 13, key 16; the head's parent is the root and every empty link points to the head.
    /// </summary>
    private static int Tree(bool wide, params int[] keys)
    {
        int Node() => wide ? (int) Module1.Allocate((YTDAllocator*) null, 1U) : (int) Module1.Allocate((PayersAllocator*) null, 1U);
        // With no keys, the head is its own parent, which is the empty tree.
        int head = Node();
        *(byte*) (head + 13) = 1;
        *(int*) (head + 4) = head;
        if (keys.Length == 3)
        {
            // The middle node, key 20, becomes the root, with 10 on its left and 30 on its right.
            int[] n = { Node(), Node(), Node() };
            for (int i = 0; i < 3; i++)
            {
                *(int*) n[i] = *(int*) (n[i] + 8) = head;
                *(int*) (n[i] + 16) = keys[i];
            }
            *(int*) n[1] = n[0];
            *(int*) (n[1] + 8) = n[2];
            *(int*) (head + 4) = n[1];
        }
        // The tree returned is a 4-byte block that holds the head pointer.
        int tree = (int) Module1.@new(4U);
        *(int*) tree = head;
        return tree;
    }

    [Fact]
    public void LowerBoundFindsTheFirstKeyNotLess()
    {
        foreach (bool wide in new[] { false, true })
        {
            int tree = Tree(wide, 10, 20, 30), empty = Tree(wide);
            // LowerBound gives the first node whose key is not less than the one sought, so 25
            // finds 30 and 1 finds 10. Past the largest key, or in an empty tree, it gives the
            // head.
            int Find(int t, int key) => wide ? *(int*) ((int) Module1.LowerBound((YTDTree*) t, &key) + 16) : *(int*) ((int) Module1.LowerBound((PayersTree*) t, &key) + 16);
            int Head(int t, int key) => wide ? (int) Module1.LowerBound((YTDTree*) t, &key) : (int) Module1.LowerBound((PayersTree*) t, &key);
            Assert.Equal(20, Find(tree, 20));
            Assert.Equal(30, Find(tree, 25));
            Assert.Equal(10, Find(tree, 1));
            Assert.Equal(*(int*) tree, Head(tree, 31));
            Assert.Equal(*(int*) empty, Head(empty, 5));
        }
        int iterator;
        // Constructing an iterator stores the node pointer as its only int.
        Module1.Construct((PayersIterator*) &iterator, (PayersNode*) 0x1234, null);
        Assert.Equal(0x1234, iterator);
    }

    [Fact]
    public void NodesAreSizedAndFreed()
    {
        // A count of zero gives null from both allocators, and the two very large counts throw
        // OutOfMemoryException.
        Assert.True(Module1.Allocate((PayersAllocator*) null, 0U) == null && Module1.Allocate((YTDAllocator*) null, 0U) == null);
        PayersNode* small = Module1.Allocate((PayersAllocator*) null, 40U);
        YTDNode* large = Module1.Allocate((YTDAllocator*) null, 21U);
        Assert.True(Module1.IsLive(small) && Module1.IsLive(large));
        Assert.Throws<OutOfMemoryException>(() => Module1.Allocate((PayersAllocator*) null, 42949673U));
        Assert.Throws<OutOfMemoryException>(() => Module1.Allocate((YTDAllocator*) null, 21474837U));
        PayersNode* node = Module1.Allocate((PayersAllocator*) null, 1U);
        Module1.DestroyNode(null, node);
        Assert.False(Module1.IsLive(node));
        YTDNode* wideNode = Module1.Allocate((YTDAllocator*) null, 1U);
        Module1.DestroyNode(null, wideNode);
        Assert.False(Module1.IsLive(wideNode));
        // Destroying a node that has already been freed throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => Module1.DestroyNode(null, node));
    }

    [Fact]
    public void RecordsAreAssignedFieldByField()
    {
        int* source = (int*) Module1.@new(64U), target = (int*) Module1.@new(64U);
        for (int i = 0; i < 16; i++)
            source[i] = 100 + i;
        source[12] = (int) Module1.Str("Wages");
        target[0] = 7;
        // Assigning a record to itself returns the target and leaves its fields unchanged.
        Assert.True(Module1.Assign((prcat*) target, (prcat*) target) == (prcat*) target);
        Assert.Equal(0, target[1]);
        // Assign copies the ints from index 1 on but keeps index 0. The string at index 12 gets a
        // new copy with the same text, not the source pointer.
        Module1.Assign((prcat*) target, (prcat*) source);
        Assert.Equal(7, target[0]);
        Assert.Equal(new[] { 101, 111, 113, 115 }, new[] { target[1], target[11], target[13], target[15] });
        Assert.NotEqual(source[12], target[12]);
        Assert.Equal("Wages", Module1.Text(target[12]));
        byte* history = (byte*) Module1.@new(304U), copy = (byte*) Module1.@new(304U);
        *(int*) (history + 4) = 4;
        *(double*) (history + 64) = 6.4;
        *(double*) (history + 288) = 28.8;
        *(int*) (history + 300) = 300;
        *(int*) copy = 9;
        // The history copy keeps its first int and takes the rest through offset 300, so kpt gives
        // the 300 stored there.
        Module1.Assign((PrhstNew*) copy, (PrhstNew*) history);
        Assert.Equal((9, 4, 6.4, 28.8, 300), (*(int*) copy, *(int*) (copy + 4), *(double*) (copy + 64), *(double*) (copy + 288), Module1.kpt((PrhstNew*) copy)));
    }

    [Fact]
    public void ArchiveReadsFourBytesAtATime()
    {
        // Values are read little-endian, four bytes at a time: FE FF FF FF is 4294967294 unsigned,
        // and 2A 00 00 00 is 42.
        byte* data = stackalloc byte[] { 0xFE, 0xFF, 0xFF, 0xFF, 0x2A, 0, 0, 0 };
        CArchive archive = new CArchive { m_lpBufCur = data, m_lpBufMax = data + 8 };
        uint u;
        int i;
        Module1.Read(&archive, &u);
        Module1.ReadInt(&archive, &i);
        Assert.Equal((4294967294U, 42), (u, i));
        IntPtr end = (IntPtr) (data + 8);
        // With the cursor already at the buffer end, a read throws EndOfStreamException.
        Assert.Throws<System.IO.EndOfStreamException>(() => { CArchive a = new CArchive { m_lpBufCur = (byte*) end, m_lpBufMax = (byte*) end }; int x; Module1.Read(&a, &x); });
        // GetSafeHwnd of a null window gives null.
        Assert.True(Module1.GetSafeHwnd(null) == null);
    }
}
