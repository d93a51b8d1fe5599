/*
 * Packs command parameters into byte frames with BitConverter, in host byte order, and hands each
 * frame to PNA4500DllInterface.DecodeCmdVNALib with a command code. The call's integer result
 * becomes 0 or a negative status, and any reply is read back from the buffer passed by ref. Every
 * hardware command except CmdGetDeviceInfoHw is gated by UseHW, so without hardware those return 0
 * and leave their outputs untouched. CmdReadSpectrumParams must run before CmdRead5MHzSpectrum: it
 * stores nSpectrumPointsRequested and nPowerChannelsRequested, which the spectrum read checks and
 * uses to size the reply it waits for. The remaining methods move UI updates onto the form's
 * thread and format frequency labels.
 */
#region Using Directives

using System;
using System.CodeDom.Compiler;
using System.Timers;
using System.Data;
using System.Drawing.Imaging;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Numerics;
using System.Runtime;
using System.Dynamic;
using System.Media;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Microsoft.Win32;

#endregion

namespace VECTOR
{
    public partial class PANForm5MHz : Form, IRemoteCmd
    {
        /// <summary>
        /// Sends the sweep setup and stores the point count and channel count that the device
        /// answers with. Returns the raw call result on success. It returns -1 if the call reports
        /// a negative value, and -2 if the reply length matches neither RxSize nor the frame
        /// length. When UseHW is false it sends nothing and returns 0.
        /// </summary>
        private int CmdReadSpectrumParams(int FpgaConfig, int Fstart, int Fstop, int Fcpbw, int Fcpstep, bool cpEnabled, 
            ushort ptsSize) {
            int status = 0;
            int RxSize = 1;
            byte[] MsgRx;
            int MsgIdx = 0;
            ushort bufferSize = 0;
            
            if (UseHW)
            {
                // The 32-byte frame is filled exactly: seven 4-byte ints (28 bytes), then the
                // 2-byte buffer size and the 2-byte point size. Adding a field needs a larger
                // array, or Array.Copy will throw.
                MsgRx = new byte[32];
                MsgIdx = 0;
                bufferSize = 2048;
                // PARAM_CMD_LENGTH
                int tmp = 4;
                // The first int is the constant 4 under the PARAM_CMD_LENGTH label, and the
                // firmware config that follows is always sent as 0.
                byte[] arr = BitConverter.GetBytes(tmp);
                Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                MsgIdx += arr.Length;
                //PARAM_FPGA_CFG
                arr = BitConverter.GetBytes(FpgaConfig);
                Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                MsgIdx += arr.Length;
                //PARAM_FIRMW_CFG
                int firmwConfig = 0;
                arr = BitConverter.GetBytes(firmwConfig);
                Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                MsgIdx += arr.Length;
                //PARAM_FSTART
                arr = BitConverter.GetBytes(Fstart);
                Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                MsgIdx += arr.Length;
                //PARAM_FSTOP
                arr = BitConverter.GetBytes(Fstop);
                Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                MsgIdx += arr.Length;
                // When cpEnabled is false, both channel-power fields are sent as zeros and Fcpbw
                // and Fcpstep are ignored; the frame stays 32 bytes either way.
                if (cpEnabled)
                {
                    //PARAM_CPLOWER
                    arr = BitConverter.GetBytes(Fcpbw);
                    Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                    MsgIdx += arr.Length;
                    //PARAM_CPHIGHER
                    arr = BitConverter.GetBytes(Fcpstep);
                    Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                    MsgIdx += arr.Length;
                }
                else
                {
                    //PARAM_CPLOWER
                    tmp = 0;
                    arr = BitConverter.GetBytes(tmp);
                    Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                    MsgIdx += arr.Length;
                    //PARAM_CPHIGHER
                    arr = BitConverter.GetBytes(tmp);
                    Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                    MsgIdx += arr.Length;
                }
                //PARAM_BUFFER
                arr = BitConverter.GetBytes(bufferSize);
                Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                MsgIdx += arr.Length;
                //PARAM_PTS_SIZE
                arr = BitConverter.GetBytes(ptsSize);
                Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                MsgIdx += arr.Length;

                // The same buffer carries the request in and the reply out, and the counts below
                // are read from it right after the call.
                status = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_SPECTRUM_PARAMS,
                    ref MsgRx, ref RxSize);
                if (status < 0) {
                    status = -1;
                    return status;
                }
                // A nonnegative result is accepted only if it equals RxSize after the call or the
                // 32 bytes written. For example, a return of 20 with RxSize 40 gives -2 and leaves
                // the stored counts unchanged.
                if (status != RxSize && status != MsgIdx) {
                    status = -2;
                    return status;
                }
                // The reply starts with a 4-byte command id and a 4-byte general status, so the
                // spectrum point count is read at offset 8 and the power-channel count at offset
                // 12.
                MsgIdx = sizeof(int) // CMD ID
                         + sizeof(int);  // GENERAL STATUS

                // AFTER CMD_GENERAL_STATUS we receive the following
                nSpectrumPointsRequested = BitConverter.ToInt32(MsgRx, MsgIdx);
                MsgIdx += sizeof(int);

                nPowerChannelsRequested = BitConverter.ToInt32(MsgRx, MsgIdx);

            }

            return status;
        }

        /// <summary>
        /// Requests one spectrum and decodes it into amplitude values (MeasData, MeasCount) and
        /// channel power values (PwrValues, PwrCount). It returns -1 without calling the device if
        /// nonzero counts have not been stored yet. A negative call result is logged and returned;
        /// otherwise the last nonnegative result is returned. The ref outputs are replaced only on
        /// the success path.
        /// </summary>
        private int CmdRead5MHzSpectrum(int Fstart, int Fstop, ushort ptsSize, ref int MeasCount,
            ref int PwrCount, ref float[] MeasData, ref float[] PwrValues) {
            int status = 0;
            int RxSize = 1;
            byte[] MsgRx;
            int MsgIdx = 0;
            ushort bufferSize = 0;
            ushort dataLen = 0;
            
            // Starts at -1 so that after the loop it equals the number of repeated requests.
            int entryCount = -1;
            int expectedRxSize = 0;
            if (UseHW) {
                // Both counts come from CmdReadSpectrumParams. With either still zero the read is
                // refused and a debug line is written instead.
                if (nSpectrumPointsRequested == 0 || nPowerChannelsRequested == 0) {
                    string str = "Plot Error: chiamare CmdReadSpectrumParams PRIMA di richiedere lo spettro";
                    WriteDebug(str);
                    return -1;
                }

                // Each pass rebuilds the 16-byte request: the 4-byte flags (0), Fstart and Fstop,
                // then the 2-byte buffer size 2048 and the 2-byte sample width ptsSize.
                do {
                    entryCount++;

                    MsgRx = new byte[16];
                    MsgIdx = 0;

                    int flags = 0x00;
                    bufferSize = 2048;
                    dataLen = ptsSize;
                    //PARAM_FLAGS
                    byte[] arr = BitConverter.GetBytes(flags);
                    Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                    MsgIdx += arr.Length;
                    //PARAM_FSTART
                    arr = BitConverter.GetBytes(Fstart);
                    Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                    MsgIdx += arr.Length;
                    //PARAM_FSTOP
                    arr = BitConverter.GetBytes(Fstop);
                    Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                    MsgIdx += arr.Length;
                    //PARAM_BUFFER
                    arr = BitConverter.GetBytes(bufferSize);
                    Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                    MsgIdx += arr.Length;
                    //PARAM_PTS_SIZE
                    arr = BitConverter.GetBytes(dataLen);
                    Array.Copy(arr, 0, MsgRx, MsgIdx, arr.Length);
                    MsgIdx += arr.Length;

                    // Size of a complete reply: 8 header bytes plus one sample of dataLen bytes
                    // per spectrum point and per power channel. For example, 1024 points, 8
                    // channels and dataLen 2 give 8 + 2048 + 16 = 2072.
                    expectedRxSize = 2 * sizeof(int)        // CMD ID    + GEN STATUS
                                     + nSpectrumPointsRequested * dataLen
                                     + nPowerChannelsRequested * dataLen;

                    // The request is repeated while the call returns a nonnegative count smaller
                    // than expectedRxSize, treating a short return as a partial segment. A
                    // negative result ends the loop at once. Only the buffer from the last call is
                    // decoded.
                    status = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_PANORAMA_SPECTRUM, ref MsgRx, ref RxSize);
                } while (status >= 0 && status < expectedRxSize);  // Segmented buffer!

                if (status < 0) {
                    string str = "Plot Error: " + status.ToString();
                    WriteDebug(str);
                } else {
                    // Decoding starts at offset 0: a 4-byte amplitude count, that many samples of
                    // dataLen bytes each, then a 4-byte power count followed by its samples.
                    int ptr = 0;

                    int nPoints = 0;

                    // INDICA IL NUMERO DI PUNTI A CUI SEGUIRANNO I VALORI DI AMPIEZZA
                    nPoints = BitConverter.ToInt32(MsgRx, ptr);
                    ptr += 4;

                    // I PUNTI SONO I VALORI DI AMPIEZZA DI CIASCUN BIN DELLO SPETTRO
                    float[] m_data = new float[nPoints];
                    for (int i = 0; i < nPoints; i++) {
                        double val = 0;
                        // Samples are turned into levels by width. One byte gives 50 minus the
                        // byte, so raw 80 becomes -30. Two bytes give 50 minus the unsigned value
                        // divided by RefLevelDbMax. Four bytes are read as a float as is. Any
                        // other ptsSize leaves each value at 0 while ptr still advances by
                        // dataLen.
                        switch (dataLen) {
                            case 1:
                                val = Convert.ToDouble(50 - MsgRx[ptr]);
                                break;
                            case 2:
                                val = Convert.ToDouble(50 - (double)BitConverter.ToUInt16(MsgRx, ptr) / RefLevelDbMax);
                                break;
                            case 4:
                                val = Convert.ToDouble(BitConverter.ToSingle(MsgRx, ptr)); 
                                break;
                        }
                        m_data[i] = Convert.ToSingle(val);
                        ptr += dataLen;
                    }

                    // The decoded values go into a new array sized to nPoints, so the caller's
                    // MeasData is replaced rather than filled in place, and its old length does
                    // not matter.
                    MeasData = new float[nPoints];
                    Array.Copy(m_data, 0, MeasData, 0, nPoints);

                    MeasCount = nPoints;

                    // INDICA IL NUMERO DI PUNTI A CUI SEGUIRANNO I VALORI DI POTENZA
                    nPoints = BitConverter.ToInt32(MsgRx, ptr);
                    // A negative power count is clamped to 0, giving an empty PwrValues and a
                    // PwrCount of 0.
                    if (nPoints < 0) nPoints = 0;
                    ptr += 4;

                    // I PUNTI SONO I VALORI DI POTENZA DI CIASCUN CANALE
                    PwrValues = new float[nPoints];
                    for (int i = 0; i < nPoints; i++) {
                        double val = 0;
                        // Power samples follow the same width rules as the amplitudes, except that
                        // the 2-byte case reads a signed Int16.
                        switch (dataLen) {
                            case 1:
                                val = Convert.ToDouble(50 - MsgRx[ptr]);
                                break;
                            case 2:
                                val = Convert.ToDouble(50 - (double)BitConverter.ToInt16(MsgRx, ptr) / RefLevelDbMax);
                                break;
                            case 4:
                                val = Convert.ToDouble(BitConverter.ToSingle(MsgRx, ptr));
                                break;
                        }
                        PwrValues[i] = Convert.ToSingle(val);
                        ptr += dataLen;                        
                    }

                    PwrCount = nPoints;
                }
            }
            return status;
        }

        /// <summary>
        /// Sends the measurement configuration and the current traces status word, with bit 8
        /// (0x100) ORed in when flag is true; for example, TracesStatus 0x05 with flag true sends
        /// 0x105. A false flag only skips the OR, so a bit 8 already set in TracesStatus is sent
        /// unchanged. Returns -1 if the call is negative or RxSize does not come back as 8.
        /// </summary>
        private int CmdEnableExtIoCommunication(bool flag) {
            int status = 0;
            int MsgIdx = 0;
            int MsgCountRx = 0;
            byte[] MsgTx = new byte[8];
            // Refreshing the measurement and trace status first makes TracesStatus current before
            // it is copied. The frame is built even when UseHW is false, but then nothing is sent.
            UpdateMeasStatus();  //aggiorna status GenStatus CustomStatus MeasStatus
            UpdateTracesStatus();
            MsgCountRx = TracesStatus;

            Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, MsgTx, MsgIdx, 4);
            MsgIdx += 4;
            
            MsgCountRx |= flag ? (1 << 8) : 0;
            Array.Copy(BitConverter.GetBytes(MsgCountRx), 0, MsgTx, MsgIdx, 4);
            MsgIdx += 4;

            if (UseHW) {
                int RxSize = 0;
                int ris = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_ENABLE_EXTIO_COMM,
                    ref MsgTx, ref RxSize);
                if (ris < 0) {
                    status = -1;
                }
                if (RxSize != MsgIdx) {
                    status = -1;
                }
            }
            return status;
        }

        /// <summary>
        /// Sends a 12-byte frame (the constant 4, the hardware configuration id and the force flag)
        /// under command code 25 and requires RxSize to come back as 12. The 150 ms sleep runs on
        /// every call, with or without hardware, so the calling thread always waits that long.
        /// </summary>
        private int CmdSetFpgaFout(int fpgaHwConfigID, int forceFlag) {
            int status = 0;
            int MsgIdx = 0;

            int iUn1 = 4;
            byte[] MsgTx = new byte[CMD_SET_FREQ_AND_LEVEL];

            Array.Copy(BitConverter.GetBytes(iUn1), 0, MsgTx, MsgIdx, 4);
            MsgIdx += 4;

            Array.Copy(BitConverter.GetBytes(fpgaHwConfigID), 0, MsgTx, MsgIdx, 4);
            MsgIdx += 4;

            Array.Copy(BitConverter.GetBytes(forceFlag), 0, MsgTx, MsgIdx, 4);
            MsgIdx += 4;

            if (UseHW) {
                int RxSize = 0;
                int ris = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(25, ref MsgTx, ref RxSize);
                if (ris < 0) {
                    status = -1;
                }
                if (RxSize != MsgIdx) {
                    status = -1;
                }
            }
            Thread.Sleep(150);
            return status;
        }

        /// <summary>
        /// Reads the serial string from the VEM board, starting with a one-byte buffer and a size
        /// of 1. On a nonnegative result the buffer is decoded as ASCII and DeviceInfoHw.pan500 is
        /// set to 1; otherwise pan500 is set to 0 and the error code is logged. Without hardware it
        /// returns an empty string and leaves pan500 as it was.
        /// </summary>
        string FoundPan500() {
            string SerVEMc;
            SerVEMc = "";
            // Legge SN da scheda VEM
            byte[] serVEM;
            serVEM = new byte[1];  // size = 1: to get the length of the serial number (usually 6)
            int dat_sizeser;
            dat_sizeser = 1; // to get the length of the serial number (usually 6)
            if (UseHW) {
                int risVEM = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_GET_VEM_HW, ref serVEM, ref dat_sizeser);
                if (risVEM >= 0) {
                    SerVEMc = System.Text.Encoding.ASCII.GetString(serVEM);
                    DeviceInfoHw.pan500 = 1;
                } else {
                    DeviceInfoHw.pan500 = 0;
                    string strdebug = "CmdReadVEMserial error: " + risVEM.ToString();
                    WriteDebug(strdebug);
                }
            }
            return SerVEMc;
        }

        /// <summary>
        /// Sends Mask as a 4-byte value under command code 7. Only a negative call result is
        /// reported as -1; the reply size is not checked.
        /// </summary>
        private int CmdResetStatus(int Mask) {
            int status = 0;
            byte[] MsgTx = BitConverter.GetBytes(Mask);
            int RxSize = 0;
            if (UseHW) {
                int risVEM = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(
                    7, ref MsgTx, ref RxSize);
                if (risVEM < 0) {
                    status = -1;
                }
            }
            return status;
        }

        /// <summary>
        /// Switches the signal on or off by choosing between two command codes; the one-byte buffer
        /// carries no data.
        /// </summary>
        private int CmdEnableSignalVEM(bool state) {
            int status = 0;
            byte[] MsgTx = new byte[1];
            int RxSize = 0;
            if (UseHW) {
                if (state) {
                    int risVEM = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SIGNAL_ON, ref MsgTx, ref RxSize);
                    if (risVEM < 0) {
                        status = -1;
                    }
                } else {
                    int risVEM = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SIGNAL_OFF, ref MsgTx, ref RxSize);
                    if (risVEM < 0) {
                        status = -1;
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Packs a calibration point into 9 bytes: the type as one byte at offset 0, Frequency as 4
        /// bytes at offset 1, then the first two BitConverter bytes of DDS at offset 5 and of DAC
        /// at offset 7. Only a negative call result counts as failure.
        /// </summary>
        private int CmdSetFreqAndLevel(AlcCalibrationPoint CalPoint) {
            int status = 0;
            int MsgIdx = 0;
            byte[] MsgTx = new byte[9];

            MsgTx[MsgIdx] = (byte)CalPoint.CalibrationType;
            MsgIdx++;

            Array.Copy(BitConverter.GetBytes(CalPoint.Frequency), 0, MsgTx, MsgIdx, 4);
            MsgIdx += 4;

            Array.Copy(BitConverter.GetBytes(CalPoint.DDS), 0, MsgTx, MsgIdx, 2);
            MsgIdx += 2;

            Array.Copy(BitConverter.GetBytes(CalPoint.DAC), 0, MsgTx, MsgIdx, 2);
            if (UseHW) {
                int RxSize = 0;
                int risVEM = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(CMD_SET_FREQ_AND_LEVEL, ref MsgTx, ref RxSize);
                if (risVEM < 0) {
                    status = -1;
                }
            }
            return status;
        }

        /// <summary>
        /// Queries the IF1 frequency, the global offset level and the calibration frequency, read
        /// in that order as int, float and int from consecutive 4-byte slots. On a negative result
        /// it returns -1 before touching the ref outputs, and without hardware they are left
        /// unchanged.
        /// </summary>
        private int CmdGetIF1FreqAndGlbOffsetLevel(ref int freq, ref float level_db, ref int freqTaratura) {
            int status = 0;
            int MsgIdx = 0;
            byte[] MsgTx = new byte[8];

            if (UseHW) {
                int RxSize = 0;
                int risVEM = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_IF1FREQ_GLBOFSLEV, ref MsgTx, ref RxSize);
                if (risVEM < 0) {
                    status = -1;
                    return status;
                }
                freq = BitConverter.ToInt32(MsgTx, MsgIdx);
                MsgIdx += 4;

                level_db = BitConverter.ToSingle(MsgTx, MsgIdx);
                MsgIdx += 4;

                freqTaratura = BitConverter.ToInt32(MsgTx, MsgIdx);
                MsgIdx += 4;
            }
            return status;
        }

        /// <summary>
        /// Sends the IF1 frequency as a 4-byte int followed by the offset level as a 4-byte float.
        /// Only a negative result is reported as failure.
        /// </summary>
        private int CmdSetIF1FreqAndGlbOffsetLevel(int freq, float level_db) {
            int status = 0;
            int MsgIdx = 0;
            byte[] MsgTx = new byte[8]; 

            Array.Copy(BitConverter.GetBytes(freq), 0, MsgTx, MsgIdx, 4);
            MsgIdx += 4;

            Array.Copy(BitConverter.GetBytes(level_db), 0, MsgTx, MsgIdx, 4);
            MsgIdx += 4;

            if (UseHW) {
                int RxSize = 0;
                int risVEM = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_IF1FREQ_GLBOFSLEV, ref MsgTx, ref RxSize);
                if (risVEM < 0) {
                    status = -1;
                }
            }
            return status;
        }

        /// <summary>
        /// Unlike the other commands, this one calls the library even when UseHW is false. It
        /// starts from an empty buffer. Only a result of exactly 0 passes the returned bytes and
        /// RxSize to device.InitializeDeviceInfoHw, whose result is then returned; any other value
        /// is returned as it came.
        /// </summary>
        private int CmdGetDeviceInfoHw(ref DeviceInfoHwClass device) {
            int status = 0;
            byte[] MsgRx = new byte[0];
            int RxSize = 0;

            status = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(16, ref MsgRx, ref RxSize);
            if (status == 0) {
                status = device.InitializeDeviceInfoHw(MsgRx, RxSize);
            }
            return status;
        }

        /// <summary>
        /// Sends the operating mode, configuration id and window type as three 4-byte fields and
        /// expects RxSize to come back as 12. The unsigned mode is written as its raw 32 bits.
        /// </summary>
        private int CmdSetParamsBeforeStart(uint hwOperatingnMode, int hwConfigId, int winType) {
            int status = 0;
            int MsgIndexTx = 0;
            byte[] MsgTx = new byte[CMD_SET_FREQ_AND_LEVEL];

            Array.Copy(BitConverter.GetBytes(hwOperatingnMode), 0, MsgTx, MsgIndexTx, 4);
            MsgIndexTx += 4;

            Array.Copy(BitConverter.GetBytes(hwConfigId), 0, MsgTx, MsgIndexTx, 4);
            MsgIndexTx += 4;

            Array.Copy(BitConverter.GetBytes(winType), 0, MsgTx, MsgIndexTx, 4);
            MsgIndexTx += 4;

            if (UseHW) {
                int RxSize = 0;
                int ris = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_INIT_PARAMS, ref MsgTx, ref RxSize);
                if (ris < 0) {
                    status = -1;
                }
                if (RxSize != MsgIndexTx) {
                    status = -1;
                }
            }
            return status;
        }

        /// <summary>
        /// Scales the LO frequency in MHz by freqDivisor, the same value FormatFreqString uses as
        /// its MHz threshold. It sends the channel index (4 bytes) plus the product as an 8-byte
        /// double, 12 bytes in all, which RxSize must match.
        /// </summary>
        private int CmdSetFpgaNco(int hwChannelIdx, double hwLoFreqMHz) {
            int status = 0;
            int MsgIndexTx = 0;
            double ddsVal = hwLoFreqMHz * freqDivisor;
            byte[] MsgTx = new byte[CMD_SET_FREQ_AND_LEVEL];

            Array.Copy(BitConverter.GetBytes(hwChannelIdx), 0, MsgTx, MsgIndexTx, 4);
            MsgIndexTx += 4;

            Array.Copy(BitConverter.GetBytes(ddsVal), 0, MsgTx, MsgIndexTx, 8);
            MsgIndexTx += 8;

            if (UseHW) {
                int RxSize = 0;
                int ris = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_FPGA_NCO, ref MsgTx, ref RxSize);
                if (ris < 0) {
                    status = -1;
                }
                if (RxSize != MsgIndexTx) {
                    status = -1;
                }
            }
            return status;
        }

        /// <summary>
        /// The 6-byte frame holds a payload length of 2 followed by the two option bytes. RxSize is
        /// preset to 6 and must still be 6 afterwards, so any other length from the call gives -1.
        /// </summary>
        private int CmdSetHwOptions(byte option1, byte option2) {
            int status = 0;
            byte[] MsgTx = new byte[6];
            int RxSize = MsgTx.Length;
            int PayloadLen = 2;
            int MsgIndexTx = 0;
            if (UseHW) {
                Array.Copy(BitConverter.GetBytes(PayloadLen), 0, MsgTx, MsgIndexTx, 4);
                MsgIndexTx += 4;

                MsgTx[MsgIndexTx] = option1;
                MsgIndexTx++;

                MsgTx[MsgIndexTx] = option2;
                MsgIndexTx++;

                int ris = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_HWOPTIONS, ref MsgTx, ref RxSize);
                if (ris < 0) {
                    status = -1;
                }
                if (RxSize != MsgTx.Length) {
                    status = -1;
                }
            }
            return status;
        }

        /// <summary>
        /// Sends the same 6-byte layout with the option bytes zeroed and reads the answer from
        /// offsets 4 and 5 of the returned buffer. On a negative result or a length other than 6,
        /// both options are set to 0 and -1 is returned. Without hardware they are left unchanged
        /// and 0 is returned.
        /// </summary>
        private int CmdGetHwOptions(ref byte option1, ref byte option2) {
            int status = 0;
            byte[] MsgTx = new byte[6];
            Array.Clear(MsgTx, 0, MsgTx.Length);
            int RxSize = MsgTx.Length;
            int PayloadLen = 2;
            int MsgIndexTx = 0;
            if (UseHW) {
                Array.Copy(BitConverter.GetBytes(PayloadLen), 0, MsgTx, MsgIndexTx, 4);
                MsgIndexTx += 4;

                int ris = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_HWOPTIONS, ref MsgTx, ref RxSize);
                if (ris < 0) {
                    option1 = 0;
                    option2 = 0;
                    status = -1;
                    return status;
                }
                if (RxSize != MsgTx.Length) {
                    option1 = 0;
                    option2 = 0;
                    status = -1;
                    return status;
                }

                option1 = MsgTx[MsgIndexTx];
                MsgIndexTx++;

                option2 = MsgTx[MsgIndexTx];
                MsgIndexTx++;
            }
            return status;
        }

        #region METODI CALLBACK
        /// <summary>
        /// The callbacks below share one pattern. When called off the form's thread, a callback
        /// re-invokes itself through Invoke with the same argument, which blocks until the UI
        /// thread has run it; otherwise it acts directly. Invoke rethrows exceptions raised by the
        /// target, and the empty catch discards these along with errors such as a missing window
        /// handle, so such a call is silently dropped.
        /// </summary>
        private void LoadMenuTraceCb(int param) {
            if (this.btn1.InvokeRequired) {
                LoadMenuDelegate d = new LoadMenuDelegate(LoadMenuTraceCb);
                try {
                    this.Invoke(d, new object[] { param });
                } catch { }
            } else
                LoadMenuTrace(param);
        }
        private void LoadMenuUtilityCb(int param) {
            if (this.btn1.InvokeRequired) {
                LoadMenuDelegate d = new LoadMenuDelegate(LoadMenuUtilityCb);
                try {
                    this.Invoke(d, new object[] { param });
                } catch { }
            } else
                LoadMenuUtility(param);
        }
        private void LoadMenuScaleCb(int param) {
            if (this.btn1.InvokeRequired) {
                LoadMenuDelegate d = new LoadMenuDelegate(LoadMenuScaleCb);
                try {
                    this.Invoke(d, new object[] { param });
                } catch { }
            } else
                LoadMenuScale(param);
        }
        /// <summary>
        /// SelectedButton is set before dispatch, even for values outside 1 to 6, which reach no
        /// handler. Each handler receives its own button number.
        /// </summary>
        private void TouchKeyFunctionCb(int param) {
            if (this.btn1.InvokeRequired) {
                LoadMenuDelegate d = new LoadMenuDelegate(TouchKeyFunctionCb);
                try {
                    this.Invoke(d, new object[] { param });
                } catch { }
            } else {
                SelectedButton = param;
                switch (param) {
                    case 1:
                        CurrentMenu.Btn1Function(1);
                        break;
                    case 2:
                        CurrentMenu.Btn2Function(2);
                        break;
                    case 3:
                        CurrentMenu.Btn3Function(3);
                        break;
                    case 4:
                        CurrentMenu.Btn4Function(4);
                        break;
                    case 5:
                        CurrentMenu.Btn5Function(5);
                        break;
                    case 6:
                        CurrentMenu.Btn6Function(6);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// After the current menu handles the value, a non-empty edit box gets focus with its text
        /// selected, so the next typed value replaces it.
        /// </summary>
        private void EnterParamCb(double param) {
            if (this.btn1.InvokeRequired) {
                EnterParamDelegate d = new EnterParamDelegate(EnterParamCb);
                try {
                    this.Invoke(d, new object[] { param });
                } catch { }
            } else {
                CurrentMenu.EnterFunction(param);
                if (txtParamEdit.Text != "") {
                    this.ActiveControl = this.txtParamEdit;
                    this.txtParamEdit.SelectAll();
                }
            }
        }

        private void SetParamValueCb(string param) {
            if (this.txtParamEdit.InvokeRequired) {
                SetParamValueDelegate d = new SetParamValueDelegate(SetParamValueCb);
                try {
                    this.Invoke(d, new object[] { param });
                } catch { }
            } else {
                txtParamEdit.Text = param;
            }
        }

        /// <summary>
        /// Same focus rule as EnterParamCb, applied after the menu's up-arrow handler. The thread
        /// test here uses txtParamEdit rather than btn1.
        /// </summary>
        private void UpFunctionCb(double param) {
            if (this.txtParamEdit.InvokeRequired) {
                EnterParamDelegate d = new EnterParamDelegate(UpFunctionCb);
                try {
                    this.Invoke(d, new object[] { param });
                } catch { }
            } else {
                CurrentMenu.UpArrFunction(param);
                if (txtParamEdit.Text != "") {
                    this.ActiveControl = this.txtParamEdit;
                    this.txtParamEdit.SelectAll();
                }
            }
        }
        /// <summary>
        /// Mirror of UpFunctionCb for the down-arrow handler, with the same focus rule.
        /// </summary>
        private void DwFunctionCb(double param) {
            if (this.txtParamEdit.InvokeRequired) {
                EnterParamDelegate d = new EnterParamDelegate(DwFunctionCb);
                try {
                    this.Invoke(d, new object[] { param });
                } catch { }
            } else {
                CurrentMenu.DownArrFunction(param);
                if (txtParamEdit.Text != "") {
                    this.ActiveControl = this.txtParamEdit;
                    this.txtParamEdit.SelectAll();
                }
            }
        }
        /// <summary>
        /// Brings the form to the front and gives it keyboard focus, marshalled with an empty
        /// argument list.
        /// </summary>
        private void ActivateFormVNA() {
            if (this.InvokeRequired) {
                PlotDel d = new PlotDel(ActivateFormVNA);
                try {
                    this.Invoke(d, new object[] { });
                } catch (Exception) { }
            } else {
                this.Activate();
                this.Focus();
            }
        }
        private void RePlotCb() {
            if (this.plotter_scan.InvokeRequired) {
                PlotDel d = new PlotDel(RePlotCb);
                try {
                    this.Invoke(d, new object[] { });
                } catch (Exception) { }
            } else {
                this.plotter_scan.RedrawGrid();
            }
        }
        /// <summary>
        /// Sets the text and repaints at once with Refresh, rather than waiting for the next paint
        /// message.
        /// </summary>
        private void RefreshtxtDebug(string str) {
            if (this.txtDebug.InvokeRequired) {
                SetTxtDbg s = new SetTxtDbg(RefreshtxtDebug);
                try {
                    this.Invoke(s, new object[] { str });
                } catch (Exception) { }
            } else {
                txtDebug.Text = str;
                txtDebug.Refresh();
            }
        }
        /// <summary>
        /// Same immediate repaint as RefreshtxtDebug, applied to the serial label.
        /// </summary>
        private void UpdateVemSerialCb(string str) {
            if (this.lblVEMseriale.InvokeRequired) {
                SetTxtDbg s = new SetTxtDbg(UpdateVemSerialCb);
                try {
                    this.Invoke(s, new object[] { str });
                } catch (Exception) { }
            } else {
                lblVEMseriale.Text = str;
                lblVEMseriale.Refresh();
            }
        }
        private void RefreshWaterfallCb() {
            if (this.evrivexWaterfall1.InvokeRequired) {
                PlotDel i = new PlotDel(RefreshWaterfallCb);
                try {
                    this.Invoke(i, new object[] { });
                } catch (Exception) { }
            } else {
                evrivexWaterfall1.Refresh();
            }
        }
        private void RefreshPlotCb() {
            if (this.plotter_scan.InvokeRequired) {
                PlotDel d = new PlotDel(RefreshPlotCb);
                try {
                    this.Invoke(d, new object[] { });
                } catch (Exception) { }
            } else {
                plotter_scan.Refresh();
            }
        }
        private void RefreshPlot3Cb() {
            if (this.plotter3.InvokeRequired) {
                PlotDel d = new PlotDel(RefreshPlot3Cb);
                try {
                    this.Invoke(d, new object[] { });
                } catch (Exception) { }
            } else {
                plotter3.Refresh();
            }
        }

        private void LoadMenuFreqModeCb(int val) {
            if (this.btn1.InvokeRequired) {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuFreqModeCb);
                try {
                    this.Invoke(d, new object[] { val });
                } catch (Exception) { }
            } else {
                LoadMenuFreqMode(val);
            }
        }
        private void LoadCP_Menu1Cb(int val) {
            if (this.btn1.InvokeRequired) {
                ReloadMenuDel d = new ReloadMenuDel(LoadCP_Menu1Cb);
                try {
                    this.Invoke(d, new object[] { val });
                } catch (Exception) { }
            } else {
                LoadCP_Menu1(val);
            }
        }
        private void LoadMenuSetupCb(int val) {
            if (this.btn1.InvokeRequired) {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuSetupCb);
                try {
                    this.Invoke(d, new object[] { val });
                } catch (Exception) { }
            } else {
                LoadMenuSetup(val);
            }
        }
        private void LoadMenuRotoreCb(int val) {
            if (this.btn1.InvokeRequired) {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuRotoreCb);
                try {
                    this.Invoke(d, new object[] { val });
                } catch (Exception) { }
            } else {
                LoadMenuRotore(val);
            }
        }
        private void LoadMenuSetup2Cb(int val) {
            if (this.btn1.InvokeRequired) {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuSetup2Cb);
                try {
                    this.Invoke(d, new object[] { val });
                } catch (Exception) { }
            } else {
                LoadMenuSetup2(val);
            }
        }
        private void LoadMenuPowerCb(int val) {
            if (this.btn1.InvokeRequired) {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuPowerCb);
                try {
                    this.Invoke(d, new object[] { val });
                } catch (Exception) { }
            } else {
                LoadMenuPower(val);
            }
        }
        /// <summary>
        /// Same target as LoadMenuScaleCb, reached through the ReloadMenuDel delegate type instead
        /// of LoadMenuDelegate.
        /// </summary>
        private void LoadScaleMenuCb(int val) {
            if (this.btn1.InvokeRequired) {
                ReloadMenuDel d = new ReloadMenuDel(LoadScaleMenuCb);
                try {
                    this.Invoke(d, new object[] { val });
                } catch (Exception) { }
            } else {
                LoadMenuScale(val);
            }
        }
        /// <summary>
        /// The menu value is ignored: only the selected marker's frequency is shown, and focus
        /// moves to the edit box.
        /// </summary>
        private void LoadMkSelFreqCb(int val) {
            if (this.btn1.InvokeRequired) {
                ReloadMenuDel d = new ReloadMenuDel(LoadMkSelFreqCb);
                try {
                    this.Invoke(d, new object[] { val });
                } catch (Exception) { }
            } else {
                DisplaySelMarkerFreq();
                this.ActiveControl = this.txtParamEdit;
            }
        }
        private void InitPlotCb(bool ReInitAmplVector) {
            if (this.plotter_scan.InvokeRequired) {
                PlotInitDel d = new PlotInitDel(InitPlotCb);
                try {
                    this.Invoke(d, new object[] { ReInitAmplVector });
                } catch (Exception) { }
            } else {
                InitPlot(ReInitAmplVector);
            }
        }

        /// <summary>
        /// Fills each slot with a new BasicCplx(-200.0, -200.0) so no element is null; a length of
        /// 0 gives an empty array.
        /// </summary>
        private static BasicCplx[] CreateBasicCplxArray(int ArrayLength) {
            BasicCplx[] objArray = new BasicCplx[ArrayLength];
            for (int i = 0; i < ArrayLength; i++) {
                objArray[i] = new BasicCplx(-200.0, -200.0);
            }
            return objArray;
        }
        /// <summary>
        /// Picks the largest unit the value reaches: 1e9 and up gives GHz, freqDivisor and up gives
        /// MHz (scaled by MinimumSpan), 1000 and up gives kHz, and anything smaller stays Hz. The
        /// unit is appended with no space. For example, 12500 becomes 12.5 in FREQ_FORMAT_HZ
        /// followed by "kHz", and 1500000000 becomes 1.5 in FREQ_FORMAT_MHZ followed by "GHz".
        /// </summary>
        private static string FormatFreqString(int freqHz) {
            string str = "";
            double val = freqHz;
            string unit = "Hz";

            if (freqHz >= 1e9) {
                val = freqHz * 1e-9;
                unit = "GHz";
                str = val.ToString(FREQ_FORMAT_MHZ);
            } else if (freqHz >= freqDivisor) {
                val = freqHz * MinimumSpan;
                unit = "MHz";
                str = val.ToString(FREQ_FORMAT_MHZ);
            } else if (freqHz >= 1e3) {
                val = freqHz * 1.0/1e3;
                unit = "kHz";
                str = val.ToString(FREQ_FORMAT_HZ);
            } else {
                val = freqHz * 1;
                unit = "Hz";
                str = val.ToString(FREQ_FORMAT_HZ);
            }

            str += unit;
            return str;
        }

        /// <summary>
        /// Relabels the plot from CenterFreqManual.UiVal on the form's thread.
        /// </summary>
        private void SetLabelFreqPlotCb() {
            if (this.InvokeRequired) {
                PlotDel d = new PlotDel(SetLabelFreqPlotCb);
                try {
                    this.Invoke(d, new object[] { });
                } catch (Exception) { }
            } else {
                SetLabelFreqPlot(CenterFreqManual.UiVal);
            }
        }
        /// <summary>
        /// The centre frequency label is written only when the filter step equals DIST_25KHz. The
        /// channel label from TetraChannel is shown only when the frequency is from 300 up to just
        /// under 400; otherwise it is blanked.
        /// </summary>
        private void SetLabelFreqPlot(double freq) {
            try {
                plotter_scan.PointDivString = "";
                if (FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz) {
                    lblFreq.Text = "CF " + freq.ToString(FREQ_FORMAT) + "MHz ";
                    if (freq >= 300.0 && freq < 400.0) {
                        lblCH.Text = "Ch:" + TetraChannel.UiVal.ToString();
                    } else
                        lblCH.Text = " ";
                } else
                    lblCH.Text = " ";
                
                lblFFTres.Text = "FFT ";
                // MaxFrequencySpan values 0, 1 and 2 map to fixed resolution texts; any other
                // value leaves the label as "FFT ".
                switch (MaxFrequencySpan.UiVal) {
                    case 0: lblFFTres.Text += "11.7Hz/point"; break;
                    case 1: lblFFTres.Text += "93.7Hz/point"; break;
                    case 2: lblFFTres.Text += "375Hz/point"; break;
                } 
                lblSpan.Text = "Span " + FormatFreqString(GloabalSpan.UiVal);
                lblAVG.Text = "AVG = " + PlotAvgDepth.UiVal.ToString();
                lblDiv.Text = PointDivLabel[SpectrumPoint.UiVal];
            } catch (SystemException e) {
                // Reached for any SystemException, such as an index outside FilterBwPresetStep or
                // PointDivLabel. Labels set before the failure keep their new text and the rest
                // keep their old text.
                string str = e.Message;
            }
        }

        /// <summary>
        /// For a 25 kHz step, computes the frequencies half the channel table away on each side of
        /// the centre and shows their channel numbers when they fall from 300 up to just under 400;
        /// other steps blank both labels. lenCPtab / 2 is integer division, so 5 entries give 2
        /// steps, and the product is scaled by MinimumSpan before being subtracted from or added to
        /// the centre.
        /// </summary>
        private void CalculateChStart_ChStop(int lenCPtab) {
            try {
                int dist = FilterBwPresetStep[BwFilterIdx.UiVal];
                switch (dist) {
                    case (int)(DIST_25KHz): { // BW = 25 kHz
                            double freq = CenterFreqManual.UiVal - lenCPtab / 2 * dist * MinimumSpan;
                            if (freq >= 300.0 && freq < 400.0)
                                lblCHstart.Text = System.Convert.ToString(CalculateChannel(freq));
                            else
                                lblCHstart.Text = "";

                            freq = CenterFreqManual.UiVal + lenCPtab / 2 * dist * MinimumSpan;
                            if (freq >= 300.0 && freq < 400.0)
                                lblCHstop.Text = System.Convert.ToString(CalculateChannel(freq));
                            else
                                lblCHstop.Text = "";
                        }
                        break;
                    default:
                        lblCHstop.Text = "";
                        lblCHstart.Text = "";
                        break;
                }
            } catch (SystemException e) {
                string str = e.Message;
            }
        }
        /// <summary>
        /// Uses BeginInvoke, so off the UI thread it queues the update and returns without waiting,
        /// and no exception handler wraps it; on the UI thread it runs at once.
        /// </summary>
        private void CalculateChStart_ChStopDelegate(int powerChlen) {
            if (this.lblCHstart.InvokeRequired) {
                this.lblCHstart.BeginInvoke((MethodInvoker)(() => {
                    CalculateChStart_ChStop(powerChlen);
                }));
            } else {
                CalculateChStart_ChStop(powerChlen);
            }
        }
        #endregion
    }
}
