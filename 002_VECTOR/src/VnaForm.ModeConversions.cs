/*
 * Drives the factory calibration and instrument-mode menus of the form, and supplies the numeric
 * helpers and trace-file loaders used for reflection and delay data. Each LoadMenu method builds a
 * Menu whose six button slots point at one handler, stores it in CurrentMenu and SelectedMenu, and
 * shows it with LoadMenu. The calibration menus then call their handler with the requested button
 * so the underline matches it. Mode buttons go through SetModeWork, which checks DeviceInfoHw
 * option bits or the pan500 flag before a loader records NewInstrumentModeId and sets
 * DialogResult.OK. The remaining helpers turn dB and degree file data into linear magnitude,
 * radians, impedance, VSWR, unwrapped phase and group delay, and look up the performance-counter
 * instance name of the running process.
 */
namespace VECTOR
{
    using Microsoft.Win32;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Numerics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class VnaForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Builds the factory S11 calibration menu, then runs the button handler with
        /// SelectedParameter. Callers pass 0 to refresh the menu without starting any step, because
        /// 0 falls to the handler's default case.
        /// </summary>
        private void LoadMenuFactoryCalibrationS11(int SelectedParameter)
        {
            this.labelMM.Text = "FACTORY CAL";
            int num = 7;
            // Mask 7 requires all three low bits of CalPerformedStatus to be set before the Done
            // button gets a label. For example, status 5 (binary 101) & 7 gives 5, which is not 7,
            // so both Done labels stay blank.
            bool flag = (this.CalPerformedStatus & num) == num;
            string t0 = flag ? "Done" : "";
            string t1 = flag ? "Factory" : "";
            // The label names the action the button will take, which is the opposite of the
            // current enabled state.
            string t2 = this.CalibrationS11Enabled ? "Disable" : "Enable";
            this.DimmedButton(0);
            // The twelve strings are six label/sub-label pairs for buttons 1 to 6, and every
            // button slot routes to the same handler, which switches on the button number. Apart
            // from ManageAssistant, the increment and value slots get Fnull.
            this.CurrentMenu = new Menu("Open", "Factory", "Short", "Factory", "Load", "Factory", t2, "", t0, t1, "- Back -", "", new System.Func<int, int>(this.MenuFactoryCalibrationS11Button), new System.Func<int, int>(this.MenuFactoryCalibrationS11Button), new System.Func<int, int>(this.MenuFactoryCalibrationS11Button), new System.Func<int, int>(this.MenuFactoryCalibrationS11Button), new System.Func<int, int>(this.MenuFactoryCalibrationS11Button), new System.Func<int, int>(this.MenuFactoryCalibrationS11Button), new System.Func<IncrDirection, double, int>(this.Fnull), new System.Func<int>(this.ManageAssistant), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull));
            // The S11 and S21 factory menus both report CAL3T as the selected menu.
            this.SelectedMenu = MenuList.CAL3T;
            this.LoadMenu(this.CurrentMenu);
            // A nonzero argument here would start the matching calibration step straight away,
            // since the handler acts on whatever number it is given.
            this.MenuFactoryCalibrationS11Button(SelectedParameter);
        }

        /// <summary>
        /// Handles a press in the S11 factory menu. Steps 1 to 4 rebuild the menu with 0, so the
        /// Done and Enable labels are recomputed from the current flags without recursing a second
        /// time.
        /// </summary>
        private int MenuFactoryCalibrationS11Button(int btn)
        {
            this.SelectedButton = btn;
            switch (btn)
            {
                case 1:
                    this.StartOpenCalS11();
                    this.LoadMenuFactoryCalibrationS11(0);
                    break;

                case 2:
                    this.StartShortCalS11();
                    this.LoadMenuFactoryCalibrationS11(0);
                    break;

                case 3:
                    this.StartLoadCalS11();
                    this.LoadMenuFactoryCalibrationS11(0);
                    break;

                case 4:
                    this.EnableCalibrationS11(!this.CalibrationS11Enabled);
                    this.LoadMenuFactoryCalibrationS11(0);
                    break;

                case 5:
                    // Done does not rebuild this menu, so what appears next is left to
                    // DoneCalFactoryS11.
                    this.DoneCalFactoryS11();
                    break;

                case 6:
                    // Back restores the trace state saved before calibration and then returns to
                    // the parent calibration menu.
                    this.RestorePreCalibrationTraceStatus();
                    this.LoadMenuCalibration(0);
                    break;
                default:
                    break;
            }
            // Each new Font keeps the family and size of btn1's font but replaces its style, so
            // only the pressed button is underlined. The following lines read btn1.Font1 after it
            // was just reassigned, which has no effect on the result because the style is always
            // replaced. With btn 0, no button is underlined.
            this.btn1.Font1 = (btn == 1) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn2.Font1 = (btn == 2) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn3.Font1 = (btn == 3) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn4.Font1 = (btn == 4) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn5.Font1 = (btn == 5) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn6.Font1 = (btn == 6) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            // Focus goes back to the parameter editor. Selecting all text only when nothing is
            // selected leaves an existing partial selection untouched.
            this.ActiveControl = this.txtParamEdit;
            if (this.txtParamEdit.SelectionLength == 0)
            {
                this.txtParamEdit.SelectAll();
            }
            return 0;
        }

        /// <summary>
        /// S21 counterpart of the S11 factory menu. It has a single Through step, and the Done
        /// button depends only on bit 8 of CalPerformedStatus.
        /// </summary>
        private void LoadMenuFactoryCalibrationS21(int SelectedParameter)
        {
            this.labelMM.Text = "FACTORY CAL";
            // For example, status 7 & 8 gives 0, so Done stays blank, while status 15 & 8 gives 8,
            // so Done is shown.
            bool flag = (this.CalPerformedStatus & 8) == 8;
            string t0 = flag ? "Done" : "";
            string t1 = flag ? "Factory" : "";
            string t2 = this.CalibrationS21Enabled ? "Disable" : "Enable";
            this.DimmedButton(0);
            this.CurrentMenu = new Menu("Through", "Factory", "", "", "", "", t2, "", t0, t1, "- Back -", "", new System.Func<int, int>(this.MenuFactoryCalibrationS21Button), new System.Func<int, int>(this.MenuFactoryCalibrationS21Button), new System.Func<int, int>(this.MenuFactoryCalibrationS21Button), new System.Func<int, int>(this.MenuFactoryCalibrationS21Button), new System.Func<int, int>(this.MenuFactoryCalibrationS21Button), new System.Func<int, int>(this.MenuFactoryCalibrationS21Button), new System.Func<IncrDirection, double, int>(this.Fnull), new System.Func<int>(this.ManageAssistant), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull));
            this.SelectedMenu = MenuList.CAL3T;
            this.LoadMenu(this.CurrentMenu);
            this.MenuFactoryCalibrationS21Button(SelectedParameter);
        }

        private int MenuFactoryCalibrationS21Button(int btn)
        {
            this.SelectedButton = btn;
            // Buttons 2 and 3 have empty labels in this menu and fall through to the default case.
            switch (btn)
            {
                case 1:
                    this.StartThroughCalS21();
                    this.LoadMenuFactoryCalibrationS21(0);
                    break;

                case 4:
                    this.EnableCalibrationS21(!this.CalibrationS21Enabled);
                    this.LoadMenuFactoryCalibrationS21(0);
                    break;

                case 5:
                    this.DoneCalFactoryS21();
                    break;

                case 6:
                    this.RestorePreCalibrationTraceStatus();
                    this.LoadMenuCalibration(0);
                    break;
                default:
                    break;
            }
            this.btn1.Font1 = (btn == 1) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn2.Font1 = (btn == 2) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn3.Font1 = (btn == 3) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn4.Font1 = (btn == 4) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn5.Font1 = (btn == 5) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn6.Font1 = (btn == 6) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.ActiveControl = this.txtParamEdit;
            if (this.txtParamEdit.SelectionLength == 0)
            {
                this.txtParamEdit.SelectAll();
            }
            return 0;
        }

        /// <summary>
        /// First page of mode selection. Button 6 is the page switch, and the menu has no editable
        /// value, so the editor and its label are cleared.
        /// </summary>
        private void LoadMenuMode1(int SelectedParameter)
        {
            this.labelMM.Text = "MODE";
            this.DimmedButton(0);
            // LoadMenuOption dims a button when the device lacks its option bit but still returns
            // the label, so dimmed buttons keep their text. The bits used here are 1 for button 2,
            // 8 for button 4 and 0x10 for button 5, and SetModeWork checks the same bits, so
            // pressing a dimmed button loads nothing.
            this.CurrentMenu = new Menu("VNA", "Vector Network\n\r     Analyzer", this.LoadMenuOption("DTF", this.DeviceInfoHw.option1, 1, 2), "Distance To Fault", "PM", "Power Meter", this.LoadMenuOption("GPS", this.DeviceInfoHw.option1, 8, 4), "GPS Map", this.LoadMenuOption("GPS", this.DeviceInfoHw.option1, 0x10, 5), "GPS Antenna Meas", "- Mode -", "2/2", new System.Func<int, int>(this.MenuModeButton_1), new System.Func<int, int>(this.MenuModeButton_1), new System.Func<int, int>(this.MenuModeButton_1), new System.Func<int, int>(this.MenuModeButton_1), new System.Func<int, int>(this.MenuModeButton_1), new System.Func<int, int>(this.MenuModeButton_1), new System.Func<IncrDirection, double, int>(this.Fnull), new System.Func<int>(this.ManageAssistant), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.SetupParamUp), new System.Func<double, int>(this.SetupParamDown), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull));
            this.SelectedMenu = MenuList.MODE;
            // Unlike the calibration menus, no handler is run after loading, so underlines are
            // cleared explicitly.
            this.ClearButtonUnderline();
            this.LoadMenu(this.CurrentMenu);
            this.txtParamEdit.Text = "";
            this.lblParamName.Text = "";
            this.lblParamName.Focus();
        }

        /// <summary>
        /// Dims button btn when option has none of the bits in index, and returns name unchanged
        /// either way. For example, option 0x09 with index 0x10 gives 0, so the button is dimmed;
        /// with index 8 it gives 8, so the button stays active.
        /// </summary>
        private string LoadMenuOption(string name, byte option, byte index, int btn)
        {
            if ((option & index) == 0)
            {
                this.DimmedButton(btn);
            }
            return name;
        }

        /// <summary>
        /// Maps a mode slot from 1 to 8 to a mode loader. Page-one buttons 1 to 5 arrive as slots 1
        /// to 5, and page-two buttons arrive shifted by 5. Returns 1 when a selection is accepted,
        /// 2 when the required option is absent, and 0 for numbers outside 1 to 8.
        /// </summary>
        private int SetModeWork(int btn)
        {
            int num = 0;
            switch (btn)
            {
                case 1:
                    // Slot 1 reports success without calling a loader, so NewInstrumentModeId and
                    // DialogResult are left as they are.
                    num = 1;
                    break;

                case 2:
                    // This is the same bit that dims page-one button 2. Without it, Fnull runs and
                    // 2 is returned.
                    if ((this.DeviceInfoHw.option1 & 1) == 0)
                    {
                        num = 2;
                        this.Fnull();
                    }
                    else
                    {
                        this.LoadDTFMode();
                        num = 1;
                    }
                    break;

                case 3:
                    this.LoadPMMode();
                    num = 1;
                    break;

                case 4:
                    if ((this.DeviceInfoHw.option1 & 8) == 0)
                    {
                        num = 2;
                        this.Fnull();
                    }
                    else
                    {
                        this.LoadGPSMapMode();
                        num = 1;
                    }
                    break;

                // Slot 5 is gated on bit 0x10 and loads mode id 2 through LoadSAMode.
                case 5:
                    if ((this.DeviceInfoHw.option1 & 0x10) == 0)
                    {
                        num = 2;
                        this.Fnull();
                    }
                    else
                    {
                        this.LoadSAMode();
                        num = 1;
                    }
                    break;

                // Slot 6 is page-two button 1 and is gated on bit 4, the same bit that
                // LoadMenuMode2 uses to dim it.
                case 6:
                    if ((this.DeviceInfoHw.option1 & 4) == 0)
                    {
                        num = 2;
                        this.Fnull();
                    }
                    else
                    {
                        this.LoadRadPatternMode();
                        num = 1;
                    }
                    break;

                // Slots 7 and 8 are gated on the pan500 flag instead of option1 bits, and require
                // it to equal exactly 1.
                case 7:
                    if (this.DeviceInfoHw.pan500 == 1)
                    {
                        this.LoadTetraMode();
                        num = 1;
                    }
                    else
                    {
                        num = 2;
                        this.Fnull();
                    }
                    break;

                case 8:
                    if (this.DeviceInfoHw.pan500 == 1)
                    {
                        this.LoadTetra5MHz();
                        num = 1;
                    }
                    else
                    {
                        num = 2;
                        this.Fnull();
                    }
                    break;
            }
            return num;
        }

        /// <summary>
        /// Handles a press on page one. FoundPan500 is called before any dispatch, ahead of the
        /// pan500 checks in SetModeWork.
        /// </summary>
        private int MenuModeButton_1(int btn)
        {
            int num = 0;
            this.SelectedButton = btn;
            this.FoundPan500();
            // Button 6 switches to page two and returns 0. Buttons 1 to 5 pass straight through as
            // slots 1 to 5.
            if (btn >= 6)
            {
                this.LoadMenuMode2(0);
                this.ClearButtonUnderline();
            }
            else
            {
                num = this.SetModeWork(btn);
            }
            // The fonts are applied after dispatch. After a page switch they therefore land on the
            // newly loaded page, after ClearButtonUnderline has run, and the bottom button ends up
            // underlined.
            this.btn1.Font1 = (btn == 1) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn2.Font1 = (btn == 2) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn3.Font1 = (btn == 3) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn4.Font1 = (btn == 4) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn5.Font1 = (btn == 5) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn6.Font1 = (btn == 6) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            return num;
        }

        /// <summary>
        /// Dims button btn only when pan500 is 0; any other value leaves the button active. Returns
        /// name unchanged either way.
        /// </summary>
        private string LoadMenuOptionPan(string name, int btn)
        {
            if (this.DeviceInfoHw.pan500 == 0)
            {
                this.DimmedButton(btn);
            }
            return name;
        }

        /// <summary>
        /// Second page of mode selection. Label pairs 4 and 5 are empty and their button slots are
        /// bound to Fnull, so only buttons 1, 2, 3 and 6 reach MenuModeButton_2.
        /// </summary>
        private void LoadMenuMode2(int SelectedParameter)
        {
            this.labelMM.Text = "MODE";
            this.DimmedButton(0);
            // LoadMenuOptionPan is called once for the label and once for the sub-label, so
            // DimmedButton may run twice for the same button.
            this.CurrentMenu = new Menu(this.LoadMenuOption("ARP", this.DeviceInfoHw.option1, 4, 1), "Antenna Radiation\n\r         Pattern", this.LoadMenuOptionPan("TETRA", 2), this.LoadMenuOptionPan("Measurement", 2), this.LoadMenuOptionPan("PANORAMA", 3), this.LoadMenuOptionPan("Measurement", 3), "", "", "", "", "- Mode -", "1/2", new System.Func<int, int>(this.MenuModeButton_2), new System.Func<int, int>(this.MenuModeButton_2), new System.Func<int, int>(this.MenuModeButton_2), new System.Func<int, int>(this.Fnull), new System.Func<int, int>(this.Fnull), new System.Func<int, int>(this.MenuModeButton_2), new System.Func<IncrDirection, double, int>(this.Fnull), new System.Func<int>(this.ManageAssistant), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.SetupParamUp), new System.Func<double, int>(this.SetupParamDown), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull), new System.Func<double, int>(this.Fnull));
            this.SelectedMenu = MenuList.MODE;
            this.ClearButtonUnderline();
            this.LoadMenu(this.CurrentMenu);
            this.txtParamEdit.Text = "";
            this.lblParamName.Text = "";
            this.lblParamName.Focus();
        }

        /// <summary>
        /// Handles a press on page two. Button 6 returns to page one, and every other button is
        /// forwarded to SetModeWork with an offset.
        /// </summary>
        private int MenuModeButton_2(int btn)
        {
            int num = 0;
            this.SelectedButton = btn;
            this.FoundPan500();
            if (btn >= 6)
            {
                this.LoadMenuMode1(0);
                this.ClearButtonUnderline();
            }
            else
            {
                // The offset of 5 turns button 1 into slot 6 (ARP), button 2 into slot 7 and
                // button 3 into slot 8.
                num = this.SetModeWork(btn + 5);
            }
            this.btn1.Font1 = (btn == 1) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn2.Font1 = (btn == 2) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn3.Font1 = (btn == 3) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn4.Font1 = (btn == 4) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn5.Font1 = (btn == 5) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            this.btn6.Font1 = (btn == 6) ? new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(this.btn1.Font1, FontStyle.Bold);
            return num;
        }

        /// <summary>
        /// Each loader stores a mode id and sets DialogResult to OK. For a form shown with
        /// ShowDialog, setting DialogResult closes it, so the caller can read NewInstrumentModeId.
        /// The ids are 0 here, 1 radiation pattern, 2 LoadSAMode, 3 power meter, 4 GPS map, 5 DTF,
        /// 6 Tetra and 7 Tetra 5 MHz.
        /// </summary>
        private void LoadVNAMode()
        {
            this.NewInstrumentModeId = 0;
            base.DialogResult = DialogResult.OK;
        }

        private void LoadSAMode()
        {
            this.NewInstrumentModeId = 2;
            base.DialogResult = DialogResult.OK;
        }

        private void LoadRadPatternMode()
        {
            this.NewInstrumentModeId = 1;
            base.DialogResult = DialogResult.OK;
        }

        private void LoadTetraMode()
        {
            this.NewInstrumentModeId = 6;
            base.DialogResult = DialogResult.OK;
        }

        private void LoadPMMode()
        {
            this.NewInstrumentModeId = 3;
            base.DialogResult = DialogResult.OK;
        }

        private void LoadGPSMapMode()
        {
            this.NewInstrumentModeId = 4;
            base.DialogResult = DialogResult.OK;
        }

        private void LoadDTFMode()
        {
            this.NewInstrumentModeId = 5;
            base.DialogResult = DialogResult.OK;
        }

        private void LoadTetra5MHz()
        {
            this.NewInstrumentModeId = 7;
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 57.29577951308232 is 180/π, so π/2 becomes 90.
        /// </summary>
        private static double RadianToDegree(float angle)
        {
            double num = 0.0;
            num = angle * 57.295779513082323;
            return num;
        }

        /// <summary>
        /// 0.017453292519943295 is π/180, so 180 degrees becomes π and 90 degrees becomes about
        /// 1.5708.
        /// </summary>
        private static double ToRadian(float deg)
        {
            double num = 0.0;
            try
            {
                num = ((double) Convert.ToDouble(deg)) * 0.017453292519943295;
            }
            catch (Exception)
            {
            }
            return num;
        }

        /// <summary>
        /// Converts a linear voltage-ratio magnitude to dB with 20·log10. For example, 1 gives 0 dB
        /// and 0.5 gives about −6.02 dB. Math.Log10 does not throw: 0 gives negative infinity and
        /// negative input gives NaN, and both are returned as they are.
        /// </summary>
        private static double ToLogMag(float LinMag)
        {
            double num = 0.0;
            try
            {
                num = 20.0 * Math.Log10((double) LinMag);
            }
            catch (Exception)
            {
            }
            return num;
        }

        /// <summary>
        /// Inverse of ToLogMag. For example, −20 dB gives 0.1 and −6 dB gives 10^−0.3, about 0.501.
        /// </summary>
        private static double ToLinMag(float LogMag)
        {
            double num = 0.0;
            try
            {
                num = Math.Pow(10.0, ((double) Convert.ToDouble(LogMag)) / 20.0);
            }
            catch (Exception)
            {
            }
            return num;
        }

        /// <summary>
        /// Converts polar form to rectangular with the phase in radians, as FromPolarCoordinates
        /// expects. For example, magnitude 1 at phase π/2 gives about (0, 1).
        /// </summary>
        private static BasicCplx ToSmithChartFormat(double Mag, double Phase)
        {
            BasicCplx cplx = new BasicCplx(0.0, 0.0);
            Complex num = Complex.FromPolarCoordinates(Mag, Phase);
            return new BasicCplx(num.Real, num.Imaginary);
        }

        /// <summary>
        /// Same polar-to-rectangular conversion as ToSmithChartFormat, keeping only the real part.
        /// </summary>
        private static double ToReal(double Mag, double Phase)
        {
            BasicCplx cplx = new BasicCplx(0.0, 0.0);
            Complex num = Complex.FromPolarCoordinates(Mag, Phase);
            cplx = new BasicCplx(num.Real, num.Imaginary);
            return cplx.Real;
        }

        /// <summary>
        /// Same conversion, keeping only the imaginary part.
        /// </summary>
        private static double ToImag(double Mag, double Phase)
        {
            BasicCplx cplx = new BasicCplx(0.0, 0.0);
            Complex num = Complex.FromPolarCoordinates(Mag, Phase);
            cplx = new BasicCplx(num.Real, num.Imaginary);
            return cplx.Imag;
        }

        /// <summary>
        /// Computes impedance from a reflection coefficient as Z = 50·(1+Γ)/(1−Γ). For example, Γ =
        /// 0 gives 50, Γ = 0.2 gives 50·1.2/0.8 = 75, Γ = −0.2 gives about 33.3, and Γ = j gives
        /// 50·(1+j)/(1−j) = 50j.
        /// </summary>
        private static BasicCplx CalculateZ(BasicCplx Gamma)
        {
            Complex num = new Complex(50.0, 0.0);
            Complex num2 = new Complex(1.0, 0.0);
            Complex num3 = new Complex(Gamma.Real, Gamma.Imag);
            Complex num4 = Complex.Add(num2, num3);
            Complex num5 = Complex.Subtract(num2, num3);
            Complex num6 = Complex.Divide(num4, num5);
            Complex num7 = Complex.Multiply(num, num6);
            return new BasicCplx(num7.Real, num7.Imaginary);
        }

        /// <summary>
        /// Builds Γ from magnitude and phase in radians, runs it through CalculateZ, and returns
        /// the impedance as a Complex.
        /// </summary>
        private Complex ToZ(double mag, double phase, bool islog)
        {
            Complex num = Complex.FromPolarCoordinates(mag, phase);
            BasicCplx gamma = new BasicCplx(num.Real, num.Imaginary);
            BasicCplx cplx2 = CalculateZ(gamma);
            return new Complex(cplx2.Real, cplx2.Imag);
        }

        /// <summary>
        /// Reads one of several fixed one-port trace files chosen by selfile, aligns the sweep
        /// settings with it, and returns linear magnitudes and radian phases. Returns 0 on success,
        /// −2 when the file is missing, and −1 when anything throws; after −2 or −1 all three
        /// arrays are empty.
        /// </summary>
        private int Impedence_LoadFile(int selfile, out uint[] freq, out double[] mag, out double[] phase)
        {
            string str = "";
            switch (selfile)
            {
                case 1:
                    str = @"C:\Users\utente\Documents\RENSARA\PNA4500\Saves\Trace\S11sp1files\11.s1p";
                    break;

                case 2:
                    str = @"C:\Users\utente\Documents\RENSARA\PNA4500\Saves\Trace\S11sp1files\22.s1p";
                    break;

                case 3:
                    str = @"C:\Users\utente\Documents\RENSARA\PNA4500\Saves\Trace\S11sp1files\33.s1p";
                    break;

                case 4:
                    str = @"C:\Users\utente\Documents\RENSARA\PNA4500\Saves\Trace\S11sp1files\44.s1p";
                    break;

                case 5:
                    str = @"C:\Users\utente\Documents\RENSARA\PNA4500\Saves\Trace\S11sp1files\55.s1p";
                    break;

                case 6:
                    str = @"C:\Users\utente\Documents\RENSARA\PNA4500\Saves\Trace\S11sp1files\66.s1p";
                    break;

                case 0:
                    str = @"C:\Users\utente\Documents\RENSARA\PNA4500\Saves\Trace\S11sp1files\a-ag-14m.s1p";
                    break;

                case 8:
                    str = @"C:\Users\utente\Documents\RENSARA\PNA4500\Saves\Trace\S11sp1files\88.s1p";
                    break;
            }
            if (!File.Exists(str))
            {
                freq = new uint[0];
                mag = new double[0];
                phase = new double[0];
                return -2;
            }
            try
            {
                float[] numArray = this.LoadFrequencyS11(str);
                int index = 0;
                int num3 = numArray.Length - 1;
                // File frequencies are in Hz and are scaled to the MHz used by UiVal, so
                // 1,000,000,000 Hz becomes 1000 MHz. The comparison is exact, so any difference
                // triggers the prompt.
                double d = ((double) numArray[index]) * 1E-06;
                double num5 = ((double) numArray[num3]) * 1E-06;
                if ((d != this.StartFrequency.UiVal) || (num5 != this.StopFrequency.UiVal))
                {
                    string msg = "Start/Stop Frequencies will be changed from " + string.Format("{0}MHz", this.StartFrequency.UiVal.ToString("###0.00000")) + "/" + string.Format("{0}MHz", this.StopFrequency.UiVal.ToString("###0.00000")) + " to " + string.Format("{0}MHz", d.ToString("###0.00000")) + "/" + string.Format("{0}MHz", num5.ToString("###0.00000"));
                    // The box offers only OK, so acknowledging it applies the file's range. Center
                    // and span are then derived from the new range: for example, 100 and 500 MHz
                    // give a center of 300 and a span of 400.
                    if (MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        this.StartFrequency.UiVal = d;
                        // Each bound is checked right after it is set, and the start is checked
                        // before the stop is assigned.
                        this.CheckStartFrequency();
                        this.StopFrequency.UiVal = num5;
                        this.CheckStopFrequency();
                        this.CenterFrequency.UiVal = (this.StopFrequency.UiVal + this.StartFrequency.UiVal) / 2.0;
                        this.FrequencySpan.UiVal = this.StopFrequency.UiVal - this.StartFrequency.UiVal;
                    }
                }
                // The point count comes from the length of the frequency list, and the sweep time
                // is recalculated once the count changes.
                if (numArray.Length != this.SweepPointN.UiVal)
                {
                    string str3 = "The number of Sweep Point will be changed from " + this.SweepPointN.UiVal.ToString() + " to " + numArray.Length.ToString();
                    if (MessageBox.Show(str3, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        this.SweepPointN.UiVal = numArray.Length;
                        this.ReCalcSweepTime();
                    }
                }
                // The menus are refreshed and the plot re-initialised before the magnitude and
                // phase are read, so the sweep settings are already changed if that read later
                // throws.
                this.LoadMenuFreqCb(1);
                this.LoadMenuSetupCb(2);
                this.FreqMode = 0;
                this.UpdateMkFreqIdx();
                this.InitPlotCb(false);
                this.ChkActiveMkFreq();
                // The returned array holds all magnitudes first and then all phases. With N
                // points, the magnitude of point i is at i and its phase at i+N.
                float[] singleMagAndPhase = this.LoadMagAndPhaseS11(str);
                freq = new uint[numArray.Length];
                mag = new double[singleMagAndPhase.Length / 2];
                phase = new double[singleMagAndPhase.Length / 2];
                for (int i = 0; i < numArray.Length; i++)
                {
                    // Convert.ToUInt32 rounds to the nearest integer and throws OverflowException
                    // above about 4.29 GHz. That exception is caught below and gives −1.
                    freq[i] = Convert.ToUInt32(numArray[i]);
                    // The file holds magnitude in dB and phase in degrees. For example, −6 dB and
                    // 90 degrees become about 0.501 and 1.571 radians.
                    mag[i] = ToLinMag(singleMagAndPhase[i]);
                    phase[i] = ToRadian(singleMagAndPhase[i + mag.Length]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "LoadFile", MessageBoxButtons.OK);
                freq = new uint[0];
                mag = new double[0];
                phase = new double[0];
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Computes VSWR from |Γ|: 0 gives 1, 0.2 gives 1.5 and 0.5 gives 3. At exactly 1 the
        /// denominator is zero, and the double division gives positive infinity.
        /// </summary>
        private static double ToVSWR(double S11Mag)
        {
            double num = (1.0 + S11Mag) / (1.0 - S11Mag);
            return num;
        }

        /// <summary>
        /// Estimates the group delay at point idx from frequencies in Hz and unwrapped phase in
        /// degrees. Returns false with GD set to 0 if indexing fails, as happens with a
        /// single-point array.
        /// </summary>
        private bool ToGroupDelay(int idx, ref uint[] f, ref float[] uph, out double GD)
        {
            bool flag = false;
            // −1/360 turns degrees per Hz into seconds of delay, and the second factor is half of
            // that so that two slopes can be averaged.
            double num = -0.002777777777777778;
            double num2 = -0.001388888888888889;
            GD = 0.0;
            double d = 0.0;
            try
            {
                double num4;
                double num5;
                double num6;
                double num7;
                // The first point uses a forward difference, the last a backward difference, and
                // interior points average the two. For example, a phase drop of 36 degrees over 1
                // MHz gives −1/360 · (−36/1e6) = 1e−7 s, which is 100 ns.
                if (idx == 0)
                {
                    num5 = (double) f[idx + 1] - (double) f[idx];
                    num7 = (double) uph[idx + 1] - (double) uph[idx];
                    d = num * (((double) num7) / num5);
                }
                else if (idx == (f.Length - 1))
                {
                    num4 = (double) f[idx] - (double) f[idx - 1];
                    num6 = (double) uph[idx] - (double) uph[idx - 1];
                    d = num * (((double) num6) / num4);
                }
                else
                {
                    num4 = (double) f[idx] - (double) f[idx - 1];
                    num5 = (double) f[idx + 1] - (double) f[idx];
                    num6 = (double) uph[idx] - (double) uph[idx - 1];
                    num7 = (double) uph[idx + 1] - (double) uph[idx];
                    d = num2 * ((num6 / num4) + (num7 / num5));
                }
                GD = d;
                flag = true;
            }
            catch (Exception exception)
            {
                Console.WriteLine("ToGroupDelay Exc: " + exception.Message);
                GD = 0.0;
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Reads N phase samples with a stride and removes 2π jumps by adding a running correction.
        /// The result is always returned in degrees, even when isDeg is false. Any exception
        /// returns an empty array.
        /// </summary>
        private float[] UnwrapPhase(ref float[] phase, int N, int step, int offset, bool isDeg)
        {
            double[] numArray = new double[N];
            double num = 3.1415926535897931;
            float[] numArray2 = new float[N];
            try
            {
                double num2 = 0.0;
                double num6;
                double num7 = 0.0;
                double num8 = 0.0;
                for (int i = 0; i < (N - 1); i++)
                {
                    // Sample i is read from index i·step+offset. For example, step 2 with offset 1
                    // reads every odd entry of an interleaved array.
                    num6 = isDeg ? (0.017453292519943295 * phase[(i * step) + offset]) : phase[(i * step) + offset];
                    num7 = isDeg ? (0.017453292519943295 * phase[((i + 1) * step) + offset]) : phase[((i + 1) * step) + offset];
                    double d = num7 - num6;
                    // Wraps the step d into [−π, π): (d+π) mod 2π lands in [0, 2π), and
                    // subtracting π shifts it back.
                    double num5 = (d + 3.1415926535897931) - (Math.Floor((double) ((d + 3.1415926535897931) / 6.2831853071795862)) * 6.2831853071795862);
                    num5 -= 3.1415926535897931;
                    // A step that wraps to exactly −π but was positive is kept at +π, so a forward
                    // jump of π is not flipped in sign.
                    if ((num5 == -3.1415926535897931) && (d > 0.0))
                    {
                        num5 = 3.1415926535897931;
                    }
                    // The correction is the difference between the wrapped step and the raw step.
                    // It is always a multiple of 2π and is dropped when the raw step is already
                    // under π in size.
                    double num3 = num5 - d;
                    if (Math.Abs(d) < num)
                    {
                        num3 = 0.0;
                    }
                    // Sample 0 is passed through uncorrected. Each later sample gets the sum of
                    // the corrections for all steps before it. For example, input 170 and −170
                    // degrees gives d = −340, a correction of +360, and output 170 and 190.
                    if (i == 0)
                    {
                        num2 = num3;
                        num8 = num6;
                    }
                    else
                    {
                        num8 = num2 + num6;
                        num2 += num3;
                    }
                    numArray[i] = num8 * 57.295779513082323;
                    numArray2[i] = Convert.ToSingle(numArray[i]);
                }
                // The last sample is taken from the final loop iteration's next value plus the
                // total correction, because the loop stops one short of N.
                num6 = num7;
                num8 = num2 + num6;
                numArray[N - 1] = num8 * 57.295779513082323;
                numArray2[N - 1] = Convert.ToSingle(numArray[N - 1]);
            }
            catch (Exception exception)
            {
                Console.WriteLine("UnwrapPhasePoint Exc: " + exception.Message);
                return new float[0];
            }
            return numArray2;
        }

        /// <summary>
        /// Loads the fixed group-delay test trace. Unlike Impedence_LoadFile, it sets the start and
        /// stop frequencies without prompting and leaves the point count alone. Returns 0, −2 for a
        /// missing file, or −1 on any exception.
        /// </summary>
        private int GruopDelay_LoadFile(out uint[] freq, out float[] phase)
        {
            string path = @"C:\Users\utente\Documents\RENSARA\PNA4500\Saves\Trace\TraceS21DelayTest2.s1p";
            if (!File.Exists(path))
            {
                freq = new uint[0];
                phase = new float[0];
                return -2;
            }
            try
            {
                float[] numArray = this.LoadFrequencyS11(path);
                int index = 0;
                int num3 = numArray.Length - 1;
                this.StartFrequency.UiVal = ((double) numArray[index]) * 1E-06;
                this.CheckStartFrequency();
                this.StopFrequency.UiVal = ((double) numArray[num3]) * 1E-06;
                this.CheckStopFrequency();
                this.CenterFrequency.UiVal = (this.StopFrequency.UiVal + this.StartFrequency.UiVal) / 2.0;
                this.FrequencySpan.UiVal = this.StopFrequency.UiVal - this.StartFrequency.UiVal;
                this.LoadMenuFreqCb(1);
                this.FreqMode = 0;
                this.UpdateMkFreqIdx();
                this.InitPlotCb(false);
                this.ChkActiveMkFreq();
                float[] singleMagAndPhase = this.LoadMagAndPhaseS11(path);
                freq = new uint[numArray.Length];
                for (int i = 0; i < numArray.Length; i++)
                {
                    freq[i] = Convert.ToUInt32(numArray[i]);
                }
                phase = new float[singleMagAndPhase.Length / 2];
                // Copies the second half of the array, the phases still in the file's units, into
                // phase; the magnitudes are discarded.
                Array.Copy(singleMagAndPhase, phase.Length, phase, 0, phase.Length);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "LoadFile", MessageBoxButtons.OK);
                freq = new uint[0];
                phase = new float[0];
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Copies the string's UTF-16 code units, two bytes each, in the machine's byte order. For
        /// example, "AB" becomes four bytes. No length prefix or terminator is added.
        /// </summary>
        private static byte[] SerializeString(string str)
        {
            byte[] dst = new byte[str.Length * 2];
            Buffer.BlockCopy(str.ToCharArray(), 0, dst, 0, dst.Length);
            return dst;
        }

        private void OpenAbout()
        {
            // The About dialog is modal and receives _SwOptionsUpdate as a callback it can invoke.
            AboutForm form = new AboutForm("2.0.50", this.DeviceInfoHw.Company, this.DeviceInfoHw.NameProduct, this.DeviceInfoHw.SerialNumber, this.DeviceInfoHw.option1, this.DeviceInfoHw.option2, this.DeviceInfoHw.pan500, new System.Func<int>(this._SwOptionsUpdate));
            form.ShowDialog();
        }

        /// <summary>
        /// Stores the result of VerifyOption for the device's serial number and option bytes in
        /// StartWriteOption, and always returns 0.
        /// </summary>
        private int _SwOptionsUpdate()
        {
            this.DeviceOption.StartWriteOption = this.DeviceOption.VerifyOption(this.DeviceInfoHw.SerialNumber, this.DeviceInfoHw.option1, this.DeviceInfoHw.option2);
            return 0;
        }

        /// <summary>
        /// Scans every instance in the Process counter category, reading its ID Process counter
        /// read-only, and returns the first instance whose value equals this process's id. Returns
        /// an empty string if none matches.
        /// </summary>
        private string GetProcInstName()
        {
            int id = Process.GetCurrentProcess().Id;
            string instanceName = "";
            PerformanceCounterCategory category = new PerformanceCounterCategory("Process");
            string[] instanceNames = category.GetInstanceNames();
            foreach (string str3 in instanceNames)
            {
                using (PerformanceCounter counter = new PerformanceCounter("Process", "ID Process", str3, true))
                {
                    if (((int) counter.RawValue) == id)
                    {
                        return str3;
                    }
                }
            }
            return instanceName;
        }

        /// <summary>
        /// Finds the counter instance name of this process by testing candidate names against the
        /// process id. Returns null if the process name or id cannot be read.
        /// </summary>
        private string ObtainProcessName()
        {
            bool flag = true;
            int num = 0;
            int num2 = 4;
            string str3 = null;
            string processName = null;
            using (Process process = Process.GetCurrentProcess())
            {
                try
                {
                    processName = process.ProcessName;
                }
                catch (Exception)
                {
                    return null;
                }
                int id = 0;
                try
                {
                    id = process.Id;
                }
                catch (Exception)
                {
                    return null;
                }
                while (flag)
                {
                    // The candidate is reset to the plain name at the start of each pass. If all
                    // candidates fail, the loop breaks at count 5 with the plain process name, and
                    // that name is returned.
                    str3 = processName;
                    if (num > num2)
                    {
                        break;
                    }
                    // Counts 0 to 4 produce the candidates name, name_pid, name#1, name#2 and
                    // name#3, such as "app", "app_1234" and "app#1".
                    if (1 == num)
                    {
                        str3 = string.Format("{0}_{1}", processName, id);
                    }
                    else if (num > 1)
                    {
                        str3 = string.Format("{0}#{1}", processName, num - 1);
                    }
                    try
                    {
                        // A candidate with no matching instance throws when the counter is created
                        // or read; that exception is swallowed and the next candidate is tried.
                        using (PerformanceCounter counter = new PerformanceCounter("Process", "ID Process", str3))
                        {
                            if (id == ((int) counter.NextValue()))
                            {
                                // On a match the loop ends after the count increment, and str3
                                // still holds the matching name.
                                flag = false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    num++;
                }
                return str3;
            }
        }
    }
}
