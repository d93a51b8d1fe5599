/*
 * Runs the measurement loop of a network-analyser form on a background thread, and loads and saves
 * its user settings and a few small flag files as XML. VnaThreadLoop repeats until RunVnaThread is
 * cleared. Each pass applies pending hardware-option writes, rebuilds and sends the frequency
 * table when UI and hardware sweep values differ, and issues queued calibration and measurement
 * commands. It then reads one sweep, turns the selected block into DTF input or plotted points,
 * updates markers, refreshes the plot and sleeps. Other code requests work through flags such as
 * StartCalFlagS11, SetMeasFlag and SaveDataToReferenceFlg, and the loop clears each flag after
 * acting on it.
 */
using System;
using System.Windows.Forms;
using System.Media;
using System.Threading;
using System.IO;
using System.Diagnostics;
namespace VECTOR
{
	public partial class DTFForm : Form, IRemoteCmd
	{
		/// <summary>
		/// The four locals are filled by CmdReadSweepData through ref and kept across iterations.
		/// user_buff holds float pairs per frequency point, in blocks of 2N floats (N =
		/// FreqTable.Length): S11/Z at 0, S21 at 2N, S22 at 4N, S12 at 6N, Ref at 8N and Meas at
		/// 10N.
		/// </summary>
		private void VnaThreadLoop()
		{
			int measur_point = 0;
			int data_status = 0;
			int hardware_status = 0;
			float[] user_buff = new float[0];
			
			// The table and the calibration discrete frequencies are fetched once before the loop,
			// so the first pass already has a table to compare and send.
			FreqTable = GenerateFreqTable();
			CmdGetCalibDiscFreq();
			
			while (RunVnaThread) {
				
				#region Hardware options
				// A pending option write sets the options and reads them back. DeviceInfoHw is
				// updated only when both commands return 0. The request and new values are cleared
				// even when a command fails, so a failed write is not retried.
				if (DeviceOption.StartWriteOption > 0) {
					byte opt1 = 1;
					byte opt2 = 0;
					int comand_status = CmdSetHwOptions(DeviceOption.NewOption1, DeviceOption.NewOption2);
					if (comand_status == 0) {
						comand_status = CmdGetHwOptions(ref opt1, ref opt2);
						if (comand_status == 0) {
							DeviceInfoHw.option1 = opt1;
							DeviceInfoHw.option2 = opt2;
						}
					}
					DeviceOption.NewOption1 = 0;
					DeviceOption.NewOption2 = 0;
					DeviceOption.StartWriteOption = 0;
				}
				#endregion
				
				#region Set Reference
				// In file mode the frequency table comes from the file, and is regenerated only
				// when the hardware start, stop or point count differs from the file values.
				if (DtfMode == DTFMode.FromFile) {
					if (StartFrequency.HwVal != StartFrequencyFromFile ||
					    StopFrequency.HwVal != StopFrequencyFromFile ||
					    numberOfPointsFromFile != SweepPointN.HwVal) {
						FreqTable = GenerateFreqTableFromFile();
					}
					if (!UICalibMode) //don't check freq during calibration since freq table has a reduced number of points
					{
						CheckFreqTablePointsFromFile(ref FreqTable);
					}
				}
				else {
					// A change of calibration mode alone also rebuilds the table, even when start,
					// stop and point count are unchanged.
					if (StartFrequency.HwVal != StartFrequency.UiVal ||
					    StopFrequency.HwVal != StopFrequency.UiVal ||
					    SweepPointN.UiVal != SweepPointN.HwVal ||
					    HWCalibMode != UICalibMode)
					{
						FreqTable = GenerateFreqTable();
					}
					
					// UpdateCalStatus gets the new UI range only when it differs from the hardware
					// range. That check is made before UpdateHwVariables and before the table is
					// sent to the device.
					if (CheckHwVariables()) {
						if (StartFrequency.HwVal != StartFrequency.UiVal ||
						    StopFrequency.HwVal != StopFrequency.UiVal ||
						    SweepPointN.HwVal != SweepPointN.UiVal)
						{
							UpdateCalStatus(StartFrequency.UiVal, StopFrequency.UiVal, SweepPointN.UiVal);
						}
						
						UpdateHwVariables();
						CmdSendSweepTable(FreqTable);
					}
					if (!UICalibMode) //don't check freq during calibration since freq table has a reduced number of points
					{
						CheckFreqTablePoints(ref FreqTable);
					}
					// Each queued command is sent once per request, because its flag is cleared
					// after the call whatever the call returns.
					if (StartCalFlagS11) {
						CmdStartCalib(ref CalStartParamS11);
						StartCalFlagS11 = false;
					}
					if (StartCalFlagS21) {
						CmdStartCalib(ref CalStartParamS21);
						StartCalFlagS21 = false;
					}
					if (SetMeasFlag) {
						CmdSendSetMeas();
						SetMeasFlag = false;
					}
					// The hardware side keeps its own AlcCalibrationPoint built from the UI one
					// rather than sharing the reference, so CmdSetFreqAndLevel is issued when the
					// comparison reports a change.
					if (UIAlcCalibrationPoint != HWAlcCalibrationPoint) {
						HWAlcCalibrationPoint = new AlcCalibrationPoint(UIAlcCalibrationPoint);
						CmdSetFreqAndLevel(UIAlcCalibrationPoint);
					}
					
				}
				#endregion

				
				// A negative return or a zero point count means no usable sweep this pass, and
				// only the marker branch below runs.
				int data_on_air = CmdReadSweepData(ref hardware_status, ref data_status, ref measur_point, ref user_buff);

				// Any mode other than Auto or an armed SingleShot never plots the read data. In
				// SingleShot, one sweep is plotted per arming, because the flag is cleared as soon
				// as data arrives.
				bool plotCondition = (DtfMode == DTFMode.Auto) || ((DtfMode == DTFMode.SingleShot) && (singleShotFlag == true));
				
				if ((data_on_air >= 0) && (measur_point > 0) && (plotCondition != false)) {
					#region Acquired data.
					if ((DtfMode == DTFMode.SingleShot) && (singleShotFlag == true)) {
						singleShotFlag = false;
					}
					
					SetTraceCursor(data_status);
					
					// Only setting 0, the first trace, is converted from the sweep buffer here.
					int settingId = 0;
					if (TraceStateVector[settingId] == TraceState.ON) {
						#region
						// Example with N = 101: S21 starts at float 202, S12 at 606 and Meas at
						// 1010. With an advanced option set, the measurement type is ignored and
						// only the Ref or Meas block is used.
						int FunctionOffsetN = 0;
						if (TraceAdvOptionVector[settingId] == TraceAdvOption.None) {
							switch (TraceMeasVector[settingId]) {
								case TraceMeas.S11:
								case TraceMeas.Z:
									FunctionOffsetN = 0; break;
								case TraceMeas.S21:
									FunctionOffsetN = 2 * FreqTable.Length; break;
								case TraceMeas.S22:
									FunctionOffsetN = 4 * FreqTable.Length; break;
								case TraceMeas.S12:
									FunctionOffsetN = 6 * FreqTable.Length; break;
							}
						}
						else {
							switch (TraceAdvOptionVector[settingId]) {
								case TraceAdvOption.Ref:
									FunctionOffsetN = 8 * FreqTable.Length;
									break;
								case TraceAdvOption.Meas:
									FunctionOffsetN = 10 * FreqTable.Length;
									break;
							}
						}
						
						
						// For any format other than LogMag, Smith, SWR or Phase, the offset stays
						// 0. Smith sets an offset but is not converted in the block below.
						int UserBufferOfsN = 0;
						if ((TraceFormatVector[settingId] == TraceFormat.LogMag) ||
						    (TraceFormatVector[settingId] == TraceFormat.Smith) ||
						    (TraceFormatVector[settingId] == TraceFormat.SWR)) {
							UserBufferOfsN = FunctionOffsetN;
						}
						
						if (TraceFormatVector[settingId] == TraceFormat.Phase) {
							// Phase reads the second float of each pair, so it starts one slot
							// after the block offset; the DTF takes whole pairs from the offset.
							UserBufferOfsN = EnableDTFalgorithm ? FunctionOffsetN : FunctionOffsetN + 1;
						}
						
						// Any exception in the conversion or marker update is swallowed. The
						// calibration, reference-save and plot-refresh steps below still run for
						// this sweep.
						try
						{
							if ((TraceFormatVector[settingId] == TraceFormat.LogMag) ||
							    (TraceFormatVector[settingId] == TraceFormat.Phase)||
							    (TraceFormatVector[settingId] == TraceFormat.SWR)) {
								if (TraceDisplayModeVector[settingId] == TraceDisplayMode.Data) {
									// The busy flag marks GlobalMeasData as being rewritten. While
									// SaveTrace's flag is set, the array is neither replaced nor
									// filled, so SaveTrace keeps the previous copy.
									flagGlobalMeasBusy_VnaThread = true;
									bool enableCopyTrace = false;
									if (!flagGlobalMeasBusy_SaveTrace) {
										// A fresh 2N array receives the raw magnitude/phase pairs
										// of this sweep.
										GlobalMeasData = new float[FreqTable.Length * 2];
										enableCopyTrace = true;
									}
									float[] bufferMag = new float[FreqTable.Length];
									float[] bufferPhase = new float[FreqTable.Length];
									for (int j = 0; j < FreqTable.Length; j++) {
										// With DTF enabled, both floats of each pair are consumed
										// (offset +2 per point). Otherwise the offset also steps
										// by 2, but only one float per point is plotted. Example,
										// N = 3, Phase, S11: floats 1, 3 and 5 become trace points
										// 0, 1 and 2.
										if (EnableDTFalgorithm) {
											bufferMag[j] = (float)ToLogMag(user_buff[UserBufferOfsN]);
											UserBufferOfsN++;
											bufferPhase[j] = (float)RadianToDegree(user_buff[UserBufferOfsN]);
											UserBufferOfsN++;
											if (enableCopyTrace) {
												// The pair just converted, for SaveTrace.
												GlobalMeasData[j * 2] = user_buff[UserBufferOfsN - 2];
												GlobalMeasData[j * 2 + 1] = user_buff[UserBufferOfsN - 1];
											}
										}
										else {
											if (TraceFormatVector[settingId] == TraceFormat.LogMag) {
												plotter1.YdataList[settingId][j].Real = ToLogMag(user_buff[UserBufferOfsN]);
												UserBufferOfsN = UserBufferOfsN + 2;
											}
											if (TraceFormatVector[settingId] == TraceFormat.Phase) {
												plotter1.YdataList[settingId][j].Real = RadianToDegree(user_buff[UserBufferOfsN]);
												UserBufferOfsN = UserBufferOfsN + 2;
											}
											if (TraceFormatVector[settingId] == TraceFormat.SWR) {
												plotter1.YdataList[settingId][j].Real = ToVSWR(user_buff[UserBufferOfsN]);
												UserBufferOfsN = UserBufferOfsN + 2;
											}
										}
									}
									flagGlobalMeasBusy_VnaThread = false;
									
									// The DTF result replaces trace 0's points only when the DTF
									// algorithm is enabled. Otherwise the trace keeps the values
									// written in the loop above.
									int dtfTemplateStatus = 0;
									double[] dtf_result = new double[FreqTable.Length];
									dtfTemplateStatus = DTF_Calculation(Window.UiVal, bufferMag, bufferPhase, out dtf_result, false);
									for (int j = 0; j < FreqTable.Length; j++) {
										if (EnableDTFalgorithm) {
											plotter1.YdataList[0][j].Real = dtf_result[j];
										}
									}
								}
       
								// Up to 8 markers of the trace are refreshed. A tracking marker
								// with MaxMinEnable 1 or 2 first moves to the minimum or maximum.
								// The ordinate is then read only when its index lies inside the
								// frequency table.
								for (int j = 0; j < 8; j++) {
									if (markers[settingId, j].Selected == true || markers[settingId, j].Enabled == true) {
										if (markers[settingId, j].MaxMinEnable == 1  && markers[settingId, j].TrackEnable) {
											FindMinMK(settingId,j); //update markers[i, j].FreqVectorIdx.UiVal
										}
										if (markers[settingId, j].MaxMinEnable == 2  && markers[settingId, j].TrackEnable) {
											FindMaxMK(settingId,j); //update markers[i, j].FreqVectorIdx.UiVal
										}
										if ((markers[settingId, j].FreqVectorIdx.UiVal >= 0) && (markers[settingId, j].FreqVectorIdx.UiVal < FreqTable.Length)) {
											markers[settingId, j].OrdinateValue.Real = plotter1.YdataList[settingId][markers[settingId, j].FreqVectorIdx.UiVal].Real;
											markers[settingId, j].DisplayString = GenerateMkString(settingId, j);
										}
									}
								}
							}
						} catch {}
						#endregion
					}
					#region Cal completed.
					// Bit 0 of hardware_status reports a finished calibration. The bit is reset on
					// the device, the label hidden and UICalibMode cleared, which re-enables the
					// frequency-table point check on the next pass.
					if ((hardware_status & 1) == 1) {
						CmdResetStatus(1);
						SetLblVisibleCb(lblCalibration, false);
						UICalibMode = false;
					}
					#endregion
					#region Save trace to Reference
					if (SaveDataToReferenceFlg == true)
					{
						// TraceSelected is one-based, as stored under ACTIVETRACE, hence the -1
						// for the trace index.
						SaveDataToReferenceTrace(TraceSelected - 1);
						SaveDataToReferenceFlg = false;
					}
					#endregion
					#region Reset Trace to Reference
					if (ResetReferenceFlg == true)
					{
						ResetReferenceFlg = false;
					}
					#endregion
					#endregion
				}
				else {
					#region No data! Just update Markers.
					// Without new data, trace 0's markers are refreshed from the values already
					// plotted, so tracking markers still follow the last trace.
					int trace = 0;
					for (int j = 0; j < 8; j++) {
						if (markers[trace, j].Selected == true || markers[trace, j].Enabled == true) {
							if (markers[trace, j].MaxMinEnable == 1 && markers[trace, j].TrackEnable) {
								FindMinMK(trace, j); //update markers[i, j].FreqVectorIdx.UiVal
							}
							if (markers[trace, j].MaxMinEnable == 2 && markers[trace, j].TrackEnable) {
								FindMaxMK(trace, j); //update markers[i, j].FreqVectorIdx.UiVal
							}
							if ((markers[trace, j].FreqVectorIdx.UiVal >= 0) && (markers[trace, j].FreqVectorIdx.UiVal < FreqTable.Length)) {
								markers[trace, j].OrdinateValue.Real = plotter1.YdataList[trace][markers[trace, j].FreqVectorIdx.UiVal].Real;
								markers[trace, j].DisplayString = GenerateMkString(trace, j);
							}
						}
					}
					#region No measure - just demo with simdata
					// Without hardware, markers of every enabled trace are refreshed from its
					// plotted data. A trace whose data list is missing or too short is skipped by
					// the catch.
					if (UseHW == false) {
						for (int i = 0; i < TraceMeasVector.Length; i++) {
							if (TraceStateVector[i] == TraceState.ON) {
								try {
									BasicCplx[] traceFreq = plotter1.YdataList[i];
									for (int j = 0; j < 8; j++) {
										if (markers[i, j].Selected == true || markers[i, j].Enabled == true) {
											if ((markers[i, j].FreqVectorIdx.UiVal >= 0) && (markers[i, j].FreqVectorIdx.UiVal < traceFreq.Length)) {
												markers[i, j].OrdinateValue.Real = traceFreq[markers[i, j].FreqVectorIdx.UiVal].Real;
												markers[i, j].DisplayString = GenerateMkString(i, j);
											}
										}
									}
								} catch {}
							}
						}
					}
					#endregion
					#endregion
				}
                #region Display Trace
                // The plot is refreshed every pass, with or without new data. The sleep in
                // UIResfreshTime.UiVal milliseconds sets the polling rate of the whole loop.
                RefreshPlotCb();
				#endregion
				System.Threading.Thread.Sleep(UIResfreshTime.UiVal);
			} //end while(...)
		}
		
		/// <summary>
		/// Gives a linear phase ramp from 0 towards 1.5π across the UI sweep points. Example: with
		/// 101 points, idx 50 gives 1.5π·50/101 ≈ 2.333 rad. The division is in double, so a zero
		/// point count yields NaN or infinity rather than an exception.
		/// </summary>
		private double DemoPhase(int idx)
		{
			double demoPhase = 0;
			demoPhase = Math.PI * 1.5 * ((double)idx / (double)SweepPointN.UiVal);
			return demoPhase;
		}
		
		/// <summary>
		/// Creates the device folder, including missing parent folders, and sets SettingFilePath.
		/// SwSettingsLoad falls back to that path, so this must run first.
		/// </summary>
		private void CheckSettingsDirectory()
		{
			string folderPath = DeviceInfoHw.FolderPath;
			if (!Directory.Exists(folderPath)) {
				Directory.CreateDirectory(folderPath);
			}
			SettingFilePath = Path.Combine(folderPath, "Settings.xml");
		}
		
		/// <summary>
		/// Maps each marker layout to the fixed id 0..5 stored under MKLAYOUT; a layout not listed
		/// encodes to 0. DecodeMkLayout is its inverse, so both switches must be kept in step.
		/// </summary>
		private static int EncodeMkLayout(EVRIVEX_FastPlotterControl.MarkerLayouts MkLayout)
		{
			int MkLayoutId = 0;
			switch (MkLayout) {
				case EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop: MkLayoutId = 0; break;
				case EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsBottom: MkLayoutId = 1; break;
				case EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopLeft: MkLayoutId = 2; break;
				case EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight: MkLayoutId = 3; break;
				case EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomLeft: MkLayoutId = 4; break;
				case EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomRight: MkLayoutId = 5; break;
			}
			return MkLayoutId;
		}
		
		/// <summary>
		/// An unknown id decodes to TwoColumnsTop, the same layout that id 0 gives.
		/// </summary>
		private static EVRIVEX_FastPlotterControl.MarkerLayouts DecodeMkLayout(int MkLayoutId)
		{
			EVRIVEX_FastPlotterControl.MarkerLayouts MkLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop;
			switch (MkLayoutId) {
				case 0: MkLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsTop; break;
				case 1: MkLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.TwoColumnsBottom; break;
				case 2: MkLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopLeft; break;
				case 3: MkLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnTopRight; break;
				case 4: MkLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomLeft; break;
				case 5: MkLayout = EVRIVEX_FastPlotterControl.MarkerLayouts.OneColumnBottomRight; break;
			}
			return MkLayout;
		}
		
		/// <summary>
		/// Keys are read in the order shown. The first missing or bad key stops loading, leaving
		/// earlier values applied and later ones unchanged. With SaveOnLoadException, the current
		/// values, including those already loaded, are written to SettingFilePath (not FilePath)
		/// and reloaded once with the flag false. A second failure therefore shows a message
		/// instead of recursing.
		/// </summary>
		private void SwSettingsLoad(string FilePath, bool SaveOnLoadException, bool LoadPresetFlg)
		{
			try {
				Xmlconfig config = new Xmlconfig(FilePath, false);
				
				TraceSelected = config.Settings["DTF"]["TRACE"]["ACTIVETRACE"].intValue;
				
				StartFrequency.LoadFromString(config.Settings["DTF"]["FREQ"]["START"].Value);
				StopFrequency.LoadFromString(config.Settings["DTF"]["FREQ"]["STOP"].Value);
				CenterFrequency.LoadIncrStepFromString(config.Settings["DTF"]["FREQ"]["CENTER"].Value);
				FrequencySpan.LoadIncrStepFromString(config.Settings["DTF"]["FREQ"]["SPAN"].Value);
				
				// Traces are stored as TRACE1..TRACE4, each with 8 scale sets REFLEVEL0..7,
				// POSITION0..7 and SCALEIDX0..7. The arrays are indexed [scale, trace].
				for (int j = 0; j < 4; j++) {
					string saveTraceN = string.Format("TRACE{0}", (j + 1).ToString());
					TraceStateVector[j] = Convert.ToBoolean(config.Settings["DTF"]["TRACE"][saveTraceN]["STATE"].boolValue) ? TraceState.ON : TraceState.OFF;
					
					TraceMeasVector[j] = GetTraceMeasure(config.Settings["DTF"]["TRACE"][saveTraceN]["MEASURENB"].intValue);
					TraceFormatVector[j] = GetTraceFormat(config.Settings["DTF"]["TRACE"][saveTraceN]["FORMATNB"].intValue);
					
					//load Y axis scales
					for (int k = 0; k < 8; k++) {
						string traceItemName = string.Format("REFLEVEL{0}", k.ToString());
						string traceItemPosition = string.Format("POSITION{0}", k.ToString());
						string traceItemScaleIdxN = string.Format("SCALEIDX{0}", k.ToString());
						RefLevel[k, j].UiVal = Convert.ToDouble(config.Settings["DTF"]["TRACE"][saveTraceN][traceItemName].floatValue);
						RefPosition[k, j].UiVal = Convert.ToDouble(config.Settings["DTF"]["TRACE"][saveTraceN][traceItemPosition].intValue);
						PointPerDivIdx[k, j].UiVal = config.Settings["DTF"]["TRACE"][saveTraceN][traceItemScaleIdxN].intValue;
					}
					
					TraceDisplayModeVector[j] = GetTraceDisplayMode(config.Settings["DTF"]["TRACE"][saveTraceN]["DISPLAYMODE"].intValue);
					// In a reference display mode the stored curve is parsed. If parsing yields
					// null, the trace falls back to Data mode, so no mode points at a missing
					// curve.
					if (TraceDisplayModeVector[j] != TraceDisplayMode.Data) {
						plotter1.YrefList[j] = LoadRefCurveFromString(config.Settings["DTF"]["TRACE"][saveTraceN]["REFDATA"].Value);
						if (plotter1.YrefList[j] == null) {
							TraceDisplayModeVector[j] = TraceDisplayMode.Data;
						}
					}
				}
				

				
				
				BwFilterIdx.UiVal = config.Settings["DTF"]["SETUP"]["BANDWIDTHINDEX"].intValue;
				SweepPointN.UiVal = config.Settings["DTF"]["SETUP"]["SWEEPPOINTS"].intValue;
				SearchInPointNumberArray(SweepPointN.UiVal);
				MeasPointTime.UiVal = config.Settings["DTF"]["SETUP"]["MEASTIME"].intValue;
				ReCalcSweepTime();

				//Markers
				for (int trace = 0; trace < 4; trace++) {
					string mkName = "";
					for (int i = 0; i < 8; i++)
					{
						// Marker keys are MK followed by the trace digit and the marker digit,
						// e.g. MK27 for trace 2, marker 7; 32 keys in all.
						mkName = string.Format("MK{0}{1}", trace, i);
						LoadMkStatusFromString(config.Settings["DTF"]["SETUP"][mkName].Value, trace, i);
					}
				}
				
				UIResfreshTime.UiVal = config.Settings["DTF"]["SETUP"]["REFRESHTIME"].intValue;
				UserCalS11.StartFreq = Convert.ToDouble(config.Settings["DTF"]["SETUP"]["CALS11FREQSTART"].floatValue);
				UserCalS11.StopFreq = Convert.ToDouble(config.Settings["DTF"]["SETUP"]["CALS11FREQSTOP"].floatValue);
				UserCalS11.PointNumber = config.Settings["DTF"]["SETUP"]["CALS11POINT"].intValue;
				
				UserCalS21.StartFreq = Convert.ToDouble(config.Settings["DTF"]["SETUP"]["CALS21FREQSTART"].floatValue);
				UserCalS21.StopFreq = Convert.ToDouble(config.Settings["DTF"]["SETUP"]["CALS21FREQSTOP"].floatValue);
				UserCalS21.PointNumber = config.Settings["DTF"]["SETUP"]["CALS21POINT"].intValue;
				
				// Calibration status is not restored from the file. Both start as Uncal, although
				// SwSettingsSave writes CALS11STATUS and CALS21STATUS.
				plotter1.CalStatusS11 = CalibrationStatus.Uncal;
				plotter1.CalStatusS21 = CalibrationStatus.Uncal;


				plotter1.MarkerLayout = DecodeMkLayout(config.Settings["DTF"]["SETUP"]["MKLAYOUT"].intValue);
				
				PrintScreenDir = config.Settings["DTF"]["SETUP"]["PRINTSCREENDIR"].Value;
				TraceDir = config.Settings["DTF"]["SETUP"]["TRACEDIR"].Value;
				ReportDir = config.Settings["DTF"]["SETUP"]["REPORTDIR"].Value;
				
				StepKnobRatio.LoadFromString(config.Settings["DTF"]["FREQ"]["STEPKNOBRATIO"].Value);
				OutputPower.LoadFromString(config.Settings["DTF"]["FREQ"]["POWERLEVEL"].Value);
				// Attenuation is derived, not stored. Example: with a 0 dB-attenuation level of 5
				// and a loaded power of -10, attenuation becomes 15.
				OutputPowerAttenuation.UiVal = OutputPowerAtAttenuation0dB - OutputPower.UiVal;
				
				
				Dielectric.UiVal = Convert.ToDouble(config.Settings["DTF"]["DTF"]["DIELECTRIC"].floatValue);
				Range.UiVal = Convert.ToDouble(config.Settings["DTF"]["DTF"]["RANGE"].floatValue);
				Window.UiVal = config.Settings["DTF"]["DTF"]["WINDOW"].intValue;

				// Only the exact value "on" enables the keyboard; anything else disables it. When
				// called off the UI thread, the picture box is changed through BeginInvoke, which
				// queues the change instead of waiting for it.
				if (config.Settings["DTF"]["SETUP"]["SCREENKEYBOARD"].Value == "on")
				{
					EnableOnScreenKeyboard = true;
					if (pictureBoxKeyboard.InvokeRequired)
					{
						pictureBoxKeyboard.BeginInvoke((MethodInvoker)delegate {pictureBoxKeyboard.Visible = true;});
					}
					else
					{
						pictureBoxKeyboard.Visible = true;
					}
				}
				else
				{
					EnableOnScreenKeyboard = false;
					if (pictureBoxKeyboard.InvokeRequired)
					{
						pictureBoxKeyboard.BeginInvoke((MethodInvoker)delegate {pictureBoxKeyboard.Visible = false;});
					}
					else
					{
						pictureBoxKeyboard.Visible = false;
					}
				}
				
				OperatorName = config.Settings["DTF"]["SETUP"]["OPERATOR"].Value;
				Site = config.Settings["DTF"]["SETUP"]["SITE"].Value;
			}
			catch (Exception ex) {
				if (SaveOnLoadException == true) {
					SwSettingsSave(SettingFilePath);
					SwSettingsLoad(SettingFilePath, false, LoadPresetFlg);
				}
				else {
					MessageBox.Show(ex.Message, "SwSettingsLoad", MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// Writes the key tree that SwSettingsLoad reads, plus the two calibration status keys,
		/// then saves to FilePath. Any exception is shown in a message box and nothing is rethrown
		/// to the caller.
		/// </summary>
		private void SwSettingsSave(string FilePath)
		{
			try {
				Xmlconfig config = new Xmlconfig(FilePath, true);
				config.Settings["DTF"]["TRACE"]["ACTIVETRACE"].intValue = TraceSelected;
				
				config.Settings["DTF"]["FREQ"]["START"].Value= StartFrequency.GetSettingsString();
				config.Settings["DTF"]["FREQ"]["STOP"].Value= StopFrequency.GetSettingsString();
				config.Settings["DTF"]["FREQ"]["CENTER"].Value= CenterFrequency.GetSettingsString();
				config.Settings["DTF"]["FREQ"]["SPAN"].Value= FrequencySpan.GetSettingsString();
				
				for (int j = 0; j < 4; j++) {
					string saveTraceN = string.Format("TRACE{0}", (j + 1).ToString());
					
					
					config.Settings["DTF"]["TRACE"][saveTraceN]["STATE"].boolValue =  TraceStateVector[j] == TraceState.ON;
					config.Settings["DTF"]["TRACE"][saveTraceN]["MEASURENB"].intValue = GetMeasureNumber(TraceMeasVector[j]);
					config.Settings["DTF"]["TRACE"][saveTraceN]["FORMATNB"].intValue = GetFormatNumber(TraceFormatVector[j]);
					
					//save Y axis scales
					for (int k = 0; k < 8; k++) {
						string traceItemName = string.Format("REFLEVEL{0}", k.ToString());
						string traceItemPosition = string.Format("POSITION{0}", k.ToString());
						string traceItemScaleIdxN = string.Format("SCALEIDX{0}", k.ToString());
						config.Settings["DTF"]["TRACE"][saveTraceN][traceItemName].floatValue = (float)RefLevel[k, j].UiVal;
						config.Settings["DTF"]["TRACE"][saveTraceN][traceItemPosition].intValue = (int)RefPosition[k, j].UiVal;
						config.Settings["DTF"]["TRACE"][saveTraceN][traceItemScaleIdxN].intValue = PointPerDivIdx[k, j].UiVal;
					}
					config.Settings["DTF"]["TRACE"][saveTraceN]["DISPLAYMODE"].intValue =  Convert.ToInt32(TraceDisplayModeVector[j]);
					// If the reference curve cannot be turned into a string, the trace is set back
					// to Data in memory and in the file, matching the fallback on load. A Data
					// trace stores an empty REFDATA.
					if (TraceDisplayModeVector[j] != TraceDisplayMode.Data) {
						config.Settings["DTF"]["TRACE"][saveTraceN]["REFDATA"].Value = GenerateRefCurveString(j);
						//check if Replay string is correct
						if (config.Settings["DTF"]["TRACE"][saveTraceN]["REFDATA"].Value == "") {
							TraceDisplayModeVector[j] = TraceDisplayMode.Data;
							plotter1.YrefList[j] = null;
							config.Settings["DTF"]["TRACE"][saveTraceN]["DISPLAYMODE"].intValue =  Convert.ToInt32(TraceDisplayModeVector[j]);
						}
					}
					else {
						config.Settings["DTF"]["TRACE"][saveTraceN]["REFDATA"].Value = "";
					}
				}
				
				config.Settings["DTF"]["SETUP"]["BANDWIDTHINDEX"].intValue = BwFilterIdx.UiVal;
				config.Settings["DTF"]["SETUP"]["SWEEPPOINTS"].intValue = SweepPointN.UiVal;
				config.Settings["DTF"]["SETUP"]["MEASTIME"].intValue = MeasPointTime.UiVal;

				//Markers
				for (int trace = 0; trace < 4; trace++) {
					string mkName = "";
					for (int i = 0; i < 8; i++)
					{
						mkName = string.Format("MK{0}{1}", trace, i);
						config.Settings["DTF"]["SETUP"][mkName].Value = GenerateMkStatusString(trace, i);
					}
				}
				
				config.Settings["DTF"]["SETUP"]["REFRESHTIME"].intValue = UIResfreshTime.UiVal;
				config.Settings["DTF"]["SETUP"]["CALS11FREQSTART"].floatValue = (float)UserCalS11.StartFreq;
				config.Settings["DTF"]["SETUP"]["CALS11FREQSTOP"].floatValue = (float)UserCalS11.StopFreq;
				config.Settings["DTF"]["SETUP"]["CALS11POINT"].intValue = UserCalS11.PointNumber;
				
				config.Settings["DTF"]["SETUP"]["CALS21FREQSTART"].floatValue = (float)UserCalS21.StartFreq;
				config.Settings["DTF"]["SETUP"]["CALS21FREQSTOP"].floatValue = (float)UserCalS21.StopFreq;
				config.Settings["DTF"]["SETUP"]["CALS21POINT"].intValue = UserCalS21.PointNumber;
				
				CalibrationStatus calS11Status = CalibrationStatus.Uncal;
				CalibrationStatus calS21Status = CalibrationStatus.Uncal;
				
				// Preset states are saved as their plain equivalents: CalPreset as Cal and
				// CalPresetInterp as CalInterp.
				switch (plotter1.CalStatusS11) {
					case CalibrationStatus.Uncal: calS11Status = CalibrationStatus.Uncal; break;
					case CalibrationStatus.Cal: calS11Status = CalibrationStatus.Cal; break;
					case CalibrationStatus.CalInterp: calS11Status = CalibrationStatus.CalInterp; break;
					case CalibrationStatus.CalPreset: calS11Status = CalibrationStatus.Cal; break;
					case CalibrationStatus.CalPresetInterp: calS11Status = CalibrationStatus.CalInterp; break;
				}
				switch (plotter1.CalStatusS21) {
					case CalibrationStatus.Uncal: calS21Status = CalibrationStatus.Uncal; break;
					case CalibrationStatus.Cal: calS21Status = CalibrationStatus.Cal; break;
					case CalibrationStatus.CalInterp: calS21Status = CalibrationStatus.CalInterp; break;
					case CalibrationStatus.CalPreset: calS21Status = CalibrationStatus.Cal; break;
					case CalibrationStatus.CalPresetInterp: calS21Status = CalibrationStatus.CalInterp; break;
				}
				
				config.Settings["DTF"]["SETUP"]["CALS11STATUS"].intValue = (int)calS11Status;
				config.Settings["DTF"]["SETUP"]["CALS21STATUS"].intValue = (int)calS21Status;
				config.Settings["DTF"]["SETUP"]["MKLAYOUT"].intValue = EncodeMkLayout(plotter1.MarkerLayout);
				
				config.Settings["DTF"]["SETUP"]["PRINTSCREENDIR"].Value = PrintScreenDir;
				config.Settings["DTF"]["SETUP"]["TRACEDIR"].Value = TraceDir;
				config.Settings["DTF"]["SETUP"]["REPORTDIR"].Value = ReportDir;
				
				config.Settings["DTF"]["FREQ"]["STEPKNOBRATIO"].Value = StepKnobRatio.GetSettingsString();
				config.Settings["DTF"]["FREQ"]["POWERLEVEL"].Value = OutputPower.GetSettingsString();
				
				config.Settings["DTF"]["DTF"]["DIELECTRIC"].floatValue = (float)Dielectric.UiVal;
				config.Settings["DTF"]["DTF"]["RANGE"].floatValue = (float)Range.UiVal;
				config.Settings["DTF"]["DTF"]["WINDOW"].intValue = Window.UiVal;
				// The stored "on"/"off" matches the exact comparison made on load.
				if (EnableOnScreenKeyboard)
				{
					config.Settings["DTF"]["SETUP"]["SCREENKEYBOARD"].Value = "on";
				}
				else
				{
					config.Settings["DTF"]["SETUP"]["SCREENKEYBOARD"].Value = "off";
				}
				
				config.Settings["DTF"]["SETUP"]["OPERATOR"].Value = OperatorName;
				config.Settings["DTF"]["SETUP"]["SITE"].Value = Site;
				
				config.Save(FilePath);
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message, "SwSettingsSave", MessageBoxButtons.OK);
			}
		}
		
		/// <summary>
		/// A missing or unreadable Kn00.xml is recreated with USEKNOB=1 and true is returned, the value
		/// the new file holds; true is also returned when the save fails.
		/// </summary>
		private bool LoadUseKnobStatus()
		{
			bool result = true;
			string folderPath = DeviceInfoHw.FolderPath;
			string filePath = Path.Combine(folderPath, "Kn00.xml");
			try {
				Xmlconfig config = new Xmlconfig(filePath, false);
				// A readable file gives true only when USEKNOB equals 1.
				result = config.Settings["USEKNOB"].intValue == 1;
			}
			catch (Exception)
			{
				SaveUseKeyboardStatus();
				result = true;
			}
			return result;
		}
		
		/// <summary>
		/// Mirrors LoadUseKnobStatus for Kn01.xml and USEHW. A readable file gives true only for 1,
		/// and a failed read rewrites the file with 1 and returns true.
		/// </summary>
		private bool LoadUseHwStatus()
		{
			bool result = true;
			string folderPath = DeviceInfoHw.FolderPath;
			string filePath = Path.Combine(folderPath, "Kn01.xml");
			try {
				Xmlconfig config = new Xmlconfig(filePath, false);
				result = config.Settings["USEHW"].intValue == 1;
			}
			catch (Exception)
			{
				SaveUseHwStatus();
				result = true;
			}
			return result;
		}
		
		/// <summary>
		/// Writes USEKNOB = 1 whatever the current setting. Errors go to a message box instead of
		/// being thrown, since this is called from a catch block.
		/// </summary>
		private void SaveUseKeyboardStatus()
		{
			string folderPath = DeviceInfoHw.FolderPath;
			string filePath = Path.Combine(folderPath, "Kn00.xml");
			try {
				Xmlconfig config = new Xmlconfig(filePath, true);
				config.Settings["USEKNOB"].intValue = 1;
				config.Save(filePath);
			}
			catch (Exception ex) {
				string Buffer = string.Format("SaveUseKeyboardStatus error:\n{0}", ex.Message);
				MessageBox.Show(Buffer);
			}
		}
		
		/// <summary>
		/// Same pattern as SaveUseKeyboardStatus, writing USEHW = 1 to Kn01.xml.
		/// </summary>
		private void SaveUseHwStatus()
		{
			string folderPath = DeviceInfoHw.FolderPath;
			string filePath = Path.Combine(folderPath, "Kn01.xml");
			try {
				Xmlconfig config = new Xmlconfig(filePath, true);
				config.Settings["USEHW"].intValue = 1;
				config.Save(filePath);
			}
			catch (Exception ex) {
				string Buffer = string.Format("SaveUseHwStatus error:\n{0}", ex.Message);
				MessageBox.Show(Buffer);
			}
		}
		
		private bool LoadServiceStatus()
		{
			bool result = false;
			string folderPath = DeviceInfoHw.FolderPath;
			string filePath = Path.Combine(folderPath, "Srv01.xml");
			try {
				Xmlconfig config = new Xmlconfig(filePath, false);
				// A freshly created file holds "None", so service mode is off by default; after a read
				// failure the file is rewritten and false is returned.
				result = config.Settings["ServiceStatus"].Value == "SERVICE_PASSWORD_PLACEHOLDER";
			}
			catch (Exception) {
				SaveServiceStatus();
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Srv01.xml is shared with LoadServiceStatus, so a failed read here also resets both keys.
		/// Battery debug is on only for the exact value "enable".
		/// </summary>
		private bool LoadBatteryDebugStatus()
		{
			bool result = false;
			string folderPath = DeviceInfoHw.FolderPath;
			string filePath = Path.Combine(folderPath, "Srv01.xml");
			try {
				Xmlconfig config = new Xmlconfig(filePath, false);
				result = config.Settings["ServiceStatusBat"].Value == "enable";
			}
			catch (Exception) {
				SaveServiceStatus();
				result = false;
			}
			return result;
		}
		
		/// <summary>
		/// Only in battery debug mode, at most once per 60 s of the stopwatch, and only for a
		/// buffer of at least 2 bytes whose first byte is non-zero, one CSV line is appended: a
		/// timestamp and then each decoded field followed by a comma.
		/// </summary>
		private void WriteBatteryDebug(byte[] InfoBatteria)
		{
			if (DebugBatteryMode) {
				if ((InfoBatteria.Length > 1) && (InfoBatteria[0] != 0) && (logBatStopWatch.ElapsedMilliseconds > 60000)) {
					logBatStopWatch.Stop();
					string writeDump = "";
					using (TextWriter tw = new StreamWriter(LogDebugBatFile, true)) {
						for (int i = 0; i < 5; i++) {
							// The five MedieBattValue entries are divided by counterMedie to form
							// averages. DecodeBatteryInfo gets them together with the previous
							// averages, then they become the new previous values and are reset to
							// 0 with the counter.
							MedieBattValue[i] = MedieBattValue[i] / counterMedie;
						}
						String[] infoDebug = plotter1.DecodeBatteryInfo(InfoBatteria, MedieBattValue, MedieBattValueOld);
						for (int i = 0; i < 5; i++) {
							MedieBattValueOld[i] = MedieBattValue[i];
							MedieBattValue[i] = 0;
						}
						counterMedie = 0;
						
						writeDump = System.DateTime.Now.ToString() + ",";
						for (int i = 0; i < infoDebug.Length; i++) {
							writeDump = writeDump + infoDebug[i] + ",";
						}
						tw.WriteLine(writeDump);

					}
					// A new running stopwatch makes the next 60 s interval count from this write.
					logBatStopWatch = new Stopwatch();
					logBatStopWatch.Start();


				}
			}
		}

		/// <summary>
		/// Writes "None" to both service keys, so LoadServiceStatus and LoadBatteryDebugStatus both
		/// return false for the rewritten file.
		/// </summary>
		private void SaveServiceStatus()
		{
			string folderPath = DeviceInfoHw.FolderPath;
			string filePath = Path.Combine(folderPath, "Srv01.xml");
			try {
				Xmlconfig config = new Xmlconfig(filePath, true);
				config.Settings["ServiceStatus"].Value = "None";
				config.Settings["ServiceStatusBat"].Value = "None";
				config.Save(filePath);
			}
			catch (Exception ex) {
				string Buffer = string.Format("SaveServiceStatus error:\n{0}", ex.Message);
				MessageBox.Show(Buffer);
			}
		}
	} //end class DTFForm 
} //end namespace VECTOR
