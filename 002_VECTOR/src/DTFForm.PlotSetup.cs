using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Media;
using System.Windows.Forms;
using Resource = VECTOR.Properties.Resources;
using Microsoft.Win32;
using System.Windows;
using System.Xml.Serialization;
namespace VECTOR
{
    public partial class DTFForm : Form, IRemoteCmd
    {
#if false // repeats declarations of another part of the class: left out of the build

        private const int MEAS_STATUS_MASK_MEAS = (int)0x20;
        private const string TO_STR__RANGE = "F2";
        private const string TO_STR__DIELECTRIC = "F3";
        private const string STR_FMT__RANGE = "{0}m";
        private const string STR_FMT__DIELECTRIC = "{0}VF";
        private const double freqDivisor = 1000000.0;
        private EVRIVEX_FastPlotterControl plotter1;
        private Button btnTrace2;
        private Button btnTrace4;
        private Button btnTrace3;
        private Button btnTrace1;
        private DualFontButton btn1;
        private DualFontButton btn2;
        private DualFontButton btn3;
        private DualFontButton btn4;
        private DualFontButton btn5;
        private DualFontButton btn6;
        private Label label1;
        private PictureBox pictureBox2;
        public DeviceInfoHwClass DeviceInfoHw;

        /// <summary>
        /// This is a 1-based trace number from 1 to 4, and the trace arrays are indexed with
        /// TraceSelected - 1.
        /// </summary>
        private int TraceSelected = 1;
        private TraceState[] TraceStateVector;
        private TraceMeas[] TraceMeasVector;
        private TraceFormat[] TraceFormatVector;
        private TraceDisplayMode[] TraceDisplayModeVector;
        private List<double[]> PointPerDivPreset;
        /// <summary>
        /// The first index is the measurement id from GetTraceMeasId and the second is the trace
        /// from 0 to 3.
        /// </summary>
        private IntParameter[,] PointPerDivIdx;
        private DoubleParameter[,] RefLevel;
        private DoubleParameter[,] RefPosition;
        private DoubleParameter StartFrequency = new DoubleParameter();
        private DoubleParameter StopFrequency = new DoubleParameter();
        private double StartFrequencyFromFile;
        private double StopFrequencyFromFile;
        private uint[] FreqTable;
        private MenuList SelectedMenu = MenuList.TOP;

        private int OutputPowerAtAttenuation0dB;
        private IntParameter OutputPowerAttenuation = new IntParameter();
        private IntParameter OutputPower = new IntParameter();
        private DoubleParameter Dielectric = new DoubleParameter();
        private DoubleParameter RangeFromFile;
        private DoubleParameter Range = new DoubleParameter();
        private DTFMode DtfMode = DTFMode.Auto;
 
#endif

        /// <summary>
        /// This builds the four-trace plot from live settings and puts DtfMode back to Auto on
        /// every call.
        /// </summary>
        private void InitPlot(bool ReInitAmplVector)
        {
            DtfMode = DTFMode.Auto;
            plotter1.InfoBatteria = new Byte[128];
            //1) GENERATE ASCISSA VECTOR
            plotter1.FrequencyVector = GenerateFreqTable();
            // This runs before StartFrequency and StopFrequency are read below, so whatever it
            // changes in them reaches FreqStart and FreqStop.
            DTF_AdjustFrequencies();

            // UiVal is multiplied by 1,000,000, so 1500 becomes 1500000000. Convert.ToUInt32
            // rounds to the nearest whole number and throws OverflowException for a negative
            // result or one above 4294967295, which is a UiVal above about 4294.97.
            plotter1.FreqStart = Convert.ToUInt32(StartFrequency.UiVal * freqDivisor);
            plotter1.FreqStop = Convert.ToUInt32(StopFrequency.UiVal * freqDivisor);

            //2) GENERATE ORDINATE VECTORS
            if (ReInitAmplVector)
            {
                // There is one data array per trace, each as long as the frequency table. Without
                // ReInitAmplVector the existing arrays are kept as they are.
                plotter1.YdataList = new List<BasicCplx[]>();
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));

                plotter1.YrefList = new List<BasicCplx[]>();
                plotter1.YrefList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YrefList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YrefList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YrefList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
            }

            //2A) punti/div per tutte le misure
            int[] traceMeasIndex = new int[4];

            // The measurement id picks the row of RefLevel, RefPosition and PointPerDivIdx, and
            // the trace number 0 to 3 picks the column, so each trace keeps its own scale for each
            // measurement.
            traceMeasIndex[0] = GetTraceMeasId(TraceFormatVector[0]);
            traceMeasIndex[1] = GetTraceMeasId(TraceFormatVector[1]);
            traceMeasIndex[2] = GetTraceMeasId(TraceFormatVector[2]);
            traceMeasIndex[3] = GetTraceMeasId(TraceFormatVector[3]);

            double TraceRLevel = RefLevel[traceMeasIndex[0], 0].UiVal;
            double TraceRPosition = RefPosition[traceMeasIndex[0], 0].UiVal;
            double TracePointPerDiv = PointPerDivPreset[traceMeasIndex[0]][PointPerDivIdx[traceMeasIndex[0], 0].UiVal];
            double TraceRLevel1 = RefLevel[traceMeasIndex[1], 1].UiVal;
            double TraceRPosition1 = RefPosition[traceMeasIndex[1], 1].UiVal;
            double TracePointPerDiv1 = PointPerDivPreset[traceMeasIndex[1]][PointPerDivIdx[traceMeasIndex[1], 1].UiVal];
            double TraceRLevel2 = RefLevel[traceMeasIndex[2], 2].UiVal;
            double TraceRPosition2 = RefPosition[traceMeasIndex[2], 2].UiVal;
            double TracePointPerDiv2 = PointPerDivPreset[traceMeasIndex[2]][PointPerDivIdx[traceMeasIndex[2], 2].UiVal];
            double TraceRLevel3 = RefLevel[traceMeasIndex[3], 3].UiVal;
            double TraceRPosition3 = RefPosition[traceMeasIndex[3], 3].UiVal;
            double TracePointPerDiv3 = PointPerDivPreset[traceMeasIndex[3]][PointPerDivIdx[traceMeasIndex[3], 3].UiVal];

            //3) SET PLOTTER DATA
            plotter1.RefLevel = new double[4];
            plotter1.PointPerDiv = new double[4];
            plotter1.RefPosition = new double[4];

            for (int i = 0; i < 4; i++)
            {
                plotter1.RefLevel[i] = RefLevel[traceMeasIndex[i], i].UiVal;
            }

            for (int i = 0; i < 4; i++)
            {
                // PointPerDivIdx stores a position in that measurement's preset list, not the
                // value itself. With presets {1, 2, 5, 10}, an index of 2 gives 5 per division.
                plotter1.PointPerDiv[i] = PointPerDivPreset[traceMeasIndex[i]][PointPerDivIdx[traceMeasIndex[i], i].UiVal];
            }

            for (int i = 0; i < 4; i++)
            {
                plotter1.RefPosition[i] = RefPosition[traceMeasIndex[i], i].UiVal;
            }

            // This copies into the plotter's existing arrays, which must already hold at least
            // four elements or Array.Copy throws.
            Array.Copy(TraceStateVector, plotter1.TraceStatusVector, 4);
            Array.Copy(TraceDisplayModeVector, plotter1.TraceDisplayModeVector, 4);
            Array.Copy(TraceFormatVector, plotter1.TraceFormatVector, 4);
            Array.Copy(TraceMeasVector, plotter1.TraceMeasVector, 4);

            for (int i = 0; i < TraceStateVector.Length; i++)
            {
                plotter1.MeasUnitStr[i] = GetTraceFormatUnit(TraceFormatVector[i]);
            }

            plotter1.RedrawGrid();
            double hz= 0;
            // The x axis is labelled in distance even though the properties are named for
            // frequency. It always starts at 0 m and ends at Range, so 25.5 shows as "25.50m".
            // ToString uses the current culture, so the decimal separator may be a comma.
            plotter1.StartFreqString = string.Format(STR_FMT__RANGE, hz.ToString(TO_STR__RANGE));
            plotter1.StopFreqString = string.Format(STR_FMT__RANGE, Range.UiVal.ToString(TO_STR__RANGE));
            // With Range 25.5 and DivX 10 this gives "2.55m/div". A zero DivX gives infinity here,
            // not an exception.
            double hzu = Range.UiVal / plotter1.DivX;
            plotter1.MHzPerDivString = string.Format("{0}m/div", hzu.ToString(TO_STR__RANGE));
            // This is recomputed on every call so the label follows the current attenuation: 0 at
            // 0 dB, less 10 dB of attenuation, gives -10.
            OutputPower.UiVal = OutputPowerAtAttenuation0dB - OutputPowerAttenuation.UiVal;
            plotter1.PowerString = FormatPowerLevelForPlot(OutputPower.UiVal);
            plotter1.DislayDieletric = true;
            // The value is shown with three decimals plus "VF", so 0.66 shows as "0.660VF".
            plotter1.dieletricString = "Dielectric: " + string.Format(STR_FMT__DIELECTRIC, Dielectric.UiVal.ToString(TO_STR__DIELECTRIC));
            plotter1.FilterBwString = FormatFilterBwt();
            plotter1.FilterBwAvgString = FormatFilterBwtAvg();
            plotter1.RedrawGrid();
            plotter1.Refresh();
        }

        /// <summary>
        /// This builds the same layout as InitPlot, but frequencies and range come from the file
        /// values. DtfMode, YrefList, and the dielectric and filter labels are not touched here and
        /// keep their previous values. RangeFromFile has no initial value and must be assigned
        /// before this runs.
        /// </summary>
        private void InitPlotFromFile(bool ReInitAmplVector)
        {
            //1) GENERATE ASCISSA VECTOR
            plotter1.FrequencyVector = GenerateFreqTableFromFile();
            DTF_AdjustFrequenciesFromFile();

            plotter1.FreqStart = Convert.ToUInt32(StartFrequencyFromFile * freqDivisor);
            plotter1.FreqStop = Convert.ToUInt32(StopFrequencyFromFile * freqDivisor);

            //2) GENERATE ORDINATE VECTORS
            if (ReInitAmplVector)
            {
                plotter1.YdataList = new List<BasicCplx[]>();
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
            }

            //2A) punti/div per tutte le misure
            int[] traceMeasIndex = new int[4];

            traceMeasIndex[0] = GetTraceMeasId(TraceFormatVector[0]);
            traceMeasIndex[1] = GetTraceMeasId(TraceFormatVector[1]);
            traceMeasIndex[2] = GetTraceMeasId(TraceFormatVector[2]);
            traceMeasIndex[3] = GetTraceMeasId(TraceFormatVector[3]);

            double TraceRLevel = RefLevel[traceMeasIndex[0], 0].UiVal;
            double TraceRPosition = RefPosition[traceMeasIndex[0], 0].UiVal;
            double TracePointPerDiv = PointPerDivPreset[traceMeasIndex[0]][PointPerDivIdx[traceMeasIndex[0], 0].UiVal];
            double TraceRLevel1 = RefLevel[traceMeasIndex[1], 1].UiVal;
            double TraceRPosition1 = RefPosition[traceMeasIndex[1], 1].UiVal;
            double TracePointPerDiv1 = PointPerDivPreset[traceMeasIndex[1]][PointPerDivIdx[traceMeasIndex[1], 1].UiVal];
            double TraceRLevel2 = RefLevel[traceMeasIndex[2], 2].UiVal;
            double TraceRPosition2 = RefPosition[traceMeasIndex[2], 2].UiVal;
            double TracePointPerDiv2 = PointPerDivPreset[traceMeasIndex[2]][PointPerDivIdx[traceMeasIndex[2], 2].UiVal];
            double TraceRLevel3 = RefLevel[traceMeasIndex[3], 3].UiVal;
            double TraceRPosition3 = RefPosition[traceMeasIndex[3], 3].UiVal;
            double TracePointPerDiv3 = PointPerDivPreset[traceMeasIndex[3]][PointPerDivIdx[traceMeasIndex[3], 3].UiVal];

            //3) SET PLOTTER DATA
            plotter1.RefLevel = new double[4];
            plotter1.PointPerDiv = new double[4];
            plotter1.RefPosition = new double[4];

            for (int i = 0; i < 4; i++)
            {
                plotter1.RefLevel[i] = RefLevel[traceMeasIndex[i], i].UiVal;
            }

            for (int i = 0; i < 4; i++)
            {
                plotter1.PointPerDiv[i] = PointPerDivPreset[traceMeasIndex[i]][PointPerDivIdx[traceMeasIndex[i], i].UiVal];
            }

            for (int i = 0; i < 4; i++)
            {
                plotter1.RefPosition[i] = RefPosition[traceMeasIndex[i], i].UiVal;
            }

            Array.Copy(TraceStateVector, plotter1.TraceStatusVector, 4);
            Array.Copy(TraceDisplayModeVector, plotter1.TraceDisplayModeVector, 4);
            Array.Copy(TraceFormatVector, plotter1.TraceFormatVector, 4);
            Array.Copy(TraceMeasVector, plotter1.TraceMeasVector, 4);

            for (int i = 0; i < TraceStateVector.Length; i++)
            {
                plotter1.MeasUnitStr[i] = GetTraceFormatUnit(TraceFormatVector[i]);
            }

            plotter1.RedrawGrid();
            double hz = 0;
            plotter1.StartFreqString = string.Format(STR_FMT__RANGE, hz.ToString(TO_STR__RANGE));
            plotter1.StopFreqString = string.Format(STR_FMT__RANGE, RangeFromFile.UiVal.ToString(TO_STR__RANGE));
            double hzu = RangeFromFile.UiVal / plotter1.DivX;
            plotter1.MHzPerDivString = string.Format("{0}m/div", hzu.ToString(TO_STR__RANGE));
            // No power is shown for file data. The label is emptied so the live value does not
            // stay on screen.
            plotter1.PowerString = "";
            plotter1.Refresh();
        }

        /// <summary>
        /// Unassigned and any format not listed give "[]".
        /// </summary>
        private string GetTraceFormatUnit(TraceFormat format)
        {
            string unit = "";
            switch (format)
            {
                case TraceFormat.Delay:
                    unit = "[s]";
                    break;
                case TraceFormat.Phase:
                    unit = "[°]";
                    break;
                case TraceFormat.LogMag:
                    unit = "[dB]";
                    break;
                case TraceFormat.SWR:
                    unit = "[SWR]";
                    break;
                case TraceFormat.Unassigned:
                    unit = "[]";
                    break;
                default:
                    unit = "[]";
                    break;
            }

            return unit;
        }

        /// <summary>
        /// PointIdx is a flat index over four back-to-back blocks of FreqTable.Length points. The
        /// block picks the measurement and the remainder picks the point. With 201 points, 450
        /// falls in the third block and gives S22 at point 48.
        /// </summary>
        private void SetTraceCursor(int PointIdx)
        {
            TraceMeas LocalTraceMeas = TraceMeas.Unassigned;
            int LocalPointIdx = 0;

            if (PointIdx < FreqTable.Length)
            {
                LocalTraceMeas = TraceMeas.S11;
                LocalPointIdx = PointIdx;
            }
            else if (PointIdx >= FreqTable.Length && PointIdx < 2 * FreqTable.Length)
            {
                LocalTraceMeas = TraceMeas.S21;
                LocalPointIdx = PointIdx - FreqTable.Length;
            }
            else if (PointIdx >= 2 * FreqTable.Length && PointIdx < 3 * FreqTable.Length)
            {
                LocalTraceMeas = TraceMeas.S22;
                LocalPointIdx = PointIdx - 2 * FreqTable.Length;
            }
            else if (PointIdx >= 3 * FreqTable.Length && PointIdx < 4 * FreqTable.Length)
            {
                LocalTraceMeas = TraceMeas.S12;
                LocalPointIdx = PointIdx - 3 * FreqTable.Length;
            }

            // All cursors are cleared first, so only traces showing the chosen measurement keep
            // one, and several traces on the same measurement all get the same point. An index at
            // or past four blocks leaves Unassigned, so the cursor lands at point 0 on any trace
            // whose measurement is Unassigned.
            Array.Clear(plotter1.TraceCursorEnabledVector, 0, plotter1.TraceCursorEnabledVector.Length);
            Array.Clear(plotter1.TraceCursorIndexVector, 0, plotter1.TraceCursorIndexVector.Length);

            for (int i = 0; i < plotter1.TraceMeasVector.Length; i++)
            {
                if (plotter1.TraceMeasVector[i] == LocalTraceMeas)
                {
                    plotter1.TraceCursorEnabledVector[i] = true;
                    plotter1.TraceCursorIndexVector[i] = LocalPointIdx;
                }
            }
        }

        /// <summary>
        /// new Font(prototype, style) replaces the whole style, so this also removes italic. Every
        /// button takes btn1's font family and size, read after btn1 has just been reset.
        /// </summary>
        private void ClearButtonUnderline()
        {
            btn1.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = new Font(btn1.Font1, FontStyle.Bold);
        }

        /// <summary>
        /// 0 re-enables all six buttons in bold black, with btn3 to btn6 copying btn1's font. 1 to
        /// 6 disables just that button in grey italic, and other values do nothing. Within this
        /// method only case 0 re-enables a button.
        /// </summary>
        private void DimmedButton(int i) {
            switch (i)
            {
                default:
                    break;
                case 0:
                    btn1.Enabled = true;
                    btn1.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn1.ForeColor = Color.Black;

                    btn2.Enabled = true;
                    btn2.Font1 = new Font(btn2.Font1, FontStyle.Bold);
                    btn2.ForeColor = Color.Black;

                    btn3.Enabled = true;
                    btn3.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn3.ForeColor = Color.Black;

                    btn4.Enabled = true;
                    btn4.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn4.ForeColor = Color.Black;

                    btn5.Enabled = true;
                    btn5.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn5.ForeColor = Color.Black;

                    btn6.Enabled = true;
                    btn6.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn6.ForeColor = Color.Black;
                    
                    break;
                case 1:
                  
                    btn1.Enabled = false;
                    btn1.Font1 = new Font(btn1.Font1, FontStyle.Italic);
                    btn1.ForeColor = Color.Gray;
                    break;
                case 2:
                    btn2.Enabled = false;
                    btn2.Font1 = new Font(btn2.Font1, FontStyle.Italic);
                    btn2.ForeColor = Color.Gray;
                    break;
                case 3:
                    btn3.Enabled = false;
                    btn3.Font1 = new Font(btn3.Font1, FontStyle.Italic);
                    btn3.ForeColor = Color.Gray;
                    break;
                case 4:
                    btn4.Enabled = false;
                    btn4.Font1 = new Font(btn4.Font1, FontStyle.Italic);
                    btn4.ForeColor = Color.Gray;
                    break;
                case 5:
                    btn5.Enabled = false;
                    btn5.Font1 = new Font(btn5.Font1, FontStyle.Italic);
                    btn5.ForeColor = Color.Gray;
                    break;
                case 6:
                    btn6.Enabled = false;
                    btn6.Font1 = new Font(btn6.Font1, FontStyle.Italic);
                    btn6.ForeColor = Color.Gray;
                    break;

            }
        }

        /// <summary>
        /// This handles buttons 1 to 5 only; 6 and any other number change nothing.
        /// </summary>
        private void SetBtnUnderline(int btn, bool status)
        {
            switch (btn)
            {
                default:
                    break;
                case 1:
                    btn1.Font1 = (status ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold));                
                    break;
                case 2:
                    btn2.Font1 = (status ? new Font(btn2.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn2.Font1, FontStyle.Bold));
                    break;
                case 3:
                    btn3.Font1 = (status ? new Font(btn3.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn3.Font1, FontStyle.Bold));
                    break;
                case 4:
                    btn4.Font1 = (status ? new Font(btn4.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn4.Font1, FontStyle.Bold));
                    break;
                case 5:
                    btn5.Font1 = (status ? new Font(btn5.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn5.Font1, FontStyle.Bold));
                    break;

            }
        }
        private void SetButtonUnderline(int buttonNumber)
        {
            // Only the given button becomes bold and underlined, and the rest become bold only. A
            // number outside 1 to 6 leaves all six plain bold. All six copy btn1's family and
            // size.
            btn1.Font1 = (buttonNumber == 1 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold));
            btn2.Font1 = (buttonNumber == 2 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold));
            btn3.Font1 = (buttonNumber == 3 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold));
            btn4.Font1 = (buttonNumber == 4 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold));
            btn5.Font1 = (buttonNumber == 5 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold));
            btn6.Font1 = (buttonNumber == 6 ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold));
        }

        /// <summary>
        /// A new ResourceManager is built on each call. GetObject returns null for an unknown name,
        /// which clears the image, and a resource that is not an Image makes the cast throw.
        /// </summary>
        private static void SetGuiItemBackImage(Control GuiItem, string ImgResName)
        {
            System.Resources.ResourceManager resource = new System.Resources.ResourceManager("VECTOR.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            GuiItem.BackgroundImage = (Image)resource.GetObject(ImgResName);
        }

        private void LoadMenu(Menu menu)
        {
            //load button labels
            btn1.Text1 = menu.Btn1AStr;
            btn1.Text2 = menu.Btn1BStr;
            btn2.Text1 = menu.Btn2AStr;
            btn2.Text2 = menu.Btn2BStr;
            btn3.Text1 = menu.Btn3AStr;
            btn3.Text2 = menu.Btn3BStr;
            btn4.Text1 = menu.Btn4AStr;
            btn4.Text2 = menu.Btn4BStr;
            btn5.Text1 = menu.Btn5AStr;
            btn5.Text2 = menu.Btn5BStr;
            btn6.Text1 = menu.Btn6AStr;
            btn6.Text2 = menu.Btn6BStr;

            //load button graphics
            if (menu.Btn1ImgResName != "")
            {
                // A null name is not equal to "" and reaches this call, where GetObject throws for
                // null.
                SetGuiItemBackImage(btn1, menu.Btn1ImgResName);
            }
            else
            {
                // An empty name clears the image so the previous menu's graphic does not remain.
                btn1.BackgroundImage = null;
            }
            if (menu.Btn2ImgResName != "")
            {
                SetGuiItemBackImage(btn2, menu.Btn2ImgResName);
            }
            else
            {
                btn2.BackgroundImage = null;
            }
            if (menu.Btn3ImgResName != "")
            {
                SetGuiItemBackImage(btn3, menu.Btn3ImgResName);
            }
            else
            {
                btn3.BackgroundImage = null;
            }
            if (menu.Btn4ImgResName != "")
            {
                SetGuiItemBackImage(btn4, menu.Btn4ImgResName);
            }
            else
            {
                btn4.BackgroundImage = null;
            }
            if (menu.Btn5ImgResName != "")
            {
                SetGuiItemBackImage(btn5, menu.Btn5ImgResName);
            }
            else
            {
                btn5.BackgroundImage = null;
            }
            if (menu.Btn6ImgResName != "")
            {
                SetGuiItemBackImage(btn6, menu.Btn6ImgResName);
            }
            else
            {
                btn6.BackgroundImage = null;
            }

        }

        private void SetTraceControl()
        {
            SetTraceBtns();

            // TraceSelected is 1-based. Traces 1 and 3 (even index) set the left selection and
            // traces 2 and 4 set the right, while the other side keeps its previous selection.
            int iTrace = TraceSelected - 1;

            if (iTrace % 2 == 0)
            {
                plotter1.CurveSelectedLeftIdx = iTrace;
            }
            else
            {
                plotter1.CurveSelectedRightIdx = iTrace;
            }
            plotter1.RedrawGrid();

            // An OFF trace always gets the trace menu, whatever menu was open.
            if (TraceStateVector[TraceSelected - 1] == TraceState.OFF)
            {
                LoadMenuTrace(0);
            }
            else
            {
                if (SelectedMenu == MenuList.SCALE)
                {
                    LoadMenuScale(1);
                }
                else if (SelectedMenu == MenuList.TRACE)
                {
                    LoadMenuTrace(0);
                }
                else if (SelectedMenu == MenuList.MARKER_NORMAL_1)
                {
                    LoadMenuNormalMarker_1();
                }
                else if (SelectedMenu == MenuList.MARKER_NORMAL_2)
                {
                    LoadMenuNormalMarker_2();
                }
                else
                {
                    LoadMenuTrace(0); //MENU DEFAULT
                }
            }
        }

        /// <summary>
        /// The selected trace button is inverted, with black text on its own colour, while the
        /// others show their colour on DimGray. The trace colours are yellow, aqua, lime and coral
        /// for traces 1 to 4. Any other TraceSelected leaves the buttons unchanged.
        /// </summary>
        private void SetTraceBtns()
        {
            switch (TraceSelected)
            {
                default:
                    break;
                case 1:
                    //COLORI GIALLO
                    btnTrace1.ForeColor = Color.Black;
                    btnTrace1.BackColor = Color.Yellow;
                    btnTrace2.ForeColor = Color.Aqua;
                    btnTrace2.BackColor = Color.DimGray;
                    btnTrace3.ForeColor = Color.Lime;
                    btnTrace3.BackColor = Color.DimGray;
                    btnTrace4.ForeColor = Color.Coral;
                    btnTrace4.BackColor = Color.DimGray;

                    break;
                case 2:
                    btnTrace1.ForeColor = Color.Yellow;
                    btnTrace1.BackColor = Color.DimGray;
                    btnTrace2.ForeColor = Color.Black;
                    btnTrace2.BackColor = Color.Aqua;
                    btnTrace3.ForeColor = Color.Lime;
                    btnTrace3.BackColor = Color.DimGray;
                    btnTrace4.ForeColor = Color.Coral;
                    btnTrace4.BackColor = Color.DimGray;
                    break;
                case 3:
                    btnTrace1.ForeColor = Color.Yellow;
                    btnTrace1.BackColor = Color.DimGray;
                    btnTrace2.ForeColor = Color.Aqua;
                    btnTrace2.BackColor = Color.DimGray;
                    btnTrace3.ForeColor = Color.Black;
                    btnTrace3.BackColor = Color.Lime;
                    btnTrace4.ForeColor = Color.Coral;
                    btnTrace4.BackColor = Color.DimGray;
                    break;
                case 4:
                    btnTrace1.ForeColor = Color.Yellow;
                    btnTrace1.BackColor = Color.DimGray;
                    btnTrace2.ForeColor = Color.Aqua;
                    btnTrace2.BackColor = Color.DimGray;
                    btnTrace3.ForeColor = Color.Lime;
                    btnTrace3.BackColor = Color.DimGray;
                    btnTrace4.ForeColor = Color.Black;
                    btnTrace4.BackColor = Color.Coral;
                    break;
            }
        }

        /// <summary>
        /// This cuts the string just after its last digit, dot or comma and keeps everything before
        /// it, so "12.5 dBm" gives "12.5" but "Ch 3 MHz" gives "Ch 3". It returns false with an
        /// empty result when no such character exists, and a null input throws.
        /// </summary>
        private static bool ExtractNumFromString(string input_string, out string out_string)
        {
            out_string = "";
            bool rv = false;

            int idx = input_string.LastIndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',' });
            if (idx >= 0)
            {
                rv = true;
                out_string = input_string.Substring(0, idx + 1);
            }

            return rv;
        }

        int Fnull() { return 0; }
        int Fnull(int val) { return 0; }
        int Fnull(double val) { return 0; }
        int Fnull(IncrDirection IncrDir, double IncrCount) { return 0; }
        private void LoadLogo()
        {
            System.Resources.ResourceManager resource = new System.Resources.ResourceManager("VECTOR.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            System.Drawing.Bitmap logo = (Bitmap)resource.GetObject("RENSARALogo");
            System.Drawing.Icon iconForm = (Icon)resource.GetObject("RensaRa");
            // The match is exact and case-sensitive, and a null Company takes the else branch.
            // Both branches replace the logo and icon loaded above.
            if (DeviceInfoHw.Company == "RENSARA")
            {
                logo = (Bitmap)resource.GetObject("RensaRaLogo");
                pictureBox2.Size = new System.Drawing.Size(75, 32);
                pictureBox2.Location = new System.Drawing.Point(10, 441);
                iconForm = (Icon)resource.GetObject("RensaRa");

            }
            else
            {
                logo = (Bitmap)resource.GetObject("logoEvrivex");
                pictureBox2.Size = new System.Drawing.Size(35, 35);
                pictureBox2.Location = new System.Drawing.Point(10, 433);
                iconForm = (Icon)resource.GetObject("logoeladnew");

            }
            this.Icon = iconForm;

            // The label sits 5 px right of the logo: x = 10 + 75 + 5 = 90 in the first branch and
            // 10 + 35 + 5 = 50 in the second.
            label1.Location = new System.Drawing.Point(this.pictureBox2.Location.X + this.pictureBox2.Size.Width + 5, 448);
            label1.Text = DeviceInfoHw.NameProduct;
            pictureBox2.BackgroundImage = logo;
        }
    }
}
