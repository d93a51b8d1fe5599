/*
 * Sets up the DTF form's bounded sweep, distance and timing parameters and its save folders. It
 * also runs two background loops: one polls a rotary knob and the other drives the VNA. UI-side
 * sweep settings are compared with, and then copied onto, their hardware-side copies. The
 * constructor must call CmdGetDeviceInfoHw before building the folder paths, because those paths
 * embed the device's company and product names. The knob loop turns encoder deltas and press
 * length into calls on CurrentMenu. The two CheckFreqTablePoints variants move frequency-table
 * points onto enabled markers' frequencies and mirror the table into plotter1.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Linq;
using PNA4500EncoderInterface;

namespace VECTOR
{
   public partial class DTFForm : Form, IRemoteCmd
   {
      public DTFForm()
      {
         // Variables come first, then the controls, then DeviceInfoHw, which the folder paths
         // further down read.
         InitializeVariables();
         InitializeComponent();
         CmdGetDeviceInfoHw(ref DeviceInfoHw);

         PointPerDivPreset.Add(PointPerDiv_Unassigned);
         PointPerDivPreset.Add(PointPerDiv_LogMag);
         PointPerDivPreset.Add(PointPerDiv_Smith);
         PointPerDivPreset.Add(PointPerDiv_Phase);
         PointPerDivPreset.Add(PointPerDiv_Delay);       
         PointPerDivPreset.Add(PointPerDiv_Polar);
         PointPerDivPreset.Add(PointPerDiv_LinMag);
         PointPerDivPreset.Add(PointPerDiv_SWR);

         // The span uses 2999.9 and MinimumSpan where the three frequency parameters use 3000 and
         // MinFreq.
         StartFrequency = new DoubleParameter(1, 0, MinFreq, 3000, MinFreq, FreqIncrStepPresets);
         StopFrequency = new DoubleParameter(StopFrequencyDefault, 0, MinFreq, 3000, MinFreq, FreqIncrStepPresets);
         CenterFrequency = new DoubleParameter(CenterFrequencyDefault, 0, MinFreq, 3000, MinFreq, FreqIncrStepPresets);
         FrequencySpan = new DoubleParameter(FrequencySpanDefault, 0, MinFreq, 2999.9, MinimumSpan, FreqIncrStepPresets);            
         
         //DTF
         Dielectric = new DoubleParameter(DefaultDielectric, 0, MinFreq, MaxDielectric, MinDielectric, 1, MinDielectric);
         Range = new DoubleParameter(100, 0, 1, MaxRange, MinRange, RangeIncrStepPresets);
         RangeFromFile = new DoubleParameter(100, 0, 1, MaxRange, MinRange, RangeIncrStepPresets);
			Window = new IntParameter(0, -1, 1, dtfWindowLen - 1, 0, 1, 1);
         
         // The from-file frequency values are plain numbers set directly, not parameter objects
         // like the ones above.
         StartFrequencyFromFile = 1;
         StopFrequencyFromFile = 3000;
         CenterFrequencyFromFile = 3000;
         FrequencySpanFromFile = FrequencySpanFromFileDefault;
         
         SweepTime = new IntParameter(SweepTimeDefault, SweepTimeDefault, 1, SweepTimeMax, 10, 100, 1);
         MeasPointTime = new IntParameter(MeasPointTimeDefault, MeasPointTimeDefault, 10, 1000000, 1, 100000, 1);
         SweepPointN = new IntParameter(SweepPointNDefault, 0, 1, 1001, 1, 1, 1);
         SweepPointNumberIdx = new IntParameter(1, 0, 1, SweepPointNumberPreset.Length - 1, 0, 1, 1);


         CwStopPointIdx = new UshortParameter((ushort)DEFAULT_MAX_OUTPUT_POWER_ATTENUATION, 0, 1, SweepTimeDefault, 0, 100, 1);

         // Every folder sits under the user's Personal (Documents) folder in a Company\NameProduct
         // subtree. Each current folder starts equal to its Default counterpart.
         DefaultPrintScreenDir = string.Format("{0}\\{1}\\{2}\\Saves\\Printscreen", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);           
		   DefaultTraceDir = string.Format("{0}\\{1}\\{2}\\Saves\\Trace", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
         DefaultReportDir = string.Format("{0}\\{1}\\{2}\\Saves\\Report", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
         PrintScreenDir = DefaultPrintScreenDir;
         TraceDir = DefaultTraceDir;
         ReportDir = DefaultReportDir;

         DefaultPresetDir = string.Format("{0}\\{1}\\{2}\\Presets", Environment.GetFolderPath(Environment.SpecialFolder.Personal), DeviceInfoHw.Company, DeviceInfoHw.NameProduct);
         
         LoadLogo();

      }

      //===================== KNOB ===================
      void StartKnobThread()
      {
          // A thread is created only when a knob is connected; otherwise KnobThread keeps its
          // previous value, which is why StopKnobThread checks it for null.
          if (KnobConnected)
          {
              KnobThread = new System.Threading.Thread(new System.Threading.ThreadStart(KnobThreadLoop));
              RunKnobThread = true;
              KnobThread.Start();
          }
      }

      void StopKnobThread()
      {
          if (KnobThread != null)
          {
              // Clearing the flag lets the loop exit at its next check, and the 300 ms sleep gives
              // it time to do so. If the thread is still alive, it gets 100 ms more and is then
              // aborted. The resulting ThreadAbortException is a SystemException, so the loop's
              // catch receives it.
              RunKnobThread = false;
              System.Threading.Thread.Sleep(300);
              if (KnobThread.IsAlive)
              {
                  KnobThread.Join(100);
                  KnobThread.Abort();
              }
          }
      }

      void KnobThreadLoop()
      {
          // compVar is the baseline encoder reading that each delta is measured from; it moves
          // only when a delta is used or discarded.
          int compVar = 0;
          int KnobValue = 0;
          int KnobStatus = 0;
          bool firstPass = true;
          Stopwatch sw;
          bool stopwactchActivated = false;
          sw = new Stopwatch();        

          // Il thread gira sino a che RunKnobThread non è portato a false;
          try
          {
              while (RunKnobThread)
              {
                  // RunKnobThread is not checked here, so this wait ends only when FormLoaded
                  // becomes true or the thread is aborted.
                  while (!FormLoaded)
                  {
                      System.Threading.Thread.Sleep(100);
                  }                  
                  // A negative result shows the code in a message box, marks the knob disconnected
                  // and ends the loop.
                  int Res = PNA4500EncoderInterfaceClass.ReadKnob(ref KnobValue, ref KnobStatus);
                  if (Res < 0)
                  {
                      System.Windows.Forms.MessageBox.Show("VNA_KnobReadValue returns " + Res.ToString());
                      KnobConnected = false;
                      RunKnobThread = false;
                  }
                  else
                  {
                      // A status above 1 starts the stopwatch once, at the start of a press. When
                      // the status falls back to 1 or less, KnobKeyFunction fires only if the
                      // press lasted over 100 ms. For example, a 150 ms hold triggers it, but an
                      // 80 ms tap does nothing.
                      if (KnobStatus > 1)
                      {
                          if (!stopwactchActivated)
                          {
                              stopwactchActivated = true;
                              sw.Restart();
                          }
                      }
                      else
                      {
                          if (stopwactchActivated)
                          {
                              sw.Stop();
                              long elapsedTime = sw.ElapsedMilliseconds;
                              if (elapsedTime > 100)
                              {
                                  CurrentMenu.KnobKeyFunction();
                              }
                              stopwactchActivated = false;
                          }
                      }

                      int knobDiff = 0;
                      // The first reading only sets the baseline, so no movement is reported for
                      // it.
                      if (firstPass)
                      {
                          compVar = KnobValue;
                          firstPass = false;
                      }
                      else
                      {
                          knobDiff = KnobValue - compVar;
                          // The arithmetic shift floors the value, so 7 >> 2 is 1 and -1 >> 2 is
                          // -1. Because compVar is not moved while knobDiff is 0, small forward
                          // steps accumulate. Readings of 100, 102 and 104 give 0 and then 1. A
                          // backward step of a single count, however, registers at once as -1.
                          knobDiff = knobDiff >> 2;       //dividi per quattro come in knob driver
                      }
                      // A delta beyond ±16000 after the shift is discarded and the baseline is
                      // reset to the current reading.
                      if ((knobDiff > 16000) || (knobDiff < -16000))
                      {
                          knobDiff = 0;
                          compVar = KnobValue;
                      }
                      if (knobDiff != 0)
                      {
                          if (knobDiff > 0)
                          {
                              // The step is an integer division by StepKnobRatio.UiVal, and
                              // compVar advances anyway, so the remainder is dropped. With a ratio
                              // of 2, a delta of 5 passes a step of 2, and a delta of 1 passes a
                              // step of 0.
                              CurrentMenu.KnobFunction(IncrDirection.Up, knobDiff/StepKnobRatio.UiVal);                              
                              compVar = KnobValue;
                          }
                          else
                          {
                              CurrentMenu.KnobFunction(IncrDirection.Down, (-1 * knobDiff) / StepKnobRatio.UiVal);
                              compVar = KnobValue;
                          }
                      }
                  }
              }
              // This is reached only after the while loop ends; inside the loop, readings are
              // taken back to back with no pause.
              System.Threading.Thread.Sleep(100);
          }
          catch (System.SystemException) {            
          }
      }

      //=================== ALTRO ======================

      bool CheckHwVariables()
      {
          // Returns true if any of the ten parameters differs between its UiVal and HwVal, if the
          // calibration modes differ, or if ForceSendSweepTable is set.
          return ((StartFrequency.HwVal != StartFrequency.UiVal) || 
                  (StopFrequency.HwVal != StopFrequency.UiVal) || 
                  (CenterFrequency.HwVal != CenterFrequency.UiVal) || 
                  (FrequencySpan.HwVal != FrequencySpan.UiVal) ||
                  (CwStopPointIdx.HwVal != CwStopPointIdx.UiVal) || 
                  (SweepPointN.HwVal != SweepPointN.UiVal) ||
                  (BwFilterIdx.HwVal != BwFilterIdx.UiVal) ||
                  (MeasPointTime.HwVal != MeasPointTime.UiVal) ||
                  (SweepTime.HwVal != SweepTime.UiVal) ||
                  (OutputPowerAttenuation.HwVal != OutputPowerAttenuation.UiVal) || 
                  (HWCalibMode != UICalibMode) ||
                  ForceSendSweepTable);
      }

      /// <summary>
      /// Mirrors CheckHwVariables field by field, so afterwards that method returns false until a
      /// UI value changes or the flag is set again. A parameter added to one method needs adding to
      /// the other.
      /// </summary>
      void UpdateHwVariables()
      {
          StartFrequency.HwVal = StartFrequency.UiVal;
          StopFrequency.HwVal = StopFrequency.UiVal;
          CenterFrequency.HwVal = CenterFrequency.UiVal;
          FrequencySpan.HwVal = FrequencySpan.UiVal;
          CwStopPointIdx.HwVal = CwStopPointIdx.UiVal;
          SweepPointN.HwVal = SweepPointN.UiVal;
          BwFilterIdx.HwVal = BwFilterIdx.UiVal;
          MeasPointTime.HwVal = MeasPointTime.UiVal;
          SweepTime.HwVal = SweepTime.UiVal;
          OutputPowerAttenuation.HwVal = OutputPowerAttenuation.UiVal;
          HWCalibMode = UICalibMode;
          ForceSendSweepTable = false;
      }

      /// <summary>
      /// Get the minumum meas time for all primitives in FilterBw
      /// </summary>      
      void GetMinMeasTime()
      {
          // The array is rebuilt on each call, sized to FilterBwPreset. Any entry whose
          // CmdGetMinMeasTime call returns nonzero stays 0.
          MinMeasTimeVector = new int[FilterBwPreset.Length];

          for (int i = 0; i < FilterBwPreset.Length; i++)
          {              
              UInt32 time = 0;
              if (CmdGetMinMeasTime(i, out time) == 0)
              {
                  MinMeasTimeVector[i] = (int)time;
              }
          }
      }

      /// <summary>
      /// Pll locking point at INCLUDED in the SweepPointsN points requested, they are already included in 
      /// the table FreqTable (the implementation adds one point to SweepPointsN), this routine change theirs 
      /// frequencies to the one requested (pll locking points) only if the closest points fall within markers[i, j].MkPointWindow
      /// 
      /// gli unici punti della FreqTable che vengono sostituiti sono quelli che servono ai marker e che cadono all'interno di un
      /// intorno del punto PLL
      /// </summary>
      /// <param name="inFreqTable"></param>
      void CheckFreqTablePoints(ref UInt32[] inFreqTable)
      {
          bool HasChanged = false;
              // Walks 4 traces by 8 markers, considering only traces that are ON and markers that
              // are enabled.
              for (Int32 i = 0; i < 4; i++)
              {
                  if (TraceStateVector[i] == TraceState.ON)
                  {
                      for (Int32 j = 0; j < 8; j++)
                      {
                          if (markers[i, j].Enabled)
                          {
                              bool MatchFounded = false; //Se false non ci sono punti compresi nell'intervallo Plllocking +/- windowsSize
                              // Convert.ToUInt32 rounds the scaled double to the nearest integer,
                              // with halves going to even, and throws OverflowException if the
                              // value is negative or too large.
                              UInt32 plllockingfrequency = Convert.ToUInt32(markers[i, j].AbscissaValue * freqDivisor); //Converte in unità del plllocking
                              // Only the first SweepPointN.UiVal entries of the table are
                              // searched.
                              Int32 index = FindMkIdx(plllockingfrequency, inFreqTable, SweepPointN.UiVal, ref MatchFounded); //cerca all'interno di FreqTable il punto più vicino a plllockingfrequency
                              if (MatchFounded)
                              {
                                  inFreqTable[index] = plllockingfrequency; //Sovrascrive il punto FreqTable con il PllLocking
                              }
                              // The marker index is set to whatever FindMkIdx returned, even when
                              // MatchFounded is false and the table is left unchanged.
                              markers[i, j].FreqVectorIdx.UiVal = index; //Il marker punta al punto relativo
                              HasChanged |= MatchFounded; //contiene l'informazione che uno dei marcatori è stato cambiato
                          }
                      }
                  }
              }
              // The plot is updated only if some point was overwritten. It copies the FreqTable
              // field, not inFreqTable, so the changed points reach plotter1 only when the caller
              // passed FreqTable itself.
              if (HasChanged)
              {
                  // Copies as many entries as the shorter of the two arrays holds, so Array.Copy
                  // never overruns either array.
                  if (plotter1.FrequencyVector.Length >= FreqTable.Length) //mi pare molto strano che sia maggiore
                  {
                      Array.Copy(FreqTable, plotter1.FrequencyVector, FreqTable.Length);//fa la copia su horizontal plotter1 e non sugli altri... strambo
                  }
                  else
                  {
                      Array.Copy(FreqTable, plotter1.FrequencyVector, plotter1.FrequencyVector.Length);
                  }
                  // The start and stop are taken from the first and last entries of FreqTable,
                  // whatever length plotter1's vector has.
                  plotter1.FreqStart = FreqTable[0];
                  plotter1.FreqStop = FreqTable[FreqTable.Length - 1];
              }
      }

      /// <summary>
      /// This version of CheckFreqTablePoints is for EVC methods (meters from file)
      /// </summary>
      /// <param name="inFreqTable"></param>
      void CheckFreqTablePointsFromFile(ref UInt32[] inFreqTable)
      {
          // This is identical to CheckFreqTablePoints except that the search covers
          // numberOfPointsFromFile entries instead of SweepPointN.UiVal.
          bool HasChanged = false;

              for (Int32 i = 0; i < 4; i++)
              {
                  if (TraceStateVector[i] == TraceState.ON)
                  {
                      for (Int32 j = 0; j < 8; j++)
                      {
                          if (markers[i, j].Enabled)
                          {
                              bool MatchFounded = false; //Se false non ci sono punti compresi nell'intervallo Plllocking +/- windowsSize
                              UInt32 plllockingfrequency = Convert.ToUInt32(markers[i, j].AbscissaValue * freqDivisor); //Converte in unità del plllocking
                              // numberOfPointsFromFile is cast to int before being passed as the
                              // number of points to search.
                              Int32 index = FindMkIdx(plllockingfrequency, inFreqTable, (int)numberOfPointsFromFile, ref MatchFounded); //cerca all'interno di FreqTable il punto più vicino a plllockingfrequency
                              if (MatchFounded)
                              {
                                  inFreqTable[index] = plllockingfrequency; //Sovrascrive il punto FreqTable con il PllLocking
                              }
                              markers[i, j].FreqVectorIdx.UiVal = index; //Il marker punta al punto relativo
                              HasChanged |= MatchFounded; //contiene l'informazione che uno dei marcatori è stato cambiato
                          }
                      }
                  }
              }
              // Same plot refresh as the live variant: FreqTable is copied up to the shorter
              // length, and the first and last points become the plot's start and stop.
              if (HasChanged)
              {
                  if (plotter1.FrequencyVector.Length >= FreqTable.Length) //mi pare molto strano che sia maggiore
                  {
                      Array.Copy(FreqTable, plotter1.FrequencyVector, FreqTable.Length);//fa la copia su horizontal plotter1 e non sugli altri... strambo
                  }
                  else
                  {
                      Array.Copy(FreqTable, plotter1.FrequencyVector, plotter1.FrequencyVector.Length);
                  }
                  plotter1.FreqStart = FreqTable[0];
                  plotter1.FreqStop = FreqTable[FreqTable.Length - 1];
              }
      }

      /// <summary>
      /// Start thread VnaThreadLoop
      /// </summary>
      void StartVnaThread()
      {
          // Each call creates and starts a new thread and sets RunVnaThread, without looking at
          // any earlier VnaThread.
          VnaThread = new System.Threading.Thread(VnaThreadLoop);
          RunVnaThread = true;
          VnaThread.Start();
      }

      void StopVnaThread()
      {
          if (VnaThread != null)
          {
              // Unlike StopKnobThread, there is no grace sleep here. A live thread gets 100 ms to
              // finish after the flag is cleared and is then aborted.
              RunVnaThread = false;
              if (VnaThread.IsAlive)
              {
                  VnaThread.Join(100);
                  VnaThread.Abort();
              }
          }
      }
   }
}
