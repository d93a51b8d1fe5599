/*
 * Wraps the instrument's command DLL for the TETRA form and marshals UI updates onto the form's
 * thread. Each Cmd method packs its arguments in machine byte order into a byte block with
 * BitConverter. It then passes the block with a command code to
 * PNA4500DllInterfaceClass.DecodeCmdVNALib and reads the reply back from the same array, mapping a
 * failed call to -1 and, in some methods, a size mismatch to -1 or -2. Most hardware calls are
 * gated on UseHW; when it is false they return 0 without touching their outputs.
 * CmdReadSpectrumParams must run before the two spectrum readers: it stores
 * nSpectrumPointsRequested and nPowerChannelsRequested, which the readers require to be non-zero
 * and use to size the reply they wait for. The UI callbacks re-invoke themselves through Invoke
 * when called off the UI thread, then touch controls or dispatch to CurrentMenu.
 */
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Net.NetworkInformation;
using System.Numerics;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;
using Microsoft.Win32;
namespace VECTOR
{
    public partial class TetraForm : Form, IRemoteCmd
    {
        #region PNA4500 VNA CMDS WRAPPER

        /// <summary>
        /// Sends the spectrum parameters to the FPGA and reads back
        /// the number of spectrum points and power channels
        /// </summary>
        /// <returns></returns>
        private int CmdReadSpectrumParams (         int FpgaConfig, 
                                                    int Fstart, 
                                                    int Fstop, 
                                                    int Fcpbw, 
                                                    int Fcpstep, 
                                                    bool cpEnabled, 
                                                    ushort ptsSize)
        {
            // On success the result is the DLL's return value. A failed call gives -1, and a
            // returned size matching neither expectation gives -2. With UseHW false the result is
            // 0 and the point and channel counts keep their previous values.
            int ret = 0;
            // This is passed by reference to the DLL, which reports a size through it. It starts
            // at 1 and is compared with the return value after the call.
            int dataBlockRef = 1;
            byte[] dataBlock;
            int dataBlockIdx=0;
            int Arg3 =0;
            int FrequencyPoints=0;
            ushort bytesPerPoint=0;
            int EmptyFrequency = 0;
            if (UseHW)
            {
                // The request is exactly 32 bytes: seven 4-byte ints (the fixed value 2,
                // FpgaConfig, point filter, start, stop, CP bandwidth, CP step) followed by two
                // 2-byte ushorts (bytesPerPoint and ptsSize), so 7*4 + 2*2 = 32 and dataBlockIdx
                // ends at 32.
                dataBlock = new byte[32];
                dataBlockIdx = 0;
                // bytesPerPoint is a ushort, so HW_SPECTRUMPOINT takes 2 bytes in the block, not
                // 4.
                bytesPerPoint = HW_SPECTRUMPOINT;
                //PARAMETERS 
                Arg3 = 2;
                //Parameters (conditions to accept command or not)
                byte[] BytesArray = BitConverter.GetBytes(Arg3);
                // Each field is copied at the running index, which then advances by the field's
                // size. The order of these copies is the wire layout, so moving one shifts every
                // later field.
                Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                dataBlockIdx += BytesArray.Length;
                //FPGA configuration
                BytesArray = BitConverter.GetBytes(FpgaConfig);
                Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                dataBlockIdx += BytesArray.Length;
                //point filter 
                FrequencyPoints= 0; // 0 = as it is
                BytesArray = BitConverter.GetBytes(FrequencyPoints);
                Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                dataBlockIdx += BytesArray.Length;
                //START Frequency in [Hz]
                BytesArray = BitConverter.GetBytes(Fstart);
                Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                dataBlockIdx += BytesArray.Length;
                //STOP Frequency in [Hz]
                BytesArray = BitConverter.GetBytes(Fstop);
                Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                dataBlockIdx += BytesArray.Length;

                // Both branches write two ints, so the layout stays the same whether or not CP is
                // enabled. With CP off, the bandwidth and step are sent as 0.
                if (cpEnabled)
                {
                    //CP BW in [Hz]
                    BytesArray = BitConverter.GetBytes(Fcpbw);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //CP Step in [Hz]
                    BytesArray = BitConverter.GetBytes(Fcpstep);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                }
                else
                {
                    //CP BW
                    BytesArray = BitConverter.GetBytes(EmptyFrequency);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //CP Step
                    BytesArray = BitConverter.GetBytes(EmptyFrequency);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                }
                //resolution bit
                BytesArray = BitConverter.GetBytes(bytesPerPoint);
                Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                dataBlockIdx += BytesArray.Length;
                //ptsSize
                BytesArray = BitConverter.GetBytes(ptsSize);
                Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                dataBlockIdx += BytesArray.Length;
                //
                ret = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_GET_SPECTRUM_PARAMS, ref dataBlock, ref dataBlockRef);
                // Any negative status collapses to -1, so the DLL's own error code does not reach
                // the caller.
                if (ret < 0) { ret = -1; return ret; }
                // The reply is accepted if its size equals either the size the DLL reported
                // through dataBlockRef or the 32 bytes sent; otherwise the result is -2 and the
                // counts are not updated.
                if (ret != dataBlockRef && ret != dataBlockIdx)
                { ret = -2;return ret; }
                // The reply is read at fixed offsets: the spectrum point count is the int at byte
                // 8 and the power channel count the int at byte 12.
                dataBlockIdx = 2*sizeof(int);
                // CmdReadTetraSpectrum and CmdReadTetraSpectrumFscan refuse to run while either of
                // these fields is 0, and they size their expected replies from them.
                nSpectrumPointsRequested = BitConverter.ToInt32(dataBlock, dataBlockIdx);
                dataBlockIdx +=sizeof(int);
                nPowerChannelsRequested = BitConverter.ToInt32(dataBlock, dataBlockIdx);
            }
            return ret;
        }
        /// <summary>
        /// Reads the TETRA spectrum (fscan) and the power values
        /// </summary>
        /// <returns></returns>
        private int CmdReadTetraSpectrumFscan(  int Fstart, int Fstop,
                                            ref int MeasCount1,ref int PwrCount,ref float[] MeasData1,ref float[] PwrValues)
        {
            // Returns -1 while the point or channel count is 0, otherwise the last DLL result.
            // With UseHW false it returns 0 and leaves every ref argument as passed in.
            int ret = 0;
            int dataBlockRef = 1;
            byte[] dataBlock;
            int dataBlockIdx=0;
            int nextSize=0;
            ushort bytesPerPoint=0;
            // Every spectrum and power value in this reply is 2 bytes wide. This value sizes the
            // expected reply and steps the read index.
            ushort portpoints = 2;
            int count = -1;
            int HwFscanParameters = 0;
            //
            if (UseHW)
            {
                if (nSpectrumPointsRequested == 0 || nPowerChannelsRequested == 0 )
                {
                    return -1;
                }
                // The command is reissued with a fresh request until the DLL reports at least the
                // expected number of bytes or returns a negative status.
                do
                {
                    count++;
                    // A new buffer is made on each pass, so a short reply from one attempt is
                    // never parsed together with a later one. Its length is the value of
                    // VNA_CMD_GET_OTUPUT_LEVEL_PARAM.
                    dataBlock = new byte[VNA_CMD_GET_OTUPUT_LEVEL_PARAM];
                    dataBlockIdx = 0;
                    int FpgaConfigurationMandatory = 0;
                    bytesPerPoint = HW_SPECTRUMPOINT; //bit resolution
                    //CONFIGURATION
                    byte[] BytesArray = BitConverter.GetBytes(FpgaConfigurationMandatory);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //START Frequency in [Hz]
                    BytesArray = BitConverter.GetBytes(Fstart);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //STOP Frequency in [Hz]
                    BytesArray = BitConverter.GetBytes(Fstop);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //bit resolution
                    BytesArray = BitConverter.GetBytes(bytesPerPoint);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //expected size: bytes for frequency vector and power values vector
                    HwFscanParameters = 2*sizeof(int) +
                                        nSpectrumPointsRequested * portpoints +
                                        nPowerChannelsRequested * portpoints;
                    //
                    ret = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_GET_SPECTRUM_TETRA_FSCAN, ref dataBlock, ref dataBlockRef);
                    //
                } while (ret >= 0 && ret < HwFscanParameters);
                // Parsing runs only on a non-negative result. A failure returns the negative DLL
                // status without touching the outputs.
                if (ret >= 0)
                {
                    dataBlockIdx =0;
                    //
                    nextSize = 0;
                    //
                    nextSize = BitConverter.ToInt32(dataBlock, dataBlockIdx);
                    dataBlockIdx += 4;
                    //
                    float[] arr = new float[nextSize];
                    for (int j = 0; j < nextSize; j++)
                    {
                        double data = 0;
                        // Each raw sample r becomes 50 - r / RefLevelDbMax, so r = 0 maps to 50
                        // and larger raw values give lower levels.
                        data = 50 - ((Convert.ToDouble(BitConverter.ToUInt16(dataBlock, dataBlockIdx))) / RefLevelDbMax);
                        arr[j] = Convert.ToSingle(data);
                        dataBlockIdx += portpoints;
                    }
                    // The trace is padded: samples are placed from index 42 on, in an array of N +
                    // POINTADDEDspettro entries. POINTADDEDspettro must therefore be at least 42
                    // for the copy to fit.
                    MeasData1 = new float[nextSize + POINTADDEDspettro];
                    Array.Copy(arr, 0, MeasData1, 42, nextSize);
                    for (int zeroidx = 0; zeroidx < 42; zeroidx++)
                    {
                        // The leading 42 slots take the first real sample, which now sits at index
                        // 42.
                        MeasData1[zeroidx] = MeasData1[42];
                    }
                    // With N = 500 the data occupies indices 42 to 541, and every index from 542
                    // to the end takes the value at 541.
                    for (int zeroveroidx = nextSize + 42; zeroveroidx < MeasData1.Length; zeroveroidx++)
                    {
                        MeasData1[zeroveroidx] = MeasData1[nextSize + 42 - 1];
                    }
                    // The reported count includes the padding, so callers see N +
                    // POINTADDEDspettro points rather than N.
                    MeasCount1 = nextSize + POINTADDEDspettro;
                    //
                    nextSize = BitConverter.ToInt32(dataBlock, dataBlockIdx);
                    dataBlockIdx += 4;
                    //
                    PwrValues = new float[nextSize];
                    for (int j = 0; j < nextSize; j++)
                    {
                        double data = 0;
                        // Power values are read as signed Int16, unlike the unsigned trace
                        // samples. They use the same 50 - r / RefLevelDbMax scaling and get no
                        // padding.
                        data = 50 - ((Convert.ToDouble(BitConverter.ToInt16(dataBlock, dataBlockIdx))) / RefLevelDbMax);
                        PwrValues[j] = Convert.ToSingle(data);
                        dataBlockIdx += portpoints;
                    }
                    PwrCount = nextSize;
                }
            }
            return ret;
        }
        /// <summary>
        /// Reads the two TETRA spectrum traces and the power values
        /// </summary>
        /// <returns></returns>
        private int CmdReadTetraSpectrum(int Fstart, int Fstop, ushort ptsSize,
                                            ref int MeasCount,ref int MeasCount1,ref int PwrCount,
                                            ref float[] MeasData,ref float[] MeasData1,ref float[] PwrValues)
        {
            // Returns -1 while the counts set by CmdReadSpectrumParams are 0, otherwise the final
            // DLL result. With UseHW false it returns 0 and leaves all outputs as passed.
            int ret = 0;
            int dataBlockRef = 1;
            byte[] dataBlock;
            int dataBlockIdx=0;
            int nextSize=0;
            ushort availableBitResolutionIndex=0;
            int count = -1;
            int HwMatrixParameters = 0;
            //
            if (UseHW)
            {
                if (nSpectrumPointsRequested == 0 || nPowerChannelsRequested == 0 )
                {
                    return -1;
                }
                do
                {
                    count++;
                    // The buffer length is the value of VNA_GET_VEM_HW. The buffer is renewed on
                    // every pass, so each attempt is parsed on its own.
                    dataBlock = new byte[VNA_GET_VEM_HW];
                    dataBlockIdx = 0;
                    int FpgaConfigurationMandatory = 0;
                    // The same value is written twice below, once as the peak detector field and
                    // once as the frequency resolution field.
                    availableBitResolutionIndex = HW_SPECTRUMPOINT; //largest possible PTS are always available in FPGA since we are no using cp
                    //all other parammeters are directly taken by the FPGA registers 
                    //CONFIGURATION
                    byte[] BytesArray = BitConverter.GetBytes(FpgaConfigurationMandatory);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //START Frequency in [Hz]
                    BytesArray = BitConverter.GetBytes(Fstart);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //STOP Frequency in [Hz]
                    BytesArray = BitConverter.GetBytes(Fstop);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //peak detector 
                    BytesArray = BitConverter.GetBytes(availableBitResolutionIndex);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //frequency resolution 
                    BytesArray = BitConverter.GetBytes(availableBitResolutionIndex);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //padding value 
                    BytesArray = BitConverter.GetBytes(ptsSize);
                    Array.Copy(BytesArray, 0, dataBlock, dataBlockIdx, BytesArray.Length);
                    dataBlockIdx += BytesArray.Length;
                    //expected size: bytes for frequency vector and power values vector
                    HwMatrixParameters = 3*sizeof(int) + 
                                        2 * nSpectrumPointsRequested * ptsSize +
                                        nPowerChannelsRequested * ptsSize;
                    //
                    ret = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_GET_SPECTRUM_TETRA, ref dataBlock, ref dataBlockRef);
                    //
                } while (ret >= 0 && ret < HwMatrixParameters);
                // On a negative result no output is touched and the status is returned.
                if (ret >= 0)
                {
                    dataBlockIdx = 0 ;
                    //
                    nextSize = 0;
                    //
                    nextSize = BitConverter.ToInt32(dataBlock, dataBlockIdx );
                    dataBlockIdx += 4;
                    //
                    float[] arr = new float[nextSize];
                    for (int j = 0; j < nextSize; j++)
                    {
                        double data = 0;
                        // ptsSize selects the sample format. Size 1 gives 50 minus the raw byte
                        // with no scaling, size 2 gives 50 - r / RefLevelDbMax on an unsigned
                        // 16-bit value, and size 4 takes the float as is. Any other size leaves
                        // the value 0 while the index still advances by ptsSize.
                        switch (ptsSize)
                        {
                            case 1:
                                data = 50 - ((Convert.ToDouble(dataBlock[dataBlockIdx])));
                                break;
                            case 2:
                                data = 50 - ((Convert.ToDouble(BitConverter.ToUInt16(dataBlock, dataBlockIdx))) / RefLevelDbMax);
                                break;
                            case 4:
                                data = (Convert.ToDouble(BitConverter.ToSingle(dataBlock, dataBlockIdx)));
                                break;
                        }
                        arr[j] = Convert.ToSingle(data);
                        dataBlockIdx += ptsSize;
                    }
                    // This is padded as in CmdReadTetraSpectrumFscan: data from index 42, the
                    // leading 42 slots copying the first sample, the trailing slots copying the
                    // last, and a total of N + POINTADDEDspettro.
                    MeasData = new float[nextSize + POINTADDEDspettro];
                    Array.Copy(arr, 0, MeasData, 42, nextSize);
                    for (int zeroidx = 0; zeroidx < 42; zeroidx++)
                    {
                        MeasData[zeroidx] = MeasData[42];
                    }
                    for (int zeroveroidx = nextSize + 42; zeroveroidx < MeasData.Length; zeroveroidx++)
                    {
                        MeasData[zeroveroidx] = MeasData[nextSize + 42 - 1];
                    }
                    MeasCount = nextSize + POINTADDEDspettro;
                    //
                    nextSize = BitConverter.ToInt32(dataBlock, dataBlockIdx);
                    dataBlockIdx += 4;
                    //
                    arr = new float[nextSize];
                    for (int j = 0; j < nextSize; j++)
                    {
                        double data = 0;
                        switch (ptsSize)
                        {
                            case 1:
                                data = 50 - ((Convert.ToDouble(dataBlock[dataBlockIdx])));
                                break;
                            case 2:
                                data = 50 - ((Convert.ToDouble(BitConverter.ToUInt16(dataBlock, dataBlockIdx))) / RefLevelDbMax);
                                break;
                            case 4:
                                data = (Convert.ToDouble(BitConverter.ToSingle(dataBlock, dataBlockIdx)));
                                break;
                        }
                        arr[j] = Convert.ToSingle(data);
                        dataBlockIdx += ptsSize;
                    }
                    // The second trace goes to MeasData1 with the same padding, and MeasCount1
                    // includes the padding too.
                    MeasData1 = new float[nextSize + POINTADDEDspettro];
                    Array.Copy(arr, 0, MeasData1, 42, nextSize);
                    for (int zeroidx = 0; zeroidx < 42; zeroidx++)
                    {
                        MeasData1[zeroidx] = MeasData1[42];
                    }
                    for (int zeroveroidx = nextSize + 42; zeroveroidx < MeasData1.Length; zeroveroidx++)
                    {
                        MeasData1[zeroveroidx] = MeasData1[nextSize + 42 - 1];
                    }
                    MeasCount1 = nextSize + POINTADDEDspettro;
                    //
                    nextSize = BitConverter.ToInt32(dataBlock, dataBlockIdx);
                    dataBlockIdx += 4;
                    //
                    PwrValues = new float[nextSize];
                    for (int j = 0; j < nextSize; j++)
                    {
                        double data = 0;
                        switch (ptsSize)
                        {
                            case 1:
                                data = 50 - ((Convert.ToDouble(dataBlock[dataBlockIdx])));
                                break;
                            case 2:
                                data = 50 - ((Convert.ToDouble(BitConverter.ToInt16(dataBlock, dataBlockIdx))) / RefLevelDbMax);
                                break;
                            case 4:
                                data = (Convert.ToDouble(BitConverter.ToSingle(dataBlock, dataBlockIdx)));
                                break;
                        }
                        PwrValues[j] = Convert.ToSingle(data);
                        dataBlockIdx += ptsSize;
                    }
                    PwrCount = nextSize;
                }
            }
            return ret;
        }
        /// <summary>
        /// Enables/disables processing from the external COM port
        /// </summary>
        /// <returns></returns>
        private int CmdEnableExtIoCommunication(bool flag)
        {
            // Returns -1 when the DLL fails or reports a size other than the 8 bytes sent, and 0
            // otherwise, including when UseHW is false.
            int ret = 0;
            int arrIdx = 0;
            byte[] arrBytes = new byte[8];
            //
            UpdateMeasStatus();
            UpdateTracesStatus();
            //
            int TracesStatus = this.TracesStatus;
            //flag to enable/disable processing from external COM port 
            System.Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, arrBytes, arrIdx, sizeof(int));
            arrIdx += sizeof(int);
            // With flag false nothing is ORed in, so the sent word carries whatever bits
            // TracesStatus already holds; passing false does not clear that bit.
            TracesStatus |= (flag) ? (int)TraceStatus.EXTIO_COMMUNICATION : 0;
            System.Array.Copy(BitConverter.GetBytes(TracesStatus), 0, arrBytes, arrIdx, sizeof(int));
            arrIdx += sizeof(int);
            //
            if (UseHW)
            {
                // sizeTh starts at 0 and must come back equal to arrIdx, which is 8, for the call
                // to count as a success.
                int sizeTh = 0;
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_ENABLE_EXTIO_COMM, ref arrBytes, ref sizeTh) < 0) ret = -1;
                if ((sizeTh != arrIdx)) ret = -1 ;
            }
            return ret;
        }
        /// <summary>
        /// (CMD = 25) 
        /// Sets the FPGA output for the given hw configuration
        /// </summary>
        /// <returns></returns>
        private int CmdSetFpgaFout(int fpgaHwConfigID, int forceFlag)
        {
            // The request is a 12-byte block of three ints: the SET_FOUT parameter id, the
            // hardware configuration id and the force flag.
            int ret = 0;
            int arrIdx = 0;
            //
            int par_id= (int)COMMAND_PARAM.SET_FOUT;
            //
            byte[] arrBytes = new byte[12];
            Array.Copy(BitConverter.GetBytes(par_id), 0, arrBytes, arrIdx, sizeof(int));
            arrIdx += sizeof(int);
            Array.Copy(BitConverter.GetBytes(fpgaHwConfigID), 0, arrBytes, arrIdx, sizeof(int));
            arrIdx += sizeof(int);
            Array.Copy(BitConverter.GetBytes(forceFlag), 0, arrBytes, arrIdx, sizeof(int));
            arrIdx += sizeof(int);
            //
            if (UseHW)
            {
                int sizeTh = 0;
                // Command code 25 is passed as a literal here, while most calls in this region use
                // named constants.
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(25, ref arrBytes, ref sizeTh) < 0) ret = -1;
                // A failed call and a reported size other than 12 both yield -1.
                if ((sizeTh != arrIdx)) ret = -1;
            }
            // The 150 ms pause runs on every call, even when UseHW is false or the command failed,
            // and it blocks the calling thread.
            Thread.Sleep(150);
            return ret;
        }
        /// <summary>
        /// Reads the TETRA statistics (total slots, bit error rate, frame error rate)
        /// </summary>
        /// <param name="tstats"></param>
        /// <returns></returns>
        private int CmdReadTetraStatistics(ref tetra_statistics tstats)
        {
            // Returns -1 if the DLL call fails, -2 if the reply size is not 16, and 0 otherwise.
            // With UseHW false, tstats is left as passed.
            int ret = 0;
            // The reply is 16 bytes: an 8-byte total slot count, then two 4-byte ints that become
            // the bit and frame error rates.
            byte[] arrbytes = new byte[16];
            int tmpsize = 1;
            if (UseHW)
            {
                //
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_GET_STATISTICS_TETRA, ref arrbytes, ref tmpsize) < 0)
                {
                    ret = -1; 
                }
                else
                { 
                    int idx = 0;
                    int tmpval;
                    tetra_statistics tmp = new tetra_statistics();
                    tmp._totslot = (long)BitConverter.ToInt64(arrbytes, idx);
                    idx += 8;
                    tmpval = (int)BitConverter.ToInt32(arrbytes, idx);
                    // The int is converted to double before dividing by RefLevelDbMax, so the
                    // fractional part of the rate is kept.
                    tmp._berr = Convert.ToDouble(tmpval) / RefLevelDbMax;
                    idx += 4;
                    tmpval = (int)BitConverter.ToInt32(arrbytes, idx);
                    tmp._ferr = Convert.ToDouble(tmpval) / RefLevelDbMax;
                    idx += 4; 
                    // The size check runs after parsing, so a -2 result still overwrites tstats
                    // with the parsed values.
                    if (tmpsize != idx)
                    {
                        ret = -2;
                    }
                    tstats =(tetra_statistics)tmp;
                }

            }
            //
            return ret;
        }
        /// <summary>
        /// Reads the decoded TETRA cell info and its neighbour cells
        /// </summary>
        /// <param name="tinfo"></param>
        /// <returns></returns>
        private int CmdReadTetraDecode(ref TetraInfo tinfo)
        {
            // Return codes match CmdReadTetraStatistics: -1 on DLL failure, -2 on a size mismatch,
            // 0 otherwise.
            int ret = 0;
            // 4 * (15 + 32 * 6) = 828 bytes, enough for 15 main-cell words and up to 32 neighbours
            // of 6 words each.
            byte[] arrbytes = new byte[sizeof(uint) * (15 + 32 * 6)];
            int tmpsize = 1;
            if (UseHW)
            {
                //
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_GET_TETRA_DECODE, ref arrbytes, ref tmpsize) < 0)
                {
                    ret = -1; 
                }
                else
                { 
                    int idx = 0;
                    tetra_main tmain = new tetra_main();
                    // The main cell is 15 consecutive 4-byte unsigned words read in this fixed
                    // order. The last one, _nadjCells, gives how many neighbour records follow.
                    tmain._dl_usage = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._cc = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._tn = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._fn = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._mn = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._mcc = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._mnc = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._main_carrier = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._dl_freq = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._ul_freq = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._num_of_ssch = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._ms_txpwr_max_cell = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._rxlev_access_min = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._la = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    tmain._nadjCells = (uint)BitConverter.ToUInt32(arrbytes, idx);
                    idx += sizeof(uint);
                    // Each neighbour record is 6 words (main carrier, downlink, uplink, MCC, MNC,
                    // LA), written into index ii of the matching neighbour arrays.
                    tetra_neighbour tneig = new tetra_neighbour();
                    if (tmain._nadjCells > 0)
                    {
                        for (uint ii = 0; ii < tmain._nadjCells; ii++)
                        {
                            tneig._main_carrier[ii] = (uint)BitConverter.ToUInt32(arrbytes, idx);
                            idx += sizeof(uint);
                            tneig._dl_freq[ii] = (uint)BitConverter.ToUInt32(arrbytes, idx);
                            idx += sizeof(uint);
                            tneig._ul_freq[ii] = (uint)BitConverter.ToUInt32(arrbytes, idx);
                            idx += sizeof(uint);
                            tneig._mcc[ii] = (uint)BitConverter.ToUInt32(arrbytes, idx);
                            idx += sizeof(uint);
                            tneig._mnc[ii] = (uint)BitConverter.ToUInt32(arrbytes, idx);
                            idx += sizeof(uint);
                            tneig._la[ii] = (uint)BitConverter.ToUInt32(arrbytes, idx);
                            idx += sizeof(uint);
                        }
                    }
                    // The expected size is 60 + 24 * n bytes for n neighbours; for n = 3 that is
                    // 60 + 72 = 132.
                    if (tmpsize != idx)
                    {
                        ret = -2;
                    }
                    // main is replaced on every call the DLL accepts, even when ret is -2.
                    tinfo.main = (tetra_main)tmain;
                    // neighbours is replaced only when at least one neighbour was reported. With
                    // zero, tinfo keeps whatever neighbour data it held before.
                    if(tmain._nadjCells>0)
                        tinfo.neighbours = (tetra_neighbour)tneig;
                }

            }
            //
            return ret;
        }
        /// <summary>
        /// INPUT: nessuno
        /// OUTPUT: Ritorna stringa con serial number 
        /// </summary>
        /// <returns></returns>
        private string FoundPan500()
        {
            // Returns an empty string when UseHW is false or the command fails.
            string SerialNumber = "";
            byte[] dataBlock = new byte[1];
            int dataBlockRef = 1;
            // 
            if (UseHW)
            {
                // dataBlock is passed by reference, and the serial is decoded as ASCII from the
                // array held after the call, so its length follows what the DLL leaves there.
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_GET_VEM_HW, ref dataBlock, ref dataBlockRef) >= 0)
                {
                    //
                    SerialNumber = Encoding.ASCII.GetString(dataBlock);
                    // DeviceInfoHw.pan500 records whether the command succeeded; it is not touched
                    // when UseHW is false.
                    DeviceInfoHw.pan500 = 1;
                }
                else
                {
                    DeviceInfoHw.pan500 = 0;
                }
            }
            return SerialNumber;
        }
        /// <summary>
        /// (CMD = 7) 
        /// Reset Bistable Driver on Diplexer according to mask
        /// - REM_VAL_RS_MASK =     bit0 
        /// - ATT_VAL_RS_MASK =     bit1 
        /// - TX1_VAL_RS_MASK =     bit2 
        /// - TX2_VAL_RS_MASK =     bit3 
        /// - ICP1_VAL_RS_MASK =    bit4 
        /// - ICP2_VAL_RS_MASK =    bit5 
        /// </summary>
        /// <returns></returns>
        private int CmdResetStatus(int Mask)
        {
            int ret = 0;
            // The mask is sent as its 4 bytes under the literal command code 7. The result is -1
            // only when the DLL fails, and no reply size is checked.
            byte[] dataBlock = BitConverter.GetBytes(Mask);
            int dataBlockRef = 0;
            //
            if (UseHW)
            {
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(7, ref dataBlock, ref dataBlockRef) < 0) ret = -1;
            }
            return ret;
        }
        /// <summary>
        /// Enables/disables the VEM signal
        /// </summary>
        /// <param name="state">false OFF/true ON</param>
        /// <returns></returns>
        private int CmdEnableSignalVEM(bool state)
        {
            int ret = 0;
            // A 1-byte placeholder block is sent; only the choice between the ON and OFF command
            // constants carries the state. The result is -1 on DLL failure, otherwise 0.
            byte[] dataBlock = new byte[1];
            int dataBlockRef = 0;
            //
            if (UseHW)
            {
                if (state)
                {
                    if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_SIGNAL_ON, ref dataBlock, ref dataBlockRef) < 0) ret = -1;
                }
                else
                {
                    if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_SIGNAL_OFF, ref dataBlock, ref dataBlockRef) < 0) ret = -1;
                }
            }
            return ret;
        }

        /// <summary>
        /// Asks the device for the minimum measurement time under the current measurement
        /// configuration. BwPresetIdx is used only in the error message.
        /// </summary>
        private int CmdGetMinMeasTime(int BwPresetIdx, out uint MinMeasTime)
        {
            // The request is 8 bytes: MeasurementConfig, then DIST_25KHz, both as 4-byte ints.
            byte[] dataBlock = new byte[8];
            int dataBlockRef = 0;
            int ret = 0;
            // This runs before MeasurementConfig is copied, so any update it makes is part of the
            // request.
            UpdateMeasStatus();
            //
            System.Array.Copy(BitConverter.GetBytes(MeasurementConfig), 0, dataBlock, dataBlockRef, sizeof(int));
            dataBlockRef += sizeof(int);
            System.Array.Copy(BitConverter.GetBytes(DIST_25KHz), 0, dataBlock, dataBlockRef, sizeof(int));
            dataBlockRef += sizeof(int);
            //
            int dataBlockIndex = 0;
            MinMeasTime = 0;
            try
            {
                // This call is not gated by UseHW, so the command is issued even without hardware.
                // The handler below shows its message box only when UseHW is true.
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)CMD_GET_MIN_MEAS_TIME, ref dataBlock, ref dataBlockIndex) >= 0)
                {
                    // The result is the first 4 bytes of the reply, read as an unsigned int.
                    MinMeasTime = BitConverter.ToUInt32(dataBlock, 0);
                }
                else
                {
                    ret = -1;
                }
            }
            catch (Exception exc)
            {
                // On an exception MinMeasTime is set to 0, while ret keeps its value of 0.
                MinMeasTime = 0;
                if (UseHW)
                {
                    MessageBox.Show("CmdGetMinMeasTime:" + BwPresetIdx.ToString() + ";DataSize:" + dataBlockIndex.ToString() + ";\n" + exc.Message);
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends one ALC calibration point under command code 12 and returns -1 only if the DLL
        /// fails.
        /// </summary>
        private int CmdSetFreqAndLevel(AlcCalibrationPoint CalPoint) {
            int ret = 0;
            int dataBlockRef = 0;
            const int CALIBRATION_TYPE_FOR_ALC_RESET = 12;
            // The layout is 9 bytes: a 1-byte calibration type, a 4-byte frequency, then 2 bytes
            // each for DDS and DAC (1 + 4 + 2 + 2 = 9).
            byte[] dataBlock = new byte[9];//data block reference spilt into input & output as index
            dataBlock[dataBlockRef] = (byte)CalPoint.CalibrationType; dataBlockRef++;
            System.Array.Copy(BitConverter.GetBytes(CalPoint.Frequency), 0, dataBlock, dataBlockRef, sizeof(int));
            dataBlockRef += sizeof(int);
            System.Array.Copy(BitConverter.GetBytes(CalPoint.DDS), 0, dataBlock, dataBlockRef, sizeof(short));
            dataBlockRef += sizeof(short);
            // Exactly sizeof(short) bytes are taken from each GetBytes result for DDS and DAC. The
            // index is not advanced after DAC because the block is then full.
            System.Array.Copy(BitConverter.GetBytes(CalPoint.DAC), 0, dataBlock, dataBlockRef, sizeof(short));
            //
            if (UseHW) {
                int dataBlockRefOut = 0;
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(CALIBRATION_TYPE_FOR_ALC_RESET, ref dataBlock, ref dataBlockRefOut) < 0)
                    ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// OUTPUT: IF1 frequency, global offset level in dB and calibration frequency
        /// </summary>
        /// <returns></returns>
        private int CmdGetIF1FreqAndGlbOffsetLevel(ref int freq, ref float level_db, ref int freqTaratura)
        {
            // The outputs are written only on success with UseHW true. On failure -1 is returned
            // and freq, level_db and freqTaratura keep their values.
            int ret = 0;
            int dataBlockForGetByteLength = 0;
            byte[] dataBlockForGet = new byte[2 * sizeof(int)];

            if (UseHW)
            {
                int dataBlockRefOut = 0;
                // The fields below are parsed only when the command does not return a negative result.
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_GET_IF1FREQ_GLBOFSLEV, ref dataBlockForGet, ref dataBlockRefOut) < 0)
                {
                    ret = -1;
                    return ret;
                }
                //
                freq = System.BitConverter.ToInt32(dataBlockForGet, dataBlockForGetByteLength);
                dataBlockForGetByteLength += sizeof(int);
                //
                level_db = System.BitConverter.ToSingle(dataBlockForGet, dataBlockForGetByteLength);
                dataBlockForGetByteLength += sizeof(float);
                //
                freqTaratura = System.BitConverter.ToInt32(dataBlockForGet, dataBlockForGetByteLength);
                dataBlockForGetByteLength += sizeof(int);
            }
            return ret;
        }

        /// <summary>
        /// INPUT: IF1 frequency and global offset level in dB
        /// </summary>
        /// <returns></returns>
        private int CmdSetIF1FreqAndGlbOffsetLevel(int freq, float level_db)
        {
            // The request is 8 bytes: the int frequency followed by the float level in dB, each 4
            // bytes.
            int ret = 0;
            int dataBlockByteLength = 0;
            byte[] dataBlockForSet = new byte[2 * sizeof(int)];
            System.Array.Copy(BitConverter.GetBytes(freq), 0, dataBlockForSet, dataBlockByteLength, sizeof(int));
            dataBlockByteLength += sizeof(int);
            System.Array.Copy(BitConverter.GetBytes(level_db), 0, dataBlockForSet, dataBlockByteLength, sizeof(float));
            dataBlockByteLength += sizeof(float);

            if (UseHW)
            {
                int dataBlockRefOut = 0;
                // Unlike the other setters, this one does not compare the reported size, so only a
                // negative DLL status gives -1.
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_SET_IF1FREQ_GLBOFSLEV, ref dataBlockForSet, ref dataBlockRefOut) < 0)
                    ret = -1;

            }
            return ret;
        }
        /// <summary>
        /// Fetches the device info block with command code 16 and hands it, with the size the DLL
        /// reports, to device.InitializeDeviceInfoHw.
        /// </summary>
        private int CmdGetDeviceInfoHw(ref DeviceInfoHwClass device)
        {
            int ret = 0;
            // The array starts empty; the reply can reach it only because the DLL receives it by
            // reference.
            byte[] data = new byte[0];//into
            int sizedata = 0;//out
            //
            ret = PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(16, ref data, ref sizedata);
            // Only an exact 0 result leads to initialization. Positive or negative results are
            // returned unchanged and device is not touched.
            if (ret == 0)
            {
                ret = device.InitializeDeviceInfoHw(data, sizedata);
            }
            return ret;
        }

        /// <summary>
        /// INPUT: hw operating mode, hw configuration id and window type
        /// </summary>
        /// <returns></returns>
        private int CmdSetParamsBeforeStart(uint hwOperatingnMode, int hwConfigId, int winType)
        {
            // Sends 12 bytes, the operating mode, configuration id and window type as three 4-byte
            // values. Returns -1 on DLL failure or a reported size other than 12.
            int ret = 0;
            int dataBlockByteLength = 0;
            byte[] dataBlockForSet = new byte[3*sizeof(int)];
            System.Array.Copy(BitConverter.GetBytes(hwOperatingnMode), 0, dataBlockForSet, dataBlockByteLength, sizeof(int)); dataBlockByteLength += sizeof(int);
            System.Array.Copy(BitConverter.GetBytes(hwConfigId), 0, dataBlockForSet, dataBlockByteLength, sizeof(int)); dataBlockByteLength += sizeof(int);
            System.Array.Copy(BitConverter.GetBytes(winType), 0, dataBlockForSet, dataBlockByteLength, sizeof(int)); dataBlockByteLength += sizeof(int);

            if (UseHW) {
                int dataBlockRefOut = 0;
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_INIT_PARAMS, ref dataBlockForSet, ref dataBlockRefOut) < 0)
                    ret = -1;
                //
                if (dataBlockRefOut != dataBlockByteLength)
                    ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Writes the two option bytes under option id 2 in a 6-byte block: the 4-byte id, then
        /// option1 and option2.
        /// </summary>
        private int CmdSetHwOptions(byte option1, byte option2)
        {
            int ret = 0;
            byte[] arrBytes = new byte[sizeof(int) + 2 * sizeof(byte)];
            // arrIdx starts at the block length of 6, goes to the DLL as the input size, and must
            // come back as 6.
            int arrIdx = arrBytes.Length;
            //
            const int IDOPT1OPT2 = 2;
            int idx = 0;
            // Packing happens only under UseHW; without hardware nothing is built and 0 is
            // returned.
            if (UseHW)
            {
                System.Array.Copy(BitConverter.GetBytes(IDOPT1OPT2), 0, arrBytes, idx, sizeof(int));
                idx += sizeof(int);
                arrBytes[idx] = option1;
                idx += sizeof(byte);
                arrBytes[idx] = option2;
                idx++;
                //
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_SET_HWOPTIONS, ref arrBytes, ref arrIdx) < 0)
                    ret = -1;
                //
                if (arrIdx != arrBytes.Length )
                    ret = -1;
            }
            return ret;
        }//CmdSetHwOptions()

        /// <summary>
        /// Reads the two option bytes stored under option id 2 and returns them through option1 and
        /// option2.
        /// </summary>
        private int CmdGetHwOptions(ref byte option1, ref byte option2)
        {
            int ret = 0;
            byte[] arrBytes = new byte[sizeof(int) + 2 * sizeof(byte)];
            Array.Clear(arrBytes, 0, arrBytes.Length);
            int arrIdx = arrBytes.Length;
            //
            const int IDOPT1OPT2 = 2;
            int idx = 0;
            if (UseHW)
            {
                // Only the 4-byte id is written; the two option bytes start at zero and are filled
                // by the reply.
                System.Array.Copy(BitConverter.GetBytes(IDOPT1OPT2), 0, arrBytes, idx, sizeof(int));
                idx += sizeof(int);
                if (PNA4500DllInterface.PNA4500DllInterfaceClass.DecodeCmdVNALib((int)VNA_CMD_GET_HWOPTIONS, ref arrBytes, ref arrIdx) < 0)
                {
                    // On a DLL failure, and below on a size other than 6, both options are set to
                    // 0 and -1 is returned, so callers never receive partial values.
                    option1 = 0;
                    option2 = 0;
                    ret = -1;
                    return ret;
                }
                //
                if (arrIdx != arrBytes.Length)
                {
                    option1 = 0;
                    option2 = 0;
                    ret = -1;
                    return ret;
                }
                // The options are the bytes at offsets 4 and 5, right after the id.
                option1 = arrBytes[idx];
                idx += sizeof(byte);
                option2 = arrBytes[idx];
                idx += sizeof(byte);
            }//if(UseHW)

            // With UseHW false the options are left as passed in and 0 is returned.
            return ret;
        }//CmdGetHwOptions()

        #endregion
        #region UI CALLBACKS

        /// <summary>
        /// Every callback in this region follows the same pattern. When called off the UI thread,
        /// it re-invokes itself through Invoke, which blocks until the UI thread has run it, and
        /// that second call takes the else branch. Any exception from Invoke ends the call without
        /// notice.
        /// </summary>
        private void LoadMenuTraceCb(int param)
        {
            // InvokeRequired is checked on btn1 rather than on the form itself.
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate ld = new LoadMenuDelegate(LoadMenuTraceCb);
                try { this.Invoke(ld, param); }
                catch { return; }
            }
            else
            {
                // LoadMenuTrace runs on the UI thread with the same param.
                LoadMenuTrace(param);
            }
        }

        /// <summary>
        /// The utility menu is marshalled the same way.
        /// </summary>
        private void LoadMenuUtilityCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate ld = new LoadMenuDelegate(LoadMenuUtilityCb);
                try { this.Invoke(ld, param); }
                catch { return; }
            }
            else
            {
                LoadMenuUtility(param);
            }
        }

        /// <summary>
        /// The scale menu is marshalled the same way.
        /// </summary>
        private void LoadMenuScaleCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate ld = new LoadMenuDelegate(LoadMenuScaleCb);
                try { this.Invoke(ld, param); }
                catch { return; }
            }
            else
            {
                LoadMenuScale(param);
            }
        }

        /// <summary>
        /// Routes a touch-key press to the current menu on the UI thread.
        /// </summary>
        private void TouchKeyFunctionCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate ld = new LoadMenuDelegate(TouchKeyFunctionCb);
                try { this.Invoke(ld, param); }
                catch { return; }
            }
            else
            {
                // SelectedButton is set before the dispatch, even for values outside 1 to 6, which
                // then call no handler.
                SelectedButton = param;
                switch (param)
                {
                    case 1:
                        // Each key passes its own number to the matching button handler on
                        // CurrentMenu.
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
        /// Hands an entered value to CurrentMenu on the UI thread.
        /// </summary>
        private void EnterParamCb(double param)
        {
            if (btn1.InvokeRequired)
            {
                EnterParamDelegate d = new EnterParamDelegate(EnterParamCb);
                // param is wrapped in an object array to match Invoke's params argument.
                try { this.Invoke(d, new object[] { param }); }
                catch { return; }
            }
            else
            {
                CurrentMenu.EnterFunction(param);
                // After the menu handles the value, a non-empty edit box gets focus with all its
                // text selected, so the next typed input replaces it.
                if (txtParamEdit.Text != "")
                {
                    ActiveControl = this.txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }

        /// <summary>
        /// Sets the parameter edit box text from any thread. The empty-text checks in the
        /// neighbouring callbacks read this same box.
        /// </summary>
        private void SetParamValueCb(string param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                SetParamValueDelegate d = new SetParamValueDelegate(SetParamValueCb);
                try { this.Invoke(d, new object[] { param }); }
                catch { return; }
            }
            else
            {
                txtParamEdit.Text = param;
            }
        }

        /// <summary>
        /// Up-arrow step for the current menu, followed by the same focus and select-all step as
        /// EnterParamCb.
        /// </summary>
        private void UpFunctionCb(double param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                EnterParamDelegate d = new EnterParamDelegate(UpFunctionCb);
                try { this.Invoke(d, new object[] { param }); }
                catch { return; }
            }
            else
            {
                CurrentMenu.UpArrFunction(param);
                if (txtParamEdit.Text != "")
                {
                    ActiveControl = this.txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }

        /// <summary>
        /// Down-arrow counterpart of UpFunctionCb, with the same focus handling.
        /// </summary>
        private void DwFunctionCb(double param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                EnterParamDelegate d = new EnterParamDelegate(DwFunctionCb);
                try { this.Invoke(d, new object[] { param }); }
                catch { return; }
            }
            else
            {
                CurrentMenu.DownArrFunction(param);
                if (txtParamEdit.Text != "")
                {
                    ActiveControl = this.txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }

        /// <summary>
        /// Brings the form to the front and gives it focus, calling Activate before Focus.
        /// Exceptions from Invoke are dropped.
        /// </summary>
        private void ActivateFormVNA()
        {
            if (this.InvokeRequired)
            {
                PlotDel pD = new PlotDel(ActivateFormVNA);
                try { Invoke(pD); }
                catch (Exception e) { }
            }
            else
            {
                Activate();
                Focus();
            }
        }

        /// <summary>
        /// Redraws the scan plot's grid on the UI thread.
        /// </summary>
        private void RePlotCb()
        {
            if (plotter_scan.InvokeRequired)
            {
                PlotDel pD = new PlotDel(RePlotCb);
                try { Invoke(pD); }
                catch (Exception e) { }
            }
            else
            {
                plotter_scan.RedrawGrid();
            }
        }

        /// <summary>
        /// Replaces the debug box text and repaints it at once with Refresh rather than waiting for
        /// the next paint cycle.
        /// </summary>
        private void RefreshtxtDebug(string str)
        {
            if (txtDebug.InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(RefreshtxtDebug);
                try { this.Invoke(d, str); }
                catch (Exception e) { }
            }
            else
            {
                txtDebug.Text = str;
                txtDebug.Refresh();
            }
        }

        /// <summary>
        /// Shows the given string in the VEM serial label and repaints it immediately.
        /// </summary>
        private void UpdateVemSerialCb(string str)
        {
            if (lblVEMseriale.InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(UpdateVemSerialCb);
                try { this.Invoke(d, str); }
                catch (Exception e) { }
            }
            else
            {
                lblVEMseriale.Text = str;
                lblVEMseriale.Refresh();
            }
        }

        /// <summary>
        /// The three refresh callbacks differ only in which plotter they repaint: plotter_scan,
        /// plotter2 or plotter3.
        /// </summary>
        private void RefreshPlotCb()
        {
            if (plotter_scan.InvokeRequired)
            {
                PlotDel pD = new PlotDel(RefreshPlotCb);
                try { Invoke(pD); }
                catch (Exception e) { }
            }
            else
            {

                plotter_scan.Refresh();
            }
        }
        private void RefreshPlot2Cb()
        {
            if (plotter2.InvokeRequired)
            {
                PlotDel pD = new PlotDel(RefreshPlot2Cb);
                try { Invoke(pD); }
                catch (Exception e) { }
            }
            else
            {
                plotter2.Refresh();
            }
        }
        private void RefreshPlot3Cb()
        {
            if (plotter3.InvokeRequired)
            {
                PlotDel pD = new PlotDel(RefreshPlot3Cb);
                try { Invoke(pD); }
                catch (Exception e) { }
            }
            else
            {
                plotter3.Refresh();
            }
        }

        /// <summary>
        /// Shows three values in lblD1 to lblD3. The long D1 is shown as is, and D2 gets a percent
        /// sign appended.
        /// </summary>
        private void UpdateTetraInfoCb(long   D1, double D2, double D3)
        {
            if (lblD1.InvokeRequired)
            {
                TetraPlotDel pD = new TetraPlotDel(UpdateTetraInfoCb);
                // The three arguments go to Invoke as its params array, in the delegate's order.
                try { Invoke(pD, D1,D2,D3); }
                catch (Exception e) { }
            }
            else
            {
                lblD1.Text = D1.ToString();
                lblD1.Refresh();
                lblD2.Text = D2.ToString()+"%";
                lblD2.Refresh();
                lblD3.Text = D3.ToString();
                lblD3.Refresh();
            }
        }
        #endregion

    }//cs
}//VECTOR
