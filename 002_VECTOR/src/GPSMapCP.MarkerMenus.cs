/*
 * Builds the marker menus and the text shown for the eight markers on the scan plot. The pages are
 * linked by buttons. Marker page 1/2 picks markers 1 to 4 and opens a per-marker edit page. Page
 * 2/2 opens two layout pages and switches all markers off, and button 6 moves between pages.
 * SelectedMarker is a 1-based marker number shared by these pages, used as markers[SelectedMarker
 * - 1]. SetMksInMainLoop refreshes each active marker's reading from plotter_scan.Ydata and its
 * display text. A marker's state can also be packed into and restored from a semicolon-separated
 * string.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace VECTOR
{
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        //[MARKER] OPERATIONS --------------------
        private void UpdateMarkerButtons_1(int btn)
        {
            bool Mk1, Mk2, Mk3, Mk4;
            bool Mk1_sel, Mk2_sel, Mk3_sel, Mk4_sel;
            Mk1 = Mk2 = Mk3 = Mk4 = false;
            Mk1_sel = Mk2_sel = Mk3_sel = Mk4_sel = false;

            // Only indexes 0 to 3 set flags; the loop visits all eight, but the other indexes
            // match no case.
            for (int i = 0; i < 8; i++)
            {
                switch (i)
                {
                    case 0:
                        if (markers[i].Enabled) Mk1 = true;
                        if (markers[i].Selected) Mk1_sel = true;
                        break;
                    case 1:
                        if (markers[i].Enabled) Mk2 = true;
                        if (markers[i].Selected) Mk2_sel = true;
                        break;
                    case 2:
                        if (markers[i].Enabled) Mk3 = true;
                        if (markers[i].Selected) Mk3_sel = true;
                        break;
                    case 3:
                        if (markers[i].Enabled) Mk4 = true;
                        if (markers[i].Selected) Mk4_sel = true;
                        break;

                }

            }
            // Each button's second line reads STR_MARKER_ON for an enabled marker and "-"
            // otherwise; LoadMenu then redraws from CurrentMenu.
            if (Mk1) this.CurrentMenu.Btn1BStr = STR_MARKER_ON;
            else this.CurrentMenu.Btn1BStr = "-";
            if (Mk2) this.CurrentMenu.Btn2BStr = STR_MARKER_ON;
            else this.CurrentMenu.Btn2BStr = "-";
            if (Mk3) this.CurrentMenu.Btn3BStr = STR_MARKER_ON;
            else this.CurrentMenu.Btn3BStr = "-";
            if (Mk4) this.CurrentMenu.Btn4BStr = STR_MARKER_ON;
            else this.CurrentMenu.Btn4BStr = "-";
            this.LoadMenu(CurrentMenu);
            // The pressed button is underlined only if its marker is also selected; all other
            // buttons get plain bold. For example, btn 2 with marker 2 selected underlines btn2
            // alone.
            this.btn1.Font1 = ((btn == 1) && (Mk1_sel == true)) ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn2.Font1 = ((btn == 2) && (Mk2_sel == true)) ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn3.Font1 = ((btn == 3) && (Mk3_sel == true)) ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            this.btn4.Font1 = ((btn == 4) && (Mk4_sel == true)) ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);

        }

        private void UpdateMarkerButtons_2(int btn)
        {
            bool Mk5, Mk6, Mk7, Mk8;
            bool Mk5_sel, Mk6_sel, Mk7_sel, Mk8_sel;
            Mk5 = Mk6 = Mk7 = Mk8 = false;
            Mk5_sel = Mk6_sel = Mk7_sel = Mk8_sel = false;
            // Same scan as UpdateMarkerButtons_1, for indexes 4 to 7, shown on buttons 1 to 4.
            for (int i = 0; i < 8; i++)
            {
                switch (i)
                {
                    case 4:
                        if (markers[i].Enabled) Mk5 = true;
                        if (markers[i].Enabled) Mk5_sel = true;
                        break;
                    case 5:
                        if (markers[i].Enabled) Mk6 = true;
                        if (markers[i].Enabled) Mk6_sel = true;
                        break;
                    case 6:
                        if (markers[i].Enabled) Mk7 = true;
                        if (markers[i].Enabled) Mk7_sel = true;
                        break;
                    case 7:
                        if (markers[i].Enabled) Mk8 = true;
                        if (markers[i].Enabled) Mk8_sel = true;
                        break;

                }

            }
            if (Mk5) this.CurrentMenu.Btn1BStr = STR_MARKER_ON;
            else this.CurrentMenu.Btn1BStr = "-";
            if (Mk6) this.CurrentMenu.Btn2BStr = STR_MARKER_ON;
            else this.CurrentMenu.Btn2BStr = "-";
            if (Mk7) this.CurrentMenu.Btn3BStr = STR_MARKER_ON;
            else this.CurrentMenu.Btn3BStr = "-";
            if (Mk8) this.CurrentMenu.Btn4BStr = STR_MARKER_ON;
            else this.CurrentMenu.Btn4BStr = "-";
            this.LoadMenu(CurrentMenu);
            // Underlining applies only while SelectedMarker is 4 or more; below that, every button
            // is plain bold.
            if (SelectedMarker >= 4)
            {
                this.btn1.Font1 = ((btn == 1) && (Mk5_sel == true)) ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
                this.btn2.Font1 = ((btn == 2) && (Mk6_sel == true)) ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
                this.btn3.Font1 = ((btn == 3) && (Mk7_sel == true)) ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
                this.btn4.Font1 = ((btn == 4) && (Mk8_sel == true)) ? new Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(this.btn1.Font1, FontStyle.Bold);
            }
            else
            {
                this.btn1.Font1 = new Font(this.btn1.Font1, FontStyle.Bold);
                this.btn2.Font1 = new Font(this.btn1.Font1, FontStyle.Bold);
                this.btn3.Font1 = new Font(this.btn1.Font1, FontStyle.Bold);
                this.btn4.Font1 = new Font(this.btn1.Font1, FontStyle.Bold);
            }
        }

        /// <summary>
        /// Marker page 1/2. Buttons 1 to 4 show and pick markers, 5 opens the edit page for
        /// SelectedMarker and 6 goes to page 2/2. The knob and up/down handlers change the
        /// frequency of the selected marker.
        /// </summary>
        private void LoadMenuNormalMarker_1()
        {
            this.labelMM.Text = "MARKER";
            this.DimmedButton(0);
            this.CurrentMenu = new Menu("Marker 1", GetMarkerState(0), "Marker 2", GetMarkerState(1),
                   "Marker 3", GetMarkerState(2), "Marker 4", GetMarkerState(3), "Edit", "", "- Marker -", "1/2",
                  (v) => MenuMarkerNormal_Button_1(v), (v) => MenuMarkerNormal_Button_1(v),
                  (v) => MenuMarkerNormal_Button_1(v), (v) => MenuMarkerNormal_Button_1(v), (v) => MenuMarkerNormal_Button_1(v), (v) => MenuMarkerNormal_Button_1(v),
                  (dir, coeff) => SetMkFreqIncr(dir, coeff), () => ManageAssistant(), (v) => SetMkFreq(v), (v) => Fnull(v), (v) => Fnull(v), (v) => MkFreqUp(v), (v) => MkFreqDown(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v));

            this.SelectedMenu = MenuList.MARKER_NORMAL_1;
            LoadMenu(CurrentMenu);
            // With no marker enabled, the edit box is cleared. Otherwise the selected marker
            // becomes current, and the +1 turns the index from GetSelectedMarker into the 1-based
            // number used with markers[SelectedMarker - 1].
            if (AtLeastOneMarkerEnabled() == false) this.txtParamEdit.Text = "";
            else
            {
                SelectedMarker = GetSelectedMarker() + 1; DisplaySelMarkerFreq();
            }

            ClearButtonUnderline();
            this.lblParamName.Focus();
            this.ActiveControl = this.txtParamEdit;
        }

        private int MenuMarkerNormal_Button_1(int btn)
        {
            this.SelectedButton = btn;
            switch (btn)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    //MK1..MK4
                    if (TraceStateVector != TraceState.OFF)
                    {
                        // Marker buttons act only while the trace state is not OFF. The marker
                        // number equals the button number and is passed 0-based to
                        // UpdateMarkersState; the page is rebuilt so the button states refresh.
                        SelectedMarker = btn;
                        UpdateMarkersState(SelectedMarker - 1);
                        LoadMenuNormalMarker_1();
                        this.lblParamName.Text = "";
                        this.txtParamEdit.Text = "";
                        DisplaySelMarkerFreq();
                        this.ActiveControl = this.txtParamEdit;
                        if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    }
                    break;
                // Edit opens the single-marker page for the current SelectedMarker.
                case 5:
                    //EDIT
                    LoadMenuSingleMarker(SelectedMarker);
                    DisplaySelMarkerFreq();
                    break;
                case 6:
                    LoadMenuNormalMarker_3();
                    break;
            }


            return 0;
        }

        /// <summary>
        /// Packs one marker into seven semicolon-separated fields: Enabled, Selected, FormatType,
        /// abscissa times 100, abscissa unit, ordinate unit and frequency index.
        /// LoadMkStatusFromString reads them back by position.
        /// </summary>
        private string GenerateMkStatusString(int MkIdx)
        {
            string strOut = "";
            Marker mk = markers[MkIdx];
            // Scaling by 100 and rounding with Convert.ToInt32 keeps two decimals, e.g. 123.456
            // becomes 12346 and loads back as 123.46.
            int valueDbLog = Convert.ToInt32(mk.AbscissaValue * 100);
            strOut = mk.Enabled.ToString() + ";" +
                mk.Selected.ToString() + ";" +
                mk.FormatType.ToString() + ";" +
                valueDbLog.ToString() + ";" +
                mk.AbscissaUnit + ";" +
                mk.OrdinateUnit + ";" +
                mk.FreqVectorIdx.UiVal;
            return strOut;
        }
        /// <summary>
        /// Fields are read by position, so neither unit string may contain a semicolon, and fewer
        /// than seven fields throws IndexOutOfRangeException. The format name is parsed ignoring
        /// case.
        /// </summary>
        private void LoadMkStatusFromString(string MkStatusStr, int MkIdx)
        {
            Marker mk = markers[MkIdx];
            string[] data=MkStatusStr.Split(';');
            mk.Enabled = Convert.ToBoolean(data[0]);
            mk.Selected = Convert.ToBoolean(data[1]);
            mk.FormatType = (Marker.FormatTypeEnum)Enum.Parse(typeof(Marker.FormatTypeEnum),data[2], true);
            // Undoes the times-100 scaling applied when saving.
            mk.AbscissaValue = Convert.ToDouble(data[3])/100.0;
            mk.AbscissaUnit = data[4];
            mk.OrdinateUnit = data[5];
            mk.FreqVectorIdx.UiVal=Convert.ToInt32(data[6]);
        }
        /// <summary>
        /// Shows the enabled and selected flags of all eight markers in one message box, one line
        /// per marker.
        /// </summary>
        private void debugFunction()
        {
            string strDebug = "";
            for(int i=0;i<8;i++)
            {
                strDebug += i + ": ";
                strDebug+= "enabled:" + markers[i].Enabled.ToString() + " " +
                    "selected:" + markers[i].Selected.ToString();

                strDebug += "\n\r";
            }
            MessageBox.Show(strDebug);

        }

        /// <summary>
        /// Marker page 2/2. Button 1 opens the layout pages, 2 switches all markers off and 6
        /// returns to page 1/2; the knob and other handlers do nothing.
        /// </summary>
        private void LoadMenuNormalMarker_3()
        {
            this.labelMM.Text = "MARKER";
            this.DimmedButton(0);
            this.CurrentMenu = new Menu("Marker Layout", "","All Off","", "", "", "", "", "", "", "- Marker -", "2/2",
                  (v) => MenuMarkerMain_Button(v), (v) => MenuMarkerMain_Button(v),
                  (v) => MenuMarkerMain_Button(v), (v) => MenuMarkerMain_Button(v), (v) => MenuMarkerMain_Button(v), (v) => MenuMarkerMain_Button(v),
                  (dir, coeff) => Fnull(dir, coeff), () => ManageAssistant(), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v));
            this.SelectedMenu = MenuList.MARKER_MAIN;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            if (AtLeastOneMarkerEnabled() == false) this.txtParamEdit.Text = "";
            else
            {
                SelectedMarker = GetSelectedMarker() + 1; DisplaySelMarkerFreq();
            }

            this.lblParamName.Focus();
        }
        /// <summary>
        /// Buttons 3 to 5 have no case and do nothing.
        /// </summary>
        private int MenuMarkerMain_Button(int btn)
        {
            this.SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    LoadMenuMkLayout1(0);
                    break;
                case 2:
                    AllMkOff();
                    this.lblParamName.Text = "";
                    this.txtParamEdit.Text = "";
                    break;
                case 6:
                    LoadMenuNormalMarker_1();
                    break;

            }


            return 0;
        }

        //Menu Marker normal/read only
        private string GetMKName(int SelectedParameter)
        {
            // Joins "Marker" and the number with no space, e.g. 3 gives "Marker3".
            string str = "";
            str = "Marker" + SelectedParameter.ToString();
            return str;
        }

        /// <summary>
        /// Label for the delta button: empty for index 0, since GenerateMkString takes deltas
        /// against markers[0], and "Delta" for any other index.
        /// </summary>
        private string GetDeltaEn(int SelectedParameter)
        {
            string str = "";
            if (SelectedParameter != 0) str = "Delta";
            return str;
        }

        /// <summary>
        /// Makes SelectedParameter the current marker and shows its delta, max/min and track
        /// states. Buttons 1 to 3 change those states and 6 returns to page 1/2; the knob and
        /// up/down handlers step to another enabled marker through MKnext.
        /// </summary>
        private void LoadMenuSingleMarker(int SelectedParameter)
        {

            this.SelectedMarker = SelectedParameter;
            this.labelMM.Text = "MARKER" + SelectedMarker;
            this.DimmedButton(0);
            this.CurrentMenu = new Menu(GetDeltaEn(SelectedMarker - 1), GetDeltaState(this.SelectedMarker - 1),
                "Max/Min", GetMaxMinState(this.SelectedMarker - 1), "Track", GetTrackState(this.SelectedMarker - 1),

                   "", "", "", "", "- Back -", "",
                  (v) => MenuMarkerSingle_Button(v), (v) => MenuMarkerSingle_Button(v),
                  (v) => MenuMarkerSingle_Button(v), (v) => MenuMarkerSingle_Button(v), (v) => MenuMarkerSingle_Button(v), (v) => MenuMarkerSingle_Button(v),
                  (dir, coeff) => MKnext(dir, coeff), () => ManageAssistant(), (v) => SetMkFreq(v), (v) => Fnull(v), (v) => Fnull(v), (v) => MKnextUp(v), (v) => MKnextDown(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v));

            // This page uses the same MARKER_MAIN id as marker page 2/2.
            this.SelectedMenu = MenuList.MARKER_MAIN;
            LoadMenu(CurrentMenu);
            DisplaySelMarkerFreq();
            ClearButtonUnderline();
            this.lblParamName.Focus();
            this.ActiveControl = this.txtParamEdit;
        }

        /// <summary>
        /// Each toggle is guarded by SelectedMarker &gt; 0, so with no current marker the buttons
        /// do nothing. Each toggle rebuilds the page so the new state is shown.
        /// </summary>
        private int MenuMarkerSingle_Button(int btn)
        {
            this.SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    //DELTA

                    if (SelectedMarker > 0)
                    {
                        if (markers[SelectedMarker - 1].DeltaEnable == true)
                            markers[SelectedMarker - 1].DeltaEnable = false;
                        else
                            markers[SelectedMarker - 1].DeltaEnable = true;
                        LoadMenuSingleMarker(this.SelectedMarker);
                    }
                    break;
                case 2:
                    //MAXMIN
                    if (SelectedMarker > 0)
                    {
                        // MaxMinEnable cycles 0, 1, 2, 0. On 1 the marker jumps once to the lowest
                        // sample and on 2 to the highest; repeated seeking happens only in
                        // SetMksInMainLoop, when tracking is on.
                        markers[SelectedMarker - 1].MaxMinEnable++;
                        if (markers[SelectedMarker - 1].MaxMinEnable > 2) markers[SelectedMarker - 1].MaxMinEnable = 0;
                        if (markers[SelectedMarker - 1].MaxMinEnable == 1) FindMinMK(SelectedMarker - 1);
                        if (markers[SelectedMarker - 1].MaxMinEnable == 2) FindMaxMK(SelectedMarker - 1);

                        LoadMenuSingleMarker(this.SelectedMarker);
                    }
                    break;
                case 3:
                    //TRACK
                    if (SelectedMarker > 0)
                    {
                        if (markers[SelectedMarker - 1].TrackEnable == true)
                            markers[SelectedMarker - 1].TrackEnable = false;
                        else
                            markers[SelectedMarker - 1].TrackEnable = true;
                        LoadMenuSingleMarker(this.SelectedMarker);
                    }
                    break;
                case 6:
                    LoadMenuNormalMarker_1();
                    ClearButtonUnderline();
                    break;
            }


            return 0;
        }
        /// <summary>
        /// Steps SelectedMarker in IncrDir, wrapping between 1 and 8, until an enabled marker is
        /// found or eight steps are used, e.g. 8 going up gives 1. If no marker is enabled, eight
        /// steps bring it back to where it started. The single-marker page is then reloaded.
        /// </summary>
        private int MKnext(IncrDirection IncrDir, double IncrCount)
        {
            int MAXTry = 0;

            do
            {
                if (IncrDir == IncrDirection.Up) SelectedMarker++;
                else SelectedMarker--;
                if (SelectedMarker > 8) SelectedMarker = 1;
                if (SelectedMarker < 1) SelectedMarker = 8;
                MAXTry++;
            } while (((markers[SelectedMarker-1].Enabled==false)) && (MAXTry<8));

            LoadMkMenuCb(SelectedMarker);
            return 0;
        }

        /// <summary>
        /// One step up; coeff is not used.
        /// </summary>
        private int MKnextUp(double coeff)
        {
            MKnext(IncrDirection.Up, 1);
            return 0;
        }

        /// <summary>
        /// One step down; coeff is not used.
        /// </summary>
        private int MKnextDown(double coeff)
        {
            MKnext(IncrDirection.Down, 1);
            return 0;
        }

        /// <summary>
        /// If btn1 needs invoking, the method calls itself again through Invoke and discards any
        /// exception; otherwise it loads the single-marker page for marker val.
        /// </summary>
        private void LoadMkMenuCb(int val)
        {
            if (this.btn1.InvokeRequired)
            {
                ReloadMenuDel d = LoadMkMenuCb;
                try
                {
                    this.Invoke(d, new object[] { val });
                }
                catch (Exception)
                {
                }
            }
            else
            {
                LoadMenuSingleMarker(val);
            }
        }

        /// <summary>
        /// Ydata[0] is read before the loop, so the array must not be empty. With the strict &lt;
        /// comparison the first minimum wins ties, e.g. {-40, -55, -55} gives index 1. Both the
        /// index and the frequency from FindFreqMk are stored on the marker.
        /// </summary>
        public void FindMinMK(int MKselect)
        {
            double min = plotter_scan.Ydata[0];
            int idx = 0;
            for (int i = 0; i < plotter_scan.Ydata.Length; i++)
            {
                if (plotter_scan.Ydata[i] < min)
                {
                    min = plotter_scan.Ydata[i];
                    idx = i;
                }
            }
            markers[MKselect].FreqVectorIdx.UiVal = idx;
            markers[MKselect].AbscissaValue = FindFreqMk(idx);
        }
        /// <summary>
        /// Mirror of FindMinMK: the first highest sample wins, and both its index and its frequency
        /// are stored.
        /// </summary>
        public void FindMaxMK(int MKselect)
        {
            double max = plotter_scan.Ydata[0];
            int idx = 0;
            for (int i = 0; i < plotter_scan.Ydata.Length; i++)
            {
                if (plotter_scan.Ydata[i] > max)
                {
                    max = plotter_scan.Ydata[i];
                    idx = i;
                }
            }
            markers[MKselect].FreqVectorIdx.UiVal = idx;
            markers[MKselect].AbscissaValue = FindFreqMk(idx);
        }
        

        


        /// <summary>
        /// Index 0 has no delta, so it gets an empty string; any other index shows On or Off.
        /// </summary>
        private string GetDeltaState(int mk)
        {
            string str;
            if (mk == 0) str = "";
            else
            {
                if (markers[mk].DeltaEnable == true) str = "On";
                else str = "Off";
            }

            return str;
        }

        /// <summary>
        /// 0 gives Off, 1 gives Min and any other value gives Max.
        /// </summary>
        private string GetMaxMinState(int mk)
        {
            string str;
            if (markers[mk].MaxMinEnable == 0) str = "Off";
            else if (markers[mk].MaxMinEnable == 1) str = "Min";
            else str = "Max";
            return str;
        }
        private string GetTrackState(int mk)
        {
            string str;
            if (markers[mk].TrackEnable == true) str = "On";
            else str = "Off";
            return str;
        }

        /// <summary>
        /// Updates all eight markers that are selected or enabled. Tracked markers first seek their
        /// min or max again. The reading is then copied from Ydata at the marker's index, and the
        /// display string is rebuilt. An index outside Ydata leaves the previous reading and string
        /// in place.
        /// </summary>
        private void SetMksInMainLoop()
        {
            for (int i = 0; i < 8; i++)
            {
                if ((markers[i].Selected == true) || (markers[i].Enabled == true))
                {
                    if (markers[i].MaxMinEnable == 1 && markers[i].TrackEnable == true) FindMinMK(i);
                    if (markers[i].MaxMinEnable == 2 && markers[i].TrackEnable == true) FindMaxMK(i);
                    if (markers[i].FreqVectorIdx.UiVal >= 0 &&
                        markers[i].FreqVectorIdx.UiVal < plotter_scan.Ydata.Length)
                    {
                        //channel measurements have no reference value
                        //comparing with the overall range of measurement
                        markers[i].OrdinateValue.Real = plotter_scan.Ydata[markers[i].FreqVectorIdx.UiVal];
                        markers[i].DisplayString = GenerateMkString(i);
                    }
                }
            }
        }

        /// <summary>
        /// Three line formats. The delta line is used for markers other than index 0 with delta on.
        /// The channel line is used when the current filter-bandwidth preset equals DIST_25KHz. The
        /// plain line is used otherwise. Selected markers are prefixed "*Mk".
        /// </summary>
        private string GenerateMkString(int MkIdx)
        {
            string strOut="";
            Marker mk = markers[MkIdx];
            string strMarker = "Mk";
            if (markers[MkIdx].Selected) strMarker = "*Mk";

            if (markers[MkIdx].DeltaEnable == true && MkIdx != 0)
            {
                double delta = Math.Abs(markers[0].OrdinateValue.Real - mk.OrdinateValue.Real);
                // {0,3} right-aligns the prefix in three characters, so "Mk" gets a leading space
                // and lines up with "*Mk"; the marker number is shown 1-based. Readings of -50 and
                // -62.5 give D:+12.50 plus the unit.
                strOut = string.Format("{0,3}{1,1} {2,11} {3,8} D:{4,8}",
                    strMarker,
                    (MkIdx+1).ToString(), 
                    FormatMkFreqString(mk.AbscissaValue), 
                    FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit), 
                    FormatMkMeasString(delta, mk.OrdinateUnit));
            }
            else if (FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz)
            {
                strOut = string.Format("{0,3}{1,1} {2,11} (ch:{3,4}) {4,8} ",
                strMarker,
                (MkIdx + 1).ToString(),
                FormatMkFreqString(mk.AbscissaValue), 
                CalculateChannel(mk.AbscissaValue),
                FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit));            
            }
            else
            {
                strOut = string.Format("{0,3}{1,1} {2,11} {3,8} ",
                strMarker,
                (MkIdx + 1).ToString(), 
                FormatMkFreqString(mk.AbscissaValue), 
                FormatMkMeasString(mk.OrdinateValue.Real, mk.OrdinateUnit));
            }

            return strOut;
        }
        
        /// <summary>
        /// Multiplies by freqDivisor, then picks the largest unit the product reaches. A product of
        /// 433.92e6 is divided by 1e6 and shown with MHz; 950 stays in Hz. The digits follow
        /// FREQ_FORMAT_MARKER.
        /// </summary>
        private static string FormatMkFreqString(double freq)
        {
            string strOut = "";
            double freqOut = freq * freqDivisor;
            double value = freqOut;
            string unit = "MHz";

            if (freqOut >= 1e9)
            {
                value = freqOut * 1.0 / 1.0e9;
                unit = "GHz";
            }
            else if (freqOut >= 1e6)
            {
                value = freqOut * 1.0 / 1.0e6;
                unit = "MHz";
            }
            else if (freqOut >= 1e3)
            {
                value = freqOut * 1.0 / 1.0e3;
                unit = "kHz";
            }
            else
            {
                value = freqOut * 1.0 / 1.0e0;
                unit = "Hz";
            }
            strOut = value.ToString(FREQ_FORMAT_MARKER);
            strOut += unit;
            return strOut;
        }

        private static string FormatMkMeasString(double val, string UnitsVal)
        {
            string strOut = "";
            // Three format sections cover positive, negative and zero, so a sign and two decimals
            // always appear: zero prints "+0.00" and -3.456 prints "-3.46".
            strOut = val.ToString("+##0.00;-##0.00;+##0.00");
            strOut += UnitsVal;
            return strOut;
        }

        /// <summary>
        /// Layout page 1/2. Four image buttons pick single-column corner layouts, 5 goes to layout
        /// page 2/2 and 6 returns to marker page 2/2.
        /// </summary>
        private void LoadMenuMkLayout1(int SelectedParameter)
        {
            this.labelMM.Text = "MK LAYOUT";
            this.DimmedButton(0);
            this.CurrentMenu = new Menu("","","","","","","","", "- Layout -", "1/2", "- Back -", "", 
                (v) => MenuMkLayout1Button(v), (v) => MenuMkLayout1Button(v), (v) => MenuMkLayout1Button(v), (v) => MenuMkLayout1Button(v), (v) => MenuMkLayout1Button(v), (v) => MenuMkLayout1Button(v),
                (dir, coeff) => Fnull(dir, coeff), () => ManageAssistant(), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v));

            this.CurrentMenu.SetButtonImages("Img1UL", "Img1UR", "Img1DL", "Img1DR","","");
            this.SelectedMenu = MenuList.MKLAYOUT1;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            this.txtParamEdit.Text = "";
            this.lblParamName.Text = "";

            this.lblParamName.Focus();
        }

        /// <summary>
        /// Buttons 1 to 4 set plotter_scan.MarkerLayout to top-left, top-right, bottom-left and
        /// bottom-right one-column layouts.
        /// </summary>
        private int MenuMkLayout1Button(int SelectedParameter)
        {
            this.SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    //Marker Layout TL
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnTopLeft;
                    break;
                case 2:
                    //Marker Layout TR
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnTopRight;
                    break;
                case 3:
                    //Marker Layout BL
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnBottomLeft;
                    break;
                case 4:
                    //Marker Layout BR
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.OneColumnBottomRight;
                    break;
                case 5:
                    LoadMenuMkLayout2(0);
                    break;
                case 6:
                    LoadMenuNormalMarker_3();
                    break;
            }


            return 0;

        }

        /// <summary>
        /// Layout page 2/2. Buttons 1 and 2 pick two-column layouts at the top or bottom, 5 returns
        /// to layout page 1/2 and 6 returns to marker page 2/2.
        /// </summary>
        private void LoadMenuMkLayout2(int SelectedParameter)
        {
            this.labelMM.Text = "MK LAYOUT";
            this.DimmedButton(0);
            this.CurrentMenu = new Menu("", "", "", "", "", "", "", "", "- Layout -", "2/2", "- Back -", "", 
                (v) => MenuMkLayout2Button(v), (v) => MenuMkLayout2Button(v), (v) => MenuMkLayout2Button(v), (v) => MenuMkLayout2Button(v), (v) => MenuMkLayout2Button(v), (v) => MenuMkLayout2Button(v),
                (dir, coeff) => Fnull(dir, coeff), () => ManageAssistant(), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v));

            this.CurrentMenu.SetButtonImages("Img2UP", "Img2DW", "", "", "", "");
            this.SelectedMenu = MenuList.MKLAYOUT2;
            LoadMenu(CurrentMenu);
            ClearButtonUnderline();
            this.txtParamEdit.Text = "";
            this.lblParamName.Text = "";
            this.lblParamName.Focus();
        }

        /// <summary>
        /// Buttons 3 and 4 have no case and do nothing.
        /// </summary>
        private int MenuMkLayout2Button(int SelectedParameter)
        {
            this.SelectedButton = SelectedParameter;
            switch (SelectedParameter)
            {
                case 1:
                    //Marker Layout TOP
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.TwoColumnsTop;
                    break;
                case 2:
                    //Marker Layout BOTTOM
                    plotter_scan.MarkerLayout = EVRIVEX_PwrPlotterControl.MarkerLayouts.TwoColumnsBottom;
                    break;
                case 5:
                    LoadMenuMkLayout1(0);
                    break;
                case 6:
                    LoadMenuNormalMarker_3();
                    break;
            }
            return 0;

        }
    }
}
