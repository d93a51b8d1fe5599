/*
 * Handles the RadPattern form's keyboard shortcuts, shutdown, battery polling, locale switching,
 * marker grid and the IRemoteCmd entry points. Ctrl-key combinations open menus or hand a scale
 * factor to CurrentMenu.EnterFunction. timer1 polls the HID battery device, redraws the battery
 * and charging icons, and calls SoftClose when the device sets its shutdown flag. FormClosing runs
 * its body once, guarded by ExecuteClose, saving settings before stopping the knob, the VNA and
 * the battery timer. The thread culture is forced to en-US while the window is not minimized and
 * restored otherwise, which affects every number the remote getters format; remote setters write
 * form state such as power, bandwidth, point count or scale and then rebuild menu and plot, while
 * several remote methods only fill fixed out values.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using PNA4500DllInterface;
using PNA4500EncoderInterface;
using PNA4500batteryInteface;
using System.Text;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Numerics;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.Serialization.Json;

using System.Reflection;
using System.Diagnostics.Eventing.Reader;

namespace VECTOR
{
    public partial class RadPattern : System.Windows.Forms.Form, IRemoteCmd
    {


        /// <summary>
        /// Ctrl combinations are handled first; without Ctrl only Enter and PageUp do anything.
        /// e.KeyValue is the virtual-key code, so a letter arrives as its uppercase code whatever
        /// the Shift state, and Ctrl+g matches 0x47 just like Ctrl+G.
        /// </summary>
        private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {

            if (e.Control == true)
            {
                int key = e.KeyValue;
                switch (key)
                {

                    //frequency
                    case 0x49:  //CTRL + i
                        // Ctrl+I, Ctrl+J and Ctrl+L are matched but run no code, so they act like
                        // any unmapped combination.
                        break;

                    case 0x4a:  //CTRL + j
                        break;

                    //cavity
                    case 0x4c:   //CTRL + l
                        break;

                    //**** F1 ******* FUNCTION MODE
                    case 0x70:  
                        // Key codes 0x70 to 0x77 are F1 to F8; they reach this switch only with
                        // Ctrl held, so a bare F-key press falls into the non-Ctrl branch and is
                        // ignored.
                        LoadMenuMode1(0);
                        break;

                    //**** F2 *******  FREQUENCY MENU
                    case 0x71:  
                        LoadMenuFreq(0);
                        break;

                    //**** F3 *******  FREQUENCY MENU
                    case 0x72:  
                        // F3 loads the same frequency menu with the same argument as F2.
                        LoadMenuFreq(0);
                        break;

                    //**** F4 ******* CP MENU
                    case 0x73:  
                        LoadCP_Menu1(0);
                        break;

                    //**** F5 *******  VECTOR TRACE MENU
                    case 0x74:  
                        LoadMenuTrace(0);
                        break;

                    //**** F6 *******  Utility
                    case 0x75:  
                        LoadMenuUtility(0);
                        
                        break;

                    //**** F7 *******  SETUP MENU UP
                    case 0x76:  
                        LoadMenuSetup(1);
                        break;

                    //**** F8 *******  FIGURE OF MERIT
                    case 0x77:   
                        LoadMenuNormalMarker_1();
                        break;

                    // G
                    case 0x47:
                        // The four letter shortcuts differ only in the factor handed to
                        // EnterFunction: G 1000, M 1, K 0.001 and H 1e-06, each a thousandth of
                        // the one before.
                        CurrentMenu.EnterFunction(1000d);

                        // If text is left in txtParamEdit after EnterFunction, focus returns to it
                        // with all text selected, so the next keystroke replaces the value instead
                        // of appending to it.
                        if (txtParamEdit.Text !="")
                        {
                            ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;

                    //  M
                    case 0x4d:
                        CurrentMenu.EnterFunction(1d);

                        if (txtParamEdit.Text != "")
                        {
                            ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        
                        break;

                    // k
                    case 0x4b:
                        CurrentMenu.EnterFunction(0.001);

                        if (txtParamEdit.Text != "")
                        {
                            ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        
                        break;

                        //h
                        case 0x48:
                        CurrentMenu.EnterFunction(1e-06);

                        if (txtParamEdit.Text != "")
                        {
                            ActiveControl = txtParamEdit;
                            txtParamEdit.SelectAll();
                        }
                        break;
                }
            }
            else
            {
                // Without Ctrl only Enter and PageUp are handled; every other key, F-keys
                // included, reaches the default branch and does nothing here.
                switch (e.KeyValue)
                {

                    case 13:  //enter
                            // Enter confirms with factor 1, the same as Ctrl+M, and re-selects the
                            // edit box text in the same way.
                            CurrentMenu.EnterFunction(1d);

                            if (txtParamEdit.Text != "")
                            {
                                ActiveControl = txtParamEdit;
                                txtParamEdit.SelectAll();
                            }
                        
                        break;
                    case 33:  //PGUP
                            // PageUp (code 33) calls UpRigthFunction with argument 1; PageDown is
                            // not matched.
                            CurrentMenu.UpRigthFunction(1d);
                        break;

                    default:
                        break;


                }  //switch


            }  //no control
        }


        #region form
        /// <summary>
        /// Each worker thread is stopped before its matching connection or hardware manager is
        /// closed, settings are saved first while all state is still in place, and the culture is
        /// restored last.
        /// </summary>
        private void Form1_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)  
        {
            try
            {
                // ExecuteClose makes the sequence run at most once; a later FormClosing finds it
                // true and does nothing. It is set before any step runs, so an exception part-way
                // leaves it true and the remaining steps are skipped for good.
                if (!ExecuteClose)
                {
                    ExecuteClose = true;

                    // salvo i parametri di setup
                    SwSettingsSave(SettingFilePath);
      
                    /// KNOB
                    /// 
                    if (KnobConnected)
                    {
                        // The knob thread is stopped before CloseKnobConnection so the connection
                        // is not closed under it; the wait of SweepTimeDefault milliseconds is
                        // skipped when shutdownPC is set, so a battery-requested shutdown is not
                        // delayed.
                        StopKnobThread();

                        PNA4500EncoderInterfaceClass.CloseKnobConnection();

                        if (!shutdownPC)
                            Thread.Sleep(SweepTimeDefault);
                    }

                    /// VNA
                    StopVnaThread();
                    // StopVnaThread precedes StopHwManagemt, following the same
                    // thread-before-hardware order as the knob above.
                    PNA4500DllInterfaceClass.StopHwManagemt();

                    
                    //batteria
                    timer1.Enabled = false;
                  
                    // Only the Sleep is conditional: after timer1 is disabled above, the method
                    // waits one timer interval unless shutdownPC is set.
                    if (!shutdownPC)
                        Thread.Sleep(timer1.Interval);

                        // Despite its indentation this call is not part of the if; it always runs,
                        // restoring the cultures saved by SetEnUsCulture.
                        ResetEnUsCulture();

                }
            }
            catch (SystemException g)
            {
                // Any SystemException ends the sequence at the failing step; its message is read
                // into a local and dropped, so closing continues without any report.
                string cs = g.Message;
            }
        }  // closing

        #endregion

        #region timer1
        /// <summary>
        /// ret stays -1 when the battery handle is not open, so neither the icon update nor the
        /// shutdown check runs; only a 1 from the last battery read updates the display.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            try
            {
                int level = 0;
                bool batt = false;
                bool charge = false;
                int ret = -1;

          
                GetCpuLoad();


                if (IsBatteryDevHandleOpened)
                    ret = ReadBatteryInfos(ref charge, ref level, ref batt, ref shutdownPC);


                if (ret == 1)
                {

                    GestioneBatt(charge, level, batt);

                    // shutdownPC is a field written by ReadBatteryInfos; when set, SoftClose is
                    // called, and the same flag makes FormClosing skip its waits.
                    if (shutdownPC)
                        SoftClose();

                }

            }
            catch (SystemException t)
            {
                String sss = t.Message;
            }
        } //end timer1



        /// <summary>
        /// Icons follow level thresholds: above 98 is battfull, above 50 battmed, above 10 battlow,
        /// otherwise battlow2; for example 75 gives step 2 and battmed, while exactly 10 gives step
        /// 0 and battlow2. The resource manager and bitmaps are fetched anew on every call.
        /// </summary>
        private void GestioneBatt(bool batt, int level, bool charge)
        {
            int livello_x_immagine = 0;

            Bitmap battfull, charge25;

            System.Resources.ResourceManager imgResource = new System.Resources.ResourceManager("VECTOR.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            battfull = (Bitmap)imgResource.GetObject("battfull");
            charge25 = (Bitmap)imgResource.GetObject("charge");


            if (batt == true)
            {

                labelLevelBatt.Text = level.ToString()+"%";

                if (level > 98)
                {
                    livello_x_immagine = 3;
                }
                else if (level > 50)
                {
                    livello_x_immagine = 2;
                }
                else if (level > 10)
                {
                    livello_x_immagine = 1;
                }
                else
                {
                    livello_x_immagine = 0;
                }

                switch (livello_x_immagine)
                {
                    case 3:
                        battfull = (Bitmap)imgResource.GetObject("battfull");
                        break;

                    case 2:
                        battfull = (Bitmap)imgResource.GetObject("battmed");
                        break;

                    case 1:
                        battfull = (Bitmap)imgResource.GetObject("battlow");
                        break;

                    case 0:
                        battfull = (Bitmap)imgResource.GetObject("battlow2");
                        break;


                }

                pictureBatt.BackgroundImage = (Image)battfull;

                pictureBatt.Visible = true;

                labelLevelBatt.Visible = true;
            }
            else
            {

                // With no battery reported, both the icon and the percentage label are hidden.
                pictureBatt.Visible = false;

                labelLevelBatt.Visible = false;

            }


            // The charge bitmap is assigned on every call, but that icon is shown only while the
            // charging flag is set.
            pictureCharge.BackgroundImage = (Image)charge25;
            if (charge == true)
            {

                pictureCharge.Visible = true;
            }
            else
            {

                pictureCharge.Visible = false;
            }

        } // Gestione Batt

        /// <summary>
        /// Initialises HID and counts matching devices. Exactly one device is the only success: it
        /// returns 1 and leaves HID initialised; zero, a negative count or more than one
        /// uninitialises HID, shows an error box and returns that count. If the search itself
        /// throws, ret is still -1.
        /// </summary>
        private int GetIdDeviceForBattery()
        {
            int ret = -1;
            try
            {
                PNA4500batteryIntefaceClass.HIDInit();

                ret = PNA4500batteryIntefaceClass.HIDFindDevices();

                if ((ret < 0) || (ret > 1))
                {
                    PNA4500batteryIntefaceClass.HIDUnInit();
                    MessageBox.Show("Battery Device Error (id error)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return ret;
                }

                if (ret == 0)
                {
                    PNA4500batteryIntefaceClass.HIDUnInit();
                    MessageBox.Show("Battery Device Error (device not found)", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return ret;
                }
            }
            catch (SystemException e)
            {
                    PNA4500batteryIntefaceClass.HIDUnInit();
                    MessageBox.Show("Battery Device Error: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return ret;
            }
            return ret;
        }

        /// <summary>
        /// Passes devIdx straight to HIDOpen and returns its result without interpreting it.
        /// </summary>
        private Int32 OpenBattery(int devIdx)
        {
            Int32 ret = 0;

            ret = PNA4500batteryIntefaceClass.HIDOpen(devIdx);

            return ret;
        }

        // Convert an array of four bytes to a 32-bit floating point value.
        // (Equivelant to the flaoting point value in the PIC18F46J50's memory)
        static float ToFloat(byte[] input)
        {
            // Only the first four bytes are used, and a shorter array throws
            // IndexOutOfRangeException; BitConverter reads them in the machine's byte order.
            byte[] local_Data = new byte[4] { input[0], input[1], input[2], input[3] };
            return BitConverter.ToSingle(local_Data, 0);
        }


        /// <summary>
        /// Calls HIDGetFeatures twice with length 64 and decodes each reply by its FLAGS_RECORD
        /// byte: record 0 sets the ref flags and level and fills the first half of
        /// plotterARP.InfoBatteria, record 1 fills the second half and feeds running sums. Only the
        /// second read's result is returned, so a good first read followed by a failed second still
        /// reports failure even though the ref outputs may already be set.
        /// </summary>
        private int ReadBatteryInfos(ref bool bat, ref int valore, ref bool charge, ref bool shutdown)
        {

            int ret = 0;
            // rec_buf starts empty and is passed by ref so HIDGetFeatures can replace it; it must
            // then hold at least USB_PACKET_SIZE bytes for the copies below.
            byte[] rec_buf = new byte[0];


            for (int i = 0; i < 2; i++)
            {

                ret = PNA4500batteryIntefaceClass.HIDGetFeatures(ref rec_buf, 64);

                if (ret == 1)
                {

                    // The record kind decides the layout; any value other than 0 or 1 is read and
                    // ignored.
                    switch (rec_buf[Constants.FLAGS_RECORD])
                    {
                        case 0:
                            // The level is a single byte, so it lies between 0 and 255; the three
                            // flags are single bits tested with masks against the flag and
                            // temperature bytes.
                            valore = rec_buf[Constants.LEVEL_2];
                            charge = (rec_buf[Constants.FLAGS_1] & Constants.CHARGING_BIT) == 0 ? false : true;
                            bat = (rec_buf[Constants.FLAGS_1] & Constants.BAT_PRESENT_BIT) == 0 ? false : true;
                            shutdown = (rec_buf[Constants.TEMPERATURE_3] & Constants.SHUTDOWN_BIT) == 0 ? false : true;

                            // The copy is skipped while InfoBatteria is null; otherwise that array
                            // needs USB_PACKET_SIZE bytes here and twice that for record 1.
                            if (plotterARP.InfoBatteria != null)
                                Array.Copy(rec_buf, plotterARP.InfoBatteria, Constants.USB_PACKET_SIZE);

                            break;

                        case 1:

                            if (plotterARP.InfoBatteria != null)
                            {
                                Array.Copy(rec_buf, 0, plotterARP.InfoBatteria, Constants.USB_PACKET_SIZE, Constants.USB_PACKET_SIZE);

                                int DataInx = Constants.USB_PACKET_SIZE;

                                // The five values are four-byte floats at offsets 14, 22, 42, 46
                                // and 50 of the second packet; the first two are divided by 1000
                                // before summing, so a raw 5012.0 adds 5.012. Values are added to
                                // MedieBattValue, not stored over it.
                                MedieBattValue[MedieCounter.V5new] += ToFloat(new byte[4] { plotterARP.InfoBatteria[DataInx + 14], plotterARP.InfoBatteria[DataInx + 15], plotterARP.InfoBatteria[DataInx + 16], plotterARP.InfoBatteria[DataInx + 17] }) / 1000F;
                                MedieBattValue[MedieCounter.V12new] += ToFloat(new byte[4] { plotterARP.InfoBatteria[DataInx + 22], plotterARP.InfoBatteria[DataInx + 23], plotterARP.InfoBatteria[DataInx + 24], plotterARP.InfoBatteria[DataInx + 25] }) / 1000F;
                                MedieBattValue[MedieCounter.T1e2new] += ToFloat(new byte[4] { plotterARP.InfoBatteria[DataInx + 42], plotterARP.InfoBatteria[DataInx + 43], plotterARP.InfoBatteria[DataInx + 44], plotterARP.InfoBatteria[DataInx + 45] });
                                MedieBattValue[MedieCounter.T3new] += ToFloat(new byte[4] { plotterARP.InfoBatteria[DataInx + 46], plotterARP.InfoBatteria[DataInx + 47], plotterARP.InfoBatteria[DataInx + 48], plotterARP.InfoBatteria[DataInx + 49] });
                                MedieBattValue[MedieCounter.Tmaxnew] += ToFloat(new byte[4] { plotterARP.InfoBatteria[DataInx + 50], plotterARP.InfoBatteria[DataInx + 51], plotterARP.InfoBatteria[DataInx + 52], plotterARP.InfoBatteria[DataInx + 53] });

                                // counterMedie counts how many record-1 packets have been added to
                                // the sums and is increased only on this path.
                                counterMedie++;

                                WriteBatteryDebug(plotterARP.InfoBatteria);
                            }

                            break;

                        default:
                            break;
                    }  // switch

                }  // if


                // Sleeps after each read, including the last, so every call blocks its thread for
                // twice SLEEP_BATTERY plus the read time.
                Thread.Sleep(Constants.SLEEP_BATTERY);
            } // for 

            return ret;
        }//read data from battery

        #endregion

        #region locale
        /// <summary>
        /// The current cultures are saved only while IsEnUsCulture is false, so repeated calls
        /// cannot overwrite the saved user culture with en-US. Under en-US, formats such as "##0.0"
        /// print a dot separator, so 12.5 is sent as 12.5 and not 12,5.
        /// </summary>
        private void SetEnUsCulture()
        {
            if (!this.IsEnUsCulture)
            {
                this.curr_Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                this.curr_UICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                this.IsEnUsCulture = true;
            }
        }

        /// <summary>
        /// Restores the saved cultures only if SetEnUsCulture switched them, so calling it twice,
        /// or before any switch, does nothing.
        /// </summary>
        private void ResetEnUsCulture()
        {
            if (this.IsEnUsCulture)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = this.curr_Culture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = this.curr_UICulture;
                this.IsEnUsCulture = false;
            }
        }  //end cult
        #endregion

        #region resize
        /// <summary>
        /// Minimising hands the user's culture back and any other resize or restore forces en-US
        /// again; only the current thread's culture changes.
        /// </summary>
        private void Form1_Resize(object sender, System.EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                ResetEnUsCulture();
            }
            else
            {
                SetEnUsCulture();
            }
        }

        #endregion


        #region Interface Remote
        /// <summary>
        /// For p1 0, data 1 to 5 goes to MenuModeButton_1 and 6 to 8 to MenuModeButton_2 shifted
        /// down by 5, so data 7 selects its button 2. Values outside 1..8 do nothing, and this case
        /// returns 1 whatever the button methods return; any other p1 returns 0.
        /// </summary>
        public int RemoteSetModeWork(int p1, int data)
        {
            int ret = 0;

            int choice = p1;
            switch (choice)
            {
                case 0:    //funzione
                    if (data >= 1 && data <= 5)
                    {
                        ret = MenuModeButton_1(data);
                    }
                    else
                    {
                        if (data >= 6 && data <= 8)
                            ret = MenuModeButton_2(data - 5);
                    }

                    return 1;

            }  //1 parametro

            return ret;
        } //end RemoteSetModeWork

        // get mode work
        public int RemoteGetModeWork(int p1, out int value)
        {
            // Only p1 0 is answered, always with the fixed value 6; other p1 values return 0 and
            // leave value at 0.
            value = 0;
            int choice = p1;
            switch (choice)
            {
                case 0:    //funzione
                    value = 6;
                    return 1;
                default:
                    break;
            }

            return 0;
        }  //end RemoteGetModeWork 

        // set lo freq
        public int RemoteCmdSetLoFreq(int p1, uint value)
        {
            // Accepts the request and returns 0 without changing any frequency.
            int ret = 0;

            return ret;
        } //end set value

        /// <summary>
        /// p1 0 reports the start frequency and p1 1 the stop frequency, each multiplied by
        /// freqDivisor; other p1 values return 0 with value 0.
        /// </summary>
        public int RemoteCmdGetLoFreq(int p1, out uint value)
        {

            int ret = 0;
            value = 0;
            uint freqHz;

            int choice = p1;
            switch (choice)
            {
                case 0:   //freq
                    // The cast to uint drops any fraction, so a product of 1500.7 reports 1500.
                    freqHz = (uint)(StartFrequency.UiVal * freqDivisor);
                    value = freqHz;
                    ret = 1;
                    break;

                case 1:   //freq
                    freqHz = (uint)(StopFrequency.UiVal * freqDivisor);
                    value = freqHz;
                    ret = 1;
                    break;


                default:
                    break;

            }  //1 parametro

            return ret;
        } // end get

        public int RemoteCmdGetBw(int p1, out int value)
        {
            value = 0;
            int choice = p1;
            switch (choice)
            {
                case 0:   //bw
                    // Reports the preset at the current BwFilterIdx, so the answer is always one
                    // of the FilterBwPreset entries.
                    value = FilterBwPreset[BwFilterIdx.UiVal];
                    return 1;

                default:
                    break;

            }  //1 parametro

            return 0;
        } // end get

        /// <summary>
        /// Only p1 0 acts. When SearchInBWArray accepts value, MeasPointTime is reset to the
        /// MinMeasTimeVector entry for the current filter index and the sweep time recalculated;
        /// matched or not, the setup menu and plot are rebuilt. The return is the preset now at
        /// BwFilterIdx, so the caller sees the bandwidth in force rather than the one requested.
        /// </summary>
        public int RemoteCmdSetBw(int p1, int value)
        {
            int ret = 0;

            int choice = p1;

            switch (choice)
            {
                case 0:   //bw

                    if (SearchInBWArray(value) == true)
                    {
                        MeasPointTime.UiVal = MinMeasTimeVector[BwFilterIdx.UiVal];
                        ReCalcSweepTime();
                    }

                    LoadMenuSetupCb(1);
                    InitPlot(false);
                    ret = FilterBwPreset[BwFilterIdx.UiVal];
                    break;

                default:
                    return ret;

            }  //1 parametro

            return ret;
        } //end set BW

        // get pos ized S param
        public int RemoteCmdGetMeasSet(int p1, out string value)
        {
            value = "0000";

            // Only measurement slots 1 to 4 are accepted; GetInfoMeas shifts them down by one, so
            // slot 1 reads index 0 of GetCurrentMeasure.
            if (p1 >= 1 && p1 <= 4)   //parametro
            {
                value = GetInfoMeas(p1);
                return 1;
            }

            return 0;
        }  //end get s param

        private string GetInfoMeas(int p1)
        {

            string stringa = GetCurrentMeasure(p1-1);

            return stringa;

        }

        // set meas par S11
        public int RemoteCmdSetMeasSet(int p1, string data, out string retval)
        {
            // Returns 0 with retval "0000" and changes no measurement.
            retval = "0000";
            int ret = 0;

            return ret;
        } //end set value

        #region marker
        public int RemoteCmdGetMK(int p1, int p2, out string data1, out string data2, int ndigit)
        {
            // Of the marker commands, this one, SetMK, GetMKenable, SetMKenable, SetMKlayout and
            // SetMKmove return 0 with placeholder outputs and change nothing; GetMKlayout alone
            // returns 1, with empty data.
            int ret = 0;
            data1 = "00";
            data2 = "00";

            return ret;
        }  //end gest mk

        public int RemoteCmdSetMK(int p1, int p2, uint freq, out string dataOut, int ndigit)
        {
            int ret = 0;
            dataOut = "";

            return ret;
        } //end set value

        public int RemoteCmdGetMKenable(int p1, out string data)
        {
            int ret = 0;
            data = "";

            return ret;
        }

        public int RemoteCmdSetMKenable(int p1, char p2, char p3)
        {
            int ret = 0;

            return ret;
        } //end set value

        public int RemoteCmdGetMKlayout(int p1, out string data)
        {
            int ret = 1;
            data = "";

            return ret;
        }  //end get

        public int RemoteCmdSetMKlayout(int p1, char p2)
        {
            int ret = 0;

            return ret;
        } //end set value

        public int RemoteCmdSetMKmove(int p1, char p2, char p3)
        {
            int ret = 0;

            return ret;
        } //end set value


        #endregion

        //p1 = 0 -> output
        public int RemoteCmdGetPw(int p1, out string value)
        {
            value = "000";
            int choice = p1;

            switch (choice)
           {
              case 0:   //Power

                    // The power is returned as the value's ToString under the current thread
                    // culture.
                    value = OutputPower.UiVal.ToString();

                    return 1;

                default:
                    break;

            }  //1 parametro

            return 0;
        }

        public int RemoteCmdSetPw(int p1, int data, out string value)
        {
            int ret = 0;
            value = "000";

            int choice = p1;

            switch (choice)
            {
                case 0:   //Power

                    // No range check is made here. The attenuation is derived from the power: with
                    // OutputPowerAtAttenuation0dB of 10 and data 4, OutputPowerAttenuation becomes
                    // 6. Plot and power menu are rebuilt before the value is echoed back.
                    OutputPower.UiVal = data;
                    OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;

                    InitPlotCb(false);
                    LoadMenuPowerCb(1);

                    value = OutputPower.UiVal.ToString();
                    ret = 1;
                    break;

                default:
                    return 0;

            }  //1 parametro

            return ret;
        }


        public int RemoteCmdGetMeasFormat(int p1, out string data, int d1)
        {
            data = "00";

            TraceFormat ret = TraceFormat.Unassigned;

            // Only p1 1 is accepted; 0, negatives and values above 1 return 0 with data "00".
            if (p1 <= 0 || p1 > 1)
                return 0;

            ret = TraceFormatVector;
            // Convert.ChangeType with the enum's type code boxes its underlying numeric value, and
            // the (int) unboxing then requires that underlying type to be int. The D format pads
            // to d1 digits, so value 3 with d1 of 2 gives "03"; a longer number is not cut.
            object value = Convert.ChangeType(ret, ret.GetTypeCode());
            int intData = (int)value;
            string format = "D"+d1.ToString();
            data = intData.ToString(format);
            return 1;

        }
        
        public int RemoteCmdSetMeasFormat(int p1, int data)
        {
            int ret = 0;

            return ret;
        } //end set value

        
        public int RemoteCmdGetGP(int p1, out int data)
        {
            data = 0;

            int choice = p1;
            switch (choice)
            {
                case 0:   //Sweep point number
                    data = SweepPointN.UiVal;
                    return 1;

                default:
                    break;

            }  //1 parametro

            return 0;
        } //get value

        /// <summary>
        /// p1 is ignored. The requested count goes through SearchInPointNumberArray and the caller
        /// receives SweepPointN as it stands afterwards, not the requested count; the plot is
        /// rebuilt with true and 1 is always returned.
        /// </summary>
        public int RemoteCmdSetGP(int p1, int data, out int dataOut)
        {
            dataOut = 0;
            SearchInPointNumberArray(data);
            dataOut = SweepPointN.UiVal;
            LoadMenuSetupCb(2);
            InitPlot(true);

            return 1;
        }  // set GP

        // not suported
        public int RemoteCmdGetCAL(int p1, out int data)
        {
            int ret = 0;
            data = 0;
            
            return ret;
        }

        //not suported
        public int RemoteCmdSetCAL(int p1, int data, out int dataOut)
        {
            dataOut = 0;

            return 0;
        }

        // get value for scale of traces
        public int RemoteCmdGetScaleTrace(int p1, out string data)
        {

            // Here 0 means success and 1 failure, the reverse of most getters above; p1 other than
            // 1 returns 1 with 32 zero characters.
            int ret = 1;
            data = "00000000000000000000000000000000";

            if (p1 <= 0 || p1 > 1)
                return ret;

            int Idx = PointPerDivIdx.UiVal;

            // The reply joins the reference level with one decimal, the FormatRefLevel2 text, a
            // comma, the reference position followed by "p,", the trace format id for
            // PointPerDivIdx and the scale text.
            string stringa = RefLevel.UiVal.ToString("##0.0") + FormatRefLevel2() + "," + FormatRefPos() + "p," + LoadTraceFormatId(Idx) + FormatScaleString2();

            // Short replies are left-padded with '0' to 32 characters, so a 25-character string
            // gains seven leading zeros; longer ones are sent whole.
            if (stringa.Length < 32)
                data = stringa.PadLeft(32, '0');
            else
                data = stringa;

            ret = 0;

           
            return ret;
        } //end get value

        // set value for scale of traces
        public int RemoteCmdSetScaleTrace(int p1, int p2, double p3, out double dataout)
        {
            // Same convention as the getter: 0 on success, 1 when p1 is not 1 or p2 is unknown,
            // with dataout then left at 0.
            int ret = 1;

            dataout = 0;
                          
            if (p1 <= 0 || p1 > 1)
                return ret;

            int choice = p2;
            int Idx;
            switch (choice)
            {
                case 0:   //ref level

                    RefLevel.UiVal = p3;
                    // Rounding is to one decimal with midpoints away from zero, so -12.25 becomes
                    // -12.3; CheckRefLevel runs before the echo, so dataout reports the level
                    // after that check.
                    RefLevel.UiVal = Math.Round(RefLevel.UiVal, 1, MidpointRounding.AwayFromZero);
                    CheckRefLevel();
                    LoadMenuScaleCb(1);
                    InitPlot(false);

                    dataout = RefLevel.UiVal;

                    ret = 0;
                    break;

                case 1:   //ref position

                    // The position is stored without rounding and echoed after CheckRefPosition.
                    RefPosition.UiVal = p3;
                    CheckRefPosition();
                    LoadMenuScaleCb(2);
                    InitPlot(false);

                    dataout = RefPosition.UiVal;

                    ret = 0;
                    break;

                case 2:   //points per div


                    // The plot is redrawn only when SearchInPointPerDivArray finds p3; either way
                    // the reply is the table entry at PointPerDivIdx, from PointPerDiv_LogMag for
                    // LogMag traces and from PointPerDiv_Unassigned for every other format.
                    if (SearchInPointPerDivArray(p3)==true)
                    {
                        LoadMenuScaleCb(3);
                        InitPlot(false);
                    }

                    Idx = PointPerDivIdx.UiVal;

                    TraceFormat current = TraceFormatVector;

                    if (current == TraceFormat.LogMag)
                    {
                        dataout = PointPerDiv_LogMag[Idx];
                    }
                    else
                    {
                        dataout = PointPerDiv_Unassigned[Idx];
                    }

                    ret = 0;

                

                    break;

                default:
                    break;

            }  //1 parametro

            return ret;
        } //end set value

        public int RemoteCmdGetSerialNum(int p1, out string dataout)
        {

            // Each text branch left-pads short text with '0' to 16 characters, so a 6-character
            // string gains ten zeros, and keeps longer text whole. The method returns 1 for any
            // p1, including unknown ones, which leave dataout empty.
            dataout = "";

            int choice = p1;
            switch (choice)
            {
                case 0://Software version
                    string software_rev = "2.0.50";
                    if (software_rev.Length < 16)
                        dataout = software_rev.PadLeft(16, '0');
                    else
                        dataout = software_rev;

                    break;

                case 1: //serial
                    string serial = DeviceInfoHw.SerialNumber;
                    if (serial.Length < 16)
                        dataout = serial.PadLeft(16, '0');
                    else
                        dataout = serial;

                    break;

                case 2: //option
                    // The two option values print as two upper-case hex digits each, so 10 and 255
                    // give "0AFF"; this reply is not padded.
                    dataout = DeviceInfoHw.option1.ToString("X02") + DeviceInfoHw.option2.ToString("X02");

                    break;

                case 3: //Product name
                    string productName = DeviceInfoHw.NameProduct;
                    if (productName.Length < 16)
                        dataout = productName.PadLeft(16, '0');
                    else
                        dataout = productName;

                    break;

                case 4: //Compagny
                    string compagny = DeviceInfoHw.Company;
                    if (compagny.Length < 16)
                        dataout = compagny.PadLeft(16, '0');
                    else
                        dataout = compagny;

                    break;

                default:
                    break;
            }

            return 1;
        }//get serial num

        #region batteryLog

        public static byte[] StringToByteArray(string hex)
        {
            // Takes every even index and parses the two characters there as hex, so "0AFF" yields
            // {0x0A, 0xFF}. An odd-length string throws, because the last Substring asks for two
            // characters where one remains.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }


        private static short ReverseBytes(short val)
        {
            // Swaps the two bytes, so 0x1234 becomes 0x3412 whatever the machine byte order, since
            // both conversions use the same order.
            byte[] bs = BitConverter.GetBytes(val);
            Array.Reverse(bs);
            return BitConverter.ToInt16(bs, 0);
        }


        private static UInt32 ReverseBytes32(UInt32 val)
        {
            // Reverses all four bytes, so 0x11223344 becomes 0x44332211.
            byte[] bs = BitConverter.GetBytes(val);
            Array.Reverse(bs);
            return BitConverter.ToUInt32(bs, 0);
        }
#endregion

        #region gridCP
        private void ClearSelectGrid()
        {
            try
            {
                // From another thread the work is queued with BeginInvoke and this method returns
                // without waiting; an exception inside the queued delegate is raised later on the
                // UI thread, outside this try. RowCount of 1 leaves a single row.
                if (gridCP.InvokeRequired)
                    gridCP.BeginInvoke((MethodInvoker)delegate()
                    {
                        gridCP.RowCount = 1;
                        gridCP.ClearSelection();
                        gridCP.Refresh();
                    });
                else
                {
                    gridCP.RowCount = 1;
                    gridCP.ClearSelection();
                    gridCP.Refresh();

                }
            }
            catch (SystemException t)
            {
                string ss = t.Message;
            }
        } // ClearSelctGrid

        /// <summary>
        /// Rebuilds the grid as eight rows, Mk1 to Mk8, with empty value and level cells.
        /// AddGridSmall and UpdateGridSmall address rows 0 to 7 by index, so these rows must exist
        /// before they run.
        /// </summary>
        private void AddGridMK()
        {
            try
            {
                gridCP.Rows.Clear();

                for (int i = 0; i < 8; i++)
                {
                    string mk = string.Format("Mk{0}", (i + 1).ToString());

                    gridCP.Rows.Add(mk,"","");
                }

                gridCP.Refresh();

            }
            catch (SystemException t)
            {
                String sss = t.Message;
            }
        } //enf AddGrid
        
        /// <summary>
        /// Sets the layout for the eight markers: an enabled marker gets its row shown with
        /// abscissa and level text, its first cell coloured from plotRad.colorlist and its curve
        /// switched on in plotRad.enableCurve; a disabled one gets its row hidden and its curve
        /// switched off. markers, enableCurve and colorlist each need at least eight entries.
        /// </summary>
        private void AddGridSmall()
        {
            try
            {


                gridCP.Refresh();

                for (int i = 0; i < 8 ; i++)
                {
                    Marker m = markers[i];

                    if (m.Enabled==true)
	                {
		                 string mk = string.Format("Mk{0}",(i+1).ToString());
                         string value = string.Format("{0}{1}", m.AbscissaValue.ToString("##0.000"), m.AbscissaUnit);
                         // The level has an explicit sign and two decimals: -3.456 shows as -3.46
                         // and zero as +0.00; only the real part of OrdinateValue is shown.
                         string level = string.Format("{0}{1}",m.OrdinateValue.Real.ToString("+##0.00;-##0.00;+##0.00"),m.OrdinateUnit);
			  
                         plotRad.enableCurve[i] = true;

			 gridCP.Rows[i].Visible = true;
			 gridCP.Rows[i].Cells[1].Value = value;
	                 gridCP.Rows[i].Cells[2].Value = level;
                         gridCP.Rows[i].Cells[0].Style.BackColor = plotRad.colorlist[i];
                    } else
   		    {
			 gridCP.Rows[i].Visible = false;
                         plotRad.enableCurve[i] = false;
		    }
                }
                    // Row 0's first cell is made current and then unselected, so no cell appears
                    // highlighted after the rebuild.
                    gridCP.CurrentCell = gridCP[0, 0];

                    if (gridCP.CurrentCell != null)
                    {
                        gridCP.CurrentCell.Selected = false;
                    }

                gridCP.Refresh();

            }
            catch (SystemException t)
            {
                String ss = t.Message;
            }
        } // end Add grid

        /// <summary>
        /// When ChangeMK is set the layout is rebuilt first and the flag cleared; values are then
        /// rewritten for enabled markers only, so hidden rows keep their old text.
        /// </summary>
        private void UpdateGridSmall()
        {
            try
            {
                if (ChangeMK == true)
                {
                    AddGridSmall();
                    ChangeMK = false;
                }


                for (int i = 0; i < 8; i++)
                {
                    Marker m = markers[i];

                    if (m.Enabled == true)
                    {
                        string mk = string.Format("Mk{0}", (i + 1).ToString());
                        string value = string.Format("{0}{1}", m.AbscissaValue.ToString("##0.000"), m.AbscissaUnit);
                        // Unlike AddGridSmall this uses one decimal, so -3.456 shows as -3.5;
                        // after a rebuild in the same call the level therefore ends at one
                        // decimal.
                        string level = string.Format("{0}{1}", m.OrdinateValue.Real.ToString("+##0.0;-##0.0;+##0.0"), m.OrdinateUnit);

                        gridCP.Rows[i].Cells[1].Value = value;
                        gridCP.Rows[i].Cells[2].Value = level;
                    }
                }


                gridCP.Refresh();

            }
            catch (SystemException t)
            {
                String sss = t.Message;
            }
        } //end update grid

        private void AddgridDelegate()
        {
            MethodInvoker del = delegate 
            { 
                       
                    AddGridSmall();               
            };

            // Runs AddGridSmall directly on the UI thread and queues it with BeginInvoke from any
            // other thread, without waiting for it to finish.
            if (gridCP.InvokeRequired)
                gridCP.BeginInvoke(del);
            else
                AddGridSmall();
        }

        /// <summary>
        /// Same dispatch as AddgridDelegate, applied to UpdateGridSmall.
        /// </summary>
        private void UpdategridDelegate()
        {
            MethodInvoker del2 = delegate
            {
                  
                    UpdateGridSmall();
               
            };

            if (gridCP.InvokeRequired)
                gridCP.BeginInvoke(del2);
            else
                UpdateGridSmall();
        }

        /// <summary>
        /// Clears any selection and selects row idx; only when selected is true is that row
        /// scrolled to the top of the view and the grid refreshed. An idx outside the rows throws;
        /// on the direct path the catch drops it, on the queued path it surfaces later on the UI
        /// thread.
        /// </summary>
        private void SelectGrid(int idx, bool selected)
        {
            try
            {
                if (gridCP.InvokeRequired)
                    gridCP.BeginInvoke((MethodInvoker)delegate()
                    {
                        gridCP.ClearSelection();
                        gridCP.Rows[idx].Selected = true;
                        if (selected == true)
                        {
                            gridCP.FirstDisplayedScrollingRowIndex = idx;
                            gridCP.Refresh();
                        }
                    });
                else
                {
                    gridCP.ClearSelection();
                    gridCP.Rows[idx].Selected = true;
                    if (selected == true)
                    {
                        gridCP.FirstDisplayedScrollingRowIndex = idx;
                        gridCP.Refresh();
                    }
                }
            }
            catch (SystemException t)
            {
                string ss = t.Message;
            }
        }
        #endregion

        #region multiwork


        // to remote get screen
        public int RemoteCmdGetGraphic(int p1, out string dataout)
        {

            // Returns 0 with "0000" and produces no image; RemoteCmdGetScreenShot below is the
            // method that returns one.
            dataout = "0000";

            return 0; 
        } // get graphic

        //imposta il preset 
        public int RemoteCmdSetPreset(int p1, string dataout)
        {  
            // Here 0 is success and 1 failure. p1 0 loads the named preset, p1 1 saves the current
            // settings under DefaultPresetDir, and any other p1 returns 1.
            int ret = 1;
            switch (p1)
            {
                case 0:   //imposta il valore di default col nome passato

                    LoadPresetFile(dataout, true);
                    ret = 0;
                    break;

                case 1:   //salva col nome indicato in dataout
                    // Path.Combine returns dataout unchanged when it is a rooted path, and '..'
                    // segments can leave the folder, so nothing is saved, and 1 is returned,
                    // unless the combined path resolves inside DefaultPresetDir.
                    string savePath = Path.Combine(DefaultPresetDir, dataout);
                    if (!IsInsideFolder(DefaultPresetDir, savePath))
                        break;

                    SwSettingsSave(savePath);

                    ret = 0;
                    break;
            }

            return ret;
        } // end set preset

        private static bool IsInsideFolder(string baseDir, string path)
        {
            // A null or empty base means the current directory. Both paths are made absolute so
            // '.' and '..' are resolved before comparing.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator keeps sibling folders from matching: a path in C:\P2 starts
            // with C:\P but not with C:\P\.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            string full = Path.GetFullPath(path);
            // The comparison ignores case, so C:\p\x.cfg counts as inside C:\P, while
            // C:\P\..\x.cfg resolves to C:\x.cfg and is rejected.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// From here to RemoteCmdSetTimerAntenna the velocity factor, range and antenna commands
        /// only assign a fixed out value and return 0; the two double setters return 0.0.
        /// </summary>
        public int RemoteCmdGetVelocityFactor(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0";

            return ret;
        }

        public double RemoteCmdSetVelocityFactor(int p1, string dataout)
        {
            double ret = 0;

            return ret;
        } // end set value

        public int RemoteCmdGetVelocityFactorList(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0";

            return ret;
        }

        public int RemoteCmdSetVelocityFactorList(int p1, string dataout)
        {
            int ret = 0;
 

            return ret;
        }

        public int RemoteCmdGetRange(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0";

            return ret;
        }

        public double RemoteCmdSetRange(int p1, string dataout)
        {
            double ret = 0;

            return ret;
        } // end set value

        //p2 returncode
        public int RemoteCmdGetPowerAntenna(int p1, out int p2)
        {
            int ret = 0;
            p2 = 0;

            return ret;
        }

        public int RemoteCmdSetPowerAntenna(int p1, int p2)
        {
            int ret = 0;

            return ret;
        }

        public int RemoteCmdGetSettingAntenna(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0";

            return ret;
        }

        public int RemoteCmdSetSettingAntenna(int p1, string dataout)
        {
            int ret = 0;
           

            return ret;
        }

        public int RemoteCmdGetTimerAntenna(int p1, out string dataout)
        {
            int ret = 0;
            dataout = "0000";

            return ret;
        }

        public int RemoteCmdSetTimerAntenna(int p1, string dataout)
        {
            int ret = 0;
            

            return ret;
        } // end set value

        // get
        public int RemoteCmdGetTimeAxesPM(int p1, out string dataout, int digit)
        {
            int ret = 0;
            // dataout is ret, which is 0, zero-padded to digit places, so digit 4 gives "0000";
            // RemoteCmdGetTriggerPM and RemoteCmdSetTriggerPM below build their strings the same
            // way, and these commands all return 0.
            string format = "D" + digit.ToString();
            dataout = ret.ToString(format);

            return ret;
        }

        public int RemoteCmdSetTimeAxesPM(int p1, string dataout)
        {
            int ret = 0;
           

            return ret;
        } // end set value

        // get
        public int RemoteCmdGetTriggerPM(int p1, out string dataout, int digit)
        {
            int ret = 0;
            string format = "D" + digit.ToString();
            dataout = ret.ToString(format);

            return ret;
        }

        public int RemoteCmdSetTriggerPM(int p1, string dataout, out string dataout2, int digit)
        {
            int ret = 0;
            string format = "D" + digit.ToString();
            dataout2 = ret.ToString(format);

            return ret;
        } // end set value

        /// <summary>
        /// Same pattern as RemoteCmdGetMeasFormat applied to TraceDisplayModeVector: only p1 1 is
        /// accepted, the enum's numeric value is zero-padded to d1 digits, and data stays "0" on
        /// rejection. RemoteCmdSetDisplayMode below returns 0 and changes nothing.
        /// </summary>
        public int RemoteCmdGetDisplayMode(int p1, out string data, int d1)
        {
            data = "0";

            TraceDisplayMode ret = TraceDisplayMode.Data;

            if (p1 <= 0 || p1 > 1)
                return 0;

            ret = TraceDisplayModeVector;
            object value = Convert.ChangeType(ret, ret.GetTypeCode());
            int intData = (int)value;
            string format = "D" + d1.ToString();
            data = intData.ToString(format);
            return 1;

        }

        public int RemoteCmdSetDisplayMode(int p1, int data)
        {
            int ret = 0;

            return ret;
        } //end set value

        public byte[] RemoteCmdGetScreenShot(int p1)
        {
            // Every call renders to the same tmp.png under DeviceInfoHw.FolderPath and returns the
            // bytes read back from it; nothing is caught here, so a missing file surfaces from
            // ReadAllBytes to the caller.
            string pathFile = DeviceInfoHw.FolderPath + "\\tmp.png";

            GenerateGraphicsCb(pathFile);

            byte[] imageArray = System.IO.File.ReadAllBytes(pathFile);

            return imageArray;
        }  //GetScreenShot

        #endregion

        #region hidden

        #region RemoteCmdGet/SetTetraFirstparameter (Hide function)


        /// <summary>
        /// Returns 1 with data "0" for any p1 without reading any state.
        /// </summary>
        public int RemoteCmdGetTetraParameter(int p1, out string data, int d1)
        {
            data = "0";

            return 1;

        }

        public int RemoteCmdSetTetraParameter(int p1, string data, out string retval)
        {
            retval = "0";

            // p1 1 to 3 returns 1 and anything else 0; either way nothing changes and retval stays
            // "0".
            if (p1 <= 0 || p1 > 3)
                return 0;

            return 1;
        } //end set value

        #endregion
        //TS3 - not supported
        public int RemoteCmdSetTetraFile(int p1, string dataout)
        {
            // Returns 1 and ignores dataout.
            int ret = 1;

            return ret;

        } // end set Tetra file

        /// <summary>
        /// The three channel commands return 0 with "0" outputs and change nothing.
        /// </summary>
        public int RemoteCmdGetChannel(int p1, out string data)
        {
            data = "0";

             return 0;
         }  //end functionGetChannel

                 // set channel Tetra

        public int RemoteCmdSetChannel(int p1, string data, out string retval)
        {
            retval = "0";

            return 0;
        }//func set canale

        public int RemoteCmdGetChannelPwr(int p1, out string data)
        {
            data = "0";

            return 0;
          
        } //func GetChannelpwr


#endregion




        

        #endregion





        private void zoomPointMinus_Click(object sender, EventArgs e)
        {

        }

        private void zoomPointPlus_Click(object sender, EventArgs e)
        {

        }

        //title starting button
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            StartOSK1(false);
        }

        private void gridCP_MouseClick(object sender, MouseEventArgs e)
        {

        }

        private void lblSpan_Click(object sender, EventArgs e)
        {
            // Clicking the span label opens the frequency menu with 3 and the frequency label with
            // 1, the same loader the Ctrl+F2 and Ctrl+F3 keys call with 0.
            LoadMenuFreq(3);
        }

        private void lblFreq_Click(object sender, EventArgs e)
        {
            LoadMenuFreq(1);
        }

        /// <summary>
        /// Designer disposal: components are released only when disposing is true, that is from
        /// Dispose rather than a finaliser, and the base Form is disposed in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
