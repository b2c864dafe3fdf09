using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using ReaderUtils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dummyReader.Tests
{
    /// <summary>
    /// Runs the program as a user would, on a UI thread of its own under Xvfb, in a fresh working
    /// directory and an emptied database, and answers its message boxes.
    /// </summary>
    public static class Ui
    {
        public const string ConnectionString = "server=localhost;user id=Updater;password=CHANGE_ME;database=superticker";
        /// <summary>
        /// The button that answers the next message boxes, and the texts they showed.
        /// </summary>
        public static string Reply = "OK";
        public static readonly List<string> Messages = new List<string>();

        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        /// <summary>
        /// Mono's Windows Forms posts worker results to the first thread that used it, so every
        /// test runs on one UI thread.
        /// </summary>
        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 50 };
                answerer.Tick += (sender, e) => Answer();
                answerer.Start();
                foreach (Action action in work.GetConsumingEnumerable()) action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action test)
        {
            string folder = Path.Combine(Path.GetTempPath(), "dummyReader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            Database(true);
            Sql("DELETE FROM traffic; DELETE FROM traffic_report; DELETE FROM traffic_type; DELETE FROM sr_users_hub; DELETE FROM agent_status; DELETE FROM sources");
            Globals.exit = false;
            Globals.instances.Clear();
            Reply = "OK";
            Messages.Clear();
            ExceptionDispatchInfo failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        test();
                    }
                    catch (Exception ex)
                    {
                        failure = ExceptionDispatchInfo.Capture(ex);
                    }
                    Globals.exit = true;
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Close();
                    done.Set();
                });
                done.Wait();
            }
            failure?.Throw();
        }

        private static void Answer()
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToList())
            {
                Button button = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text == Reply);
                if (button == null) continue;
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                button.PerformClick();
            }
        }

        /// <summary>
        /// The program's start: the main window, which opens the saved instances.
        /// </summary>
        public static FormInstances Start()
        {
            FormInstances main = new FormInstances();
            main.Show();
            foreach (FormMain form in Instances()) WaitFor(() => Find<PictureBox>(form, "pictureBoxDBStatus").Image != null, 60);
            return main;
        }

        /// <summary>
        /// Starts with one instance and turns its feed on with Play/Pause.
        /// </summary>
        public static FormMain StartEnabled()
        {
            Start();
            FormMain form = Instances().Single();
            Click(form, "radButtonPlayPause");
            return form;
        }

        public static List<FormMain> Instances()
        {
            return Application.OpenForms.OfType<FormMain>().ToList();
        }

        public static void Exit(FormInstances main)
        {
            main.Close();
            WaitFor(() => Instances().Count == 0, 10);
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Brings up the page that holds the button, as a user would, and clicks it.
        /// </summary>
        public static void Click(Form form, string name)
        {
            Button button = Find<Button>(form, name);
            TabPage page = button.Parent as TabPage ?? button.Parent.Parent as TabPage;
            if (page != null) ((TabControl)page.Parent).SelectedTab = page;
            button.PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Read Now, then waits for the worker to finish; returns the status box.
        /// </summary>
        public static string ReadNow(FormMain form)
        {
            TextBox status = Find<TextBox>(form, "textBoxStatus");
            Click(form, "radButtonReadNow");
            Assert.Contains("Reading Feed", status.Text);
            WaitFor(() => !status.Text.Contains("Reading Feed"), 60);
            return status.Text;
        }

        public static void WaitFor(Func<bool> condition, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) throw new TimeoutException("The program did not get there in time.");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static bool Connected(FormMain form)
        {
            return ((Bitmap)Find<PictureBox>(form, "pictureBoxDBStatus").Image).GetPixel(0, 0).ToArgb() == Color.Green.ToArgb();
        }

        public static void Database(bool up)
        {
            Process.Start("service", "mariadb " + (up ? "start" : "stop")).WaitForExit();
        }

        public static void Sql(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The rows of a query, each column as text ("" for NULL), the columns joined by '|'.
        /// </summary>
        public static List<string> Rows(string sql)
        {
            List<string> rows = new List<string>();
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? string.Empty : reader.GetValue(i).ToString())));
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Writes the feed file with these elements, and a reports.txt whose one report, Metro,
        /// reads it for market 1.
        /// </summary>
        public static void Feed(params string[] elements)
        {
            File.WriteAllText("feed.xml", "<feed>" + string.Concat(elements) + "</feed>");
            File.WriteAllText("reports.txt", "Metro," + Path.GetFullPath("feed.xml") + ",1");
        }

        public static string ErrorLog()
        {
            return File.Exists("ErrorLog.txt") ? File.ReadAllText("ErrorLog.txt") : string.Empty;
        }
    }
}
