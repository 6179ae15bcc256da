using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenvaVik.DialogForms
{
	partial class lantarioInputBox : System.Windows.Forms.Form
	{
		private RenvaVik.Controls.XPButton BT_Ok;
		private RenvaVik.Controls.XPButton BT_Anuluj;
		private System.Windows.Forms.Label lab_Text;
		private System.Windows.Forms.TextBox txt_TextBox;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() {
			this.BT_Ok = new RenvaVik.Controls.XPButton();
			this.BT_Anuluj = new RenvaVik.Controls.XPButton();
			this.lab_Text = new System.Windows.Forms.Label();
			this.txt_TextBox = new System.Windows.Forms.TextBox();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// BT_Ok
			// 
			this.BT_Ok.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this.BT_Ok.BtnShape = RenvaVik.Controls.emunType.BtnShape.Rectangle;
			this.BT_Ok.BtnStyle = RenvaVik.Controls.emunType.XPStyle.Default;
			this.BT_Ok.Location = new System.Drawing.Point(312, 104);
			this.BT_Ok.Name = "BT_Ok";
			this.BT_Ok.Size = new System.Drawing.Size(88, 24);
			this.BT_Ok.TabIndex = 3;
			this.BT_Ok.Text = "Ok";
			this.BT_Ok.Click += new System.EventHandler(this.BT_Ok_Click);
			// 
			// BT_Anuluj
			// 
			this.BT_Anuluj.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this.BT_Anuluj.BtnShape = RenvaVik.Controls.emunType.BtnShape.Rectangle;
			this.BT_Anuluj.BtnStyle = RenvaVik.Controls.emunType.XPStyle.Default;
			this.BT_Anuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BT_Anuluj.Location = new System.Drawing.Point(408, 104);
			this.BT_Anuluj.Name = "BT_Anuluj";
			this.BT_Anuluj.Size = new System.Drawing.Size(88, 24);
			this.BT_Anuluj.TabIndex = 4;
			this.BT_Anuluj.Text = "Anuluj";
			// 
			// lab_Text
			// 
			this.lab_Text.Location = new System.Drawing.Point(8, 16);
			this.lab_Text.Name = "lab_Text";
			this.lab_Text.Size = new System.Drawing.Size(488, 48);
			this.lab_Text.TabIndex = 5;
			this.lab_Text.Text = "label1";
			this.lab_Text.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txt_TextBox
			// 
			this.txt_TextBox.Location = new System.Drawing.Point(8, 72);
			this.txt_TextBox.Name = "txt_TextBox";
			this.txt_TextBox.Size = new System.Drawing.Size(488, 21);
			this.txt_TextBox.TabIndex = 6;
			this.txt_TextBox.Visible = false;
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.CustomFormat = "ddMMMMyyyy       HH:mm:ss";
			this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePicker1.Location = new System.Drawing.Point(8, 72);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(488, 21);
			this.dateTimePicker1.TabIndex = 7;
			this.dateTimePicker1.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.dateTimePicker1);
			this.groupBox1.Controls.Add(this.txt_TextBox);
			this.groupBox1.Controls.Add(this.lab_Text);
			this.groupBox1.Location = new System.Drawing.Point(0, -6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(504, 102);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			// 
			// lantarioInputBox
			// 
			this.AcceptButton = this.BT_Ok;
			this.AutoScaleMode = AutoScaleMode.None;
			this.CancelButton = this.BT_Anuluj;
			this.ClientSize = new System.Drawing.Size(504, 133);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.BT_Ok);
			this.Controls.Add(this.BT_Anuluj);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "lantarioInputBox";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "lantarioInputBox";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
