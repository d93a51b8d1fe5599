/*
 * Sends commands to the measurement hardware and reads its replies, builds the sweep frequency
 * lists, polls battery status, and moves UI updates onto the form's thread. Each command method
 * packs its parameters into a byte buffer with BitConverter, in machine byte order. It passes the
 * buffer and a numeric command code to PNA4500DllInterfaceClass.DecodeCmdVNALib, then unpacks any
 * reply into form fields. In calibration mode the frequency-table builders read
 * CalibDiscFrequencies, which only CmdGetCalibDiscFreq fills, so that command must run first for
 * breakpoints to be inserted. Most commands skip the library call when UseHW is false, and most
 * return 0 on success and -1 when the library reports a negative result. The *Cb wrappers re-enter
 * themselves through Invoke when called off the UI thread.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PNA4500DllInterface;
using PNA4500batteryInteface;
using System.Threading;
using Microsoft.Win32;

#pragma warning disable 1591
namespace VECTOR
{
  public partial class DTFForm : Form, IRemoteCmd
  {
    /// <summary>
    /// Reads the HID feature report twice, 50 ms apart, so that both packet kinds can be caught in
    /// one call; buffer[1] tells which packet arrived. Packet 0 updates the ref outputs and the
    /// first half of plotter1.InfoBatteria. Packet 1 fills the second half and adds five decoded
    /// values to the running sums in MedieBattValue, counting samples in counterMedie. Outputs keep
    /// their incoming values if no packet 0 is read.
    /// </summary>
    private int ReadBatteryInfos(ref bool bat, ref int valore, ref bool charge, ref bool shutdown)
    {
      int ret = 0;
      Byte[] buffer = new Byte[0];

      for (int i = 0; i < 2; i++)
      {
        // Only a return of 1 counts as a valid report; any other value just waits and tries again.
        if (PNA4500batteryInteface.PNA4500batteryIntefaceClass.HIDGetFeatures(ref buffer, USB_PACKET_SIZE) == 1)
        {
          switch (buffer[1])
          {
            case 0: // primo pacchetto
              valore = buffer[8];
              // Byte 6 holds two flags: bit 0x04 sets charge and bit 0x08 sets bat. Bit 0x08 of
              // byte 37 sets shutdown.
              charge = (buffer[6] & 0x04) == 0 ? false : true;
              bat = (buffer[6] & 0x08) == 0 ? false : true;
              shutdown = (buffer[37] & 0x08) == 0 ? false : true;

              // Packet 0 lands in bytes 0 to USB_PACKET_SIZE-1 of InfoBatteria.
              if (plotter1.InfoBatteria != null)
                Array.Copy(buffer, plotter1.InfoBatteria, USB_PACKET_SIZE);

              break;

            case 1: // secondo pacchetto

              if (plotter1.InfoBatteria != null)
              {
                // Packet 1 lands right after packet 0, so InfoBatteria must hold at least two
                // packets.
                Array.Copy(buffer, 0, plotter1.InfoBatteria, USB_PACKET_SIZE, USB_PACKET_SIZE);

                // The second packet is read from byte 64 onward, which lines up with the copy
                // above only when USB_PACKET_SIZE is 64.
                int offset = 64;
                // The first two fields are divided by 1000 after conversion; for example a decoded
                // 12500 adds 12.5 to its sum. The other three are added unscaled.
                MedieBattValue[0] += ToFloat(new Byte[4] { plotter1.InfoBatteria[offset + 14], plotter1.InfoBatteria[offset + 15], plotter1.InfoBatteria[offset + 16], plotter1.InfoBatteria[offset + 17] }) / 1000.0f;
                MedieBattValue[1] += ToFloat(new Byte[4] { plotter1.InfoBatteria[offset + 22], plotter1.InfoBatteria[offset + 23], plotter1.InfoBatteria[offset + 24], plotter1.InfoBatteria[offset + 25] }) / 1000.0f;
                MedieBattValue[2] += ToFloat(new Byte[4] { plotter1.InfoBatteria[offset + 42], plotter1.InfoBatteria[offset + 43], plotter1.InfoBatteria[offset + 44], plotter1.InfoBatteria[offset + 45] });
                MedieBattValue[3] += ToFloat(new Byte[4] { plotter1.InfoBatteria[offset + 46], plotter1.InfoBatteria[offset + 47], plotter1.InfoBatteria[offset + 48], plotter1.InfoBatteria[offset + 49] });
                MedieBattValue[4] += ToFloat(new Byte[4] { plotter1.InfoBatteria[offset + 50], plotter1.InfoBatteria[offset + 51], plotter1.InfoBatteria[offset + 52], plotter1.InfoBatteria[offset + 53] });
                // Counts how many samples went into MedieBattValue, so each sum can be related to
                // its sample count.
                counterMedie++;
                WriteBatteryDebug(plotter1.InfoBatteria);
              }
              
              break;
          }
        }
        Thread.Sleep(50);
      }

      // ret is never changed, so this always returns 0; results travel only through the ref
      // parameters and shared fields.
      return ret;
    }

    /// <summary>
    /// Builds the sweep frequency list for the live modes; returns null in file mode. Without
    /// calibration mode the table has exactly SweepPointN points; in calibration mode it grows by
    /// one or two points for every calibration breakpoint that falls inside a step.
    /// </summary>
    private uint[] GenerateFreqTable()
    {
      
      if (DtfMode == DTFMode.FromFile)
      {
        return null;
      }

      uint[] FreqTable = new uint[SweepPointN.UiVal];

      // The step spreads the span over N-1 gaps, so N must be at least 2. For example, a span of
      // 1000 with 11 points and freqDivisor 1 gives a step of 100.
      double ve_delta_freq = ((double)FrequencySpan.UiVal / (double)(SweepPointN.UiVal - 1)) * freqDivisor;
      double ve_measure_start_frequency = ((double)StartFrequency.UiVal) * freqDivisor;

      if (!UICalibMode)
      {
        for (int k = 0; k < SweepPointN.UiVal - 1; k++)
        {
          FreqTable[k] = Convert.ToUInt32(ve_measure_start_frequency + k * ve_delta_freq);
        }

        // The last point comes straight from StopFrequency instead of start plus (N-1) steps, so
        // rounding in the step cannot shift the end of the sweep.
        FreqTable[SweepPointN.UiVal - 1] = Convert.ToUInt32(StopFrequency.UiVal * freqDivisor);
      }
      else
      {
        // The evenly spaced points are built in a separate array so that breakpoints can be merged
        // into FreqTable as it grows.
        uint[] FreqTable_Temp = new uint[SweepPointN.UiVal];
        for (int k = 0; k < SweepPointN.UiVal; k++)
        {
          FreqTable_Temp[k] = Convert.ToUInt32(ve_measure_start_frequency + k * ve_delta_freq);
        }
        FreqTable_Temp[SweepPointN.UiVal - 1] = Convert.ToUInt32(StopFrequency.UiVal * freqDivisor);

        // The array is passed by ref, so the check may change its contents before the merge reads
        // it.
        CheckFreqTablePoints(ref FreqTable_Temp);
        int f, zz;
        f = 0;
        zz = 0;
        // For each step from point k to point k+1, every breakpoint B whose B-1 lies strictly
        // inside the step adds B-1 and then B. For example, points 100 and 200 with B = 150 give
        // 100, 149, 150, 200; with B = 200 only 199 is added, because the next point already is
        // 200.
        for (int k = 0; k < SweepPointN.UiVal - 1; k++)
        {
          FreqTable[f] = Convert.ToUInt32(FreqTable_Temp[k]);
          f++;
          // zz counts the breakpoints already inserted, so searches for later steps start at that
          // index.
          for (int j = zz; j < CalibDiscFrequencies.Length; j++)
          {
            if (FreqTable_Temp[k] < CalibDiscFrequencies[j] - 1 && FreqTable_Temp[k + 1] > (CalibDiscFrequencies[j] - 1))
            {
              // The array grows by two, or by one when only B-1 is written (next point equals B).
              Array.Resize(ref FreqTable, FreqTable.Length + (FreqTable_Temp[k + 1] != CalibDiscFrequencies[j] ? 2 : 1));
              FreqTable[f] = Convert.ToUInt32(CalibDiscFrequencies[j] - 1);
              f++;
              if (FreqTable_Temp[k + 1] != CalibDiscFrequencies[j])
              {
                FreqTable[f] = Convert.ToUInt32(CalibDiscFrequencies[j]);
                f++;
              }
              zz++;
            }
            else if (FreqTable_Temp[k] == CalibDiscFrequencies[j] - 1 && FreqTable_Temp[k + 1] != CalibDiscFrequencies[j])
            {
              Array.Resize(ref FreqTable, FreqTable.Length + 1);
              FreqTable[f] = Convert.ToUInt32(CalibDiscFrequencies[j]);
              f++;
              zz++;
            }
          }
        }
        // The final point is written after the loop because the loop stops one short of the last
        // step's end; f then indexes the last slot.
        FreqTable[f] = FreqTable_Temp[FreqTable_Temp.Length - 1];
      }
      // Sorting restores ascending order.
      Array.Sort(FreqTable);
      return FreqTable;
    }

    /// <summary>
    /// Same as GenerateFreqTable but built from the values loaded from file, and only in file mode;
    /// returns null in any other mode. The same edge cases apply, with numberOfPointsFromFile in
    /// place of SweepPointN.
    /// </summary>
    private uint[] GenerateFreqTableFromFile()
    {

      if (DtfMode != DTFMode.FromFile)
      {
        return null;
      }

      uint[] FreqTable = new uint[numberOfPointsFromFile];

      // numberOfPointsFromFile must be at least 2 for the same reason as in the live-mode step.
      double ve_delta_freq = ((double)FrequencySpanFromFile / (double)(numberOfPointsFromFile - 1)) * freqDivisor;
      double ve_measure_start_frequency = ((double)StartFrequencyFromFile) * freqDivisor;

      if (!UICalibMode)
      {
        for (int k = 0; k < numberOfPointsFromFile - 1; k++)
        {
          FreqTable[k] = Convert.ToUInt32(ve_measure_start_frequency + k * ve_delta_freq);
        }

        FreqTable[numberOfPointsFromFile - 1] = Convert.ToUInt32(StopFrequencyFromFile * freqDivisor);
      }
      else
      {
        uint[] FreqTable_Temp = new uint[numberOfPointsFromFile];
        for (int k = 0; k < numberOfPointsFromFile; k++)
        {
          FreqTable_Temp[k] = Convert.ToUInt32(ve_measure_start_frequency + k * ve_delta_freq);
        }
        FreqTable_Temp[numberOfPointsFromFile - 1] = Convert.ToUInt32(StopFrequencyFromFile * freqDivisor);

        // Uses the file-mode check instead of CheckFreqTablePoints; the merge that follows is the
        // same as in GenerateFreqTable.
        CheckFreqTablePointsFromFile(ref FreqTable_Temp);
        int f, zz;
        f = 0;
        zz = 0;
        for (int k = 0; k < numberOfPointsFromFile - 1; k++)
        {
          FreqTable[f] = Convert.ToUInt32(FreqTable_Temp[k]);
          f++;
          for (int j = zz; j < CalibDiscFrequencies.Length; j++)
          {
            if (FreqTable_Temp[k] < CalibDiscFrequencies[j] - 1 && FreqTable_Temp[k + 1] > (CalibDiscFrequencies[j] - 1))
            {
              Array.Resize(ref FreqTable, FreqTable.Length + (FreqTable_Temp[k + 1] != CalibDiscFrequencies[j] ? 2 : 1));
              FreqTable[f] = Convert.ToUInt32(CalibDiscFrequencies[j] - 1);
              f++;
              if (FreqTable_Temp[k + 1] != CalibDiscFrequencies[j])
              {
                FreqTable[f] = Convert.ToUInt32(CalibDiscFrequencies[j]);
                f++;
              }
              zz++;
            }
            else if (FreqTable_Temp[k] == CalibDiscFrequencies[j] - 1 && FreqTable_Temp[k + 1] != CalibDiscFrequencies[j])
            {
              Array.Resize(ref FreqTable, FreqTable.Length + 1);
              FreqTable[f] = Convert.ToUInt32(CalibDiscFrequencies[j]);
              f++;
              zz++;
            }
          }
        }
        FreqTable[f] = FreqTable_Temp[FreqTable_Temp.Length - 1];
      }
      Array.Sort(FreqTable);
      return FreqTable;
    }
    
    /// <summary>
    /// Sends VNA_GET_VEM_HW; a non-negative result sets DeviceInfoHw.pan500 to 1, and a negative
    /// result sets it to 0.
    /// </summary>
    private void FoundPan500()
    {
      Byte[] rxBuffer = new byte[1];
      int pSize = 1;    
      int rxBytes = PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_GET_VEM_HW, ref rxBuffer, ref pSize);

      if (rxBytes >= 0)
      {
        //is connected to pan500;
        DeviceInfoHw.pan500 = 1;
      }
      else
      {
        //not connected to pan500; normal vem400;
        DeviceInfoHw.pan500 = 0;
      }  
    }

    /// <summary>
    /// Refreshes MeasurementConfig and TracesStatus, then sends them as two Int32 values in an
    /// 8-byte command 8. This runs even when UseHW is false, the library result is ignored, and it
    /// always returns 0.
    /// </summary>
    private int CmdSendSetMeas()
    {
      int ret = 0;
      int buf_size = 8; 
      int ptr = 0;

      UpdateMeasStatus();
      UpdateTracesStatus();

      Byte[] txBuffer = new Byte[buf_size];


      Array.Copy(BitConverter.GetBytes((Int32)MeasurementConfig), 0, txBuffer, ptr, 4); ptr += 4;//Meas
      Array.Copy(BitConverter.GetBytes((Int32)TracesStatus), 0, txBuffer, ptr, 4); ptr += 4;//trace


      PNA4500DllInterfaceClass.DecodeCmdVNALib(8, ref txBuffer, ref buf_size);

      return ret;
	}

    /// <summary>
    /// Sends command 4 with a header of seven Int32 values (28 bytes), one calibration-status byte,
    /// an Int32 point count, then one UInt32 per frequency. For example, 201 points with
    /// ActiveMkNumber 0 make 33 + 804 = 837 bytes.
    /// </summary>
    private int CmdSendSweepTable(uint[] inFreqTable)
    {
      int ret = 0;
      
      // The size includes 4 bytes per active marker, but nothing below writes them, so that tail
      // stays zero.
      int buf_size = 8*4 + 1 + 4*ActiveMkNumber + inFreqTable.Length * 4;
      int ptr = 0;
      int idx = 0;

      UpdateMeasStatus();
      UpdateTracesStatus();
      
      Byte[] txBuffer = new Byte[buf_size];


      Array.Copy(BitConverter.GetBytes((Int32)MeasurementConfig), 0, txBuffer, ptr, 4); ptr += 4;//Meas
      Array.Copy(BitConverter.GetBytes((Int32)TracesStatus), 0, txBuffer, ptr, 4); ptr += 4;//trace

      Array.Copy(BitConverter.GetBytes((Int32)SweepTime.UiVal), 0, txBuffer, ptr, 4); ptr += 4;
      Array.Copy(BitConverter.GetBytes((Int32)MeasPointTime.UiVal), 0, txBuffer, ptr, 4); ptr += 4;
      Array.Copy(BitConverter.GetBytes((Int32)OutputPowerAttenuation.UiVal), 0, txBuffer, ptr, 4); ptr += 4;
      // idx is always 0 here, so this slot is always sent as zero.
      Array.Copy(BitConverter.GetBytes((Int32)idx), 0, txBuffer, ptr, 4); ptr += 4;
      // BwFilterIdx.UiVal selects the bandwidth preset value that is sent, not its index.
      Array.Copy(BitConverter.GetBytes((Int32)FilterBwPreset[BwFilterIdx.UiVal]), 0, txBuffer, ptr, 4); ptr += 4;//FilterPresetBw

      txBuffer[ptr] = CalcCalStatusByte(); ptr++;


      Array.Copy(BitConverter.GetBytes((Int32)inFreqTable.Length), 0, txBuffer, ptr, 4); ptr += 4;//SweepPoint

      for (int i = 0; i < inFreqTable.Length; i++)
      {
        Array.Copy(BitConverter.GetBytes((UInt32)inFreqTable[i]), 0, txBuffer, ptr, 4); ptr += 4;
      }

      // The buffer is built even without hardware, but it is only sent when UseHW is true.
      if (UseHW == true)      
      {
        PNA4500DllInterfaceClass.DecodeCmdVNALib(4, ref txBuffer, ref buf_size);
      }

      return ret;
    }

    /// <summary>
    /// Sends command 5 with a one-byte placeholder; the library hands back the reply through the
    /// ref buffer. The reply holds status, last measurement index and count as Int32 values, then
    /// two floats per measurement. On a failed call it returns -1 and leaves the ref outputs
    /// unchanged.
    /// </summary>
    private int CmdReadSweepData(ref int VnaStatus, ref int LastMeasidx, ref int MeasCount, ref float[] MeasData)
    {
      int ret = 0;

      Byte[] rxData = new byte[1];
      int rxDataSize = 1;

      if (UseHW == true)
      {
        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(5, ref rxData, ref rxDataSize) < 0)
        {
          ret = -1;
        }
        else
        {            
          int pRx = 0;
          VnaStatus = BitConverter.ToInt32(rxData, pRx); pRx += 4;
          LastMeasidx = BitConverter.ToInt32(rxData, pRx); pRx += 4;
          MeasCount = BitConverter.ToInt32(rxData, pRx); pRx += 4;
          // MeasCount measurements give MeasCount * 2 floats; for example, 100 measurements read
          // 200 floats, starting at byte 12.
          MeasData = new float[MeasCount * 2];

          for (int i = 0; i < MeasData.Length; i++)
          {
            MeasData[i] = BitConverter.ToSingle(rxData, pRx); pRx += 4;
          }
        }
      }
      return ret;
    }

    /// <summary>
    /// Sends the calibration request as an Int32 with command 6, then clears the caller's
    /// StartCalParam through the ref, so each request is sent once.
    /// </summary>
    private int CmdStartCalib(ref int StartCalParam)
    {
      int ret = 0;

      Byte[] buffer = BitConverter.GetBytes((Int32)StartCalParam);
      int buf_size = buffer.Length;

      if (UseHW == true)
      {
        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(6, ref buffer, ref buf_size) < 0)
        {
          ret = -1;
        }
      }

      // Any value with bit 0x02 set forces the sweep table to be resent; the (&3)==3 test is
      // covered by the second test. For example, 3 or 2 set the flag, and 1 does not.
      if ((StartCalParam & 3) == 3 || (StartCalParam & 2) == 2)
        ForceSendSweepTable = true;

      StartCalParam = 0;
      

      return ret;
    }

    /// <summary>
    /// Sends the mask as an Int32 with command 7 and a size of 0.
    /// </summary>
    private int CmdResetStatus(int Mask)
    {
      int ret = 0;

      Byte[] buffer = BitConverter.GetBytes((Int32)Mask);
      int buf_size = 0;

      if (UseHW == true)
      {
        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(7, ref buffer, ref buf_size) < 0)
        {
          ret = -1;
        }
      }

      return ret;
    }

    /// <summary>
    /// Builds a one-byte selector (0x01 for S11, 0x02 for S21, otherwise 0) followed by the
    /// serialized directory string, and sends it with command 9.
    /// </summary>
    private int CmdSavePresetCalib(TraceMeas meas, string PresetCalDir)
    {
      int ret = 0;

      Byte[] bpresetcalib = SerializeString(PresetCalDir);
      Byte[] tempbuffer = new Byte[1 + bpresetcalib.Length];

      int ptr = 0;
      tempbuffer[ptr] = 0x00;
      if (meas == TraceMeas.S11)
        tempbuffer[0] |= 0x01;
      if (meas == TraceMeas.S21)
        tempbuffer[0] |= 0x02;

      ptr++;

      Array.Copy(bpresetcalib, 0, tempbuffer, ptr, bpresetcalib.Length);

      if (UseHW == true)
      {
        int buf_size = 0;
        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(9, ref tempbuffer, ref buf_size) < 0)
        {
          ret = -1;
        }
      }

      return ret;

    }

    /// <summary>
    /// Uses the same layout as CmdSavePresetCalib, but sends command 10.
    /// </summary>
    private int CmdLoadPresetCalib(TraceMeas meas, string PresetCalDir)
    {
      int ret = 0;

      Byte[] bpresetcalib = SerializeString(PresetCalDir);
      Byte[] tempbuffer = new Byte[1 + bpresetcalib.Length];

      int ptr = 0;
      tempbuffer[ptr] = 0x00;
      if (meas == TraceMeas.S11)
        tempbuffer[0] |= 0x01;
      if (meas == TraceMeas.S21)
        tempbuffer[0] |= 0x02;

      ptr++;

      Array.Copy(bpresetcalib, 0, tempbuffer, ptr, bpresetcalib.Length);

      if (UseHW == true)
      {
        int buf_size = 0;
        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(10, ref tempbuffer, ref buf_size) < 0)
        {
          ret = -1;
        }  
      }

      return ret;

    }
    
    /// <summary>
    /// Sends the bandwidth value of preset BwPresetIdx with command 11 and reads the minimum time
    /// back as a UInt32 from the start of the reply. This call does not check UseHW.
    /// </summary>
    private int CmdGetMinMeasTime(int BwPresetIdx, out UInt32 MinMeasTime)
    {
      int ret = 0;

      // An index outside FilterBwPreset throws here, before the try block, so that exception
      // reaches the caller.
      Byte[] buffer = BitConverter.GetBytes((Int32)FilterBwPreset[BwPresetIdx]);
      int buf_size = 0;
      MinMeasTime = 0;
      try
      {
        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(11, ref buffer, ref buf_size) < 0)
        {
          ret = -1;
        }
        else
        {
          MinMeasTime = BitConverter.ToUInt32(buffer, 0);
        }
      }
      catch (Exception ex)
      {
        // Any library or parsing exception yields MinMeasTime 0 with ret still 0; the message box
        // is shown only when hardware is in use.
        MinMeasTime = 0;
        if (UseHW == true)
        {
          MessageBox.Show("CmdGetMinMeasTime:" + BwPresetIdx.ToString() + ";DataSize:" + buf_size.ToString() + ";\n" + ex.Message);
        }
      }
      return ret;
    }

    /// <summary>
    /// Packs a 9-byte request: calibration type in 1 byte, frequency in 4, DDS in 2 and DAC in 2.
    /// buf_size serves only as the write offset and ends at 7.
    /// </summary>
    private int CmdSetFreqAndLevel(AlcCalibrationPoint CalPoint)
    {
      int ret = 0;

      int buf_size = 0;

      Byte[] buffer = new Byte[9];

      buffer[buf_size] = (Byte)CalPoint.CalibrationType; buf_size++;
      Array.Copy(BitConverter.GetBytes((UInt32)CalPoint.Frequency), 0, buffer, buf_size, 4); buf_size += 4;
      Array.Copy(BitConverter.GetBytes((UInt16)CalPoint.DDS), 0, buffer, buf_size, 2); buf_size += 2;
      Array.Copy(BitConverter.GetBytes((UInt16)CalPoint.DAC), 0, buffer, buf_size, 2);

      if (UseHW)
      {
        int RespSize = 0;
        
        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(CMD_SET_FREQ_AND_LEVEL, ref buffer, ref RespSize) < 0)
          ret = -1;        
      }

      return ret;
    }

    /// <summary>
    /// Asks for the calibration breakpoint frequencies; the reply is an Int32 count followed by
    /// that many UInt64 values, each narrowed to UInt32.
    /// </summary>
    private int CmdGetCalibDiscFreq()
    {
      int ret = 0;

      int buf_size = 0;

      Byte[] buffer = new Byte[0];

      int ptr = 0;

      UInt64 temp_freq;

      // The array is cleared first, so without hardware or on a failed call the frequency tables
      // get no breakpoints.
      CalibDiscFrequencies = new UInt32[0];

      if (UseHW)
      {
        try
        {
          if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_CALIB_DISC_FREQ, ref buffer, ref buf_size) < 0)
          {
            ret = -1;
          }
          else
          {
            Int32 disc_count = BitConverter.ToInt32(buffer, ptr);
            ptr += 4;
            
            CalibDiscFrequencies = new UInt32[disc_count];

            for (int i = 0; i < disc_count; i++)
            {
              temp_freq = BitConverter.ToUInt64(buffer, ptr);
              ptr += 8;
              // A value above UInt32.MaxValue makes Convert throw; the empty catch ends the read
              // with ret still 0 and later entries left at 0.
              CalibDiscFrequencies[i] = Convert.ToUInt32(temp_freq);
            }
          }
        }
        catch (Exception)
        {

        }
      }

      return ret;
    }

    /// <summary>
    /// Reads two Int32 values, the output power at 0 dB attenuation and the maximum attenuation,
    /// and derives the allowed ranges from them. For example, 10 and 30 give an attenuation maximum
    /// of 30 and an output power range of -20 to 10.
    /// </summary>
    private int CmdGetOutputPowerParam()
    {
      int ret = 0;

      int buf_size = 0;

      Byte[] buffer = new Byte[0];

      int ptr = 0;

      if (UseHW)
      {
        try
        {
          if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_OTUPUT_LEVEL_PARAM, ref buffer, ref buf_size) < 0)
          {
            ret = -1;
          }
          else
          {
            OutputPowerAtAttenuation0dB = BitConverter.ToInt32(buffer, ptr);
            ptr += 4;
            MaxOutputPowerAttenuation = BitConverter.ToInt32(buffer, ptr);
            ptr += 4;

            OutputPowerAttenuation.MaxVal = MaxOutputPowerAttenuation;

            OutputPower.MaxVal = OutputPowerAtAttenuation0dB;
            OutputPower.MinVal = OutputPowerAtAttenuation0dB - MaxOutputPowerAttenuation;
				    // Each UiVal is assigned to itself so that its property setter runs again
				    // after MaxVal and MinVal have changed.
				    int dummy; 
            dummy = OutputPowerAttenuation.UiVal;
            OutputPowerAttenuation.UiVal = dummy;
            dummy = OutputPower.UiVal;
            OutputPower.UiVal = dummy;
          }
        }
        catch (Exception)
        {

        }
      }

      return ret;
    }
    /// <summary>
    /// Sends command 16; only an exact 0 hands the reply and its size to InitializeDeviceInfoHw,
    /// whose result becomes the return value. This call does not check UseHW.
    /// </summary>
    private int CmdGetDeviceInfoHw(ref DeviceInfoHwClass device)
    {
      int ret = 0;

      int buf_size = 0;
      Byte[] rxData = new byte[0];

      ret = PNA4500DllInterfaceClass.DecodeCmdVNALib(16, ref rxData, ref buf_size);

      if (ret == 0)
      {
        ret = device.InitializeDeviceInfoHw(rxData, buf_size);
      }


      return ret;
    }
    /// <summary>
    /// Sends operating mode, configuration id and window type as three 4-byte values with
    /// VNA_CMD_SET_INIT_PARAMS. Success also requires the reported response size to equal the 12
    /// bytes sent.
    /// </summary>
    private int CmdSetParamsBeforeStart(UInt32 hwOperatingnMode, int hwConfigId, int winType)
    {
      int ret = 0;

      int buf_size = 0;
      Byte[] txBuffer = new Byte[12];

      Array.Copy(BitConverter.GetBytes(hwOperatingnMode), 0, txBuffer, buf_size, 4); buf_size += 4;
      Array.Copy(BitConverter.GetBytes(hwConfigId), 0, txBuffer, buf_size, 4); buf_size += 4;   
      Array.Copy(BitConverter.GetBytes(winType), 0, txBuffer, buf_size, 4); buf_size += 4;   

      if (UseHW)
      {
        int RespSize = 0;

        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_INIT_PARAMS, ref txBuffer, ref RespSize) < 0)
          ret = -1;

        if (RespSize != buf_size)
          ret = -1;
      }
      

      return ret;
    }
    /// <summary>
    /// Sends a 6-byte block: an Int32 length of 2 followed by the two option bytes. The size is
    /// passed in and must come back as 6, or the result is -1.
    /// </summary>
    private int CmdSetHwOptions(Byte option1, Byte option2)
    {
      int ret = 0;
      Byte[] txBuffer = new Byte[6];
      int buf_size = txBuffer.Length;
      int HwOptionsSize = 2;
      int ptr = 0;

      if (UseHW)
      {
        Array.Copy(BitConverter.GetBytes(HwOptionsSize), 0, txBuffer, ptr, 4); ptr += 4;

        txBuffer[ptr] = option1; ptr++;
        txBuffer[ptr] = option2; ptr++;
        
        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_SET_HWOPTIONS, ref txBuffer, ref buf_size) < 0)
        {
          ret = -1;
        }
        if (buf_size != txBuffer.Length)
      	{
          ret = -1;
				}
      }

      return ret;
    }
    /// <summary>
    /// Sends the same 4-byte length header and reads the two option bytes back from offset 4 of the
    /// returned buffer. On a library error or a size other than 6, both options are set to 0 and -1
    /// is returned; without hardware they keep their incoming values.
    /// </summary>
    private int CmdGetHwOptions(ref Byte option1, ref Byte option2)
    {
      int ret=0;            
      Byte[] rxBuffer = new Byte[6];
      Array.Clear(rxBuffer, 0, rxBuffer.Length );
      int rxBytes = rxBuffer.Length;
      int HwOptionsSize = 2;
      int ptr = 0;

      if (UseHW)
      {
        Array.Copy(BitConverter.GetBytes(HwOptionsSize), 0, rxBuffer, ptr, 4); ptr += 4;

        if (PNA4500DllInterfaceClass.DecodeCmdVNALib(VNA_CMD_GET_HWOPTIONS, ref rxBuffer, ref rxBytes) < 0)
        {
          option1 = 0;
          option2 = 0;
          ret = -1;
          return ret;
        }
        if (rxBytes != rxBuffer.Length)
				{
          option1 = 0;
          option2 = 0;
          ret = -1;
          return ret;
				}
        option1 = rxBuffer[ptr];
        ptr++;
        option2 = rxBuffer[ptr];
        ptr++;
      }

      return ret;
    }


    /// <summary>
    /// Calls itself again through Invoke when called off the UI thread; exceptions from Invoke are
    /// discarded, so a caller on another thread never sees them.
    /// </summary>
    private void ActivateFormDTF()
    {
      if (this.InvokeRequired == true)
      {
        PlotDel d = new PlotDel(ActivateFormDTF);
        try
        {
          this.Invoke(d, new object[] { });
        }
        catch (Exception)
        { }
      }
      else
      {
        this.Activate();
        this.Focus();
      }
    }

    /// <summary>
    /// Checks plotter1's thread but invokes on the form; both belong to the same UI thread. The
    /// pattern is shared by all the wrappers below.
    /// </summary>
    private void RefreshPlotCb()
    {
      if (plotter1.InvokeRequired == true)
      {
        PlotDel d = new PlotDel(RefreshPlotCb);
        try
        {
          this.Invoke(d, new object[] { });
        }
        catch (Exception)
        { }
      }
      else
      {
        plotter1.Refresh();
      }
    }

    /// <summary>
    /// The menu wrappers test btn1.InvokeRequired and pass val through Invoke to the matching menu
    /// loader.
    /// </summary>
    private void LoadMenuDtfCb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadMenuDtfCb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
        LoadMenuDtf(val);
      }
    }
    private void LoadMenuDtfCb2(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadMenuDtfCb2);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
        LoadMenuDieletric(val);
      }
    }
    private void LoadMenuSetupCb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadMenuSetupCb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
        LoadMenuSetup(val);
      }
    }
    private void LoadMenuSetup2Cb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadMenuSetup2Cb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
        LoadMenuSetup2(val);
      }      
    }
    private void LoadMenuPowerCb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadMenuPowerCb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
				LoadMenuPower(val);
      }
    }
    private void LoadScaleMenuCb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadScaleMenuCb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
        LoadMenuScale(val);
      }
    }
    private void LoadMenuCwCb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadMenuCwCb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
				LoadMenuCw(val);
      }
    }
    /// <summary>
    /// val is ignored; this shows the selected marker frequency and moves keyboard focus to
    /// txtParamEdit.
    /// </summary>
    private void LoadMkSelFreqCb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadMkSelFreqCb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {        
        DisplaySelMarkerFreq();

        ActiveControl = txtParamEdit;
      }
    }

    private void LoadMkMenuCb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadMkMenuCb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
        LoadMenuSingleMarker(val);
      }
    }

    private void UpdateTraceButtonTextCb(int param)
    {
      if (btnTrace1.InvokeRequired == true)
      {
        LoadMenuDelegate d = new LoadMenuDelegate(UpdateTraceButtonTextCb);

        try
        {
          this.Invoke(d, new object[] { param });

        }
        catch { }
      }
      else
      {
        UpdateTraceButtonText();
      }
    }

    /// <summary>
    /// val is ignored; the loader is always called with 0.
    /// </summary>
    private void LoadMenuCalibrationS11Cb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(LoadMenuCalibrationS11Cb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
        LoadMenuCalibrationS11(0);
      }
    }
    /// <summary>
    /// val is ignored; the display mode button handler is always called with 2.
    /// </summary>
    private void MenuTraceDisplayModeButtonCb(int val)
    {
      if (btn1.InvokeRequired == true)
      {
        ReloadMenuDel d = new ReloadMenuDel(MenuTraceDisplayModeButtonCb);
        try
        {
          this.Invoke(d, new object[] { val });
        }
        catch (Exception)
        { }
      }
      else
      {
        MenuTraceDisplayModeButton(2);
      }
    }
    /// <summary>
    /// Makes lblCalibration visible before redrawing the plot grid on the UI thread.
    /// </summary>
    private void RePlotCb()
    {
      if (plotter1.InvokeRequired == true)
      {
        PlotDel d = new PlotDel(RePlotCb);
        try
        {
          this.Invoke(d, new object[] { });
        }
        catch (Exception)
        { }
      }
      else
      {
        lblCalibration.Visible = true;
        plotter1.RedrawGrid();
      }
    }


    private void LoadMenuTraceCb(int param)
    {
      if (btn1.InvokeRequired == true)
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


    /// <summary>
    /// The boolean is forwarded unchanged to InitPlot, directly or through Invoke.
    /// </summary>
    private void InitPlotCb(bool ReInitAmplVector)
    {
      if (plotter1.InvokeRequired == true)
      {
        PlotInitDel d = new PlotInitDel(InitPlotCb);

        try
        {
          this.Invoke(d, new object[] { ReInitAmplVector });

        }
        catch (Exception)
        {

        }

      }
      else
      {
        InitPlot(ReInitAmplVector);
      }
    }

    /// <summary>
    /// Fills every slot with its own new BasicCplx(0, 0), so no two elements share an instance if
    /// BasicCplx is a reference type. A length of 0 gives an empty array.
    /// </summary>
    private static BasicCplx[] CreateBasicCplxArray(int ArrayLength)
    {
      BasicCplx[] TempCplx = new BasicCplx[ArrayLength];
      for (int i = 0; i < ArrayLength; i++)
      {
        TempCplx[i] = new BasicCplx(0, 0);
      }
      return TempCplx;
    }
      
  }
}
#pragma warning restore 1591
