/*
 * Modal text prompt. The caller sets label1.Text and, if wanted, Odczyt.Text, then calls Pokaz,
 * which shows the dialog and blocks until it closes. Pokaz returns true only when Ok was pressed,
 * by click or by Enter, and then Odczyt.Text holds the answer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenvaVik.DialogForms
{
	/// <summary>
	/// Formatka InputBox bazująca na Form
	/// </summary>
	internal class formInputBox : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Label label1;
		private RenvaVik.Controls.XPButton BT_Ok;
		private RenvaVik.Controls.XPButton BT_Anuluj;
		public System.Windows.Forms.TextBox Odczyt;
		private System.Windows.Forms.GroupBox groupBox1;
		public Boolean Pokaz()
		{
			this.ShowDialog();
			return Stan;
		}
		/// <summary>
		/// Wymagana zmienna projektanta.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays false unless BT_Ok_Click ran, so Escape, Anuluj or any other way of closing reads
		/// as cancel.
		/// </summary>
		private bool Stan = false;

		public formInputBox()
		{
			//
			// Wymagane dla obsługi konstruktora formularzy systemu Windows Forms
			//
			InitializeComponent();
			Stan = false;


		}

		/// <summary>
		/// Wyczyść wszystkie używane zasoby.
		/// </summary>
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


		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.Odczyt = new System.Windows.Forms.TextBox();
			this.BT_Ok = new RenvaVik.Controls.XPButton();
			this.BT_Anuluj = new RenvaVik.Controls.XPButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();

			this.label1.BackColor = System.Drawing.Color.Gainsboro;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(336, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			this.Odczyt.Location = new System.Drawing.Point(8, 54);
			this.Odczyt.Name = "Odczyt";
			this.Odczyt.Size = new System.Drawing.Size(336, 21);
			this.Odczyt.TabIndex = 0;
			this.Odczyt.Text = "";

			this.BT_Ok.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this.BT_Ok.Location = new System.Drawing.Point(104, 80);
			this.BT_Ok.Name = "BT_Ok";
			this.BT_Ok.Size = new System.Drawing.Size(104, 24);
			this.BT_Ok.TabIndex = 1;
			this.BT_Ok.Text = "Ok";
			this.BT_Ok.Click += new System.EventHandler(this.BT_Ok_Click);

			this.BT_Anuluj.AdjustImageLocation = new System.Drawing.Point(0, 0);
			this.BT_Anuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BT_Anuluj.Location = new System.Drawing.Point(240, 80);
			this.BT_Anuluj.Name = "BT_Anuluj";
			this.BT_Anuluj.Size = new System.Drawing.Size(104, 24);
			this.BT_Anuluj.TabIndex = 2;
			this.BT_Anuluj.Text = "Anuluj";
			this.BT_Anuluj.Click += new System.EventHandler(this.BT_Anuluj_Click);

			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.Odczyt);
			this.groupBox1.Controls.Add(this.BT_Ok);
			this.groupBox1.Controls.Add(this.BT_Anuluj);
			this.groupBox1.Location = new System.Drawing.Point(0, -6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(352, 112);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;

			this.AcceptButton = this.BT_Ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.BT_Anuluj;
			this.ClientSize = new System.Drawing.Size(352, 106);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "formInputBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "InputBox";
			this.TopMost = true;
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void BT_Ok_Click(object sender, System.EventArgs e)
		{
			Stan = true;
			this.Close();
		}

		private void BT_Anuluj_Click(object sender, System.EventArgs e)
		{
			Stan = false;
			this.Close();
		}
	}
}
