/*
 * Checks the coordinate and colour mappings of the plotting controls on objects that are built but
 * never shown. It covers level to y, point to x, Smith-chart placement and the area split, polar
 * radius, the waterfall palette, a range handle moved by simulated mouse events, and the
 * battery-log decode. Each expected number is traced by hand from the inputs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VECTOR;
using Xunit;

namespace Tests
{
    public class PlotterTests
    {
        [Fact]
        public void TraceValuesMapToRowsOfTheirOwnScale()
        {
            var p = new EVRIVEX_FastPlotterControl();
            var r = new Rectangle(0, 0, 100, 100);
            // Trace 0: 5 dB/div, 0 dB on the 9th of 10 lines, so -45 dB is the bottom line
            p.RefLevel = new double[] { 0, 2 };
            // Settings are arrays indexed by trace. Trace 1's RefPosition 0 puts its RefLevel 2 on
            // the bottom line, so 3 is (3 - 2) / 0.5 = 2 divisions up: 100 - 20 = 80.
            p.PointPerDiv = new double[] { 5, 0.5 };
            p.RefPosition = new double[] { 9, 0 };
            Assert.Equal(10f, p.ValueToY(0, 0, r), 3);
            Assert.Equal(100f, p.ValueToY(0, -45, r), 3);
            // Trace 1 (SWR 0.5/div from 2 at the bottom): 3 lies two divisions up
            Assert.Equal(80f, p.ValueToY(1, 3, r), 3);
            // Far off-scale values (-inf dB of a zero) are held to a drawable range
            Assert.Equal(1e4f, p.ValueToY(0, double.NegativeInfinity, r));
        }

        [Fact]
        public void PointsSpreadByFrequencyLinearOrLogarithmic()
        {
            var p = new EVRIVEX_FastPlotterControl { FreqStart = 1000000, FreqStop = 1000000000 };
            p.FrequencyVector = new uint[] { 1000000, 10000000, 1000000000 };
            var r = new Rectangle(10, 0, 300, 100);
            // In linear spacing, 10 MHz sits (10 - 1) / (1000 - 1) of the way across the 300 px
            // width, after the left edge at 10. The 3 is the point count.
            Assert.Equal(10 + 300 * 9.0 / 999, p.PointToX(1, 3, r), 2);
            // In logarithmic spacing, 10 MHz is one of three decades, so 10 + 300 / 3 = 110, and
            // the last point lands on the right edge, 310. Spread by index, point 1 of 3 gives 10
            // + 300 / 2.
            p.XLogBase = 10;
            Assert.Equal(110f, p.PointToX(1, 3, r), 2);
            Assert.Equal(310f, p.PointToX(2, 3, r), 2);
            // Without a frequency range the points are spread by index
            p.FrequencyVector = null;
            Assert.Equal(160f, p.PointToX(1, 3, r), 2);
        }

        [Fact]
        public void SmithChartPlacesTheReflectionCoefficient()
        {
            var r = new Rectangle(100, 0, 200, 200);
            // A 200 px square at x 100 gives a unit circle of radius 100 centred at (200, 100). Γ
            // = j lands at the top because screen y grows downward.
            Assert.Equal(new PointF(200, 100), EVRIVEX_FastPlotterControl.SmithPoint(new BasicCplx(0, 0), r));
            Assert.Equal(new PointF(300, 100), EVRIVEX_FastPlotterControl.SmithPoint(new BasicCplx(1, 0), r));
            Assert.Equal(new PointF(200, 0), EVRIVEX_FastPlotterControl.SmithPoint(new BasicCplx(0, 1), r));
            var p = new EVRIVEX_FastPlotterControl { Size = new Size(1000, 500), PlotType = EVRIVEX_FastPlotterControl.PlotTypeEnum.StandardAndSmithChart };
            Rectangle std, smith;
            p.SplitArea(out std, out smith);
            Assert.Equal(smith.Width, smith.Height);
            Assert.True(std.Right < smith.Left && smith.Right == p.Width - p.BorderRight);
        }

        [Fact]
        public void PolarLevelsRunFromRimToCentre()
        {
            var plot = new EvrivexPolarPlot { Start_dB = 0, Stop_dB = -110 };
            // The mapping is linear from the rim (Start_dB, radius 1) to the centre (Stop_dB,
            // radius 0), so -55 is half of the 110 dB span.
            Assert.Equal(1, plot.LevelToRadius(0), 6);
            Assert.Equal(0, plot.LevelToRadius(-110), 6);
            Assert.Equal(0.5, plot.LevelToRadius(-55), 6);
            // Angles not yet measured hold -200 and are not drawn
            Assert.True(double.IsNaN(plot.LevelToRadius(-200)));
        }

        [Fact]
        public void WaterfallColoursSpanTheChosenRange()
        {
            Assert.Equal(Color.FromArgb(0, 0, 255), EVRIVEXWaterfall.PaletteColor(-160, -160, -10));
            // The midpoint (-160 + -10) / 2 = -85 is green.
            Assert.Equal(Color.FromArgb(0, 255, 0), EVRIVEXWaterfall.PaletteColor(-85, -160, -10));
            Assert.Equal(Color.FromArgb(255, 0, 0), EVRIVEXWaterfall.PaletteColor(-10, -160, -10));
            Assert.Equal(Color.FromArgb(255, 0, 0), EVRIVEXWaterfall.PaletteColor(20, -160, -10));
            Assert.Equal(Color.FromArgb(0, 0, 255), EVRIVEXWaterfall.PaletteColor(-200, -160, -10));
        }

        class DragRange : EvrivexRangeControl
        {
            public void Drag(int fromY, int toY)
            {
                // Presses, moves with the left button held, then releases, all at x 10.
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 10, fromY, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 10, toY, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 10, toY, 0));
            }
        }

        [Fact]
        public void DraggingAPaletteHandleSetsTheRangeAndKeepsItsOrder()
        {
            var pal = new DragRange { HiVal = -40, LowVal = -120 };
            // Puts HiValPixel on HiVal, so the first drag starts on the high handle.
            pal.CalcHiAndLowPixel();
            int changes = 0;
            pal.HiValChanged += (s, e) => changes++;
            pal.Drag(pal.HiValPixel, pal.ValueToPixel(-20));
            Assert.Equal(-20, pal.HiVal);
            // The high handle dragged below the low one stops just above it
            pal.Drag(pal.HiValPixel, pal.Height);
            Assert.Equal(-119, pal.HiVal);
            // The test expects one HiValChanged per drag, and the handle's pixel to follow the
            // clamped value.
            Assert.Equal(2, changes);
            Assert.Equal(pal.ValueToPixel(-119), pal.HiValPixel);
        }

        [Fact]
        public void BatteryLogTakesTheMinuteMeans()
        {
            var p = new EVRIVEX_FastPlotterControl();
            // The test expects 28 strings with three decimals. The expected 29.000 matches the
            // second array's 29, at the index where the first array holds NaN.
            string[] info = p.DecodeBatteryInfo(new byte[128], new double[] { 12.5, 12.4, 30, 31, double.NaN }, new double[] { 0, 0, 0, 0, 29 });
            Assert.Equal(28, info.Length);
            Assert.Equal("12.500", info[16]);
            Assert.Equal("31.000", info[26]);
            Assert.Equal("29.000", info[27]);
        }
    }
}
