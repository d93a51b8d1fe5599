/*
 * Drives a form's key-driven navigation between controls, its tab-change side effects, a TCP link
 * to a remote device, cross-thread label updates, settings storage and the on-screen keyboard.
 * UpArrFunction and DownArrFunction move a selection through the controls of the visible tab,
 * keyed on the tab's Text, and keep the position in the shared counter CNT_SelectedGUI.
 * SolsafenRoutine loops until RunTCPTread is cleared, which CloseConn does. In that loop, state 0
 * connects through OpenTcpConn and reads four identity replies, state 1 waits for commands queued
 * in the cmd_out ring, and state 2 sends each one with SendWrCommand and reads its reply with
 * RecvTcpBuffer. The loop reaches controls only through the Invoke-based helpers such as
 * SetErrorCb, SetLblText and SetBtnText. SwSettingsLoad falls back to saving into SettingFilePath,
 * so CheckSettingsDirectory has to have set that path first.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

namespace VectorAssistant
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Moves the selection one step on the tab whose Text matches a case label, and updates
        /// CNT_SelectedGUI to the new position. On two-button tabs a step swaps which button shows
        /// Btnimg_h. On list tabs it focuses the next control. A tab whose Text matches no case is
        /// left unchanged. CNT_SelectedGUI is one field shared by every tab, and nothing in this
        /// file resets it when the tab changes, so a new tab starts from whatever value the last
        /// tab left.
        /// </summary>
        void UpArrFunction()
        {
            Bitmap img1, img1_h;
            // The resource manager is built and both bitmaps are fetched again on every key press.
            // The two lookups return the plain (Btnimg) and the _h (Btnimg_h) button images.
            System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            img1 = ((System.Drawing.Bitmap)(resourceManager.GetObject("Btnimg")));
            img1_h = ((System.Drawing.Bitmap)(resourceManager.GetObject("Btnimg_h")));

            // The case labels are compared with the tab's visible Text, so renaming a tab's
            // caption stops its navigation from working.
            switch (tabPage.SelectedTab.Text)
            {
                // On a two-button tab, up and down both just swap the images, since there are only
                // two positions. From 0, A gets Btnimg, B gets Btnimg_h and the counter becomes 1.
                // Any other value swaps them back and sets it to 0.
                case "S11_0":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnS11_0_A.Image = img1;
                        btnS11_0_B.Image = img1_h;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnS11_0_A.Image = img1_h;
                        btnS11_0_B.Image = img1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_0":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnS21_0_A.Image = img1;
                        btnS21_0_B.Image = img1_h;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnS21_0_A.Image = img1_h;
                        btnS21_0_B.Image = img1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                // After each branch, the counter holds the index of the box it just focused: 0
                // Start, 1 Stop, 2 Center, 3 Span. Each press therefore moves to the next box in
                // that order, and 3 wraps to Start. A value above 3 left over from another tab
                // matches no branch, so nothing happens.
                case "S11_1":
                    if (CNT_SelectedGUI == 3)
                    {
                        textBoxFreqStart.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    else
                        if (CNT_SelectedGUI == 0)
                        {
                            textBoxFreqStop.Focus();
                            CNT_SelectedGUI = 1;
                        }
                        else
                            if (CNT_SelectedGUI == 1)
                            {
                                textBoxFreqCenter.Focus();
                                CNT_SelectedGUI = 2;
                            }
                            else
                                if (CNT_SelectedGUI == 2)
                                {
                                    textBoxFreqSpan.Focus();
                                    CNT_SelectedGUI = 3;
                                }
                    break;
                // Traced from 0, repeated presses focus Stop (counter 3), Center (2), Span (1),
                // then Start (0), and the cycle repeats. Here the counter values are not the same
                // as the box order used on S11_1.
                case "S21_1":
                    if (CNT_SelectedGUI == 1)
                    {
                        textBoxFreqStart_s21.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    else
                        if (CNT_SelectedGUI == 0)
                        {
                            textBoxFreqStop_s21.Focus();
                            CNT_SelectedGUI = 3;
                        }
                        else
                            if (CNT_SelectedGUI == 3)
                            {
                                textBoxFreqCenter_s21.Focus();
                                CNT_SelectedGUI = 2;
                            }
                            else
                                if (CNT_SelectedGUI == 2)
                                {
                                    textBoxFreqSpan_s21.Focus();
                                    CNT_SelectedGUI = 1;
                                }
                    break;
                // Positions 0 to 7 stand for textBoxMK1 to textBoxMK8 and positions 8 to 13 for
                // Setl0 to Setl5. Up from position k selects item k-1. For example, counter 5
                // focuses textBoxMK5 and leaves 4.
                case "S11_2":
                    // From 0 the counter jumps to 14 without moving focus. Only the next press
                    // reaches a branch, selects Setl5 and leaves 13, so wrapping past the top
                    // takes two presses.
                    if (CNT_SelectedGUI == 0)
                    { CNT_SelectedGUI = 14; }
                    else
                        if (CNT_SelectedGUI == 1)
                        {
                            textBoxMK1.Focus();
                            CNT_SelectedGUI = 0;
                        }
                        else
                            if (CNT_SelectedGUI == 2)
                            {
                                textBoxMK2.Focus();
                                CNT_SelectedGUI = 1;
                            }
                            else
                                if (CNT_SelectedGUI == 3)
                                {
                                    textBoxMK3.Focus();
                                    CNT_SelectedGUI = 2;
                                }
                                else
                                    if (CNT_SelectedGUI == 4)
                                    {
                                        textBoxMK4.Focus();
                                        CNT_SelectedGUI = 3;
                                    }
                                    else
                                        if (CNT_SelectedGUI == 5)
                                        {
                                            textBoxMK5.Focus();
                                            CNT_SelectedGUI = 4;
                                        }
                                        else
                                            if (CNT_SelectedGUI == 6)
                                            {
                                                textBoxMK6.Focus();
                                                CNT_SelectedGUI = 5;
                                            }
                                            else
                                                if (CNT_SelectedGUI == 7)
                                                {
                                                    textBoxMK7.Focus();
                                                    CNT_SelectedGUI = 6;
                                                }
                                                else
                                                    if (CNT_SelectedGUI == 8)
                                                    {
                                                        textBoxMK8.Focus();
                                                        CNT_SelectedGUI = 7;
                                                    }
                                                    else
                                                        if (CNT_SelectedGUI == 9)
                                                        {
                                                            // The last six positions are selected by calling
                                                            // Setl0 to Setl5 with true rather than Focus.
                                                            Setl0(true);
                                                            CNT_SelectedGUI = 8;
                                                        }
                                                        else
                                                            if (CNT_SelectedGUI == 10)
                                                            {
                                                                Setl1(true);
                                                                CNT_SelectedGUI = 9;
                                                            }
                                                            else
                                                                if (CNT_SelectedGUI == 11)
                                                                {
                                                                    Setl2(true);
                                                                    CNT_SelectedGUI = 10;
                                                                }
                                                                else
                                                                    if (CNT_SelectedGUI == 12)
                                                                    {
                                                                        Setl3(true);
                                                                        CNT_SelectedGUI = 11;
                                                                    }
                                                                    else
                                                                        if (CNT_SelectedGUI == 13)
                                                                        {
                                                                            Setl4(true);
                                                                            CNT_SelectedGUI = 12;
                                                                        }
                                                                        else
                                                                            if (CNT_SelectedGUI == 14)
                                                                            {
                                                                                Setl5(true);
                                                                                CNT_SelectedGUI = 13;
                                                                            }

                    break;

                // Same position scheme as S11_2, using the _s21 text boxes and the Setl*_s21
                // methods.
                case "S21_2":
                    if (CNT_SelectedGUI == 0)
                    { CNT_SelectedGUI = 14; }
                    else
                        if (CNT_SelectedGUI == 1)
                        {
                            textBoxMK1_s21.Focus();
                            CNT_SelectedGUI = 0;
                        }
                        else
                            if (CNT_SelectedGUI == 2)
                            {
                                textBoxMK2_s21.Focus();
                                CNT_SelectedGUI = 1;
                            }
                            else
                                if (CNT_SelectedGUI == 3)
                                {
                                    textBoxMK3_s21.Focus();
                                    CNT_SelectedGUI = 2;
                                }
                                else
                                    if (CNT_SelectedGUI == 4)
                                    {
                                        textBoxMK4_s21.Focus();
                                        CNT_SelectedGUI = 3;
                                    }
                                    else
                                        if (CNT_SelectedGUI == 5)
                                        {
                                            textBoxMK5_s21.Focus();
                                            CNT_SelectedGUI = 4;
                                        }
                                        else
                                            if (CNT_SelectedGUI == 6)
                                            {
                                                textBoxMK6_s21.Focus();
                                                CNT_SelectedGUI = 5;
                                            }
                                            else
                                                if (CNT_SelectedGUI == 7)
                                                {
                                                    textBoxMK7_s21.Focus();
                                                    CNT_SelectedGUI = 6;
                                                }
                                                else
                                                    if (CNT_SelectedGUI == 8)
                                                    {
                                                        textBoxMK8_s21.Focus();
                                                        CNT_SelectedGUI = 7;
                                                    }
                                                    else
                                                        if (CNT_SelectedGUI == 9)
                                                        {
                                                            Setl0_s21(true);
                                                            CNT_SelectedGUI = 8;
                                                        }
                                                        else
                                                            if (CNT_SelectedGUI == 10)
                                                            {
                                                                Setl1_s21(true);
                                                                CNT_SelectedGUI = 9;
                                                            }
                                                            else
                                                                if (CNT_SelectedGUI == 11)
                                                                {
                                                                    Setl2_s21(true);
                                                                    CNT_SelectedGUI = 10;
                                                                }
                                                                else
                                                                    if (CNT_SelectedGUI == 12)
                                                                    {
                                                                        Setl3_s21(true);
                                                                        CNT_SelectedGUI = 11;
                                                                    }
                                                                    else
                                                                        if (CNT_SelectedGUI == 13)
                                                                        {
                                                                            Setl4_s21(true);
                                                                            CNT_SelectedGUI = 12;
                                                                        }
                                                                        else
                                                                            if (CNT_SelectedGUI == 14)
                                                                            {
                                                                                Setl5_s21(true);
                                                                                CNT_SelectedGUI = 13;
                                                                            }

                    break;

                // Same two-image swap as S11_0, applied to the btnCalS11 and btnNoCalS11 pair.
                case "S11_4":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnCalS11.Image = img1;
                        btnNoCalS11.Image = img1_h;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnCalS11.Image = img1_h;
                        btnNoCalS11.Image = img1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_4":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnCalS21.Image = img1;
                        btnNoCalS21.Image = img1_h;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnCalS21.Image = img1_h;
                        btnNoCalS21.Image = img1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves the selection the other way on the same tabs as UpArrFunction, with the same
        /// shared counter. The two-button tabs and S11_1 behave exactly as on an up press, because
        /// each has only a forward cycle.
        /// </summary>
        void DownArrFunction()
        {
            Bitmap img1, img1_h;
            System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
            img1 = ((System.Drawing.Bitmap)(resourceManager.GetObject("Btnimg")));
            img1_h = ((System.Drawing.Bitmap)(resourceManager.GetObject("Btnimg_h")));

            switch (tabPage.SelectedTab.Text)
            {
                case "S11_0":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnS11_0_A.Image = img1;
                        btnS11_0_B.Image = img1_h;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnS11_0_A.Image = img1_h;
                        btnS11_0_B.Image = img1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_0":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnS21_0_A.Image = img1;
                        btnS21_0_B.Image = img1_h;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnS21_0_A.Image = img1_h;
                        btnS21_0_B.Image = img1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                // Identical to the S11_1 branch in UpArrFunction: the counter names the focused
                // box (0 Start, 1 Stop, 2 Center, 3 Span) and each press advances one box.
                case "S11_1":
                    if (CNT_SelectedGUI == 3)
                    {
                        textBoxFreqStart.Focus();
                        CNT_SelectedGUI = 0;
                    }
                    else
                        if (CNT_SelectedGUI == 0)
                        {
                            textBoxFreqStop.Focus();
                            CNT_SelectedGUI = 1;
                        }
                        else
                            if (CNT_SelectedGUI == 1)
                            {
                                textBoxFreqCenter.Focus();
                                CNT_SelectedGUI = 2;
                            }
                            else
                                if (CNT_SelectedGUI == 2)
                                {
                                    textBoxFreqSpan.Focus();
                                    CNT_SelectedGUI = 3;
                                }
                    break;
                // Traced from 0: Start (counter 1), Stop (2), Center (3), Span (0), then back to
                // Start. This counter mapping differs from the one UpArrFunction uses on S21_1.
                case "S21_1":
                    if (CNT_SelectedGUI == 1)
                    {
                        textBoxFreqStop_s21.Focus();
                        CNT_SelectedGUI = 2;
                    }
                    else
                        if (CNT_SelectedGUI == 0)
                        {
                            textBoxFreqStart_s21.Focus();
                            CNT_SelectedGUI = 1;
                        }
                        else
                            if (CNT_SelectedGUI == 2)
                            {
                                textBoxFreqCenter_s21.Focus();
                                CNT_SelectedGUI = 3;
                            }
                            else
                                if (CNT_SelectedGUI == 3)
                                {
                                    textBoxFreqSpan_s21.Focus();
                                    CNT_SelectedGUI = 0;
                                }
                    break;
                // Down from position k selects item k+1 with the same numbering as UpArrFunction.
                // For example, 6 focuses textBoxMK8 and leaves 7, and 7 calls Setl0 and leaves 8.
                case "S11_2":
                    if (CNT_SelectedGUI == 0)
                    {
                        textBoxMK2.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else
                        if (CNT_SelectedGUI == 1)
                        {
                            textBoxMK3.Focus();
                            CNT_SelectedGUI = 2;
                        }
                        else
                            if (CNT_SelectedGUI == 2)
                            {
                                textBoxMK4.Focus();
                                CNT_SelectedGUI = 3;
                            }
                            else
                                if (CNT_SelectedGUI == 3)
                                {
                                    textBoxMK5.Focus();
                                    CNT_SelectedGUI = 4;
                                }
                                else
                                    if (CNT_SelectedGUI == 4)
                                    {
                                        textBoxMK6.Focus();
                                        CNT_SelectedGUI = 5;
                                    }
                                    else
                                        if (CNT_SelectedGUI == 5)
                                        {
                                            textBoxMK7.Focus();
                                            CNT_SelectedGUI = 6;
                                        }
                                        else
                                            if (CNT_SelectedGUI == 6)
                                            {
                                                textBoxMK8.Focus();
                                                CNT_SelectedGUI = 7;
                                            }
                                            else
                                                if (CNT_SelectedGUI == 7)
                                                {
                                                    Setl0(true);
                                                    CNT_SelectedGUI = 8;
                                                }
                                                else
                                                    if (CNT_SelectedGUI == 8)
                                                    {
                                                        Setl1(true);
                                                        CNT_SelectedGUI = 9;
                                                    }
                                                    else
                                                        if (CNT_SelectedGUI == 9)
                                                        {
                                                            Setl2(true);
                                                            CNT_SelectedGUI = 10;
                                                        }
                                                        else
                                                            if (CNT_SelectedGUI == 10)
                                                            {
                                                                Setl3(true);
                                                                CNT_SelectedGUI = 11;
                                                            }
                                                            else
                                                                if (CNT_SelectedGUI == 11)
                                                                {
                                                                    Setl4(true);
                                                                    CNT_SelectedGUI = 12;
                                                                }
                                                                else
                                                                    if (CNT_SelectedGUI == 12)
                                                                    {
                                                                        Setl5(true);
                                                                        CNT_SelectedGUI = 13;
                                                                    }
                                                                    else
                                                                        if (CNT_SelectedGUI == 13)
                                                                        {
                                                                            textBoxMK1.Focus();
                                                                            CNT_SelectedGUI = 0;
                                                                        }
                    break;
                // Same downward walk as S11_2, using the _s21 text boxes and the Setl*_s21
                // methods.
                case "S21_2":
                    if (CNT_SelectedGUI == 0)
                    {
                        textBoxMK2_s21.Focus();
                        CNT_SelectedGUI = 1;
                    }
                    else
                        if (CNT_SelectedGUI == 1)
                        {
                            textBoxMK3_s21.Focus();
                            CNT_SelectedGUI = 2;
                        }
                        else
                            if (CNT_SelectedGUI == 2)
                            {
                                textBoxMK4_s21.Focus();
                                CNT_SelectedGUI = 3;
                            }
                            else
                                if (CNT_SelectedGUI == 3)
                                {
                                    textBoxMK5_s21.Focus();
                                    CNT_SelectedGUI = 4;
                                }
                                else
                                    if (CNT_SelectedGUI == 4)
                                    {
                                        textBoxMK6_s21.Focus();
                                        CNT_SelectedGUI = 5;
                                    }
                                    else
                                        if (CNT_SelectedGUI == 5)
                                        {
                                            textBoxMK7_s21.Focus();
                                            CNT_SelectedGUI = 6;
                                        }
                                        else
                                            if (CNT_SelectedGUI == 6)
                                            {
                                                textBoxMK8_s21.Focus();
                                                CNT_SelectedGUI = 7;
                                            }
                                            else
                                                if (CNT_SelectedGUI == 7)
                                                {
                                                    Setl0_s21(true);
                                                    CNT_SelectedGUI = 8;
                                                }
                                                else
                                                    if (CNT_SelectedGUI == 8)
                                                    {
                                                        Setl1_s21(true);
                                                        CNT_SelectedGUI = 9;
                                                    }
                                                    else
                                                        if (CNT_SelectedGUI == 9)
                                                        {
                                                            Setl2_s21(true);
                                                            CNT_SelectedGUI = 10;
                                                        }
                                                        else
                                                            if (CNT_SelectedGUI == 10)
                                                            {
                                                                Setl3_s21(true);
                                                                CNT_SelectedGUI = 11;
                                                            }
                                                            else
                                                                if (CNT_SelectedGUI == 11)
                                                                {
                                                                    Setl4_s21(true);
                                                                    CNT_SelectedGUI = 12;
                                                                }
                                                                else
                                                                    if (CNT_SelectedGUI == 12)
                                                                    {
                                                                        Setl5_s21(true);
                                                                        CNT_SelectedGUI = 13;
                                                                    }
                                                                    else
                                                                        if (CNT_SelectedGUI == 13)
                                                                        {
                                                                            textBoxMK1_s21.Focus();
                                                                            CNT_SelectedGUI = 0;
                                                                        }
                    break;
                // Same two-image swap as on an up press, for the calibrate and no-calibrate
                // buttons.
                case "S11_4":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnCalS11.Image = img1;
                        btnNoCalS11.Image = img1_h;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnCalS11.Image = img1_h;
                        btnNoCalS11.Image = img1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
                case "S21_4":
                    if (CNT_SelectedGUI == 0)
                    {
                        btnCalS21.Image = img1;
                        btnNoCalS21.Image = img1_h;
                        CNT_SelectedGUI = 1;
                    }
                    else
                    {
                        btnCalS21.Image = img1_h;
                        btnNoCalS21.Image = img1;
                        CNT_SelectedGUI = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs when the visible tab changes, and prepares only the tab being entered. The ifs are
        /// not exclusive, but a tab matches at most one of them.
        /// </summary>
        void tabPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabPage.SelectedTab == tabS11_1)
            {
                // Frequency limits are shared one way at a time: an empty start or stop box on
                // this tab takes the value from the S21 tab. A box that already has text is never
                // overwritten.
                if ((textBoxFreqStart.Text ==  "") && (textBoxFreqStart_s21.Text != ""))
                    textBoxFreqStart.Text = textBoxFreqStart_s21.Text;
                if ((textBoxFreqStop.Text ==  "") && (textBoxFreqStop_s21.Text != ""))
                    textBoxFreqStop.Text = textBoxFreqStop_s21.Text;
            }
            if (tabPage.SelectedTab == tabS11_2)
            {
                // Each marker tab is rebuilt through its Initialize method every time it is
                // entered.
                InitializeS11_2();
            }
            if (tabPage.SelectedTab == tabS21_1)
            {
                // Mirror of the S11 copy: empty S21 start or stop boxes take the S11 values.
                if ((textBoxFreqStart_s21.Text == "") && (textBoxFreqStart.Text != ""))
                    textBoxFreqStart_s21.Text = textBoxFreqStart.Text;
                if ((textBoxFreqStop_s21.Text == "") && (textBoxFreqStop.Text != ""))
                    textBoxFreqStop_s21.Text = textBoxFreqStop.Text;

            }
            if (tabPage.SelectedTab == tabS21_2)
            {
                InitializeS21_2();
            }
            // Entering this tab restarts the S11 calibration. All four step buttons get the
            // done_off image and the done label is hidden.
            if (tabPage.SelectedTab == CALS11_1)
            {
                Bitmap imgcal_off;
                System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("VectorAssistant.Resource1", System.Reflection.Assembly.GetExecutingAssembly());
                imgcal_off = ((System.Drawing.Bitmap)(resourceManager.GetObject("done_off")));
                btn_calS11_1.Image = imgcal_off;
                btn_calS11_2.Image = imgcal_off;
                btn_calS11_3.Image = imgcal_off;
                btn_calS11_4.Image = imgcal_off;
                lbl_CalS11Done.Visible = false;
                // SolsafenRoutine counts confirmed steps up from this value, so resetting it makes
                // the next confirmation reveal step B again.
                CALS11_step = 0;
            }
        }

        /// <summary>
        /// Returns the first IPv4 address that DNS gives for this machine's host name. If only IPv6
        /// addresses are listed, it returns an empty string.
        /// </summary>
        public string LocalIPAddress()
        {
            IPHostEntry host;
            string localIP = "";
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                // Only InterNetwork (IPv4) entries are accepted, and the loop stops at the first
                // one, so the order of AddressList decides the result.
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                    break;
                }
            }
            return localIP;
        }

        /// <summary>
        /// Completion is waited for through AsyncWaitHandle in OpenTcpConn, so nothing is done
        /// here.
        /// </summary>
        void ConnectCallback(IAsyncResult ar)
        {
        }

        /// <summary>
        /// Connects with a five-second limit. It returns 0 on success and -1 on timeout or on an
        /// error inside the try. On success it sets SolsafenStream and ConnectVNA, which both
        /// SendWrCommand and RecvTcpBuffer check or use.
        /// </summary>
        int OpenTcpConn(string IP, string Port)
        {
            int statconn = 0;
            // This conversion runs before the try, so a non-numeric or out-of-range Port throws to
            // the caller instead of returning -1.
            int portNumber = Convert.ToInt32(Port);

            // A new TcpClient is created on every call and replaces the previous one in
            // SolsafenClient.
            SolsafenClient = new TcpClient();
            IAsyncResult connResult = SolsafenClient.BeginConnect(IP, portNumber, new AsyncCallback(ConnectCallback), SolsafenClient);
            System.Threading.WaitHandle waitHandle = connResult.AsyncWaitHandle;
            try
            {
                // Give the instrument five seconds to accept the connection
                if (!waitHandle.WaitOne(TimeSpan.FromSeconds(5), false))
                {
                    // On timeout the client is closed and -1 is returned. The finally block still
                    // runs and closes the wait handle.
                    SolsafenClient.Close();
                    Console.WriteLine("Communication Error\nCheck connections and restart the software\n");
                    return -1;
                }
                // EndConnect throws if the connection failed, for example when it was refused. The
                // catch then turns that into -1, and ConnectVNA stays unchanged.
                SolsafenClient.EndConnect(connResult);
                SolsafenStream = SolsafenClient.GetStream();
                // Reads on the stream throw once CONSTTimeout milliseconds pass without data.
                // RecvTcpBuffer then reports ErrTCPString.
                SolsafenStream.ReadTimeout = CONSTTimeout;
                ConnectVNA = true;
            }
            catch
            {
                statconn = -1;
            }
            finally
            {
                waitHandle.Close();
            }
            return statconn;
        }

        /// <summary>
        /// Stops the worker loop and closes the link. Exceptions are swallowed, so an error partway
        /// through skips the remaining steps. For example, if SolsafenStream is still null, both
        /// the client close and ConnectVNA = false are skipped.
        /// </summary>
        public void CloseConn()
        {
            try
            {
                // Cleared first, so SolsafenRoutine leaves its while loop at its next check
                // instead of opening a new connection.
                RunTCPTread = false;
                SolsafenStream.Close();
                SolsafenClient.Close();
                ConnectVNA = false;
            }
            catch
            {
            };
        }

        /// <summary>
        /// Writes the command text to the stream. It returns 0 on success, -2 when ConnectVNA is
        /// false (nothing is sent), and -1 when the write throws. No terminator is added, so the
        /// caller supplies the full command, such as "SN0;".
        /// </summary>
        int SendWrCommand(string data)
        {
            int statv = 0;
            // ASCII encoding turns each character outside 0 to 127 into '?', one byte per
            // character.
            byte[] sendBytes = Encoding.ASCII.GetBytes(data);

            if (ConnectVNA == false)
            { statv = -2; }
            else
            {
                try
                {
                    SolsafenStream.Write(sendBytes, 0, sendBytes.Length);
                }
                catch
                {
                    statv = -1;
                }
            }
            return statv;
        }

        /// <summary>
        /// Reads whatever the device has sent and returns it as ASCII text, or ErrTCPString when
        /// not connected, when the stream cannot read, on a timeout or other exception, or when the
        /// length check fails. readNByte of 0 disables that check.
        /// </summary>
        string RecvTcpBuffer(int readNByte)
        {
            // Each Read call fills at most 5000 bytes. Longer replies arrive over several passes
            // of the loop below.
            Byte[] recvBytes = new Byte[5000];
            StringBuilder myCompleteMessage = new StringBuilder();
            int numberOfBytesRead = 0;
            string datastring;

            if (ConnectVNA == false)
            { datastring = ErrTCPString; }
            else
            {
                try
                {
                    if (SolsafenStream.CanRead)
                    {
                        // The first Read blocks until data or the timeout. After that, reading
                        // continues only while bytes are already waiting, so a reply split by a
                        // network delay may be returned in part.
                        do
                        {
                            numberOfBytesRead = SolsafenStream.Read(recvBytes, 0, recvBytes.Length);
                            myCompleteMessage.AppendFormat("{0}", Encoding.ASCII.GetString(recvBytes, 0, numberOfBytesRead));
                        }
                        while (SolsafenStream.DataAvailable);
                        datastring = myCompleteMessage.ToString();
                        // The expected length is compared with the byte count of the last Read
                        // only, not with the total. For example, a 20-byte reply read in one call
                        // passes a check of 20, and a 12-byte reply fails it.
                        if ((readNByte != 0) && (readNByte != numberOfBytesRead))
                        {
                            datastring = ErrTCPString;
                        }
                    }
                    else
                    {
                        datastring = ErrTCPString;
                    }
                }
                catch
                {
                    datastring = ErrTCPString;
                }
            }
            return datastring;
        }

        /// <summary>
        /// Signature shared by SetTxtInfoCb and SetErrorCb so that either can re-invoke itself on
        /// the UI thread.
        /// </summary>
        delegate void SetTxtDbg(string str, bool vis);

        /// <summary>
        /// Sets labelINFO's text, hopping to the UI thread when called from another thread. vis has
        /// no effect in this method.
        /// </summary>
        void SetTxtInfoCb(string str, bool vis)
        {
            if (labelINFO.InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(SetTxtInfoCb);
                try
                {
                    // Invoke blocks until the UI thread has run the update. If the form's handle
                    // is gone, for example while the form is closing, Invoke throws and the catch
                    // drops the update.
                    this.Invoke(d, new object[] { str, vis });
                }
                catch
                {
                }
            }
            else
            {
                labelINFO.Text = str;
            }
        }

        /// <summary>
        /// Shows or hides labelErr with the given text, from any thread, by re-invoking itself on
        /// the UI thread when needed.
        /// </summary>
        void SetErrorCb(string str, bool vis)
        {
            if (labelErr.InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(SetErrorCb);
                try
                {
                    this.Invoke(d, new object[] { str, vis });
                }
                catch
                {
                }
            }
            else
            {
                labelErr.Text = str;
                labelErr.Visible = vis;
                // Refresh repaints the label at once instead of waiting for the next paint cycle.
                labelErr.Refresh();
            }
        }

        /// <summary>
        /// Connection state machine driven by STATITCP. It loops with a 10 ms pause until
        /// RunTCPTread is false. Commands are queued in a 100-slot ring: producers fill cmd_out and
        /// length_cmd_out at pnt_out and advance it with IncP_Out, and this loop consumes at
        /// pnt_in. Each reply is stored in cmd_in at the same slot.
        /// </summary>
        void SolsafenRoutine()
        {
            int statconn;
            string tcpbuffer;
            // Only leading '0' characters are trimmed from the fixed-width identity fields. For
            // example, "0000000000004.21" becomes "4.21".
            char[] charsToTrim = { '0' };

            while (RunTCPTread == true)
            {
                try
                {
                    // 0 connects and identifies, 1 idles waiting for queued commands, 2 sends one
                    // command, and 100 (or any other value) does nothing until the loop ends.
                    switch (STATITCP)
                    {
                        case 0:
                            // IPaddress and IPPort come from SwSettingsLoad, or from its defaults
                            // when the stored values are empty.
                            statconn = OpenTcpConn(IPaddress, IPPort);
                            if (statconn == 0)
                            {
                                // The state is set to 100 before any exchange, so an exception
                                // thrown below, for example by Substring on a short reply, is
                                // caught by the outer catch and leaves the machine stopped instead
                                // of reconnecting on every pass.
                                STATITCP = 100;
                                SendWrCommand("SN0;");
                                tcpbuffer = RecvTcpBuffer(20);
                                if (tcpbuffer != ErrTCPString)
                                {
                                    // Each identity reply must be at least 19 characters.
                                    // Characters 3 to 18 hold the value: the first three are
                                    // skipped and 16 are kept. Each query asks RecvTcpBuffer for a
                                    // 20-byte reply.
                                    tcpbuffer = tcpbuffer.Substring(3, 16);
                                    SWvector_ver = tcpbuffer.TrimStart(charsToTrim);
                                    SetTxtInfoCb(resourceManager.GetString("InfoVerSW") + SWvector_ver, true);
                                    SendWrCommand("SN1;");
                                    tcpbuffer = RecvTcpBuffer(20);
                                    if (tcpbuffer != ErrTCPString)
                                    {
                                        tcpbuffer = tcpbuffer.Substring(3, 16);
                                        SN = tcpbuffer.TrimStart(charsToTrim);
                                        SendWrCommand("SN3;");
                                        tcpbuffer = RecvTcpBuffer(20);
                                        if (tcpbuffer != ErrTCPString)
                                        {
                                            tcpbuffer = tcpbuffer.Substring(3, 16);
                                            Product_Name = tcpbuffer.TrimStart(charsToTrim);
                                            SendWrCommand("SN4;");
                                            tcpbuffer = RecvTcpBuffer(20);
                                            if (tcpbuffer != ErrTCPString)
                                            {
                                                tcpbuffer = tcpbuffer.Substring(3, 16);
                                                Company_Name = tcpbuffer.TrimStart(charsToTrim);
                                                // Built from the Personal folder plus the
                                                // Company_Name and Product_Name read above, so
                                                // preset storage follows the connected device's
                                                // identity strings.
                                                DefaultPresetDir = string.Format("{0}\\{1}\\{2}\\Presets", Environment.GetFolderPath(Environment.SpecialFolder.Personal), Company_Name, Product_Name);
                                                // All four identity queries succeeded, so the
                                                // machine moves to the idle state and starts serving
                                                // queued commands.
                                                STATITCP = 1;
                                            }
                                            else
                                            {
                                                STATITCP = 100;
                                                SetErrorCb(resourceManager.GetString("ErrorTCP_1"), true);
                                            }
                                        }
                                        else
                                        {
                                            STATITCP = 100;
                                            SetErrorCb(resourceManager.GetString("ErrorTCP_1"), true);

                                        }
                                    }
                                    else
                                    {
                                        STATITCP = 100;
                                        SetErrorCb(resourceManager.GetString("ErrorTCP_1"), true);

                                    }
                                }
                                else
                                {
                                    STATITCP = 100;
                                    SetErrorCb(resourceManager.GetString("ErrorTCP_1"), true);
                                }
                            }
                            else
                            {
                                // The connection itself failed: SN is cleared and the ErrorTCP_0
                                // message shown, while failed identity queries above show
                                // ErrorTCP_1 instead.
                                STATITCP = 100;
                                SN = "";
                                SetErrorCb(resourceManager.GetString("ErrorTCP_0"), true);
                            }
                            break;

                        // Idle state: it runs only when the ring is empty or after a command is
                        // queued. It does not send anything itself.
                        case 1:
                            // Equal indexes mean the ring is empty. Any difference means unsent
                            // commands, which state 2 sends one per pass.
                            if (pnt_out != pnt_in)
                                STATITCP = 2;
                            else
                            {
                                // While a calibration is in progress and nothing else is queued, a
                                // CL command expecting a 5-byte reply is queued about every 100
                                // ms, so the device is polled until it confirms the step.
                                if (CalProgress == calinProgress.OnS11)
                                {
                                    System.Threading.Thread.Sleep(100);
                                    // A slot is written at pnt_out and then the index is advanced
                                    // by IncP_Out, so the consumer never sees a slot before it is
                                    // filled.
                                    cmd_out[pnt_out] = "CL1;";
                                    length_cmd_out[pnt_out] = 5;
                                    IncP_Out();
                                }
                                if (CalProgress == calinProgress.OnS21)
                                {
                                    System.Threading.Thread.Sleep(100);
                                    cmd_out[pnt_out] = "CL2;";
                                    length_cmd_out[pnt_out] = 5;
                                    IncP_Out();
                                }
                            }
                            break;

                        // Sends the oldest queued command and stores its reply in the same slot.
                        // On a receive error the slot holds ErrTCPString and the error label is
                        // shown. The slot is consumed either way and is not retried.
                        case 2:
                            SendWrCommand(cmd_out[pnt_in]);
                            // The expected reply length for each command was stored alongside it
                            // when queued. A length of 0 accepts a reply of any size.
                            cmd_in[pnt_in] = RecvTcpBuffer(length_cmd_out[pnt_in]);
                            if (cmd_in[pnt_in] != ErrTCPString)
                            {
                                // A good reply hides any error label left by an earlier failure.
                                SetErrorCb(resourceManager.GetString("ErrorTCP_2"), false);
                                // A calibration step counts as confirmed by a 5-character reply
                                // starting with "CL" whose fourth character is not '6'. Any other
                                // reply leaves CalProgress on, and state 1 keeps polling.
                                if ((CalProgress == calinProgress.OnS11) && (cmd_in[pnt_in].Length == 5) && (cmd_in[pnt_in][0] == 'C') && (cmd_in[pnt_in][1] == 'L') && (cmd_in[pnt_in][3] != '6'))
                                {
                                    // The step count decides which next label and button become
                                    // visible. For example, the first confirmation (step 1)
                                    // reveals step B, and the third reveals step D.
                                    CALS11_step = CALS11_step + 1;
                                    if (CALS11_step == 1)
                                    {
                                        SetLblText(lblCalS11_B, true);
                                        SetBtnText(btn_calS11_2, true);
                                    }
                                    if (CALS11_step == 2)
                                    {
                                        SetLblText(lblCalS11_C, true);
                                        SetBtnText(btn_calS11_3, true);
                                    }
                                    if (CALS11_step == 3)
                                    {
                                        SetLblText(lblCalS11_D, true);
                                        SetBtnText(btn_calS11_4, true);
                                    }
                                    // Setting Off stops state 1 from queuing further CL1 polls
                                    // until a new calibration step starts.
                                    CalProgress = calinProgress.Off;
                                }
                                // Same confirmation rule for the S21 calibration, which reveals at
                                // most steps B and C.
                                if ((CalProgress == calinProgress.OnS21) && (cmd_in[pnt_in].Length == 5) && (cmd_in[pnt_in][0] == 'C') && (cmd_in[pnt_in][1] == 'L') && (cmd_in[pnt_in][3] != '6'))
                                {
                                    CALS21_step = CALS21_step + 1;
                                    if (CALS21_step == 1)
                                    {
                                        SetLblText(lblCalS21_B, true);
                                        SetBtnText(btn_calS21_2, true);
                                    }
                                    if (CALS21_step == 2)
                                    {
                                        SetLblText(lblCalS21_C, true);
                                        SetBtnText(btn_calS21_3, true);
                                    }
                                    CalProgress = calinProgress.Off;
                                }
                                // Only the reply to the exact command text "VL0;" is passed on for
                                // decoding, and only when it was received without error.
                                if (cmd_out[pnt_in] == "VL0;")
                                    DecodeCableList(cmd_in[pnt_in]);
                            }
                            else
                                SetErrorCb(resourceManager.GetString("ErrorTCP_2"), true);
                            // The ring index wraps from 99 back to 0, which matches the 100-slot
                            // arrays.
                            pnt_in++;
                            if (pnt_in >= 100)
                                pnt_in = 0;
                            // Once every queued command is sent, the machine returns to idle.
                            // Otherwise the next pass sends the next slot.
                            if (pnt_out == pnt_in)
                                STATITCP = 1;
                            break;

                        // These states do nothing but keep the loop alive. State 100 is where
                        // every connection or identity failure parks the machine until CloseConn
                        // ends the loop.
                        case -1:
                            break;

                        case 100:
                            // Normal ending thread nothing to do
                            break;
                        default:
                            break;
                    }
                }
                catch
                {
                }
                // Runs after every pass, including one that threw, so even an idle loop yields the
                // CPU about every 10 ms.
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Signature that lets SetLblText queue itself onto the UI thread with the same arguments.
        /// </summary>
        delegate void SetLblTextDel(System.Windows.Forms.Label lbl, bool visible);

        /// <summary>
        /// Sets a label's Visible from any thread. It re-invokes itself through the form when
        /// called off the UI thread and drops the change if Invoke throws.
        /// </summary>
        void SetLblText(System.Windows.Forms.Label lbl, bool visible)
        {
            if (lbl.InvokeRequired)
            {
                SetLblTextDel d = new SetLblTextDel(SetLblText);
                try
                {
                    this.Invoke(d, new object[] { lbl, visible });
                }
                catch
                {
                }
            }
            else
            {
                lbl.Visible = visible;
            }
        }

        /// <summary>
        /// Signature that lets SetBtnText re-invoke itself. The buttons it targets are PictureBox
        /// controls.
        /// </summary>
        delegate void SetBtnTextDel(System.Windows.Forms.PictureBox btn, bool visible);

        /// <summary>
        /// Shows or hides a PictureBox used as a button, from any thread, following the same Invoke
        /// pattern as SetLblText.
        /// </summary>
        void SetBtnText(System.Windows.Forms.PictureBox btn, bool visible)
        {
            if (btn.InvokeRequired)
            {
                SetBtnTextDel d = new SetBtnTextDel(SetBtnText);
                try
                {
                    this.Invoke(d, new object[] { btn, visible });
                }
                catch
                {
                }
            }
            else
            {
                btn.Visible = visible;
            }
        }

        /// <summary>
        /// Makes sure the settings folder under the user's Personal folder exists and points
        /// SettingFilePath at Settings.xml inside it.
        /// </summary>
        void CheckSettingsDirectory()
        {
            string DirPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                + "\\RENSARA\\PNA4500\\Assistant";

            // CreateDirectory also creates any missing parent folders in the path.
            if (!Directory.Exists(DirPath))
                Directory.CreateDirectory(DirPath);

            // Only the path is set here. The file itself is read or written by SwSettingsLoad and
            // SwSettingsSave.
            SettingFilePath = Path.Combine(DirPath, "Settings.xml");
        }

        /// <summary>
        /// Reads IP, PORT and LANG from the PA section of the given file, puts defaults in place of
        /// empty values and checks the matching language menu item. Any exception, such as a
        /// missing or malformed file, skips the rest and writes the current values to
        /// SettingFilePath instead.
        /// </summary>
        void SwSettingsLoad(string FilePath)
        {
            try
            {
                Xmlconfig AllSettings = new Xmlconfig(FilePath, false);

                // General Settings
                IPaddress = AllSettings.Settings["PA"]["IP"].Value;
                IPPort = AllSettings.Settings["PA"]["PORT"].Value;
                language = AllSettings.Settings["PA"]["LANG"].Value;
                // Empty entries get defaults, so a file with blank values still gives a usable
                // address, port and language.
                if (IPPort == "")
                    IPPort = DefaultPORT;
                if (IPaddress == "")
                    IPaddress = DefaultIP;
                if (language == "")
                    language = langDef;

                // Language menu
                eNGToolStripMenuItem.CheckState = CheckState.Unchecked;
                gERToolStripMenuItem.CheckState = CheckState.Unchecked;
                eSPToolStripMenuItem.CheckState = CheckState.Unchecked;
                fRAToolStripMenuItem.CheckState = CheckState.Unchecked;
                iTAToolStripMenuItem.CheckState = CheckState.Unchecked;
                cHIToolStripMenuItem.CheckState = CheckState.Unchecked;
                // All items are cleared first, so exactly one item ends up checked, or none if the
                // language code is not recognised.
                switch (language)
                {
                    // langDef must be a constant to serve as a case label. It checks the ENG item.
                    case langDef:
                        eNGToolStripMenuItem.CheckState = CheckState.Checked;
                        break;
                    case "GER":
                        gERToolStripMenuItem.CheckState = CheckState.Checked;
                        break;
                    case "ESP":
                        eSPToolStripMenuItem.CheckState = CheckState.Checked;
                        break;
                    case "FRA":
                        fRAToolStripMenuItem.CheckState = CheckState.Checked;
                        break;
                    case "ITA":
                        iTAToolStripMenuItem.CheckState = CheckState.Checked;
                        break;
                    case "CHI":
                        cHIToolStripMenuItem.CheckState = CheckState.Checked;
                        break;
                    // An unrecognised code leaves every menu item unchecked but is still kept in
                    // language.
                    default: break;

                }
            }
            catch (Exception)
            {

                // The fallback writes to SettingFilePath, not to the FilePath argument. If the
                // failure came before the fields were assigned, the values saved are whatever the
                // fields already held.
                SwSettingsSave(SettingFilePath);
            }
        }

        /// <summary>
        /// Writes the current IP, port and language into the PA section and saves the file to
        /// FilePath. Any failure is reported in an error message box with the exception text, and
        /// nothing is returned.
        /// </summary>
        void SwSettingsSave(string FilePath)
        {
            try
            {
                Xmlconfig AllSettings = new Xmlconfig(FilePath, true);

                AllSettings.Settings["PA"]["IP"].Value = IPaddress;
                AllSettings.Settings["PA"]["PORT"].Value = IPPort;
                AllSettings.Settings["PA"]["LANG"].Value = language;

                // The target path is passed again here, and the file changes only when this call
                // succeeds.
                AllSettings.Save(FilePath);
            }
            catch (Exception exc)
            {
                // The message box blocks the calling thread until the user closes it.
                string msg = "Save settings error\n" + exc.Message;

                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }



        /// <summary>
        /// Toggles the on-screen keyboard: it starts it when not running and hides it when running.
        /// With force set, a running keyboard stays as it is, so force only ever opens it.
        /// </summary>
        void StartOSK1(bool force)
        {
            // When the feature is disabled, the keyboard is neither started nor hidden.
            if (EnableOnScreenKeyboard == false)
                return;

            // Whether the process is running decides between starting and hiding, so a keyboard
            // process that is running but hidden gets hidden again rather than shown.
            bool isRunning = OskInterface.ProcessOskRunning();

            if (!isRunning)
            {
                // osk is not running -> start it
                OskInterface.SetOnScreenKeyboardVisible(true);
            }
            else
            {
                // force only takes effect in this branch, and just stops the hide.
                if (!force)
                {
                    // osk is visible -> hide it
                    OskInterface.SetOnScreenKeyboardVisible(false);
                }
            }
        }

    }
}
