/*
 * Checks that scrolling screens keep their window offset opposite to their scroll positions and
 * keep those positions in range. The scroll codes are the Windows ones: 0 line up, 1 line down, 2
 * page up, 3 page down, 4 thumb position and 5 thumb track.
 */
using System;
using Xunit;

public unsafe class ScrollTests
{
    private static (int, int) Scroll(Wnd screen, string line)
    {
        Module1.Input(line);
        // Content moves against the scroll, so each offset must equal its negated position.
        Assert.Equal((-screen.scroll[3], -screen.scroll[7]), (screen.offsetX, screen.offsetY));
        return (screen.scroll[3], screen.scroll[7]);
    }

    [Fact]
    public void EachScrollingScreenMoves()
    {
        foreach (Func<IntPtr> open in new Func<IntPtr>[] { () => (IntPtr) Module1.NewCPayee(), () => (IntPtr) Module1.NewPDSHowTo(), () => (IntPtr) Module1.NewPermDataSetMenu() })
        {
            CWnd* screen = (CWnd*) open();
            Wnd wnd = ScreenTests.Screen(screen);
            int width = wnd.width, height = wnd.height;
            Scroll(wnd, $"size {width / 2} {height / 2}");
            Assert.Equal((0, height / 20), Scroll(wnd, "vscroll 1"));
            Assert.Equal((width / 20, height / 20), Scroll(wnd, "hscroll 1"));
            Module1.DestroyWindow(screen);
        }
    }

    [Fact]
    public void PositionStaysWithinTheDisplay()
    {
        CPayee* payee = Module1.NewCPayee();
        Wnd wnd = ScreenTests.Screen(payee);
        Scroll(wnd, "size 480 320");
        // At height 320, a line is 32 and the furthest position is 320, and moves past either end
        // stop there.
        Assert.Equal((0, 32), Scroll(wnd, "vscroll 1"));
        Assert.Equal((0, 0), Scroll(wnd, "vscroll 0"));
        Assert.Equal((0, 0), Scroll(wnd, "vscroll 0"));
        Assert.Equal((0, 320), Scroll(wnd, "vscroll 3"));
        Assert.Equal((0, 320), Scroll(wnd, "vscroll 3"));
        Assert.Equal((0, 0), Scroll(wnd, "vscroll 2"));
        Assert.Equal((0, 100), Scroll(wnd, "vscroll 5 100"));
        Assert.Equal((0, 320), Scroll(wnd, "vscroll 4 500"));
        // A wheel delta of 120 moves one line up; -240 moves two lines down and is held at 320.
        Assert.Equal((0, 288), Scroll(wnd, "wheel 120"));
        Assert.Equal((0, 320), Scroll(wnd, "wheel -240"));
        Assert.Equal((0, 320), Scroll(wnd, "hscroll 1"));
        // Once the height shows everything, the position returns to 0 and stays there.
        Assert.Equal((0, 0), Scroll(wnd, "size 480 640"));
        Assert.Equal((0, 0), Scroll(wnd, "vscroll 1"));
        Module1.DestroyWindow((CWnd*) payee);
    }
}
