/*
 * Exercises an instance's database side through the Ui helpers. Each test runs inside Ui.Run,
 * which gives it a new working directory, a running and emptied database and a shared UI thread.
 * Each then starts the program with Ui.Start, which waits only until every instance's status
 * picture has an image, green or not. Assertions read state three ways: controls found by name,
 * rows queried straight from the database with Ui.Rows, and the texts of ErrorLog.txt and of
 * message boxes that were answered. Ui.Messages grows through a test, so later checks compare the
 * whole list or skip earlier entries.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>
    /// Connect and retry, Test DB Connect, Get DB Info, content group, Play/Pause, countdown and
    /// Read Now.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// A market-1 incident that Ui.Feed wraps in feed.xml; reports.txt names market 1, so a
        /// read turns it into a traffic row with datafeedChar A1.
        /// </summary>
        private const string Incident = "<incident marketId=\"1\" incidentId=\"A1\" incidentType=\"4\" severity=\"2\" roadName=\"I-5\"/>";

        [Fact]
        public void LoadConnectsInTheBackgroundAndRetriesWhileTheDatabaseIsDown()
        {
            Ui.Run(() =>
            {
                // The service is stopped before start so the form's first connect fails; Ui.Start
                // still returns because it waits for any status image, not a green one.
                Ui.Database(false);
                Ui.Start();
                FormMain form = Ui.Instances().Single();
                Assert.False(Ui.Connected(form));
                Assert.False(Ui.Find<ComboBox>(form, "comboBoxContentGroup").Enabled);
                // ErrorLog.txt is read from this test's own working directory, so only failures
                // from this run appear.
                Assert.Contains("Error connecting to the database", Ui.ErrorLog());

                Ui.Database(true);
                // No button is clicked here, so the form turns green only by retrying on its own;
                // WaitFor throws TimeoutException after 30 seconds.
                Ui.WaitFor(() => Ui.Connected(form), 30);
                Assert.True(Ui.Find<ComboBox>(form, "comboBoxContentGroup").Enabled);
                // Ui.Rows joins columns with '|', so this is one agent row with ok true and the
                // feed still off.
                Assert.Equal(new[] { "Traffic|True|Datafeed Inactive" }, Ui.Rows("SELECT moduleName, ok, message FROM agent_status"));
            });
        }

        [Fact]
        public void TestDBConnectSaysWhetherItConnectsAndLoadsTheDatabase()
        {
            Ui.Run(() =>
            {
                // A hub inserted before start must follow Global in the content group list once
                // the connect loads hubs.
                Ui.Sql("INSERT INTO sr_users_hub (hub_name) VALUES ('North Hub')");
                Ui.Start();
                FormMain form = Ui.Instances().Single();
                // Clearing these tables after the startup connect shows that the later successful
                // Test DB Connect writes them again itself.
                Ui.Sql("DELETE FROM agent_status; DELETE FROM sources");
                Ui.Find<TextBox>(form, "textBoxMysqlPassword").Text = "wrong";
                Ui.Click(form, "radButtonTestDBConnect");
                Assert.False(Ui.Connected(form));
                // The failed click also shows "Could not connect to database.", whose OK button
                // the answer timer clicks, which is why Messages later holds two texts in order.
                Assert.Contains("Access denied", Ui.ErrorLog());

                Ui.Find<TextBox>(form, "textBoxMysqlPassword").Text = "CHANGE_ME";
                Ui.Click(form, "radButtonTestDBConnect");
                Assert.Equal(new[] { "Could not connect to database.", "Successful connection to database." }, Ui.Messages);
                Assert.True(Ui.Connected(form));
                Assert.Equal(new[] { "Global", "North Hub" }, Ui.Find<ComboBox>(form, "comboBoxContentGroup").Items.Cast<string>());
                Assert.Equal(new[] { "Traffic|True|Datafeed Inactive" }, Ui.Rows("SELECT moduleName, ok, message FROM agent_status"));
                Assert.Equal(new[] { "WELVOLIA Traffic|WELVOLIA|Web" }, Ui.Rows("SELECT name, provider, type FROM sources"));
            });
        }

        [Fact]
        public void GetDBInfoFillsTheDatabaseFromTheFlowPreferences()
        {
            // Binding port 0 lets the OS pick a free loopback port, which is then released so
            // HttpListener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (HttpListener flow = new HttpListener())
            {
                flow.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
                flow.Start();
                // Only one request is served: the preferences path gets the database location and
                // name, any other path gets "<html/>".
                flow.BeginGetContext(result =>
                {
                    HttpListenerContext context = flow.EndGetContext(result);
                    byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/superticker/preferences.xml" ? "<preferences><DBLocation>localhost</DBLocation><DBName>superticker</DBName></preferences>" : "<html/>");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }, null);

                Ui.Run(() =>
                {
                    Ui.Start();
                    FormMain form = Ui.Instances().Single();
                    // Wrong values first, so the asserts show Get DB Info overwrote them from the
                    // preferences.
                    Ui.Find<TextBox>(form, "textBoxMysqlServer").Text = "nowhere";
                    Ui.Find<TextBox>(form, "textBoxMysqlDatabase").Text = "nothing";
                    Ui.Find<TextBox>(form, "textBoxFlowURL").Text = string.Format("127.0.0.1:{0}/superticker", port);
                    Ui.Click(form, "radButtonGetDBInfo");
                    Assert.Equal("localhost", Ui.Find<TextBox>(form, "textBoxMysqlServer").Text);
                    Assert.Equal("superticker", Ui.Find<TextBox>(form, "textBoxMysqlDatabase").Text);
                    // A success message means Get DB Info also connects after filling the fields.
                    Assert.Equal(new[] { "Successful connection to database." }, Ui.Messages);

                    // An empty URL is refused with a message, and loopback port 1 has no listener,
                    // so that fetch fails.
                    Ui.Find<TextBox>(form, "textBoxFlowURL").Text = string.Empty;
                    Ui.Click(form, "radButtonGetDBInfo");
                    Ui.Find<TextBox>(form, "textBoxFlowURL").Text = "127.0.0.1:1/superticker";
                    Ui.Click(form, "radButtonGetDBInfo");
                    // Skip(1) drops the success message from the first Get DB Info.
                    Assert.Equal(new[] { "Please enter a Flow URL", "Couldn't get attributes from that url" }, Ui.Messages.Skip(1));
                    Assert.Contains("http://127.0.0.1:1/superticker/preferences.xml", Ui.ErrorLog());
                });
            }
        }

        [Fact]
        public void ContentGroupTagsTheReportRowsAndIsRestored()
        {
            Ui.Run(() =>
            {
                // An explicit ID of 7 makes the hubID column predictable.
                Ui.Sql("INSERT INTO sr_users_hub (ID, hub_name) VALUES (7, 'North Hub')");
                Ui.Feed(Incident);
                FormInstances main = Ui.Start();
                FormMain form = Ui.Instances().Single();
                // Play enables Read Now, which ReadNow needs.
                Ui.Click(form, "radButtonPlayPause");
                Ui.ReadNow(form);
                Ui.Find<ComboBox>(form, "comboBoxContentGroup").SelectedItem = "North Hub";
                Ui.ReadNow(form);
                // Each read adds an incident and a driving-times report; the first, under Global,
                // has a NULL hubID shown as empty, the second carries hub 7.
                Assert.Equal(new[] { "Metro Incidents|", "Metro Driving Times|", "Metro Incidents|7", "Metro Driving Times|7" }, Ui.Rows("SELECT name, hubID FROM traffic_report ORDER BY ID"));
                Assert.Equal(2, Ui.Rows("SELECT ID FROM traffic").Count);

                // Exit waits until no instance form is left, so the next Start shows whether the
                // chosen content group was saved.
                Ui.Exit(main);
                Ui.Start();
                Assert.Equal("North Hub", Ui.Find<ComboBox>(Ui.Instances().Single(), "comboBoxContentGroup").Text);
            });
        }

        [Fact]
        public void PlayPauseEnablesAndDisablesTheFeed()
        {
            Ui.Run(() =>
            {
                Ui.Start();
                FormMain form = Ui.Instances().Single();
                Button readNow = Ui.Find<Button>(form, "radButtonReadNow");
                TextBox clock = Ui.Find<TextBox>(form, "textBoxClock");
                // A 15-minute default interval starts at 15:00, so 14:59 within three seconds
                // shows the countdown ticking.
                Ui.Click(form, "radButtonPlayPause");
                Assert.True(readNow.Enabled);
                Assert.Equal(new[] { "Datafeed Active" }, Ui.Rows("SELECT message FROM agent_status"));
                Ui.WaitFor(() => clock.Text == "14:59", 3);

                Ui.Click(form, "radButtonPlayPause");
                Assert.False(readNow.Enabled);
                Assert.Equal(new[] { "Datafeed Inactive" }, Ui.Rows("SELECT message FROM agent_status"));
                string stopped = clock.Text;
                Stopwatch watch = Stopwatch.StartNew();
                // WaitFor keeps pumping messages for 1.5 seconds, long enough for a running
                // countdown to tick, so an unchanged clock shows it stopped.
                Ui.WaitFor(() => watch.ElapsedMilliseconds > 1500, 3);
                Assert.Equal(stopped, clock.Text);
            });
        }

        [Fact]
        public void CountdownRestartsOnANewIntervalAndReadsAtZero()
        {
            Ui.Run(() =>
            {
                Ui.Feed(Incident);
                // StartEnabled starts one instance and presses Play.
                FormMain form = Ui.StartEnabled();
                TextBox clock = Ui.Find<TextBox>(form, "textBoxClock");
                // The interval is in minutes; reading 1:00 at once shows a new value restarts the
                // countdown.
                Ui.Find<NumericUpDown>(form, "numericUpDownDatafeedInterval").Value = 1;
                Assert.Equal("1:00", clock.Text);
                Ui.WaitFor(() => clock.Text == "0:59", 3);

                // 75 seconds covers the full one-minute countdown plus the read it triggers at
                // zero.
                Ui.WaitFor(() => Ui.Find<TextBox>(form, "textBoxStatus").Text.EndsWith("Feed read successfully."), 75);
                Assert.Single(Ui.Rows("SELECT ID FROM traffic WHERE datafeedChar='A1'"));
                // After the read the countdown restarts at 1:00, allowing for one tick before this
                // check.
                Assert.Contains(clock.Text, new[] { "1:00", "0:59" });
            });
        }

        [Fact]
        public void ReadNowReadsAtOnceAndRestartsTheCountdown()
        {
            Ui.Run(() =>
            {
                Ui.Feed(Incident);
                FormMain form = Ui.StartEnabled();
                TextBox clock = Ui.Find<TextBox>(form, "textBoxClock");
                // Waiting for a tick moves the clock off 15:00 before Read Now is pressed.
                Ui.WaitFor(() => clock.Text == "14:59", 3);

                // ReadNow checks that "Reading Feed" appears right after the click and waits up to
                // 60 seconds for it to go.
                Assert.EndsWith("Feed read successfully.", Ui.ReadNow(form));
                Assert.Contains(clock.Text, new[] { "15:00", "14:59" });
                Assert.Single(Ui.Rows("SELECT ID FROM traffic WHERE datafeedChar='A1'"));
                // The agent row holds the outcome of the latest read.
                Assert.Equal(new[] { "Feed read successfully." }, Ui.Rows("SELECT message FROM agent_status"));
            });
        }
    }
}
