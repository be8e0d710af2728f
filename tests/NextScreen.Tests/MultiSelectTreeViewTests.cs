using Xunit;

namespace NextScreen.Tests
{
    /// <summary>The example's MultiSelectTreeView clicked through the X server.</summary>
    public class MultiSelectTreeViewTests
    {
        // The example's rows are 20 pixels high: A at 0, A1..A4 at 20..80, B at 100, B1 at 120.
        static void Click(string window, int row, string key = null)
        {
            // Clicks the middle of a row. Row 3 gives y = 3 * 20 + 10 = 70, which is inside A3.
            string click = "mousemove --window " + window + " 60 " + (row * 20 + 10) + " click 1";
            // The modifier key is held down only around this click.
            Run.Tool("xdotool", key == null ? click : "keydown " + key + " " + click + " keyup " + key);
        }

        [Fact]
        public void ClickCtrlClickAndShiftClickSelectSiblings()
        {
            using (var p = Run.Mono("MultiSelectTreeViewExample.exe"))
            {
                string window = null;
                try
                {
                    Assert.True(Run.Until(() => (window = Run.Tool("xdotool", "search --name ^MultiSelectTreeView$")) != ""));
                    Click(window, 1);
                    Assert.Equal("A1", Run.Line(p));
                    Click(window, 3, "ctrl");
                    Assert.Equal("A1,A3", Run.Line(p));
                    Click(window, 3, "ctrl");
                    Assert.Equal("A1", Run.Line(p));
                    // Ctrl+click on a node of another parent does not add it.
                    Click(window, 6, "ctrl");
                    Assert.Equal("B1", Run.Line(p));
                    // Shift extends the selection from B1, the last click, to row 8 (B3), taking
                    // the siblings between.
                    Click(window, 8, "shift");
                    Assert.Equal("B1,B2,B3", Run.Line(p));
                }
                finally { p.Kill(); }
            }
        }
    }
}
