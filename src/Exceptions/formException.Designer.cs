using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenvaVik.Exceptions
{
	public partial class formException : System.Windows.Forms.Form
	{
		private RenvaVik.Controls.XPButton btn_Wyslij;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.TextBox txt_Exception;
		private RenvaVik.Controls.XPButton btn_Zamknij;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label3;
		private RenvaVik.Controls.XPButton btn_Mail;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components = null;
		private System.Exception Exp;
		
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formException));
			this.btn_Wyslij = new RenvaVik.Controls.XPButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.txt_Exception = new System.Windows.Forms.TextBox();
			this.btn_Zamknij = new RenvaVik.Controls.XPButton();
			this.panel = new System.Windows.Forms.Panel();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btn_Mail = new RenvaVik.Controls.XPButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn_Wyslij
			// 
			this.btn_Wyslij.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this.btn_Wyslij.BtnShape = RenvaVik.Controls.emunType.BtnShape.Rectangle;
			this.btn_Wyslij.BtnStyle = RenvaVik.Controls.emunType.XPStyle.Default;
			this.btn_Wyslij.Location = new System.Drawing.Point(304, 288);
			this.btn_Wyslij.Name = "btn_Wyslij";
			this.btn_Wyslij.Size = new System.Drawing.Size(120, 24);
			this.btn_Wyslij.TabIndex = 0;
			this.btn_Wyslij.Text = "Wyślij raport";
			this.toolTip1.SetToolTip(this.btn_Wyslij, "Wyślij raport");
			this.btn_Wyslij.UseVisualStyleBackColor = true;
			this.btn_Wyslij.Click += new System.EventHandler(this.btn_Wyslij_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// txt_Exception
			// 
			this.txt_Exception.Location = new System.Drawing.Point(56, 40);
			this.txt_Exception.Multiline = true;
			this.txt_Exception.Name = "txt_Exception";
			this.txt_Exception.ReadOnly = true;
			this.txt_Exception.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txt_Exception.Size = new System.Drawing.Size(496, 104);
			this.txt_Exception.TabIndex = 3;
			// 
			// btn_Zamknij
			// 
			this.btn_Zamknij.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this.btn_Zamknij.BtnShape = RenvaVik.Controls.emunType.BtnShape.Rectangle;
			this.btn_Zamknij.BtnStyle = RenvaVik.Controls.emunType.XPStyle.Default;
			this.btn_Zamknij.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Zamknij.Location = new System.Drawing.Point(432, 288);
			this.btn_Zamknij.Name = "btn_Zamknij";
			this.btn_Zamknij.Size = new System.Drawing.Size(120, 24);
			this.btn_Zamknij.TabIndex = 4;
			this.btn_Zamknij.Text = "Zamknij";
			this.btn_Zamknij.UseVisualStyleBackColor = true;
			this.btn_Zamknij.Click += new System.EventHandler(this.btn_Zamknij_Click);
			// 
			// panel
			// 
			this.panel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel.Controls.Add(this.textBox1);
			this.panel.Controls.Add(this.label3);
			this.panel.Controls.Add(this.label1);
			this.panel.Controls.Add(this.pictureBox1);
			this.panel.Controls.Add(this.txt_Exception);
			this.panel.Location = new System.Drawing.Point(0, 0);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(560, 280);
			this.panel.TabIndex = 5;
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(56, 184);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(496, 80);
			this.textBox1.TabIndex = 6;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(56, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(424, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "Informacja użytkownika (np. jak doszło do pojawienia się błędu):";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(56, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(512, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Aplikacja wykonała nieprawidłową operację podczas wykonywania:";
			// 
			// btn_Mail
			// 
			this.btn_Mail.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this.btn_Mail.BtnShape = RenvaVik.Controls.emunType.BtnShape.Rectangle;
			this.btn_Mail.BtnStyle = RenvaVik.Controls.emunType.XPStyle.Default;
			this.btn_Mail.Location = new System.Drawing.Point(112, 288);
			this.btn_Mail.Name = "btn_Mail";
			this.btn_Mail.Size = new System.Drawing.Size(184, 24);
			this.btn_Mail.TabIndex = 6;
			this.btn_Mail.Text = "Wyślij raport mail`em";
			this.btn_Mail.UseVisualStyleBackColor = true;
			this.btn_Mail.Click += new System.EventHandler(this.btn_Mail_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			// 
			// formException
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.CancelButton = this.btn_Zamknij;
			this.ClientSize = new System.Drawing.Size(560, 318);
			this.Controls.Add(this.btn_Mail);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.btn_Zamknij);
			this.Controls.Add(this.btn_Wyslij);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formException";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Wyjątek";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panel.ResumeLayout(false);
			this.panel.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
