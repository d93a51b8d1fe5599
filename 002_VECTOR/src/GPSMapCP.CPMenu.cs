/*
 * Builds and runs the channel-power settings page of the on-screen menu. Mode_CP_lbl and
 * Table_CP_lbl turn the CP_ModeView and EnableTableCP values into the labels shown on buttons and
 * in the edit box. LoadCP_Menu1 creates a Menu whose six buttons all go to MenuCP_Button1. That
 * method rebinds the knob and Enter handlers for the chosen parameter. Typed text is committed by
 * the Info* methods, which reload the page with the same button selected again so the stored value
 * is shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace VECTOR
{
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        //[CHART VIEW MODE] ------------------
        private string Mode_CP_lbl()//Method to set button label text
        {
            // A value outside the three cases leaves the label empty.
            string str = "";
            switch (CP_ModeView)
            {
                case CP_View.Disable:
                    str = "OFF";
                    break;
                case CP_View.Single:
                    str = "SINGLE";
                    break;
                case CP_View.Multi:
                    str = "MULTI";
                    break;
            }
            return str;
        }

        /// <summary>
        /// Same mapping as Mode_CP_lbl, for the table setting; SetLabelButtonH1Cb puts this text on
        /// BtnH1.
        /// </summary>
        private string Table_CP_lbl(){
            string str = "";
            switch (EnableTableCP){
                case CP_Table.Disable:
                    str = "OFF";
                    break;
                case CP_Table.Small:
                    str = "SMALL";
                    break;
                case CP_Table.Large:
                    str = "LARGE";
                    break;
            }        
            return str;
        }

        /// <summary>
        /// SelectedParameter goes straight to MenuCP_Button1 after LoadMenu, so 1 to 6 pre-selects
        /// that button and 0 or any other number selects none.
        /// </summary>
        private void LoadCP_Menu1(int SelectedParameter)//[Left] FormCP_Settings
        {
            labelMM.Text = "SETTINGS";
            this.DimmedButton(0);
            // Arguments are six label/value pairs, then one handler per button that passes its
            // button number to MenuCP_Button1, then the knob, assistant and further handlers. The
            // value strings are read once here, so the page must be rebuilt to show a change.
            this.CurrentMenu = new Menu("CP Graphic", Mode_CP_lbl(),
                "CP Color", CPcolorList[CPColor.UiVal].Name,
                    "Antenna Model", this.AntennaModel,
                        "Operator", this.Operator,
                            "Company", this.Company,
                                "AutoSave Log", (ActiveAutoLog ? STR_MARKER_ON : "OFF"),
                
                      (v) => this.MenuCP_Button1(v), (v) => this.MenuCP_Button1(v), (v) => this.MenuCP_Button1(v), (v) => this.MenuCP_Button1(v), (v) => this.MenuCP_Button1(v), (v) => this.MenuCP_Button1(v),
                    (dir, coeff) => Fnull(dir, coeff), () => ManageAssistant(), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v), (v) => CPParamUp1(v), (v) => CPParamDown1(v), (v) => Fnull(v), (v) => Fnull(v), (v) => Fnull(v));
            this.SelectedMenu = MenuList.CHANNELPOWER;
            LoadMenu(CurrentMenu);
            MenuCP_Button1(SelectedParameter);
        }

        /// <summary>
        /// The edit box is made active first so each case writes into the focused control. Each
        /// case sets the parameter name, binds the knob or Enter handler for that parameter and
        /// underlines its button; the return value is always 0.
        /// </summary>
        private int MenuCP_Button1(int btn)//[Left] FormCP_Settings
        {
            this.SelectedButton = btn;
            this.ActiveControl = this.txtParamEdit;
            switch (btn)
            {
                case 1:
                    this.lblParamName.Text = "CP Graphic";                    
                    // While this button is selected, knob steps go to SetModeViewIncr and Enter
                    // does nothing.
                    CurrentMenu.KnobFunction = (dir, coeff) => SetModeViewIncr(dir, coeff);
                    CurrentMenu.EnterFunction = (v) => Fnull(v);
                    txtParamEdit.Text = Mode_CP_lbl();
                    txtParamEdit.SelectAll();
                    SetButtonUnderline(SelectedButton);
                    break;
                case 2:
                    this.lblParamName.Text = "CP Color";                   
                    txtParamEdit.Text = CPcolorList[CPColor.UiVal].Name;
                    CurrentMenu.KnobFunction = (dir, coeff) => SetCPcolortIncr(dir, coeff);
                    CurrentMenu.EnterFunction = (v) => Fnull(v);
                    LoadColorCP();
                    SetButtonUnderline(SelectedButton);
                    break;
                case 3:
                    this.lblParamName.Text = "Antenna Model";
                    // A box holding "---" is left as it is; any other text is replaced by the
                    // stored value.
                    if(txtParamEdit.Text!="---")  
                        txtParamEdit.Text = this.AntennaModel;
                    this.ActiveControl = this.txtParamEdit;
                    // Enter commits the typed text through InfoAntModel, which reloads the page
                    // with button 3 selected again.
                    CurrentMenu.EnterFunction = (v) => InfoAntModel(v);
                    CurrentMenu.KnobFunction = (dir, coeff) => Fnull(dir, coeff);
                    if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    SetButtonUnderline(3);
                    StartOSK1(true);
                    break;
                case 4:
                    this.lblParamName.Text = "Operator";
                    if(txtParamEdit.Text!="---")  
                        txtParamEdit.Text = this.Operator;
                    this.ActiveControl = this.txtParamEdit;
                    CurrentMenu.EnterFunction = (v) => InfoOperator(v);
                    CurrentMenu.KnobFunction = (dir, coeff) => Fnull(dir, coeff);
                    if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    SetButtonUnderline(4);
                    StartOSK1(true);
                    break;
                case 5:
                    this.lblParamName.Text = "Company";
                     if(txtParamEdit.Text!="---")  
                        txtParamEdit.Text = this.Company;
                    this.ActiveControl = this.txtParamEdit;
                    CurrentMenu.EnterFunction = (v) => InfoCompany(v);
                    CurrentMenu.KnobFunction = (dir, coeff) => Fnull(dir, coeff);
                    if (this.txtParamEdit.SelectionLength == 0) this.txtParamEdit.SelectAll();
                    SetButtonUnderline(5);
                    StartOSK1(true);
                    break;
                case 6:
                    this.lblParamName.Text = "AutoSave Log";
                    // Button 6 flips the flag at once; no knob or Enter step is involved.
                    if (ActiveAutoLog) ActiveAutoLog = false;
                    else ActiveAutoLog = true;
                    txtParamEdit.Text = (ActiveAutoLog ? STR_MARKER_ON : "OFF");
                    SetButtonUnderline(6);
                    // The page is rebuilt so the button shows the new state. Passing 0 lands in
                    // the default case of this method, so the call does not come back into case 6.
                    LoadCP_Menu1(0);
                    break;

                default:
                    break;
            }
            return 0;
        }

        private void IncrCPModeView()
        {
            // Cycles by numeric value: each call adds one, and any value above 2 wraps to Disable,
            // e.g. 2 becomes 3 and then Disable.
            CP_ModeView = (CP_View)((int)CP_ModeView + 1);
            if ((int)CP_ModeView > 2) CP_ModeView = CP_View.Disable;
        }

        private void IncrCPTableView()
        {
            // Same wrap as IncrCPModeView, applied to the table setting.
            EnableTableCP = (CP_Table)((int)EnableTableCP + 1);
            if ((int)EnableTableCP > 2) EnableTableCP = CP_Table.Disable;
        }

        /// <summary>
        /// coeff is ignored and only matches the Enter handler signature. The method stores the
        /// edit-box text, copies it to lblOperator and reloads with button 4, which refills the box
        /// from Operator.
        /// </summary>
        private int InfoOperator(double coeff)
        {
            Operator = this.txtParamEdit.Text;
            lblOperator.Text = Operator;
            this.ActiveControl = this.txtParamEdit;
            LoadCP_Menu1(4);

            return 0;
        }

        /// <summary>
        /// Same flow as InfoOperator, for button 5; no label is set here.
        /// </summary>
        private int InfoCompany(double coeff)
        {
            Company = txtParamEdit.Text;
            this.ActiveControl = this.txtParamEdit;
            LoadCP_Menu1(5);
            return 0;
        }

        /// <summary>
        /// Same flow as InfoOperator, for button 3, with the text also copied to lblAntModel.
        /// </summary>
        private int InfoAntModel(double coeff)
        {
            AntennaModel= txtParamEdit.Text;
            lblAntModel.Text = AntennaModel;
            this.ActiveControl = this.txtParamEdit;
            LoadCP_Menu1(3);
            return 0;
        }

        
        /// <summary>
        /// If BtnH1 needs invoking, the method calls itself again on the owning thread through a
        /// PlotDel delegate, and any exception from Invoke is discarded. Otherwise it writes "CP
        /// TAB " plus the Table_CP_lbl text, e.g. "CP TAB SMALL".
        /// </summary>
        private void SetLabelButtonH1Cb()
        {
            if (this.BtnH1.InvokeRequired)
            {
                PlotDel d = SetLabelButtonH1Cb;
                try
                {
                    this.Invoke(d, new object[] { });
                }
                catch (Exception)
                {
                }
            }
            else
            {
                //Modify label button
                BtnH1.Text = "CP TAB "+Table_CP_lbl();
            }
        }
    }
}
