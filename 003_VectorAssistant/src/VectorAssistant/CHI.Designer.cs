namespace VectorAssistant {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CHI {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CHI() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VectorAssistant.CHI", typeof(CHI).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string cals11 {
            get {
                return ResourceManager.GetString("cals11", resourceCulture);
            }
        }
        
        internal static string cals110 {
            get {
                return ResourceManager.GetString("cals110", resourceCulture);
            }
        }
        
        internal static string cals11a {
            get {
                return ResourceManager.GetString("cals11a", resourceCulture);
            }
        }
        
        internal static string cals11b {
            get {
                return ResourceManager.GetString("cals11b", resourceCulture);
            }
        }
        
        internal static string cals11c {
            get {
                return ResourceManager.GetString("cals11c", resourceCulture);
            }
        }
        
        internal static string cals11d {
            get {
                return ResourceManager.GetString("cals11d", resourceCulture);
            }
        }
        
        internal static string cals21 {
            get {
                return ResourceManager.GetString("cals21", resourceCulture);
            }
        }
        
        internal static string cals210 {
            get {
                return ResourceManager.GetString("cals210", resourceCulture);
            }
        }
        
        internal static string cals210b {
            get {
                return ResourceManager.GetString("cals210b", resourceCulture);
            }
        }
        
        internal static string cals211 {
            get {
                return ResourceManager.GetString("cals211", resourceCulture);
            }
        }
        
        internal static string cals212 {
            get {
                return ResourceManager.GetString("cals212", resourceCulture);
            }
        }
        
        internal static string cals212b {
            get {
                return ResourceManager.GetString("cals212b", resourceCulture);
            }
        }
        
        internal static string cals213 {
            get {
                return ResourceManager.GetString("cals213", resourceCulture);
            }
        }
        
        internal static string dbdiv {
            get {
                return ResourceManager.GetString("dbdiv", resourceCulture);
            }
        }
        
        internal static string degdiv {
            get {
                return ResourceManager.GetString("degdiv", resourceCulture);
            }
        }
        
        internal static string dtf_0 {
            get {
                return ResourceManager.GetString("dtf_0", resourceCulture);
            }
        }
        
        internal static string dtf_1 {
            get {
                return ResourceManager.GetString("dtf_1", resourceCulture);
            }
        }
        
        internal static string dtf_2 {
            get {
                return ResourceManager.GetString("dtf_2", resourceCulture);
            }
        }
        
        internal static string dtf_3 {
            get {
                return ResourceManager.GetString("dtf_3", resourceCulture);
            }
        }
        
        internal static string dtf_4 {
            get {
                return ResourceManager.GetString("dtf_4", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string ErrorInputString {
            get {
                return ResourceManager.GetString("ErrorInputString", resourceCulture);
            }
        }
        
        internal static string ErrorTCP_0 {
            get {
                return ResourceManager.GetString("ErrorTCP_0", resourceCulture);
            }
        }
        
        internal static string ErrorTCP_1 {
            get {
                return ResourceManager.GetString("ErrorTCP_1", resourceCulture);
            }
        }
        
        internal static string ErrorTCP_2 {
            get {
                return ResourceManager.GetString("ErrorTCP_2", resourceCulture);
            }
        }
        
        internal static string gpsa_0 {
            get {
                return ResourceManager.GetString("gpsa_0", resourceCulture);
            }
        }
        
        internal static string gpsa_1 {
            get {
                return ResourceManager.GetString("gpsa_1", resourceCulture);
            }
        }
        
        internal static string gpsa_2 {
            get {
                return ResourceManager.GetString("gpsa_2", resourceCulture);
            }
        }
        
        internal static string gpsa_3 {
            get {
                return ResourceManager.GetString("gpsa_3", resourceCulture);
            }
        }
        
        internal static string gpsa_4 {
            get {
                return ResourceManager.GetString("gpsa_4", resourceCulture);
            }
        }
        
        internal static string gpsa_5 {
            get {
                return ResourceManager.GetString("gpsa_5", resourceCulture);
            }
        }
        
        internal static string gpsa_b_1 {
            get {
                return ResourceManager.GetString("gpsa_b_1", resourceCulture);
            }
        }
        
        internal static string gpsa_b_2 {
            get {
                return ResourceManager.GetString("gpsa_b_2", resourceCulture);
            }
        }
        
        internal static string gpsa_b_3 {
            get {
                return ResourceManager.GetString("gpsa_b_3", resourceCulture);
            }
        }
        
        internal static string gpsa_b_4 {
            get {
                return ResourceManager.GetString("gpsa_b_4", resourceCulture);
            }
        }
        
        internal static string GPSmap_L0 {
            get {
                return ResourceManager.GetString("GPSmap_L0", resourceCulture);
            }
        }
        
        internal static string GPSmap_L1 {
            get {
                return ResourceManager.GetString("GPSmap_L1", resourceCulture);
            }
        }
        
        internal static string GPSmap_L2 {
            get {
                return ResourceManager.GetString("GPSmap_L2", resourceCulture);
            }
        }
        
        internal static string GPSmap_L3 {
            get {
                return ResourceManager.GetString("GPSmap_L3", resourceCulture);
            }
        }
        
        internal static string GPSmap_L4 {
            get {
                return ResourceManager.GetString("GPSmap_L4", resourceCulture);
            }
        }
        
        internal static string GPSmap_L5 {
            get {
                return ResourceManager.GetString("GPSmap_L5", resourceCulture);
            }
        }
        
        internal static string GPSmap_L6 {
            get {
                return ResourceManager.GetString("GPSmap_L6", resourceCulture);
            }
        }
        
        internal static string GPSmap_L7 {
            get {
                return ResourceManager.GetString("GPSmap_L7", resourceCulture);
            }
        }
        
        internal static string InfoVerSW {
            get {
                return ResourceManager.GetString("InfoVerSW", resourceCulture);
            }
        }
        
        internal static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        internal static string lbl_choose {
            get {
                return ResourceManager.GetString("lbl_choose", resourceCulture);
            }
        }
        
        internal static string lbl_dB {
            get {
                return ResourceManager.GetString("lbl_dB", resourceCulture);
            }
        }
        
        internal static string lbl_dBm {
            get {
                return ResourceManager.GetString("lbl_dBm", resourceCulture);
            }
        }
        
        internal static string lbl_MHz {
            get {
                return ResourceManager.GetString("lbl_MHz", resourceCulture);
            }
        }
        
        internal static string lbl_min {
            get {
                return ResourceManager.GetString("lbl_min", resourceCulture);
            }
        }
        
        internal static string lbl_msdiv {
            get {
                return ResourceManager.GetString("lbl_msdiv", resourceCulture);
            }
        }
        
        internal static string lbl_or {
            get {
                return ResourceManager.GetString("lbl_or", resourceCulture);
            }
        }
        
        internal static string lbl_pm_0 {
            get {
                return ResourceManager.GetString("lbl_pm_0", resourceCulture);
            }
        }
        
        internal static string lbl_pm1_0 {
            get {
                return ResourceManager.GetString("lbl_pm1_0", resourceCulture);
            }
        }
        
        internal static string lbl_pm1_a {
            get {
                return ResourceManager.GetString("lbl_pm1_a", resourceCulture);
            }
        }
        
        internal static string lbl_pm1_b {
            get {
                return ResourceManager.GetString("lbl_pm1_b", resourceCulture);
            }
        }
        
        internal static string lbl_pm1_c {
            get {
                return ResourceManager.GetString("lbl_pm1_c", resourceCulture);
            }
        }
        
        internal static string lbl_pm1_d {
            get {
                return ResourceManager.GetString("lbl_pm1_d", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_a {
            get {
                return ResourceManager.GetString("lbl_pm2_a", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_b {
            get {
                return ResourceManager.GetString("lbl_pm2_b", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_c {
            get {
                return ResourceManager.GetString("lbl_pm2_c", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_d {
            get {
                return ResourceManager.GetString("lbl_pm2_d", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_e {
            get {
                return ResourceManager.GetString("lbl_pm2_e", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_f {
            get {
                return ResourceManager.GetString("lbl_pm2_f", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_g {
            get {
                return ResourceManager.GetString("lbl_pm2_g", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_h {
            get {
                return ResourceManager.GetString("lbl_pm2_h", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_i {
            get {
                return ResourceManager.GetString("lbl_pm2_i", resourceCulture);
            }
        }
        
        internal static string lbl_pm2_l {
            get {
                return ResourceManager.GetString("lbl_pm2_l", resourceCulture);
            }
        }
        
        internal static string lbl_pm3_a {
            get {
                return ResourceManager.GetString("lbl_pm3_a", resourceCulture);
            }
        }
        
        internal static string lbl_pm3_b {
            get {
                return ResourceManager.GetString("lbl_pm3_b", resourceCulture);
            }
        }
        
        internal static string lbl_pm3_c {
            get {
                return ResourceManager.GetString("lbl_pm3_c", resourceCulture);
            }
        }
        
        internal static string lbl_pm3_d {
            get {
                return ResourceManager.GetString("lbl_pm3_d", resourceCulture);
            }
        }
        
        internal static string lbl_pm3_e {
            get {
                return ResourceManager.GetString("lbl_pm3_e", resourceCulture);
            }
        }
        
        internal static string lbl_pm3_f {
            get {
                return ResourceManager.GetString("lbl_pm3_f", resourceCulture);
            }
        }
        
        internal static string lbl_sdiv {
            get {
                return ResourceManager.GetString("lbl_sdiv", resourceCulture);
            }
        }
        
        internal static string lbl_sec {
            get {
                return ResourceManager.GetString("lbl_sec", resourceCulture);
            }
        }
        
        internal static string lbl_Watt {
            get {
                return ResourceManager.GetString("lbl_Watt", resourceCulture);
            }
        }
        
        internal static string lblA1 {
            get {
                return ResourceManager.GetString("lblA1", resourceCulture);
            }
        }
        
        internal static string lblA2 {
            get {
                return ResourceManager.GetString("lblA2", resourceCulture);
            }
        }
        
        internal static string lblA3 {
            get {
                return ResourceManager.GetString("lblA3", resourceCulture);
            }
        }
        
        internal static string lblA4 {
            get {
                return ResourceManager.GetString("lblA4", resourceCulture);
            }
        }
        
        internal static string lblA5 {
            get {
                return ResourceManager.GetString("lblA5", resourceCulture);
            }
        }
        
        internal static string lblC1 {
            get {
                return ResourceManager.GetString("lblC1", resourceCulture);
            }
        }
        
        internal static string lblC2 {
            get {
                return ResourceManager.GetString("lblC2", resourceCulture);
            }
        }
        
        internal static string lblF1 {
            get {
                return ResourceManager.GetString("lblF1", resourceCulture);
            }
        }
        
        internal static string lblF2 {
            get {
                return ResourceManager.GetString("lblF2", resourceCulture);
            }
        }
        
        internal static string lblF3 {
            get {
                return ResourceManager.GetString("lblF3", resourceCulture);
            }
        }
        
        internal static string lblH1 {
            get {
                return ResourceManager.GetString("lblH1", resourceCulture);
            }
        }
        
        internal static string lblH2 {
            get {
                return ResourceManager.GetString("lblH2", resourceCulture);
            }
        }
        
        internal static string lblH3 {
            get {
                return ResourceManager.GetString("lblH3", resourceCulture);
            }
        }
        
        internal static string lblH4 {
            get {
                return ResourceManager.GetString("lblH4", resourceCulture);
            }
        }
        
        internal static string lblI1 {
            get {
                return ResourceManager.GetString("lblI1", resourceCulture);
            }
        }
        
        internal static string lblI2 {
            get {
                return ResourceManager.GetString("lblI2", resourceCulture);
            }
        }
        
        internal static string lblI3 {
            get {
                return ResourceManager.GetString("lblI3", resourceCulture);
            }
        }
        
        internal static string lblI4 {
            get {
                return ResourceManager.GetString("lblI4", resourceCulture);
            }
        }
        
        internal static string lblI5 {
            get {
                return ResourceManager.GetString("lblI5", resourceCulture);
            }
        }
        
        internal static string lblI6 {
            get {
                return ResourceManager.GetString("lblI6", resourceCulture);
            }
        }
        
        internal static string lblS1 {
            get {
                return ResourceManager.GetString("lblS1", resourceCulture);
            }
        }
        
        internal static string lblS2 {
            get {
                return ResourceManager.GetString("lblS2", resourceCulture);
            }
        }
        
        internal static string lblS3 {
            get {
                return ResourceManager.GetString("lblS3", resourceCulture);
            }
        }
        
        internal static string lblS4 {
            get {
                return ResourceManager.GetString("lblS4", resourceCulture);
            }
        }
        
        internal static string Marker {
            get {
                return ResourceManager.GetString("Marker", resourceCulture);
            }
        }
        
        internal static string MeasUncal {
            get {
                return ResourceManager.GetString("MeasUncal", resourceCulture);
            }
        }
        
        internal static string S11_0_2 {
            get {
                return ResourceManager.GetString("S11_0_2", resourceCulture);
            }
        }
        
        internal static string S11_0_3 {
            get {
                return ResourceManager.GetString("S11_0_3", resourceCulture);
            }
        }
        
        internal static string S11_0_4 {
            get {
                return ResourceManager.GetString("S11_0_4", resourceCulture);
            }
        }
        
        internal static string S11_1_2 {
            get {
                return ResourceManager.GetString("S11_1_2", resourceCulture);
            }
        }
        
        internal static string S11_1_3 {
            get {
                return ResourceManager.GetString("S11_1_3", resourceCulture);
            }
        }
        
        internal static string S11_1_4 {
            get {
                return ResourceManager.GetString("S11_1_4", resourceCulture);
            }
        }
        
        internal static string S11_1_5 {
            get {
                return ResourceManager.GetString("S11_1_5", resourceCulture);
            }
        }
        
        internal static string S11_1_6 {
            get {
                return ResourceManager.GetString("S11_1_6", resourceCulture);
            }
        }
        
        internal static string S11_2_2 {
            get {
                return ResourceManager.GetString("S11_2_2", resourceCulture);
            }
        }
        
        internal static string S11_2_3 {
            get {
                return ResourceManager.GetString("S11_2_3", resourceCulture);
            }
        }
        
        internal static string S11_3_2 {
            get {
                return ResourceManager.GetString("S11_3_2", resourceCulture);
            }
        }
        
        internal static string S11_3_2_i {
            get {
                return ResourceManager.GetString("S11_3_2_i", resourceCulture);
            }
        }
        
        internal static string S11_3_Attdb {
            get {
                return ResourceManager.GetString("S11_3_Attdb", resourceCulture);
            }
        }
        
        internal static string S11_3_db {
            get {
                return ResourceManager.GetString("S11_3_db", resourceCulture);
            }
        }
        
        internal static string S11_3_isol {
            get {
                return ResourceManager.GetString("S11_3_isol", resourceCulture);
            }
        }
        
        internal static string S11_3_phase {
            get {
                return ResourceManager.GetString("S11_3_phase", resourceCulture);
            }
        }
        
        internal static string S11_3_smith {
            get {
                return ResourceManager.GetString("S11_3_smith", resourceCulture);
            }
        }
        
        internal static string S11_3_swr {
            get {
                return ResourceManager.GetString("S11_3_swr", resourceCulture);
            }
        }
        
        internal static string S11_4_2 {
            get {
                return ResourceManager.GetString("S11_4_2", resourceCulture);
            }
        }
        
        internal static string S11_4_3 {
            get {
                return ResourceManager.GetString("S11_4_3", resourceCulture);
            }
        }
        
        internal static string S21_3_2 {
            get {
                return ResourceManager.GetString("S21_3_2", resourceCulture);
            }
        }
        
        internal static string S21_3_3 {
            get {
                return ResourceManager.GetString("S21_3_3", resourceCulture);
            }
        }
        
        internal static string S21_3_3b {
            get {
                return ResourceManager.GetString("S21_3_3b", resourceCulture);
            }
        }
        
        internal static string S21_4_2 {
            get {
                return ResourceManager.GetString("S21_4_2", resourceCulture);
            }
        }
        
        internal static string S21_4_3 {
            get {
                return ResourceManager.GetString("S21_4_3", resourceCulture);
            }
        }
        
        internal static string scale {
            get {
                return ResourceManager.GetString("scale", resourceCulture);
            }
        }
        
        internal static string SpecAn_1 {
            get {
                return ResourceManager.GetString("SpecAn_1", resourceCulture);
            }
        }
        
        internal static string SpecAn_2 {
            get {
                return ResourceManager.GetString("SpecAn_2", resourceCulture);
            }
        }
        
        internal static string SpecAn_3 {
            get {
                return ResourceManager.GetString("SpecAn_3", resourceCulture);
            }
        }
        
        internal static string Start_0 {
            get {
                return ResourceManager.GetString("Start_0", resourceCulture);
            }
        }
        
        internal static string Start_a {
            get {
                return ResourceManager.GetString("Start_a", resourceCulture);
            }
        }
        
        internal static string Start_b {
            get {
                return ResourceManager.GetString("Start_b", resourceCulture);
            }
        }
        
        internal static string Start_c {
            get {
                return ResourceManager.GetString("Start_c", resourceCulture);
            }
        }
        
        internal static string Start_d {
            get {
                return ResourceManager.GetString("Start_d", resourceCulture);
            }
        }
        
        internal static string Start_e {
            get {
                return ResourceManager.GetString("Start_e", resourceCulture);
            }
        }
        
        internal static string Startcal {
            get {
                return ResourceManager.GetString("Startcal", resourceCulture);
            }
        }
        
        internal static string SWname {
            get {
                return ResourceManager.GetString("SWname", resourceCulture);
            }
        }
        
        internal static string swrdiv {
            get {
                return ResourceManager.GetString("swrdiv", resourceCulture);
            }
        }
        
        internal static string wait {
            get {
                return ResourceManager.GetString("wait", resourceCulture);
            }
        }
        
        internal static string wait_cal {
            get {
                return ResourceManager.GetString("wait_cal", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
