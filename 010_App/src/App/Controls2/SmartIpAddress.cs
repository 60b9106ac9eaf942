/*
 * Provides a WinForms user control for entering an IPv4 address in four three-character text
 * boxes, each separated by a dot label. For each octet the control keeps an inclusive minimum and
 * maximum in range. While the user types, each box's TextChanged handler strips anything that is
 * not a digit. It moves focus to the next box when a '.' is typed or when three characters are
 * entered. When a box loses focus, its Validating handler clamps the value into range and fills an
 * empty box with the minimum. IpAddress joins or splits the four texts on dots, and IsValidAddress
 * checks all four against range without changing them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;


    /// <summary>
    /// IP address control that restricts input values based on constraints that are specified. All address entries are constrained 0-255.
    /// In addition, you can set a network prefix by using minimum and maximum values for any one of the 4 octets of the IP address.
    /// For example if you specify a minimum value of 132 for the first octet of an IP address, and a maximum value of 132, the user can only type 132 in the first octet.
    /// </summary>
namespace App.Controls2
{
    /// <summary>
    /// Octet i uses textBoxIP(i+1) and row i of range. InitializeComponent wires one TextChanged
    /// handler and one Validating handler to each box.
    /// </summary>
    public class SmartIpAddress : UserControl
    {
        #region private fields and methods

        /// <summary>
        /// One row per octet, with column 0 as the minimum and column 1 as the maximum, both
        /// inclusive. The Validating handlers and IsValidAddress read it. It holds zeros until the
        /// constructor assigns MaskRange.
        /// </summary>
        private int[,] range;
        private bool maskRange;

        private System.ComponentModel.IContainer components;
        private TextBox textBoxIP1;
        private Panel panel1;
        private Label label1;
        private TextBox textBoxIP4;
        private Label label3;
        private TextBox textBoxIP3;
        private Label label2;
        private TextBox textBoxIP2;
        /// <summary>
        /// These are the characters the input handlers keep in a box. Any other character is
        /// removed, and a removed '.' also moves focus to the next box.
        /// </summary>
        private readonly string DigitOnlyIP = "0123456789";

        public SmartIpAddress()
        {
            InitializeComponent();
            // The table must exist before MaskRange is assigned, because the setter writes into
            // it. Assigning false gives 1-255 for the first octet and 0-255 for the others.
            range = new int[4, 2];
            MaskRange = false;
        }

        /// <summary>
        /// The property is write-only. True allows 0-255 in every octet, and false raises the first
        /// octet's minimum to 1. Either way all four rows are rewritten, so any limits set earlier
        /// by the Set...OctetRange methods are lost; assign this before calling them.
        /// </summary>
        public bool MaskRange
        {
            set
            {
                maskRange = value;
                if (value)
                {
                    range[0, 0] = 0;
                    range[1, 0] = 0;
                    range[2, 0] = 0;
                    range[3, 0] = 0;
                    range[0, 1] = 255;
                    range[1, 1] = 255;
                    range[2, 1] = 255;
                    range[3, 1] = 255;
                }
                else
                {
                    range[0, 0] = 1;
                    range[1, 0] = 0;
                    range[2, 0] = 0;
                    range[3, 0] = 0;
                    range[0, 1] = 255;
                    range[1, 1] = 255;
                    range[2, 1] = 255;
                    range[3, 1] = 255;
                }
            }
        }

        /// <summary>
        /// Get or set the ip address.
        /// </summary>
        public string IpAddress
        {
            // Joins the four box texts with dots exactly as they stand, with no checks. An empty
            // box gives a result such as "10..0.1".
            get { return string.Format("{0}.{1}.{2}.{3}", textBoxIP1.Text, textBoxIP2.Text, textBoxIP3.Text, textBoxIP4.Text); }
            set
            {
                // A null or empty value clears all four boxes.
                if (value != null && value.Length > 0)
                {
                    int dotCount = 0;
                    string tmp = "";
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i] == '.')
                        {
                            switch (dotCount)
                            {
                                case 0:
                                    textBoxIP1.Text = tmp;
                                    break;
                                case 1:
                                    textBoxIP2.Text = tmp;
                                    break;
                                case 2:
                                    textBoxIP3.Text = tmp;
                                    break;
                                case 3:
                                    textBoxIP4.Text = tmp;
                                    break;
                            }

                            tmp = "";
                            dotCount++;
                        }
                        else
                        {
                            tmp += value[i];
                        }
                    }

                    // The last part is written only when there were exactly three dots and the
                    // part is not empty. For "10.0", only the first box changes and the rest keep
                    // their text. For "1.2.3.4.5", a fourth dot puts "4" in the fourth box and "5"
                    // is dropped.
                    if (tmp != "" && dotCount == 3)
                    {
                        textBoxIP4.Text = tmp;
                    }
                }
                else
                {
                    textBoxIP1.Text = "";
                    textBoxIP2.Text = "";
                    textBoxIP3.Text = "";
                    textBoxIP4.Text = "";
                }
            }
        }

        /// <summary>
        /// Sets the permissible range of the first octet in the IP address.
        /// </summary>
        /// <param name="min">the minimum value</param>
        /// <param name="max">the maximum value</param>
        public void SetFirstOctetRange(int min, int max)
        {
            // A minimum outside 0-255 falls back to 0. A maximum that is below the minimum, or
            // is above 255, falls back to 255. So (132, 132) gives 132 only, and (300, 10) gives
            // 0-10.
            if (min < 0 || min > 255)
                min = 0;
            if (max < min || max > 255)
                max = 255;

            range[0, 0] = min;
            range[0, 1] = max;
        }

        /// <summary>
        /// Sets the permissible range of the second octet in the IP address.
        /// </summary>
        /// <param name="min">the minimum value</param>
        /// <param name="max">the maximum value</param>
        public void SetSecondOctetRange(int min, int max)
        {
            // Uses the same fallbacks as the first octet, applied to row 1. For example, (-5, 300)
            // gives 0-255.
            if (min < 0 || min > 255)
                min = 0;
            if (max < min || max > 255)
                max = 255;

            range[1, 0] = min;
            range[1, 1] = max;
        }

        /// <summary>
        /// Sets the permissible range of the third octet in the IP address.
        /// </summary>
        /// <param name="min">the minimum value</param>
        /// <param name="max">the maximum value</param>
        public void SetThirdOctetRange(int min, int max)
        {
            // Uses the same fallbacks, applied to row 2 of range for the third box.
            if (min < 0 || min > 255)
                min = 0;
            if (max < min || max > 255)
                max = 255;

            range[2, 0] = min;
            range[2, 1] = max;
        }

        /// <summary>
        /// Sets the permissible range of the fourth octet in the IP address.
        /// </summary>
        /// <param name="min">the minimum value</param>
        /// <param name="max">the maximum value</param>
        public void SetFourthOctetRange(int min, int max)
        {
            // Uses the same fallbacks, applied to row 3 of range for the fourth box.
            if (min < 0 || min > 255)
                min = 0;
            if (max < min || max > 255)
                max = 255;

            range[3, 0] = min;
            range[3, 1] = max;
        }

        /// <summary>
        /// Runs when the first box loses focus, and only while the control is enabled. A value
        /// outside range is replaced by the nearer bound; for example, 0 becomes 1 when MaskRange
        /// is false, and 300 becomes 255. An empty box gets the minimum. e.Cancel is never set, so
        /// focus always leaves the box.
        /// </summary>
        private void ValidatingHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Enabled)
            {
                if (textBoxIP1.Text.Length > 0)
                {
                    int value = int.Parse(textBoxIP1.Text);
                    if (value < range[0, 0])
                    {
                        textBoxIP1.Text = range[0, 0].ToString();
                    }
                    else if (value > range[0, 1])
                    {
                        textBoxIP1.Text = range[0, 1].ToString();
                    }
                }
                else
                {
                    textBoxIP1.Text = range[0, 0].ToString();
                }

            }

        }

        /// <summary>
        /// Handles TextChanged for the first box. It drops each character not in DigitOnlyIP and
        /// writes the box back only if something was removed. Either a removed '.' or reaching
        /// MaxLength, which InitializeComponent sets to 3, moves focus to the second box. So typing
        /// "192" or "19." jumps ahead.
        /// </summary>
        private void InputCheckingHandler(object sender, System.EventArgs e)
        {
            if (textBoxIP1.Text.Length > 0)
            {
                bool move = false;
                bool changed = false;
                string tmp = textBoxIP1.Text;

                for (int i = 0; i < tmp.Length; i++)
                {
                    if (DigitOnlyIP.IndexOf(tmp[i]) == -1)
                    {
                        if (tmp[i] == '.')
                            move = true;

                        tmp = tmp.Remove(i, 1);
                        changed = true;
                    }
                }

                if (changed)
                {
                    textBoxIP1.Text = tmp;
                }
                if (textBoxIP1.Text.Length == textBoxIP1.MaxLength)
                    move = true;

                if (move)
                {
                    textBoxIP2.Focus();
                }
            }
        }

        /// <summary>
        /// Clamps the second box against row 1 in the same way ValidatingHandler does for the
        /// first.
        /// </summary>
        private void ValidatingHandler1(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Enabled)
            {
                if (textBoxIP2.Text.Length > 0)
                {
                    int value = int.Parse(textBoxIP2.Text);
                    if (value < range[1, 0])
                    {
                        textBoxIP2.Text = range[1, 0].ToString();
                    }
                    else if (value > range[1, 1])
                    {
                        textBoxIP2.Text = range[1, 1].ToString();
                    }
                }
                else
                {
                    textBoxIP2.Text = range[1, 0].ToString();
                }
            }
        }

        /// <summary>
        /// Filters the second box in the same way as InputCheckingHandler, moving focus on to the
        /// third box.
        /// </summary>
        private void InputCheckingHandler1(object sender, System.EventArgs e)
        {
            if (textBoxIP2.Text.Length > 0)
            {
                bool move = false;
                bool changed = false;
                string tmp = textBoxIP2.Text;

                for (int i = 0; i < tmp.Length; i++)
                {
                    if (DigitOnlyIP.IndexOf(tmp[i]) == -1)
                    {
                        if (tmp[i] == '.')
                            move = true;

                        tmp = tmp.Remove(i, 1);
                        changed = true;
                    }
                }

                if (changed)
                {
                    textBoxIP2.Text = tmp;
                }
                if (textBoxIP2.Text.Length == textBoxIP2.MaxLength)
                    move = true;

                if (move)
                {
                    textBoxIP3.Focus();
                }
            }
        }

        /// <summary>
        /// Clamps the third box against row 2 in the same way.
        /// </summary>
        private void ValidatingHandler2(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Enabled)
            {
                if (textBoxIP3.Text.Length > 0)
                {
                    int value = int.Parse(textBoxIP3.Text);
                    if (value < range[2, 0])
                    {
                        textBoxIP3.Text = range[2, 0].ToString();
                    }
                    else if (value > range[2, 1])
                    {
                        textBoxIP3.Text = range[2, 1].ToString();
                    }
                }
                else
                {
                    textBoxIP3.Text = range[2, 0].ToString();
                }
            }
        }

        /// <summary>
        /// Filters the third box in the same way, moving focus on to the fourth box.
        /// </summary>
        private void InputCheckingHandler2(object sender, System.EventArgs e)
        {
            if (textBoxIP3.Text.Length > 0)
            {
                bool move = false;
                bool changed = false;
                string tmp = textBoxIP3.Text;

                for (int i = 0; i < tmp.Length; i++)
                {
                    if (DigitOnlyIP.IndexOf(tmp[i]) == -1)
                    {
                        if (tmp[i] == '.')
                            move = true;

                        tmp = tmp.Remove(i, 1);
                        changed = true;
                    }
                }

                if (changed)
                {
                    textBoxIP3.Text = tmp;
                }
                if (textBoxIP3.Text.Length == textBoxIP3.MaxLength)
                    move = true;

                if (move)
                {
                    textBoxIP4.Focus();
                }
            }
        }

        /// <summary>
        /// Clamps the fourth box against row 3 in the same way.
        /// </summary>
        private void ValidatingHandler3(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Enabled)
            {
                if (textBoxIP4.Text.Length > 0)
                {
                    int value = int.Parse(textBoxIP4.Text);
                    if (value < range[3, 0])
                    {
                        textBoxIP4.Text = range[3, 0].ToString();
                    }
                    else if (value > range[3, 1])
                    {
                        textBoxIP4.Text = range[3, 1].ToString();
                    }
                }
                else
                {
                    textBoxIP4.Text = range[3, 0].ToString();
                }
            }
        }

        /// <summary>
        /// Filters the fourth box like the others but never moves focus, since there is no later
        /// box. A typed '.' is simply removed.
        /// </summary>
        private void InputCheckingHandler3(object sender, System.EventArgs e)
        {
            if (textBoxIP4.Text.Length > 0)
            {
                bool changed = false;
                string tmp = textBoxIP4.Text;

                for (int i = 0; i < tmp.Length; i++)
                {
                    if (DigitOnlyIP.IndexOf(tmp[i]) == -1)
                    {

                        tmp = tmp.Remove(i, 1);
                        changed = true;
                    }
                }

                if (changed)
                {
                    textBoxIP4.Text = tmp;
                }

            }

        }

        bool IsNumeric(string inputString)
        {
            // Returns true only for one or more ASCII digits. An empty string fails, so
            // IsValidAddress rejects an empty box.
            return Regex.IsMatch(inputString, @"^[0-9]+$");
        }

        #endregion

        public bool IsValidAddress()
        {
            if (IsNumeric(textBoxIP1.Text))
            {
                int i = int.Parse(textBoxIP1.Text);
                if (i < range[0, 0] || i > range[0, 1])
                    return false;
            }
            else
                return false;

            if (IsNumeric(textBoxIP2.Text))
            {
                int i = int.Parse(textBoxIP2.Text);
                if (i < range[1, 0] || i > range[1, 1])
                    return false;
            }
            else
                return false;

            if (IsNumeric(textBoxIP3.Text))
            {
                int i = int.Parse(textBoxIP3.Text);
                if (i < range[2, 0] || i > range[2, 1])
                    return false;
            }
            else
                return false;

            if (IsNumeric(textBoxIP4.Text))
            {
                int i = int.Parse(textBoxIP4.Text);
                if (i < range[3, 0] || i > range[3, 1])
                    return false;
            }
            else
                return false;

            return true;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only when disposing is true, then lets
            // the base class dispose the control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxIP1 = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxIP4 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxIP3 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxIP2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            this.textBoxIP1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxIP1.Location = new System.Drawing.Point(3, 3);
            this.textBoxIP1.MaxLength = 3;
            this.textBoxIP1.Name = "textBoxIP1";
            this.textBoxIP1.Size = new System.Drawing.Size(24, 13);
            this.textBoxIP1.TabIndex = 0;
            this.textBoxIP1.Text = "255";
            this.textBoxIP1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxIP1.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingHandler);
            this.textBoxIP1.TextChanged += new System.EventHandler(this.InputCheckingHandler);


            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.textBoxIP4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.textBoxIP3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.textBoxIP2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.textBoxIP1);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(164, 22);
            this.panel1.TabIndex = 1;

            this.textBoxIP4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxIP4.Location = new System.Drawing.Point(135, 3);
            this.textBoxIP4.MaxLength = 3;
            this.textBoxIP4.Name = "textBoxIP4";
            this.textBoxIP4.Size = new System.Drawing.Size(24, 13);
            this.textBoxIP4.TabIndex = 6;
            this.textBoxIP4.Text = "255";
            this.textBoxIP4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxIP4.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingHandler3);
            this.textBoxIP4.TextChanged += new System.EventHandler(this.InputCheckingHandler3);


            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(120, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = ".";


            this.textBoxIP3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxIP3.Location = new System.Drawing.Point(91, 3);
            this.textBoxIP3.MaxLength = 3;
            this.textBoxIP3.Name = "textBoxIP3";
            this.textBoxIP3.Size = new System.Drawing.Size(24, 13);
            this.textBoxIP3.TabIndex = 4;
            this.textBoxIP3.Text = "255";
            this.textBoxIP3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxIP3.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingHandler2);
            this.textBoxIP3.TextChanged += new System.EventHandler(this.InputCheckingHandler2);


            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(76, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = ".";


            this.textBoxIP2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxIP2.Location = new System.Drawing.Point(47, 4);
            this.textBoxIP2.MaxLength = 3;
            this.textBoxIP2.Name = "textBoxIP2";
            this.textBoxIP2.Size = new System.Drawing.Size(24, 13);
            this.textBoxIP2.TabIndex = 2;
            this.textBoxIP2.Text = "255";
            this.textBoxIP2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxIP2.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingHandler1);
            this.textBoxIP2.TextChanged += new System.EventHandler(this.InputCheckingHandler1);


            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = ".";


            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "SmartIPAddress";
            this.Size = new System.Drawing.Size(170, 28);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }

}
