/*
 * Lets a remote client drive the VnaForm over a pair of named pipes and publishes snapshots of the
 * plot as PNG files in a web server root folder. A background thread started by StartPipeServer
 * handles one exchange per loop. It reads one command line from the command pipe and hands it to
 * ParseWebCmd. Each UI action is sent to the form thread through a callback that re-invokes itself
 * with Invoke. The thread then writes a semicolon-separated reply on the response pipe.
 * PlotWebPath (a single space while no folder is chosen), PrevWebPlotFilename, RunPipeServer and
 * evt are shared between the two threads and the menu code.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Security.Principal;
using System.Numerics;
using System.IO.Pipes;
using System.Security.AccessControl;



using System.Drawing.Imaging;





namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {
        enum ModifyCalibrationStatus
        {
            None,
            Reset,
            Reload
        }


        enum MenuList
        {
            NONE,
            MARKER_MAIN,
            MARKER_NORMAL_1,
            MARKER_NORMAL_2,
            MARKER_SEARCH,
            TRACE,
            FREQ,
            SETUP,
            SETUP2,
            SETUP3,
            POWER,
            UTILITY,
            MEASURE,
            MEASURE2,
            FORMAT,
            SCALE,
            MODE,
            SAVE,
            CW_DBG,
            CAL,
            CAL3T,
            CAL12T,
            MEASSETUPS,
            MKLAYOUT1,
            MKLAYOUT2
        };

        enum TraceAdvOption
        {
            None,
            Ref,
            Meas
        }

        delegate void GestBattDel(bool batt, int lev, bool charge);
        delegate void SetLblTextDel(Label lbl, string txt);
        delegate void SetLblVisibleDel(Label lbl, bool val);
        delegate void SetWebCb(int param);
        delegate void SetWebCb1(string param);


        /// <summary>
        /// Makes sure PlotWebPath names an existing folder before plots are published. With no
        /// folder chosen it opens the folder dialog. A folder that has vanished is cleared, web
        /// control is turned off and the dialog is offered again. If the dialog is cancelled,
        /// PlotWebPath stays a single space.
        /// </summary>
        void CheckPlotWebPath()
        {
			if (PlotWebPath == " ")
			{
				ChoosePlotWebPath();
				return;
			}
            if (!Directory.Exists(PlotWebPath))
            {
                PlotWebPath = " ";
                WebControlActive = false;
                MessageBox.Show("The server root directory does not exsists!\nWeb Control not available.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ChoosePlotWebPath();
            }

        }

        /// <summary>
        /// Only an OK result changes state: it stores the chosen folder and turns web control on.
        /// Cancel leaves both PlotWebPath and WebControlActive as they were.
        /// </summary>
        void ChoosePlotWebPath()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = "Please choose the web server root directory.";
            DialogResult result = dlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                PlotWebPath = dlg.SelectedPath;
                WebControlActive = true;
            }
        }

        /// <summary>
        /// Draws plotter1 into a bitmap the size of the control and saves it as plot1.png in the
        /// web folder. If plot.png already exists there, the new bytes are then copied into it. Any
        /// exception is swallowed, so a failed save or copy simply leaves the previous files in
        /// place.
        /// </summary>
        void GeneratePlotPng()
        {
            try
            {
                if (PlotWebPath != " ")
                {
                    Bitmap bmp = new Bitmap(plotter1.Width, plotter1.Height);
                    // plotterWeb is set to plotter1 here, so the bitmap, sized from plotter1, is
                    // drawn from that control's client rectangle.
                    plotterWeb = plotter1;
                    plotterWeb.DrawToBitmap(bmp, plotterWeb.ClientRectangle);
                    String full_name = String.Format("{0}\\plot1.png", PlotWebPath);
                    String full_name_copy = String.Format("{0}\\plot.png", PlotWebPath);
                    bmp.Save(full_name, System.Drawing.Imaging.ImageFormat.Png);

                    // The length of the freshly saved plot1.png sets the byte range locked in
                    // plot.png while it is overwritten.
                    long lenFileToCopy = 0;
                    FileInfo fileSrcInfo = new FileInfo(full_name);
                    lenFileToCopy = fileSrcInfo.Length;

                    // plot.png is only updated when it already exists; this method never creates
                    // it.
                    if (File.Exists(full_name_copy))
                    {
                        using (FileStream fs = new FileStream(full_name_copy, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                        {
                            using (FileStream rfs = new FileStream(full_name, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                            {

                                // Locking the range keeps other processes from touching those
                                // bytes of plot.png during the copy; the same range is unlocked
                                // afterwards.
                                fs.Lock(0, lenFileToCopy);
                                rfs.CopyTo(fs);
                                fs.Unlock(0, lenFileToCopy);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes a uniquely named snapshot for the GETPLOT command and removes the previous one,
        /// so only one such file stays in the folder. The name is plot_ followed by RndCode plus
        /// 10: for example RndCode 5 gives plot_15.png. The full path is kept in
        /// PrevWebPlotFilename for PlotWebResponse.
        /// </summary>
        void GeneratePlotPng(int RndCode)
        {
            // An empty PrevWebPlotFilename means no earlier snapshot was written. A file that was
            // already deleted is skipped rather than causing an error.
            if(PrevWebPlotFilename != "" && File.Exists(PrevWebPlotFilename))
            {
                File.Delete(PrevWebPlotFilename);
            }


            if (PlotWebPath != " ")
            {
                Bitmap bmp = new Bitmap(plotter1.Width, plotter1.Height);
                plotterWeb = plotter1;
                int RndCodeAdj = RndCode + 10;

                plotterWeb.DrawToBitmap(bmp, plotterWeb.ClientRectangle);
                String full_name = String.Format("{0}\\plot_{1}.png", PlotWebPath, RndCodeAdj.ToString());
                // The explicit FileStream in a using block closes the PNG as soon as it is
                // written, so a web client can read it right away.
                using (FileStream png = File.Create(full_name)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                PrevWebPlotFilename = full_name;
            }


        }


        /// <summary>
        /// Returns only the file name of the last snapshot plus a trailing ';'. For example,
        /// root\plot_15.png gives "plot_15.png;". If the stored path has no backslash, LastIndexOf
        /// returns -1 and the whole string is used.
        /// </summary>
        string PlotWebResponse()
        {
            string tok = PrevWebPlotFilename.Substring(PrevWebPlotFilename.LastIndexOf('\\') + 1);
            return String.Format("{0};",
                                    tok

                                 );
        }
        /// <summary>
        /// Builds the reply for most commands: twelve fields joined by ';' with no trailing
        /// separator. In order they are the four trace button captions, the Text1 of the six soft
        /// keys, the parameter name label and the parameter edit box text.
        /// </summary>
        string StandardWebResponse()
        {
            return String.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}",
                                    btnTrace1.Text,
                                    btnTrace2.Text,
                                    btnTrace3.Text,
                                    btnTrace4.Text,
                                    btn1.Text1,
                                    btn2.Text1,
                                    btn3.Text1,
                                    btn4.Text1,
                                    btn5.Text1,
                                    btn6.Text1,
                                    lblParamName.Text,
                                    txtParamEdit.Text
                                 );
        }

        /// <summary>
        /// Shared signature of the int-taking callbacks below, so each can queue itself again on
        /// the UI thread. Invoke blocks until the UI thread has run the call, so the reply built
        /// afterwards shows the new state. Exceptions from Invoke are swallowed, so a command that
        /// cannot be marshalled is silently dropped.
        /// </summary>
        delegate void LoadMenuDelegate(int param);
        /// <summary>
        /// Opens the mode menu for the KEYMODE command on the UI thread.
        /// </summary>
        private void LoadMenuModeCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuModeCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuMode1(param);
            }
        }

        /// <summary>
        /// Opens the frequency menu and then runs the first soft key of the menu that is now
        /// current, which is how KEYSTART reaches the start setting in one step.
        /// </summary>
        private void LoadMenuFreqStartCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuFreqStartCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuFreq(param);
                CurrentMenu.Btn1Function(param);
            }
        }

        /// <summary>
        /// Same as the start callback, but runs the second soft key of the freshly loaded frequency
        /// menu.
        /// </summary>
        private void LoadMenuFreqStopCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuFreqStopCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuFreq(param);
                CurrentMenu.Btn2Function(param);
            }
        }

        /// <summary>
        /// Loads the power menu and then runs its second soft key, both on the UI thread.
        /// </summary>
        private void LoadMenuPwrCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuPwrCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuPower(param);
                CurrentMenu.Btn2Function(param);
            }
        }

        /// <summary>
        /// Does the same as LoadMenuPwrCb: loads the power menu and runs its second soft key.
        /// </summary>
        private void LoadMenuFreqPwrCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuFreqPwrCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuPower(param);
                CurrentMenu.Btn2Function(param);
            }
        }

        /// <summary>
        /// Refreshes the trace button captions on the UI thread; param only fills the shared
        /// delegate signature.
        /// </summary>
        private void UpdateTraceButtonTextCb(int param)
        {
            if (btnTrace1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(UpdateTraceButtonTextCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                UpdateTraceButtonText();
            }
        }

        /// <summary>
        /// Shows the selected marker's frequency on the UI thread; param is only there to fit the
        /// shared delegate.
        /// </summary>
        private void DisplaySelMarkerFreqCb(int param)
        {
            if (lblParamName.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(DisplaySelMarkerFreqCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                DisplaySelMarkerFreq();
            }
        }




        /// <summary>
        /// Opens the trace menu on the UI thread for KEYTRACE.
        /// </summary>
        private void LoadMenuTraceCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuTraceCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuTrace(param);
            }
        }

        /// <summary>
        /// Opens the utility menu on the UI thread for KEYFILE.
        /// </summary>
        private void LoadMenuUtilityCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuUtilityCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuUtility(param);
            }
        }

        /// <summary>
        /// param is not passed on; the marker key always opens LoadMenuNormalMarker_1.
        /// </summary>
        private void LoadMenuMarkerCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuMarkerCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuNormalMarker_1();
            }
        }

        /// <summary>
        /// Opens the scale menu on the UI thread with the given param.
        /// </summary>
        private void LoadMenuScaleCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuScaleCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuScale(param);
            }
        }

        /// <summary>
        /// Opens the trace display mode menu on the UI thread with the given param.
        /// </summary>
        private void LoadMenuTraceDisplayModeCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(LoadMenuTraceDisplayModeCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                LoadMenuTraceDisplayMode(param);
            }
        }
        /// <summary>
        /// Acts like pressing one of the six soft keys on screen. The index is stored in
        /// SelectedButton before the current menu's handler for that key runs, and each handler
        /// receives its own key number.
        /// </summary>
        private void TouchKeyFunctionCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(TouchKeyFunctionCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                // Any value is stored, but only 1 to 6 reach a handler; other numbers change
                // SelectedButton and nothing else.
                SelectedButton = param;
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
                }
            }
        }
        /// <summary>
        /// Makes trace param (1 to 4 from TOUCHTRACE1..4) the selected trace, then lets
        /// SetTraceControl update the controls for that choice.
        /// </summary>
        private void TraceKeyFunctionCb(int param)
        {
            if (btn1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(TraceKeyFunctionCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                TraceSelected = param;
                SetTraceControl();
            }
        }
        /// <summary>
        /// Signature for callbacks that pass a numeric factor to the current menu's enter or arrow
        /// handlers.
        /// </summary>
        delegate void EnterParamDelegate(double param);
        /// <summary>
        /// Confirms the value in the parameter edit box through the current menu, passing param on
        /// to EnterFunction.
        /// </summary>
        private void EnterParamCb(double param)
        {
            if (btn1.InvokeRequired)
            {
                EnterParamDelegate del = new EnterParamDelegate(EnterParamCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                this.CurrentMenu.EnterFunction(param);
                // When the menu leaves text in the box, focus returns to it with all text
                // selected, so the next typed value replaces it.
                if (txtParamEdit.Text != "")
                {
                    this.ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }


        /// <summary>
        /// Sets the parameter edit box text on the UI thread; ENTERPARAM calls this before
        /// confirming, so EnterFunction sees the remote value.
        /// </summary>
        private void SetParamValueCb(string param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                SetParamValueDelegate del = new SetParamValueDelegate(SetParamValueCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                txtParamEdit.Text = param;
            }
        }

        /// <summary>
        /// Runs the current menu's up-arrow handler with param. Like the enter callback, it
        /// reselects the edit box text when any is left.
        /// </summary>
        private void UpFunctionCb(double param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                EnterParamDelegate del = new EnterParamDelegate(UpFunctionCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                this.CurrentMenu.UpArrFunction(param);
                if (txtParamEdit.Text != "")
                {
                    this.ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }

        /// <summary>
        /// Mirror of UpFunctionCb for the down arrow, using the menu's DownArrFunction.
        /// </summary>
        private void DwFunctionCb(double param)
        {
            if (txtParamEdit.InvokeRequired)
            {
                EnterParamDelegate del = new EnterParamDelegate(DwFunctionCb);
                try
                {
                    this.Invoke(del, new object[] { param });
                }
                catch
                {
                }
            }
            else
            {
                this.CurrentMenu.DownArrFunction(param);
                if (txtParamEdit.Text != "")
                {
                    this.ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }


        







        /// <summary>
        /// Runs GenerateGraphics on the UI thread with the given image path, using the string
        /// delegate type.
        /// </summary>
        private void GenerateGraphicsCb(string ImgPath)
        {
            if (plotter1.InvokeRequired)
            {
                SetParamValueDelegate del = new SetParamValueDelegate(GenerateGraphicsCb);
                try
                {
                    this.Invoke(del, new object[] { ImgPath});
                }
                catch
                {
                }
            }
            else
            {
                GenerateGraphics(ImgPath);
            }

        }

        /// <summary>
        /// Runs the uniquely named snapshot writer on the UI thread, because drawing plotter1 must
        /// happen on the thread that owns it.
        /// </summary>
        private void GeneratePlotPngCb(int RndCode)
        {
            if (plotter1.InvokeRequired)
            {
                LoadMenuDelegate del = new LoadMenuDelegate(GeneratePlotPngCb);
                try
                {
                    this.Invoke(del, new object[] { RndCode });
                }
                catch
                {
                }
            }
            else
            {
                GeneratePlotPng(RndCode);
            }

        }

        /// <summary>
        /// Handles one remote command of the form NAME or NAME;arg;arg, with the name before the
        /// first ';'. It sets strResp to the reply and returns true for key and touch commands. It
        /// returns false for UPDATEGUI, GETPLOT and unknown names. An unknown name leaves strResp
        /// as the caller set it.
        /// </summary>
        private bool ParseWebCmd(string str, ref string strResp)
        {
            bool ButtonPressed = false;
            string[] tok = str.Split(new char[] { ';' });
            switch (tok[0])
            {
                case "UPDATEGUI":
                    strResp = StandardWebResponse();
                    break;
                // GETPLOT reads a code after the first ';'. A code that does not parse writes no
                // new image, and the reply names the previous snapshot.
                case "GETPLOT":
                    int RndCode = 0;

                    bool res = int.TryParse(tok[1], out RndCode);
                    if (res) GeneratePlotPngCb(RndCode);
                    strResp = PlotWebResponse();

                    break;
                case "KEYMODE":
                    ButtonPressed = true;
                    LoadMenuModeCb(0);
                    strResp = StandardWebResponse();
                    break;
                // The KEY... commands below open a menu through their UI-thread callbacks and then
                // report the updated button and parameter state.
                case "KEYSTART":
                    ButtonPressed = true;
                    LoadMenuFreqStartCb(1);
                    strResp = StandardWebResponse();
                    break;
                case "KEYSTOP":
                    ButtonPressed = true;
                    LoadMenuFreqStopCb(2);
                    strResp = StandardWebResponse();
                    break;
                case "KEYPWR":
                    ButtonPressed = true;
                    LoadMenuPwrCb(1);
                    strResp = StandardWebResponse();
                    break;
                case "KEYTRACE":
                    ButtonPressed = true;
                    LoadMenuTraceCb(0);
                    strResp = StandardWebResponse();
                    break;
                case "KEYFILE":
                    ButtonPressed = true;
                    LoadMenuUtilityCb(0);
                    strResp = StandardWebResponse();
                    break;
                case "KEYSETUP":
                    ButtonPressed = true;
                    LoadMenuSetupCb(1);
                    strResp = StandardWebResponse();
                    break;
                case "KEYMKR":
                    ButtonPressed = true;
                    LoadMenuMarkerCb(0);
                    strResp = StandardWebResponse();
                    break;

                // TOUCH1..TOUCH6 press the matching soft key of whatever menu is current.
                case "TOUCH1":
                    ButtonPressed = true;
                    TouchKeyFunctionCb(1);
                    strResp = StandardWebResponse();
                    break;
                case "TOUCH2":
                    ButtonPressed = true;
                    TouchKeyFunctionCb(2);
                    strResp = StandardWebResponse();
                    break;
                case "TOUCH3":
                    ButtonPressed = true;
                    TouchKeyFunctionCb(3);
                    strResp = StandardWebResponse();
                    break;
                case "TOUCH4":
                    ButtonPressed = true;
                    TouchKeyFunctionCb(4);
                    strResp = StandardWebResponse();
                    break;
                case "TOUCH5":
                    ButtonPressed = true;
                    TouchKeyFunctionCb(5);
                    strResp = StandardWebResponse();
                    break;
                case "TOUCH6":
                    ButtonPressed = true;
                    TouchKeyFunctionCb(6);
                    strResp = StandardWebResponse();
                    break;

                case "TOUCHTRACE1":
                    ButtonPressed = true;
                    TraceKeyFunctionCb(1);
                    strResp = StandardWebResponse();
                    break;
                case "TOUCHTRACE2":
                    ButtonPressed = true;
                    TraceKeyFunctionCb(2);
                    strResp = StandardWebResponse();
                    break;
                case "TOUCHTRACE3":
                    ButtonPressed = true;
                    TraceKeyFunctionCb(3);
                    strResp = StandardWebResponse();
                    break;
                case "TOUCHTRACE4":
                    ButtonPressed = true;
                    TraceKeyFunctionCb(4);
                    strResp = StandardWebResponse();
                    break;

                // ENTERPARAM;text;n puts text in the edit box and then confirms it with a factor
                // chosen by n. For example, "ENTERPARAM;100;9" sets "100" and calls
                // EnterParamCb(1e3). With fewer than three fields or a non-numeric n, nothing
                // changes and only the state is returned.
                case "ENTERPARAM":
                    ButtonPressed = true;
                    if (tok.Length < 3)
                    {
                        strResp = StandardWebResponse();
                        break;
                    }
                    int msgParam = 1;
                    bool suc = int.TryParse(tok[2], out msgParam);
                    if (!suc)
                    {
                        strResp = StandardWebResponse();
                        break;
                    }
                    SetParamValueCb(tok[1]);
                    // n = 1 or 6 confirm with 1, 3 with 1e-3 and 9 with 1e3. For 2 or any other
                    // number the text stays in the box without being confirmed.
                    switch (msgParam)
                    {
                        case 1:
                            EnterParamCb(1);
                            break;
                        case 2:
                            break;
                        case 3:
                            EnterParamCb(1e-3);
                            break;
                        case 6:
                            EnterParamCb(1);
                            break;
                        case 9:
                            EnterParamCb(1e3);
                            break;
                    }
                    strResp = StandardWebResponse();
                    break;
                case "KEYENT":
                    ButtonPressed = true;
                    EnterParamCb(1);
                    strResp = StandardWebResponse();
                    break;
                case "KEYUP":
                    ButtonPressed = true;
                    UpFunctionCb(1);
                    strResp = StandardWebResponse();
                    break;
                case "KEYDW":
                    ButtonPressed = true;
                    DwFunctionCb(1);
                    strResp = StandardWebResponse();
                    break;
                // The diagonal and left/right keys only report state; they count as a button press
                // but trigger no action here.
                case "KEYLEFT":
                    ButtonPressed = true;
                    strResp = StandardWebResponse();
                    break;
                case "KEYRIGHT":
                    ButtonPressed = true;
                    strResp = StandardWebResponse();
                    break;
                case "KEYUPLEFT":
                    ButtonPressed = true;
                    strResp = StandardWebResponse();
                    break;
                case "KEYDWLEFT":
                    ButtonPressed = true;
                    strResp = StandardWebResponse();
                    break;
                case "KEYUPRIGHT":
                    ButtonPressed = true;
                    strResp = StandardWebResponse();
                    break;
                case "KEYDWRIGHT":
                    ButtonPressed = true;
                    strResp = StandardWebResponse();
                    break;
                default:
                    break;
            }
            return ButtonPressed;
        }

        /// <summary>
        /// Serves one command per pass until RunPipeServer is cleared. A client must connect to the
        /// command pipe, send one line, and then connect to the response pipe to read the one-line
        /// reply. Both pipes are single-instance, message-mode, and built again on every pass.
        /// </summary>
        private void PipeServerThreadLoop()
        {
            while (RunPipeServer)
            {
                try
                {
                    string message;
                    // The access rule allows the Everyone group to read and write, so a process
                    // under another account, such as a web server, can open both pipes.
                    PipeSecurity ps = new PipeSecurity();
                    PipeAccessRule par = new PipeAccessRule("Everyone", PipeAccessRights.ReadWrite, AccessControlType.Allow);
                    ps.AddAccessRule(par);

                    using (NamedPipeServerStream server = new NamedPipeServerStream(NAME_CMD, PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.None, 1, 1, ps))
                    {
                        using (NamedPipeServerStream server_resp = new NamedPipeServerStream(NAME_RESP, PipeDirection.InOut, 1, PipeTransmissionMode.Message, PipeOptions.None, 1, 1, ps))
                        {
                            // Tells StartPipeServer that both pipes now exist, so clients can
                            // connect once it returns.
                            evt.Set();
                            WriteGreen("Waiting for connection cmd...");
                            server.WaitForConnection();
                            WriteGreen("Connection cmd established.");
                            using (StreamReader sr = new StreamReader(server))
                            {
                                using (StreamWriter sw = new StreamWriter(server_resp))
                                {
                                    message = "";

                                    // If the client disconnects without sending a line, ReadLine
                                    // returns null. Parsing then throws, and the catch below ends
                                    // this pass.
                                    message = sr.ReadLine();
                                    WriteGreen("SERVER: Received {0}", message);

                                    string response = "ERROR";
                                    // "ERROR" stays as the reply for a command name ParseWebCmd
                                    // does not know.
                                    ParseWebCmd(message, ref response);

                                    WriteGreen("Waiting for connection resp...");
                                    // The reply pipe is only waited on after the command has been
                                    // carried out, so the client must connect to it after sending.
                                    server_resp.WaitForConnection();
                                    WriteGreen("Connection resp established.");

                                    sw.WriteLine("{0}", response);

                                    sw.Flush();
                                    Thread.Sleep(DEFAULT_MAX_OUTPUT_POWER_ATTENUATION);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Signalling here too keeps StartPipeServer from waiting forever when the
                    // first pass fails before its own Set call.
                    evt.Set();
                }
                finally
                {
                    // Every pass, successful or not, waits DEFAULT_MAX_OUTPUT_POWER_ATTENUATION
                    // milliseconds before the pipes are created again.
                    Thread.Sleep(DEFAULT_MAX_OUTPUT_POWER_ATTENUATION);
                }
            }
        }

        /// <summary>
        /// The flag must be set before the thread starts, or the loop would exit at once. The
        /// caller blocks until the first pass has created its pipes or failed, so commands sent
        /// after this returns can find the server.
        /// </summary>
        private void StartPipeServer()
        {
            RunPipeServer = true;
            new Thread(PipeServerThreadLoop).Start();
            evt.WaitOne();
        }

        /// <summary>
        /// Clearing the flag alone cannot stop a thread blocked in WaitForConnection, so short
        /// client connections to each pipe wake it. The loop then checks the flag and ends. Connect
        /// waits at most 100 ms per pipe.
        /// </summary>
        private void StopPipeServer()
        {
            if (RunPipeServer)
            {
                RunPipeServer = false;
                using (var pipeClient = new NamedPipeClientStream(NAME_CMD))
                {
                    pipeClient.Connect(100);
                }

                using (var pipeClient = new NamedPipeClientStream(NAME_RESP))
                {
                    pipeClient.Connect(100);
                }
            }
        }

        /// <summary>
        /// Called at each stage of the pipe exchange with a format string and its arguments.
        /// </summary>
        static void WriteGreen(string msg, params object[] p)
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.ResetColor();
        }
    }
}
