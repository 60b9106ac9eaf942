using System.Windows.Forms;

namespace Dialer
{
  public partial class DialerPanel
  {
    private System.ComponentModel.IContainer components = null;
    private Label lbcEditNum;
    private Label dpa;
    private TextBox doz;
    private DialButton2 dom;
    private DialButton2 dop;
    private DialButton2 doi;
    private DialButton2 doj;
    private DialButton2 doq;
    private DialButton2 doh;
    private DialButton2 dok;
    private DialButton2 dol;
    private DialButton2 dov;
    private DialButton2 dow;
    private DialButton2 dox;
    private DialButton2 dialNum1;
    private DialButton2 dialNum2;
    private DialButton2 dialNum3;
    private DialButton2 dialNum4;
    private DialButton2 dialNum5;
    private DialButton2 dialNum6;
    private DialButton2 dialNum7;
    private DialButton2 dialNum8;
    private DialButton2 dialNum9;
    private DialButton2 dialNum0;
    private DialButton2 btnMicMuteOn;
    private DialButton2 btnMicMuteOff;
    private DialButton2 btnFreehandOn;
    private DialButton2 btnFreehandOff;
    private DialButton2 btnVolDown;
    private DialButton2 btnVolUp;
    private ActionButton dor;
    private Label indEditVol;
    private DialButton2 btnMinimize;
    private DialButton2 btnQuit;

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.lbcEditNum = new Label();
      this.dpa = new Label();
      this.doz = new DateUnit();
      this.dom = new DialButton2();
      this.dop = new DialButton2();
      this.doi = new DialButton2();
      this.doj = new DialButton2();
      this.doq = new DialButton2();
      this.doh = new DialButton2();
      this.dok = new DialButton2();
      this.dol = new DialButton2();
      this.dov = new DialButton2();
      this.dow = new DialButton2();
      this.dox = new DialButton2();
      this.dialNum1 = new DialButton2();
      this.dialNum2 = new DialButton2();
      this.dialNum3 = new DialButton2();
      this.dialNum4 = new DialButton2();
      this.dialNum5 = new DialButton2();
      this.dialNum6 = new DialButton2();
      this.dialNum7 = new DialButton2();
      this.dialNum8 = new DialButton2();
      this.dialNum9 = new DialButton2();
      this.dialNum0 = new DialButton2();
      this.btnMicMuteOn = new DialButton2();
      this.btnMicMuteOff = new DialButton2();
      this.btnFreehandOn = new DialButton2();
      this.btnFreehandOff = new DialButton2();
      this.btnVolDown = new DialButton2();
      this.btnVolUp = new DialButton2();
      this.dor = new ActionButton();
      this.indEditVol = new Label();
      this.btnMinimize = new DialButton2();
      this.btnQuit = new DialButton2();
      ((System.ComponentModel.ISupportInitialize)(this.dor)).BeginInit();
      this.SuspendLayout();
      // 
      // lbcEditNum
      // 
      this.lbcEditNum.BorderStyle = BorderStyle.Fixed3D;
      this.lbcEditNum.Location = new System.Drawing.Point(8, 8);
      this.lbcEditNum.Name = "LBC_EDIT_NUM";
      this.lbcEditNum.Size = new System.Drawing.Size(212, 40);
      this.lbcEditNum.TabIndex = 0;
      this.lbcEditNum.Text = "";
      // 
      // dpa
      // 
      this.dpa.Location = new System.Drawing.Point(8, 55);
      this.dpa.Name = "IMG_LIGHT_DIALER";
      this.dpa.Size = new System.Drawing.Size(16, 20);
      this.dpa.TabIndex = 1;
      this.dpa.Text = ">";
      // 
      // doz
      // 
      this.doz.Location = new System.Drawing.Point(26, 55);
      this.doz.Name = "TBC_EDIT_NUM";
      this.doz.Size = new System.Drawing.Size(154, 20);
      this.doz.TabIndex = 2;
      this.doz.TextChanged += new System.EventHandler(this.OnNumberTextChanged);
      // 
      // dom
      // 
      this.dom.Location = new System.Drawing.Point(184, 54);
      this.dom.Name = "BTN_ERASE";
      this.dom.Size = new System.Drawing.Size(36, 22);
      this.dom.TabIndex = 4;
      this.dom.Text = "<";
      this.dom.Click += new System.EventHandler(this.OnEraseClick);
      // 
      // dialNum1
      // 
      this.dialNum1.Location = new System.Drawing.Point(8, 84);
      this.dialNum1.Name = "BTN_DIALNUM_1";
      this.dialNum1.Size = new System.Drawing.Size(68, 30);
      this.dialNum1.TabIndex = 5;
      this.dialNum1.Text = "1";
      this.dialNum1.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNum2
      // 
      this.dialNum2.Location = new System.Drawing.Point(80, 84);
      this.dialNum2.Name = "BTN_DIALNUM_2";
      this.dialNum2.Size = new System.Drawing.Size(68, 30);
      this.dialNum2.TabIndex = 6;
      this.dialNum2.Text = "2";
      this.dialNum2.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNum3
      // 
      this.dialNum3.Location = new System.Drawing.Point(152, 84);
      this.dialNum3.Name = "BTN_DIALNUM_3";
      this.dialNum3.Size = new System.Drawing.Size(68, 30);
      this.dialNum3.TabIndex = 7;
      this.dialNum3.Text = "3";
      this.dialNum3.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNum4
      // 
      this.dialNum4.Location = new System.Drawing.Point(8, 118);
      this.dialNum4.Name = "BTN_DIALNUM_4";
      this.dialNum4.Size = new System.Drawing.Size(68, 30);
      this.dialNum4.TabIndex = 8;
      this.dialNum4.Text = "4";
      this.dialNum4.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNum5
      // 
      this.dialNum5.Location = new System.Drawing.Point(80, 118);
      this.dialNum5.Name = "BTN_DIALNUM_5";
      this.dialNum5.Size = new System.Drawing.Size(68, 30);
      this.dialNum5.TabIndex = 9;
      this.dialNum5.Text = "5";
      this.dialNum5.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNum6
      // 
      this.dialNum6.Location = new System.Drawing.Point(152, 118);
      this.dialNum6.Name = "BTN_DIALNUM_6";
      this.dialNum6.Size = new System.Drawing.Size(68, 30);
      this.dialNum6.TabIndex = 10;
      this.dialNum6.Text = "6";
      this.dialNum6.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNum7
      // 
      this.dialNum7.Location = new System.Drawing.Point(8, 152);
      this.dialNum7.Name = "BTN_DIALNUM_7";
      this.dialNum7.Size = new System.Drawing.Size(68, 30);
      this.dialNum7.TabIndex = 11;
      this.dialNum7.Text = "7";
      this.dialNum7.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNum8
      // 
      this.dialNum8.Location = new System.Drawing.Point(80, 152);
      this.dialNum8.Name = "BTN_DIALNUM_8";
      this.dialNum8.Size = new System.Drawing.Size(68, 30);
      this.dialNum8.TabIndex = 12;
      this.dialNum8.Text = "8";
      this.dialNum8.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNum9
      // 
      this.dialNum9.Location = new System.Drawing.Point(152, 152);
      this.dialNum9.Name = "BTN_DIALNUM_9";
      this.dialNum9.Size = new System.Drawing.Size(68, 30);
      this.dialNum9.TabIndex = 13;
      this.dialNum9.Text = "9";
      this.dialNum9.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // doj
      // 
      this.doj.Location = new System.Drawing.Point(8, 186);
      this.doj.Name = "BTN_DIALNUM_STAR";
      this.doj.Size = new System.Drawing.Size(68, 30);
      this.doj.TabIndex = 14;
      this.doj.Text = "*";
      this.doj.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNum0
      // 
      this.dialNum0.Location = new System.Drawing.Point(80, 186);
      this.dialNum0.Name = "BTN_DIALNUM_0";
      this.dialNum0.Size = new System.Drawing.Size(68, 30);
      this.dialNum0.TabIndex = 15;
      this.dialNum0.Text = "0";
      this.dialNum0.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // doi
      // 
      this.doi.Location = new System.Drawing.Point(152, 186);
      this.doi.Name = "BTN_DIALNUM_POUND";
      this.doi.Size = new System.Drawing.Size(68, 30);
      this.doi.TabIndex = 16;
      this.doi.Text = "#";
      this.doi.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dop
      // 
      this.dop.Location = new System.Drawing.Point(8, 220);
      this.dop.Name = "BTN_DIALNUM_PLUS";
      this.dop.Size = new System.Drawing.Size(68, 26);
      this.dop.TabIndex = 17;
      this.dop.Text = "+";
      this.dop.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dov
      // 
      this.dov.Location = new System.Drawing.Point(80, 220);
      this.dov.Name = "BTN_VOICEMAIL";
      this.dov.Size = new System.Drawing.Size(68, 26);
      this.dov.TabIndex = 18;
      this.dov.Text = "_LB_VOICEMAIL";
      this.dov.Click += new System.EventHandler(this.OnVoicemailClick);
      // 
      // dok
      // 
      this.dok.Location = new System.Drawing.Point(152, 220);
      this.dok.Name = "BTN_BIS";
      this.dok.Size = new System.Drawing.Size(68, 26);
      this.dok.TabIndex = 19;
      this.dok.Text = "_LB_REDIAL";
      this.dok.Click += new System.EventHandler(this.OnRedialClick);
      // 
      // doq
      // 
      this.doq.Location = new System.Drawing.Point(8, 250);
      this.doq.Name = "BTN_DIAL";
      this.doq.Size = new System.Drawing.Size(104, 28);
      this.doq.TabIndex = 20;
      this.doq.Text = "_LB_DIAL";
      this.doq.Click += new System.EventHandler(this.OnDialClick);
      // 
      // doh
      // 
      this.doh.Location = new System.Drawing.Point(116, 250);
      this.doh.Name = "BTN_HANGUP";
      this.doh.Size = new System.Drawing.Size(104, 28);
      this.doh.TabIndex = 21;
      this.doh.Text = "_LB_HANGUP";
      this.doh.Click += new System.EventHandler(this.OnHangUpClick);
      // 
      // dol
      // 
      this.dol.Location = new System.Drawing.Point(8, 282);
      this.dol.Name = "BTN_DIR";
      this.dol.Size = new System.Drawing.Size(68, 26);
      this.dol.TabIndex = 22;
      this.dol.Text = "_LB_DIRECTORY";
      this.dol.Click += new System.EventHandler(this.OnDirectoryClick);
      // 
      // dow
      // 
      this.dow.Location = new System.Drawing.Point(80, 282);
      this.dow.Name = "BTN_TRANSFERT";
      this.dow.Size = new System.Drawing.Size(68, 26);
      this.dow.TabIndex = 23;
      this.dow.Text = "_LB_HOLD";
      this.dow.Click += new System.EventHandler(this.OnTransferClick);
      // 
      // dox
      // 
      this.dox.Location = new System.Drawing.Point(152, 282);
      this.dox.Name = "BTN_DIALSETTINGS";
      this.dox.Size = new System.Drawing.Size(68, 26);
      this.dox.TabIndex = 24;
      this.dox.Text = "_LB_SETTINGS";
      this.dox.Click += new System.EventHandler(this.OnDialSettingsClick);
      // 
      // btnVolDown
      // 
      this.btnVolDown.Location = new System.Drawing.Point(8, 312);
      this.btnVolDown.Name = "BTN_VOL_DOWN";
      this.btnVolDown.Size = new System.Drawing.Size(36, 24);
      this.btnVolDown.TabIndex = 25;
      this.btnVolDown.Text = "-";
      this.btnVolDown.Click += new System.EventHandler(this.OnExternalControlActionClicked);
      // 
      // btnVolUp
      // 
      this.btnVolUp.Location = new System.Drawing.Point(184, 312);
      this.btnVolUp.Name = "BTN_VOL_UP";
      this.btnVolUp.Size = new System.Drawing.Size(36, 24);
      this.btnVolUp.TabIndex = 26;
      this.btnVolUp.Text = "+";
      this.btnVolUp.Click += new System.EventHandler(this.OnExternalControlActionClicked);
      // 
      // btnMicMuteOn
      // 
      this.btnMicMuteOn.Location = new System.Drawing.Point(8, 360);
      this.btnMicMuteOn.Name = "BTN_MIC_MUTE_ON";
      this.btnMicMuteOn.Size = new System.Drawing.Size(52, 26);
      this.btnMicMuteOn.TabIndex = 27;
      this.btnMicMuteOn.Text = "_LB_MUTE";
      this.btnMicMuteOn.Click += new System.EventHandler(this.OnMicrophoneClick);
      // 
      // btnMicMuteOff
      // 
      this.btnMicMuteOff.Location = new System.Drawing.Point(8, 360);
      this.btnMicMuteOff.Name = "BTN_MIC_MUTE_OFF";
      this.btnMicMuteOff.Size = new System.Drawing.Size(52, 26);
      this.btnMicMuteOff.TabIndex = 28;
      this.btnMicMuteOff.Text = "_LB_UNMUTE";
      this.btnMicMuteOff.Click += new System.EventHandler(this.OnMicrophoneClick);
      this.btnMicMuteOff.Visible = false;
      // 
      // btnFreehandOn
      // 
      this.btnFreehandOn.Location = new System.Drawing.Point(64, 360);
      this.btnFreehandOn.Name = "BTN_FREEHAND_ON";
      this.btnFreehandOn.Size = new System.Drawing.Size(52, 26);
      this.btnFreehandOn.TabIndex = 29;
      this.btnFreehandOn.Text = "_LB_HANDSFREE";
      this.btnFreehandOn.Click += new System.EventHandler(this.OnSpeakerClick);
      // 
      // btnFreehandOff
      // 
      this.btnFreehandOff.Location = new System.Drawing.Point(64, 360);
      this.btnFreehandOff.Name = "BTN_FREEHAND_OFF";
      this.btnFreehandOff.Size = new System.Drawing.Size(52, 26);
      this.btnFreehandOff.TabIndex = 30;
      this.btnFreehandOff.Text = "_LB_HANDSET";
      this.btnFreehandOff.Click += new System.EventHandler(this.OnSpeakerClick);
      this.btnFreehandOff.Visible = false;
      // 
      // btnMinimize
      // 
      this.btnMinimize.Location = new System.Drawing.Point(132, 360);
      this.btnMinimize.Name = "BTN_MINIMIZE";
      this.btnMinimize.Size = new System.Drawing.Size(40, 26);
      this.btnMinimize.TabIndex = 31;
      this.btnMinimize.Text = "_";
      this.btnMinimize.Click += new System.EventHandler(this.OnMinimizeClick);
      // 
      // btnQuit
      // 
      this.btnQuit.Location = new System.Drawing.Point(180, 360);
      this.btnQuit.Name = "BTN_QUIT";
      this.btnQuit.Size = new System.Drawing.Size(40, 26);
      this.btnQuit.TabIndex = 32;
      this.btnQuit.Text = "X";
      this.btnQuit.Click += new System.EventHandler(this.OnQuitClick);
      // 
      // dor
      // 
      this.dor.Location = new System.Drawing.Point(50, 312);
      this.dor.Maximum = 9;
      this.dor.Name = "SBC_VOLUME";
      this.dor.Size = new System.Drawing.Size(128, 24);
      this.dor.TabIndex = 40;
      this.dor.Value = 4;
      this.dor.ValueChanged += new System.EventHandler(this.OnExternalControlActionClicked);
      // 
      // indEditVol
      // 
      this.indEditVol.Location = new System.Drawing.Point(8, 340);
      this.indEditVol.Name = "IND_EDIT_VOL";
      this.indEditVol.Size = new System.Drawing.Size(212, 16);
      this.indEditVol.TabIndex = 41;
      this.indEditVol.Text = "_LB_VOLUME";
      // 
      // DialerPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(228, 394);
      this.Controls.Add(this.lbcEditNum);
      this.Controls.Add(this.dpa);
      this.Controls.Add(this.doz);
      this.Controls.Add(this.dom);
      this.Controls.Add(this.dialNum1);
      this.Controls.Add(this.dialNum2);
      this.Controls.Add(this.dialNum3);
      this.Controls.Add(this.dialNum4);
      this.Controls.Add(this.dialNum5);
      this.Controls.Add(this.dialNum6);
      this.Controls.Add(this.dialNum7);
      this.Controls.Add(this.dialNum8);
      this.Controls.Add(this.dialNum9);
      this.Controls.Add(this.doj);
      this.Controls.Add(this.dialNum0);
      this.Controls.Add(this.doi);
      this.Controls.Add(this.dop);
      this.Controls.Add(this.dov);
      this.Controls.Add(this.dok);
      this.Controls.Add(this.doq);
      this.Controls.Add(this.doh);
      this.Controls.Add(this.dol);
      this.Controls.Add(this.dow);
      this.Controls.Add(this.dox);
      this.Controls.Add(this.btnVolDown);
      this.Controls.Add(this.btnVolUp);
      this.Controls.Add(this.btnMicMuteOn);
      this.Controls.Add(this.btnMicMuteOff);
      this.Controls.Add(this.btnFreehandOn);
      this.Controls.Add(this.btnFreehandOff);
      this.Controls.Add(this.btnMinimize);
      this.Controls.Add(this.btnQuit);
      this.Controls.Add(this.dor);
      this.Controls.Add(this.indEditVol);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.Name = "DialerPanel";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "_LB_DIALER";
      this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
      this.Load += new System.EventHandler(this.OnLoad);
      this.KeyDown += new KeyEventHandler(this.OnFormKeyDown);
      this.KeyPress += new KeyPressEventHandler(this.OnFormKeyPress);
      this.KeyUp += new KeyEventHandler(this.OnFormKeyUp);
      ((System.ComponentModel.ISupportInitialize)(this.dor)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
