/*
 * A private modal form backs InputBox. Pokaz shows it with ShowDialog and returns Stan, which only
 * the Ok button sets to true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenvaVik.Controls;

namespace RenvaVik.DialogForms
{
    public partial class InputBox
    {
        private class formInputBox : System.Windows.Forms.Form
        {
            public Label label1;
            private XPButton BT_Ok;
            private XPButton BT_Anuluj;
            private GroupBox groupBox1;
            public TextBox Odczyt;

            public bool Pokaz()
            {
                // Blocks until one of the button handlers closes the form.
                ShowDialog();
                return Stan;
            }

            private System.ComponentModel.Container components = null;

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Set only by the two click handlers. Enter clicks Ok through AcceptButton and Escape
            /// clicks Anuluj through CancelButton, so both keys pass through those handlers.
            /// </summary>
            bool Stan = false;

            public formInputBox()
            {
                InitializeComponent();
                Stan = false;
            }
            
            private void InitializeComponent()
            {
                this.label1 = new System.Windows.Forms.Label();
                this.Odczyt = new System.Windows.Forms.TextBox();
                this.BT_Ok = new XPButton();
                this.BT_Anuluj = new XPButton();
                this.groupBox1 = new System.Windows.Forms.GroupBox();
                this.groupBox1.SuspendLayout();
                this.SuspendLayout();
                // 
                // label1
                // 
                this.label1.BackColor = System.Drawing.Color.Gainsboro;
                this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                this.label1.Location = new System.Drawing.Point(8, 16);
                this.label1.Name = "label1";
                this.label1.Size = new System.Drawing.Size(336, 32);
                this.label1.TabIndex = 0;
                this.label1.Text = "label1";
                this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                // 
                // Odczyt
                // 
                this.Odczyt.Location = new System.Drawing.Point(8, 54);
                this.Odczyt.Name = "Odczyt";
                this.Odczyt.Size = new System.Drawing.Size(336, 21);
                this.Odczyt.TabIndex = 0;
                this.Odczyt.Text = "";
                // 
                // BT_Ok
                // 
                this.BT_Ok.AdjustImageLocation = new System.Drawing.Point(0, 0);
                this.BT_Ok.Location = new System.Drawing.Point(136, 80);
                this.BT_Ok.Name = "BT_Ok";
                this.BT_Ok.Size = new System.Drawing.Size(104, 24);
                this.BT_Ok.TabIndex = 1;
                this.BT_Ok.Text = "Ok";
                this.BT_Ok.Click += new System.EventHandler(this.BT_Ok_Click);
                // 
                // BT_Anuluj
                // 
                this.BT_Anuluj.AdjustImageLocation = new System.Drawing.Point(0, 0);
                this.BT_Anuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.BT_Anuluj.Location = new System.Drawing.Point(240, 80);
                this.BT_Anuluj.Name = "BT_Anuluj";
                this.BT_Anuluj.Size = new System.Drawing.Size(104, 24);
                this.BT_Anuluj.TabIndex = 2;
                this.BT_Anuluj.Text = "Anuluj";
                this.BT_Anuluj.Click += new System.EventHandler(this.BT_Anuluj_Click);
                // 
                // groupBox1
                // 
                this.groupBox1.Controls.Add(this.label1);
                this.groupBox1.Controls.Add(this.Odczyt);
                this.groupBox1.Controls.Add(this.BT_Ok);
                this.groupBox1.Controls.Add(this.BT_Anuluj);
                this.groupBox1.Location = new System.Drawing.Point(0, -6);
                this.groupBox1.Name = "groupBox1";
                this.groupBox1.Size = new System.Drawing.Size(352, 112);
                this.groupBox1.TabIndex = 4;
                this.groupBox1.TabStop = false;
                // 
                // InputBox
                // 
                this.AcceptButton = this.BT_Ok;
                this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
                this.CancelButton = this.BT_Anuluj;
                this.ClientSize = new System.Drawing.Size(352, 106);
                this.ControlBox = false;
                this.Controls.Add(this.groupBox1);
                this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                this.MaximizeBox = false;
                this.MinimizeBox = true;
                this.Name = "InputBox";
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.Text = "InputBox";
                this.TopMost = true;
                this.groupBox1.ResumeLayout(false);
                this.ResumeLayout(false);

            }

            private void BT_Ok_Click(object sender, EventArgs e)
            {
                Stan = true;
                this.Close();
            }

            private void BT_Anuluj_Click(object sender, EventArgs e)
            {
                Stan = false;
                this.Close();
            }
           
        }
    }

}
