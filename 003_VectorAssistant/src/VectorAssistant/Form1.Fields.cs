using System.ComponentModel;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Resources;

namespace VectorAssistant
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Doubles, so the limits can carry fractions such as 0.1. Scaled by CoefHz they span
        /// 100000 (0.1 * 1000000) up to 3000000000 (3000 * 1000000).
        /// </summary>
        private const double MinFreq = 0.1;
        private const double MaxFreq = 3000.0;
        /// <summary>
        /// One million. 3000.0 * CoefHz gives 3000000000, which is above int.MaxValue (2147483647).
        /// A product built from MaxFreq therefore has to stay in a double or a long. Multiplying
        /// two ints would overflow.
        /// </summary>
        private const int CoefHz = 1000000;
        /// <summary>
        /// The marker is four characters, including the final semicolon. An exact match against it
        /// must include the semicolon too.
        /// </summary>
        private const string ErrTCPString = "???;"; // error TCP read string

        private const string DefaultIP = "127.0.0.1";
        /// <summary>
        /// Kept as text, like IPPort. It has to parse to an integer from 0 to 65535 before it can
        /// serve as a TCP port number.
        /// </summary>
        private const string DefaultPORT = "1893";

        private const int CONSTTimeout = 1000;
        private const int ST_NULL = -1;     // not defined state
        private const int ST_CONNECT = 0;   // startup state
        private const int ST_WAITCMD = 1;   // wait for new command
        private const int ST_GOCMD = 2;     // send command        
        /// <summary>
        /// The states are not contiguous: ST_NULL is -1 and ST_ERROR is 100, not 3. A check that a
        /// state lies between ST_CONNECT and ST_GOCMD leaves both ST_NULL and ST_ERROR out.
        /// </summary>
        private const int ST_ERROR = 100;   // error condition

        /// <summary>
        /// A public const is copied into any other assembly that compiles against it. Changing
        /// "ENG" only reaches those assemblies once they are rebuilt. The value matches the name of
        /// eNGToolStripMenuItem, the first of the six language items.
        /// </summary>
        public const string langDef = "ENG";
        private const int NCOMAND = 100;

        private const int PointPerDivIdx_dB_Default = 3;  // set points per div for plots
        private const int PointPerDivIdx_Deg_Default = 3;
        private const int PointPerDivIdx_SWR_Default = 1;

        private const int LEN_SA_CMD = 32;

        // ethernet connection
        private TcpClient EprasClient;
        /// <summary>
        /// Comes from EprasClient, and closing the client also closes this stream. Neither one can
        /// be used after the other has been closed.
        /// </summary>
        private NetworkStream EprasStream;
        /// <summary>
        /// Windows Forms controls may only be touched from the thread that created them. Work
        /// running on this thread has to pass screen updates back through Invoke or BeginInvoke.
        /// </summary>
        private Thread TCPThread;
        private bool ConnectVNA;
        private bool RunTCPTread;
        private string IPaddress;
        private string IPPort;
        /// <summary>
        /// Holds one of the ST_ constants. They are declared as int, but every value from -1 to 100
        /// fits in a short, so assigning one of them here compiles without a cast. A new state
        /// above 32767 would not fit.
        /// </summary>
        private short STATITCP;

        // multilanguage
        public ResourceManager resourceManager;
        public string language;

        // calibration
        private int CNT_SelectedGUI; // 0=Null, 1=s11, 2=s21

        // memory for section scroll
        private int pnt_out;
        private int pnt_in;

        // markers
        private bool mk_l1;
        private bool mk_l2;
        private bool mk_l3;
        private bool mk_l4;
        private bool mk_l5;

        // view on screen of retun loss or Loss             
#if false // repeats declarations of another part of Form1: left out of the build
        private bool ActiveSVWR;
#endif
        private bool ActiveSmith;
        private bool ActivePhase;

        private bool ActiveSWR_s21;

        private ListPage IndexPage;
        private calinProgress CalProgress;

        /// <summary>
        /// The S11 calibration page declares four step buttons and labels (A to D). The S21 page
        /// declares three (A to C).
        /// </summary>
        private int CALS11_step; // step calibration S11
        private int CALS21_step; // step calibration S21

        // cable       
        private string[] cablename;
        private double[] cableval;

        // PM
        private MogeWorkPM ModeGOPM;

#if false // repeats declarations of another part of Form1: left out of the build
        private bool ViewMin;
        private bool ViewMax;
#endif

        // controls
        private IContainer components;
        private Label SWname;
        private ContextMenuStrip Menu1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripTextBox toolStripTextBox1;
        private MenuStrip menuStrip1;
        /// <summary>
        /// Six languages are offered: ENG, GER, ESP, FRA, ITA and CHI.
        /// </summary>
        private ToolStripMenuItem languageToolStripMenuItem;
        private ToolStripMenuItem eNGToolStripMenuItem;
        private ToolStripMenuItem gERToolStripMenuItem;
        private ToolStripMenuItem eSPToolStripMenuItem;
        private ToolStripMenuItem fRAToolStripMenuItem;
        private ToolStripMenuItem iTAToolStripMenuItem;
        private ToolStripMenuItem cHIToolStripMenuItem;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        /// <summary>
        /// This is the TabControl itself, not a single page. The pages are the TabPage fields, such
        /// as tabInit, tabS11_1 and tabPM_1.
        /// </summary>
        private TabControl tabPage;
        private TabPage tabError;
        private TabPage tabS11_1;
        private Panel panelTitle;
        private TabPage tabS11_2;
        private TabPage tabS11_3;
        private TabPage tabS11_4;
        private TabPage tabS21_1;
        private PictureBox btnS11_1go;
        private Label lbl_S11_1_2;
        private Label lbl_S11_1_1;
        private TextBox textBoxFreqStop;
        private Label lbl_S11_1_4;
        private Label lbl_S11_1_3;
        private TextBox textBoxFreqStart;
        private Label lbl_S11_2_1;
        private Label lbl_S11_3_1;
        private Label lbl_S11_4_1;
        private Label lbl_S21_1_1;
        private Label label13;
        private Label label12;
        private PictureBox btnS11_2go;
        private Label lbl_S11_2_3;
        private Label label29;
        private TextBox textBoxMK8;
        private Label lbl_S11_2_m8;
        private Label label27;
        private TextBox textBoxMK4;
        private Label lbl_S11_2_m4;
        private Label label25;
        private TextBox textBoxMK7;
        private Label lbl_S11_2_m7;
        private Label label23;
        private TextBox textBoxMK3;
        private Label lbl_S11_2_m3;
        private Label label21;
        private TextBox textBoxMK6;
        private Label lbl_S11_2_m6;
        private Label label19;
        private TextBox textBoxMK2;
        private Label lbl_S11_2_m2;
        private Label label17;
        private TextBox textBoxMK5;
        private Label lbl_S11_2_m5;
        private Label label16;
        private TextBox textBoxMK1;
        private Label lbl_S11_2_m1;
        private Label lbl_S11_2_2;
        private PictureBox btnS11_3go;
        private Label lbl_underContruction;
        private Label labelErr;
        private Label labelINFO;
        private Panel panelCMD;
        private PictureBox pictureExit;
        private PictureBox pictureHome;
        private PictureBox pictureClose;
        private PictureBox picturel0;
        private PictureBox picturel2;
        private PictureBox picturel1;
        private PictureBox picturel5;
        private PictureBox picturel4;
        private PictureBox picturel3;
        private Label lbl_S11_3_2;
        private Label lbl_S11_3_phase;
        private Label lbl_S11_3_smith;
        private Label lbl_S11_3_db;
        private Label lbl_S11_3_swr;
        /// <summary>
        /// Each view has a matching pair of on and off pictures: SWR, phase, Smith and loss in dB
        /// here, with SWR, dB and loss in dB again for S21 further down.
        /// </summary>
        private PictureBox pictureSWRon;
        private PictureBox picturSWRoff;
        private PictureBox picturePHASEoff;
        private PictureBox picturePHASEon;
        private PictureBox pictureSMITHoff;
        private PictureBox pictureSMITHon;
        private PictureBox pictureLossdBoff;
        private PictureBox pictureLossdBon;
        private Label labelscale_1a;
        private TextBox textDB;
        private Label labelscale_1;
        private Label labelscale_2a;
        private TextBox textSWR;
        private Label labelscale_2;
        private PictureBox pictureBox3;
        /// <summary>
        /// Each CustomButton pair ending in _r and _l shares a prefix with one TextBox, for example
        /// btn_DB_r and btn_DB_l beside textDB.
        /// </summary>
        private CustomButton btn_SWR_r;
        private CustomButton btn_SWR_l;
        private CustomButton btn_DB_r;
        private CustomButton btn_DB_l;
        private CustomButton btn_PHASE_r;
        private CustomButton btn_PHASE_l;
        private Label labelscale_3a;
        private TextBox textPhase;
        private Label labelscale_3;
        private PictureBox btnCalS11;
        private PictureBox btnNoCalS11;
        private Label lbl_MeasUncal;
        private Label lbl_StartCal;
        private Label lbl_S11_4_3;
        private Label lbl_S11_4_2;
        private Label label5;
        private Label label6;
        private TextBox textBoxFreqStop_s21;
        private Label lbl_S21_1_4;
        private Label lbl_S21_1_3;
        private TextBox textBoxFreqStart_s21;
        private Label lbl_S21_1_2;
        private PictureBox btnS21_1go;
        private TabPage tabS21_2;
        private TabPage tabS21_3;
        private TabPage tabS21_4;
        private TabPage CALS11_1;
        private Label lbl_S21_2_1;
        private PictureBox picturel5_s21;
        private PictureBox picturel4_s21;
        private PictureBox picturel3_s21;
        private PictureBox picturel2_s21;
        private PictureBox picturel1_s21;
        private PictureBox picturel0_s21;
        private PictureBox btnS21_2go;
        private Label lbl_S21_2_3;
        private Label label14;
        private TextBox textBoxMK8_s21;
        private Label lbl_S21_2_m8;
        private Label label18;
        private TextBox textBoxMK4_s21;
        private Label lbl_S21_2_m4;
        private Label label22;
        private TextBox textBoxMK7_s21;
        private Label lbl_S21_2_m7;
        private Label label26;
        private TextBox textBoxMK3_s21;
        private Label lbl_S21_2_m3;
        private Label label30;
        private TextBox textBoxMK6_s21;
        private Label lbl_S21_2_m6;
        private Label label32;
        private TextBox textBoxMK2_s21;
        private Label lbl_S21_2_m2;
        private Label label34;
        private TextBox textBoxMK5_s21;
        private Label lbl_S21_2_m5;
        private Label label36;
        private TextBox textBoxMK1_s21;
        private Label lbl_S21_2_m1;
        private Label lbl_S21_2_2;
        private Label lbl_S21_3_1;
        private CustomButton btn_AttdB_r2;
        private CustomButton btn_AttdB_l2;
        private Label labelscale_3c;
        private TextBox textAttDB_s21;
        private TextBox textDB_s21;
        private Label labelscale_2c;
        private TextBox textSWR_s21;
        private Label lbl_S21_3_AttdB;
        private Label lbl_S21_3_db;
        private Label lbl_S21_3_swr;
        private PictureBox btnS21_3go;
        private CustomButton btn_DB_r2;
        private CustomButton btn_DB_l2;
        private CustomButton btn_SWR_r2;
        private CustomButton btn_SWR_l2;
        private PictureBox btnNoCalS21;
        private Label lbl_MeasUncal2;
        private Label lbl_StartCal2;
        private Label lbl_S21_4_3;
        private Label lbl_S21_4_2;
        private PictureBox btnCalS21;
        private Label lbl_S21_4_1;
        private TabPage GPS_1;
        private TabPage CALS21_1;
        private Label label1;
        private Label label9;
        private Label lblCalS11_D;
        private Label lblCalS11_C;
        private Label lblCalS11_B;
        private Label lblCalS11_A;
        private PictureBox btn_calS11_1;
        private PictureBox btn_calS11_4;
        private PictureBox btn_calS11_3;
        private PictureBox btn_calS11_2;
        private Label lbl_CalS11Done;
        private TabPage tabInit;
        private TabPage tabAntennas;
        private TabPage tabFilter;
        private TabPage tabCable;
        private TabPage tabSpectrum;
        private TabPage tabInhouse;
        private PictureBox btnI6;
        private PictureBox btnI3;
        private PictureBox btnI5;
        private PictureBox btnI2;
        private PictureBox btnI4;
        private PictureBox btnI1;
        private Label lblI6;
        private Label lblI5;
        private Label lblI4;
        private Label lblI3;
        private Label lblI2;
        private Label lblI1;
        private Label lblAntenna;
        private Label lblA5;
        private Label lblA4;
        private Label lblA3;
        private Label lblA2;
        private Label lblA1;
        private PictureBox btnA3;
        private PictureBox btnA5;
        private PictureBox btnA2;
        private PictureBox btnA4;
        private PictureBox btnA1;
        private Label lblFilter;
        private Label lblF3;
        private Label lblF2;
        private Label lblF1;
        private PictureBox btnF3;
        private PictureBox btnF2;
        private PictureBox btnF1;
        private Label lblCable;
        private Label lblC2;
        private Label lblC1;
        private PictureBox btnC2;
        private PictureBox btnC1;
        private Label lblSpectrum;
        private Label lblS4;
        private Label lblS3;
        private Label lblS2;
        private Label lblS1;
        private PictureBox btnS3;
        private PictureBox btnS2;
        private PictureBox btnS4;
        private PictureBox btnS1;
        private Label lblInhouse;
        private Label lblH1;
        private Label lblH3;
        private Label lblH2;
        private Label lblH4;
        private PictureBox btnH3;
        private PictureBox btnH2;
        private PictureBox btnH4;
        private PictureBox btnH1;
        private TabPage tabS11_0;
        private Label lbl_S11_0_3;
        private Label lbl_S11_0_4;
        private PictureBox btnS11_0_A;
        private PictureBox btnS11_0_B;
        private Label lbl_S11_0_2;
        private Label lbl_S11_0_1;
        private PictureBox btnBack_s11_0;
        private PictureBox btnBack_S11_1;
        private Label label24;
        private Label label28;
        private TextBox textBoxFreqSpan;
        private Label lbl_S11_1_6;
        private Label lbl_S11_1_5;
        private TextBox textBoxFreqCenter;
        private Label lbl_S11_1_or;
        private PictureBox btnBack_S11_2;
        private PictureBox btnBack_S11_3;
        private PictureBox btnBack_S11_4;
        private TabPage tabS21_0;
        private PictureBox btnBack_S21_0;
        private Label lbl_S21_0_3;
        private Label lbl_S21_0_4;
        private Label lbl_S21_0_2;
        private Label lbl_S21_0_1;
        private PictureBox btnS21_0_A;
        private PictureBox btnS21_0_B;
        private PictureBox btnBack_S21_1;
        private Label lbl_S21_1_or;
        private Label label40;
        private Label label41;
        private TextBox textBoxFreqSpan_s21;
        private Label lbl_S21_1_6;
        private Label lbl_S21_1_5;
        private TextBox textBoxFreqCenter_s21;
        private PictureBox btnBack_S21_2;
        private PictureBox btnBack_S21_3;
        private PictureBox btnBack_S21_4;
        private PictureBox btnBack_err;
        private TabPage tabDTF;
        private PictureBox btnBack_DTF;
        private Label lblDTF_3;
        private TextBox txtRange;
        private Label lblDTF_2;
        private Label lblDTF_1;
        private TextBox txtDielectric;
        private Label lblDTF_or;
        private Label lblDTF_0;
        private PictureBox btnGo_DTF;
        private ComboBox comboVFlist;
        private Label lblDTF_4;
        private PictureBox btnBack_S11;
        private Label label3;
        private PictureBox btnBack_S21;
        private Label label4;
        private Label lblCalS21_C;
        private Label lblCalS21_B;
        private Label lblCalS21_A;
        private PictureBox btn_calS21_3;
        private PictureBox btn_calS21_2;
        private PictureBox btn_calS21_1;
        private Label label7;
        private Label lblGPSA_0;
        private PictureBox btnBack_GPSA;
        private PictureBox btnNextGPSA;
        /// <summary>
        /// txtCompany, txtOperator and txtAntenna are free text fields, so they can be empty.
        /// </summary>
        private TextBox txtCompany;
        private Label lblGPSA_4;
        private TextBox txtOperator;
        private Label lblGPSA_3;
        private TextBox txtAntenna;
        private Label lblGPSA_2;
        private Label lblGPSA_5;
        private TextBox txtPowerGPS;
        private Label lblGPSA_1;
        private CustomButton btn_gpsa1_r;
        private CustomButton btn_gpsa1_l;
        private TabPage GPS_2;
        private PictureBox btnBack_GPSA_b;
        private PictureBox btnStartGPSA;
        private Label lblGPSA_b_4;
        private Label lblGPSA_b_3;
        private Label lbl_gpsa_sec;
        private TextBox txtGPSAsec;
        private Label lblGPSA_b_2;
        private CustomButton btn_gpsa3_r;
        private CustomButton btn_gpsa3_l;
        private Label lbl_gpsa_min;
        private TextBox txtGPSAmin;
        private Label lblGPSA_b_1;
        private Label lblGPSA_b_0;
        private CustomButton btn_gpsa2_r;
        private CustomButton btn_gpsa2_l;
        private PictureBox btnKeyboard;
        private TabPage SpecAna;
        private Label lbl_SpecAn_0;
        private Label lbl_SpecAn_3b;
        private TextBox txtMinLev;
        private TextBox txtNPoint;
        private Label lbl_SpecAn_2b;
        private TextBox txtMaxLev;
        private Label lbl_SpecAn_3;
        private Label lbl_SpecAn_1;
        private Label lbl_SpecAn_2;
        private PictureBox btnBack_SpecAn;
        private PictureBox btnNext_SpecAn;
        private CustomButton btn_minlev_r;
        private CustomButton btn_minlev_l;
        private CustomButton btn_point_r;
        private CustomButton btn_point_l;
        private CustomButton btn_maxlev_r;
        private CustomButton btn_maxlev_l;
        private Label lbl_S21_3_3;
        private Label labelscale_3b;
        private Label labelscale_1c;
        private Label labelscale_1b;
        private Label labelscale_2b;
        private Label lbl_S21_3_2;
        private PictureBox pictureDBoff2;
        private PictureBox pictureDBon2;
        private PictureBox pictureLossdBoff2;
        private PictureBox pictureLossdBon2;
        private PictureBox pictureSWRoff2;
        private PictureBox pictureSWRon2;
        private TabPage tabGPSmap1;
        private TabPage tabGPSmap2;
        private Label lblGPSm1_0;
        private TextBox txtVolt_GPSmap;
        private Label lblGPSm1_3;
        private Label lblGPSm1_1;
        private Label lblGPSm1_2;
        private CustomButton btn_Volt_r;
        private CustomButton btn_Volt_l;
        private PictureBox btnBack_GPSmap1;
        private PictureBox btnNext_GPSmap2;
        private Label lblGPSm1_4;
        private Label lblGPSm2_3b;
        private Label lblGPSm2_2b;
        private Label lblGPSm2_1b;
        private TextBox textBox3;
        private PictureBox GO_GPSmap;
        private TextBox txtMinGPSm;
        private CustomButton btn_Min_GPSm_r;
        private CustomButton btn_Min_GPSm_l;
        private PictureBox btnBack_GPSmap2;
        private Label lblGPSm2_4;
        private Label lblGPSm2_0;
        private TextBox txtSecGPSm;
        private Label lblGPSm2_3;
        private Label lblGPSm2_1;
        private Label lblGPSm2_2;
        private CustomButton btn_Sec_GPSm_r;
        private CustomButton btn_Sec_GPSm_l;
        private Label lblGPSm1_5;
        private Label lblGPSm2_5;
        /// <summary>
        /// Despite its lbl_ prefix, this field is a TabPage, not a Label. The labels on that page
        /// are lbl_pm0_0, lbl_pm0_a, lbl_pm0_b and lbl_pm0_c.
        /// </summary>
        private TabPage lbl_pm0;
        private TabPage tabPM_1;
        private PictureBox btnBack_PM0;
        private Label lbl_pm0_b;
        private Label lbl_pm0_c;
        private Label lbl_pm0_a;
        private Label lbl_pm0_0;
        private PictureBox btnLoadPreset_PM;
        private PictureBox btnGO_PM0;
        private TabPage tabPM_2;
        private TabPage tabPM_3;
        private PictureBox check_Min;
        private Label lbl_pm2_d;
        private PictureBox check_Normal;
        private Label lbl_pm2_h;
        private PictureBox check_Single;
        private PictureBox check_Continue;
        private Label lbl_pm2_f;
        private Label lbl_pm2_g;
        private Label lbl_pm2_a;
        private PictureBox check_peak;
        private PictureBox check_Avg;
        private Label lbl_pm2_e;
        private Label lbl_pm2_b;
        private Label lbl_pm2_c;
        private Label lbl_pm2_0;
        private PictureBox btnBack_PM2;
        private PictureBox btnNext_PM2;
        private PictureBox btnBack_PM1;
        private PictureBox btnNext_PM1;
        private Label lbl_pmmhz;
        private TextBox txt_freqPM;
        private Label lbl_pm1_b;
        private Label lbl_timediv;
        private TextBox txtPM_time;
        private Label lbl_pmscale_c;
        private CustomButton btn_time_r;
        private CustomButton btn_time_l;
        private Label lbl_pm1_e;
        private Label lbl_pmwatt;
        private TextBox txtPM_Watt;
        private Label lbl_pmscale_a;
        private Label lbl_pmdbm;
        private TextBox txtPM_dBm;
        private Label lbl_pmscale_b;
        private CustomButton btn_Watt_r;
        private CustomButton btn_Watt_l;
        private CustomButton btn_dBm_r;
        private CustomButton btn_dBm_l;
        private PictureBox check_dBm;
        private PictureBox check_Watt;
        private Label lbl_pm1_c;
        private Label lbl_pm1_d;
        private Label lbl_pm1_0;
        private PictureBox btnBack_PM3;
        private Label lbl_pm3_f;
        private PictureBox btnGOPM;
        private Label lbl_pm_dB;
        private TextBox txt_PMoffset;
        private CustomButton btn_offsetPM_r;
        private CustomButton btn_offsetPM_l;
        private Label lbl_pm3_e;
        private Label lbl_pm3_d;
        private Label lbl_pm3_a;
        private PictureBox check_PMMC;
        private PictureBox check_PMProtecs;
        private Label lbl_pm3_b;
        private Label lbl_pm3_c;
        private Label lbl_pm3_0;
        private Label lbl_pm2_m;
        private TextBox txt_trigLev;
        private Label lbl_pm2_i;
        private CustomButton btn_triglev_r;
        private CustomButton btn_triglev_l;
        private TextBox txt_TrigDir;
        private Label lbl_pm2_l;
        private CustomButton btn_trigdir_r;
        private CustomButton btn_trigdir_l;
    }
}
