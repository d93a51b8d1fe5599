/*
 * Sends commands to the measurement hardware through PNA4500DllInterfaceClass.DecodeCmdVNALib and
 * decodes its replies. It also drives the CPU-load label and the About dialog, and provides
 * UI-thread callbacks. Each Cmd method writes its arguments into a byte array with BitConverter at
 * a running offset, in the machine's byte order, then calls DecodeCmdVNALib with a command code. A
 * negative result, and in several methods a reported length that differs from the bytes written,
 * becomes a status of -1. Most Cmd methods skip the call when UseHW is false and return 0.
 * CmdReadSpectrumParams must run before CmdRead5MHzSpectrum, because it fills the point and
 * channel counts the latter checks; the Cb methods re-enter themselves on the form's thread
 * through Invoke before touching controls.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Diagnostics;

using PNA4500DllInterface;
using System.Runtime.InteropServices;

namespace VECTOR
{
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        /// <summary>
        /// Shows the About dialog with the device's company, product, serial number, both option
        /// bytes and the pan500 flag. It passes _SwOptionsUpdate as a delegate that the dialog can
        /// call back.
        /// </summary>
        private void OpenAbout()
        {
            AboutForm af = new AboutForm("2.0.50", DeviceInfoHw.Company, DeviceInfoHw.NameProduct, DeviceInfoHw.SerialNumber, DeviceInfoHw.option1, DeviceInfoHw.option2, DeviceInfoHw.pan500, _SwOptionsUpdate);
            // ShowDialog is modal, so this blocks the caller until the dialog closes.
            af.ShowDialog();  
        }

        /// <summary>
        /// Re-runs DeviceOption.VerifyOption on the current serial number and option bytes and
        /// stores the result in DeviceOption.StartWriteOption. It returns 0 in every case, so the
        /// return value says nothing about whether verification succeeded.
        /// </summary>
        private int _SwOptionsUpdate()
        {
            DeviceOption.StartWriteOption = DeviceOption.VerifyOption(DeviceInfoHw.SerialNumber, DeviceInfoHw.option1, DeviceInfoHw.option2);
            return 0;
        }

        /// <summary>
        /// Finds this process's performance-counter instance name by walking every instance of the
        /// Process category and reading its ID Process counter until one equals the current PID. If
        /// no instance matches, it returns an empty string.
        /// </summary>
        string GetProcInstName()
        {
            int pid = Process.GetCurrentProcess().Id;
            string FinalInstanceName = "";
            PerformanceCounterCategory procCat = new PerformanceCounterCategory("Process");

            string[] instanceNames = procCat.GetInstanceNames();

            foreach (string instanceName in instanceNames)
            {
                // get the id
                PerformanceCounter instPID = new PerformanceCounter("Process", "ID Process", instanceName, true);

                try
                {
                    // The counter is opened read-only; its raw value is the process ID of that
                    // instance, cast to int for the comparison.
                    int val = (int)instPID.RawValue;

                    if (val == pid)
                    {
                        FinalInstanceName = instanceName;
                        break;
                    }
                }
                finally
                {
                    // The finally block also runs on the break path, so the counter that matched
                    // is released too.
                    if (instPID != null) instPID.Dispose(); // release unmanaged code resource
                }
            }
            return FinalInstanceName;
        }


        /// <summary>
        /// Finds the instance name by probing a fixed list of candidates and reading ID Process for
        /// each. Count 0 is the bare process name, count 1 is name_PID, and counts 2 to 4 are
        /// name#1 to name#3. Returns null if the process name or ID cannot be read. If no candidate
        /// matches, the loop resets instance to the bare name at count 5 and exits, so that bare
        /// name is returned.
        /// </summary>
        string ObtainProcessName()
        {
            string processName;
            string instance = null;
            int rawid;
            bool found = true;
            int count = 0;
            int maxTries = 4;

            // Obtain the process ID and name.
            try
            {
                processName = Process.GetCurrentProcess().ProcessName; // System.Diagnostics
            }
            catch (Exception ex1)
            {
                // A failure here returns null, and InitProcessCounter passes that null straight on
                // as the instance name.
                return null;
            }

            try
            {
                rawid = Process.GetCurrentProcess().Id;
            }
            catch (Exception ex2)
            {
                return null;
            }

            // The performance counters list instances by appending #N to
            // duplicate instance names, where N is an integer starting with 1
            // for the second instance of that name. So the instance names are
            // process, process#1, process#2, etc. The problem is to figure
            // out which instance actually corresponds to this process.
            while (found)
            {
                // Construct an instance name candidate. The first candidate
                // is just the process name with no appended number.
                instance = processName;

                // The cap allows five probes, counts 0 through 4, before giving up.
                if (count > maxTries)
                    break;

                if (count == 1)
                {
                    // The second candidate appends an underscore and the PID, for example
                    // "app_1234" for PID 1234.
                    instance = String.Format("{0}_{1}", processName, rawid);
                }
                // Then process#1...
                else if (count > 1)
                {
                    // Count 2 gives name#1, count 3 gives name#2 and count 4 gives name#3,
                    // matching the #N numbering described above.
                    instance = String.Format("{0}#{1}", processName, (count - 1));
                }

                // Now try the candidate instance.
                try
                {
                    // Creating or reading a counter for an instance that does not exist throws.
                    // The empty catch counts that as a miss and goes on to the next candidate.
                    PerformanceCounter idProcessCounter =
                    new PerformanceCounter("Process",
                    "ID Process", instance);
                    // Is this the correct counter?
                    if (rawid == (int)idProcessCounter.NextValue())
                    {
                        // Clearing found ends the loop with instance still holding the candidate
                        // whose ID matched.
                        found = false;
                    }
                }
                // This could happen if another instance terminated, for example.
                catch (Exception ex)
                {

                }
                // Keep trying.
                count++;
            }

            // The instance name of the current process.
            return instance;
        }


        /// <summary>
        /// Creates the two counters that GetCpuLoad reads: this process's % Processor Time and the
        /// machine-wide _Total. PerfCounterOk is set only after both exist. If the Processor
        /// category or its counter is missing, it returns early and leaves PerfCounterOk as it was.
        /// </summary>
        void InitProcessCounter()
        {
            try
            {
                if (!PerformanceCounterCategory.Exists("Processor"))
                    return;

                if (!PerformanceCounterCategory.CounterExists(@"% Processor Time", "Processor"))
                    return;

                // Per-process % Processor Time is summed across all cores and can exceed 100.
                // GetCpuLoad divides by this count to bring it to the same scale as the total.
                CoreCount = Environment.ProcessorCount;
                VNACpuCounter = new PerformanceCounter("Process", "% Processor Time", ObtainProcessName());
                TotalCpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");

                PerfCounterOk = true;
            }
            catch (Exception ex)
            {
                // Any exception shows an error box and clears PerfCounterOk, so later GetCpuLoad
                // calls blank the label instead of reading the counters.
                string message = string.Format("Init perfomance counter error:\n{0}\n\nCPU usage not available.", ex.Message);
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                PerfCounterOk = false;
            }
        }

        /// <summary>
        /// Writes "CPU: process/total" with one decimal place. For example, a process counter of 50
        /// on 4 cores with a total of 30.2 shows "CPU: 12.5%/30.2%". The first NextValue on a rate
        /// counter returns 0, so the first update shows 0.0%. Any exception from the counters or
        /// the label is swallowed, and the label keeps its previous text.
        /// </summary>
        void GetCpuLoad()
        {
            // Calcolo CPU load
            // Update Load
            try
            {
                if (PerfCounterOk)
                {
                    string Load, Load1;

                    float TotalLoad = TotalCpuCounter.NextValue();
                    Load = TotalLoad.ToString("##0.0")+"%";

                    float VnaLoad = VNACpuCounter.NextValue() / CoreCount;
                    Load1 = VnaLoad.ToString("##0.0") + "%";
                    lblCpu.Text = string.Format("CPU: {0}/{1}", Load1, Load);
                }
                else
                {
                    lblCpu.Text = "";
                }
            }
            catch { }
        }

        // Commands
        private int CmdGetTaratura()
        {
            // inizializza lo stato di errore
            int Status = 0;

            // This is a one-byte placeholder. After a successful call the code reads four bytes
            // from pMeasData, so it relies on the call handing back a longer buffer.
            byte[] pMeasData = new byte[1];
            int length = 1;

            
            // Without hardware nothing is read and 0 is returned, so TaraturaDLLFreq and
            // TaraturaDLLLevel keep their previous values.
            if(UseHW) {
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_TARATURA, ref pMeasData, ref length) < 0)
                {
                    Status = -1;
                }
                else
                {
                    // Reply layout: a signed 16-bit frequency at offset 0 and a signed 16-bit
                    // level at offset 2.
                    int iii = 0;

                    //
                    int LocalFreq = System.BitConverter.ToInt16(pMeasData, iii);
                    iii += 2;

                    //
                    TaraturaDLLFreq = LocalFreq;

                    //
                    int LocalLLeve = System.BitConverter.ToInt16(pMeasData, iii);
                    // The raw level is scaled by dividing by RefLevelDbMax before it is stored.
                    // For example, a raw value of 2000 with RefLevelDbMax 100 gives 20.
                    iii += 2;

                    //
                    TaraturaDLLLevel = LocalLLeve / RefLevelDbMax;
                }
            }

            // Ritorna lo stato di esecuzione
            return Status;
        }       


        /// <summary>
        /// Generated a table for calibration
        /// </summary>
        private uint[] GenerateFreqTableTaratura(int FreqCentral)
        {
            // inizializza frequencies array
            uint[] Frequencies = new uint[SweepPointN.UiVal];

            // Builds SweepPointN.UiVal frequencies one unit apart around FreqCentral. The start is
            // FreqCentral minus half the point count, using integer division. The first N-1
            // entries count up from the start, and the last entry is FreqCentral plus half. For
            // example, FreqCentral 1000 with 5 points gives 998, 999, 1000, 1001 and then 1002.
            try
            {

                // Imposta limiti di frequenza di calibrazione
                double CalStartF = FreqCentral - SweepPointN.UiVal / 2;
                double CalStopF = FreqCentral + SweepPointN.UiVal / 2;

                // Linear sweep di cal
                double step = 1;

                double tempFrequency = CalStartF;

                

                // compute equally-spaced SweepPointN values
                for (int i = 0; i < SweepPointN.UiVal - 1; i++)
                {
                    // Convert.ToUInt32 rounds to the nearest integer and throws OverflowException
                    // for negative values, which happens when FreqCentral is smaller than half the
                    // point count.
                    Frequencies[i] = Convert.ToUInt32(tempFrequency + i * step);
                }

                Frequencies[SweepPointN.UiVal - 1] = Convert.ToUInt32(CalStopF);
                // Sorting keeps the table ascending for the hardware command that receives it.
                Array.Sort(Frequencies);
            }
            catch (System.SystemException ex)
            {
                // The exception is swallowed and the array is returned as filled so far. Entries
                // after the failure stay 0, and the sort is skipped.
                string str = ex.Message;
            }
            //
            return Frequencies;
        }        
        
        /// <summary>
        /// Generated freq measument table
        /// Start and Stop IN MHZ
        /// </summary>
        private uint[] GenerateFreqTable()
        {
            // inizializza frequencies array
            uint[] Frequencies = new uint[SweepPointN.UiVal];

            // Start and stop are in the same units as StartFrequencySweep and StopFrequencySweep;
            // each entry is scaled by freqDivisor before conversion to uint.
            double StartF = StartFrequencySweep.UiVal;
            double StopF = StopFrequencySweep.UiVal;

            double mean = (StopF + StartF) / 2d;
            double delta = StopF - StartF;

            // linear sweep
            double step;
            // The step spreads N points evenly from start to stop. For example, if freqDivisor
            // were 1, start 100, stop 200 and 5 points give step 25 and entries 100, 125, 150 and
            // 175. With a single point the division is by zero, which in double arithmetic gives
            // infinity or NaN rather than an exception; the loop then never runs.
            step = delta / (Convert.ToDouble(SweepPointN.UiVal - 1)) * freqDivisor;

            //
            double tempFrequency = StartF * freqDivisor;

            // compute equally-spaced SweepPointN values
            for (int i = 0; i < SweepPointN.UiVal - 1; i++)
            {
                Frequencies[i] = Convert.ToUInt32(tempFrequency + i * step);
            }

            // The last point is set directly from StopF, so it lands exactly on the stop frequency
            // however the step rounds. With zero points this index is -1 and throws
            // IndexOutOfRangeException.
            Frequencies[SweepPointN.UiVal - 1] = Convert.ToUInt32(StopF * freqDivisor);
            // If StopF is below StartF the step is negative, and the sort still leaves the table
            // ascending.
            Array.Sort(Frequencies);

            return Frequencies;
        }

        /// <summary>
        /// Packs the sweep configuration and frequency table into one buffer and sends it with
        /// cmdType. The layout is seven ints (MeasurementConfig, TracesStatus, three zeros from
        /// i_RBWHz, ChannelStatus 0, and the filter step for BwFilterIdx), one byte from
        /// ShiftBit.HwVal, the table length, and then 4 bytes per frequency, 33 + 4N bytes in all.
        /// Status is the first byte of localBuf after the call. When UseHW is false, that byte is
        /// simply the low byte of MeasurementConfig as packed.
        /// </summary>
        private int CmdSendSweepTable(uint[] inFreqTable, int cmdType)
        {
            int Status = 0;
            int i_RBWHz = 0;

            // The buffer must hold the 33 + 4N bytes written below. ActiveMkNumber adds 4 bytes
            // per active marker, and VNA_CMD_SET_TARATURA_OFF supplies the fixed part of the size.
            int cmd_MD_length = VNA_CMD_SET_TARATURA_OFF +(4 * inFreqTable.Length) + (4 * ActiveMkNumber);

            int index = 0;

            // Initial state flags
            int ChannelStatus = 0;

            //
            UpdateMeasStatus();
            // Both status words are refreshed first so that the MeasurementConfig and TracesStatus
            // values packed next are current.
            UpdateTracesStatus();

            //
            byte[] localBuf = new byte[cmd_MD_length];

            //
            System.Array.Copy(System.BitConverter.GetBytes(MeasurementConfig), 0, localBuf, index, sizeof(int));
            index += sizeof(int);

            //
            System.Array.Copy(System.BitConverter.GetBytes(TracesStatus), 0, localBuf, index, sizeof(int));
            index += sizeof(int);

            //
            System.Array.Copy(System.BitConverter.GetBytes(i_RBWHz), 0, localBuf, index, sizeof(int));
            index += sizeof(int);

            //
            System.Array.Copy(System.BitConverter.GetBytes(i_RBWHz), 0, localBuf, index, sizeof(int));
            index += sizeof(int);

            //
            System.Array.Copy(System.BitConverter.GetBytes(i_RBWHz), 0, localBuf, index, sizeof(int));
            index += sizeof(int);

            //
            System.Array.Copy(System.BitConverter.GetBytes(ChannelStatus), 0, localBuf, index, sizeof(int));
            index += sizeof(int);

            //
            System.Array.Copy(System.BitConverter.GetBytes(FilterBwPresetStep[BwFilterIdx.UiVal]), 0, localBuf, index, sizeof(int));
            index += sizeof(int);

            //
            byte[] tmp = new byte[4];
            // Only tmp[0], the first byte BitConverter produces, is sent; on a little-endian
            // machine that is the least significant byte. The fields after it therefore start at
            // an odd offset, 29.
            System.Array.Copy(System.BitConverter.GetBytes(ShiftBit.HwVal), 0, tmp, 0, 4);
            localBuf[index] = tmp[0]; 
            index += sizeof(byte);

            //
            System.Array.Copy(System.BitConverter.GetBytes(inFreqTable.Length), 0, localBuf, index, sizeof(int));
            // The point count goes immediately before the table so the receiver knows how many
            // 4-byte entries follow.
            index += sizeof(int);

            // part of the command is the frequency table
            for (int i = 0; i < inFreqTable.Length; i++)
            {
                // Each uint takes exactly sizeof(int) bytes, so the table occupies 4 × Length
                // bytes.
                System.Array.Copy(System.BitConverter.GetBytes(inFreqTable[i]), 0, localBuf, index, sizeof(int));
                index += sizeof(int);
            }            
            
            // 
            if(UseHW)
                PNA4500DllInterfaceClass.DecodeCmdVNALib(cmdType, ref localBuf, ref cmd_MD_length);

            
            // 
            Status = localBuf[0];
            
            //
            return Status;
        }

        /// <summary>
        /// Sends command 5 and decodes the reply as three ints (VnaStatus, LastMeasidx, MeasCount)
        /// followed by 2 × MeasCount floats. For example, MeasCount 100 means 200 floats read from
        /// offset 12 onward. The ref outputs are assigned only when hardware is in use and the call
        /// does not return a negative value.
        /// </summary>
        private int CmdReadSweepData(ref int VnaStatus, ref int LastMeasidx, ref int MeasCount, ref float[] MeasData)
        {
            // inizializza lo stato di errore
            int Status = 0;

            // inizializza il buffer di risposta
            byte[] pMeasData = new byte[1];
            // As in CmdGetTaratura, the decoding below reads far more than one byte, so it relies
            // on the call returning a larger pMeasData.
            int length = 1;

            // Execute CMD
            if(UseHW) {
                // invia rispettivamente i valori di freq mis, tracespar e status 
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(5, ref pMeasData, ref length) < 0)
                {
                    Status = -1;
                }
                else
                {
                    // A negative MeasCount in the reply makes the array allocation throw, and the
                    // exception propagates to the caller.
                    int index = 0;

                    VnaStatus = System.BitConverter.ToInt32(pMeasData, index);
                    index += sizeof(int);

                    LastMeasidx = System.BitConverter.ToInt32(pMeasData, index);
                    index += sizeof(int);

                    MeasCount = System.BitConverter.ToInt32(pMeasData, index);
                    index += sizeof(int);

                    //inizializza il vettore misure
                    MeasData = new float[MeasCount * 2];

                    // Reads the floats in the order received; MeasData is always a new array, so
                    // any array the caller passed in is replaced.
                    for (int i = 0; i < MeasData.Length; i++)
                    {
                        MeasData[i] = System.BitConverter.ToSingle(pMeasData, index);
                        index += sizeof(float);
                    }
                }
            }
            // Ritorna lo stato di esecuzione
            return Status;
        }

        /// <summary>
        /// Sends a 32-byte request and reads back the spectrum point count and power channel count
        /// that CmdRead5MHzSpectrum depends on. The request holds seven ints followed by two
        /// ushorts: a length word of 4, FpgaConfig, flagsCP, Fstart, Fstop, the two channel-power
        /// fields, the fixed level word and ptsSize. Without hardware it returns 0 and leaves both
        /// counts untouched.
        /// </summary>
        private int CmdReadSpectrumParams(int FpgaConfig, int Fstart, int Fstop, int Fcpbw, int Fcpstep, bool cpEnabled, ushort ptsSize)
        {
            int Status = 0;
            int BufferMinLength = 1;
            int BufferLength = BufferMinLength;
            byte[] pTmpBuffer;
            int NumByte = 0;
            int Index = 0;
            int flagsCP = 0;
            // The constant 2048 fits in a ushort, so the int cast converts implicitly; it is sent
            // as the first of the two trailing 2-byte fields.
            ushort hwPtLevel = (int)2048;
            int fixed0 = 0;   // NO TUNE

            if (UseHW) {
                pTmpBuffer = new byte[32];

                
                Index = 0;
                NumByte = sizeof(int);
                System.Array.Copy(System.BitConverter.GetBytes(NumByte), 0, pTmpBuffer, Index, sizeof(int));
                Index += sizeof(int);

                System.Array.Copy(System.BitConverter.GetBytes(FpgaConfig), 0, pTmpBuffer, Index, sizeof(int));
                Index += sizeof(int);

                flagsCP = 0;                    // lasciare sempre a 0 (bit0=Enable Cp, bit1=FastCp enable)
                System.Array.Copy(System.BitConverter.GetBytes(flagsCP), 0, pTmpBuffer, Index, sizeof(int));
                Index += sizeof(int);

                System.Array.Copy(System.BitConverter.GetBytes(Fstart), 0, pTmpBuffer, Index, sizeof(int));
                Index += sizeof(int);

                System.Array.Copy(System.BitConverter.GetBytes(Fstop), 0, pTmpBuffer, Index, sizeof(int));
                Index += sizeof(int);

                // cpEnabled only decides whether Fcpbw and Fcpstep or two zeros fill these words.
                // The layout stays 32 bytes either way, so the check against Index below is
                // unaffected.
                if (cpEnabled)
                {
                    System.Array.Copy(System.BitConverter.GetBytes(Fcpbw), 0, pTmpBuffer, Index, sizeof(int));
                    Index += sizeof(int);

                    System.Array.Copy(System.BitConverter.GetBytes(Fcpstep), 0, pTmpBuffer, Index, sizeof(int));
                    Index += sizeof(int);
                }
                else
                {
                    System.Array.Copy(System.BitConverter.GetBytes(fixed0), 0, pTmpBuffer, Index, sizeof(int));
                    Index += sizeof(int);

                    System.Array.Copy(System.BitConverter.GetBytes(fixed0), 0, pTmpBuffer, Index, sizeof(int));
                    Index += sizeof(int);
                }

                System.Array.Copy(System.BitConverter.GetBytes(hwPtLevel), 0, pTmpBuffer, Index, sizeof(ushort));
                Index += sizeof(ushort);

                System.Array.Copy(System.BitConverter.GetBytes(ptsSize), 0, pTmpBuffer, Index, sizeof(ushort));
                Index += sizeof(ushort);

                Status = PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_SPECTRUM_PARAMS, ref pTmpBuffer, ref BufferLength);

                if (Status < 0)
                {
                    Status = -1;
                    return Status;
                }

                // A non-negative result must equal either the length left in BufferLength by the
                // call or the 32 bytes written. Any other value returns -2, and the counts are not
                // updated.
                if (Status != BufferLength && Status != Index)
                {
                    Status = -2;
                    return Status;
                }

                // The counts are read at offsets 8 and 12 of pTmpBuffer as it stands after the
                // call.
                Index = 8;

                nSpectrumPointsRequested = System.BitConverter.ToInt32(pTmpBuffer, Index);
                Index += sizeof(int);

                nPowerChannelsRequested = System.BitConverter.ToInt32(pTmpBuffer, Index);
            }

            // On success the status is the positive value the call returned, not 0, so only
            // negative values mean failure.
            return Status;
        } // CmdReadSpectrumParams()
    

        /// <summary>
        /// Requests a spectrum between Fstart and Fstop and decodes it into MeasData and PwrValues.
        /// It returns -1 if CmdReadSpectrumParams has not yet set nonzero point and channel counts.
        /// The reply holds an int point count, the points at ptsSize bytes each, an int power
        /// count, then the power values at the same size.
        /// </summary>
        private int CmdRead5MHzSpectrum(int Fstart, int Fstop, ushort ptsSize, ref int MeasCount, ref int PwrCount, ref float[] MeasData, ref float[] PwrValues)
        {
            int Status = 0;
            int BufferMinLength = 1;
            int BufferLength = BufferMinLength;
            byte[] pTmpBuffer;
            int LoopIndex = -1;
            int Index = 0;

            ushort wpPtSize = 2048; // tipo di livello
            ushort hwPtSize = ptsSize;    // numero di bytes per ogni punto
            int numRxByte = 0;

            if (UseHW) {
                if (nSpectrumPointsRequested == 0 || nPowerChannelsRequested == 0)
                {
                    string str = "Plot Error: chiamare CmdReadSpectrumParams PRIMA di richiedere lo spettro" ;
                    WriteDebug(str);
                    return -1;
                }

                // The 16-byte request (offset word 0, Fstart, Fstop, level word, point size) is
                // rebuilt and re-sent for as long as the call returns a non-negative value smaller
                // than the expected byte count.
                do
                {
                    LoopIndex++;

                    pTmpBuffer = new byte[16];

                    Index = 0;
                    int LoopOffset = 0;
                    System.Array.Copy(System.BitConverter.GetBytes(LoopOffset), 0, pTmpBuffer, Index, sizeof(int));
                    Index += sizeof(int);

                    System.Array.Copy(System.BitConverter.GetBytes(Fstart), 0, pTmpBuffer, Index, sizeof(int));
                    Index += sizeof(int);

                    System.Array.Copy(System.BitConverter.GetBytes(Fstop), 0, pTmpBuffer, Index, sizeof(int));
                    Index += sizeof(int);

                    System.Array.Copy(System.BitConverter.GetBytes(wpPtSize), 0, pTmpBuffer, Index, sizeof(ushort));
                    Index += sizeof(ushort);

                    System.Array.Copy(System.BitConverter.GetBytes(hwPtSize), 0, pTmpBuffer, Index, sizeof(ushort));
                    Index += sizeof(ushort);

                    // The expected reply size is the two 4-byte counts plus every point and
                    // channel at hwPtSize bytes. For example, 1000 points, 10 channels and 2-byte
                    // points give 8 + 2000 + 20 = 2028.
                    numRxByte = 8 + (nSpectrumPointsRequested * hwPtSize) + (nPowerChannelsRequested * hwPtSize);

                    Status = PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_PANORAMA_SPECTRUM, ref pTmpBuffer, ref BufferLength);
                } while (Status >= 0 && Status < numRxByte);

                // A negative result is logged and returned as is, and MeasData and PwrValues are
                // left unchanged.
                if (Status < 0)
                {
                    string str = "Plot Error: " + Status.ToString();
                    WriteDebug(str);
                    return Status;
                }

                Index = 0;
                int pointsNum = 0;

                // Decoding reads from pTmpBuffer as it stands after the last call; the first int
                // is the number of spectrum points that follow.
                pointsNum = System.BitConverter.ToInt32(pTmpBuffer, Index);
                Index += sizeof(int);

                float[] rawValues = new float[pointsNum];
                for (int LoopIdx = 0; LoopIdx < pointsNum; ++LoopIdx)
                {
                    double rawVal = 0.0;

                    // Point size selects the decoding. With 1 byte the value is 50 minus the byte,
                    // so 30 gives 20.0. With 2 bytes it is 50 minus an unsigned 16-bit value
                    // divided by RefLevelDbMax, so 3000 with RefLevelDbMax 100 gives 20. With 4
                    // bytes the float is used unchanged.
                    switch (hwPtSize)
                    {
                        case 1:
                            {
                                rawVal = 50.0 - Convert.ToDouble(pTmpBuffer[Index]);
                                break;
                            }
                        case 2:
                            {
                                rawVal = 50.0 - Convert.ToDouble(System.BitConverter.ToUInt16(pTmpBuffer, Index)) / RefLevelDbMax;
                                break;
                            }
                        case 4:
                            {
                                rawVal = Convert.ToDouble(System.BitConverter.ToSingle(pTmpBuffer, Index));
                                break;
                            }
                        // Any other point size leaves the value at 0.0, but Index still advances
                        // by hwPtSize, so later fields are read from the offsets that size
                        // implies.
                        default:
                            break;
                    }

                    rawValues[LoopIdx] = Convert.ToSingle(rawVal);
                    Index += hwPtSize;
                }

                // MeasData is always a new array of exactly pointsNum elements, and the values are
                // copied from rawValues.
                MeasData = new float[pointsNum];
                System.Array.Copy(rawValues, 0, MeasData, 0, pointsNum);

                for (int LoopIdxBwd = 0; LoopIdxBwd < 0; LoopIdxBwd++)
                {
                    MeasData[LoopIdxBwd] = MeasData[0];
                }

                for (int LoopIdxFwd = pointsNum; LoopIdxFwd < MeasData.Length; LoopIdxFwd++)
                {
                    MeasData[LoopIdxFwd] = MeasData[pointsNum - 1];
                }

                MeasCount = pointsNum;
                // Power Points
                pointsNum = System.BitConverter.ToInt32(pTmpBuffer, Index);
                // A negative power count from the reply is treated as zero, which yields an empty
                // PwrValues array.
                if (pointsNum < 0)
                {
                    pointsNum = 0;
                }
                Index += sizeof(int);

                PwrValues = new float[pointsNum];
                for (int LoopIdx = 0; LoopIdx < pointsNum; ++LoopIdx)
                {
                    double rawVal = 0.0;

                    switch (hwPtSize)
                    {
                        case 1:
                            {
                                rawVal = 50.0 - Convert.ToDouble(pTmpBuffer[Index]);
                                break;
                            }
                        case 2:
                            {
                                // The power values use a signed 16-bit read, unlike the unsigned
                                // read used for the spectrum points above; the scaling is
                                // otherwise the same.
                                rawVal = 50.0 - Convert.ToDouble(System.BitConverter.ToInt16(pTmpBuffer, Index)) / RefLevelDbMax;
                                break;
                            }
                        case 4:
                            {
                                rawVal = Convert.ToDouble(System.BitConverter.ToSingle(pTmpBuffer, Index));
                                break;
                            }
                        default:
                            break;
                    }

                    PwrValues[LoopIdx] = Convert.ToSingle(rawVal);
                    Index += hwPtSize;
                }

                PwrCount = pointsNum;
            }

            return Status;
        }


        /// <summary>
        /// Sends MeasurementConfig and TracesStatus as two ints, with 256 OR-ed into the traces
        /// word when flag is true. When flag is false, the traces word is sent as it is, so a 256
        /// bit already set in TracesStatus is not cleared. With hardware present, the call must
        /// report exactly 8 bytes or the status becomes -1.
        /// </summary>
        int CmdEnableExtIoCommunication(bool flag)
        {
            int Status = 0;

            int localIdx = 0;
            var localBuf = new byte[8];

            // Refreshes both status words so the command carries the current measurement and trace
            // state.
            UpdateMeasStatus();
            UpdateTracesStatus();
            var newTracesFlag = TracesStatus;

            System.Array.Copy(System.BitConverter.GetBytes(MeasurementConfig), 0, localBuf, localIdx, sizeof(int));
            localIdx += sizeof(int);

            newTracesFlag |= (flag ? 256 : 0);

            System.Array.Copy(System.BitConverter.GetBytes(newTracesFlag), 0, localBuf, localIdx, sizeof(int));
            localIdx += sizeof(int);

            if (UseHW) {
                int length = 0;
                // length starts at 0 and is expected to come back as the 8 bytes written; a
                // negative result or any other length gives -1.
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_ENABLE_EXTIO_COMM, ref localBuf, ref length) < 0)
                {
                    Status = -1;
                }

                if (length != localIdx)
                {
                    Status = -1;
                }
            }

            return Status;
        }


        /// <summary>
        /// Sends a length word of 4, then fpgaHwConfigID and forceFlag, as command 25. The buffer
        /// is sized by CMD_SET_FREQ_AND_LEVEL and must hold at least these 12 bytes. A negative
        /// result or a reported length other than 12 gives -1.
        /// </summary>
        int CmdSetFpgaFout(int fpgaHwConfigID, int forceFlag)
        {
            int Status = 0;
            int localIdx = 0;
            int NumByte = sizeof(int);

            var localBuf = new byte[CMD_SET_FREQ_AND_LEVEL];

            System.Array.Copy(System.BitConverter.GetBytes(NumByte), 0, localBuf, localIdx, sizeof(int));
            localIdx += sizeof(int);

            System.Array.Copy(System.BitConverter.GetBytes(fpgaHwConfigID), 0, localBuf, localIdx, sizeof(int));
            localIdx += sizeof(int);

            System.Array.Copy(System.BitConverter.GetBytes(forceFlag), 0, localBuf, localIdx, sizeof(int));
            localIdx += sizeof(int);

            if (UseHW) {
                int length = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(25, ref localBuf, ref length) < 0)
                {
                    Status = -1;
                }

                if (length != localIdx)
                {
                    Status = -1;
                }
            }

            // Lascia il tempo alla FPGA di cambiare l'uscita
            System.Threading.Thread.Sleep(150);

            // The 150 ms sleep runs even when UseHW is false, and it blocks whichever thread calls
            // this method.
            return Status;            
        }
        
        /// <summary>
        /// Queries VNA_GET_VEM_HW and returns the reply bytes decoded as ASCII. On success it sets
        /// DeviceInfoHw.pan500 to 1. On failure it sets pan500 to 0, logs the error code and
        /// returns an empty string. Without hardware, pan500 keeps its value and an empty string is
        /// returned.
        /// </summary>
        private string FoundPan500()
        {
            // inizializza la stringa da ritornare
            var tmpMsg = "";

            // indirizzo di memoria
            var pMeasData = new byte[1];
            int length = 1;

            if(UseHW){
                int fVal;
                if ((fVal = PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_GET_VEM_HW, ref pMeasData, ref length)) >= 0)
                {
                    // Crea la stringa da ritornare
                    tmpMsg = System.Text.Encoding.ASCII.GetString(pMeasData);
                    // Every byte of pMeasData is decoded, so the returned string is as long as the
                    // buffer left by the call.
                    DeviceInfoHw.pan500 = 1;

                }
                else
                {
                    DeviceInfoHw.pan500 = 0;
                    var tmpMsg1 = "CmdReadVEMserial error: " + fVal.ToString();
                    WriteDebug(tmpMsg1);
                }
            }


            // ritorna il serial number
            return tmpMsg;

        }// FoundPan500
        
        /// <summary>
        /// Sends Mask as a 4-byte int with command 7. The status is -1 only when the call returns a
        /// negative value; the reported length is not checked.
        /// </summary>
        private int CmdResetStatus(int Mask)
        {
            int Status = 0;

            var bufMask = System.BitConverter.GetBytes(Mask);

            int length = 0;


            if(UseHW)
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(7, ref bufMask, ref length) < 0)
                {
                    Status = -1;
                }

            return Status;

        }// CmdResetStatus

        

        /// <summary>
        /// Sends VNA_CMD_SIGNAL_ON or VNA_CMD_SIGNAL_OFF with a one-byte dummy buffer. The else
        /// pairs with if (state), so when UseHW is false neither command is sent and 0 is returned.
        /// </summary>
        private int CmdEnableSignalVEM(bool state)
        {
            int Status = 0;

            var emptyBuf = new byte[1];

            int length = 0;


            if(UseHW)
                if (state){
                    if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SIGNAL_ON, ref emptyBuf, ref length) < 0)
                    {
                        Status = -1;
                    }
                }
                else {
                    if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SIGNAL_OFF, ref emptyBuf, ref length) < 0)
                    {
                        Status = -1;
                    }
                }

            return Status;

        }// CmdEnableSignalVEM


        /// <summary>
        /// Packs one calibration point into exactly 9 bytes: the calibration type as one byte,
        /// Frequency as 4 bytes, then DDS and DAC as 2 bytes each. The (byte) cast keeps only the
        /// low byte of CalibrationType. BufLength is not advanced after DAC because the array is
        /// already full at offset 9.
        /// </summary>
        private int CmdSetFreqAndLevel(AlcCalibrationPoint CalPoint)
        {
            int Status = 0;
            int BufLength = 0;

            var p = new byte[9];

            p[BufLength] = (byte)CalPoint.CalibrationType;
            BufLength++;


            System.Array.Copy(System.BitConverter.GetBytes(CalPoint.Frequency), 0, p, BufLength, sizeof(int));
            BufLength += sizeof(int);

            System.Array.Copy(System.BitConverter.GetBytes(CalPoint.DDS), 0, p, BufLength, sizeof(ushort));
            BufLength += sizeof(ushort);

            System.Array.Copy(System.BitConverter.GetBytes(CalPoint.DAC), 0, p, BufLength, sizeof(ushort));

            if(UseHW)
            {
                int length = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(CMD_SET_FREQ_AND_LEVEL, ref p, ref length) < 0)
                {
                    Status = -1;
                }
            }

            return Status;

        }// CmdSetFreqAndLevel

        /// <summary>
        /// Reads the IF1 frequency, the global level offset in dB and the calibration frequency at
        /// offsets 0, 4 and 8 of p after the call. It therefore relies on the call leaving p at
        /// least 12 bytes long. A negative result returns -1 without touching the ref outputs, and
        /// without hardware all three are left unchanged.
        /// </summary>
        int CmdGetIF1FreqAndGlbOffsetLevel(ref int freq, ref float level_db, ref int freqTaratura)
        {
            int Status = 0;
            int BufLength = 0;

            var p = new byte[8];

            if (UseHW)
            {
                int length = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_IF1FREQ_GLBOFSLEV, ref p, ref length) < 0)
                {
                    Status = -1;
                    return Status;
                }
            
                freq = System.BitConverter.ToInt32(p, BufLength);
                BufLength += sizeof(int);

                level_db = System.BitConverter.ToSingle(p, BufLength);
                BufLength += sizeof(float);

                freqTaratura = System.BitConverter.ToInt32(p, BufLength);
                BufLength += sizeof(int);
            }
            return Status;
        }

        /// <summary>
        /// Sends freq as an int followed by level_db as a float, 8 bytes in all. Only a negative
        /// result counts as failure, and the reported length is not compared.
        /// </summary>
        int CmdSetIF1FreqAndGlbOffsetLevel(int freq, float level_db)
        {
            int Status = 0;
            int BufLength = 0;

            var p = new byte[8];

            System.Array.Copy(System.BitConverter.GetBytes(freq), 0, p, BufLength, sizeof(int));
            BufLength += sizeof(int);

            System.Array.Copy(System.BitConverter.GetBytes(level_db), 0, p, BufLength, sizeof(float));
            BufLength += sizeof(float);

            if (UseHW)
            {
                int length = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_IF1FREQ_GLBOFSLEV, ref p, ref length) < 0)
                {
                    Status = -1;
                }
            }

            return Status;
        }

        /// <summary>
        /// Always calls the library with command 16, whatever UseHW is, starting from an empty
        /// buffer. Only when the call returns exactly 0 are the returned bytes and length handed to
        /// device.InitializeDeviceInfoHw, and that result becomes the status.
        /// </summary>
        int CmdGetDeviceInfoHw(ref DeviceInfoHwClass device)
        {
            int Status = 0;

            var localBuf = new byte[0];
            int length = 0;

 
            Status = PNA4500DllInterfaceClass.DecodeCmdVNALib(16, ref localBuf, ref length);
            if(Status == 0) {
               Status = device.InitializeDeviceInfoHw(localBuf, length);
            }
            return Status;
        }

        /// <summary>
        /// Sends the operating mode (uint), hardware configuration id and window type as three
        /// 4-byte values, 12 bytes in all. The reported length must equal those 12 bytes, or the
        /// status becomes -1.
        /// </summary>
        int CmdSetParamsBeforeStart(uint hwOperatingnMode, int hwConfigId, int winType)
        {
            int Status = 0;
            int BufLength = 0;

            var p = new byte[CMD_SET_FREQ_AND_LEVEL];

            System.Array.Copy(System.BitConverter.GetBytes(hwOperatingnMode), 0, p, BufLength, sizeof(uint));
            BufLength += sizeof(uint);

            System.Array.Copy(System.BitConverter.GetBytes(hwConfigId), 0, p, BufLength, sizeof(int));
            BufLength += sizeof(int);

            System.Array.Copy(System.BitConverter.GetBytes(winType), 0, p, BufLength, sizeof(int));
            BufLength += sizeof(int);

            if (UseHW){
                int length = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_INIT_PARAMS, ref p, ref length) < 0)
                {
                    Status = -1;
                }

                if (length != BufLength)
                {
                    Status = -1;
                }
            }

            return Status;
        }// CmdSetParamsBeforeStart()

        /// <summary>
        /// The LO frequency is scaled by freqDivisor and sent as an 8-byte double after the channel
        /// index, so it is not rounded. The request is 12 bytes, and the reported length must
        /// match.
        /// </summary>
        int CmdSetFpgaNco(int hwChannelIdx, double hwLoFreqMHz)
        {
            int Status = 0;
            int BufLength = 0;
            Double hwLoFreqHz = hwLoFreqMHz * freqDivisor;
            var localBuf = new byte[CMD_SET_FREQ_AND_LEVEL];

            System.Array.Copy(System.BitConverter.GetBytes(hwChannelIdx), 0, localBuf, BufLength, sizeof(int));
            BufLength += sizeof(int);

            System.Array.Copy(System.BitConverter.GetBytes(hwLoFreqHz), 0, localBuf, BufLength, sizeof(double));
            BufLength += sizeof(double);

            if (UseHW){
                int length = 0;
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_FPGA_NCO, ref localBuf, ref length) < 0)
                {
                    Status = -1;
                }

                if (length != BufLength)
                {
                    Status = -1;
                }
            }

            return Status;
        }// CmdSetFpgaNco()

        /// <summary>
        /// Sends a 4-byte length word of 2 followed by option1 and option2, 6 bytes in all.
        /// BufLength starts at 6 and must still be 6 after the call. Without hardware, nothing is
        /// written or sent and 0 is returned.
        /// </summary>
        int CmdSetHwOptions(byte option1, byte option2){
            int Status = 0;

            var p = new byte[6];

            int value_length = 2;
            int BufLength = p.Length;

            int offset = 0;

            if (UseHW){
                System.Array.Copy(System.BitConverter.GetBytes(value_length), 0, p, offset, sizeof(int));
                offset += sizeof(int);
                p[offset] = (byte)option1;
                offset += sizeof(byte);
                p[offset] = (byte)option2;
                offset += sizeof(byte);
                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_HWOPTIONS, ref p, ref BufLength) < 0){
                    Status = -1;
                }

                if (BufLength != p.Length){
                    Status = -1;
                }
            }

            return Status;

        }// CmdSetHwOptions()

        /// <summary>
        /// Sends the same 2-byte length prefix and reads the two options from offsets 4 and 5 of p
        /// after the call. On a negative result or a length other than 6, both options are set to 0
        /// and -1 is returned. Without hardware, option1 and option2 keep whatever the caller
        /// passed in.
        /// </summary>
        int CmdGetHwOptions(ref byte option1, ref byte option2)
        {
            int Status = 0;

            var p = new byte[6];

            System.Array.Clear(p, 0, p.Length);

            int BufLength = p.Length;
            int value_length = 2;
            int offset = 0;
            if (UseHW){


                System.Array.Copy(System.BitConverter.GetBytes(value_length), 0, p, offset, sizeof(int));
                offset += sizeof(int);

                if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_HWOPTIONS, ref p, ref BufLength) < 0)
                {
                    option1 = 0x00;
                    option2 = 0x00;
                    Status = -1;
                    return Status;
                }

                if (BufLength != p.Length)
                {
                    option1 = 0x00;
                    option2 = 0x00;
                    Status = -1;
                    return Status;
                }

                option1 = p[offset];
                offset += sizeof(byte);
                option2 = p[offset];
                offset += sizeof(byte);


            }

            return Status;

        }// CmdGetHwOptions()

        /// <summary>
        /// Checks btn1 to detect a call from a non-UI thread, then re-runs itself on the form's
        /// thread through a synchronous Invoke. Any exception from Invoke is discarded, including
        /// one raised inside LoadMenuTrace, and so is one from a form whose handle is gone. The
        /// next few Cb methods follow the same pattern.
        /// </summary>
        void LoadMenuTraceCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate d = new LoadMenuDelegate(LoadMenuTraceCb);
                try
                {
                    this.Invoke(d, new object[] { param });
                }
                catch { }
            }
            else
            {
                LoadMenuTrace(param);
            }

        }

        void LoadMenuUtilityCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate d = new LoadMenuDelegate(LoadMenuUtilityCb);
                try
                {
                    this.Invoke(d, new object[] { param });
                }
                catch { }
                
            }
            else
            {
                LoadMenuUtility(param);
            }

        }

        void LoadMenuScaleCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate d = new LoadMenuDelegate(LoadMenuScaleCb);
                try {
                    this.Invoke(d, new object[] { param });
                }
                catch { }
                
            }
            else
            {
                LoadMenuScale(param);
            }
        }

        /// <summary>
        /// Records param in SelectedButton before dispatching, so the menu handler can read which
        /// key was pressed. Values 1 to 6 call the matching Btn function of CurrentMenu with the
        /// same number. Any other value only updates SelectedButton.
        /// </summary>
        void TouchKeyFunctionCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate d = new LoadMenuDelegate(TouchKeyFunctionCb);
                try
                {
                    this.Invoke(d, new object[] { param });
                }
                catch { }
            }
            else
            {
                SelectedButton = param;
                // Invoco la funzione del bottoncino premuto                                         
                switch (param)
                {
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
                    default: ;
                        break;
                }
            }

        }

        /// <summary>
        /// After CurrentMenu processes the value, a non-empty edit box gets focus with its text
        /// selected, so the next typed entry replaces it.
        /// </summary>
        void EnterParamCb(double param)
        {
            if (btn1.InvokeRequired)
            {
                EnterParamDelegate d = new EnterParamDelegate(EnterParamCb);
                try {
                    this.Invoke(d, new object[] { param });
                }
                catch { }

            }
            else
            {
                CurrentMenu.EnterFunction(param);
                if (txtParamEdit.Text != "")
                {
                    ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }

        /// <summary>
        /// Writes the text of txtParamEdit on the form's thread; when called from another thread,
        /// the caller waits for Invoke to finish.
        /// </summary>
        void SetParamValueCb(string param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                SetParamValueDelegate d = new SetParamValueDelegate(SetParamValueCb);
                try {
                    this.Invoke(d, new object[] { param });
                }
                catch { }
            }
            else
                txtParamEdit.Text = param;
        }

        /// <summary>
        /// Up-arrow step handled by CurrentMenu, after which the edit box is refocused and selected
        /// like in EnterParamCb.
        /// </summary>
        void UpFunctionCb(double param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                EnterParamDelegate d = new EnterParamDelegate(UpFunctionCb);
                try
                {
                    this.Invoke(d, new object[] { param });
                }
                catch { }
            }
            else
            {
                CurrentMenu.UpArrFunction(param);
                if (txtParamEdit.Text != "")
                {
                    ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }


            }
        }

        /// <summary>
        /// Down-arrow counterpart of UpFunctionCb; the focus and selection rule is the same.
        /// </summary>
        void DwFunctionCb(double param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                EnterParamDelegate d = new EnterParamDelegate(DwFunctionCb);
                try
                {
                    this.Invoke(d, new object[] { param });
                }
                catch { }
            }
            else
            {
                CurrentMenu.DownArrFunction(param);
                if (txtParamEdit.Text != "")
                {
                    ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }


            }
        }
        
        /// <summary>
        /// Brings the form to the front and gives it focus. The check here is on the form itself
        /// rather than on a child control.
        /// </summary>
        void ActivateFormVNA()
        {
            if (this.InvokeRequired)
            {
                PlotDel d = new PlotDel(ActivateFormVNA);
                try {
                    this.Invoke(d, new object[] { });
                }
                catch (Exception ex) { }
            }
            else
            {
                Activate();
                Focus();
            }

        }

        /// <summary>
        /// Redraws the grid of plotter_scan on the UI thread; failures during Invoke are ignored.
        /// </summary>
        void RePlotCb()
        {
            if (plotter_scan.InvokeRequired)
            {
                PlotDel d = new PlotDel(RePlotCb);
                try
                {
                    this.Invoke(d, new object[] { });
                }
                catch (Exception ex) { }
            }
            else
            {
                plotter_scan.RedrawGrid();
            }
        }

        /// <summary>
        /// Replaces the debug text and calls Refresh to repaint at once, rather than waiting for
        /// the next paint cycle.
        /// </summary>
        void RefreshtxtDebug(string str)
        {
            if (txtDebug.InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(RefreshtxtDebug);
                try
                {
                    this.Invoke(d, new object[] { str });
                }
                catch (Exception ex) { }
            }
            else
            {
                txtDebug.Text = str;
                txtDebug.Refresh();
            }
        }

        /// <summary>
        /// Shows the given string in lblVEMseriale and repaints it immediately, on the UI thread.
        /// </summary>
        void UpdateVemSerialCb(string str)
        {
            if (lblVEMseriale.InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(UpdateVemSerialCb);
                try
                {
                    this.Invoke(d, new object[] { str });
                }
                catch (Exception ex) { }
            }
            else
            {
                lblVEMseriale.Text = str;
                lblVEMseriale.Refresh();
            }
        }
        
        /// <summary>
        /// Forces an immediate repaint of plotter_scan; unlike RePlotCb it does not redraw the
        /// grid.
        /// </summary>
        void RefreshPlotCb()
        {
            if (plotter_scan.InvokeRequired)
            {
                PlotDel d = new PlotDel(RefreshPlotCb);
                try
                {
                    this.Invoke(d, new object[] { });
                }
                catch (Exception ex) { }
            }
            else
            {
                plotter_scan.Refresh();
            }
        }

        /// <summary>
        /// Marshals LoadMenuFreqMode onto the UI thread using ReloadMenuDel, swallowing any
        /// exception from Invoke.
        /// </summary>
        void LoadMenuFreqModeCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuFreqModeCb);
                try
                {
                    this.Invoke(d, new object[] { val });
                }
                catch (Exception ex) { }
            }
            else
            {
                LoadMenuFreqMode(val);
            }
        }
    }
}
