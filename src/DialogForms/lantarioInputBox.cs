/*
 * Modal prompt that shows a text box for a string initial value or a date-time picker for a
 * DateTime one, and on Ok copies the edited value into Value.
 */
using System;
using System.Windows.Forms;

namespace RenvaVik.DialogForms
{
	public partial class lantarioInputBox : System.Windows.Forms.Form
	{
		object InitValue = null;

        public object Value;
		public lantarioInputBox(string Text,string Caption,object InitValue)
		{
			InitializeComponent();
			this.InitValue = InitValue;
			this.Text = Caption;
			lab_Text.Text = Text;
			// InitValue must be non-null, since GetType is called on it; any other type leaves
			// both inputs hidden.
			if(InitValue.GetType() == typeof(string))
			{
				txt_TextBox.Text =(string) InitValue;
				txt_TextBox.Visible = true;
			}
			else if(InitValue.GetType() == typeof(DateTime))
			{
				dateTimePicker1.Value = (DateTime)InitValue;
				dateTimePicker1.Visible = true;
			}
		}
		
		void BT_Ok_Click(object sender, System.EventArgs e)
		{
			if(InitValue.GetType() == typeof(string))
			{
				Value=	txt_TextBox.Text;
			}
			else if(InitValue.GetType() == typeof(DateTime))
			{
				Value=	dateTimePicker1.Value;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
