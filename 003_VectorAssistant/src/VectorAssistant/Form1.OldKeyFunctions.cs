/*
 * Holds the form's default settings, scale tables and bounded index parameters, prepares the
 * window, and turns key presses into page navigation and frequency or marker entry on the S11 and
 * S21 tab pages. On load it sets the thread culture, loads the settings file, builds the interface
 * and then starts EprasRoutine on a separate thread; on closing it saves the same file and closes
 * the connection. Keys arrive through three hooks: KeyDown (Enter, F1, F2 and the unit letters),
 * ProcessCmdKey (arrow keys) and ProcessDialogKey (function keys, Backspace, Page Down). Every
 * navigation method picks its action from the selected tab's Text string, and all of them share
 * CNT_SelectedGUI, which records which item on the current page is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;
using xnaDNet.Timing;


namespace VectorAssistant
{
    public partial class Form1 : Form
    {
        private bool EnableOnScreenKeyboard = true;
        private OnScreenKeyboardInterface OskInterface = new OnScreenKeyboardInterface();
        
        /// <summary>
        /// A relative path, so it resolves against the process's current working directory; the
        /// same path is used by SwSettingsLoad on load and SwSettingsSave on closing.
        /// </summary>
        private string SettingFilePath = "Settings.xml";
        private string SWvector_ver = "00000";
        private string SN = "00000";
        private string Company_Name = "Rensara";
        private string Product_Name = "PNA4500";
        /// <summary>
        /// Environment.SpecialFolder.Personal resolves to the current user's Documents folder.
        /// </summary>
        private string DefaultPresetDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// Three 100-slot arrays allocated up front at construction.
        /// </summary>
        private string[] cmd_out = new string[100];
        private string[] cmd_in = new string[100];
        private int[] length_cmd_out = new int[100];
        
              
        private bool mk_l0 = true;
        private bool ActiveLossdB = true;
        private bool ActiveLossdB_s21 = true;
        private bool ActiveAttdB_s21 = true;

        /*--------------------------------------------------------------------------------------------------*/

        private double[] PointPerDiv_SWR = new double[] { 0.1, 0.2, 0.5, 1, 2, 5, 10, 20 };
        private double[] PointPerDiv_LogMag = new double[] { 1, 2, 5, 10, 20 };
        private double[] PointPerDiv_Smith = new double[] { 3, 6, 9, 18 };
        private double[] PointPerDiv_Phase = new double[] { 3, 6, 9, 18, 36 };
        /// <summary>
        /// Four selectable point counts; point_Val below has 3 as both its first and fourth
        /// arguments, and 3 is the last index of this table.
        /// </summary>
        private int[] Point_div = new int[] { 201, 401, 801, 1001 };

        /// <summary>
        /// The fourth argument of the following parameters often equals the last index of a table
        /// in this file, for example 7 for SWRdiv against the eight entries of PointPerDiv_SWR, so
        /// check the matching arguments when a table changes length.
        /// </summary>
        private IntParameter dBdiv = new IntParameter(3, 3, 1, 4, 0, 1, 1);
        private IntParameter Phasediv = new IntParameter(3, 3, 1, 4, 0, 1, 1);
        private IntParameter SWRdiv = new IntParameter(1, 1, 1, 7, 0, 1, 1);
        private IntParameter SMITHdiv = new IntParameter(0, 0, 1, 36, 1, 1, 1);

        private IntParameter dBdiv_s21 = new IntParameter(3, 3, 1, 4, 0, 1, 1);
        private IntParameter dBAttdiv_s21 = new IntParameter(3, 3, 1, 4, 0, 1, 1);
        private IntParameter SWRdiv_s21 = new IntParameter(1, 1, 1, 7, 0, 1, 1);
        
        /// <summary>
        /// Starts at 3, the last index of Point_div, while its second argument is 0.
        /// </summary>
        private IntParameter point_Val = new IntParameter(3, 0, 1, 3, 0, 1, 1);

        private IntParameter minLev_Val = new IntParameter(50, 0, 10, 150, -150, 10, 1);
        private IntParameter maxLev_Val = new IntParameter(-50, 0, 10, 150, -150, 10, 1);
        
        /// <summary>
        /// Fully opaque (alpha 0xff) colour built from explicit red, green and blue bytes.
        /// </summary>
        private Color BackColorLbl = Color.FromArgb(0xff, 0xb6, 0xe1, 0xff);

        /*--------------------------------------------------------------------------------------------------*/
        private int[] PointPerDiv_Power = new int[] { 0, 3, 5 };
        private IntParameter powerGPSA = new IntParameter(0, 0, 1, 2, 0, 1, 1);
        private int[] PointPerDiv_Min = new int[] { 1, 5, 10, 20, 30, 60, 90, 120, 240 };
        private IntParameter minGPSA = new IntParameter(0, 0, 1, 8, 0, 1, 1);
        private int[] PointPerDiv_Sec = new int[] { 10, 30, 60, 120, 300, 600 };
        private IntParameter secGPSA = new IntParameter(0, 0, 1, 5, 0, 1, 1);
        
        private bool Watt_on = true;
        private bool PM_Rensara_on = true;
        private bool ViewAVG = true;

        private IntParameter pm_watt = new IntParameter(1, 1, 1, 4, 0, 1, 1);
        private int[] Scale_watt = new int[] {5, 10, 15, 20, 25};
        private IntParameter pm_dBm = new IntParameter(0, 0, 1, 5, 0, 1, 1);
        private int[] Scale_dBm = new int[] {0, 10, 20, 30, 40, 50};

        private IntParameter pm_time = new IntParameter(0, 0, 1, 8, 0, 1, 1);
        /// <summary>
        /// Nine entries, indices 0 to 8, which matches the fourth argument 8 of pm_time.
        /// </summary>
        private int[] Scale_time = new int[] { 100, 250, 500, 1000, 2500, 5000, 10000, 25000, 50000 };
        /// <summary>
        /// Parallel to Scale_time: the first three entries are the values themselves, and from
        /// index 3 on each is the value divided by 1000, e.g. 2500 becomes "2.5" and 50000 becomes
        /// "50".
        /// </summary>
        private string[] Scale_time_str = new string[] { "100", "250", "500", "1", "2.5", "5", "10", "25", "50" };

        private IntParameter pm_offset = new IntParameter(0, 0, 1, 50, -50, 1, 1);


        /// <summary>
        /// Unlike the integer parameters, this one uses a double starting value of 0.0.
        /// </summary>
        private DoubleParameter TrigLevel = new DoubleParameter(0.0, 0, 1, 50, -50, 1, 1);
        private IncrDirection TrigDir = IncrDirection.Down;

        /*--------------------------------------------------------------------------------------------------*/
        private int CHAR_FILENAME = 16;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form first loads; every step after the layout depends on the settings
        /// and culture set up here.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Fixed window and panel geometry in pixels, applied in code after
            // InitializeComponent.
            this.Size = new Size(730, 450);

            panelTitle.Location = new Point(0, 25);
            panelTitle.Size = new Size(770, 70);
            tabPage.Location = new Point(-2, 70);
            tabPage.Size = new Size(770, 350);
            panelCMD.Location = new Point(0, 410);
            panelCMD.Size = new Size(770, 40);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
            // The settings directory is checked first so that SwSettingsLoad on the next line can
            // read from it.
            this.CheckSettingsDirectory();
            this.SwSettingsLoad(SettingFilePath);
            
            // Language and interface are loaded after the settings file, then default parameters
            // are applied last.
            LoadLanguage();
            LoadInterface();
            SetParameterDefault();
            // The flag is raised before Start, so it is already true when EprasRoutine begins on
            // the new thread.
            RunTCPTread = true;
            TCPThread = new Thread(new ThreadStart(EprasRoutine));
            TCPThread.Start();
        }

        /// <summary>
        /// Also raised by the F12 shortcut, since Close triggers FormClosing; settings are written
        /// before the connection is closed.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            SwSettingsSave(SettingFilePath);
            CloseConn();
        }
        
        /// <summary>
        /// KeyValue is the virtual key code, so the letter cases match whether or not Shift is
        /// held, e.g. pressing g without Shift still gives 71.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // Each unit letter multiplies the number in the focused box through MeasFunction; M
            // uses 1, so typing 2.5 then G yields 2500 and then K yields 0.0025 before VerifyFreq
            // is applied.
            switch (e.KeyValue)
            {
                case 13://Enter
                    {
                        EnterFunction();
                        break;
                    }
                case 112://F1
                    {
                        this.WindowState = FormWindowState.Minimized;
                        break;
                    }
                case 113://F2
                    {
                        GotoStart();
                        break;
                    }
                //----------Capital Letters to set frequency----------------------
                case 71://G LETTER -> GIGA
                    {
                        MeasFunction(1000);
                        break;
                    }
                case 77://M LETTER -> MEGA
                    {
                        MeasFunction(1);
                        break;
                    }
                case 75://K letter -> KILO
                    {
                        MeasFunction(0.001);
                        break;
                    }
                case 72://H letter -> Hz
                    {
                        MeasFunction(1e-6);
                        break;
                    }
                default: break;
            }
        }

        /// <summary>
        /// Arrow keys are caught here because they would otherwise move focus between controls
        /// before KeyDown sees them.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Masking with Keys.KeyCode drops modifier bits, so Shift+Up or Ctrl+Up also map to
            // UpArrFunction.
            if ((keyData & Keys.KeyCode) == Keys.Up)
            {
                UpArrFunction();
                // Returning true marks the key as consumed, so the focused control does not also
                // react to it.
                return (true);
            }
            else if ((keyData & Keys.KeyCode) == Keys.Down)
            {
                DownArrFunction();
                return (true);
            }
            else if ((keyData & Keys.KeyCode) == Keys.Left)
            {
                BackFunctions();
                return (true);
            }
            else if ((keyData & Keys.KeyCode) == Keys.Right)
            {
                NextFunctions();
                return (true);
            }
            //Bug: this function does not intercepts the F1 and F12 key click: Resolved by function "ProcessDialogKey"
            else return (base.ProcessCmdKey(ref msg, keyData));
        }

        /// <summary>
        /// Whatever ManageKeyShortcut reports as handled is returned at once; everything else falls
        /// through to the base dialog key handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            bool isShortCut = ManageKeyShortcut(keyData);
            if (isShortCut)
            {
                return isShortCut;
            }
            else
                return base.ProcessDialogKey(keyData);
        }

        #region Key management
        /// <summary>
        /// Runs the action for each recognised key, but reports true only for F12, so after F1, F2,
        /// Backspace or Page Down the key still goes on to base.ProcessDialogKey.
        /// </summary>
        public bool ManageKeyShortcut(Keys keyData)
        {
            bool keyDetected = false;

            Keys key = keyData;
            switch (key)
            {
                // Matching on the whole keyData means a modifier combination such as Shift+F1 does
                // not reach this case.
                case Keys.F1:
                    {
                        this.WindowState = FormWindowState.Minimized;
                        break;
                    }
                case Keys.F2:
                    {
                        GotoStart();
                        break;
                    }
                // Keys.Back is the Backspace key; it steps to the previous page the same way the
                // Left arrow does.
                case Keys.Back:
                    {
                        BackFunctions();
                        break;
                    }
                // Keys.Next is the Page Down key; it steps forward the same way the Right arrow
                // does.
                case Keys.Next:
                    {
                        NextFunctions();
                        break;
                    }
                // Closing the form raises FormClosing, which saves settings and closes the
                // connection.
                case Keys.F12:
                    {
                        this.Close();
                        keyDetected = true;
                        break;
                    }

                // F3 to F11 are listed with empty bodies, so they do nothing here and keyDetected
                // stays false.
                case Keys.F3:
                    {
                        break;
                    }
                case Keys.F4:
                    {
                        
                        break;
                    }

                case Keys.F5:
                    {
                        
                        break;
                    }
                

                case Keys.F6:
                    {
                        break;
                    }

                case Keys.F7:
                    {
                        break;
                    }

                case Keys.F8:
                    {
                        break;
                    }


                case Keys.F9:
                    {
                        break;
                    }
                case Keys.F10:
                    {
                        break;
                    }
                case Keys.F11:
                    {
                        break;
                    }
                    
                default:
                    {
                        break;
                    }
            }
            return keyDetected;
        }

        #endregion

        /// <summary>
        /// Reads the number in the focused entry box of the current page, scales it by coef, writes
        /// it back and moves focus to the next box. Pages other than the four listed, or a page
        /// where none of the listed boxes has focus, leave everything unchanged.
        /// </summary>
        private void MeasFunction(double coef)
        {
            double val = 0;
            // Dispatch depends on the exact tab caption text; changing a caption in the designer
            // silently disables this method for that page.
            switch (tabPage.SelectedTab.Text)
            {
                default:
                    {
                        break;
                    }

                // Focus cycles Start, Stop, Center, Span and back to Start, and CNT_SelectedGUI
                // becomes 1 only after leaving Start.
                case "S11_1":
                    {
                        if (textBoxFreqStart.Focused)
                        {
                            // The bool result is not checked; a failed parse leaves val at 0,
                            // which the next test filters out.
                            VerifyDataInput(textBoxFreqStart.Text, out val, coef);
                            // Zero and negative results are not written back, but focus still
                            // advances, so a bad entry keeps its old text and the user moves on.
                            if (val > 0)
                            {
                                textBoxFreqStart.Text = val.ToString();
                                textBoxFreqStart.Refresh();
                                // A new start or stop value clears center and span, and a new
                                // center or span clears start and stop, so only one pair of the
                                // frequency range is ever left filled in by this method.
                                textBoxFreqSpan.Text = "";
                                textBoxFreqCenter.Text = "";
                            }

                            this.ActiveControl = textBoxFreqStop;
                            CNT_SelectedGUI = 1;
                        }
                        else if (textBoxFreqStop.Focused)
                        {
                            VerifyDataInput(textBoxFreqStop.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxFreqStop.Text = val.ToString();
                                textBoxFreqStop.Refresh();
                                textBoxFreqSpan.Text = "";
                                textBoxFreqCenter.Text = "";
                            }

                            this.ActiveControl = textBoxFreqCenter;
                            CNT_SelectedGUI = 0;
                        }
                        else if (textBoxFreqCenter.Focused)
                        {
                            VerifyDataInput(textBoxFreqCenter.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxFreqCenter.Text = val.ToString();
                                textBoxFreqCenter.Refresh();
                                textBoxFreqStop.Text = "";
                                textBoxFreqStart.Text = "";
                            }

                            this.ActiveControl = textBoxFreqSpan;
                            CNT_SelectedGUI = 0;
                        }
                        else if (textBoxFreqSpan.Focused)
                        {
                            VerifyDataInput(textBoxFreqSpan.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxFreqSpan.Text = val.ToString();
                                textBoxFreqSpan.Refresh();
                                textBoxFreqStop.Text = "";
                                textBoxFreqStart.Text = "";
                            }

                            // Leaving Span wraps focus back to Start, closing the four-box cycle.
                            this.ActiveControl = textBoxFreqStart;
                            CNT_SelectedGUI = 0;
                        }
                        break;
                    }

                // Marker boxes cycle MK1 to MK8 and back, and CNT_SelectedGUI is set to the
                // zero-based index of the box that gains focus, e.g. leaving MK3 focuses MK4 and
                // sets 3.
                case "S11_2":
                    {
                        if (textBoxMK1.Focused)
                        {
                            VerifyDataInput(textBoxMK1.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK1.Text = val.ToString();
                                textBoxMK1.Refresh();
                            }

                            this.ActiveControl = textBoxMK2;
                            CNT_SelectedGUI = 1;
                        }
                        else if (textBoxMK2.Focused)
                        {
                            VerifyDataInput(textBoxMK2.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK2.Text = val.ToString();
                                textBoxMK2.Refresh();
                            }

                            this.ActiveControl = textBoxMK3;
                            CNT_SelectedGUI = 2;
                        }
                        else if (textBoxMK3.Focused)
                        {
                            VerifyDataInput(textBoxMK3.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK3.Text = val.ToString();
                                textBoxMK3.Refresh();
                            }

                            this.ActiveControl = textBoxMK4;
                            CNT_SelectedGUI = 3;
                        }
                        else if (textBoxMK4.Focused)
                        {
                            VerifyDataInput(textBoxMK4.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK4.Text = val.ToString();
                                textBoxMK4.Refresh();
                            }

                            this.ActiveControl = textBoxMK5;
                            CNT_SelectedGUI = 4;
                        }
                        else if (textBoxMK5.Focused)
                        {
                            VerifyDataInput(textBoxMK5.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK5.Text = val.ToString();
                                textBoxMK5.Refresh();
                            }

                            this.ActiveControl = textBoxMK6;
                            CNT_SelectedGUI = 5;
                        }
                        else if (textBoxMK6.Focused)
                        {
                            VerifyDataInput(textBoxMK6.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK6.Text = val.ToString();
                                textBoxMK6.Refresh();
                            }

                            this.ActiveControl = textBoxMK7;
                            CNT_SelectedGUI = 6;
                        }
                        else if (textBoxMK7.Focused)
                        {
                            VerifyDataInput(textBoxMK7.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK7.Text = val.ToString();
                                textBoxMK7.Refresh();
                            }

                            this.ActiveControl = textBoxMK8;
                            CNT_SelectedGUI = 7;
                        }
                        else if (textBoxMK8.Focused)
                        {
                            VerifyDataInput(textBoxMK8.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK8.Text = val.ToString();
                                textBoxMK8.Refresh();
                            }

                            // Wraps from the eighth marker to the first, so CNT_SelectedGUI always
                            // stays within 0 to 7 on this page, which keeps EnterFunction looping
                            // through MeasFunction.
                            this.ActiveControl = textBoxMK1;
                            CNT_SelectedGUI = 0;
                        }
                        break;
                    }

                // Same clearing rules as the S11_1 page, but focus goes from Stop back to Start,
                // so pressing Enter from Stop does not reach Center or Span here.
                case "S21_1":
                    {
                        if (textBoxFreqStart_s21.Focused)
                        {
                            VerifyDataInput(textBoxFreqStart_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxFreqStart_s21.Text = val.ToString();
                                textBoxFreqStart_s21.Refresh();
                                textBoxFreqSpan_s21.Text = "";
                                textBoxFreqCenter_s21.Text = "";
                            }

                            this.ActiveControl = textBoxFreqStop_s21;
                            CNT_SelectedGUI = 1;
                        }
                        else if (textBoxFreqStop_s21.Focused)
                        {
                            VerifyDataInput(textBoxFreqStop_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxFreqStop_s21.Text = val.ToString();
                                textBoxFreqStop_s21.Refresh();
                                textBoxFreqSpan_s21.Text = "";
                                textBoxFreqCenter_s21.Text = "";
                            }

                            this.ActiveControl = textBoxFreqStart_s21;
                            CNT_SelectedGUI = 0;
                        }
                        else if (textBoxFreqCenter_s21.Focused)
                        {
                            VerifyDataInput(textBoxFreqCenter_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxFreqCenter_s21.Text = val.ToString();
                                textBoxFreqCenter_s21.Refresh();
                                textBoxFreqStop_s21.Text = "";
                                textBoxFreqStart_s21.Text = "";
                            }

                            this.ActiveControl = textBoxFreqSpan_s21;
                            CNT_SelectedGUI = 0;
                        }
                        else if (textBoxFreqSpan_s21.Focused)
                        {
                            VerifyDataInput(textBoxFreqSpan_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxFreqSpan_s21.Text = val.ToString();
                                textBoxFreqSpan_s21.Refresh();
                                textBoxFreqStop_s21.Text = "";
                                textBoxFreqStart_s21.Text = "";
                            }

                            this.ActiveControl = textBoxFreqStart_s21;
                            CNT_SelectedGUI = 0;
                        }
                        break;
                    }

                // Same eight-marker cycle as the S11_2 page, using the _s21 boxes and the same 0
                // to 7 indices.
                case "S21_2":
                    {
                        if (textBoxMK1_s21.Focused)
                        {
                            VerifyDataInput(textBoxMK1_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK1_s21.Text = val.ToString();
                                textBoxMK1_s21.Refresh();
                            }

                            this.ActiveControl = textBoxMK2_s21;
                            CNT_SelectedGUI = 1;
                        }
                        else if (textBoxMK2_s21.Focused)
                        {
                            VerifyDataInput(textBoxMK2_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK2_s21.Text = val.ToString();
                                textBoxMK2_s21.Refresh();
                            }

                            this.ActiveControl = textBoxMK3_s21;
                            CNT_SelectedGUI = 2;
                        }
                        else if (textBoxMK3_s21.Focused)
                        {
                            VerifyDataInput(textBoxMK3_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK3_s21.Text = val.ToString();
                                textBoxMK3_s21.Refresh();
                            }

                            this.ActiveControl = textBoxMK4_s21;
                            CNT_SelectedGUI = 3;
                        }
                        else if (textBoxMK4_s21.Focused)
                        {
                            VerifyDataInput(textBoxMK4_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK4_s21.Text = val.ToString();
                                textBoxMK4_s21.Refresh();
                            }

                            this.ActiveControl = textBoxMK5_s21;
                            CNT_SelectedGUI = 4;
                        }
                        else if (textBoxMK5_s21.Focused)
                        {
                            VerifyDataInput(textBoxMK5_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK5_s21.Text = val.ToString();
                                textBoxMK5_s21.Refresh();
                            }

                            this.ActiveControl = textBoxMK6_s21;
                            CNT_SelectedGUI = 5;
                        }
                        else if (textBoxMK6_s21.Focused)
                        {
                            VerifyDataInput(textBoxMK6_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK6_s21.Text = val.ToString();
                                textBoxMK6_s21.Refresh();
                            }

                            this.ActiveControl = textBoxMK7_s21;
                            CNT_SelectedGUI = 6;
                        }
                        else if (textBoxMK7_s21.Focused)
                        {
                            VerifyDataInput(textBoxMK7_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK7_s21.Text = val.ToString();
                                textBoxMK7_s21.Refresh();
                            }

                            this.ActiveControl = textBoxMK8_s21;
                            CNT_SelectedGUI = 7;
                        }
                        else if (textBoxMK8_s21.Focused)
                        {
                            VerifyDataInput(textBoxMK8_s21.Text, out val, coef);
                            if (val > 0)
                            {
                                textBoxMK8_s21.Text = val.ToString();
                                textBoxMK8_s21.Refresh();
                            }

                            this.ActiveControl = textBoxMK1_s21;
                            CNT_SelectedGUI = 0;
                        }
                        break;
                    }

            }
        }

        private bool VerifyDataInput(string str, out double param, double coeff)
        {
            bool isReturnOk = false;
            // An out parameter must be assigned on every path, and 0 is the value callers treat as
            // "nothing to write".
            param = 0;
            string outstr;

            if (ExtractNumFromString(str, out outstr))
            {
                try
                {
                    // Throws on text that is not a number in the current culture, which the catch
                    // below turns into a false result.
                    double tmpVal = Convert.ToDouble(outstr);
                    param = tmpVal * coeff;

                    // If VerifyFreq throws, param still holds the scaled value from the line above
                    // while the method returns false.
                    param = VerifyFreq(param);

                    isReturnOk = true;
                }
                catch (Exception)
                {
                    //if an error occurs the function returns isReturnOk = false
                }
            }

            return isReturnOk;

        }

        /// <summary>
        /// Moves forward one page in the S11 or S21 sequence; S11_4, S21_4 and any page not listed
        /// have no next page and fall to default.
        /// </summary>
        private void NextFunctions()
        {
            switch (tabPage.SelectedTab.Text)
            {
                default:
                    {
                        break;
                    }
                // From the _0 pages the tab is switched directly and the selection reset, while
                // later pages go through their Goto helpers.
                case "S11_0":
                    {
                        tabPage.SelectedTab = tabS11_1;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S11_1":
                    {
                        Goto_S11_2();
                        break;
                    }
                case "S11_2":
                    {
                        GotoS11_3();
                        break;
                    }
                case "S11_3":
                    {
                        Goto_S11_4();
                        break;
                    }
                case "S21_0":
                    {
                        tabPage.SelectedTab = tabS21_1;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S21_1":
                    {
                        Goto_S21_2();
                        break;
                    }
                case "S21_2":
                    {
                        GoToS21_3();
                        break;
                    }
                case "S21_3":
                    {
                        Goto_S21_4();
                        break;
                    }
            }
        }

        /// <summary>
        /// Moves back one page and always resets CNT_SelectedGUI to 0, so the earlier page starts
        /// with its first item selected.
        /// </summary>
        private void BackFunctions()
        {
            switch (tabPage.SelectedTab.Text)
            {
                default:
                    {
                        break;
                    }
                case "S11_0":
                    {
                        // The first page of each sequence leads back to a different tab:
                        // tabAntennas for S11 and tabFilter for S21.
                        tabPage.SelectedTab = tabAntennas;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S11_1":
                    {
                        tabPage.SelectedTab = tabS11_0;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S11_2":
                    {
                        tabPage.SelectedTab = tabS11_1;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S11_3":
                    {
                        tabPage.SelectedTab = tabS11_2;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S11_4":
                    {
                        tabPage.SelectedTab = tabS11_3;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S21_0":
                    {
                        tabPage.SelectedTab = tabFilter;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                
                case "S21_1":
                    {
                        tabPage.SelectedTab = tabS21_0;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S21_2":
                    {
                        tabPage.SelectedTab = tabS21_1;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S21_3":
                    {
                        tabPage.SelectedTab = tabS21_2;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                case "S21_4":
                    {
                        tabPage.SelectedTab = tabS21_3;
                        CNT_SelectedGUI = 0;
                        break;
                    }
                    
                    
            }
        }

        /// <summary>
        /// Acts on the selected item of the current page, chosen by CNT_SelectedGUI; pages not
        /// listed, such as S11_3 and S21_3, ignore Enter.
        /// </summary>
        private void EnterFunction()
        {
            switch (tabPage.SelectedTab.Text)
            {
                default:
                    {
                        break;
                    }
                // Matches the lowercase caption "start"; 0 opens the S11 sequence, 1 opens the S21
                // sequence, and any other value leaves the tab unchanged before the reset below.
                case "start":
                    {
                        if (CNT_SelectedGUI == 0)
                        {
                            tabPage.SelectedTab = tabS11_1;
                        }
                        else if (CNT_SelectedGUI == 1)
                        {
                           tabPage.SelectedTab = tabS21_1;
                        }
                        // Reset after the switch so the newly shown page begins with its first
                        // item selected.
                        CNT_SelectedGUI = 0;

                        break;
                    }
                // Item 0 loads a preset file and item 1 goes on to the first entry page; the
                // selection is reset either way.
                case "S11_0":
                    {
                        if (CNT_SelectedGUI == 0)
                        {
                            LoadAPresetFile();
                        }
                        else if (CNT_SelectedGUI == 1)
                        {
                            tabPage.SelectedTab = tabS11_1;
                        }
                        CNT_SelectedGUI = 0;
                        break;
                    }
                
                case "S21_0":
                    {
                        if (CNT_SelectedGUI == 0)
                        {
                            LoadAPresetFile();
                        }
                        else if (CNT_SelectedGUI == 1)
                        {
                            tabPage.SelectedTab = tabS21_1;
                        }
                        CNT_SelectedGUI = 0;
                        break;
                    }
                
                // Item 2 advances to the marker page, and any other value enters the focused
                // frequency; MeasFunction on this page only ever sets 0 or 1, so the value 2 is
                // set by other code.
                case "S11_1":
                    {
                        if (CNT_SelectedGUI == 2)
                        {
                            Goto_S11_2();
                        }
                        else MeasFunction(1);
                        break;
                    }
                // Values 0 to 7 are the marker indices MeasFunction assigns, so Enter keeps
                // cycling markers; only a value outside that range moves on to the next page.
                case "S11_2":
                    {
                        if (CNT_SelectedGUI >= 0 && CNT_SelectedGUI <= 7)
                        {
                            MeasFunction(1);
                        }
                        else GotoS11_3();
                        break;
                    }
                
                case "S21_1":
                    {
                        if (CNT_SelectedGUI == 2)
                        {
                            Goto_S21_2();
                        }
                        else MeasFunction(1);
                        break;
                    }
                
                case "S21_2":
                    {
                        if (CNT_SelectedGUI >= 0 && CNT_SelectedGUI <= 7)
                        {
                            MeasFunction(1);
                        }
                        else GoToS21_3();
                        break;
                    }
                    
                // Item 0 starts calibration, and any other value, not only 1, exits the assistant.
                case "S11_4":
                    {
                        if (CNT_SelectedGUI == 0)
                        {
                            StartCalibS11();
                        }
                        else ExitAssistant();
                        break;
                    }

                case "S21_4":
                    {
                        if (CNT_SelectedGUI == 0)
                        {
                            StartCalibS21();
                        }
                        else ExitAssistant();
                        break;
                    }
            }
        }
    }
}
