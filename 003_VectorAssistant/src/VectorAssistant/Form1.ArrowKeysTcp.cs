/*
 * Turns Up and Down key actions into moves between controls on the current tab page, copies
 * frequency limits between the S11 and S21 pages when a tab is entered, and runs the TCP link to
 * the instrument. The navigation methods share one counter, CNT_SelectedGUI. On two-button tabs it
 * records which button carries the highlighted image; on field tabs it records which control was
 * last focused or selected. The TCP methods share EprasClient, EprasStream and the ConnectVNA
 * flag. OpenTcpConn must succeed before SendWrCommand and RecvTcpBuffer do any I/O, and CloseConn
 * clears the flag again. The two label setters let code on other threads update the form through
 * Invoke.
 */
using System;
using System.Data;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace VectorAssistant
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Moves the selection one step on the tab whose caption matches a case; any other caption
        /// leaves everything unchanged. Each branch reads CNT_SelectedGUI to learn the current
        /// item, moves focus or the highlight, and stores the new index. The counter must therefore
        /// agree with what is on screen when the key arrives. Both button images are loaded again
        /// from the Resource1 resources on every call.
        /// </summary>
        private void UpArrFunction()
        {
            
            Bitmap Selected;
            Bitmap UnSelected;
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            // "Btnimg" marks the button that is not selected and "Btnimg_h" the one that is; every
            // toggle below gives one button of its pair each image.
            UnSelected = (Bitmap)resources.GetObject("Btnimg");
            Selected = (Bitmap)resources.GetObject("Btnimg_h");
            // The switch compares the visible caption text, so changing a tab's Text stops its
            // arrow navigation without any compile error.
            switch (tabPage.SelectedTab.Text)
            {
                case "S11_0":
                    // Two-button toggle where 0 means A is highlighted. From 0 the highlight moves
                    // to B and the counter becomes 1. Any other value moves it back to A and sets
                    // 0, so a counter left over from another tab is absorbed here. DownArrFunction
                    // does exactly the same on this tab.
                    if (CNT_SelectedGUI == 0)
                    {
                        btnS11_0_A.Image = UnSelected;
                        btnS11_0_B.Image = Selected;
                        CNT_SelectedGUI = 1;
                    }                
                    else
                    {
                        btnS11_0_A.Image = Selected;
                        btnS11_0_B.Image = UnSelected;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_0":
                    // Same toggle for the S21 pair of buttons.
                    if (CNT_SelectedGUI == 0)
                    {
                        btnS21_0_A.Image = UnSelected;
                        btnS21_0_B.Image = Selected;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnS21_0_A.Image = Selected;
                        btnS21_0_B.Image = UnSelected;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_1":
                    // Focus cycles Start (0), Stop (1), Center (2), Span (3) and back to Start,
                    // with the counter holding the index of the box just focused. This is the same
                    // order DownArrFunction uses on this tab. A counter outside 0..3 matches no
                    // branch, so the press does nothing.
                    if (CNT_SelectedGUI == 3)
                    {
                        textBoxFreqStart.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    else if (CNT_SelectedGUI == 0)
                    {
                        textBoxFreqStop.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else if (CNT_SelectedGUI == 1)
                    {
                        textBoxFreqCenter.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        textBoxFreqSpan.Focus();
                        CNT_SelectedGUI = 3;
                    }
                    break;
                case "S21_1":
                    // Trace: from 1 focus goes to Start with the counter set to 0, then to Stop
                    // with 3, Center with 2, Span with 1, and back to Start. Up on this tab
                    // therefore visits Start, Stop, Center, Span. The numbers stored for each box
                    // differ from the ones DownArrFunction stores: after Up leaves 3 on Stop, a
                    // Down press reads 3 and focuses Start.
                    if (CNT_SelectedGUI == 1)
                    {
                        textBoxFreqStart_s21.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    else if (CNT_SelectedGUI == 0)
                    {
                        textBoxFreqStop_s21.Focus();
                        CNT_SelectedGUI = 3;
                    }
                    else if (CNT_SelectedGUI == 3)
                    {
                        textBoxFreqCenter_s21.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        textBoxFreqSpan_s21.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    break;
                case "S11_2":
                    // Counter layout on this tab: 0..7 are the MK1..MK8 boxes and 8..13 the items
                    // chosen through Setl0..Setl5. Up lowers the counter by one and selects the
                    // item at the new index. From 0 the counter only jumps to 14 and focus does
                    // not change. The next Up then calls Setl5 and lands on 13, so wrapping from
                    // MK1 to the last item takes two presses.
                    if (CNT_SelectedGUI == 0)
                    {
                        CNT_SelectedGUI = 14;
                    }
                    else if (CNT_SelectedGUI == 1)
                    {
                        textBoxMK1.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        textBoxMK2.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else if (CNT_SelectedGUI == 3)
                    {
                        textBoxMK3.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 4)
                    {
                        textBoxMK4.Focus();
                        CNT_SelectedGUI = 3;
                    }
                    else if (CNT_SelectedGUI == 5)
                    {
                        textBoxMK5.Focus();
                        CNT_SelectedGUI = 4;
                    }
                    else if (CNT_SelectedGUI == 6)
                    {
                        textBoxMK6.Focus();
                        CNT_SelectedGUI = 5;
                    }
                    else if (CNT_SelectedGUI == 7)
                    {
                        textBoxMK7.Focus();
                        CNT_SelectedGUI = 6;
                    }
                    else if (CNT_SelectedGUI == 8)
                    {
                        textBoxMK8.Focus();
                        CNT_SelectedGUI = 7;
                    }
                    else if (CNT_SelectedGUI == 9)
                    {
                        Setl0(true);
                        CNT_SelectedGUI = 8;
                    }
                    else if (CNT_SelectedGUI == 10)
                    {
                        Setl1(true);
                        CNT_SelectedGUI = 9;
                    }
                    else if (CNT_SelectedGUI == 11)
                    {
                        Setl2(true);
                        CNT_SelectedGUI = 10;
                    }
                    else if (CNT_SelectedGUI == 12)
                    {
                        Setl3(true);
                        CNT_SelectedGUI = 11;
                    }
                    else if (CNT_SelectedGUI == 13)
                    {
                        Setl4(true);
                        CNT_SelectedGUI = 12;
                    }
                    else if (CNT_SelectedGUI == 14)
                    {
                        // Index 14 is reached only through the jump from 0 above; Setl5 is what
                        // finally selects the last item.
                        Setl5(true);
                        CNT_SelectedGUI = 13;
                    }
                    break;
                case "S21_2":
                    // Same layout and two-press wrap through 14 as S11_2, using the _s21 boxes and
                    // the Setl*_s21 methods.
                    if (CNT_SelectedGUI == 0)
                    {
                        CNT_SelectedGUI = 14;
                    }
                    else if (CNT_SelectedGUI == 1)
                    {
                        textBoxMK1_s21.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        textBoxMK2_s21.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else if (CNT_SelectedGUI == 3)
                    {
                        textBoxMK3_s21.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 4)
                    {
                        textBoxMK4_s21.Focus();
                        CNT_SelectedGUI = 3;
                    }
                    else if (CNT_SelectedGUI == 5)
                    {
                        textBoxMK5_s21.Focus();
                        CNT_SelectedGUI = 4;
                    }
                    else if (CNT_SelectedGUI == 6)
                    {
                        textBoxMK6_s21.Focus();
                        CNT_SelectedGUI = 5;
                    }
                    else if (CNT_SelectedGUI == 7)
                    {
                        textBoxMK7_s21.Focus();
                        CNT_SelectedGUI = 6;
                    }
                    else if (CNT_SelectedGUI == 8)
                    {
                        textBoxMK8_s21.Focus();
                        CNT_SelectedGUI = 7;
                    }
                    else if (CNT_SelectedGUI == 9)
                    {
                        Setl0_s21(true);
                        CNT_SelectedGUI = 8;
                    }
                    else if (CNT_SelectedGUI == 10)
                    {
                        Setl1_s21(true);
                        CNT_SelectedGUI = 9;
                    }
                    else if (CNT_SelectedGUI == 11)
                    {
                        Setl2_s21(true);
                        CNT_SelectedGUI = 10;
                    }
                    else if (CNT_SelectedGUI == 12)
                    {
                        Setl3_s21(true);
                        CNT_SelectedGUI = 11;
                    }
                    else if (CNT_SelectedGUI == 13)
                    {
                        Setl4_s21(true);
                        CNT_SelectedGUI = 12;
                    }
                    else if (CNT_SelectedGUI == 14)
                    {
                        Setl5_s21(true);
                        CNT_SelectedGUI = 13;
                    }                    
                    break;
                case "S11_4":
                    // Same two-button toggle for the btnCalS11 / btnNoCalS11 pair, with 0 meaning
                    // btnCalS11 is highlighted.
                    if (CNT_SelectedGUI == 0)
                    {
                        btnCalS11.Image = UnSelected;
                        btnNoCalS11.Image = Selected;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnCalS11.Image = Selected;
                        btnNoCalS11.Image = UnSelected;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_4":
                    // Same toggle for the S21 calibration pair.
                    if (CNT_SelectedGUI == 0)
                    {
                        btnCalS21.Image = UnSelected;
                        btnNoCalS21.Image = Selected;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnCalS21.Image = Selected;
                        btnNoCalS21.Image = UnSelected;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "tabGPS_1":
                    // Counter meaning here: 0 = txtAntenna, 1 = txtOperator, 2 = txtCompany. Up
                    // walks Antenna, Company, Operator and back to Antenna. DownArrFunction walks
                    // the reverse with the same numbers, so the two keys stay consistent on this
                    // tab.
                    if (CNT_SelectedGUI == 0)
                    {
                        txtCompany.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 1)
                    {
                        txtAntenna.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        txtOperator.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    break;
            }
        }

        /// <summary>
        /// Down counterpart of UpArrFunction. It uses the same captions and mostly the same counter
        /// layouts, and on the two-button tabs it toggles exactly as Up does.
        /// </summary>
        private void DownArrFunction()
        {

            Bitmap Selected;
            Bitmap UnSelected;
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            UnSelected = (Bitmap)resources.GetObject("Btnimg");
            Selected = (Bitmap)resources.GetObject("Btnimg_h");
            switch (tabPage.SelectedTab.Text)
            {
                case "S11_0":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnS11_0_A.Image = UnSelected;
                        btnS11_0_B.Image = Selected;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnS11_0_A.Image = Selected;
                        btnS11_0_B.Image = UnSelected;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_0":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnS21_0_A.Image = UnSelected;
                        btnS21_0_B.Image = Selected;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnS21_0_A.Image = Selected;
                        btnS21_0_B.Image = UnSelected;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_1":
                    // Identical to the Up branch for this tab: Start, Stop, Center, Span with
                    // counter 0..3.
                    if (CNT_SelectedGUI == 3)
                    {
                        textBoxFreqStart.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    else if (CNT_SelectedGUI == 0)
                    {
                        textBoxFreqStop.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else if (CNT_SelectedGUI == 1)
                    {
                        textBoxFreqCenter.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        textBoxFreqSpan.Focus();
                        CNT_SelectedGUI = 3;
                    }
                    break;
                case "S21_1":
                    // Trace: 0 focuses Stop and stores 1, 1 gives Center and 2, 2 gives Span and
                    // 3, and 3 wraps to Start and 0. Here the counter is the box index in Start,
                    // Stop, Center, Span order, the same numbering S11_1 uses.
                    if (CNT_SelectedGUI == 1)
                    {
                        textBoxFreqCenter_s21.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 0)
                    {
                        textBoxFreqStop_s21.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        textBoxFreqSpan_s21.Focus();
                        CNT_SelectedGUI = 3;
                    }
                    else if (CNT_SelectedGUI == 3)
                    {
                        textBoxFreqStart_s21.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_2":
                    // The counter k goes to k+1 and selects that item. 0..6 move to MK2..MK8 and
                    // 7..12 call Setl0..Setl5. At 13 it wraps straight to MK1 at 0, in one press,
                    // unlike the two-press wrap of UpArrFunction.
                    if (CNT_SelectedGUI == 0)
                    {
                        textBoxMK2.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else if (CNT_SelectedGUI == 1)
                    {
                        textBoxMK3.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        textBoxMK4.Focus();
                        CNT_SelectedGUI = 3;
                    }
                    else if (CNT_SelectedGUI == 3)
                    {
                        textBoxMK5.Focus();
                        CNT_SelectedGUI = 4;
                    }
                    else if (CNT_SelectedGUI == 4)
                    {
                        textBoxMK6.Focus();
                        CNT_SelectedGUI = 5;
                    }
                    else if (CNT_SelectedGUI == 5)
                    {
                        textBoxMK7.Focus();
                        CNT_SelectedGUI = 6;
                    }
                    else if (CNT_SelectedGUI == 6)
                    {
                        textBoxMK8.Focus();
                        CNT_SelectedGUI = 7;
                    }
                    else if (CNT_SelectedGUI == 7)
                    {
                        Setl0(true);
                        CNT_SelectedGUI = 8;
                    }
                    else if (CNT_SelectedGUI == 8)
                    {
                        Setl1(true);
                        CNT_SelectedGUI = 9;
                    }
                    else if (CNT_SelectedGUI == 9)
                    {
                        Setl2(true);
                        CNT_SelectedGUI = 10;
                    }
                    else if (CNT_SelectedGUI == 10)
                    {
                        Setl3(true);
                        CNT_SelectedGUI = 11;
                    }
                    else if (CNT_SelectedGUI == 11)
                    {
                        Setl4(true);
                        CNT_SelectedGUI = 12;
                    }
                    else if (CNT_SelectedGUI == 12)
                    {
                        Setl5(true);
                        CNT_SelectedGUI = 13;
                    }
                    else if (CNT_SelectedGUI == 13)
                    {
                        textBoxMK1.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_2":
                    // Same step-forward layout for the _s21 marker controls; 13 wraps to
                    // textBoxMK1_s21 with the counter at 0.
                    if (CNT_SelectedGUI == 0)
                    {
                        textBoxMK2_s21.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else if (CNT_SelectedGUI == 1)
                    {
                        textBoxMK3_s21.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        textBoxMK4_s21.Focus();
                        CNT_SelectedGUI = 3;
                    }
                    else if (CNT_SelectedGUI == 3)
                    {
                        textBoxMK5_s21.Focus();
                        CNT_SelectedGUI = 4;
                    }
                    else if (CNT_SelectedGUI == 4)
                    {
                        textBoxMK6_s21.Focus();
                        CNT_SelectedGUI = 5;
                    }
                    else if (CNT_SelectedGUI == 5)
                    {
                        textBoxMK7_s21.Focus();
                        CNT_SelectedGUI = 6;
                    }
                    else if (CNT_SelectedGUI == 6)
                    {
                        textBoxMK8_s21.Focus();
                        CNT_SelectedGUI = 7;
                    }
                    else if (CNT_SelectedGUI == 7)
                    {
                        Setl0_s21(true);
                        CNT_SelectedGUI = 8;
                    }
                    else if (CNT_SelectedGUI == 8)
                    {
                        Setl1_s21(true);
                        CNT_SelectedGUI = 9;
                    }
                    else if (CNT_SelectedGUI == 9)
                    {
                        Setl2_s21(true);
                        CNT_SelectedGUI = 10;
                    }
                    else if (CNT_SelectedGUI == 10)
                    {
                        Setl3_s21(true);
                        CNT_SelectedGUI = 11;
                    }
                    else if (CNT_SelectedGUI == 11)
                    {
                        Setl4_s21(true);
                        CNT_SelectedGUI = 12;
                    }
                    else if (CNT_SelectedGUI == 12)
                    {
                        Setl5_s21(true);
                        CNT_SelectedGUI = 13;
                    }
                    else if (CNT_SelectedGUI == 13)
                    {
                        textBoxMK1_s21.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S11_4":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnCalS11.Image = UnSelected;
                        btnNoCalS11.Image = Selected;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnCalS11.Image = Selected;
                        btnNoCalS11.Image = UnSelected;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_4":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnCalS21.Image = UnSelected;
                        btnNoCalS21.Image = Selected;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnCalS21.Image = Selected;
                        btnNoCalS21.Image = UnSelected;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "tabGPS_1":
                    // Reverse of the Up cycle with the same numbering: Antenna (0) to Operator
                    // (1), then Company (2), then back to Antenna.
                    if (CNT_SelectedGUI == 0)
                    {
                        txtOperator.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else if (CNT_SelectedGUI == 1)
                    {
                        txtCompany.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else if (CNT_SelectedGUI == 2)
                    {
                        txtAntenna.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs when the user changes tab. Entering a frequency tab fills its empty Start and Stop
        /// boxes from the other measurement's boxes, so limits typed on one are offered on the
        /// other. A box that already has text is never overwritten. Entering a marker tab re-runs
        /// its initialisation on every visit, not just the first. This handler leaves
        /// CNT_SelectedGUI as it is.
        /// </summary>
        private void tabPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabPage.SelectedTab == tabS11_1)
            {
                // Example: S11 Start is empty and S21 Start reads "100", so S11 Start becomes
                // "100"; if S11 Start already reads "50" it stays "50". Only Start and Stop are
                // copied, never Center or Span.
                if ((textBoxFreqStart.Text == "") && (textBoxFreqStart_s21.Text != ""))
                {
                    textBoxFreqStart.Text = textBoxFreqStart_s21.Text;
                }
                if ((textBoxFreqStop.Text == "") && (textBoxFreqStop_s21.Text != ""))
                {
                    textBoxFreqStop.Text = textBoxFreqStop_s21.Text;
                }
            }
            if (tabPage.SelectedTab == tabS11_2)
            {
                InitializeS11_2();
            }
            if (tabPage.SelectedTab == tabS21_1)
            {
                // Mirror of the S11 case: the S21 boxes take the S11 values only where the S21 box
                // is empty and the S11 box is not.
                if ((textBoxFreqStart_s21.Text == "") && (textBoxFreqStart.Text != ""))
                {
                    textBoxFreqStart_s21.Text = textBoxFreqStart.Text;
                }
                if ((textBoxFreqStop_s21.Text == "") && (textBoxFreqStop.Text != ""))
                {
                    textBoxFreqStop_s21.Text = textBoxFreqStop.Text;
                }
            }
            if (tabPage.SelectedTab == tabS21_2)
            {
                InitializeS21_2();
            }
            // Every time this tab is entered, the four step buttons go back to "done_off", the done
            // label hides and CALS11_step goes to 0. Leaving the tab and returning restarts the
            // calibration sequence.
            if (tabPage.SelectedTab == CALS11)
            {
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
                btn_calS11_1.Image = (Bitmap)resources.GetObject("done_off");
                btn_calS11_2.Image = (Bitmap)resources.GetObject("done_off");
                btn_calS11_3.Image = (Bitmap)resources.GetObject("done_off");
                btn_calS11_4.Image = (Bitmap)resources.GetObject("done_off");
                // The picture is reset together with the step buttons, so the sequence display
                // matches CALS11_step being 0.
                imageCalS11.Image = (Bitmap)resources.GetObject("open1");
                lbl_CalS11Done.Visible = false;
                CALS11_step = 0;
            }
        }

        /// <summary>
        /// Resolves the machine's own host name and returns the first IPv4 address in the list as
        /// text; IPv6 entries are skipped. With no IPv4 address the result is the empty string.
        /// Dns.GetHostEntry throws a SocketException if the name cannot be resolved, and this
        /// method does not catch it.
        /// </summary>
        public String LocalIPAddress()
        {
            IPHostEntry host;
            String localIP = "";
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                    break;
                }
            }
            return localIP;
        }
        /// <summary>
        /// BeginConnect requires a callback, but OpenTcpConn waits on the wait handle and calls
        /// EndConnect itself, so no work is done here.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            // for Callback Fuction
        }
        /// <summary>
        /// Opens a new TcpClient to IP:Port and waits at most 5 seconds. On success it returns 0,
        /// with EprasStream ready and ConnectVNA true. It returns -1 on timeout or when EndConnect
        /// or GetStream throws, and ConnectVNA is not set on those paths. A Port that is not a
        /// decimal integer makes Convert.ToInt32 throw before any connection is tried, and that
        /// exception reaches the caller.
        /// </summary>
        private int OpenTcpConn(String IP, string Port)
        {
            int res = 0;

            string strIP = IP;
            int intPort = System.Convert.ToInt32(Port);
            EprasClient = new TcpClient();

            // attempt connection with 5 seconds timeout
            var result = EprasClient.BeginConnect(strIP, intPort, ConnectCallback, EprasClient);
            var success = result.AsyncWaitHandle;
            try
            {
                // WaitOne returns false when 5 seconds pass without the connect completing; the
                // client is closed and -1 returned. The return sits inside try, so the finally
                // still closes the wait handle on this path.
                if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(5)))
            {
                EprasClient.Close();
                // The timeout message goes only to console output, not to labelErr or labelINFO.
                System.Console.WriteLine("Communication Error\nCheck connections and restart the software\n");
                return -1;
            }
                // EndConnect rethrows any connection error, such as a refused or unreachable host.
                // That error lands in the catch and gives -1.
                EprasClient.EndConnect(result);
                this.EprasStream = this.EprasClient.GetStream();
                // NetworkStream.ReadTimeout is in milliseconds. A Read in RecvTcpBuffer that waits
                // longer throws, and RecvTcpBuffer turns that into ErrTCPString.
                this.EprasStream.ReadTimeout = CONSTTimeout;
                ConnectVNA = true;
            }
            catch (Exception)
            {
                res = -1;
            }
            finally { success.Close(); }
            return res;
        }
        /// <summary>
        /// Clears RunTCPTread, then closes the stream before the client, and finally clears
        /// ConnectVNA. Any exception is ignored, and the steps after the one that threw do not run.
        /// </summary>
        public void CloseConn()
        {
// Disconnect EPRAS
            try
            {
                RunTCPTread = false;
                this.EprasStream.Close();
                this.EprasClient.Close();
                ConnectVNA = false;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Sends data as ASCII bytes exactly as given and adds no terminator, so the caller's
        /// string must already hold any the instrument expects. Returns 0 once the bytes are
        /// written, -2 without touching the stream when ConnectVNA is false, and -1 if Write
        /// throws. Characters outside ASCII are sent as '?' by the ASCII encoder.
        /// </summary>
        private int SendWrCommand(string data)
        {
            // Send Command to EPRAS
            int intRes = 0;
            byte[] buffer = ASCIIEncoding.ASCII.GetBytes(data);

            // The check reads only the flag set by OpenTcpConn and cleared by CloseConn, not the
            // socket's own state.
            if (!ConnectVNA)
            {
                // VNA is not connectted
                intRes = -2;
            }
            else
            try
            {
                this.EprasStream.Write(buffer, 0, buffer.Length);
            }
            catch (Exception)
            {
                intRes = -1;
            }
            return intRes;
        }
        /// <summary>
        /// Reads one reply from EprasStream and returns it as text. It returns ErrTCPString when
        /// not connected, when the stream cannot read, when a Read throws (including ReadTimeout
        /// expiry) or when the length check fails. Callers tell failure from data by comparing the
        /// result with ErrTCPString.
        /// </summary>
        private string RecvTcpBuffer(Int32 readNByte)
        {
            // Each Read takes at most 5000 bytes; longer replies are gathered over several passes
            // of the loop.
            Byte[] data = new Byte[5000];
            // String to store the response ASCII representation.
            StringBuilder response = new StringBuilder();
            int DatSize = 0;
            String REsultStr;

            if (!ConnectVNA)
            {
                REsultStr = ErrTCPString;
            }
            else
            {
                try
                {
                    if (this.EprasStream.CanRead)
                    {
                        // The first Read blocks until bytes arrive or ReadTimeout elapses. The
                        // loop goes on while more bytes are waiting or, for a reply of known
                        // length, until that many have come (a reply may arrive split). If the
                        // peer has closed, Read returns 0 and the loop ends.
                        do
                        {
// Block the Information
                            DatSize = this.EprasStream.Read(data, 0, data.Length);
                            // ASCII decoding yields one char per byte, so response.Length counts
                            // the bytes received and can be compared with readNByte.
                            response.AppendFormat("{0}", Encoding.ASCII.GetString(data, 0, DatSize));
                        }
                        while (this.EprasStream.DataAvailable || (DatSize > 0 && response.Length < readNByte));
                        REsultStr = response.ToString();
                        // readNByte 0 accepts a reply of any length; otherwise the whole reply
                        // must have exactly readNByte bytes.
                        if ((readNByte != 0) && (readNByte != response.Length))
                        {
                            // Example with readNByte 10 and a reply arriving as 6 then 4 bytes.
                            // After the first Read, 6 < 10 keeps the loop going. The second Read
                            // brings the total to 10, the loop ends and the check passes. If 12
                            // bytes arrive, the loop stops at 12 and the mismatch returns
                            // ErrTCPString.
                            REsultStr = ErrTCPString;
                        }
                    }
                    else
                    {
                        REsultStr = ErrTCPString;
                    }
                }
                catch (Exception)
                {
                    // A Read that passes ReadTimeout throws an IOException, so a silent instrument
                    // ends up here rather than blocking forever.
                    REsultStr = ErrTCPString;
                }
            }
            return REsultStr;
        }
        /// <summary>
        /// Shows str in labelINFO. From a worker thread it re-enters itself on the UI thread
        /// through Invoke, which blocks the caller until the label has been set. On the UI thread
        /// it writes the label directly.
        /// </summary>
        private void SetTxtInfoCb(String str, bool vis)
        {
            if (this.InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(SetTxtInfoCb);
                try
                {
                    this.Invoke(d, new object[] { str, vis });
                }
                // In case of handle is already disposed and doesn't exist, Invoke will raise ObjectDisposedExcepion.  
                catch (Exception)
                { }
            }
            else
            {
                labelINFO.Text = str;
            }
        }
        /// <summary>
        /// Same marshalling as SetTxtInfoCb, but for labelErr, whose Visible state also follows
        /// vis. Refresh repaints the label at once, so the message appears before the UI thread
        /// returns to its message loop.
        /// </summary>
        private void SetErrorCb(String str, bool vis)
        {
            if (this.InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(SetErrorCb);
                try
                {
                    this.Invoke(d, new object[] { str, vis });
                }
                // In case of handle is already disposed and doesn't exist, Invoke will raise ObjectDisposedExcepion.  
                catch (Exception)
                { }
            }
            else
            {
                labelErr.Text = str;
                labelErr.Visible = vis;
                labelErr.Refresh();
            }
        }
    }
}
