using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Drawing;
using WindowsFormsApplication1;
using WindowsFormsApplication1.Properties;



namespace MyTrayApp
{
    public class SysTrayApp : Form
    {
        [STAThread]
        public static void Main()
        {
            Application.Run(new SysTrayApp());
        }

        private System.Windows.Forms.NotifyIcon trayIcon;
		private Button btncont = new Button();
		private TextBox TBox = new TextBox();
        private ContextMenu trayMenu;
        private int poll_time;
        private string cpname, cppass, server_uri;
        private double amber, red;
        private Bitmap off_bmp ;
        private Bitmap green_bmp;
        private Bitmap amber_bmp;
        private Bitmap red_bmp;
        private System.Drawing.Icon off_icon, green_icon, amber_icon, red_icon;

        public SysTrayApp()
        {
            // Create a tray menu.


            trayMenu = new ContextMenu();
            trayMenu.MenuItems.Add("Exit", OnExit);
            trayMenu.MenuItems.Add("Options", OnOptions);
            trayMenu.MenuItems.Add("Check Now", OnCheckNow);

            // The first check happens only after one full interval. Until then the tooltip reads
            // "Waiting..." and the off light shows.
            aTimer = new System.Timers.Timer((Settings.Default.poll_time * 60 * 1000));             //convert int to miliseconds  :  60 second *1000 miliseconds
            aTimer.Enabled = true;
            aTimer.Elapsed += OnTimedEvent;


            // Create a tray icon.
            trayIcon = new NotifyIcon();
            trayIcon.Text = "Waiting...";
             // Images load by relative path, so the PNG files must be in the working directory or
             // the constructor throws.
             off_bmp = new Bitmap("trafficlight_off.png");
            green_bmp = new Bitmap("trafficlight_green.png");
            amber_bmp = new Bitmap("trafficlight_yellow.png");
            red_bmp = new Bitmap("trafficlight_red.png");
            // Each light's icon is made once: a handle from GetHicon is never freed, so making one
            // at every check would leak a handle each poll.
            off_icon = System.Drawing.Icon.FromHandle(off_bmp.GetHicon());
            green_icon = System.Drawing.Icon.FromHandle(green_bmp.GetHicon());
            amber_icon = System.Drawing.Icon.FromHandle(amber_bmp.GetHicon());
            red_icon = System.Drawing.Icon.FromHandle(red_bmp.GetHicon());
            // Add menu to tray icon and show it.

            trayIcon.Icon = off_icon;
            trayIcon.ContextMenu = trayMenu;
            trayIcon.Visible = true;
        }
        // Specify what you want to happen when the Elapsed event is 
        // raised.
        private System.Timers.Timer aTimer;


        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread; the lock keeps check() from running at
        /// the same time as Check Now.
        /// </summary>
        public void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            lock (trayIcon) check();
        }
        private void OnCheckNow(object sender, EventArgs e)
        {
           lock (trayIcon) check();
        }
        private void check()
        {
            cpname = WindowsFormsApplication1.Properties.Settings.Default.cpname;
            cppass = WindowsFormsApplication1.Properties.Settings.Default.cppass;
            poll_time = WindowsFormsApplication1.Properties.Settings.Default.poll_time;
            server_uri = WindowsFormsApplication1.Properties.Settings.Default.s_url;
            amber = WindowsFormsApplication1.Properties.Settings.Default.amber;
            red = WindowsFormsApplication1.Properties.Settings.Default.red;
            
            // Re-reading settings on every check lets options saved from the dialog apply at the
            // next poll. The interval is in milliseconds, so the default 1 minute gives 60000; a
            // poll_time of 0 or less makes setting Interval throw.
            aTimer.Interval = (poll_time * 60 * 1000);                  //convert int to miliseconds
            aTimer.Enabled = true;     
            string sUri = "https://" + server_uri + ":2087/json-api/loadavg";
            WebRequest oRequest = WebRequest.Create(sUri);
            // Basic auth is built by hand from "name:password" in the system default encoding. The
            // header is added directly, so it goes out on the first request without waiting for a
            // challenge.
            string sAuthInfo = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(cpname + ":" + cppass));
            oRequest.PreAuthenticate = true;
            oRequest.AuthenticationLevel = System.Net.Security.AuthenticationLevel.MutualAuthRequested;
            oRequest.Headers.Add("Authorization", sAuthInfo);
            oRequest.Timeout = 8000;
            // The callback is process-wide. It accepts a certificate only when there are no policy
            // errors, and it is set again before each request.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = ((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);
            try
            {
                string json;

                WebResponse response = oRequest.GetResponse();
                using (Stream data = response.GetResponseStream())

                using (var reader = new StreamReader(data, Encoding.ASCII))
                {
                    json = reader.ReadToEnd();
                }
                // A response with any other status text is closed without a change, so the icon
                // and tooltip keep showing the last result.
                if (((System.Net.HttpWebResponse)response).StatusDescription == "OK")   //good response from server
                {
                    JObject result = JObject.Parse(json);
                    double first = Convert.ToDouble(result["one"]);
                    double second = Convert.ToDouble(result["five"]);
                    double third = Convert.ToDouble(result["fifteen"]);
                    trayIcon.Text = result["one"] + "  " + result["five"] + "  " + result["fifteen"];
                    response.Close();
                    // Red is checked first, so any one of the three averages above red wins over
                    // amber. A value equal to a limit does not trip it; with the defaults, a 0.1
                    // load stays amber rather than red.
                    if ((first > red) || (second > red) || (third > red))
                    { 
                        trayIcon.Icon = red_icon;
                    }
                    else if ((first > amber) || (second > amber) || (third > amber))
                    { 
                        trayIcon.Icon = amber_icon;
                    }
                    else
                    {                         
                        trayIcon.Icon = green_icon;

                    }
                }
                else { response.Close(); }
            }
            catch (Exception ex)
            {          
                // Any failure, including a timeout after 8 seconds or a JSON that will not parse,
                // shows the off light with the error message, cut to the tooltip's 63 characters.
                trayIcon.Icon = off_icon;
                trayIcon.Text = ex.Message.Length > 63 ? ex.Message.Substring(0, 63) : ex.Message;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Hiding the form here keeps Application.Run's main window from appearing, so only the
            // tray icon is visible. Under Mono, changing ShowInTaskbar recreates the window, shown,
            // so it comes first.
            ShowInTaskbar = false; // Remove from taskbar.
            Visible = false; // Hide form window.

            base.OnLoad(e);
        }

        private void OnExit(object sender, EventArgs e)
        {
            // Under Mono, hiding the form in OnLoad destroys its window, and Application.Exit posts
            // its quit message to that window, so the window is made again first.
            if (!IsHandleCreated) CreateHandle();
            Application.Exit();
        }
        private void OnOptions(object sender, EventArgs e)
        {
            
                Form2 frm2 = new Form2();
                frm2.ShowDialog();
        }
        private void btncontClick(object sender, System.EventArgs  e)
        {
            TBox.Text = "You Click the Button[Jordan]";
            TBox.BackColor = Color.Cyan;
        }
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Release the icon resource.
                trayIcon.Dispose();
            }

            base.Dispose(isDisposing);
        }
    }
}
