/*
 * Builds and handles the on-screen soft-key menus for file utilities, saving, presets, power,
 * frequency and antenna gain, plus helpers that map trace measures and formats to numbers and that
 * clamp, reset and label the scale, reference level and reference position. Each LoadMenu* method
 * fills a Menu with six label/value pairs and routes all six buttons to one Menu*Button handler,
 * which dispatches on the 1-based button index. A handler may open another menu, bind the Enter
 * and knob callbacks on CurrentMenu, or rebuild its own menu to refresh the labels. The save paths
 * either write gridCP to a CSV file or turn the same grid rows into a report. Most scale helpers
 * index per-measurement arrays through GetTraceMeasId(TraceFormatVector), so TraceFormatVector
 * must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;
using System.Resources;

namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {
        //****************************************
        //=================> Menu Utility Panel
        //****************************************
        private void LoadMenuUtility(int SelectedParameter)
        {
            // labelMM shows the title of the active menu, and each LoadMenu* method sets it first.
            labelMM.Text = "FILE";

            // Button 4's value text is taken from ViewAssistant when the menu is built, so
            // ManageAssistant rebuilds this menu after it changes the flag.
            string sAssistantStatus = ViewAssistant ? "On" : "Off";
            DimmedButton(0);
            // Menu takes six label/value pairs, six button callbacks, a knob callback, a Func<int>
            // slot and eight Func<double,int> slots. Here all six buttons go to MenuUtilityButton,
            // the unused slots hold Fnull, and only buttons 1, 2 and 4 have labels.
            CurrentMenu = new Menu(
                    "Preset", "",
                    "Save", "",
                    "", "",
                    "Assistant", sAssistantStatus,
                    "", "",
                    "", "",
                    new Func<int, int>(MenuUtilityButton),
                    new Func<int, int>(MenuUtilityButton),
                    new Func<int, int>(MenuUtilityButton),
                    new Func<int, int>(MenuUtilityButton),
                    new Func<int, int>(MenuUtilityButton),
                    new Func<int, int>(MenuUtilityButton),
                    new Func<IncrDirection, double, int>(Fnull),
                    new Func<int>(ManageAssistant),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull)
                    );

            // SelectedMenu is set before LoadMenu here, while the power and frequency menus set it
            // only after loading.
            SelectedMenu = MenuList.UTILITY;
            LoadMenu(CurrentMenu);

            // Clearing the underline, the edit box and the parameter name leaves no parameter
            // selected, and focus moves to the label rather than to txtParamEdit.
            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Returns 1 to block the assistant action and 0 to allow it. It blocks while FormLoaded is
        /// false, or when a knob is connected but RunKnobThread is false. Example: with FormLoaded
        /// true, KnobConnected true and RunKnobThread false it gives 1; with KnobConnected false it
        /// gives 0.
        /// </summary>
        private int verifyAssistantGO()
        {
            if (!FormLoaded)
            {
                return 1;
            }

            if ((KnobConnected) && (!RunKnobThread))
            {
                return 1;
            }

            return 0;
        }

        private int ManageAssistant()
        {
            try
            {
                // A blocked request returns before any process is inspected or started, and the
                // menu is not rebuilt.
                if (verifyAssistantGO() == 1)
                {
                    return 1;
                }

                // Scans every running process for an exact, case-sensitive name match. Each
                // matching instance is handled in turn, so if two copies are running, both are
                // brought forward.
                Process[] processes = Process.GetProcesses();
                bool assistFound = false;
                FindWind FindWin;
                FindWind.WINDOWPLACEMENT ObjWindowPlacement;
                foreach (Process proc in processes)
                {
                    if (proc.ProcessName == "VectorAssistant")
                    {
                        FindWin = new FindWind();
                        // The placement of the process's main window decides how it is activated:
                        // a minimized window gets ActivateApp mode 1, and a normal window gets
                        // mode 2 followed by ActivateFormVNA. Any other show state, for example
                        // maximized, gets no activation call but still counts as found.
                        ObjWindowPlacement = FindWin.GetPlacement(proc.MainWindowHandle);
                        if (ObjWindowPlacement.showCmd == FindWind.ShowWindowCommands.Minimized)
                        {
                            FindWin.ActivateApp("VectorAssistant", 1);
                        }
                        else if (ObjWindowPlacement.showCmd == FindWind.ShowWindowCommands.Normal)
                        {
                            FindWin.ActivateApp("VectorAssistant", 2);
                            ActivateFormVNA();
                        }
                        ViewAssistant = true;
                        assistFound = true;
                    }
                }

                if (!assistFound)
                {
                    // The assistant is expected in VECTOR_ASSISTANT_DIR, else under the 32-bit
                    // Program Files folder. If the exe
                    // is missing, Process.Start throws Win32Exception, which is a SystemException
                    // and is silently swallowed below.
                    string pathconfig = Environment.GetEnvironmentVariable("VECTOR_ASSISTANT_DIR") ?? System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\PROTECS\RENSARA PNA4500 Assistant";
                    // The working directory is the same folder that holds the exe. A value taken
                    // from the environment variable is used as it stands, with no check that the
                    // folder exists.
                    Process.Start(new ProcessStartInfo() { WorkingDirectory = pathconfig, FileName = System.IO.Path.Combine(pathconfig, "VectorAssistant.exe") });
                    ViewAssistant = true;
                }

                // Rebuilding the utility menu updates button 4 to "On" now that ViewAssistant is
                // set.
                LoadMenuUtility(0);
            }
            catch (SystemException)
            {
            }

            // Returns 1 whether the request was blocked, activated, launched or failed, so a
            // caller cannot tell these outcomes apart from the result.
            return 1;
        }

        /// <summary>
        /// Records the pressed button in SelectedButton, then dispatches: 1 opens the preset menu,
        /// 2 opens the save menu and 4 runs ManageAssistant. Buttons 3, 5 and 6 do nothing. The
        /// handler always returns 0.
        /// </summary>
        private int MenuUtilityButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;

            switch (SelectedParameter)
            {
                case 1:
                    LoadMenuPreset(0);
                    break;
                case 2:
                    LoadMenuSave(0);
                    break;
                case 4:
                    ManageAssistant();
                    break;
                case 5:
                    break;
                case 6:
                    break;
                default:
                    break;
            }

            return 0;
        }
        //****************************************
        //======> Menu Save
        //****************************************
        private void LoadMenuSave(int SelectedParameter)
        {
            // In the save submenu, buttons 1 to 3 save a screenshot, the CP table or a report, and
            // button 6 returns to the utility menu.
            labelMM.Text = "SAVE";
            DimmedButton(0);

            CurrentMenu = new Menu(
                    "Print screen", "",
                    "CP Table", "",
                    "Report", "",
                    "", "",
                    "", "",
                    "- Back -", "",
                    new Func<int, int>(MenuSaveButton),
                    new Func<int, int>(MenuSaveButton),
                    new Func<int, int>(MenuSaveButton),
                    new Func<int, int>(MenuSaveButton),
                    new Func<int, int>(MenuSaveButton),
                    new Func<int, int>(MenuSaveButton),
                    new Func<IncrDirection, double, int>(Fnull),
                    new Func<int>(ManageAssistant),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull));

            SelectedMenu = MenuList.SAVE;
            LoadMenu(CurrentMenu);

            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// StartOSK1(true) is called before the screenshot and CP-table saves but not before the
        /// report, which collects its text through the InfoReport dialog.
        /// </summary>
        private int MenuSaveButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;

            switch (SelectedParameter)
            {
                case 1:
                    StartOSK1(true);
                    SaveGraphics();
                    break;
                case 2:
                    StartOSK1(true);
                    SaveTableCP();
                    break;
                case 3:
                    SaveReport();
                    break;
                case 6:
                    // Button 6 is the "- Back -" entry and reloads the utility menu.
                    LoadMenuUtility(0);
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Asks for a .csv destination with PAN_CPtable as the default file name. Nothing is
        /// written if the dialog is not confirmed with OK.
        /// </summary>
        private void SaveTableCP()
        {
            SaveFileDialog savefilediag = new SaveFileDialog();
            savefilediag.Filter = "csv files (*.csv)|*.csv";
            savefilediag.FileName = "PAN_CPtable";
            // The dialog starts in TraceDir only if that folder exists on disk; otherwise it opens
            // in DefaultTraceDir.
            if (Directory.Exists(TraceDir))
            {
                savefilediag.InitialDirectory = TraceDir;
            }
            else
            {
                savefilediag.InitialDirectory = DefaultTraceDir;
            }

            if (savefilediag.ShowDialog() == DialogResult.OK)
            {
                string pathfile = savefilediag.FileName;
                SaveTblCP(pathfile);
            }
        }

        /// <summary>
        /// Writes gridCP as comma-separated text: header lines starting with "!", then one line for
        /// each grid row whose first cell has a value. File.WriteAllText replaces any existing file
        /// at that path, and any exception is shown in a message box titled SaveTableCP.
        /// </summary>
        private void SaveTblCP(string pathfile)
        {
            try
            {
                // The first header line holds the company, product name and serial number from
                // DeviceInfoHw, separated by " ,", followed by a fixed build string.
                string msg = "!" + DeviceInfoHw.Company +
                " ," + DeviceInfoHw.NameProduct +
                " ," + DeviceInfoHw.SerialNumber +
                " ,2.0.50" +
                System.Environment.NewLine;

                DateTime dtime = DateTime.Now;
                // The timestamp is written as year/month/day, hour:minute:second. Every field
                // except the year is padded to two digits and Hour runs from 0 to 23, so 9 h 5 min
                // 3 s prints as 09:05:03.
                msg += "!Date: " +
                    (dtime).Year.ToString() + "/" +
                    (dtime).Month.ToString("00") + "/" +
                    (dtime).Day.ToString("00") + ", " +
                    (dtime).Hour.ToString("00") + ":" +
                    (dtime).Minute.ToString("00") + ":" +
                    (dtime).Second.ToString("00") +
                    System.Environment.NewLine;

                // Records the manual centre frequency and CP_Deg.UiVal as the last degree. The
                // next line also uses CP_Deg.UiVal to name the power column.
                msg += "!PAN CP table: Center Freq MHz " + CenterFreqManual.UiVal.ToString() + ",Last Degree:" + CP_Deg.UiVal.ToString() + System.Environment.NewLine;
                // The column-title line has seven fixed titles, then N1 to N32, DIR and CP0 to
                // CP359, which makes 400 titles, each followed by a comma.
                msg += "!CH, Freq(MHz), CP_" + CP_Deg.UiVal.ToString() + "(dBm), MAIN CH, MCC, MNC, LAC, ";
                for (int j=0; j < 32; j++)
                {
                    msg += "N" + (j + 1).ToString() + ",";
                }
                msg += "DIR,";
                for (int d=0; d < 360; d++)
                {
                    msg += "CP" + d.ToString() + ",";
                }
                msg += System.Environment.NewLine;

                // Rows are written cell by cell in grid column order, so data lines match the
                // title line only when gridCP has the same column layout. A row whose first cell
                // is null is skipped entirely.
                foreach (DataGridViewRow row in gridCP.Rows)
                {
                    if (row.Cells[0].Value != null)
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if (cell.Value != null)
                            {
                                msg += cell.Value.ToString() + ",";
                            }
                            else
                            {
                                // A null cell becomes " ," so later columns keep their positions.
                                // Each data line, like the title line, ends with a trailing comma.
                                msg += " ,";
                            }
                        }
                        msg += System.Environment.NewLine;
                    }
                }

                System.IO.File.WriteAllText(pathfile, msg);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "SaveTableCP", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Opens InfoReport to collect the report name, note, operator and location. Only on OK
        /// does it render the plot image, build the header parameters and the degree grid, gather
        /// rows from GetScanReport and show ReportViewerForm6 modally. Cancelling produces no image
        /// and no report.
        /// </summary>
        private void SaveReport()
        {
            try
            {
                string subTitle = string.Format("PANORAMA REPORT");
                
                InfoReport infoRep = new InfoReport(subTitle, true);
                // Centres the dialog from the two sizes: a 1024x768 form and a 400x300 dialog give
                // the point (312, 234).
                infoRep.SetPosition(new Point(this.Width / 2 - infoRep.Width / 2, this.Height / 2 - infoRep.Height / 2));
                if (infoRep.ShowDialog() == DialogResult.OK)
                {
                    string folderPath = DeviceInfoHw.FolderPath;
                    string imagePath = folderPath + @"\g00.png";
                    string subject = DeviceInfoHw.NameProduct + "  Report Ver 1.02";
                    string logo = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\logo.jpg";
                    string grid = "";
                    // The antenna gain text is the current gain only when EnableAntennaFact is
                    // set, otherwise "0". "dB" is appended in both cases, so a gain of 2.5 gives
                    // "2.5dB".
                    string ant = EnableAntennaFact ? AntennaGain.UiVal.ToString() : "0";
                    ant += "dB";
                    GenerateGraphics(imagePath);

                    // Builds the degree header of the report grid, one cell per shown degree, each
                    // left-padded with underscores to seven characters. With a step of 1, every
                    // degree from 000 to 359 appears without a degree sign ("___000|"). With any
                    // other step, only multiples of the step appear and they carry the sign, so a
                    // step of 10 gives 36 cells: "__000°|", "__010°|" and so on.
                    for (int j = 0; j < 360; j++)
                    {
                        if (CP_StepDeg.UiVal == 1)
                        {
                            grid += StringCentering((j).ToString("000") + "|", 7);
                        }
                        else
                        {
                            if ((j) % CP_StepDeg.UiVal == 0)
                            {
                                grid += StringCentering((j).ToString("000") + "°|", 7);
                            }
                        }
                    }

                    // The frequency field joins the centre frequency and TetraChannel. The span is
                    // GloabalSpan.UiVal times MinimumSpan, as in the frequency menu. CP_Time.UiVal
                    // indexes CP_TimeList to give the value shown in ms.
                    ReportParamPan tmp = new ReportParamPan(
                        subject,
                        "file:///" + logo,
                        infoRep.ReportName,
                        "",
                        DateTime.Now.ToLongDateString(),
                        "file:///" + imagePath,
                        infoRep.ReportNote,
                        infoRep.ReportOperator,
                        infoRep.ReportLocation,
                        string.Format("{0}MHz", CenterFreqManual.UiVal.ToString(FREQ_FORMAT)) + " (CH:" + TetraChannel.UiVal.ToString() + ")",
                        string.Format("{0}MHz", (GloabalSpan.UiVal * MinimumSpan).ToString(FREQ_FORMAT)),
                        CP_StepDeg.UiVal == 1 ? CP_StepDeg.UiVal.ToString() : CP_StepDeg.UiVal.ToString() + "°",
                        CP_TimeList[CP_Time.UiVal].ToString() + "ms",
                        FilterCP_DLL,
                        ant,
                        grid
                        );

                    // The report rows come from the same grid as the CSV export, and the viewer is
                    // given Saves\Report under DeviceInfoHw.FolderPath as its directory.
                    List<PanCPtable> _PanCPtables = GetScanReport();
                    string directoryPath = DeviceInfoHw.FolderPath + @"\Saves\Report";
                    ReportViewerForm6 tmpFormReport = new ReportViewerForm6(tmp, _PanCPtables, EnableOnScreenKeyboard, directoryPath);
                    tmpFormReport.ShowDialog();
                }

            }
            catch (SystemException ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Pads s on the left with underscores up to desiredLength characters. A longer string is
        /// returned unchanged, never cut. Example: "12|" with 7 gives "____12|".
        /// </summary>
        public string StringCentering(string s, int desiredLength)
        {
            string tmp = s.PadLeft(desiredLength, '_');
            int len = tmp.Length;
            return tmp;
        }

        /// <summary>
        /// Turns each gridCP row into a PanCPtable. The 32 cells starting at the column returned by
        /// SearchIndexNgrid become one padded string. The cells from the column returned by
        /// SearchIndexCPgrid to the end of the row, thinned by CP_StepDeg, become another. Both
        /// strings use the seven-character cells of StringCentering, the same width as the degree
        /// header built in SaveReport.
        /// </summary>
        private List<PanCPtable> GetScanReport()
        {
            List<PanCPtable> _PanCPtables = new List<PanCPtable>();
             string line = "";
             string lineDeg = "";

            int cpgrid = 0, count = 0;
            int nStartDeg = SearchIndexCPgrid(eINDEX_CPGRID.NGRID_MAIN);
            int nNidx = SearchIndexNgrid(eTRACE_COLUMN.TitleFreq);

            foreach (DataGridViewRow r in gridCP.Rows)
            {
                lineDeg = "";
                // Exactly 32 cells are read starting at nNidx. A null cell becomes the bare
                // separator padded to "______|".
                for (cpgrid = nNidx; cpgrid < (nNidx + 32); cpgrid++)
                {
                    if (r.Cells[cpgrid].Value != null)
                    {
                        lineDeg += StringCentering(r.Cells[cpgrid].Value.ToString() + "|", 7);
                    }
                    else
                    {
                        lineDeg += StringCentering("|", 7);
                    }
                }

                line = "";
                // count restarts at 0 for every row and counts columns from nStartDeg, so the
                // cells kept are at offsets 0, step, 2·step and so on. With a step of 5, the cells
                // at nStartDeg, nStartDeg+5 and nStartDeg+10 are kept.
                count = 0;
                for (cpgrid = nStartDeg; cpgrid < r.Cells.Count; cpgrid++)
                {
                    if ((count % CP_StepDeg.UiVal) == 0)
                    {
                        if (r.Cells[cpgrid].Value != null)
                        {
                            line += StringCentering(r.Cells[cpgrid].Value.ToString() + "|", 7);
                        }
                        else
                        {
                            line += StringCentering("|", 7);
                        }
                    }
                    count++;
                }

                // Both strings are built even for a row with an empty first cell, but only rows
                // whose first cell has a value are added. Null MCC and MNC cells become empty
                // strings.
                if (r.Cells[0].Value != null)
                {
                    _PanCPtables.Add(new PanCPtable(
                        r.Cells[0].Value.ToString(),
                        r.Cells[(int)eTRACE_COLUMN.TitleFreq].Value.ToString(),
                        r.Cells[(int)eTRACE_COLUMN.TitleMCC].Value == null ? "" :  r.Cells[(int)eTRACE_COLUMN.TitleMCC].Value.ToString(),
                        r.Cells[(int)eTRACE_COLUMN.TitleMNC].Value == null ? "" : r.Cells[(int)eTRACE_COLUMN.TitleMNC].Value.ToString(),
                        lineDeg,
                        line,
                        ""
                        ));
                }
            }

            return _PanCPtables;
        }

        //****************************************
        //================> Menu Power
        //****************************************
        private void LoadMenuPower(int SelectedParameter)
        {
            // Every label and value in this menu is empty, and MenuPowerButton handles all six
            // buttons. LoadMenu runs before the handler so the handler works on the loaded menu,
            // and SelectedMenu is set last.
            labelMM.Text = "---";
            DimmedButton(0);

            CurrentMenu = new Menu(
                    "", "",
                    "", "",
                    "", "",
                    "", "",
                    "", "",
                    "", "",
                    new Func<int, int>(MenuPowerButton),
                    new Func<int, int>(MenuPowerButton),
                    new Func<int, int>(MenuPowerButton),
                    new Func<int, int>(MenuPowerButton),
                    new Func<int, int>(MenuPowerButton),
                    new Func<int, int>(MenuPowerButton),
                    new Func<IncrDirection, double, int>(Fnull),
                    new Func<int>(ManageAssistant),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull)
                    );

            LoadMenu(CurrentMenu);

            MenuPowerButton(SelectedParameter);

            SelectedMenu = MenuList.POWER;
        }

        /// <summary>
        /// Records the button and moves focus to txtParamEdit. None of the button indices triggers
        /// any further action.
        /// </summary>
        private int MenuPowerButton(int SelectedParameter)
        {

            SelectedButton = SelectedParameter;

            this.ActiveControl = txtParamEdit;

            switch (SelectedParameter)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
                case 6:
                    break;
                default:
                    break;
            }

            // If nothing in the edit box is selected, all of its text is selected so the next
            // typed value replaces it. An existing selection is kept. MenuFreqButton ends the same
            // way.
            if (txtParamEdit.SelectionLength == 0)
            {
                txtParamEdit.SelectAll();
            }

            return 0;
        }

        //****************************************
        //=================> Menu Freq Mode
        //****************************************
        private string TaraturaEnabled()
        {
            // Maps DisableOffsetFreq to the text for the offset button. Values 0, 1 and 2 get
            // their own labels. Value 3, and any value outside 0 to 3, get the initial text.
            string tar = "All Disalble";
            switch (DisableOffsetFreq)
            {
                case 0:
                    tar = "All Enable";
                    break;
                case 1:
                    tar = "Disable Freq";
                    break;
                case 2:
                    tar = "Disable Lev";
                    break;
                case 3:
                    tar = "All Disalble";
                    break;
            }

            return tar;
        }

        private string ModePAN()
        {
            // MODE_pan is cast to int and mapped to a label: 0 Generic, 1 TETRA, 2 DMR, 3 PMR. Any
            // other value keeps the initial text.
            string mods = "All Disalble";
            switch ((int)MODE_pan)
            {
                case 0:
                    mods = "Generic";
                    break;
                case 1:
                    mods = "TETRA";
                    break;
                case 2:
                    mods = "DMR";
                    break;
                case 3:
                    mods = "PMR";
                    break;
            }

            return mods;
        }

        /// <summary>
        /// Builds the frequency menu. SetNewSweepTableManual runs before any label is built. Of the
        /// eight trailing Func&lt;double,int&gt; slots, the fourth to the sixth are bound to
        /// FreqParamUp, FreqParamDown and EnterFreqIncrStep, and the rest are Fnull.
        /// </summary>
        private void LoadMenuFreqMode(int SelectedParameter)
        {
            labelMM.Text = "FREQ";
            DimmedButton(0);

            SetNewSweepTableManual();

            // Button 2's label and value appear only when the current filter's preset step equals
            // DIST_25KHz. Buttons 4 and 5 are labelled only in ServiceMode, and button 4 then
            // shows STR_MARKER_ON or "OFF" according to SignalVEMCBUS.
            CurrentMenu = new Menu(
                    "Center Freq",  string.Format("{0}MHz", CenterFreqManual.UiVal.ToString(FREQ_FORMAT)),
                    ((FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz) ?  "TETRA Channel" :  "" ),
                    ((FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz) ?  TetraChannel.UiVal.ToString() 
                      :""),
                    "Freq Span",  string.Format("{0}MHz", (GloabalSpan.UiVal * MinimumSpan).ToString(FREQ_FORMAT)),
                    ServiceMode? "PAN CBUS5" : "",
                    ServiceMode? SignalVEMCBUS ? STR_MARKER_ON : "OFF" : "" ,
                    ServiceMode ? "Offset AutoAdj" : "",
                    ServiceMode ? TaraturaEnabled() : "",
                    "MODE" ,
                    ModePAN(),
                    new Func<int, int>(MenuFreqButton),
                    new Func<int, int>(MenuFreqButton),
                    new Func<int, int>(MenuFreqButton),
                    new Func<int, int>(MenuFreqButton),
                    new Func<int, int>(MenuFreqButton),
                    new Func<int, int>(MenuFreqButton),
                    new Func<IncrDirection, double, int>(Fnull),
                    new Func<int>(ManageAssistant),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(FreqParamUp),
                    new Func<double, int>(FreqParamDown),
                    new Func<double, int>(EnterFreqIncrStep),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull)
                    );

            LoadMenu(CurrentMenu);

            // Calling the handler with SelectedParameter sets up the edit field and callbacks for
            // that button. LoadMenuFreqMode(0) selects nothing, because index 0 falls to the
            // default case.
            MenuFreqButton(SelectedParameter);

            SelectedMenu = MenuList.FREQ;
        }

        /// <summary>
        /// Sets AutoTaraturaGO and ForceSendSweepTable and does nothing else here.
        /// </summary>
        private void AttivaAutoTaratura()
        {
            AutoTaraturaGO = true;
            ForceSendSweepTable = true;
        }

        /// <summary>
        /// Buttons 1 to 3 put the parameter name and its current value in the edit box. They bind
        /// CurrentMenu.EnterFunction and KnobFunction to that parameter's setters, so later Enter
        /// and knob input act on it. Buttons 4 and 5 change a setting at once and rebuild the menu
        /// to refresh the labels.
        /// </summary>
        private int MenuFreqButton(int SelectedParameter)
        {

            SelectedButton = SelectedParameter;

            this.ActiveControl = txtParamEdit;


            switch (SelectedParameter)
            {
                case 1:
                    // SetIncrFlg switches the display between the centre frequency and its
                    // increment step. The same Enter and knob setters are bound in both cases.
                    if (!SetIncrFlg)
                    {
                        lblParamName.Text = "Center Freq (MHz)";
                        txtParamEdit.Text = String.Format("{0}MHz", CenterFreqManual.UiVal.ToString(FREQ_FORMAT));
                    }
                    else
                    {
                        lblParamName.Text = "Center Freq. Step";
                        txtParamEdit.Text = String.Format("{0}MHz", CenterFreqManual.IncrStep.ToString(FREQ_FORMAT));
                    }
                    CurrentMenu.EnterFunction = SetFreqCenterManual;
                    CurrentMenu.KnobFunction = SetFreqCenterManualIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 2:
                    // The channel can be edited only under the same 25 kHz condition that labels
                    // the button. Otherwise pressing button 2 changes nothing.
                    if (FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz)
                    {
                        lblParamName.Text = "TETRA Channel";
                        txtParamEdit.Text = TetraChannel.UiVal.ToString();
                        CurrentMenu.EnterFunction = SetTetraChannel;
                        CurrentMenu.KnobFunction = SetTetraChannelIncr;
                        SetButtonUnderline(SelectedParameter);
                    } 
                    break;
                case 3:
                    lblParamName.Text = "Freq Span (MHz)";
                    // The span is shown as GloabalSpan.UiVal multiplied by MinimumSpan, the same
                    // product the menu label uses.
                    txtParamEdit.Text = String.Format("{0}MHz", (GloabalSpan.UiVal * MinimumSpan).ToString(FREQ_FORMAT));
                    CurrentMenu.EnterFunction = SetFreqSpanVal;
                    CurrentMenu.KnobFunction = SetStepFreqSpanValIncr;
                    SetButtonUnderline(SelectedParameter);
                    break;
                case 4:
                    lblParamName.Text = "Freq CH Correction";
                    // Toggles SignalVEMCBUS, and turning it on also calls ConvertCh_to_Freq(0).
                    // SendSignalVEM is raised in both directions.
                    if (SignalVEMCBUS)
                    {
                        SignalVEMCBUS = false;
                    }
                    else
                    {
                        SignalVEMCBUS = true;
                        ConvertCh_to_Freq(0);
                    }
                    SendSignalVEM = true;
                    txtParamEdit.Text = SignalVEMCBUS ? STR_MARKER_ON : "OFF";
                    SetButtonUnderline(SelectedParameter);
                    // Rebuilding the menu refreshes button 4's value. The nested MenuFreqButton(0)
                    // call takes the default case, so the rebuild does not recurse.
                    LoadMenuFreqMode(0);
                    break;
                case 5:
                    if (ServiceMode)
                    {
                        lblParamName.Text = "Offset Adj";
                        // In ServiceMode only, DisableOffsetFreq cycles 0, 1, 2, 3 and back to 0,
                        // so 3 becomes 0. ForceSendSweepTable is then raised and the menu is
                        // rebuilt to show the new text.
                        DisableOffsetFreq++;
                        if (DisableOffsetFreq > 3)
                        {
                            DisableOffsetFreq = 0;
                        }
                        txtParamEdit.Text = TaraturaEnabled();
                        ForceSendSweepTable = true;
                        SetButtonUnderline(5);
                        LoadMenuFreqMode(0);
                    }
                    break;
                case 6:
                    // Button 6 only shows the current mode and binds no new Enter or knob
                    // callback.
                    lblParamName.Text = "MODE";
                    txtParamEdit.Text = ModePAN();
                    SetButtonUnderline(SelectedParameter);
                    break;
                default:
                    break;
            }

            if (txtParamEdit.SelectionLength == 0)
            {
                txtParamEdit.SelectAll();
            }

            return 0;
        }

        //****************************************
        //======> Menu Preset
        //****************************************
        private void LoadMenuPreset(int SelectedParameter)
        {
            // The preset menu has Load and Save on buttons 1 and 2, and "- Back -" on button 6,
            // which returns to the utility menu.
            labelMM.Text = "PRESET";
            DimmedButton(0);

            CurrentMenu = new Menu(
                    "Load", "",
                    "Save", "",
                    "", "",
                    "", "",
                    "", "",
                    "- Back -", "",
                    new Func<int, int>(MenuPresetButton),
                    new Func<int, int>(MenuPresetButton),
                    new Func<int, int>(MenuPresetButton),
                    new Func<int, int>(MenuPresetButton),
                    new Func<int, int>(MenuPresetButton),
                    new Func<int, int>(MenuPresetButton),
                    new Func<IncrDirection, double, int>(Fnull),
                    new Func<int>(ManageAssistant),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull),
                    new Func<double, int>(Fnull));

            SelectedMenu = MenuList.SAVE;
            LoadMenu(CurrentMenu);

            ClearButtonUnderline();
            txtParamEdit.Text = "";
            lblParamName.Text = "";
            lblParamName.Focus();
        }

        /// <summary>
        /// Dispatches the preset buttons to LoadPreset, SavePreset or the utility menu. Other
        /// indices do nothing, and the handler returns 0.
        /// </summary>
        private int MenuPresetButton(int SelectedParameter)
        {
            SelectedButton = SelectedParameter;

            switch (SelectedParameter)
            {
                case 1:
                    LoadPreset();
                    break;
                case 2:
                    SavePreset();
                    break;
                case 6:
                    LoadMenuUtility(0);
                    break;
                default:
                    break;
            }
            return 0;
        }

        //****************************************
        //======> Menu Gain Antenna
        //****************************************
        private int SetGainAntenna(double coeff)
        {
            // Enter handler for the antenna gain. It takes the number from txtParamEdit and stores
            // it rounded to one decimal, with midpoints rounded away from zero: 3.25 becomes 3.3
            // and -3.25 becomes -3.3. It then reloads the trace menu with 4. The coeff argument is
            // not read.
            string strNum = "";
            double utmp = 0;

            // If no number can be extracted, the gain is left unchanged and the trace menu still
            // reloads with 4.
            if (ExtractNumFromString(txtParamEdit.Text, out strNum))
            {
                try
                {
                    utmp = Convert.ToDouble(strNum);
                }
                catch (Exception ex)
                {
                    LoadMenuTrace(0);
                    InitPlot(false);
                    return 0;
                }

                AntennaGain.UiVal = utmp;
                AntennaGain.UiVal = Math.Round(AntennaGain.UiVal, 1, MidpointRounding.AwayFromZero);
            }
            LoadMenuTrace(4);
            return 0;
        }

        /// <summary>
        /// Knob handler: AntennaGain.Incr applies the step, and the result is rounded to one
        /// decimal, away from zero, before the trace menu reloads with 4.
        /// </summary>
        private int SetGainAntennaIncr(IncrDirection IncrDir, double IncrCount)
        {
            AntennaGain.Incr(IncrDir, IncrCount);
            AntennaGain.UiVal = Math.Round(AntennaGain.UiVal, 1, MidpointRounding.AwayFromZero);
            LoadMenuTrace(4);
            return 0;
        }
        /// <summary>
        /// Packs a frequency calibration status into the low four bits and a level calibration
        /// status into the high four bits. For example, 1 and 2 would give 0x21.
        /// </summary>
        private byte CalcCalStatusByte()
        {
            int frqCalStatus = 0;
            int lvlCalStatus = 0;
            byte calStatus = 0;

            calStatus |= (byte)frqCalStatus;
            calStatus |= (byte)(lvlCalStatus << 4);

            return calStatus;
        }

        //***********************************************
        //================> Trace Measure and Format helper
        //***********************************************
        private TraceMeas GetTraceMeasure(int measureNumber)
        {
            // Maps a stored measure number to TraceMeas: 0 Unassigned, 1 S11, 2 S21, 3 S12, 4 S22,
            // and any other number Unassigned. GetMeasureNumber reverses this, so the numbers 0 to
            // 4 survive a round trip.
            TraceMeas tm = TraceMeas.Unassigned;

            switch (measureNumber)
            {
                case 0:
                    tm = TraceMeas.Unassigned;
                    break;
                case 1:
                    tm = TraceMeas.S11;
                    break;
                case 2:
                    tm = TraceMeas.S21;
                    break;
                case 3:
                    tm = TraceMeas.S12;
                    break;
                case 4:
                    tm = TraceMeas.S22;
                    break;
                default:
                    tm = TraceMeas.Unassigned;
                    break;
            }
            return tm;
        }

        /// <summary>
        /// Reverses GetTraceMeasure. Any value other than the five listed maps to 0.
        /// </summary>
        private int GetMeasureNumber(TraceMeas traceMeas)
        {
            int measureNumber = 0;

            switch (traceMeas)
            {
                case TraceMeas.Unassigned:
                    measureNumber = 0;
                    break;
                case TraceMeas.S11:
                    measureNumber = 1;
                    break;
                case TraceMeas.S21:
                    measureNumber = 2;
                    break;
                case TraceMeas.S12:
                    measureNumber = 3;
                    break;
                case TraceMeas.S22:
                    measureNumber = 4;
                    break;
                default:
                    measureNumber = 0;
                    break;
            }
            return measureNumber;
        }

        /// <summary>
        /// Maps format numbers 0 to 11 to TraceFormat in this order: Unassigned, LogMag, Smith,
        /// Phase, Delay, Polar, LinMag, SWR, Real, Imm, InvSmith, UnPhase. Out-of-range numbers
        /// give Unassigned. GetFormatNumber holds the reverse table, so the two must change
        /// together.
        /// </summary>
        private TraceFormat GetTraceFormat(int formatNumber)
        {
            TraceFormat tf = TraceFormat.Unassigned;

            switch (formatNumber)
            {
                case 0:
                    tf = TraceFormat.Unassigned;
                    break;
                case 1:
                    tf = TraceFormat.LogMag;
                    break;
                case 2:
                    tf = TraceFormat.Smith;
                    break;
                case 3:
                    tf = TraceFormat.Phase;
                    break;
                case 4:
                    tf = TraceFormat.Delay;
                    break;
                case 5:
                    tf = TraceFormat.Polar;
                    break;
                case 6:
                    tf = TraceFormat.LinMag;
                    break;
                case 7:
                    tf = TraceFormat.SWR;
                    break;
                case 8:
                    tf = TraceFormat.Real;
                    break;
                case 9:
                    tf = TraceFormat.Imm;
                    break;
                case 10:
                    tf = TraceFormat.InvSmith;
                    break;
                case 11:
                    tf = TraceFormat.UnPhase;
                    break;
                default:
                    tf = TraceFormat.Unassigned;
                    break;
            }
            return tf;
        }
        /// <summary>
        /// Reverses GetTraceFormat. Unlisted values give 0, the same number as Unassigned.
        /// </summary>
        private int GetFormatNumber(TraceFormat traceFormat)
        {
            int formatNumber = 0;

            switch (traceFormat)
            {
                case TraceFormat.Unassigned:
                    formatNumber = 0;
                    break;
                case TraceFormat.LogMag:
                    formatNumber = 1;
                    break;
                case TraceFormat.Smith:
                    formatNumber = 2;
                    break;
                case TraceFormat.Phase:
                    formatNumber = 3;
                    break;
                case TraceFormat.Delay:
                    formatNumber = 4;
                    break;
                case TraceFormat.Polar:
                    formatNumber = 5;
                    break;
                case TraceFormat.LinMag:
                    formatNumber = 6;
                    break;
                case TraceFormat.SWR:
                    formatNumber = 7;
                    break;
                case TraceFormat.Real:
                    formatNumber = 8;
                    break;
                case TraceFormat.Imm:
                    formatNumber = 9;
                    break;
                case TraceFormat.InvSmith:
                    formatNumber = 10;
                    break;
                case TraceFormat.UnPhase:
                    formatNumber = 11;
                    break;
                default:
                    formatNumber = 0;
                    break;
            }
            return formatNumber;
        }
        //****************************************
        //=======> Check Helper function
        //****************************************
        private void CheckRefLevel()
        {
            // Clamps the reference level of the current format's measurement, then rounds it to
            // one decimal. Only LogMag has a range, from -200 to RefLevelDbMax. For any other
            // format both limits stay 0, so the level is forced to 0. Example with RefLevelDbMax
            // 30: 45 becomes 30, and -12.25 passes the clamp and rounds to -12.3.
            double refLevMin = 0, refLevMax = 0;
            int measId;

            switch (TraceFormatVector)
            {
                case TraceFormat.LogMag:
                    refLevMin = -200; refLevMax = RefLevelDbMax;
                    break;
            }
            measId = GetTraceMeasId(TraceFormatVector);

            if ((RefLevel[measId].UiVal) < refLevMin)
            {
                RefLevel[measId].UiVal = refLevMin;
            }
            if (RefLevel[measId].UiVal > refLevMax)
            {
                RefLevel[measId].UiVal = refLevMax;
            }
            RefLevel[measId].UiVal = Math.Round(RefLevel[measId].UiVal, 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Clamps the reference position to the range 0 to PointPerDivDefaultPlot3, so -1 becomes
        /// 0.
        /// </summary>
        private void CheckRefPosition()
        {
            int measId = GetTraceMeasId(TraceFormatVector);

            if (RefPosition[measId].UiVal < 0)
            {
                RefPosition[measId].UiVal = 0;
            }
            if (RefPosition[measId].UiVal > PointPerDivDefaultPlot3)
            {
                RefPosition[measId].UiVal = PointPerDivDefaultPlot3;
            }
        }

        /// <summary>
        /// Clamps the per-division index to a valid index of the scale table. For LogMag the upper
        /// limit is the last index of PointPerDiv_LogMag, for example 9 for a ten-entry table. For
        /// any other format the limit is 0, so the index is forced to 0.
        /// </summary>
        private void CheckPointPerDivIdx()
        {
            int indxPointPerDiv = 0;
            int measId = GetTraceMeasId(TraceFormatVector);

            switch (TraceFormatVector)
            {
                case TraceFormat.LogMag:
                    indxPointPerDiv = PointPerDiv_LogMag.Length - 1;
                    break;
            }

            if (PointPerDivIdx[measId].UiVal < 0)
            {
                PointPerDivIdx[measId].UiVal = 0;
            }
            if (PointPerDivIdx[measId].UiVal > indxPointPerDiv)
            {
                PointPerDivIdx[measId].UiVal = indxPointPerDiv;
            }

        }
        //****************************************
        //======> Scale/Ref Level/Ref Pos Set functions
        //****************************************
        private void SetScaleDefaultParameter()
        {
            // Resets LogMag and Phase to RefLevelDefault, position 8 and per-division index 3,
            // whatever the current format is. Other formats are left as they are.
            int measId = 0;
            //LOG MAG
            measId = GetTraceMeasId(TraceFormat.LogMag);
            RefLevel[measId].UiVal = RefLevelDefault;
            RefPosition[measId].UiVal = 8;
            PointPerDivIdx[measId].UiVal = 3;

            //Phase
            measId = GetTraceMeasId(TraceFormat.Phase);
            RefLevel[measId].UiVal = RefLevelDefault;
            RefPosition[measId].UiVal = 8;
            PointPerDivIdx[measId].UiVal = 3;
        }

        /// <summary>
        /// Resets the per-division index of the current format: 3 for LogMag and Phase, 0 for SWR.
        /// Smith and any unlisted format keep their index.
        /// </summary>
        private void SetPointPerDivDefaultValue()
        {
            int measId = GetTraceMeasId(TraceFormatVector);

            switch (TraceFormatVector)
            {
                case TraceFormat.LogMag:
                    PointPerDivIdx[measId].UiVal = 3;
                    break;
                case TraceFormat.Phase:
                    PointPerDivIdx[measId].UiVal = 3;
                    break;
                case TraceFormat.SWR:
                    PointPerDivIdx[measId].UiVal = 0;
                    break;
                case TraceFormat.Smith:
                    break;
            }

            if (TraceFormatVector == TraceFormat.LogMag)
            {
                PointPerDivIdx[measId].UiVal = 3;
            }
            if (TraceFormatVector == TraceFormat.Phase)
            {
                PointPerDivIdx[measId].UiVal = 3;
            }
        }

        /// <summary>
        /// Resets the current format's reference level to RefLevelDefault, rounded to one decimal
        /// as entered values are.
        /// </summary>
        private void SetRefLevelDefaultValue()
        {
            int measId = GetTraceMeasId(TraceFormatVector);
            RefLevel[measId].UiVal = RefLevelDefault;
            RefLevel[measId].UiVal = Math.Round(RefLevel[measId].UiVal, 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Resets the current format's reference position to 8, the same value
        /// SetScaleDefaultParameter uses.
        /// </summary>
        private void SetRefPositionDefaultValue()
        {
            int measId = GetTraceMeasId(TraceFormatVector);
            RefPosition[measId].UiVal = 8;
        }
        //****************************************
        //======> Scale/Ref Level/Ref Pos Format functions
        //****************************************
        private string FormatScaleString()
        {
            // Builds the scale label from the per-division table entry and its unit, but only for
            // LogMag. The "##0" format prints no decimals, so an entry of 10 gives "10dB/div". Any
            // other format returns an empty string.
            string scaleStr = "";
            string unit = "";
            string ptDiv = "";
            double val = 0;
            int measId = GetTraceMeasId(TraceFormatVector);

            switch (TraceFormatVector)
            {
                case TraceFormat.LogMag:
                    unit = "dB/div";
                    val = PointPerDiv_LogMag[PointPerDivIdx[measId].UiVal];
                    ptDiv = val.ToString("##0");
                    break;
            }

            scaleStr = string.Format("{0}{1}", ptDiv, unit);

            return scaleStr;
        }

        /// <summary>
        /// Returns only the unit of the scale label for Phase, LogMag and SWR. Smith and any other
        /// format give an empty string.
        /// </summary>
        private string FormatScaleString2()
        {
            string scaleStr = "";

            switch (TraceFormatVector)
            {
                case TraceFormat.Phase:
                    scaleStr = "°/div";
                    break;
                case TraceFormat.LogMag:
                    scaleStr = "dB/div";
                    break;
                case TraceFormat.SWR:
                    scaleStr = "SWR/div";
                    break;
                case TraceFormat.Smith:
                    break;
            }

            return scaleStr;
        }

        /// <summary>
        /// Formats the reference level with one decimal and its unit, but only for LogMag: -20
        /// gives "-20.0dB" and 0 gives "0.0dB". Other formats give an empty string.
        /// </summary>
        private string FormatRefLevel()
        {
            string Str = "";
            string unit = "";
            string val = "";
            int measId = GetTraceMeasId(TraceFormatVector);

            switch (TraceFormatVector)
            {
                case TraceFormat.LogMag:
                    unit = "dB";
                    val = RefLevel[measId].UiVal.ToString("##0.0");
                    break;
            }

            Str = string.Format("{0}{1}", val, unit);

            return Str;
        }

        /// <summary>
        /// Gives the reference-level unit alone: the degree sign for Phase, dB for LogMag, SWR for
        /// SWR, and an empty string otherwise.
        /// </summary>
        private string FormatRefLevel2()
        {
            string Str = "";

            switch (TraceFormatVector)
            {
                case TraceFormat.Phase:
                    Str = "°";
                    break;
                case TraceFormat.LogMag:
                    Str = "dB";
                    break;
                case TraceFormat.SWR:
                    Str = "SWR";
                    break;
            }
            return Str;
        }

        /// <summary>
        /// Returns the current format's reference position in its default string form.
        /// </summary>
        private string FormatRefPos()
        {
            string Str = "";
            int measId = GetTraceMeasId(TraceFormatVector);
            Str = RefPosition[measId].UiVal.ToString();
            return Str;
        }
        //****************************************
        //======> Ref Level Set functions
        //****************************************
        private int SetRefLevelIncr(IncrDirection IncrDir, double IncrCount)
        {
            // Knob handler for the reference level. It steps the level, rounds it to one decimal
            // and clamps it with CheckRefLevel. Only then does it redraw the plot with
            // InitPlotCb(false) and reload the scale menu with 1, so both show the clamped value.
            int measId = GetTraceMeasId(TraceFormatVector);

            RefLevel[measId].Incr(IncrDir, IncrCount);
            RefLevel[measId].UiVal = Math.Round(RefLevel[measId].UiVal, 1, MidpointRounding.AwayFromZero);

            CheckRefLevel();
            InitPlotCb(false);
            LoadScaleMenuCb(1);

            return 0;
        }
    }
}
