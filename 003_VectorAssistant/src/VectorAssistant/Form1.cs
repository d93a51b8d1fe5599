/*
 * Drives a keyboard-operated setup wizard whose steps are tab pages. Every handler branches on the
 * selected tab's Text and on the shared counter CNT_SelectedGUI, which records the current choice
 * or entry on a page and is reset to 0 on most page changes. Keys arrive three ways: ProcessCmdKey
 * takes the arrows, ProcessDialogKey hands keys to ManageKeyShortcut, and Form1_KeyDown handles
 * Enter, F1, F2 and the unit letters. Enter confirms through EnterFunction, Right and Page Down
 * advance through NextFunctions, Backspace steps back through BackFunctions, Left clears the
 * focused entry, and G, M, K and H rescale an entry through MeasFunction and VerifyDataInput.
 * Loading fixes layout and culture, loads settings, language, interface and defaults, then starts
 * a thread on EprasRoutine; closing saves the settings file before calling CloseConn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading;
using System.Xml.Serialization;


namespace VectorAssistant
{
    public partial class Form1 : Form
    {
        #region Var

        private bool EnableOnScreenKeyboard = true; 

        private OnScreenKeyboardInterface OskInterface = new OnScreenKeyboardInterface();

        /// <summary>
        /// Relative name that SwSettingsLoad reads when the form loads and SwSettingsSave writes
        /// when it closes, so both ends use the same file.
        /// </summary>
        private string SettingFilePath = "Settings.xml";
        
        //VNA info
        private string SWvector_ver = "00000";
        private string SN = "00000";
        private string Company_Name = "Rensara";
        private string Product_Name = "PNA4500";

        //Preset folder in the user's documents
        private string DefaultPresetDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        //Array for commands
        private string[] cmd_out = new string[100];
        private string[] cmd_in = new string[100];
        private int[] length_cmd_out = new int[100];

        private bool mk_l0 = true;
        private bool ActiveLossdB = true;
        private bool ActiveSVWR = true;
        private bool ActiveLossdB_s21 = true;
        private bool ActiveAttdB_s21 = true;

        /// <summary>
        /// Where an IntParameter below pairs with one of these tables, its fourth constructor
        /// argument equals the table's last index, for example 7 for the eight entries of
        /// PointPerDiv_SWR. Keep the two in step when either changes.
        /// </summary>
        private double[] PointPerDiv_SWR = { 0.1, 0.2, 0.5, 1, 2, 5, 10, 20 };
        private double[] PointPerDiv_LogMag = { 1, 2, 5, 10, 20 };
        private double[] PointPerDiv_Smith = { 3, 6, 9, 18 };
        private double[] PointPerDiv_Phase = { 3, 6, 9, 18, 36 };
        private int[] Point_div = { 201, 401, 801, 1001 };

        /// <summary>
        /// dBdiv and Phasediv pass 4, the last index of the five-entry PointPerDiv_LogMag and
        /// PointPerDiv_Phase; SWRdiv passes 7 for PointPerDiv_SWR.
        /// </summary>
        private IntParameter dBdiv = new IntParameter(3,3,1,4,0,1,1);
        private IntParameter Phasediv = new IntParameter(3,3,1,4,0,1,1);
        private IntParameter SWRdiv = new IntParameter(3,3,1,7,0,1,1);
        private IntParameter SMITHdiv = new IntParameter(0,0,1,36,1,1,1);

        /// <summary>
        /// These take the same arguments as dBdiv and SWRdiv above.
        /// </summary>
        private IntParameter dBdiv_s21 = new IntParameter(3, 3, 1, 4, 0, 1, 1);
        private IntParameter dBAttdiv_s21 = new IntParameter(3, 3, 1, 4, 0, 1, 1);
        private IntParameter SWRdiv_s21 = new IntParameter(3, 3, 1, 7, 0, 1, 1);

        /// <summary>
        /// Fourth argument 3 is the last index of the four-entry Point_div.
        /// </summary>
        private IntParameter point_Val = new IntParameter(3, 0, 1, 3, 0, 1, 1);
        private IntParameter minLev_Val = new IntParameter(50, 0, 10, 150, -150, 10, 1);
        private IntParameter maxLev_Val = new IntParameter(-50, 0, 10, 150, -150, 10, 1);
        /// <summary>
        /// Alpha 255 makes the colour fully opaque; the other three arguments are red 182, green
        /// 225 and blue 255.
        /// </summary>
        private Color BackColorLbl = System.Drawing.Color.FromArgb(255, 182, 225, 255);

        /// <summary>
        /// PointPerDiv_Power has three entries, matching the fourth argument 2 of powerGPSA.
        /// Likewise minGPSA passes 8 for the nine minute steps and secGPSA passes 5 for the six
        /// second steps.
        /// </summary>
        private int[] PointPerDiv_Power = { 0, 3, 5 };  //db
        private IntParameter powerGPSA = new IntParameter(0, 0, 1, 2, 0, 1, 1);
        
        private int[] PointPerDiv_Min = { 1, 5, 10, 20, 30, 60, 90, 120, 240 };
        private IntParameter minGPSA = new IntParameter(0, 0, 1, 8, 0, 1, 1);
        
        private int[] PointPerDiv_Sec = { 10, 30, 60, 120, 300, 600 };
        private IntParameter secGPSA = new IntParameter(0, 0, 1, 5, 0, 1, 1);

        //power meter
        private bool Watt_on=true;
        private bool PM_Rensara_on=true;
        private bool ViewAVG=true;
        private bool ViewMin=true;
        private bool ViewMax=true;
        /// <summary>
        /// pm_watt, pm_dBm and pm_time pass 4, 4 and 8 as fourth argument: the last indices of the
        /// five-entry Scale_watt and Scale_dBm and of the nine-entry Scale_time.
        /// </summary>
        private IntParameter pm_watt = new IntParameter(0, 0, 1, 4, 0, 1, 1);
        private int[] Scale_watt = { 10, 20, 30, 40, 50 };
        private IntParameter pm_dBm = new IntParameter(4, 4, 1, 4, 0, 1, 1);
        private int[] Scale_dBm = { 5, 10, 20, 30, 40 };
        private IntParameter pm_time = new IntParameter(0, 0, 1, 8, 0, 1, 1);
        private int[] Scale_time = new int[] { 2, 5, 10, 20, 50, 100, 200, 500, 1000 };
        /// <summary>
        /// Nine strings, one per Scale_time entry, so one position indexes both arrays. Each string
        /// is 50 times the matching integer, for example 2 and "100", or 1000 and "50000".
        /// </summary>
        private string[] Scale_time_str = new string[] { "100","250","500", "1000", "2500", "5000", "10000", "25000", "50000"};
        private IntParameter pm_offset = new IntParameter(0, 0, 1, 50, -50, 1, 1);
        private DoubleParameter TrigLevel = new DoubleParameter(0, 0, 1, 50, -50, 1, 1);


        private int CHAR_FILENAME = 64; 


        #endregion

        #region VectorAssistant
        /// <summary>
        /// Only builds the designer controls; sizing, settings loading and the thread all wait for
        /// Form1_Load.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }   //Init component

        private void Form1_Load(object sender, EventArgs e)
        {
            //Set small dimension for start
            this.Size = new Size(730,450);
            panelTitle.Location = new Point(0, 25);
            panelTitle.Size = new Size(770, 70);
            tabPage.Location = new Point(-2, 70);
            tabPage.Size = new Size(770, 350);
            panelCMD.Location = new Point(0, 410);
            panelCMD.Size = new Size(770, 40);

            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
            // CheckSettingsDirectory runs before SwSettingsLoad reads SettingFilePath.
            // SetParameterDefault runs last, after the language and interface steps.
            CheckSettingsDirectory();

            //init functions
            SwSettingsLoad(SettingFilePath);
            LoadLanguage();
            LoadInterface();
            SetParameterDefault();
            
            // RunTCPTread is set before Start, so it is already true when EprasRoutine begins. A
            // Thread created this way is a foreground thread, since IsBackground defaults to
            // false. The process therefore keeps running until EprasRoutine returns, even after
            // the form closes.
            RunTCPTread = true;
            TCPThread = new Thread(EprasRoutine);      
            TCPThread.Start();
            // Brings the form to the front and gives it input focus once the thread is running.
            Activate();
        }

        /// <summary>
        /// Runs on every close path, including F12 through ManageKeyShortcut. Settings are written
        /// first and CloseConn second, so if SwSettingsSave throws, CloseConn is not reached.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            SwSettingsSave(SettingFilePath);
            CloseConn();
        }
        #region UserInterfaceKeyboard

        /// <summary>
        /// Dispatches on the raw KeyValue, so a code matches with or without Shift, Ctrl or Alt
        /// held. 13 is Enter, 112 and 113 are F1 and F2, and 71, 77, 75 and 72 are the letters G,
        /// M, K and H.
        /// </summary>
        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                case 13: //Enter
                    EnterFunction();
                    break;
                // Minimizes rather than closing; F12 is the closing key.
                case 112: //F1
                    this.WindowState = FormWindowState.Minimized;
                    break;
                case 113: //F2
                    GotoStart();
                    break;
                case 71: // G = 10^3
                    // SuppressKeyPress takes MeasFunction's result, so on the pages it serves the
                    // letter is not typed into the entry, while elsewhere the letter reaches the
                    // focused control. The multipliers step by 1000: G is 1000, M 1, K 0.001 and H
                    // 1e-06.
                    e.SuppressKeyPress = MeasFunction(1000);
                    break;
                case 77: // M = 10^0
                    e.SuppressKeyPress = MeasFunction(1);
                    break;
                case 75: // K = 10^-3
                    e.SuppressKeyPress = MeasFunction(0.001);
                    break;
                case 72: // H = 10^-6
                    e.SuppressKeyPress = MeasFunction(1e-06);
                    break;
                // These codes (Alt, Delete, the letters I, J and L, and F3 to F8) are listed but
                // take no action, the same as any unlisted key.
                case 18:
                case 46:
                case 73:
                case 74:
                case 76:
                case 114:
                case 115:
                case 116:
                case 117:
                case 118:
                case 119:
                    break;
            }
        }

        /// <summary>
        /// Masks off modifiers with Keys.KeyCode, so Shift+Up counts as Up. Returning true swallows
        /// the key, so the four arrows never reach the focused control. A text box caret cannot be
        /// moved with Left or Right, and Left instead empties the focused entry through
        /// CancWrongEnter.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Up)
            {
                UpArrFunction();
                return true;
            }
            if ((keyData & Keys.KeyCode) == Keys.Down)
            {
                DownArrFunction();
                return true;
            }
            if ((keyData & Keys.KeyCode) == Keys.Left)
            {
                CancWrongEnter();
                return true;
            }
            if ((keyData & Keys.KeyCode) == Keys.Right)
            {
                NextFunctions();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Only a true result from ManageKeyShortcut stops the key here; any other result lets it
        /// continue through base.ProcessDialogKey.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            bool KeyPressed = ManageKeyShortcut(keyData);
            if (KeyPressed == true)
            {
                return KeyPressed;
            }
            else
            {
                return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// Compares the whole keyData, so modifier combinations such as Shift+F12 match no case.
        /// Keys.Back is Backspace and Keys.Next is Page Down. Only F12 reports the key as handled.
        /// F1, F2, Backspace and Page Down run their action yet return false, so the key also
        /// continues to base processing, and F3 to F11 do nothing.
        /// </summary>
        public bool ManageKeyShortcut(Keys keyData)
        {
            bool KeyPressed = false;
            switch (keyData)
            {
                case Keys.F1: //F1
                    this.WindowState = FormWindowState.Minimized;
                    break;
                case Keys.F2: 
                    GotoStart();
                    break;
                case Keys.Back: 
                    BackFunctions();
                    break;
                case Keys.Next: 
                    NextFunctions();
                    break;
                case Keys.F12: 
                    // Close raises FormClosing, which saves the settings and calls CloseConn.
                    this.Close();
                    KeyPressed = true;
                    break;
                case Keys.F3:
                    break;
                case Keys.F4:
                    break;
                case Keys.F5:
                    break;
                case Keys.F6:
                    break;
                case Keys.F7:
                    break;
                case Keys.F8:
                    break;
                case Keys.F9:
                    break;
                case Keys.F10:
                    break;
                case Keys.F11:
                    break;
            }

            return KeyPressed;
        }
        #endregion

        #region Function
        /// <summary>
        /// Applies a unit multiplier to the focused entry on the current wizard page, then moves
        /// focus to the next entry. Dispatch is on the tab's Text, so changing a tab caption
        /// silently disables this. Only a positive result replaces the text: an unparsable, zero or
        /// negative entry is left as typed, but focus still moves on. True on the pages it serves,
        /// where the unit key is then not typed into the entry.
        /// </summary>
        private bool MeasFunction(double coef)
        {
            // Each branch ignores VerifyDataInput's return value and tests param instead; param is
            // 0 after a failed parse, so the entry keeps its typed text.
            double param = 0;
            // Only one text box can hold focus, so the focus tests pick at most one branch per
            // page.
            switch (tabPage.SelectedTab.Text)
            {
                case "S11_1":
                    {
                        if (textBoxFreqStart.Focused == true)
                        {
                            // Example: "2.5" with G gives 2.5 × 1000 = 2500 before VerifyFreq is
                            // applied, and that result replaces the text.
                            VerifyDataInput(textBoxFreqStart.Text, out param, coef);
                            if (param > 0)
                            {
                                // A new start or stop value clears center and span, and a new
                                // center or span clears start and stop. Only one way of describing
                                // the sweep is left filled.
                                textBoxFreqStart.Text = param.ToString();
                                textBoxFreqStart.Refresh();
                                textBoxFreqSpan.Text = "";
                                textBoxFreqCenter.Text = "";
                            }
                            // Focus cycles start, stop, center, span and back to start; the
                            // counter becomes 1 after start and 0 after the others.
                            this.ActiveControl = textBoxFreqStop;
                            CNT_SelectedGUI = 1;
                        }
                        else if (textBoxFreqStop.Focused == true)
                        {
                            VerifyDataInput(textBoxFreqStop.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxFreqStop.Text = param.ToString();
                                textBoxFreqStop.Refresh();
                                textBoxFreqSpan.Text = "";
                                textBoxFreqCenter.Text = "";
                            }
                            this.ActiveControl = textBoxFreqCenter;
                            CNT_SelectedGUI = 0;
                        }
                        else if (textBoxFreqCenter.Focused == true)
                        {
                            VerifyDataInput(textBoxFreqCenter.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxFreqCenter.Text = param.ToString();
                                textBoxFreqCenter.Refresh();
                                textBoxFreqStop.Text = "";
                                textBoxFreqStart.Text = "";
                            }
                            this.ActiveControl = textBoxFreqSpan;
                            CNT_SelectedGUI = 0;
                        }
                        else if (textBoxFreqSpan.Focused == true)
                        {
                            VerifyDataInput(textBoxFreqSpan.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxFreqSpan.Text = param.ToString();
                                textBoxFreqSpan.Refresh();
                                textBoxFreqStop.Text = "";
                                textBoxFreqStart.Text = "";
                            }
                            this.ActiveControl = textBoxFreqStart;
                            CNT_SelectedGUI = 0;
                        }
                    }
                    break;
                case "S21_1":
                    {
                        if (textBoxFreqStart_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxFreqStart_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxFreqStart_s21.Text = param.ToString();
                                textBoxFreqStart_s21.Refresh();
                                textBoxFreqSpan_s21.Text = "";
                                textBoxFreqCenter_s21.Text = "";
                            }
                            this.ActiveControl = textBoxFreqStop_s21;
                            CNT_SelectedGUI = 1;
                        }
                        else if (textBoxFreqStop_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxFreqStop_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxFreqStop_s21.Text = param.ToString();
                                textBoxFreqStop_s21.Refresh();
                                textBoxFreqSpan_s21.Text = "";
                                textBoxFreqCenter_s21.Text = "";
                            }
                            // Here focus returns from stop to start, not to center, so on this
                            // page center and span take focus only when reached directly. Center
                            // still passes to span, and span to start.
                            this.ActiveControl = textBoxFreqStart_s21;
                            CNT_SelectedGUI = 0;
                        }
                        else if (textBoxFreqCenter_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxFreqCenter_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxFreqCenter_s21.Text = param.ToString();
                                textBoxFreqCenter_s21.Refresh();
                                textBoxFreqStop_s21.Text = "";
                                textBoxFreqStart_s21.Text = "";
                            }
                            this.ActiveControl = textBoxFreqSpan_s21;
                            CNT_SelectedGUI = 0;
                        }
                        else if (textBoxFreqSpan_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxFreqSpan_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxFreqSpan_s21.Text = param.ToString();
                                textBoxFreqSpan_s21.Refresh();
                                textBoxFreqStop_s21.Text = "";
                                textBoxFreqStart_s21.Text = "";
                            }
                            this.ActiveControl = textBoxFreqStart_s21;
                            CNT_SelectedGUI = 0;
                        }
                    }
                    break;

                case "S11_2":
                    {
                        // The markers cycle MK1 through MK8 and back to MK1. After each step the
                        // counter holds the zero-based index of the newly focused box: 1 after
                        // MK1, 0 after MK8.
                        if (textBoxMK1.Focused == true)
                        {
                            VerifyDataInput(textBoxMK1.Text, out param, coef);
                            // A marker entry is only rewritten; unlike on the frequency page, no
                            // other box is cleared.
                            if (param > 0)
                            {
                                textBoxMK1.Text = param.ToString();
                                textBoxMK1.Refresh();
                            }
                            this.ActiveControl = textBoxMK2;
                            CNT_SelectedGUI = 1;
                        }
                        else if (textBoxMK2.Focused == true)
                        {
                            VerifyDataInput(textBoxMK2.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK2.Text = param.ToString();
                                textBoxMK2.Refresh();
                            }
                            this.ActiveControl = textBoxMK3;
                            CNT_SelectedGUI = 2;
                        }
                        else if (textBoxMK3.Focused == true)
                        {
                            VerifyDataInput(textBoxMK3.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK3.Text = param.ToString();
                                textBoxMK3.Refresh();
                            }
                            this.ActiveControl = textBoxMK4;
                            CNT_SelectedGUI = 3;
                        }
                        else if (textBoxMK4.Focused == true)
                        {
                            VerifyDataInput(textBoxMK4.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK4.Text = param.ToString();
                                textBoxMK4.Refresh();
                            }
                            this.ActiveControl = textBoxMK5;
                            CNT_SelectedGUI = 4;
                        }
                        else if (textBoxMK5.Focused == true)
                        {
                            VerifyDataInput(textBoxMK5.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK5.Text = param.ToString();
                                textBoxMK5.Refresh();
                            }
                            this.ActiveControl = textBoxMK6;
                            CNT_SelectedGUI = 5;
                        }
                        else if (textBoxMK6.Focused == true)
                        {
                            VerifyDataInput(textBoxMK6.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK6.Text = param.ToString();
                                textBoxMK6.Refresh();
                            }
                            this.ActiveControl = textBoxMK7;
                            CNT_SelectedGUI = 6;
                        }
                        else if (textBoxMK7.Focused == true)
                        {
                            VerifyDataInput(textBoxMK7.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK7.Text = param.ToString();
                                textBoxMK7.Refresh();
                            }
                            this.ActiveControl = textBoxMK8;
                            CNT_SelectedGUI = 7;
                        }
                        else if (textBoxMK8.Focused == true)
                        {
                            VerifyDataInput(textBoxMK8.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK8.Text = param.ToString();
                                textBoxMK8.Refresh();
                            }
                            this.ActiveControl = textBoxMK1;
                            CNT_SelectedGUI = 0;
                        }
                    }
                    break;
                case "S21_2":
                    {
                        // Same cycle and counter values as the S11 markers, over the _s21 boxes.
                        if (textBoxMK1_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxMK1_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK1_s21.Text = param.ToString();
                                textBoxMK1_s21.Refresh();
                            }
                            this.ActiveControl = textBoxMK2_s21;
                            CNT_SelectedGUI = 1;
                        }
                        else if (textBoxMK2_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxMK2_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK2_s21.Text = param.ToString();
                                textBoxMK2_s21.Refresh();
                            }
                            this.ActiveControl = textBoxMK3_s21;
                            CNT_SelectedGUI = 2;
                        }
                        else if (textBoxMK3_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxMK3_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK3_s21.Text = param.ToString();
                                textBoxMK3_s21.Refresh();
                            }
                            this.ActiveControl = textBoxMK4_s21;
                            CNT_SelectedGUI = 3;
                        }
                        else if (textBoxMK4_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxMK4_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK4_s21.Text = param.ToString();
                                textBoxMK4_s21.Refresh();
                            }
                            this.ActiveControl = textBoxMK5_s21;
                            CNT_SelectedGUI = 4;
                        }
                        else if (textBoxMK5_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxMK5_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK5_s21.Text = param.ToString();
                                textBoxMK5_s21.Refresh();
                            }
                            this.ActiveControl = textBoxMK6_s21;
                            CNT_SelectedGUI = 5;
                        }
                        else if (textBoxMK6_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxMK6_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK6_s21.Text = param.ToString();
                                textBoxMK6_s21.Refresh();
                            }
                            this.ActiveControl = textBoxMK7_s21;
                            CNT_SelectedGUI = 6;
                        }
                        else if (textBoxMK7_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxMK7_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK7_s21.Text = param.ToString();
                                textBoxMK7_s21.Refresh();
                            }
                            this.ActiveControl = textBoxMK8_s21;
                            CNT_SelectedGUI = 7;
                        }
                        else if (textBoxMK8_s21.Focused == true)
                        {
                            VerifyDataInput(textBoxMK8_s21.Text, out param, coef);
                            if (param > 0)
                            {
                                textBoxMK8_s21.Text = param.ToString();
                                textBoxMK8_s21.Refresh();
                            }
                            this.ActiveControl = textBoxMK1_s21;
                            CNT_SelectedGUI = 0;
                        }
                    }
                    break;
                default:
                    // Any other page reports false, so Form1_KeyDown lets the letter through as
                    // typed text.
                    return false;
            }
            // Reached on each served page whether or not a branch ran, so the unit letter is
            // suppressed there even when no entry has focus.
            return true;
        }   //  Differenti in base all'ultimo parametro selezionato

        /// <summary>
        /// Returns true only when ExtractNumFromString succeeds and both the conversion and
        /// VerifyFreq complete. param is 0 after a failed extraction or conversion. If VerifyFreq
        /// throws, param keeps the product computed just before, while the result is false.
        /// </summary>
        private bool VerifyDataInput(string str,out double param, double coeff)
        {
            bool isVerify = false;
            param = 0;
            string numresult;
            if (ExtractNumFromString(str, out numresult) == true)
            {
                try
                {
                    // Parses with the thread culture, en-US after Form1_Load, so "2.5" reads as
                    // two and a half. The catch swallows every exception, leaving isVerify false.
                    double result = Convert.ToDouble(numresult);
                    // The coefficient is applied before VerifyFreq runs, so VerifyFreq sees the
                    // scaled value; for example, 500 with K gives 0.5.
                    param = result * coeff;
                    param = VerifyFreq(param);

                    isVerify = true;

                }
                catch (Exception)
                {
                }
            }
            return isVerify;
        }

        /// <summary>
        /// Empties whichever entry on the current page holds focus and leaves focus, the counter
        /// and the other entries untouched. The ifs are independent, but only one control can be
        /// focused, so at most one entry is cleared. A page without a case, or a focused control
        /// not listed, is left alone. Unlike MeasFunction, it also serves the DTF, GPS and power
        /// meter pages.
        /// </summary>
        private void CancWrongEnter()
        {
            switch (tabPage.SelectedTab.Text)
            {
                case "S11_1": //S11
                    {
                        if (textBoxFreqStart.Focused == true)
                        {
                            textBoxFreqStart.Text = "";
                        }
                        if (textBoxFreqStop.Focused == true)
                        {
                            textBoxFreqStop.Text = "";
                        }
                        if (textBoxFreqCenter.Focused == true)
                        {
                            textBoxFreqCenter.Text = "";
                        }
                        if (textBoxFreqSpan.Focused == true)
                        {
                            textBoxFreqSpan.Text = "";
                        }
                    }
                    break;
                case "S11_2": //S11
                    {
                        if (textBoxMK1.Focused == true)
                        {
                            textBoxMK1.Text = "";
                        }
                        if (textBoxMK2.Focused == true)
                        {
                            textBoxMK2.Text = "";
                        }
                        if (textBoxMK3.Focused == true)
                        {
                            textBoxMK3.Text = "";
                        }
                        if (textBoxMK4.Focused == true)
                        {
                            textBoxMK4.Text = "";
                        }
                        if (textBoxMK5.Focused == true)
                        {
                            textBoxMK5.Text = "";
                        }
                        if (textBoxMK6.Focused == true)
                        {
                            textBoxMK6.Text = "";
                        }
                        if (textBoxMK7.Focused == true)
                        {
                            textBoxMK7.Text = "";
                        }
                        if (textBoxMK8.Focused == true)
                        {
                            textBoxMK8.Text = "";
                        }
                    }
                    break;
                case "S21_1": //S21
                    {
                        if (textBoxFreqStart_s21.Focused == true)
                        {
                            textBoxFreqStart_s21.Text = "";
                        }
                        if (textBoxFreqStop_s21.Focused == true)
                        {
                            textBoxFreqStop_s21.Text = "";
                        }
                        if (textBoxFreqCenter_s21.Focused == true)
                        {
                            textBoxFreqCenter_s21.Text = "";
                        }
                        if (textBoxFreqSpan_s21.Focused == true)
                        {
                            textBoxFreqSpan_s21.Text = "";
                        }
                    }
                    break;
                case "S21_2": //S21
                    {
                        if (textBoxMK1_s21.Focused == true)
                        {
                            textBoxMK1_s21.Text = "";
                        }
                        if (textBoxMK2_s21.Focused == true)
                        {
                            textBoxMK2_s21.Text = "";
                        }
                        if (textBoxMK3_s21.Focused == true)
                        {
                            textBoxMK3_s21.Text = "";
                        }
                        if (textBoxMK4_s21.Focused == true)
                        {
                            textBoxMK4_s21.Text = "";
                        }
                        if (textBoxMK5_s21.Focused == true)
                        {
                            textBoxMK5_s21.Text = "";
                        }
                        if (textBoxMK6_s21.Focused == true)
                        {
                            textBoxMK6_s21.Text = "";
                        }
                        if (textBoxMK7_s21.Focused == true)
                        {
                            textBoxMK7_s21.Text = "";
                        }
                        if (textBoxMK8_s21.Focused == true)
                        {
                            textBoxMK8_s21.Text = "";
                        }
                    }
                    break;
                case "DTF":
                    {
                        if (txtDielectric.Focused == true)
                        {
                            txtDielectric.Text = "";
                        }
                        if (txtRange.Focused == true)
                        {
                            txtRange.Text = "";
                        }
                    }
                    break;
                case "tabGPS_1":
                    {
                        if (txtAntenna.Focused == true)
                        {
                            txtAntenna.Text = "";
                        }
                        if (txtOperator.Focused == true)
                        {
                            txtOperator.Text = "";
                        }
                        if (txtCompany.Focused == true)
                        {
                            txtCompany.Text = "";
                        }
                    }
                    break;
                case "GPSmap1":
                    {
                        if (txtFreqGPSmap2.Focused == true)
                        {
                            txtFreqGPSmap2.Text = "";
                        }
                    }
                    break;
                case "PM_1":
                    {
                        if (txt_freqPM.Focused == true)
                        {
                            txt_freqPM.Text = "";
                        }
                    }
                    break;
            }
        }   //  Differenti in base all'ultimo parametro selezionato

        /// <summary>
        /// Reached from Right and from Page Down. The _0 pages go straight to step 1 with the
        /// counter reset, bypassing the calibration choice that EnterFunction offers there. Steps 1
        /// to 3 delegate to their Goto methods. The _4 pages and any unlisted page have no case, so
        /// the key does nothing there.
        /// </summary>
        private void NextFunctions()
        {
            switch (tabPage.SelectedTab.Text)
            {
                case "S11_0":
                    {
                        tabPage.SelectedTab = tabS11_1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_1":
                    {
                        Goto_S11_2();
                    }
                    break;
                case "S11_2":
                    {
                        GotoS11_3();
                    }
                    break;
                case "S11_3":
                    {
                        Goto_S11_4();
                    }
                    break;

                case "S21_0":
                    {
                        tabPage.SelectedTab = tabS21_1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_1":
                    {
                        Goto_S21_2();
                    }
                    break;
                case "S21_2":
                    {
                        GoToS21_3();
                    }
                    break;
                case "S21_3":
                    {
                        Goto_S21_4();
                    }
                    break;

                case "tabGPS_1":
                    {
                        tabPage.SelectedTab = GPS_2;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "tabGPS_2":
                    {
                        // The antenna test ends with PA11, after whose sending the assistant exits.
                        StartGPSAntennaTest();
                    }
                    break;
            }
        }   //  Differenti in base all'ultimo parametro selezionato

        /// <summary>
        /// Reached from Backspace. Each step returns to the previous page and resets the counter to
        /// 0, so that page opens on its first choice. S11_0 and tabGPS_1 both return to
        /// tabAntennas, and S21_0 returns to tabFilter; the start page has no case.
        /// </summary>
        private void BackFunctions()
        {
            switch (tabPage.SelectedTab.Text)
            {
                case "S11_0":
                    {
                        tabPage.SelectedTab = tabAntennas;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_1":
                    {
                        tabPage.SelectedTab = tabS11_0;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_2":
                    {
                        tabPage.SelectedTab = tabS11_1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_3":
                    {
                        tabPage.SelectedTab = tabS11_2;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_4":
                    {
                        // Only this backward step calls InitBtnFormat, before switching to
                        // tabS11_3; the S21_4 step does not.
                        InitBtnFormat();
                        tabPage.SelectedTab = tabS11_3;
                        CNT_SelectedGUI = 0;
                    }
                    break;

                case "S21_0":
                    {
                        tabPage.SelectedTab = tabFilter;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_1":
                    {
                        tabPage.SelectedTab = tabS21_0;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_2":
                    {
                        tabPage.SelectedTab = tabS21_1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_3":
                    {
                        tabPage.SelectedTab = tabS21_2;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_4":
                    {
                        tabPage.SelectedTab = tabS21_3;
                        CNT_SelectedGUI = 0;
                    }
                    break;

                case "tabGPS_1":
                    {
                        tabPage.SelectedTab = tabAntennas;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "tabGPS_2":
                    {
                        tabPage.SelectedTab = GPS_1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Enter either confirms a choice picked by the counter or confirms the focused entry. On
        /// entry pages it calls MeasFunction with 1, which keeps the number's scale but rewrites
        /// the text and moves focus. On choice pages counter 0 is the first option. Pages without a
        /// case, such as S11_3 and S21_3, ignore Enter.
        /// </summary>
        private void EnterFunction()
        {
            switch (tabPage.SelectedTab.Text)
            {
                case "start":
                    {
                        // Counter 0 opens the S11 steps at tabS11_1 and counter 1 opens the S21
                        // steps. Any other value stays on this page, and the counter is cleared
                        // either way.
                        if (CNT_SelectedGUI == 0) //S11
                        {
                            tabPage.SelectedTab = tabS11_1;

                        }
                        else if (CNT_SelectedGUI == 1) //S21
                        {
                            tabPage.SelectedTab = tabS21_1;
                        }
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_0":
                    {
                        if (CNT_SelectedGUI == 0) // CAL KIT
                        {
                            // Moves on to CALS11 only when LoadAPresetFile returns 1; any other
                            // result keeps this page, though the counter is still reset.
                            if (LoadAPresetFile() == 1)
                            {
                                tabPage.SelectedTab = CALS11;
                            }
                        }
                        else if (CNT_SelectedGUI == 1) //SKIP
                        {
                            tabPage.SelectedTab = tabS11_1;
                        }
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_0":
                    {
                        if (CNT_SelectedGUI == 0) // CAL KIT
                        {
                            if(LoadAPresetFile()==1)
                            {
                                // Unlike the S11 branch, ViewCalS21mode runs before CALS21 is
                                // shown.
                                ViewCalS21mode();
                                tabPage.SelectedTab = CALS21;
                            }
                        }
                        else if (CNT_SelectedGUI == 1) //SKIP
                        {
                        tabPage.SelectedTab = tabS21_1; 
                        }
                        CNT_SelectedGUI=0;
                    }
                    break;

                case "S11_1":
                    {
                        // Counter 2 leaves the page. Any other value treats Enter as confirming
                        // the focused frequency: "1500" becomes 1500 × 1 = 1500 and focus moves
                        // on.
                        if (CNT_SelectedGUI != 2)
                        {
                            MeasFunction(1);
                        }
                        else
                        {
                            Goto_S11_2();
                        }
                    }
                    break;
                case "S11_2":
                    {
                        // Counters 0 to 7 match the eight marker boxes; only a value outside that
                        // range moves on to the next step.
                        if (CNT_SelectedGUI >= 0 && CNT_SelectedGUI <= 7)
                        {
                            MeasFunction(1);
                        }
                        else
                        {
                            GotoS11_3();
                        }
                    }
                    break;
                case "S21_1":
                    {
                        // Same rule as the S11 frequency page: only counter 2 leaves.
                        if (CNT_SelectedGUI != 2)
                        {
                            MeasFunction(1);
                        }
                        else
                        {
                            Goto_S21_2();
                        }
                    }
                    break;
                case "S21_2":
                    {
                        if (CNT_SelectedGUI >= 0 && CNT_SelectedGUI <= 7)
                        {
                            MeasFunction(1);
                        }
                        else
                        {
                            GoToS21_3();
                        }
                    }
                    break;
                case "S11_4":
                    {
                        // Counter 0 starts the calibration; any other value calls ExitAssistant.
                        if (CNT_SelectedGUI == 0)
                        {
                            StartCalibS11();
                        }
                        else
                        {
                            ExitAssistant();
                        }
                    }
                    break;
                case "S21_4":
                    {
                        if (CNT_SelectedGUI == 0)
                        {
                            StartCalibS21();
                        }
                        else
                        {
                            ExitAssistant();
                        }
                    }
                    break;
                case "tabGPS_1":
                    {
                        // The counter tracks the focused box (0 antenna, 1 operator, 2 company),
                        // and Enter moves focus one step round that cycle. Any other counter value
                        // does nothing.
                        if (CNT_SelectedGUI == 0)
                        {
                            txtOperator.Focus(); CNT_SelectedGUI = 1;
                        }
                        else if (CNT_SelectedGUI == 1)
                        {
                            txtCompany.Focus(); CNT_SelectedGUI = 2;
                        }  
                        else if (CNT_SelectedGUI == 2)  
                        {
                            txtAntenna.Focus(); CNT_SelectedGUI = 0;
                        } 
                    }
                    break;                
            }
        }
        #endregion

        #endregion
    }
}
