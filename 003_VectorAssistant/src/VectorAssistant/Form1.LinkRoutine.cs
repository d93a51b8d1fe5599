namespace VectorAssistant
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Net.Sockets;
	using System.Resources;
	using System.Threading;
	using System.Windows.Forms;

	public partial class Form1 : Form
	{
#if false // repeats declarations of another part of Form1: left out of the build
        /// <summary>
        /// Compared with every RecvTcpBuffer result to detect a failed read.
        /// </summary>
        private const string ErrTCPString = "???;";
        private const string DefaultIP = "127.0.0.1";
        private const string DefaultPORT = "1893";
        /// <summary>
        /// Pause in milliseconds before mode and DTF replies are acted on.
        /// </summary>
        private const int CONSTTimeout = 1000;		
		public const string langDef = "ENG";
        // Vars
        private bool RunTCPTread;
        private string IPaddress;
        private string IPPort;
        private short STATITCP;
        public ResourceManager resourceManager;
        public string language;
        /// <summary>
        /// Producer index into the command ring; entries are written at this slot before IncP_Out.
        /// </summary>
        private int pnt_out;
        /// <summary>
        /// Consumer index, advanced by EprasRoutine after each reply.
        /// </summary>
        private int pnt_in;
        private ListPage IndexPage;
#endif
		public Bitmap imgOff_l;
		public Bitmap imgOff_h;
		public Bitmap imgOn_l;
		public Bitmap imgOn_h;
		
		/// <summary>
		/// Holds character codes 49 to 55, not digits; zero means no mode switch is pending.
		/// </summary>
		int WaitModeOn;
		int ModeActivated;
#if false // repeats declarations of another part of Form1: left out of the build
        private calinProgress CalProgress;
        private int CALS11_step;
        private int CALS21_step;
#endif
        private bool WaitForVL;

#if false // repeats declarations of another part of Form1: left out of the build
        private ToolStripMenuItem eNGToolStripMenuItem;
        private ToolStripMenuItem gERToolStripMenuItem;
        private ToolStripMenuItem eSPToolStripMenuItem;
        private ToolStripMenuItem fRAToolStripMenuItem;
        private ToolStripMenuItem iTAToolStripMenuItem;
        private ToolStripMenuItem cHIToolStripMenuItem;
        private PictureBox btnS11_1go;
        private PictureBox btnS11_2go;
        private PictureBox btnS11_3go;
        private PictureBox btnS21_1go;
        private PictureBox btnS21_2go;
        private PictureBox btnS21_3go;
        private Label lblCalS11_D;
        private Label lblCalS11_C;
        private Label lblCalS11_B;
        private PictureBox btn_calS11_4;
        private PictureBox btn_calS11_3;
        private PictureBox btn_calS11_2;
        private PictureBox btnBack_s11_0;
        private PictureBox btnBack_S11_1;
        private PictureBox btnBack_S11_2;
        private PictureBox btnBack_S11_3;
        private PictureBox btnBack_S11_4;
        private PictureBox btnBack_S21_0;
        private PictureBox btnBack_S21_1;
        private PictureBox btnBack_S21_2;
        private PictureBox btnBack_S21_3;
        private PictureBox btnBack_S21_4;
        private PictureBox btnBack_err;
        private PictureBox btnBack_DTF;
        private PictureBox btnGo_DTF;
        private PictureBox btnBack_S11;
        private PictureBox btnBack_S21;
#endif
        private Label labelCal21_2;
#if false // repeats declarations of another part of Form1: left out of the build
        private PictureBox btn_calS21_2;
        private PictureBox btnBack_GPSA;
        private PictureBox btnNextGPSA;
        private PictureBox btnBack_GPSA_b;
        private PictureBox btnBack_SpecAn;
        private PictureBox btnNext_SpecAn;
        private PictureBox btnBack_GPSmap1;
        private PictureBox btnNext_GPSmap2;
        private PictureBox btnBack_GPSmap2;
        private PictureBox btnBack_PM0;
        private PictureBox btnBack_PM2;
        private PictureBox btnNext_PM2;
        private PictureBox btnBack_PM1;
        private PictureBox btnNext_PM1;
        private PictureBox btnBack_PM3;
#endif

        private PictureBox btnAntenna_back;
        private PictureBox btnFilter_back;
        private PictureBox btnCable_back;
        private PictureBox btnSpectrum_back;
        private PictureBox btnInHouse_back;
        private PictureBox imageCalS11;
#if false // repeats declarations of another part of Form1: left out of the build
        // OSK variable
        private bool EnableOnScreenKeyboard;
        private OnScreenKeyboardInterface OskInterface;
        private string SettingFilePath;
        private string SWvector_ver;
        private string SN;
        private string Company_Name;
        private string Product_Name;
        private string DefaultPresetDir;

        private string[] cmd_out;
        private string[] cmd_in;
        private int[] length_cmd_out;
#endif

        /// <summary>
        /// Background loop driving the instrument link. STATITCP: 0 connects and reads identity, 1
        /// is idle, 2 sends one queued command and handles its reply, 100 halts after an error.
        /// </summary>
        private void EprasRoutine()
        {
            while (RunTCPTread)
            {
                try
                {
                    switch (STATITCP)
                    {
                        case 0:
                            int conn = OpenTcpConn(IPaddress, IPPort);
                            if (conn == 0)
                            {
                                string rec_TCP;
                                char[] c = new char[1] { '0' };
                                // The state is set to 100 before any query, so a failed reply or
                                // an exception from Substring on a short reply leaves the loop
                                // halted here instead of retrying the connection.
                                STATITCP = 100;
                                SendWrCommand("SN0;");
                                rec_TCP = RecvTcpBuffer(20);
                                if (rec_TCP != ErrTCPString)
                                {
                                    // Identity replies must be at least 19 characters; characters
                                    // 3 to 18 hold the zero-padded value, which TrimStart strips,
                                    // e.g. "0000000000001234" becomes "1234".
                                    rec_TCP = rec_TCP.Substring(3, 16);
                                    SWvector_ver = rec_TCP.TrimStart(c);
                                    SetTxtInfoCb(resourceManager.GetString("InfoVerSW") + SWvector_ver, true);
                                    SendWrCommand("SN1;");
                                    rec_TCP = RecvTcpBuffer(20);
                                    if (rec_TCP != ErrTCPString)
                                    {
                                        rec_TCP = rec_TCP.Substring(3, 16);
                                        SN = rec_TCP.TrimStart(c);
                                        SendWrCommand("SN3;");
                                        rec_TCP = RecvTcpBuffer(20);
                                        if (rec_TCP != ErrTCPString)
                                        {
                                            rec_TCP = rec_TCP.Substring(3, 16);
                                            Product_Name = rec_TCP.TrimStart(c);
                                            SendWrCommand("SN4;");
                                            rec_TCP = RecvTcpBuffer(20);
                                            if (rec_TCP != ErrTCPString)
                                            {
                                                rec_TCP = rec_TCP.Substring(3, 16);
                                                Company_Name = rec_TCP.TrimStart(c);
                                                // Presets live under
                                                // Documents\Company_Name\Product_Name\Presets, taken
                                                // from the SN4 and SN3 replies.
                                                DefaultPresetDir = string.Format("{0}\\{1}\\{2}\\Presets", System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), Company_Name, Product_Name);
                                                STATITCP = 1;
                                            }

                                            else
                                            {
                                                STATITCP = 100;
                                                SetErrorCb(resourceManager.GetString("ErrorTCP_1"), true);
                                            }
                                        }
                                        else
                                        {
                                            STATITCP = 100;
                                            SetErrorCb(resourceManager.GetString("ErrorTCP_1"), true);
                                        }
                                    }
                                    else
                                    {
                                        STATITCP = 100;
                                        SetErrorCb(resourceManager.GetString("ErrorTCP_1"), true);
                                    }
                                }
                                else
                                {
                                    STATITCP = 100;
                                    SetErrorCb(resourceManager.GetString("ErrorTCP_1"), true);
                                }
                            }
                            else
                            {
                                STATITCP = 100;
                                SN = "";
                                SetErrorCb(resourceManager.GetString("ErrorTCP_0"), true);
                            }
                            break;
                        case 1:
                            if (pnt_out != pnt_in)
                            {
                                STATITCP = 2;
                            }
                            else
                            {
                                // While a calibration is running and the queue is empty, a status
                                // query is queued about every 100 ms until the reply advances the
                                // step.
                                if (CalProgress == calinProgress.OnS11)
                                {
                                    Thread.Sleep(100);
                                    cmd_out[pnt_out] = "CL1;";
                                    // Expected reply length in characters, handed to RecvTcpBuffer
                                    // when this entry is sent.
                                    length_cmd_out[pnt_out] = 5;
                                    IncP_Out();
                                }
                                if (CalProgress == calinProgress.OnS21)
                                {
                                    Thread.Sleep(100);
                                    cmd_out[pnt_out] = "CL2;";
                                    length_cmd_out[pnt_out] = 5;
                                    IncP_Out();
                                }
                            }
                            break;
                        case 2:
                            SendWrCommand(cmd_out[pnt_in]);
                            // A command starting with "PA11" closes the assistant right after it
                            // is sent, before its reply is read.
                            if ((cmd_out[pnt_in][0] == 'P') && (cmd_out[pnt_in][1] == 'A') && (cmd_out[pnt_in][2] == '1') && (cmd_out[pnt_in][3] == '1'))
                            {
                                ExitAssistantCB();
                            }
                            // Switching mode: all wait indicators are shown and the requested mode
                            // is recorded, to be matched against the instrument's MW reply.
                            if (cmd_out[pnt_in] == ("MW01;")||cmd_out[pnt_in] == ("MW03;")||cmd_out[pnt_in] == ("MW04;")||cmd_out[pnt_in] == ("MW05;")||cmd_out[pnt_in] == ("MW06;")||cmd_out[pnt_in] == ("MW07;"))
							{
								Thread.Sleep(2000);
								WaitS11Cb(true);
								WaitS21Cb(true);
								WaitPMCb(true);
								WaitGPSMCb(true);
								WaitGPSACb(true);
								
								// Convert.ToInt16 on a char yields its character code, not its
								// digit, so "MW03;" gives '3' = 51; that is why the mode cases
								// below are 49 to 55.
								ModeActivated = Convert.ToInt16(cmd_out[pnt_in][3]);							
							}
                            cmd_in[pnt_in] = RecvTcpBuffer(length_cmd_out[pnt_in]);
                            if (cmd_in[pnt_in] != ErrTCPString)
                            {
                                // The communication error is cleared on every good reply and shown
                                // on a failed one; either way the queue moves on.
                                SetErrorCb(resourceManager.GetString("ErrorTCP_2"), false);
                                // Calibrazione S11
                                if ((CalProgress == calinProgress.OnS11) && (cmd_in[pnt_in].Length == 5) && (cmd_in[pnt_in][0] == 'C') && (cmd_in[pnt_in][1] == 'L') && (cmd_in[pnt_in][3] != '6'))
                                {
                                    CALS11_step++;
                                    if (CALS11_step == 1)
                                    {
                                        SetLblText(lblCalS11_B, true);
                                        SetBtnText(btn_calS11_2, true);
                                        SetImageCal(imageCalS11, "short1");
                                    }
                                    if (CALS11_step == 2)
                                    {
                                        SetLblText(lblCalS11_C, true);
                                        SetBtnText(btn_calS11_3, true);
                                        SetImageCal(imageCalS11, "load1");
                                    }
                                    if (CALS11_step == 3)
                                    {
                                        SetLblText(lblCalS11_D, true);
                                        SetBtnText(btn_calS11_4, true);
                                    }
                                    if (CALS11_step == 4)
                                    {
                                        ExitAssistantCB();
                                    }
                                    CalProgress = calinProgress.Off;
                                }
                                // Calibrazione S21
                                if ((CalProgress == calinProgress.OnS21) && (cmd_in[pnt_in].Length == 5) && (cmd_in[pnt_in][0] == 'C') && (cmd_in[pnt_in][1] == 'L') && (cmd_in[pnt_in][3] != '6'))
                                {
                                    CALS21_step++;
                                    // This branch runs only if the counter was -1 before the
                                    // increment.
                                    if (CALS21_step == 0)
                                    {
                                        SetLblText(labelCal21_2, true);
                                        SetBtnText(btn_calS21_2, true);
                                        CalProgress = calinProgress.Off;
                                    }
                                    if (CALS21_step == 1)
                                    {
                                        CalProgress = calinProgress.Off;
                                        if (IndexPage == ListPage.VNA_ISOLATION || IndexPage == ListPage.VNA_ISOLATION_INHOUSE)
                                        {
                                            Setlevel_Position();
                                        }
                                        // The isolation step is queued here, and OnS21 is set
                                        // again so that its reply is counted as step 2.
                                        cmd_out[pnt_out] = "CL24;";
                                        length_cmd_out[pnt_out] = 6;
                                        IncP_Out();
                                        CalProgress = calinProgress.OnS21;
                                    }
                                    if (CALS21_step == 2)
                                    {
                                        switch(IndexPage)
                                        {
                                            case ListPage.VNA_ISOLATION:
                                            case ListPage.VNA_ISOLATION_INHOUSE:
                                                ExitAssistantCB();
                                                break;

                                            case ListPage.VNA_CABLE_LOSS:
                                                GoToS11CalibCB();
                                                break;

                                            case ListPage.VNAS21:
                                            case ListPage.VNA_SPECTRUM_ANALYZER:
                                                GoToS11CalibCB();
                                                break;
                                        }
                                        CalProgress = calinProgress.Off;
                                    }
                                }
                                // While a cable list is awaited, DTF info is requested again after
                                // every reply until a VL reply other than "VL0;" arrives.
                                if (WaitForVL)
                                {
                                    Thread.Sleep(CONSTTimeout);
                                    WaitDTFCb(WaitForVL);
                                    GetDTFInfo1();
                                }
                                if ((cmd_in[pnt_in][0] == 'V') && (cmd_in[pnt_in][1] == 'L') && (cmd_in[pnt_in] != "VL0;"))
                                {
                                    DecodeCableList(cmd_in[pnt_in]);
                                    Thread.Sleep(2000);
                                    GetDTFInfo2();
                                    WaitForVL = false;
                                    WaitDTFCb(false);
                                }
                                // VF0 and RG0 replies are recognised by the command that was sent,
                                // not by the reply text.
                                if (cmd_out[pnt_in] == ("VF0;"))
                                {
                                    DecodeVF(cmd_in[pnt_in]);
                                }
                                if (cmd_out[pnt_in] == ("RG0;"))
                                {
                                    DecodeRG(cmd_in[pnt_in]);
                                }
								if (cmd_in[pnt_in] == ("MW01;")||cmd_in[pnt_in] == ("MW03;")||cmd_in[pnt_in] == ("MW04;")||cmd_in[pnt_in] == ("MW05;")||cmd_in[pnt_in] == ("MW06;")||cmd_in[pnt_in] == ("MW07;"))
								{
									Thread.Sleep(CONSTTimeout);
									WaitModeOn = Convert.ToInt16(cmd_in[pnt_in][3]);
	                                // Indicators are cleared only when the instrument reports the
	                                // requested mode; otherwise the mode is queried again and
	                                // checked on its reply.
	                                if (WaitModeOn == ModeActivated)
									{
										Thread.Sleep(3000);
										switch(ModeActivated)
										{
										// SN S21
										case 49:
											WaitS11Cb(false);
											WaitS21Cb(false);
											break;
										
											// PM
										case 51:
											WaitPMCb(false);
											break;
											
											// GPS
										case 52:
											WaitGPSMCb(false);
											break;
										
											// GPSA
										case 53:
											WaitGPSACb(false);
											break;
											
											// SPA
										case 54:
											break;
											
											// AA
										case 55:
											break;
										}
										// Reset so a later mode reply cannot match a request that
										// has already completed.
										ModeActivated = 0;									
									}
	                                else
	                                {
	                                	AskForModeActivated();
	                                
	                                }
								}
								if (cmd_in[pnt_in] == ("MW02;"))
								{
									Thread.Sleep(2000);
									GetDTFInfo1();
									WaitForVL = true;
									WaitDTFCb(WaitForVL);
								}
								// A reply starting with "PS0" closes the assistant.
								if ((cmd_in[pnt_in][0] == 'P') && (cmd_in[pnt_in][1] == 'S') && (cmd_in[pnt_in][2] == '0'))
								{
									ExitAssistantCB();
								}
                            }
                            else
                            {
                                SetErrorCb(resourceManager.GetString("ErrorTCP_2"), true);
                            }
                            // An exception earlier in this case skips this advance, so the same
                            // queue entry is sent again on the next pass.
                            pnt_in++;
                            // cmd_out, cmd_in and length_cmd_out form a ring of 100 slots; pnt_in
                            // is the consumer index, and equal pointers mean the queue is empty.
                            if (pnt_in >= 100) pnt_in = 0;
                            // The whole queue is drained one entry per pass before returning to
                            // idle.
                            if (pnt_out == pnt_in)
                            {
                                STATITCP = 1;
                            }
                            break;
                        case -1:
                            break;
                        case 100:
                            break;
                    }
                }
                catch (Exception)
                {
                }
                // Keeps the loop from spinning when idle or halted.
                Thread.Sleep(10);
            }
        }
		/// <summary>
		/// Queues a mode query; its MW reply goes through the same mode check in EprasRoutine.
		/// </summary>
		private void AskForModeActivated()
		{
			cmd_out[pnt_out] = "MW0;";
			length_cmd_out[pnt_out] = 5;
			IncP_Out();
		}
		
        /// <summary>
        /// Called from the worker thread; marshals to the UI thread, and exceptions from Invoke are
        /// ignored so the worker never throws from here. The form is asked, not the control: a
        /// control never shown yet has no handle, and Mono then reports no Invoke as required.
        /// </summary>
        private void SetLblText(Label lbl, bool visible)
		{
			if (InvokeRequired)
			{
				SetLblTextDel d = new SetLblTextDel(SetLblText);
				try
				{
					this.Invoke(d, new object[] { lbl, visible });
				}
				catch
				{
				}
			}
			else
			{
				lbl.Visible = visible;
			}
		}
        private void SetBtnText(PictureBox btn, bool visible)
        {
            if (InvokeRequired)
            {
                SetBtnTextDel d = new SetBtnTextDel(SetBtnText);
                try
                {
                    this.Invoke(d, new object[] { btn, visible });
                }
                catch
                {
                }
            }
            else
            {
                btn.Visible = visible;
            }
        }
        /// <summary>
        /// file names an image in Resource1; an unknown name leaves the box without an image.
        /// </summary>
        private void SetImageCal(PictureBox btn, string file)
        {
            if(InvokeRequired)
            {
                SetImageCalCb d = new SetImageCalCb(SetImageCal);
                try
                {
                    this.Invoke(d, new object[] { btn, file });
                }
                catch
                {
                }
            }
            else
            {
                ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
                btn.Image = (Bitmap)rm.GetObject(file);
                btn.Visible = true;
            }
        }
        /// <summary>
        /// Must run before settings are loaded or saved, because it sets SettingFilePath;
        /// CreateDirectory also creates any missing parent folders.
        /// </summary>
        private void CheckSettingsDirectory()
        {
            string appPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\RENSARA\\PNA4500\\Assistant";
            if (!Directory.Exists(appPath))
            {
                // It doesn't exist, create the directory
                Directory.CreateDirectory(appPath);
            }
            SettingFilePath = Path.Combine(appPath, "Settings.xml");
        }

        /// <summary>
        /// Empty or missing values fall back to the defaults; any other failure writes the current
        /// values to SettingFilePath as a fresh file.
        /// </summary>
        private void SwSettingsLoad(string FilePath)
        {
            try
            {
                // A missing file (first start) loads as empty, so the defaults below apply.
                Xmlconfig settings = new Xmlconfig(FilePath, true);
                IPaddress = settings.Settings["PA"]["IP"].Value;
                IPPort = settings.Settings["PA"]["PORT"].Value;
                language = settings.Settings["PA"]["LANG"].Value;
                if (IPPort == "")
                {
                    IPPort = DefaultPORT;
                }
                if (IPaddress == "")
                {
                    IPaddress = DefaultIP;
                }
                if (language == "")
                {
                    language = langDef;
                }

                // All languages are unchecked first so exactly one stays checked, or none if the
                // stored code is unknown.
                eNGToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Unchecked;
                gERToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Unchecked;
                eSPToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Unchecked;
                fRAToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Unchecked;
                iTAToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Unchecked;
                cHIToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Unchecked;

                switch (language)
                {
                    case langDef:
                        eNGToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
                        break;
                    case "GER":
                        gERToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
                        break;
                    case "ESP":
                        eSPToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
                        break;
                    case "FRA":
                        fRAToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
                        break;
                    case "ITA":
                        iTAToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
                        break;
                    case "CHI":
                        cHIToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                if (string.IsNullOrEmpty(IPaddress))
                {
                    IPaddress = DefaultIP;
                }
                if (string.IsNullOrEmpty(IPPort))
                {
                    IPPort = DefaultPORT;
                }
                if (string.IsNullOrEmpty(language))
                {
                    language = langDef;
                }
                SwSettingsSave(SettingFilePath);
            }
        }
        /// <summary>
        /// Save errors are shown to the user, not rethrown.
        /// </summary>
        private void SwSettingsSave(string FilePath)
        {
            try
            {
                Xmlconfig settings = new Xmlconfig(FilePath, true);
                settings.Settings["PA"]["IP"].Value = IPaddress;
                settings.Settings["PA"]["PORT"].Value = IPPort;
                settings.Settings["PA"]["LANG"].Value = language;
                settings.Save(FilePath);
            }
            catch (Exception e)
            {
                string msg = "Save settings error\n" + e.Message;
                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Toggles the on-screen keyboard; with force set, a running keyboard is left visible.
        /// </summary>
        private void StartOSK1(bool force)
        {
            // Verify that the On Screen Keyboard is enabled
            if (!EnableOnScreenKeyboard)
                return;

            if (!OskInterface.ProcessOskRunning())
            {
                // OSK is not up, so start it
                OskInterface.SetOnScreenKeyboardVisible(true);
            }
            else
            {
                if (!force)
                {
                    OskInterface.SetOnScreenKeyboardVisible(false);
                }
            }
        }
        /// <summary>
        /// Only German has its own button images; every other language uses the default set. The
        /// on/off images are stored in public fields for use elsewhere.
        /// </summary>
        private void LoadBackNext_Btn()
        {
            try
            {
                ResourceManager rm = new ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
                Bitmap back, next;

                if (language == "GER")
                {
                    back = (Bitmap)rm.GetObject("Back_de");
                    next = (Bitmap)rm.GetObject("Next_de");
                    imgOff_l  = (Bitmap)rm.GetObject("off_l_de");
                    imgOff_h  = (Bitmap)rm.GetObject("off_h_de");
                    imgOn_l   = (Bitmap)rm.GetObject("on_l_de");
                    imgOn_h   = (Bitmap)rm.GetObject("on_h_de");
                }
                else
                {
                    back = (Bitmap)rm.GetObject("Back");
                    next = (Bitmap)rm.GetObject("Next");
                    imgOff_l  = (Bitmap)rm.GetObject("off_l");
                    imgOff_h  = (Bitmap)rm.GetObject("off_h");
                    imgOn_l   = (Bitmap)rm.GetObject("on_l");
                    imgOn_h   = (Bitmap)rm.GetObject("on_h");
                }
                this.btnAntenna_back.Image = (Image)back;
                this.btnFilter_back.Image  = (Image)back;
                this.btnCable_back.Image   = (Image)back;
                this.btnSpectrum_back.Image= (Image)back;
                this.btnInHouse_back.Image = (Image)back;
                this.btnBack_err.Image = (Image)back;
                this.btnBack_s11_0.Image = (Image)back;
                this.btnBack_S11_1.Image = (Image)back;
                this.btnBack_S11_2.Image = (Image)back;
                this.btnBack_S11_3.Image = (Image)back;
                this.btnBack_S11_4.Image = (Image)back;
                this.btnBack_S21_0.Image = (Image)back;
                this.btnBack_S21_1.Image = (Image)back;
                this.btnBack_S21_2.Image = (Image)back;
                this.btnBack_S21_3.Image = (Image)back;
                this.btnBack_S21_4.Image = (Image)back;
                this.btnBack_S11.Image = (Image)back;
                this.btnBack_S21.Image = (Image)back;
                this.btnBack_DTF.Image = (Image)back;
                this.btnBack_GPSA.Image = (Image)back;
                this.btnBack_GPSA_b.Image = (Image)back;
                this.btnBack_SpecAn.Image = (Image)back;
                this.btnBack_GPSmap1.Image = (Image)back;
                this.btnBack_GPSmap2.Image = (Image)back;
				this.btnBack_PM0.Image = (Image)back;
                this.btnBack_PM1.Image = (Image)back;
                this.btnBack_PM2.Image = (Image)back;
                this.btnBack_PM3.Image = (Image)back;
                this.btnS11_1go.Image = (Image)next;
                this.btnS11_2go.Image = (Image)next;
                this.btnS11_3go.Image = (Image)next;
                this.btnS21_1go.Image = (Image)next;
                this.btnS21_2go.Image = (Image)next;
                this.btnS21_3go.Image = (Image)next;
                this.btnGo_DTF.Image = (Image)next;
                this.btnNextGPSA.Image = (Image)next;
                this.btnNext_SpecAn.Image = (Image)next;
                this.btnNext_GPSmap2.Image = (Image)next;
                this.btnNext_PM1.Image = (Image)next;
                this.btnNext_PM2.Image = (Image)next;
            }
            catch (SystemException)
            {
            }
        }
    }
}
