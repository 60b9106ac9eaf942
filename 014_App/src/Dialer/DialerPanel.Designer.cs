using System.Windows.Forms;

namespace Dialer
{
  public partial class DialerPanel
  {
    private System.ComponentModel.IContainer components = null;
    private Label lbcEditNum;
    private Label imgLightDialer;
    private TextBox tbcEditNum;
    private DialButton2 btnErase;
    private DialButton2 dialNumPlus;
    private DialButton2 dialNumPound;
    private DialButton2 dialNumStar;
    private DialButton2 btnDial;
    private DialButton2 btnHangup;
    private DialButton2 btnBis;
    private DialButton2 btnDir;
    private DialButton2 btnVoicemail;
    private DialButton2 btnTransfert;
    private DialButton2 btnDialSettings;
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
    private ActionButton sbcVolume;
    private Label indEditVol;
    private DialButton2 btnMinimize;
    private DialButton2 btnQuit;

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.lbcEditNum = new Label();
      this.imgLightDialer = new Label();
      this.tbcEditNum = new DateUnit();
      this.btnErase = new DialButton2();
      this.dialNumPlus = new DialButton2();
      this.dialNumPound = new DialButton2();
      this.dialNumStar = new DialButton2();
      this.btnDial = new DialButton2();
      this.btnHangup = new DialButton2();
      this.btnBis = new DialButton2();
      this.btnDir = new DialButton2();
      this.btnVoicemail = new DialButton2();
      this.btnTransfert = new DialButton2();
      this.btnDialSettings = new DialButton2();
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
      this.sbcVolume = new ActionButton();
      this.indEditVol = new Label();
      this.btnMinimize = new DialButton2();
      this.btnQuit = new DialButton2();
      ((System.ComponentModel.ISupportInitialize)(this.sbcVolume)).BeginInit();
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
      // imgLightDialer
      // 
      this.imgLightDialer.Location = new System.Drawing.Point(8, 55);
      this.imgLightDialer.Name = "IMG_LIGHT_DIALER";
      this.imgLightDialer.Size = new System.Drawing.Size(16, 20);
      this.imgLightDialer.TabIndex = 1;
      this.imgLightDialer.Text = ">";
      // 
      // tbcEditNum
      // 
      this.tbcEditNum.Location = new System.Drawing.Point(26, 55);
      this.tbcEditNum.Name = "TBC_EDIT_NUM";
      this.tbcEditNum.Size = new System.Drawing.Size(154, 20);
      this.tbcEditNum.TabIndex = 2;
      this.tbcEditNum.TextChanged += new System.EventHandler(this.OnNumberTextChanged);
      // 
      // btnErase
      // 
      this.btnErase.Location = new System.Drawing.Point(184, 54);
      this.btnErase.Name = "BTN_ERASE";
      this.btnErase.Size = new System.Drawing.Size(36, 22);
      this.btnErase.TabIndex = 4;
      this.btnErase.Text = "<";
      this.btnErase.Click += new System.EventHandler(this.OnEraseClick);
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
      // dialNumStar
      // 
      this.dialNumStar.Location = new System.Drawing.Point(8, 186);
      this.dialNumStar.Name = "BTN_DIALNUM_STAR";
      this.dialNumStar.Size = new System.Drawing.Size(68, 30);
      this.dialNumStar.TabIndex = 14;
      this.dialNumStar.Text = "*";
      this.dialNumStar.Click += new System.EventHandler(this.OnDialNumberClick);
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
      // dialNumPound
      // 
      this.dialNumPound.Location = new System.Drawing.Point(152, 186);
      this.dialNumPound.Name = "BTN_DIALNUM_POUND";
      this.dialNumPound.Size = new System.Drawing.Size(68, 30);
      this.dialNumPound.TabIndex = 16;
      this.dialNumPound.Text = "#";
      this.dialNumPound.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // dialNumPlus
      // 
      this.dialNumPlus.Location = new System.Drawing.Point(8, 220);
      this.dialNumPlus.Name = "BTN_DIALNUM_PLUS";
      this.dialNumPlus.Size = new System.Drawing.Size(68, 26);
      this.dialNumPlus.TabIndex = 17;
      this.dialNumPlus.Text = "+";
      this.dialNumPlus.Click += new System.EventHandler(this.OnDialNumberClick);
      // 
      // btnVoicemail
      // 
      this.btnVoicemail.Location = new System.Drawing.Point(80, 220);
      this.btnVoicemail.Name = "BTN_VOICEMAIL";
      this.btnVoicemail.Size = new System.Drawing.Size(68, 26);
      this.btnVoicemail.TabIndex = 18;
      this.btnVoicemail.Text = "_LB_VOICEMAIL";
      this.btnVoicemail.Click += new System.EventHandler(this.OnVoicemailClick);
      // 
      // btnBis
      // 
      this.btnBis.Location = new System.Drawing.Point(152, 220);
      this.btnBis.Name = "BTN_BIS";
      this.btnBis.Size = new System.Drawing.Size(68, 26);
      this.btnBis.TabIndex = 19;
      this.btnBis.Text = "_LB_REDIAL";
      this.btnBis.Click += new System.EventHandler(this.OnRedialClick);
      // 
      // btnDial
      // 
      this.btnDial.Location = new System.Drawing.Point(8, 250);
      this.btnDial.Name = "BTN_DIAL";
      this.btnDial.Size = new System.Drawing.Size(104, 28);
      this.btnDial.TabIndex = 20;
      this.btnDial.Text = "_LB_DIAL";
      this.btnDial.Click += new System.EventHandler(this.OnDialClick);
      // 
      // btnHangup
      // 
      this.btnHangup.Location = new System.Drawing.Point(116, 250);
      this.btnHangup.Name = "BTN_HANGUP";
      this.btnHangup.Size = new System.Drawing.Size(104, 28);
      this.btnHangup.TabIndex = 21;
      this.btnHangup.Text = "_LB_HANGUP";
      this.btnHangup.Click += new System.EventHandler(this.OnHangUpClick);
      // 
      // btnDir
      // 
      this.btnDir.Location = new System.Drawing.Point(8, 282);
      this.btnDir.Name = "BTN_DIR";
      this.btnDir.Size = new System.Drawing.Size(68, 26);
      this.btnDir.TabIndex = 22;
      this.btnDir.Text = "_LB_DIRECTORY";
      this.btnDir.Click += new System.EventHandler(this.OnDirectoryClick);
      // 
      // btnTransfert
      // 
      this.btnTransfert.Location = new System.Drawing.Point(80, 282);
      this.btnTransfert.Name = "BTN_TRANSFERT";
      this.btnTransfert.Size = new System.Drawing.Size(68, 26);
      this.btnTransfert.TabIndex = 23;
      this.btnTransfert.Text = "_LB_HOLD";
      this.btnTransfert.Click += new System.EventHandler(this.OnTransferClick);
      // 
      // btnDialSettings
      // 
      this.btnDialSettings.Location = new System.Drawing.Point(152, 282);
      this.btnDialSettings.Name = "BTN_DIALSETTINGS";
      this.btnDialSettings.Size = new System.Drawing.Size(68, 26);
      this.btnDialSettings.TabIndex = 24;
      this.btnDialSettings.Text = "_LB_SETTINGS";
      this.btnDialSettings.Click += new System.EventHandler(this.OnDialSettingsClick);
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
      // sbcVolume
      // 
      this.sbcVolume.Location = new System.Drawing.Point(50, 312);
      this.sbcVolume.Maximum = 9;
      this.sbcVolume.Name = "SBC_VOLUME";
      this.sbcVolume.Size = new System.Drawing.Size(128, 24);
      this.sbcVolume.TabIndex = 40;
      this.sbcVolume.Value = 4;
      this.sbcVolume.ValueChanged += new System.EventHandler(this.OnExternalControlActionClicked);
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
      this.Controls.Add(this.imgLightDialer);
      this.Controls.Add(this.tbcEditNum);
      this.Controls.Add(this.btnErase);
      this.Controls.Add(this.dialNum1);
      this.Controls.Add(this.dialNum2);
      this.Controls.Add(this.dialNum3);
      this.Controls.Add(this.dialNum4);
      this.Controls.Add(this.dialNum5);
      this.Controls.Add(this.dialNum6);
      this.Controls.Add(this.dialNum7);
      this.Controls.Add(this.dialNum8);
      this.Controls.Add(this.dialNum9);
      this.Controls.Add(this.dialNumStar);
      this.Controls.Add(this.dialNum0);
      this.Controls.Add(this.dialNumPound);
      this.Controls.Add(this.dialNumPlus);
      this.Controls.Add(this.btnVoicemail);
      this.Controls.Add(this.btnBis);
      this.Controls.Add(this.btnDial);
      this.Controls.Add(this.btnHangup);
      this.Controls.Add(this.btnDir);
      this.Controls.Add(this.btnTransfert);
      this.Controls.Add(this.btnDialSettings);
      this.Controls.Add(this.btnVolDown);
      this.Controls.Add(this.btnVolUp);
      this.Controls.Add(this.btnMicMuteOn);
      this.Controls.Add(this.btnMicMuteOff);
      this.Controls.Add(this.btnFreehandOn);
      this.Controls.Add(this.btnFreehandOff);
      this.Controls.Add(this.btnMinimize);
      this.Controls.Add(this.btnQuit);
      this.Controls.Add(this.sbcVolume);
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
      ((System.ComponentModel.ISupportInitialize)(this.sbcVolume)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
