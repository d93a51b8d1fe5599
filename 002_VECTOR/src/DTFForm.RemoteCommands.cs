/*
 * Answers remote commands for the DTFForm. Each method takes a selector p1, writes any reply text
 * to an out parameter and returns a status, mostly 1 when the request was handled and 0 otherwise.
 * Only the velocity-factor, range and screenshot commands read or change form state. The getters
 * build fixed-width text from CABLENAME, CABLEVAL, SweepPointN and Range. The two setters change
 * Dielectric or Range and then run one shared chain of refresh calls. The remaining commands
 * return fixed replies, and the screenshot command renders to a file and returns its bytes.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace VECTOR
{
    public partial class DTFForm : Form, IRemoteCmd
    {
        #region REMOTE_COMMANDS_IMPLEMENTED_BY_CLASS_DTF
        /// <summary>
        /// Case 0 builds the whole list in one string: the point count padded to at least 4 digits,
        /// then one entry per cable, joined by commas. Each entry is an 8-character name, truncated
        /// or left-padded with '0', plus the factor times 1000 in at least 3 digits. E.g. a point
        /// count printing as 201 and one cable "ABC" with 0.66 give "0201" + "00000ABC660". Any
        /// other p1 returns 0 with an empty reply.
        /// </summary>
        public int RemoteCmdGetVelocityFactorList(int p1, out string dataout)
        {
            int retval = 0;
            dataout = "";
            try
            {
                string strCalData;
                short HwCalVal;
                switch (p1)
                {
                    case 0:
                        strCalData = SweepPointN.UiVal.ToString();
                        if (strCalData.Length < 4)
                        {
                            //add padding left with '0'.
                            dataout = strCalData.PadLeft(4, '0');
                        }
                        else
                        {
                            dataout = strCalData;
                        }
                        for (int i = 0; i < NCable; i++)
                        {
                            // limited to 150 cable 
                            if (i > 150)
                            {
                                break;
                            }
                            if (CABLENAME[i].Length >= 8)
                            {
                                dataout += CABLENAME[i].Substring(0, 8);
                            }
                            else
                            {
                                //pad left with '0' cable name.
                                dataout += CABLENAME[i].PadLeft(8, '0');
                            }
                            
                            // Convert.ToInt16 rounds to the nearest whole number, so 0.6667 gives
                            // 667. A product outside the short range throws OverflowException, and
                            // the catch below turns that into a 0 return with the reply only
                            // partly built.
                            HwCalVal = Convert.ToInt16(CABLEVAL[i] * 1000);
                            dataout += HwCalVal.ToString("D3");
                            // There is no comma after the last entry. With NCable 0 the reply is
                            // the padded point count alone, still with return 1.
                            if (i < NCable - 1)
                            {
                                dataout += ",";
                            }
                        }
                        retval = 1;
                        break;
                    case 1:
                        break;
                    default:
                        break;
                }
            }
            catch (SystemException ex)
            {
                // The exception is not rethrown, so the caller sees a failure only as the 0
                // return.
                String tmp;
                tmp = ex.Message;
            }

            return retval;
        }
        /// <summary>
        /// Case 0 makes CABLEVAL[index] the Dielectric value and then runs the same call chain as
        /// RemoteCmdSetRange, differing only in the LoadMenuDtfCb argument. An index outside
        /// CABLEVAL changes nothing and returns 0.
        /// </summary>
        public int RemoteCmdSetVelocityFactorList(int p1, string dataout)
        {
            int retval = 0;
            int iParam = -1;// initialized with invalid value.

            switch (p1)
            {
                case 0:
                    // E.g. "3" selects CABLEVAL[3]. Text that is not an integer in the short range
                    // throws out of this method, since nothing here catches it.
                    iParam = Convert.ToInt16(dataout);
                    if (iParam >= 0 && iParam < CABLEVAL.Length)
                    {
                        Dielectric.UiVal = CABLEVAL[iParam];
                        CheckDielectric();
                        DTF_AdjustFrequencies();
                        UpdateMkFreqIdx();
                        InitPlotCb(true);
                        LoadMenuDtfCb(1);
                        ChkActiveMkFreq();
                        retval = 1;
                    }
                    break;
                case 1:
                    break;
                default:
                    break;
            }
            return retval;
        }
        /// <summary>
        /// For any p1 other than 0 the reply stays "000000-1" and the return is 0. Case 0 formats
        /// Range.UiVal with TO_STR__RANGE and pads it to at least 8 characters.
        /// </summary>
        public int RemoteCmdGetRange(int p1, out string dataout)
        {
            int retval = 0;
            dataout = "000000-1";
            string strCalData;
            switch (p1)
            {
                case 0:
                    strCalData = Range.UiVal.ToString(TO_STR__RANGE);
                    if (strCalData.Length < 8)
                    {
                        //add padding left with '0'.
                        dataout = strCalData.PadLeft(8, '0');
                    }
                    else
                    {
                        dataout = strCalData;
                    }
                    retval = 1;
                    break;
                default:
                    break;
            }
            return retval;
        }
        public double RemoteCmdSetRange(int p1, string dataout)
        {
            double retval = 0;
            switch (p1)
            {
                case 0:
                    Range.UiVal = Convert.ToDouble(dataout);
                    CheckRange();
                    DTF_AdjustFrequencies();
                    UpdateMkFreqIdx();
                    InitPlotCb(true);
                    LoadMenuDtfCb(2);
                    ChkActiveMkFreq();
                    retval = Range.UiVal;
                    
                    break;
                default:
                    break;
            }
            return retval;
        }
        public int RemoteCmdGetPowerAntenna(int p1, out int p2)
        {
            // not implemented. 
            int retval = 0;
            p2 = 0;
            return retval;
        }
        public int RemoteCmdSetPowerAntenna(int p1, int p2)
        {
            // not implemented. 
            int retval = 0;
            return retval;
        }

        public int RemoteCmdGetSettingAntenna(int p1, out string dataout)
        {
            // not implemented. 
            int retval = 0;
            dataout = "0";
            return retval;
        }

        public int RemoteCmdSetSettingAntenna(int p1, string dataout)
        {
            // not implemented. 
            int retval = 0;
            return retval;
        }
        /// <summary>
        /// Fixed reply "0000" and return 0 for every p1.
        /// </summary>
        public int RemoteCmdGetTimerAntenna(int p1, out string dataout)
        {
            int retval = 0;
            dataout = "0000";
            return retval;
        }
        public int RemoteCmdSetTimerAntenna(int p1, string dataout)
        {
            int retval = 0;
            return retval;
        }

        /// <summary>
        /// The reply is 0 written with digit places, e.g. digit 4 gives "0000". The return is
        /// always 0.
        /// </summary>
        public int RemoteCmdGetTimeAxesPM(int p1, out string dataout, int digit)
        {
            // not implemented. 
            int retval = 0;

            string digitString = "D" + digit.ToString();

            dataout = retval.ToString(digitString);
            return retval;
        }
        public int RemoteCmdSetTimeAxesPM(int p1, string dataout)
        {
            // not implemented. 
            int retval = 0;
            return retval;
        }
        public int RemoteCmdGetTriggerPM(int p1, out string dataout, int digit)
        {
            // not implemented. 
            int retval = 0;

            string digitString = "D" + digit.ToString();

            dataout = retval.ToString(digitString);
            return retval;
        }
        /// <summary>
        /// Puts the same zero-filled reply into dataout2. p1 and dataout are not read.
        /// </summary>
        public int RemoteCmdSetTriggerPM(int p1, string dataout, out string dataout2, int  digit)
        {
            // not implemented. 
            int retval = 0;
            string digitString;

            digitString = "D" + digit.ToString();

            dataout2 = retval.ToString(digitString);

            return retval;
        }
        #region DCR
        /// <summary>
        /// Returns 1 with reply "0" for every p1.
        /// </summary>
        public int RemoteCmdGetDisplayMode(int p1, out string data, int d1)
        {
            data = "0";

            return 1;
        }
        public int RemoteCmdSetDisplayMode(int p1, int data)
        {
            int retval = 0;
            return retval;
        }
        #endregion
        // screenshot
        public byte[] RemoteCmdGetScreenShot(int p1)
        {
            // The file name is fixed, so each call overwrites the previous capture. If FolderPath
            // is empty the path becomes "\tmp.png", rooted on the current drive.
            string path = DeviceInfoHw.FolderPath + "\\tmp.png";

            // save to file
            GenerateGraphicsCb(path);

            //get data from file
            byte[] retval = File.ReadAllBytes(path);
            // The read must follow the call above, because the bytes come from the file it leaves
            // at path. ReadAllBytes throws if the file is missing, and nothing here catches that.
            return retval;
        }

        #region TETRA parameter
        public int RemoteCmdGetTetraParameter(int p1, out string data, int d1)
        {
            data = "0";
            return 1;
        }
        /// <summary>
        /// p1 of 1, 2 or 3 returns 1, and any other p1 returns 0. data is not read and the reply is
        /// "0" either way.
        /// </summary>
        public int RemoteCmdSetTetraParameter(int p1, string data, out string retval)
        {
            retval = "0";

            if ((p1 <= 0) || (p1 > 3))
            {
                return 0;
            }

            return 1;
        }
        #endregion

        // File
        public int RemoteCmdSetTetraFile(int p1, string dataout)
        {
            // Returns 1 without reading p1 or dataout.
            int retval = 1;
            return retval;
        }
        #endregion

        #region NOT IMPLEMENTED

        #region MULTICHANNEL
        /// <summary>
        /// The channel commands reply "0" and return 0 for every p1.
        /// </summary>
        public int RemoteCmdGetChannel(int p1, out string data)
        {
            data = "0";

            return 0;
        }
        public int RemoteCmdSetChannel(int p1, string data, out string retval)
        {
            retval = "0";

            return 0;
        }
        public int RemoteCmdGetChannelPwr(int p1, out string data)
        {
            data = "0";

            return 0;
        }
        #endregion

        #endregion

        #region TYPES
        /// <summary>
        /// The integers are set explicitly, so a stored number keeps its meaning if members are
        /// reordered.
        /// </summary>
        private enum DTFMode
        {
            FromFile = 0,
            SingleShot = 1,
            Auto = 2,
        }

        private enum DTFWindow
        {
            None = 0,
            Hann = 1,
        }

        private enum MenuList
        {
            NONE = 0,
            MARKER_MAIN = 1,
            MARKER_NORMAL_1 = 2,
            MARKER_NORMAL_2 = 3,
            MARKER_SEARCH = 4,
            TRACE = 5,
            FREQ = 6,
            SETUP = 7,
            SETUP2 = 8,
            SETUP3 = 9,
            POWER = 10,
            UTILITY = 11,
            MEASURE = 12,
            FORMAT = 13,
            SCALE = 14,
            MODE = 15,
            SAVE = 16,
            CW_DBG = 17,
            CAL = 18,
            CAL3T = 19,
            CAL12T = 20,
            MEASSETUPS = 21,
            MKLAYOUT1 = 22,
            MKLAYOUT2 = 23,
            DTF = 24,
        }

        private enum ModifyCalibrationStatus
        {
            None = 0,
            Reset = 1,
            Reload = 2,
        }

        private enum TraceAdvOption
        {
            None = 0,
            Ref = 1,
            Meas = 2,
        }

        private delegate void GestBattDel(bool batt, int lev, bool charge);
        private delegate void GestFormLoad();
        private delegate void LoadMenuDelegate(int param);
        private delegate void PlotDel();
        private delegate void PlotInitDel(bool ReInitAmplVector);
        private delegate void ReloadMenuDel(int var);
        private delegate void SetLblTextDel(Label lbl, string txt);
        private delegate void SetLblVisibleDel(Label lbl, bool val);
        private delegate void SetParamValueDelegate(string param);
        private delegate void SetTxtDbg(string str);
        #endregion
    }
}
