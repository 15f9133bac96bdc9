/*
 * Builds the Options dialog entirely in code and round-trips six user settings through it. The
 * constructor copies each setting into a control, then lays the controls out in rows by pairing a
 * label array with a control array by index. The Save button's handler converts each control's
 * value back to the setting's type, persists the settings and closes the dialog.
 */
using System;
using System.Windows.Forms;
using WindowsFormsApplication1.Properties;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// The Options dialog: shows the six user settings and saves them; check() reads them again at
    /// the next poll.
    /// </summary>
    public class Form2 : Form
    {
        private TextBox cpname = new TextBox();
        private TextBox cppass = new TextBox();
        private TextBox s_url = new TextBox();
        /// <summary>
        /// Whole minutes between polls; Minimum 1 keeps the derived timer interval above zero.
        /// </summary>
        private NumericUpDown poll_time = new NumericUpDown();
        private NumericUpDown red = new NumericUpDown();
        private NumericUpDown amber = new NumericUpDown();
        private Button btnSave = new Button();

        public Form2()
        {
            Text = "Options";
            // Under Mono, Save() writes empty values for the settings that the process never read,
            // so all six are read here.
            cpname.Text = Settings.Default.cpname;
            cppass.Text = Settings.Default.cppass;
            cppass.UseSystemPasswordChar = true;
            s_url.Text = Settings.Default.s_url;
            // The timer's interval is poll_time * 60 * 1000 milliseconds in an int.
            poll_time.Minimum = 1;
            // 35791 minutes is the largest value whose 35791 * 60000 = 2147460000 milliseconds
            // still fits. Minimum and Maximum are set before Value because the NumericUpDown
            // default Maximum of 100 would reject larger stored values.
            poll_time.Maximum = int.MaxValue / 60000;
            // A stored poll_time outside 1..35791 makes this assignment throw
            // ArgumentOutOfRangeException.
            poll_time.Value = Settings.Default.poll_time;
            red.DecimalPlaces = amber.DecimalPlaces = 2;
            red.Increment = amber.Increment = 0.01m;
            // Raised before Value is set for the same reason; a stored limit below 0 or above 1000
            // throws on assignment.
            red.Maximum = amber.Maximum = 1000;
            red.Value = (decimal)Settings.Default.red;
            amber.Value = (decimal)Settings.Default.amber;

            // Row i sits at y = 10 + i * 30, and labels start 3 pixels lower to line up with the
            // field text. The last row spans y = 160 to 180, above the button at 190.
            string[] labels = { "User name", "Password", "Server host", "Poll time (minutes)", "Red load limit", "Amber load limit" };
            Control[] fields = { cpname, cppass, s_url, poll_time, red, amber };
            for (int i = 0; i < fields.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Left = 10, Top = 13 + i * 30, Width = 130 });
                fields[i].SetBounds(150, 10 + i * 30, 150, 20);
                Controls.Add(fields[i]);
            }
            btnSave.Text = "Save";
            btnSave.SetBounds(225, 190, 75, 25);
            btnSave.Click += OnSave;
            Controls.Add(btnSave);
            // Pressing Enter in any field runs OnSave.
            AcceptButton = btnSave;
            ClientSize = new System.Drawing.Size(315, 225);
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        /// <summary>
        /// The decimal values are cast back to int and double to match the setting types, and Save
        /// runs before Close so the dialog ends only after the values are written.
        /// </summary>
        private void OnSave(object sender, EventArgs e)
        {
            Settings.Default.cpname = cpname.Text;
            Settings.Default.cppass = cppass.Text;
            Settings.Default.s_url = s_url.Text;
            Settings.Default.poll_time = (int)poll_time.Value;
            Settings.Default.red = (double)red.Value;
            Settings.Default.amber = (double)amber.Value;
            Settings.Default.Save();
            Close();
        }
    }
}
