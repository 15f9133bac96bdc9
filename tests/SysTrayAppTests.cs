/*
 * xUnit tests for the tray app. Each test builds a fresh SysTrayApp after placing known values in
 * the settings, then reads its private fields by reflection. A light is identified by comparing
 * one pixel of the tray icon with the matching bitmap field. Menu items are clicked by their text,
 * and load averages are written to a file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsFormsApplication1;
using WindowsFormsApplication1.Properties;
using Xunit;

// Settings.Default is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyTrayApp.Tests
{
    /// <summary>
    /// Drives SysTrayApp through its tray menu and timer handler. The load checks need the stand-in
    /// server (stubs/start, default user name and password) and LOADAVG_FILE, the file it reads.
    /// </summary>
    public class SysTrayAppTests : IDisposable
    {
        private readonly SysTrayApp app;

        public SysTrayAppTests()
        {
            // Set before the app is built so that anything its constructor reads sees these
            // values. With red 0.1 and amber 0.05, the theory cases sit on or around these two
            // limits.
            Settings.Default.cpname = "whmusername";
            Settings.Default.cppass = "password";
            Settings.Default.s_url = "localhost";
            Settings.Default.poll_time = 1;
            Settings.Default.red = 0.1;
            Settings.Default.amber = 0.05;
            app = new SysTrayApp();
        }

        public void Dispose()
        {
            // Disposes the private poll timer so it cannot fire into later tests.
            Field<System.Timers.Timer>("aTimer").Dispose();
            app.Dispose();
        }

        private T Field<T>(string name)
        {
            // GetField returns null for an unknown name, which ends in a NullReferenceException. A
            // wrong T throws InvalidCastException.
            return (T)typeof(SysTrayApp).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app);
        }

        private NotifyIcon Tray { get { return Field<NotifyIcon>("trayIcon"); } }

        private void AssertLight(string bitmapField)
        {
            // Only the pixel at (8, 8) is compared, so the lights must differ in colour there.
            Assert.Equal(Field<Bitmap>(bitmapField).GetPixel(8, 8), Tray.Icon.ToBitmap().GetPixel(8, 8));
        }

        private void Menu(string text)
        {
            // Single throws unless exactly one item has the text. PerformClick runs the handler
            // synchronously.
            Tray.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == text).PerformClick();
        }

        private static void SetLoad(string averages)
        {
            // Writes a line in /proc/loadavg layout: three averages, running/total processes, last
            // PID.
            File.WriteAllText(Environment.GetEnvironmentVariable("LOADAVG_FILE"), averages + " 1/100 4242\n");
        }

        [Fact]
        public void StartShowsOffLightWaitingAndMenu()
        {
            AssertLight("off_bmp");
            Assert.Equal("Waiting...", Tray.Text);
            Assert.Equal(new[] { "Exit", "Options", "Check Now" }, Tray.ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            bool stuck = false;
            // A Forms timer ticks only inside a message loop, which Application.Run below
            // supplies; Exit is clicked after 500 ms.
            var timer = new Timer { Interval = 500 };
            timer.Tick += (sender, e) => { timer.Stop(); Menu("Exit"); };
            // Should Exit leave the loop running, this ends it so that the test fails, not hangs.
            var guard = new Timer { Interval = 5000 };
            guard.Tick += (sender, e) =>
            {
                guard.Stop();
                stuck = true;
                typeof(Control).GetMethod("CreateHandle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app, null);
                Application.Exit();
            };
            timer.Start();
            guard.Start();
            // Returns once the loop ends, either through Exit or after the 5000 ms guard, which
            // sets stuck.
            Application.Run(app);
            timer.Dispose();
            guard.Dispose();
            Assert.False(stuck);
        }

        [Fact]
        public void OptionsShowsAndSavesSettings()
        {
            string[] shown = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Polls every 100 ms until the dialog is open.
                Form2 dialog = Application.OpenForms.OfType<Form2>().SingleOrDefault();
                if (dialog == null) return;
                timer.Stop();
                // OfType keeps the order the controls were added, so texts[2] is the host and
                // numbers 0 to 2 are poll time, red and amber. Labels are skipped.
                TextBox[] texts = dialog.Controls.OfType<TextBox>().ToArray();
                NumericUpDown[] numbers = dialog.Controls.OfType<NumericUpDown>().ToArray();
                // Decimal.ToString uses the current culture, so the expected strings assume a dot
                // separator.
                shown = texts.Select(t => t.Text).Concat(numbers.Select(n => n.Value.ToString())).ToArray();
                texts[2].Text = "server.test";
                numbers[0].Value = 5;
                numbers[1].Value = 2.5m;
                numbers[2].Value = 1.25m;
                dialog.Controls.OfType<Button>().Single().PerformClick();
            };
            timer.Start();
            Menu("Options");
            timer.Dispose();

            Assert.Equal(new[] { "whmusername", "password", "localhost", "1", "0.1", "0.05" }, shown);
            // Reload drops the in-memory values, so the asserts show that Save persisted them.
            Settings.Default.Reload();
            Assert.Equal("server.test", Settings.Default.s_url);
            Assert.Equal(5, Settings.Default.poll_time);
            Assert.Equal(2.5, Settings.Default.red);
            Assert.Equal(1.25, Settings.Default.amber);
        }

        [Theory]
        [InlineData("0.05 0.05 0.05", "green_bmp")]  // equal to amber doesn't trip it
        [InlineData("0.10 0.06 0.01", "amber_bmp")]  // equal to red doesn't trip it
        [InlineData("0.01 0.06 0.20", "red_bmp")]    // red wins over amber, on any of the three
        public void CheckNowShowsAveragesAndLight(string averages, string light)
        {
            SetLoad(averages);
            Menu("Check Now");
            // The tooltip separates the averages with two spaces: "0.05 0.05 0.05" becomes "0.05
            // 0.05  0.05".
            Assert.Equal(averages.Replace(" ", "  "), Tray.Text);
            AssertLight(light);
        }

        [Fact]
        public void TimerChecksAndSetsIntervalFromPollTime()
        {
            SetLoad("0.01 0.01 0.01");
            Settings.Default.poll_time = 2;
            // The handler is called directly and synchronously with null sender and args.
            app.OnTimedEvent(null, null);
            Assert.Equal("0.01  0.01  0.01", Tray.Text);
            AssertLight("green_bmp");
            // 2 * 60 * 1000 = 120000 ms, showing the interval is re-derived from poll_time during
            // a poll.
            Assert.Equal(2 * 60 * 1000, Field<System.Timers.Timer>("aTimer").Interval);

            // A second poll reuses the light's icon rather than making (and leaking) a new handle.
            IntPtr icon = Tray.Icon.Handle;
            app.OnTimedEvent(null, null);
            Assert.Equal(icon, Tray.Icon.Handle);
        }

        [Fact]
        public void FailuresShowOffLightAndMessage()
        {
            SetLoad("0.01 0.01 0.01");
            // The wrong password turns the light off and puts the HTTP 401 status in the tooltip.
            Settings.Default.cppass = "wrong";
            Menu("Check Now");
            AssertLight("off_bmp");
            Assert.Contains("401", Tray.Text);

            // The certificate is for localhost: Mono's 65-character TrustFailure message is cut to
            // the 63 characters that the tooltip takes.
            Settings.Default.cppass = "password";
            // The password is restored so that only the host change causes this failure.
            Settings.Default.s_url = "127.0.0.1";
            Menu("Check Now");
            AssertLight("off_bmp");
            Assert.Equal(63, Tray.Text.Length);
            Assert.StartsWith("Error: TrustFailure", Tray.Text);
        }
    }
}
