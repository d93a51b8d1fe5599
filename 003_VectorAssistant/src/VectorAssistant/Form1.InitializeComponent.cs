/*
 * Builds the form's tabbed wizard pages, language menu and event handlers.
 */
namespace VectorAssistant
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Creates all controls and suspends layout before setting properties, then calls Part2
        /// through Part6.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SWname = new System.Windows.Forms.Label();
            this.Menu1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eNGToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gERToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eSPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fRAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iTAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cHIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage = new System.Windows.Forms.TabControl();
            this.tabInit = new System.Windows.Forms.TabPage();
            this.lblI6 = new System.Windows.Forms.Label();
            this.lblI5 = new System.Windows.Forms.Label();
            this.lblI4 = new System.Windows.Forms.Label();
            this.lblI3 = new System.Windows.Forms.Label();
            this.lblI2 = new System.Windows.Forms.Label();
            this.lblI1 = new System.Windows.Forms.Label();
            this.btnI6 = new System.Windows.Forms.PictureBox();
            this.btnI3 = new System.Windows.Forms.PictureBox();
            this.btnI5 = new System.Windows.Forms.PictureBox();
            this.btnI2 = new System.Windows.Forms.PictureBox();
            this.btnI4 = new System.Windows.Forms.PictureBox();
            this.btnI1 = new System.Windows.Forms.PictureBox();
            this.tabAntennas = new System.Windows.Forms.TabPage();
            this.btnAntenna_back = new System.Windows.Forms.PictureBox();
            this.lblAntenna = new System.Windows.Forms.Label();
            this.lblA5 = new System.Windows.Forms.Label();
            this.lblA4 = new System.Windows.Forms.Label();
            this.lblA3 = new System.Windows.Forms.Label();
            this.lblA2 = new System.Windows.Forms.Label();
            this.lblA1 = new System.Windows.Forms.Label();
            this.btnA3 = new System.Windows.Forms.PictureBox();
            this.btnA5 = new System.Windows.Forms.PictureBox();
            this.btnA2 = new System.Windows.Forms.PictureBox();
            this.btnA4 = new System.Windows.Forms.PictureBox();
            this.btnA1 = new System.Windows.Forms.PictureBox();
            this.tabFilter = new System.Windows.Forms.TabPage();
            this.btnFilter_back = new System.Windows.Forms.PictureBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.lblF3 = new System.Windows.Forms.Label();
            this.lblF2 = new System.Windows.Forms.Label();
            this.lblF1 = new System.Windows.Forms.Label();
            this.btnF3 = new System.Windows.Forms.PictureBox();
            this.btnF2 = new System.Windows.Forms.PictureBox();
            this.btnF1 = new System.Windows.Forms.PictureBox();
            this.tabCable = new System.Windows.Forms.TabPage();
            this.btnCable_back = new System.Windows.Forms.PictureBox();
            this.lblCable = new System.Windows.Forms.Label();
            this.lblC2 = new System.Windows.Forms.Label();
            this.lblC1 = new System.Windows.Forms.Label();
            this.btnC2 = new System.Windows.Forms.PictureBox();
            this.btnC1 = new System.Windows.Forms.PictureBox();
            this.tabSpectrum = new System.Windows.Forms.TabPage();
            this.btnSpectrum_back = new System.Windows.Forms.PictureBox();
            this.lblSpectrum = new System.Windows.Forms.Label();
            this.lblS4 = new System.Windows.Forms.Label();
            this.lblS3 = new System.Windows.Forms.Label();
            this.lblS2 = new System.Windows.Forms.Label();
            this.lblS1 = new System.Windows.Forms.Label();
            this.btnS3 = new System.Windows.Forms.PictureBox();
            this.btnS2 = new System.Windows.Forms.PictureBox();
            this.btnS4 = new System.Windows.Forms.PictureBox();
            this.btnS1 = new System.Windows.Forms.PictureBox();
            this.tabInhouse = new System.Windows.Forms.TabPage();
            this.btnInHouse_back = new System.Windows.Forms.PictureBox();
            this.lblInhouse = new System.Windows.Forms.Label();
            this.lblH1 = new System.Windows.Forms.Label();
            this.lblH3 = new System.Windows.Forms.Label();
            this.lblH2 = new System.Windows.Forms.Label();
            this.lblH4 = new System.Windows.Forms.Label();
            this.btnH3 = new System.Windows.Forms.PictureBox();
            this.btnH2 = new System.Windows.Forms.PictureBox();
            this.btnH4 = new System.Windows.Forms.PictureBox();
            this.btnH1 = new System.Windows.Forms.PictureBox();
            this.tabError = new System.Windows.Forms.TabPage();
            this.btnBack_err = new System.Windows.Forms.PictureBox();
            this.lbl_underContruction = new System.Windows.Forms.Label();
            this.tabS11_0 = new System.Windows.Forms.TabPage();
            this.labelWaitS11 = new System.Windows.Forms.Label();
            this.btnBack_s11_0 = new System.Windows.Forms.PictureBox();
            this.lbl_S11_0_3 = new System.Windows.Forms.Label();
            this.lbl_S11_0_4 = new System.Windows.Forms.Label();
            this.lbl_S11_0_2 = new System.Windows.Forms.Label();
            this.lbl_S11_0_1 = new System.Windows.Forms.Label();
            this.btnS11_0_A = new System.Windows.Forms.PictureBox();
            this.btnS11_0_B = new System.Windows.Forms.PictureBox();
            this.tabS11_1 = new System.Windows.Forms.TabPage();
            this.lbl_S11_1_or = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.textBoxFreqSpan = new System.Windows.Forms.TextBox();
            this.lbl_S11_1_6 = new System.Windows.Forms.Label();
            this.lbl_S11_1_5 = new System.Windows.Forms.Label();
            this.textBoxFreqCenter = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxFreqStop = new System.Windows.Forms.TextBox();
            this.lbl_S11_1_4 = new System.Windows.Forms.Label();
            this.lbl_S11_1_3 = new System.Windows.Forms.Label();
            this.textBoxFreqStart = new System.Windows.Forms.TextBox();
            this.lbl_S11_1_2 = new System.Windows.Forms.Label();
            this.lbl_S11_1_1 = new System.Windows.Forms.Label();
            this.btnBack_S11_1 = new System.Windows.Forms.PictureBox();
            this.btnS11_1go = new System.Windows.Forms.PictureBox();
            this.tabS11_2 = new System.Windows.Forms.TabPage();
            this.btnBack_S11_2 = new System.Windows.Forms.PictureBox();
            this.picturel5 = new System.Windows.Forms.PictureBox();
            this.picturel4 = new System.Windows.Forms.PictureBox();
            this.picturel3 = new System.Windows.Forms.PictureBox();
            this.picturel2 = new System.Windows.Forms.PictureBox();
            this.picturel1 = new System.Windows.Forms.PictureBox();
            this.picturel0 = new System.Windows.Forms.PictureBox();
            this.btnS11_2go = new System.Windows.Forms.PictureBox();
            this.lbl_S11_2_3 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.textBoxMK8 = new System.Windows.Forms.TextBox();
            this.lbl_S11_2_m8 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.textBoxMK4 = new System.Windows.Forms.TextBox();
            this.lbl_S11_2_m4 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.textBoxMK7 = new System.Windows.Forms.TextBox();
            this.lbl_S11_2_m7 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.textBoxMK3 = new System.Windows.Forms.TextBox();
            this.lbl_S11_2_m3 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.textBoxMK6 = new System.Windows.Forms.TextBox();
            this.lbl_S11_2_m6 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.textBoxMK2 = new System.Windows.Forms.TextBox();
            this.lbl_S11_2_m2 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.textBoxMK5 = new System.Windows.Forms.TextBox();
            this.lbl_S11_2_m5 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxMK1 = new System.Windows.Forms.TextBox();
            this.lbl_S11_2_m1 = new System.Windows.Forms.Label();
            this.lbl_S11_2_2 = new System.Windows.Forms.Label();
            this.lbl_S11_2_1 = new System.Windows.Forms.Label();
            this.tabS11_3 = new System.Windows.Forms.TabPage();
            this.btnBack_S11_3 = new System.Windows.Forms.PictureBox();
            this.labelscale_3a = new System.Windows.Forms.Label();
            this.textPhase = new System.Windows.Forms.TextBox();
            this.labelscale_3 = new System.Windows.Forms.Label();
            this.labelscale_1a = new System.Windows.Forms.Label();
            this.textDB = new System.Windows.Forms.TextBox();
            this.labelscale_1 = new System.Windows.Forms.Label();
            this.labelscale_2a = new System.Windows.Forms.Label();
            this.textSWR = new System.Windows.Forms.TextBox();
            this.labelscale_2 = new System.Windows.Forms.Label();
            this.lbl_S11_3_phase = new System.Windows.Forms.Label();
            this.lbl_S11_3_smith = new System.Windows.Forms.Label();
            this.lbl_S11_3_db = new System.Windows.Forms.Label();
            this.lbl_S11_3_swr = new System.Windows.Forms.Label();
            this.lbl_S11_3_2 = new System.Windows.Forms.Label();
            this.lbl_S11_3_1 = new System.Windows.Forms.Label();
            this.picturePHASEoff = new System.Windows.Forms.PictureBox();
            this.picturePHASEon = new System.Windows.Forms.PictureBox();
            this.pictureSMITHoff = new System.Windows.Forms.PictureBox();
            this.pictureSMITHon = new System.Windows.Forms.PictureBox();
            this.pictureLossdBoff = new System.Windows.Forms.PictureBox();
            this.pictureLossdBon = new System.Windows.Forms.PictureBox();
            this.picturSWRoff = new System.Windows.Forms.PictureBox();
            this.pictureSWRon = new System.Windows.Forms.PictureBox();
            this.btnS11_3go = new System.Windows.Forms.PictureBox();
            this.tabS11_4 = new System.Windows.Forms.TabPage();
            this.btnBack_S11_4 = new System.Windows.Forms.PictureBox();
            this.btnNoCalS11 = new System.Windows.Forms.PictureBox();
            this.lbl_MeasUncal = new System.Windows.Forms.Label();
            this.lbl_StartCal = new System.Windows.Forms.Label();
            this.lbl_S11_4_3 = new System.Windows.Forms.Label();
            this.lbl_S11_4_2 = new System.Windows.Forms.Label();
            this.lbl_S11_4_1 = new System.Windows.Forms.Label();
            this.btnCalS11 = new System.Windows.Forms.PictureBox();
            this.tabS21_0 = new System.Windows.Forms.TabPage();
            this.labelWaitS21 = new System.Windows.Forms.Label();
            this.btnBack_S21_0 = new System.Windows.Forms.PictureBox();
            this.lbl_S21_0_3 = new System.Windows.Forms.Label();
            this.lbl_S21_0_4 = new System.Windows.Forms.Label();
            this.lbl_S21_0_2 = new System.Windows.Forms.Label();
            this.lbl_S21_0_1 = new System.Windows.Forms.Label();
            this.btnS21_0_A = new System.Windows.Forms.PictureBox();
            this.btnS21_0_B = new System.Windows.Forms.PictureBox();
            this.tabS21_1 = new System.Windows.Forms.TabPage();
            this.btnBack_S21_1 = new System.Windows.Forms.PictureBox();
            this.lbl_S21_1_or = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.textBoxFreqSpan_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_1_6 = new System.Windows.Forms.Label();
            this.lbl_S21_1_5 = new System.Windows.Forms.Label();
            this.textBoxFreqCenter_s21 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxFreqStop_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_1_4 = new System.Windows.Forms.Label();
            this.lbl_S21_1_3 = new System.Windows.Forms.Label();
            this.textBoxFreqStart_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_1_2 = new System.Windows.Forms.Label();
            this.lbl_S21_1_1 = new System.Windows.Forms.Label();
            this.btnS21_1go = new System.Windows.Forms.PictureBox();
            this.tabS21_2 = new System.Windows.Forms.TabPage();
            this.btnBack_S21_2 = new System.Windows.Forms.PictureBox();
            this.lbl_S21_2_1 = new System.Windows.Forms.Label();
            this.lbl_S21_2_3 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.textBoxMK8_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_2_m8 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.textBoxMK4_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_2_m4 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.textBoxMK7_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_2_m7 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.textBoxMK3_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_2_m3 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.textBoxMK6_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_2_m6 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.textBoxMK2_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_2_m2 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.textBoxMK5_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_2_m5 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.textBoxMK1_s21 = new System.Windows.Forms.TextBox();
            this.lbl_S21_2_m1 = new System.Windows.Forms.Label();
            this.lbl_S21_2_2 = new System.Windows.Forms.Label();
            this.picturel5_s21 = new System.Windows.Forms.PictureBox();
            this.picturel4_s21 = new System.Windows.Forms.PictureBox();
            this.picturel3_s21 = new System.Windows.Forms.PictureBox();
            this.picturel2_s21 = new System.Windows.Forms.PictureBox();
            this.picturel1_s21 = new System.Windows.Forms.PictureBox();
            this.picturel0_s21 = new System.Windows.Forms.PictureBox();
            this.btnS21_2go = new System.Windows.Forms.PictureBox();
            this.tabS21_3 = new System.Windows.Forms.TabPage();
            this.lbl_S21_3_3 = new System.Windows.Forms.Label();
            this.lbl_S21_3_1 = new System.Windows.Forms.Label();
            this.labelscale_3c = new System.Windows.Forms.Label();
            this.textAttDB_s21 = new System.Windows.Forms.TextBox();
            this.labelscale_3b = new System.Windows.Forms.Label();
            this.labelscale_1c = new System.Windows.Forms.Label();
            this.textDB_s21 = new System.Windows.Forms.TextBox();
            this.labelscale_1b = new System.Windows.Forms.Label();
            this.labelscale_2c = new System.Windows.Forms.Label();
            this.textSWR_s21 = new System.Windows.Forms.TextBox();
            this.labelscale_2b = new System.Windows.Forms.Label();
            this.lbl_S21_3_AttdB = new System.Windows.Forms.Label();
            this.lbl_S21_3_db = new System.Windows.Forms.Label();
            this.lbl_S21_3_swr = new System.Windows.Forms.Label();
            this.lbl_S21_3_2 = new System.Windows.Forms.Label();
            this.btnBack_S21_3 = new System.Windows.Forms.PictureBox();
            this.pictureDBoff2 = new System.Windows.Forms.PictureBox();
            this.pictureDBon2 = new System.Windows.Forms.PictureBox();
            this.pictureLossdBoff2 = new System.Windows.Forms.PictureBox();
            this.pictureLossdBon2 = new System.Windows.Forms.PictureBox();
            this.pictureSWRoff2 = new System.Windows.Forms.PictureBox();
            this.pictureSWRon2 = new System.Windows.Forms.PictureBox();
            this.btnS21_3go = new System.Windows.Forms.PictureBox();
            this.tabS21_4 = new System.Windows.Forms.TabPage();
            this.btnBack_S21_4 = new System.Windows.Forms.PictureBox();
            this.btnNoCalS21 = new System.Windows.Forms.PictureBox();
            this.lbl_MeasUncal2 = new System.Windows.Forms.Label();
            this.lbl_StartCal2 = new System.Windows.Forms.Label();
            this.lbl_S21_4_3 = new System.Windows.Forms.Label();
            this.lbl_S21_4_2 = new System.Windows.Forms.Label();
            this.lbl_S21_4_1 = new System.Windows.Forms.Label();
            this.btnCalS21 = new System.Windows.Forms.PictureBox();
            this.CALS11 = new System.Windows.Forms.TabPage();
            this.imageCalS11 = new System.Windows.Forms.PictureBox();
            this.btnBack_S11 = new System.Windows.Forms.PictureBox();
            this.lbl_CalS11Done = new System.Windows.Forms.Label();
            this.lblCals11 = new System.Windows.Forms.Label();
            this.lblCalS11_D = new System.Windows.Forms.Label();
            this.lblCalS11_C = new System.Windows.Forms.Label();
            this.lblCalS11_B = new System.Windows.Forms.Label();
            this.lblCalS11_A = new System.Windows.Forms.Label();
            this.lblCals11_0 = new System.Windows.Forms.Label();
            this.btn_calS11_4 = new System.Windows.Forms.PictureBox();
            this.btn_calS11_3 = new System.Windows.Forms.PictureBox();
            this.btn_calS11_2 = new System.Windows.Forms.PictureBox();
            this.btn_calS11_1 = new System.Windows.Forms.PictureBox();
            this.CALS21 = new System.Windows.Forms.TabPage();
            this.imageCalS21 = new System.Windows.Forms.PictureBox();
            this.labelCalS21Done = new System.Windows.Forms.Label();
            this.labelCal21_0 = new System.Windows.Forms.Label();
            this.labelCal21_2 = new System.Windows.Forms.Label();
            this.labelCal21 = new System.Windows.Forms.Label();
            this.btnBack_S21 = new System.Windows.Forms.PictureBox();
            this.btn_calS21_2 = new System.Windows.Forms.PictureBox();
            this.tabDTF = new System.Windows.Forms.TabPage();
            this.labelWaitDTF = new System.Windows.Forms.Label();
            this.comboVFlist = new System.Windows.Forms.ComboBox();
            this.lblDTF_4 = new System.Windows.Forms.Label();
            this.lblDTF_3 = new System.Windows.Forms.Label();
            this.txtRange = new System.Windows.Forms.TextBox();
            this.lblDTF_2 = new System.Windows.Forms.Label();
            this.lblDTF_1 = new System.Windows.Forms.Label();
            this.txtDielectric = new System.Windows.Forms.TextBox();
            this.lblDTF_or = new System.Windows.Forms.Label();
            this.lblDTF_0 = new System.Windows.Forms.Label();
            this.btnBack_DTF = new System.Windows.Forms.PictureBox();
            this.btnGo_DTF = new System.Windows.Forms.PictureBox();
            this.GPS_1 = new System.Windows.Forms.TabPage();
            this.labelWaitGPSA = new System.Windows.Forms.Label();
            this.btnKeyboard = new System.Windows.Forms.PictureBox();
            this.btnBack_GPSA = new System.Windows.Forms.PictureBox();
            this.btnNextGPSA = new System.Windows.Forms.PictureBox();
            this.txtCompany = new System.Windows.Forms.TextBox();
            this.lblGPSA_4 = new System.Windows.Forms.Label();
            this.txtOperator = new System.Windows.Forms.TextBox();
            this.lblGPSA_3 = new System.Windows.Forms.Label();
            this.txtAntenna = new System.Windows.Forms.TextBox();
            this.lblGPSA_2 = new System.Windows.Forms.Label();
            this.lblGPSA_5 = new System.Windows.Forms.Label();
            this.txtPowerGPS = new System.Windows.Forms.TextBox();
            this.lblGPSA_1 = new System.Windows.Forms.Label();
            this.lblGPSA_0 = new System.Windows.Forms.Label();
            this.GPS_2 = new System.Windows.Forms.TabPage();
            this.btnBack_GPSA_b = new System.Windows.Forms.PictureBox();
            this.btnStartGPSA = new System.Windows.Forms.PictureBox();
            this.lblGPSA_b_4 = new System.Windows.Forms.Label();
            this.lblGPSA_b_3 = new System.Windows.Forms.Label();
            this.lbl_gpsa_sec = new System.Windows.Forms.Label();
            this.txtGPSAsec = new System.Windows.Forms.TextBox();
            this.lblGPSA_b_2 = new System.Windows.Forms.Label();
            this.lbl_gpsa_min = new System.Windows.Forms.Label();
            this.txtGPSAmin = new System.Windows.Forms.TextBox();
            this.lblGPSA_b_1 = new System.Windows.Forms.Label();
            this.lblGPSA_b_0 = new System.Windows.Forms.Label();
            this.SpecAna = new System.Windows.Forms.TabPage();
            this.lbl_SpecAn_0 = new System.Windows.Forms.Label();
            this.lbl_SpecAn_3b = new System.Windows.Forms.Label();
            this.txtMinLev = new System.Windows.Forms.TextBox();
            this.txtNPoint = new System.Windows.Forms.TextBox();
            this.lbl_SpecAn_2b = new System.Windows.Forms.Label();
            this.txtMaxLev = new System.Windows.Forms.TextBox();
            this.lbl_SpecAn_3 = new System.Windows.Forms.Label();
            this.lbl_SpecAn_1 = new System.Windows.Forms.Label();
            this.lbl_SpecAn_2 = new System.Windows.Forms.Label();
            this.btnBack_SpecAn = new System.Windows.Forms.PictureBox();
            this.btnNext_SpecAn = new System.Windows.Forms.PictureBox();
            this.tabGPSmap1 = new System.Windows.Forms.TabPage();
            this.labelWaitGPSM = new System.Windows.Forms.Label();
            this.lblGPSm1_5 = new System.Windows.Forms.Label();
            this.lblGPSm1_4 = new System.Windows.Forms.Label();
            this.lblGPSm1_0 = new System.Windows.Forms.Label();
            this.txtVolt_GPSmap = new System.Windows.Forms.TextBox();
            this.lblGPSm1_3 = new System.Windows.Forms.Label();
            this.lblGPSm1_1 = new System.Windows.Forms.Label();
            this.lblGPSm1_2 = new System.Windows.Forms.Label();
            this.btnBack_GPSmap1 = new System.Windows.Forms.PictureBox();
            this.btnNext_GPSmap2 = new System.Windows.Forms.PictureBox();
            this.tabGPSmap2 = new System.Windows.Forms.TabPage();
            this.lblGPSm2_5 = new System.Windows.Forms.Label();
            this.lblGPSm2_3b = new System.Windows.Forms.Label();
            this.lblGPSm2_2b = new System.Windows.Forms.Label();
            this.lblGPSm2_1b = new System.Windows.Forms.Label();
            this.txtFreqGPSmap2 = new System.Windows.Forms.TextBox();
            this.txtMinGPSm = new System.Windows.Forms.TextBox();
            this.lblGPSm2_4 = new System.Windows.Forms.Label();
            this.lblGPSm2_0 = new System.Windows.Forms.Label();
            this.txtSecGPSm = new System.Windows.Forms.TextBox();
            this.lblGPSm2_3 = new System.Windows.Forms.Label();
            this.lblGPSm2_1 = new System.Windows.Forms.Label();
            this.lblGPSm2_2 = new System.Windows.Forms.Label();
            this.GO_GPSmap = new System.Windows.Forms.PictureBox();
            this.btnBack_GPSmap2 = new System.Windows.Forms.PictureBox();
            this.lbl_pm0 = new System.Windows.Forms.TabPage();
            this.labelWaitPM = new System.Windows.Forms.Label();
            this.btnBack_PM0 = new System.Windows.Forms.PictureBox();
            this.lbl_pm0_b = new System.Windows.Forms.Label();
            this.lbl_pm0_c = new System.Windows.Forms.Label();
            this.lbl_pm0_a = new System.Windows.Forms.Label();
            this.lbl_pm0_0 = new System.Windows.Forms.Label();
            this.btnLoadPreset_PM = new System.Windows.Forms.PictureBox();
            this.btnGO_PM0 = new System.Windows.Forms.PictureBox();
            this.tabPM_1 = new System.Windows.Forms.TabPage();
            this.btnBack_PM1 = new System.Windows.Forms.PictureBox();
            this.btnNext_PM1 = new System.Windows.Forms.PictureBox();
            this.lbl_pmmhz = new System.Windows.Forms.Label();
            this.txt_freqPM = new System.Windows.Forms.TextBox();
            this.lbl_pm1_b = new System.Windows.Forms.Label();
            this.lbl_timediv = new System.Windows.Forms.Label();
            this.txtPM_time = new System.Windows.Forms.TextBox();
            this.lbl_pmscale_c = new System.Windows.Forms.Label();
            this.lbl_pm1_e = new System.Windows.Forms.Label();
            this.lbl_pmwatt = new System.Windows.Forms.Label();
            this.txtPM_Watt = new System.Windows.Forms.TextBox();
            this.lbl_pmscale_a = new System.Windows.Forms.Label();
            this.lbl_pmdbm = new System.Windows.Forms.Label();
            this.txtPM_dBm = new System.Windows.Forms.TextBox();
            this.lbl_pmscale_b = new System.Windows.Forms.Label();
            this.lbl_pm1_c = new System.Windows.Forms.Label();
            this.lbl_pm1_d = new System.Windows.Forms.Label();
            this.lbl_pm1_0 = new System.Windows.Forms.Label();
            this.check_dBm = new System.Windows.Forms.PictureBox();
            this.check_Watt = new System.Windows.Forms.PictureBox();
            this.tabPM_2 = new System.Windows.Forms.TabPage();
            this.txt_TrigDir = new System.Windows.Forms.TextBox();
            this.lbl_pm2_l = new System.Windows.Forms.Label();
            this.lbl_pm2_m = new System.Windows.Forms.Label();
            this.txt_trigLev = new System.Windows.Forms.TextBox();
            this.lbl_pm2_i = new System.Windows.Forms.Label();
            this.lbl_pm2_d = new System.Windows.Forms.Label();
            this.lbl_pm2_h = new System.Windows.Forms.Label();
            this.lbl_pm2_f = new System.Windows.Forms.Label();
            this.lbl_pm2_g = new System.Windows.Forms.Label();
            this.lbl_pm2_a = new System.Windows.Forms.Label();
            this.lbl_pm2_e = new System.Windows.Forms.Label();
            this.lbl_pm2_b = new System.Windows.Forms.Label();
            this.lbl_pm2_c = new System.Windows.Forms.Label();
            this.lbl_pm2_0 = new System.Windows.Forms.Label();
            this.check_Min = new System.Windows.Forms.PictureBox();
            this.check_Normal = new System.Windows.Forms.PictureBox();
            this.check_Single = new System.Windows.Forms.PictureBox();
            this.check_Continue = new System.Windows.Forms.PictureBox();
            this.check_peak = new System.Windows.Forms.PictureBox();
            this.check_Avg = new System.Windows.Forms.PictureBox();
            this.btnBack_PM2 = new System.Windows.Forms.PictureBox();
            this.btnNext_PM2 = new System.Windows.Forms.PictureBox();
            this.tabPM_3 = new System.Windows.Forms.TabPage();
            this.btnBack_PM3 = new System.Windows.Forms.PictureBox();
            this.lbl_pm3_f = new System.Windows.Forms.Label();
            this.lbl_pm_dB = new System.Windows.Forms.Label();
            this.txt_PMoffset = new System.Windows.Forms.TextBox();
            this.lbl_pm3_e = new System.Windows.Forms.Label();
            this.lbl_pm3_d = new System.Windows.Forms.Label();
            this.lbl_pm3_a = new System.Windows.Forms.Label();
            this.lbl_pm3_b = new System.Windows.Forms.Label();
            this.lbl_pm3_c = new System.Windows.Forms.Label();
            this.lbl_pm3_0 = new System.Windows.Forms.Label();
            this.btnGOPM = new System.Windows.Forms.PictureBox();
            this.check_PMMC = new System.Windows.Forms.PictureBox();
            this.check_PMProtecs = new System.Windows.Forms.PictureBox();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.labelINFO = new System.Windows.Forms.Label();
            this.labelErr = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelCMD = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureClose = new System.Windows.Forms.PictureBox();
            this.pictureHome = new System.Windows.Forms.PictureBox();
            this.pictureExit = new System.Windows.Forms.PictureBox();
            this.timer_blink = new System.Windows.Forms.Timer(this.components);
            this.btn_PHASE_r = new VectorAssistant.CustomButton();
            this.btn_PHASE_l = new VectorAssistant.CustomButton();
            this.btn_DB_r = new VectorAssistant.CustomButton();
            this.btn_DB_l = new VectorAssistant.CustomButton();
            this.btn_SWR_r = new VectorAssistant.CustomButton();
            this.btn_SWR_l = new VectorAssistant.CustomButton();
            this.btn_AttdB_r2 = new VectorAssistant.CustomButton();
            this.btn_AttdB_l2 = new VectorAssistant.CustomButton();
            this.btn_DB_r2 = new VectorAssistant.CustomButton();
            this.btn_DB_l2 = new VectorAssistant.CustomButton();
            this.btn_SWR_r2 = new VectorAssistant.CustomButton();
            this.btn_SWR_l2 = new VectorAssistant.CustomButton();
            this.btn_gpsa1_r = new VectorAssistant.CustomButton();
            this.btn_gpsa1_l = new VectorAssistant.CustomButton();
            this.btn_gpsa3_r = new VectorAssistant.CustomButton();
            this.btn_gpsa3_l = new VectorAssistant.CustomButton();
            this.btn_gpsa2_r = new VectorAssistant.CustomButton();
            this.btn_gpsa2_l = new VectorAssistant.CustomButton();
            this.btn_minlev_r = new VectorAssistant.CustomButton();
            this.btn_minlev_l = new VectorAssistant.CustomButton();
            this.btn_point_r = new VectorAssistant.CustomButton();
            this.btn_point_l = new VectorAssistant.CustomButton();
            this.btn_maxlev_r = new VectorAssistant.CustomButton();
            this.btn_maxlev_l = new VectorAssistant.CustomButton();
            this.btn_Volt_r = new VectorAssistant.CustomButton();
            this.btn_Volt_l = new VectorAssistant.CustomButton();
            this.btn_Min_GPSm_r = new VectorAssistant.CustomButton();
            this.btn_Min_GPSm_l = new VectorAssistant.CustomButton();
            this.btn_Sec_GPSm_r = new VectorAssistant.CustomButton();
            this.btn_Sec_GPSm_l = new VectorAssistant.CustomButton();
            this.btn_time_r = new VectorAssistant.CustomButton();
            this.btn_time_l = new VectorAssistant.CustomButton();
            this.btn_Watt_r = new VectorAssistant.CustomButton();
            this.btn_Watt_l = new VectorAssistant.CustomButton();
            this.btn_dBm_r = new VectorAssistant.CustomButton();
            this.btn_dBm_l = new VectorAssistant.CustomButton();
            this.btn_trigdir_r = new VectorAssistant.CustomButton();
            this.btn_trigdir_l = new VectorAssistant.CustomButton();
            this.btn_triglev_r = new VectorAssistant.CustomButton();
            this.btn_triglev_l = new VectorAssistant.CustomButton();
            this.btn_offsetPM_r = new VectorAssistant.CustomButton();
            this.btn_offsetPM_l = new VectorAssistant.CustomButton();
            this.contextMenuStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tabPage.SuspendLayout();
            this.tabInit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnI6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnI1)).BeginInit();
            this.tabAntennas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnAntenna_back)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnA1)).BeginInit();
            this.tabFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFilter_back)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnF3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnF2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnF1)).BeginInit();
            this.tabCable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnCable_back)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnC2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnC1)).BeginInit();
            this.tabSpectrum.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSpectrum_back)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS1)).BeginInit();
            this.tabInhouse.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnInHouse_back)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnH3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnH2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnH4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnH1)).BeginInit();
            this.tabError.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_err)).BeginInit();
            this.tabS11_0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_s11_0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_0_A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_0_B)).BeginInit();
            this.tabS11_1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_1go)).BeginInit();
            this.tabS11_2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_2go)).BeginInit();
            this.tabS11_3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11_3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturePHASEoff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturePHASEon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSMITHoff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSMITHon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLossdBoff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLossdBon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturSWRoff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSWRon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS11_3go)).BeginInit();
            this.tabS11_4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11_4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNoCalS11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCalS11)).BeginInit();
            this.tabS21_0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_0_A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_0_B)).BeginInit();
            this.tabS21_1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_1go)).BeginInit();
            this.tabS21_2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel5_s21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel4_s21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel3_s21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel2_s21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel1_s21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturel0_s21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_2go)).BeginInit();
            this.tabS21_3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureDBoff2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureDBon2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLossdBoff2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLossdBon2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSWRoff2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSWRon2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnS21_3go)).BeginInit();
            this.tabS21_4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21_4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNoCalS21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCalS21)).BeginInit();
            this.CALS11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageCalS11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS11_4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS11_3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS11_2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS11_1)).BeginInit();
            this.CALS21.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageCalS21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_S21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_calS21_2)).BeginInit();
            this.tabDTF.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_DTF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGo_DTF)).BeginInit();
            this.GPS_1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnKeyboard)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_GPSA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNextGPSA)).BeginInit();
            this.GPS_2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_GPSA_b)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnStartGPSA)).BeginInit();
            this.SpecAna.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_SpecAn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext_SpecAn)).BeginInit();
            this.tabGPSmap1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_GPSmap1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext_GPSmap2)).BeginInit();
            this.tabGPSmap2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GO_GPSmap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_GPSmap2)).BeginInit();
            this.lbl_pm0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_PM0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLoadPreset_PM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGO_PM0)).BeginInit();
            this.tabPM_1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_PM1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext_PM1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_dBm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Watt)).BeginInit();
            this.tabPM_2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.check_Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Normal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Single)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Continue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_peak)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_Avg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_PM2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext_PM2)).BeginInit();
            this.tabPM_3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBack_PM3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnGOPM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_PMMC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.check_PMProtecs)).BeginInit();
            this.panelTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelCMD.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHome)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureExit)).BeginInit();
            this.SuspendLayout();
            // 
            // SWname
            // 
            this.SWname.AutoSize = true;
            this.SWname.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SWname.Location = new System.Drawing.Point(176, 25);
            this.SWname.Name = "SWname";
            this.SWname.Size = new System.Drawing.Size(233, 25);
            this.SWname.TabIndex = 1;
            this.SWname.Text = "Quick Start Assistant";
            // 
            // Menu1
            // 
            this.Menu1.Name = "Menu1";
            this.Menu1.Size = new System.Drawing.Size(61, 4);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(161, 29);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(100, 23);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(730, 24);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.eNGToolStripMenuItem,
            this.gERToolStripMenuItem,
            this.eSPToolStripMenuItem,
            this.fRAToolStripMenuItem,
            this.iTAToolStripMenuItem,
            this.cHIToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
            this.languageToolStripMenuItem.Text = "Language";
            // 
            // eNGToolStripMenuItem
            // 
            this.eNGToolStripMenuItem.Checked = true;
            this.eNGToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.eNGToolStripMenuItem.Name = "eNGToolStripMenuItem";
            this.eNGToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.eNGToolStripMenuItem.Text = langDef;
            this.eNGToolStripMenuItem.Click += new System.EventHandler(this.eNGToolStripMenuItem_Click);
            // 
            // gERToolStripMenuItem
            // 
            this.gERToolStripMenuItem.Name = "gERToolStripMenuItem";
            this.gERToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.gERToolStripMenuItem.Text = "GER";
            this.gERToolStripMenuItem.Click += new System.EventHandler(this.gERToolStripMenuItem_Click);
            // 
            // eSPToolStripMenuItem
            // 
            this.eSPToolStripMenuItem.Name = "eSPToolStripMenuItem";
            this.eSPToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.eSPToolStripMenuItem.Text = "ESP";
            this.eSPToolStripMenuItem.Click += new System.EventHandler(this.eSPToolStripMenuItem_Click);
            // 
            // fRAToolStripMenuItem
            // 
            this.fRAToolStripMenuItem.Name = "fRAToolStripMenuItem";
            this.fRAToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.fRAToolStripMenuItem.Text = "FRA";
            this.fRAToolStripMenuItem.Click += new System.EventHandler(this.fRAToolStripMenuItem_Click);
            // 
            // iTAToolStripMenuItem
            // 
            this.iTAToolStripMenuItem.Name = "iTAToolStripMenuItem";
            this.iTAToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.iTAToolStripMenuItem.Text = "ITA";
            this.iTAToolStripMenuItem.Click += new System.EventHandler(this.iTAToolStripMenuItem_Click);
            // 
            // cHIToolStripMenuItem
            // 
            this.cHIToolStripMenuItem.Name = "cHIToolStripMenuItem";
            this.cHIToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.cHIToolStripMenuItem.Text = "CHI";
            this.cHIToolStripMenuItem.Click += new System.EventHandler(this.cHIToolStripMenuItem_Click);


            // 
            // tabPage
            // 
            this.tabPage.Controls.Add(this.tabInit);
            this.tabPage.Controls.Add(this.tabAntennas);
            this.tabPage.Controls.Add(this.tabFilter);
            this.tabPage.Controls.Add(this.tabCable);
            this.tabPage.Controls.Add(this.tabSpectrum);
            this.tabPage.Controls.Add(this.tabInhouse);
            this.tabPage.Controls.Add(this.tabError);
            this.tabPage.Controls.Add(this.tabS11_0);
            this.tabPage.Controls.Add(this.tabS11_1);
            this.tabPage.Controls.Add(this.tabS11_2);
            this.tabPage.Controls.Add(this.tabS11_3);
            this.tabPage.Controls.Add(this.tabS11_4);
            this.tabPage.Controls.Add(this.tabS21_0);
            this.tabPage.Controls.Add(this.tabS21_1);
            this.tabPage.Controls.Add(this.tabS21_2);
            this.tabPage.Controls.Add(this.tabS21_3);
            this.tabPage.Controls.Add(this.tabS21_4);
            this.tabPage.Controls.Add(this.CALS11);
            this.tabPage.Controls.Add(this.CALS21);
            this.tabPage.Controls.Add(this.tabDTF);
            this.tabPage.Controls.Add(this.GPS_1);
            this.tabPage.Controls.Add(this.GPS_2);
            this.tabPage.Controls.Add(this.SpecAna);
            this.tabPage.Controls.Add(this.tabGPSmap1);
            this.tabPage.Controls.Add(this.tabGPSmap2);
            this.tabPage.Controls.Add(this.lbl_pm0);
            this.tabPage.Controls.Add(this.tabPM_1);
            this.tabPage.Controls.Add(this.tabPM_2);
            this.tabPage.Controls.Add(this.tabPM_3);
            this.tabPage.Location = new System.Drawing.Point(3, 92);
            this.tabPage.Name = "tabPage";
            this.tabPage.SelectedIndex = 0;
            this.tabPage.Size = new System.Drawing.Size(720, 350);
            this.tabPage.TabIndex = 17;
            this.tabPage.SelectedIndexChanged += new System.EventHandler(this.tabPage_SelectedIndexChanged);
            // 
            // tabInit
            // 
            this.tabInit.Controls.Add(this.lblI6);
            this.tabInit.Controls.Add(this.lblI5);
            this.tabInit.Controls.Add(this.lblI4);
            this.tabInit.Controls.Add(this.lblI3);
            this.tabInit.Controls.Add(this.lblI2);
            this.tabInit.Controls.Add(this.lblI1);
            this.tabInit.Controls.Add(this.btnI6);
            this.tabInit.Controls.Add(this.btnI3);
            this.tabInit.Controls.Add(this.btnI5);
            this.tabInit.Controls.Add(this.btnI2);
            this.tabInit.Controls.Add(this.btnI4);
            this.tabInit.Controls.Add(this.btnI1);
            this.tabInit.Location = new System.Drawing.Point(4, 22);
            this.tabInit.Name = "tabInit";
            this.tabInit.Size = new System.Drawing.Size(712, 324);
            this.tabInit.TabIndex = 12;
            this.tabInit.Text = "tabInit";
            this.tabInit.UseVisualStyleBackColor = true;
            // 
            // lblI6
            // 
            this.lblI6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblI6.Location = new System.Drawing.Point(483, 253);
            this.lblI6.Name = "lblI6";
            this.lblI6.Size = new System.Drawing.Size(141, 18);
            this.lblI6.TabIndex = 11;
            this.lblI6.Text = "Gebaudefunk";
            this.lblI6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblI6.Click += new System.EventHandler(this.lblI6_Click);
            this.lblI6.MouseEnter += new System.EventHandler(this.lblI6_MouseEnter);
            // 
            // lblI5
            // 
            this.lblI5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblI5.Location = new System.Drawing.Point(289, 253);
            this.lblI5.Name = "lblI5";
            this.lblI5.Size = new System.Drawing.Size(140, 18);
            this.lblI5.TabIndex = 10;
            this.lblI5.Text = "Sendeleistung";
            this.lblI5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblI5.Click += new System.EventHandler(this.lblI5_Click);
            this.lblI5.MouseEnter += new System.EventHandler(this.lblI5_MouseEnter);
            // 
            // lblI4
            // 
            this.lblI4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblI4.Location = new System.Drawing.Point(91, 253);
            this.lblI4.Name = "lblI4";
            this.lblI4.Size = new System.Drawing.Size(142, 18);
            this.lblI4.TabIndex = 9;
            this.lblI4.Text = "Spektrum";
            this.lblI4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblI4.Click += new System.EventHandler(this.lblI4_Click);
            this.lblI4.MouseEnter += new System.EventHandler(this.lblI4_MouseEnter);
            // 
            // lblI3
            // 
            this.lblI3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblI3.Location = new System.Drawing.Point(480, 123);
            this.lblI3.Name = "lblI3";
            this.lblI3.Size = new System.Drawing.Size(144, 18);
            this.lblI3.TabIndex = 8;
            this.lblI3.Text = "Kabel";
            this.lblI3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblI3.Click += new System.EventHandler(this.lblI3_Click);
            this.lblI3.MouseEnter += new System.EventHandler(this.lblI3_MouseEnter);
            // 
            // lblI2
            // 
            this.lblI2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblI2.Location = new System.Drawing.Point(286, 123);
            this.lblI2.Name = "lblI2";
            this.lblI2.Size = new System.Drawing.Size(143, 18);
            this.lblI2.TabIndex = 7;
            this.lblI2.Text = "Filter/Koppler";
            this.lblI2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblI2.Click += new System.EventHandler(this.lblI2_Click);
            this.lblI2.MouseEnter += new System.EventHandler(this.lblI2_MouseEnter);
            // 
            // lblI1
            // 
            this.lblI1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblI1.Location = new System.Drawing.Point(88, 123);
            this.lblI1.Name = "lblI1";
            this.lblI1.Size = new System.Drawing.Size(145, 18);
            this.lblI1.TabIndex = 6;
            this.lblI1.Text = "Antennen";
            this.lblI1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblI1.Click += new System.EventHandler(this.lblI1_Click);
            this.lblI1.MouseEnter += new System.EventHandler(this.lblI1_MouseEnter);
            // 
            // btnI6
            // 
            this.btnI6.Location = new System.Drawing.Point(470, 173);
            this.btnI6.Name = "btnI6";
            this.btnI6.Size = new System.Drawing.Size(166, 107);
            this.btnI6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnI6.TabIndex = 5;
            this.btnI6.TabStop = false;
            this.btnI6.Click += new System.EventHandler(this.btnI6_Click);
            this.btnI6.MouseEnter += new System.EventHandler(this.btnI6_MouseEnter);
            this.btnI6.MouseLeave += new System.EventHandler(this.btnI6_MouseLeave);
            // 
            // btnI3
            // 
            this.btnI3.Location = new System.Drawing.Point(470, 45);
            this.btnI3.Name = "btnI3";
            this.btnI3.Size = new System.Drawing.Size(166, 107);
            this.btnI3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnI3.TabIndex = 4;
            this.btnI3.TabStop = false;
            this.btnI3.Click += new System.EventHandler(this.btnI3_Click);
            this.btnI3.MouseEnter += new System.EventHandler(this.btnI3_MouseEnter);
            this.btnI3.MouseLeave += new System.EventHandler(this.btnI3_MouseLeave);
            // 
            // btnI5
            // 
            this.btnI5.Location = new System.Drawing.Point(274, 173);
            this.btnI5.Name = "btnI5";
            this.btnI5.Size = new System.Drawing.Size(166, 107);
            this.btnI5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnI5.TabIndex = 3;
            this.btnI5.TabStop = false;
            this.btnI5.Click += new System.EventHandler(this.btnI5_Click);
            this.btnI5.MouseEnter += new System.EventHandler(this.btnI5_MouseEnter);
            this.btnI5.MouseLeave += new System.EventHandler(this.btnI5_MouseLeave);
            // 
            // btnI2
            // 
            this.btnI2.Location = new System.Drawing.Point(274, 45);
            this.btnI2.Name = "btnI2";
            this.btnI2.Size = new System.Drawing.Size(166, 107);
            this.btnI2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnI2.TabIndex = 2;
            this.btnI2.TabStop = false;
            this.btnI2.Click += new System.EventHandler(this.btnI2_Click);
            this.btnI2.MouseEnter += new System.EventHandler(this.btnI2_MouseEnter);
            this.btnI2.MouseLeave += new System.EventHandler(this.btnI2_MouseLeave);
            // 
            // btnI4
            // 
            this.btnI4.Location = new System.Drawing.Point(77, 173);
            this.btnI4.Name = "btnI4";
            this.btnI4.Size = new System.Drawing.Size(166, 107);
            this.btnI4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnI4.TabIndex = 1;
            this.btnI4.TabStop = false;
            this.btnI4.Click += new System.EventHandler(this.btnI4_Click);
            this.btnI4.MouseEnter += new System.EventHandler(this.btnI4_MouseEnter);
            this.btnI4.MouseLeave += new System.EventHandler(this.btnI4_MouseLeave);
            // 
            // btnI1
            // 
            this.btnI1.Location = new System.Drawing.Point(77, 45);
            this.btnI1.Name = "btnI1";
            this.btnI1.Size = new System.Drawing.Size(166, 107);
            this.btnI1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnI1.TabIndex = 0;
            this.btnI1.TabStop = false;
            this.btnI1.Click += new System.EventHandler(this.btnI1_Click);
            this.btnI1.MouseEnter += new System.EventHandler(this.btnI1_MouseEnter);
            this.btnI1.MouseLeave += new System.EventHandler(this.btnI1_MouseLeave);
            // 
            // tabAntennas
            // 
            this.tabAntennas.Controls.Add(this.btnAntenna_back);
            this.tabAntennas.Controls.Add(this.lblAntenna);
            this.tabAntennas.Controls.Add(this.lblA5);
            this.tabAntennas.Controls.Add(this.lblA4);
            this.tabAntennas.Controls.Add(this.lblA3);
            this.tabAntennas.Controls.Add(this.lblA2);
            this.tabAntennas.Controls.Add(this.lblA1);
            this.tabAntennas.Controls.Add(this.btnA3);
            this.tabAntennas.Controls.Add(this.btnA5);
            this.tabAntennas.Controls.Add(this.btnA2);
            this.tabAntennas.Controls.Add(this.btnA4);
            this.tabAntennas.Controls.Add(this.btnA1);
            this.tabAntennas.Location = new System.Drawing.Point(4, 22);
            this.tabAntennas.Name = "tabAntennas";
            this.tabAntennas.Size = new System.Drawing.Size(712, 324);
            this.tabAntennas.TabIndex = 13;
            this.tabAntennas.Text = "tabAntennas";
            this.tabAntennas.UseVisualStyleBackColor = true;
            // 
            // btnAntenna_back
            // 
            this.btnAntenna_back.Image = Resource1.Back;
            this.btnAntenna_back.Location = new System.Drawing.Point(557, 245);
            this.btnAntenna_back.Name = "btnAntenna_back";
            this.btnAntenna_back.Size = new System.Drawing.Size(76, 49);
            this.btnAntenna_back.TabIndex = 25;
            this.btnAntenna_back.TabStop = false;
            this.btnAntenna_back.Click += new System.EventHandler(this.btnAntenna_back_Click);
            // 
            // lblAntenna
            // 
            this.lblAntenna.AutoSize = true;
            this.lblAntenna.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAntenna.Location = new System.Drawing.Point(10, 8);
            this.lblAntenna.Name = "lblAntenna";
            this.lblAntenna.Size = new System.Drawing.Size(111, 25);
            this.lblAntenna.TabIndex = 23;
            this.lblAntenna.Text = "Antennas";
            // 
            // lblA5
            // 
            this.lblA5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblA5.Location = new System.Drawing.Point(279, 236);
            this.lblA5.Name = "lblA5";
            this.lblA5.Size = new System.Drawing.Size(155, 38);
            this.lblA5.TabIndex = 22;
            this.lblA5.Text = "label10";
            this.lblA5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblA5.Click += new System.EventHandler(this.lblA5_Click);
            this.lblA5.MouseEnter += new System.EventHandler(this.lblA5_MouseEnter);
            // 
            // lblA4
            // 
            this.lblA4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblA4.Location = new System.Drawing.Point(91, 253);
            this.lblA4.Name = "lblA4";
            this.lblA4.Size = new System.Drawing.Size(142, 18);
            this.lblA4.TabIndex = 21;
            this.lblA4.Text = "label10";
            this.lblA4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblA4.Click += new System.EventHandler(this.lblA4_Click);
            this.lblA4.MouseEnter += new System.EventHandler(this.lblA4_MouseEnter);
            // 
            // lblA3
            // 
            this.lblA3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblA3.Location = new System.Drawing.Point(480, 123);
            this.lblA3.Name = "lblA3";
            this.lblA3.Size = new System.Drawing.Size(144, 18);
            this.lblA3.TabIndex = 20;
            this.lblA3.Text = "label10";
            this.lblA3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblA3.Click += new System.EventHandler(this.lblA3_Click);
            this.lblA3.MouseEnter += new System.EventHandler(this.lblA3_MouseEnter);
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
            this.InitializeComponentPart6();
        }
    }
}
