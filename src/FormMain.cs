/*
 * Runs one instance of a traffic datafeed reader. It copies incidents and drive times from XML
 * feeds into MySQL traffic tables on a countdown, and reports its state through heartbeats. On
 * load it copies the stored settings into the setup fields and reads the report list. A background
 * worker then tests the database. Success fills the content-group combo from the hub table and, if
 * reading is enabled, starts the countdown. When the countdown reaches zero, a second worker opens
 * its own connection and runs ReadFeed between BEGIN and COMMIT. The completion handler reads
 * errMsg to judge the run, sends a heartbeat and restarts the countdown. Settings and GetInstance
 * move configuration in and out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using MySql.Data.MySqlClient;
using BLSoft;
using ReaderUtils;
using Telerik.WinControls.UI;


namespace dummyReader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Format patterns for the names of the two traffic_report records kept per report; {0} is
        /// the report name from the reports file, so a report "Metro" yields "Metro Incidents" and
        /// "Metro Driving Times".
        /// </summary>
        private const string INCIDENTS_TOPIC = "{0} Incidents";
        private const string DRIVE_TIMES_TOPIC = "{0} Driving Times";
        /// <summary>
        /// Written as updateText on every drive-time row this form inserts, describing how the
        /// start point, end point and path name were spread across the traffic columns.
        /// </summary>
        private const string DESC = "The start point is in field Road and the end point is in field Route Text. Path name is put into field Place.";
        /// <summary>
        /// Fallback report list that ReadReports uses when no file named after the instance exists;
        /// the relative name resolves against the process working directory.
        /// </summary>
        private const string DEFAULT_REPORTS = "reports.txt";
        /// <summary>
        /// Raised while FormMain_Load seeds the interval control, so the ValueChanged handler does
        /// not treat that programmatic change as a user edit.
        /// </summary>
        private bool ignoreEvents;
        /// <summary>
        /// Hub ID of the selected content group, or null for "Global"; set together with hubClause
        /// under locker by the combo handler and read under the same lock by ReadFeed.
        /// </summary>
        private int? hubID;
        /// <summary>
        /// Whether periodic reading is switched on; together with dbOK it decides whether the
        /// countdown timer and the Read Now button are enabled.
        /// </summary>
        private bool enabled;
        /// <summary>
        /// Result of the last connection test; heartbeats are sent only while this is true.
        /// </summary>
        private bool dbOK = false;
        /// <summary>
        /// Starts unconfigured; ToggleDBStatus swaps in one bound to the current database
        /// credentials on success and back to a default one on failure.
        /// </summary>
        private AgentStatus agentStatus = new AgentStatus();
        /// <summary>
        /// Connection and command used only by the datafeed worker (DBInit, DBConnect, ReadFeed),
        /// kept apart from the GUI pair so the feed thread and the UI do not share one connection.
        /// </summary>
        private MySqlConnection dbConn;
        /// <summary>
        /// Connection and command used for connection tests and for the hub and source queries in
        /// ToggleDBStatus.
        /// </summary>
        private MySqlConnection dbConnGUI;
        private MySqlCommand dbCommand;
        private MySqlCommand dbCommandGUI;
        /// <summary>
        /// Maps each combo entry to its hub ID; "Global" maps to null. Rebuilt on every successful
        /// connection test.
        /// </summary>
        private Dictionary<string, int?> contentGroups = new Dictionary<string, int?>();

        // controls
        private IContainer components;
        private GroupBox groupBox3;
        private TextBox textBoxMysqlDatabase;
        private Label label8;
        public TextBox textBoxMysqlPassword;
        public TextBox textBoxMysqlUserid;
        private TextBox textBoxMysqlServer;
        private Label label4;
        private Label label6;
        private Label label7;
        private Label label10;
        private PictureBox pictureBoxDBStatus;
        /// <summary>
        /// Countdown timer: each tick takes one from clockSeconds, and a read starts when it
        /// reaches zero.
        /// </summary>
        private Timer timerDatafeed;
        private NumericUpDown numericUpDownDatafeedInterval;
        private Label label16;
        private Label label15;
        private TextBox textBoxStatus;
        private TextBox textBoxClock;
        private BackgroundWorker bgWorkerDatafeed;
        private BackgroundWorker bgWorkerLoading;
        private GroupBox groupBox1;
        private ToolTip toolTip;
        private GroupBox groupBox5;
        private TextBox textBoxInstance;
        private Label label1;
        private RadPageView radPageViewMain;
        private RadPageViewPage radPageRun;
        private RadPageViewPage radPageSetup;
        private RadButton radButtonTestDBConnect;
        private RadButton radButtonReadNow;
        private RadButton radButtonPlayPause;
        private ImageList imageListControls;
        private ImageList imageListStatus;
        private RadGroupBox radGroupBox2;
        private RadGroupBox radGroupBox1;
        private RadButton radButtonGetDBInfo;
        private TextBox textBoxFlowURL;
        private Label label2;
        private ComboBox comboBoxContentGroup;
        private Label label3;
        /// <summary>
        /// Runs only while dbOK is false, retrying the connection until a test succeeds.
        /// </summary>
        private Timer timerTestDatabase;
        private BackgroundWorker bgWorkerTestDatabase;
        private TextBox textBox1;

        // timer
        private int _clockSeconds = 300;
        /// <summary>
        /// The setter also redraws the clock box as minutes:seconds, for example 900 shows "15:00"
        /// and 65 shows "1:05". Because it writes a control, it must be assigned on the UI thread.
        /// </summary>
        private int clockSeconds
        {
            set
            {
                _clockSeconds = value;
                textBoxClock.Text = string.Format("{0}:{1:00}", _clockSeconds / 60, _clockSeconds % 60);
            }
            get
            {
                return _clockSeconds;
            }
        }

        // database parameters
        private string MySQLServer = "localhost";
        private string MySQLUserid = "Updater";
        private string MySQLPassword = "CHANGE_ME";
        /// <summary>
        /// Kept as text because it goes straight into the connection strings; it is not editable on
        /// the setup page.
        /// </summary>
        private string MySQLPort = "3306";
        private string DatabaseName = "superticker";

        /// <summary>
        /// Base address given to FlowConnect by the Get DB Info button, whose preferences supply
        /// the database server and name.
        /// </summary>
        private string flowURL = "localhost/superticker";
        /// <summary>
        /// Minutes between reads; the countdown is reset to clockInterval * 60 seconds, so 15 gives
        /// 900 ticks.
        /// </summary>
        private int clockInterval = 15;
        /// <summary>
        /// Empty means the current read has succeeded so far. The tick handler clears it before
        /// each read, the worker path stores any caught exception message here, and the completion
        /// handler decides success by its length.
        /// </summary>
        private string errMsg = string.Empty;
        /// <summary>
        /// Name chosen in the content-group combo; saved through GetInstance and reselected by
        /// ToggleDBStatus after each successful connection.
        /// </summary>
        private string contentGroup = "Global";
        /// <summary>
        /// Written on the UI thread by the content-group combo and read by the datafeed worker,
        /// hence the lock around it, which also keeps hubID in step with it.
        /// </summary>
        private string _hubClause = string.Empty;
        /// <summary>
        /// Guards hubID and _hubClause so ReadFeed on the worker thread sees a matching pair.
        /// </summary>
        private readonly object locker = new object();
        /// <summary>
        /// Empty until the combo handler first runs, and then report lookups carry no hubID filter
        /// at all. Its own lock nests inside the combo handler's lock on the same object, which C#
        /// monitors allow because they are reentrant.
        /// </summary>
        private string hubClause
        {
            set
            {
                lock (locker)
                {
                    _hubClause = value;
                }
            }
            get
            {
                lock (locker)
                {
                    return _hubClause;
                }
            }
        }

        /// <summary>
        /// Stays 0 until the source lookup in ToggleDBStatus succeeds; written into sourceID of
        /// every report and traffic row inserted.
        /// </summary>
        private int dataSourceID;
        private string instanceName = string.Empty;
        private string originalInstanceName = string.Empty;
        /// <summary>
        /// Filled once by ReadReports during load; each entry is processed in list order on every
        /// feed read.
        /// </summary>
        private List<Report> reports = new List<Report>();

        public FormMain()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Whatever Settings stored before the form loads is what gets copied into the setup
        /// controls here, and instanceName at this point picks the reports file.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            this.originalInstanceName = this.Text;

            // Seeding the interval control raises ValueChanged; the flag makes that handler return
            // without touching clockInterval.
            this.ignoreEvents = true;
            this.clockSeconds = this.clockInterval * 60;
            this.numericUpDownDatafeedInterval.Value = this.clockInterval;
            this.ignoreEvents = false;

            // Placeholder objects so State checks and command setup never meet null; DBInit and
            // DBInitGUI later replace both connections with configured ones but keep these
            // commands.
            this.dbConn = new MySqlConnection();
            this.dbCommand = new MySqlCommand();
            this.dbConnGUI = new MySqlConnection();
            this.dbCommandGUI = new MySqlCommand();

            this.textBoxMysqlServer.Text = this.MySQLServer;
            this.textBoxMysqlDatabase.Text = this.DatabaseName;
            this.textBoxMysqlUserid.Text = this.MySQLUserid;
            this.textBoxMysqlPassword.Text = this.MySQLPassword;
            this.textBoxFlowURL.Text = this.flowURL;

            // Must run before any read, because ReadFeed iterates the list it fills.
            ReadReports();

            // The wait cursor is restored by bgWorkerLoading_RunWorkerCompleted once the startup
            // connection test finishes.
            this.Cursor = Cursors.WaitCursor;
            this.bgWorkerLoading.RunWorkerAsync();
        }

        /// <summary>
        /// Sends a final failed heartbeat when the database was reachable. When the whole
        /// application is exiting, the instance's settings are added to Globals.instances; closing
        /// a single instance adds nothing, so it is dropped.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.dbOK) this.agentStatus.HeartBeat(false, "Application Closed", 0);
            if (Globals.exit)
            {
                Instance instance = this.GetInstance();
                Globals.instances.Add(instance);
            }
        }

        /// <summary>
        /// Snapshot of the current settings in the shape Settings accepts, so an instance can be
        /// rebuilt from it.
        /// </summary>
        public Instance GetInstance()
        {
            return new Instance
            {
                name = this.instanceName,
                MySQLServer = this.MySQLServer,
                MySQLUserid = this.MySQLUserid,
                MySQLPassword = this.MySQLPassword,
                MysQLPort = this.MySQLPort,
                DatabaseName = this.DatabaseName,
                clockInterval = this.clockInterval,
                enabled = this.enabled,
                flowURL = this.flowURL,
                contentGroup = this.contentGroup
            };

        }
        /// <summary>
        /// Copies a saved instance into the fields only; the setup controls pick them up in
        /// FormMain_Load. The restored enabled flag decides whether the countdown starts after the
        /// startup connection test.
        /// </summary>
        public void Settings(Instance instance)
        {
            this.instance = instance.name;
            this.MySQLServer = instance.MySQLServer;
            this.MySQLUserid = instance.MySQLUserid;
            this.MySQLPassword = instance.MySQLPassword;
            this.MySQLPort = instance.MysQLPort;
            this.DatabaseName = instance.DatabaseName;
            this.clockInterval = instance.clockInterval;
            this.enabled = instance.enabled;
            this.flowURL = instance.flowURL;
            this.contentGroup = instance.contentGroup;
        }
        /// <summary>
        /// Write-only; updates the window caption, the instance box and instanceName. Setting the
        /// box also raises its TextChanged handler, which writes the same values again.
        /// </summary>
        public string instance
        {
            set
            {
                this.textBoxInstance.Text = this.Text = value;
                this.instanceName = value;
            }
        }

        // ------- MySQL Raw database calls
        private void DBInit()
        {
            string connectionString = string.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=30;Default Command Timeout=60", this.MySQLServer, this.MySQLUserid, this.MySQLPassword, this.DatabaseName, this.MySQLPort);
            this.dbConn = new MySqlConnection(connectionString);
            this.dbCommand.CommandType = CommandType.Text;
            this.dbCommand.Connection = this.dbConn;
        }

        /// <summary>
        /// Opens only when not already open. On failure it stores the message in errMsg, so the
        /// completion handler reports the read as failed, and DoWork stops early.
        /// </summary>
        private bool DBConnect()
        {
            try
            {
                if (this.dbConn.State != ConnectionState.Open) this.dbConn.Open();

            }
            catch (Exception ex)
            {
                this.errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: Error connecting to the database: {1}", this.instanceName, ex.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Errors are logged and turned into a false result rather than thrown.
        /// </summary>
        public bool DBDisconnect()
        {
            try
            {
                this.dbConn.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: Error disconnecting to the database: {1}", this.instanceName, ex.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same connection string as DBInit, but for the GUI pair used by the startup and retry
        /// workers and the Test button.
        /// </summary>
        private void DBInitGUI()
        {
            string connectionString = string.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=30;Default Command Timeout=60", this.MySQLServer, this.MySQLUserid, this.MySQLPassword, this.DatabaseName, this.MySQLPort);
            this.dbConnGUI = new MySqlConnection(connectionString);
            this.dbCommandGUI.CommandType = CommandType.Text;
            this.dbCommandGUI.Connection = this.dbConnGUI;
        }

        /// <summary>
        /// Unlike DBConnect it leaves errMsg alone, so a failed test never marks a feed read as
        /// failed.
        /// </summary>
        private bool DBConnectGUI()
        {
            try
            {
                if (this.dbConnGUI.State != ConnectionState.Open) this.dbConnGUI.Open();

            }
            catch (Exception ex)
            {

                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: Error connecting to the database: {1}", this.instanceName, ex.Message));
                return false;
            }

            return true;
        }

        public bool DBDisconnectGUI()
        {
            try
            {
                this.dbConnGUI.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: Error disconnecting to the database: {1}", this.instanceName, ex.Message));
                return false;
            }

            return true;
        }
        //----------- functions that are not database

        private void ToggleEnabledStatus(bool ok)
        {
            // determine if enabled or disabled
            this.enabled = ok;
            if (ok)
            {
                this.radButtonPlayPause.ImageIndex = 3;
                if (this.dbOK) this.agentStatus.HeartBeat(true, "Datafeed Active", clockInterval);
            }
            else
            {
                this.radButtonPlayPause.ImageIndex = 0;
                if (this.dbOK) this.agentStatus.HeartBeat(true, "Datafeed Inactive", clockInterval);
            }

            // The timer and Read Now run only while the database is reachable and reading is
            // enabled.
            this.timerDatafeed.Enabled = this.radButtonReadNow.Enabled = this.dbOK && this.enabled;
        }

        /// <summary>
        /// Called on the UI thread. A true argument requires dbConnGUI to be open, because the
        /// source lookup and hub query below run on it; every caller passing true closes it
        /// afterwards.
        /// </summary>
        private void ToggleDBStatus(bool ok)
        {
            // determine if database connected
            this.dbOK = ok;
            if (ok)
            {
                int mysqlPort = 3306;
                int.TryParse(this.MySQLPort, out mysqlPort);
                // Heartbeats go to the same database the reader writes to, under the module name
                // set next.
                this.agentStatus = new AgentStatus(this.MySQLServer, mysqlPort, this.DatabaseName, this.MySQLUserid, this.MySQLPassword);
                this.agentStatus.ModuleName = "Traffic";
                this.pictureBoxDBStatus.Image = this.imageListStatus.Images[0];
                if (this.enabled) this.agentStatus.HeartBeat(true, "Datafeed Active", clockInterval);
                else this.agentStatus.HeartBeat(true, "Datafeed Inactive", clockInterval);

                // Reset first so a failing lookup leaves 0 rather than the previous connection's
                // source ID.
                this.dataSourceID = 0;
                try
                {
                    // Gets or creates the source record for this feed; its ID tags every row
                    // inserted. A failure is only logged, leaving 0.
                    SourceTracking sourceTracking = new SourceTracking(this.dbConnGUI, string.Empty);
                    this.dataSourceID = sourceTracking.GetSourceId("WELVOLIA Traffic", "WELVOLIA", SourceTracking.SourceType.Web, "http://digital.example/nab2015/trafficmap.html");
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: {1}", this.instanceName, ex.Message));
                }

                // The combo is rebuilt from scratch with "Global" first, mapped to a null hub ID.
                this.comboBoxContentGroup.Items.Clear();
                this.contentGroups.Clear();
                this.comboBoxContentGroup.Items.Add("Global");
                this.contentGroups.Add("Global", null);
                // A repeated hub_name, or a hub named "Global", makes Dictionary.Add throw, and
                // nothing in this method catches it.
                this.dbCommandGUI.CommandText = "SELECT ID, hub_name FROM sr_users_hub";
                using (MySqlDataReader reader = this.dbCommandGUI.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string hubName = reader.GetString(1);
                        this.contentGroups.Add(hubName, reader.GetInt32(0));
                        this.comboBoxContentGroup.Items.Add(hubName);
                    }
                }

                // Setting Text to a listed name selects it and raises SelectedIndexChanged, which
                // recomputes hubID and hubClause. A saved group no longer in the table leaves
                // SelectedIndex at -1, so the code falls back to "Global".
                this.comboBoxContentGroup.Text = this.contentGroup;
                if (this.comboBoxContentGroup.SelectedIndex < 0) this.comboBoxContentGroup.Text = "Global";
            }
            else
            {
                this.agentStatus = new AgentStatus();
                this.pictureBoxDBStatus.Image = this.imageListStatus.Images[1];
            }

            // The retry timer runs only while disconnected and stops as soon as a test succeeds.
            this.timerTestDatabase.Enabled = !this.dbOK;
            this.comboBoxContentGroup.Enabled = this.dbOK;
            this.timerDatafeed.Enabled = this.radButtonReadNow.Enabled = this.dbOK && this.enabled;

        }

        /// <summary>
        /// Copies the edited setup values into the fields that both DBInit and DBInitGUI use, so
        /// later feed reads use them too. The port is not taken from the form.
        /// </summary>
        private void buttonTestDBConnect_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.MySQLServer = this.textBoxMysqlServer.Text;
            this.DatabaseName = this.textBoxMysqlDatabase.Text;
            this.MySQLUserid = this.textBoxMysqlUserid.Text;
            this.MySQLPassword = this.textBoxMysqlPassword.Text;

            this.DBInitGUI();
            if (!this.DBConnectGUI())
            {
                this.ToggleDBStatus(false);
                MessageBox.Show("Could not connect to database.");

            }
            else
            {
                // ToggleDBStatus runs its queries on the still-open GUI connection, so the
                // disconnect must come after it.
                this.ToggleDBStatus(true);
                MessageBox.Show("Successful connection to database.");
                this.DBDisconnectGUI();
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// With a 15-minute interval the read starts on the 900th tick after a reset.
        /// </summary>
        private void timerDatafeed_Tick(object sender, EventArgs e)
        {
            this.clockSeconds--;
            if (this.clockSeconds == 0)
            {
                // The timer is stopped and both buttons are disabled so nothing can start the busy
                // worker again before it completes.
                this.timerDatafeed.Stop();
                this.radButtonPlayPause.Enabled = this.radButtonReadNow.Enabled = false;
                // The message is shown, then errMsg is cleared so the worker starts from the
                // success state.
                this.errMsg = "Reading Feed";
                this.textBoxStatus.Text = string.Format("{0}  {1}", DateTime.Now.ToLongTimeString(), errMsg);
                this.errMsg = string.Empty;
                this.bgWorkerDatafeed.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the UI thread after the worker. An empty errMsg means no caught error anywhere
        /// in the read, which sends a success heartbeat; otherwise the last stored message is
        /// logged and sent as a failure.
        /// </summary>
        private void backgroundWorkerDatafeed_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.errMsg.Length == 0)
            {
                this.errMsg = "Feed read successfully.";
                this.agentStatus.HeartBeat(true, errMsg, this.clockInterval);
            }
            else
            {
                this.agentStatus.HeartBeat(false, errMsg, this.clockInterval);
                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: {1}", this.instanceName, errMsg));
            }

            this.textBoxStatus.Text = string.Format("{0}  {1}", DateTime.Now.ToLongTimeString(), errMsg);
            // The countdown restarts from the full interval only if reading is still possible and
            // enabled; Play/Pause is re-enabled in every case.
            if (this.dbOK && this.enabled)
            {
                this.clockSeconds = this.clockInterval * 60;
                this.timerDatafeed.Start();
                this.radButtonReadNow.Enabled = true;
            }
            this.radButtonPlayPause.Enabled = true;
        }


        /// <summary>
        /// Runs on a worker thread. BEGIN and COMMIT sent as plain statements wrap all of
        /// ReadFeed's writes in one transaction on dbConn. COMMIT runs even when ReadFeed recorded
        /// an error, so the writes made before the failure are kept.
        /// </summary>
        private void backgroundWorkerDatafeed_DoWork(object sender, DoWorkEventArgs e)
        {
            this.DBInit();
            // DBConnect has already stored the error, so returning here still reports a failed
            // read.
            if (!this.DBConnect()) return;

            try
            {
                this.dbCommand.CommandText = "BEGIN";
                this.dbCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                this.errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: {1}", this.instanceName, errMsg));
            }

            this.ReadFeed();

            try
            {
                this.dbCommand.CommandText = "COMMIT";
                this.dbCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                this.errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: {1}", this.instanceName, errMsg));
            }

            this.DBDisconnect();

        }

        /// <summary>
        /// For each report it syncs incidents and then drive times. Each pass gets or creates the
        /// report record and loads the existing rows keyed by datafeedChar. It then updates the
        /// matching rows and inserts the new ones. Leftover incidents are deleted, while leftover
        /// drive-time rows are kept. An exception that escapes the inner catches ends the whole
        /// read, skipping the remaining reports, and lands in errMsg.
        /// </summary>
        private void ReadFeed()
        {
            try
            {
                // Maps feed incident codes to traffic_type IDs; if that lookup failed partway,
                // incidents with missing codes fail at their insert.
                Dictionary<int, int> incidentTypeIDs = GetIncidentTypes();

                MySqlDataReader msdr;

                // driving times
                int drivingTimesTypeID = 0;
                // Gets or creates the traffic type used for every drive-time row.
                this.dbCommand.CommandText = "SELECT ID FROM traffic_type WHERE name='driving time'";
                using (msdr = this.dbCommand.ExecuteReader())
                {
                    if (msdr.HasRows)
                    {
                        msdr.Read();
                        drivingTimesTypeID = msdr.GetInt32(0);
                    }
                }

                if (drivingTimesTypeID == 0)
                {
                    this.dbCommand.CommandText = "INSERT INTO traffic_type (name) VALUES ('driving time')";
                    this.dbCommand.ExecuteNonQuery();
                    // LastInsertedId is a long; the cast assumes IDs fit in an int.
                    drivingTimesTypeID = (int)this.dbCommand.LastInsertedId;
                }

                // One read takes hubID and hubClause together, so its lookups and inserts keep
                // to one content group even when the combo changes while it runs.
                int? hubID;
                string hubClause;
                lock (this.locker)
                {
                    hubID = this.hubID;
                    hubClause = this.hubClause;
                }

                foreach (Report rpt in this.reports)
                {
                    // incidents - get or create report tracking record

                    int reportID = 0;
                    // For example "Metro" becomes "Metro Incidents".
                    string reportName = string.Format(INCIDENTS_TOPIC, rpt.report);

                    // The appended clause, such as " AND hubID=3" or " AND hubID IS NULL", keeps a
                    // separate report record per content group under the same name.
                    this.dbCommand.CommandText = "SELECT ID FROM traffic_report WHERE name='" + MySqlHelper.EscapeString(reportName) + "'" + hubClause;
                    // This reader is closed by hand in both branches, because the connection
                    // allows only one open reader while the next command runs.
                    msdr = this.dbCommand.ExecuteReader();
                    if (msdr.HasRows)
                    {
                        msdr.Read();
                        reportID = msdr.GetInt32(0);
                        msdr.Close();
                    }
                    else
                    {
                        msdr.Close();
                        // For Global the hubID column is left out of the insert; the name fills
                        // both name and broadcastName.
                        if (hubID == null) this.dbCommand.CommandText = string.Format("INSERT INTO traffic_report (name, broadcastName, sourceID) VALUES ('{0}', '{0}', {1})", MySqlHelper.EscapeString(reportName), this.dataSourceID);
                        else this.dbCommand.CommandText = string.Format("INSERT INTO traffic_report (name, broadcastName, hubID, sourceID) VALUES ('{0}', '{0}', {1}, {2})", MySqlHelper.EscapeString(reportName), hubID, this.dataSourceID);
                        this.dbCommand.ExecuteNonQuery();
                        reportID = (int)this.dbCommand.LastInsertedId;
                    }

                    // incidents - get current records

                    Dictionary<string, CurrentReport> currentReportRecords = new Dictionary<string, CurrentReport>();
                    // Holds every existing row ID for the report, including rows with a null
                    // datafeedChar. Those can never be matched, so the leftover step deletes them.
                    HashSet<int> originalCurrentReportIDs = new HashSet<int>();
                    this.dbCommand.CommandText = string.Format("SELECT ID, datafeedChar FROM traffic WHERE reportID={0}", reportID);
                    msdr = this.dbCommand.ExecuteReader();
                    if (msdr.HasRows)
                    {
                        while (msdr.Read())
                        {
                            CurrentReport current = new CurrentReport();
                            current.id = msdr.GetInt32(0);
                            originalCurrentReportIDs.Add(current.id);
                            if (!msdr.IsDBNull(1))
                            {
                                current.datafeedChar = msdr.GetString(1);
                                // Only the first row per datafeedChar is kept for matching; later
                                // duplicates stay in originalCurrentReportIDs and are deleted
                                // below.
                                if (!currentReportRecords.ContainsKey(current.datafeedChar)) currentReportRecords.Add(current.datafeedChar, current);
                            }
                        }
                    }
                    msdr.Close();

                    // incidents - read the datafeed
                    XDocument flow = XDocument.Load(rpt.url);
                    foreach (XElement incidentRecord in flow.Descendants("incident"))
                    {
                        // is this the correct market
                        if ((string)incidentRecord.Attribute("marketId") != rpt.marketID) continue;

                        // incidents - process data feed
                        Incident incident = new Incident();
                        incident.id = (string)incidentRecord.Attribute("incidentId");
                        // The explicit int conversions throw when the attribute is missing or not
                        // numeric, and that ends the whole read through the outer catch.
                        incident.incidentType = (int)incidentRecord.Attribute("incidentType");
                        incident.severity = (int)incidentRecord.Attribute("severity");

                        // Optional attributes keep their empty defaults, so the length checks
                        // below never meet null.
                        if (incidentRecord.Attribute("shortDescription") != null) incident.shortDesc = (string)incidentRecord.Attribute("shortDescription");
                        if (incidentRecord.Attribute("fullDescription") != null) incident.fullDesc = (string)incidentRecord.Attribute("fullDescription");
                        if (incidentRecord.Attribute("roadName") != null) incident.road = (string)incidentRecord.Attribute("roadName");
                        if (incidentRecord.Attribute("direction") != null) incident.direction = (string)incidentRecord.Attribute("direction");

                        // "n/a" and "None" are cleared. Road and direction are joined only when
                        // both remain, for example "I-95" and "North" become "I-95 North".
                        if (incident.road == "n/a") incident.road = string.Empty;
                        if (incident.direction == "None") incident.direction = string.Empty;
                        if (incident.road.Length > 0 && incident.direction.Length > 0) incident.road = incident.road + " " + incident.direction;

                        CurrentReport currentReport;
                        // Matches the feed's incidentId against the stored datafeedChar. Text and
                        // severity are refreshed, but the type is not.
                        if (currentReportRecords.TryGetValue(incident.id, out currentReport))
                        {
                            this.dbCommand.CommandText = string.Format("UPDATE traffic SET roadName='{0}', placeName='{1}', updateText='{2}', route='{3}', severity={4} WHERE ID={5}",
                                MySqlHelper.EscapeString(incident.road),
                                MySqlHelper.EscapeString(incident.place),
                                MySqlHelper.EscapeString(incident.fullDesc),
                                MySqlHelper.EscapeString(incident.shortDesc),
                                incident.severity,
                                currentReport.id
                            );

                            this.dbCommand.ExecuteNonQuery();
                            // Removing the ID marks the row as still live, so the leftover step
                            // keeps it.
                            originalCurrentReportIDs.Remove(currentReport.id);
                        }
                        else
                        {
                            try
                            {
                                // An incident code missing from incidentTypeIDs, for example 7,
                                // throws KeyNotFoundException here. The catch skips just that
                                // incident but still marks the read as failed. New rows are not
                                // added to the lookup, so an incidentId repeated within one feed
                                // is inserted twice.
                                this.dbCommand.CommandText = string.Format("INSERT INTO traffic (roadName, placeName, output, typeID, updateText, route, datafeedChar, sourceID, severity, reportID) VALUES ('{0}', '{1}', 0, {2}, '{3}', '{4}', '{5}', {6}, {7}, {8})",
                                    MySqlHelper.EscapeString(incident.road),
                                    MySqlHelper.EscapeString(incident.place),
                                    incidentTypeIDs[incident.incidentType],
                                    MySqlHelper.EscapeString(incident.fullDesc),
                                    MySqlHelper.EscapeString(incident.shortDesc),
                                    MySqlHelper.EscapeString(incident.id ?? string.Empty),
                                    this.dataSourceID,
                                    incident.severity,
                                    reportID
                                );

                                this.dbCommand.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                this.errMsg = ex.Message;
                                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: {1}", this.instanceName, errMsg));
                            }
                        }
                    }

                    // remove leftovers
                    foreach (int id in originalCurrentReportIDs)
                    {
                        this.dbCommand.CommandText = string.Format("DELETE FROM traffic WHERE id={0}", id);
                        this.dbCommand.ExecuteNonQuery();
                    }

                    // driving times - get or create report tracking record
                    reportName = string.Format(DRIVE_TIMES_TOPIC, rpt.report);

                    this.dbCommand.CommandText = "SELECT ID FROM traffic_report WHERE name='" + MySqlHelper.EscapeString(reportName) + "'" + hubClause;
                    msdr = this.dbCommand.ExecuteReader();
                    if (msdr.HasRows)
                    {
                        msdr.Read();
                        reportID = msdr.GetInt32(0);
                        msdr.Close();
                    }
                    else
                    {
                        msdr.Close();
                        if (hubID == null) this.dbCommand.CommandText = string.Format("INSERT INTO traffic_report (name, broadcastName, sourceID) VALUES ('{0}', '{0}', {1})", MySqlHelper.EscapeString(reportName), this.dataSourceID);
                        else this.dbCommand.CommandText = string.Format("INSERT INTO traffic_report (name, broadcastName, hubID, sourceID) VALUES ('{0}', '{0}', {1}, {2})", MySqlHelper.EscapeString(reportName), hubID, this.dataSourceID);
                        this.dbCommand.ExecuteNonQuery();
                        reportID = (int)this.dbCommand.LastInsertedId;
                    }

                    // driving times - get current records
                    Dictionary<string, int> records = new Dictionary<string, int>();
                    this.dbCommand.CommandText = string.Format("SELECT ID, datafeedChar FROM traffic WHERE reportID={0}", reportID);
                    msdr = this.dbCommand.ExecuteReader();
                    if (msdr.HasRows)
                    {
                        while (msdr.Read())
                        {
                            if (!msdr.IsDBNull(1))
                            {
                                string datafeedChar = msdr.GetString(1);
                                if (!records.ContainsKey(datafeedChar)) records.Add(datafeedChar, msdr.GetInt32(0));
                            }
                        }
                    }
                    msdr.Close();

                    // driving times - process xml

                    foreach (XElement driveTime in flow.Descendants("drivetime"))
                    {
                        string pathId = (string)driveTime.Attribute("pathId");
                        // The explicit string conversion yields null for a missing start or end
                        // point, and Trim then throws into the outer catch.
                        string road = ((string)driveTime.Attribute("pathStartPoint")).Trim();
                        string route = ((string)driveTime.Attribute("pathEndPoint")).Trim();
                        string current = (string)driveTime.Attribute("driveTimeMinutes");
                        string pathName = string.Empty;
                        if (driveTime.Attribute("pathName") != null) pathName = (string)driveTime.Attribute("pathName");
                        int current_drive_time = 0;
                        int normal_drive_time = 0;
                        // A non-numeric driveTimeMinutes skips the element, so its row stays in
                        // records and is treated as a leftover.
                        if (int.TryParse(current, out current_drive_time))
                        {
                            // A three-part end point has the form "end|normal|report". For example
                            // "Main St | 12 | Metro" gives route "Main St", a normal time of 12
                            // and report "Metro".
                            string[] routeParts = route.Split(new char[] { '|' });
                            if (routeParts.Length == 3)
                            {
                                route = routeParts[0].Trim();
                                

                                // The report part is compared case-insensitively with this
                                // report's name. A mismatch or a non-numeric normal time ignores
                                // the element for this report.
                                if (routeParts[2].Trim().ToLower() == rpt.report.ToLower() && int.TryParse(routeParts[1].Trim(), out normal_drive_time))
                                {
                                    // A start point with exactly one hyphen is split into road and
                                    // origin. "Highway 1 - Exit 4" gives road "Highway 1" and
                                    // route "Exit 4 to Main St". With no hyphen, or with two or
                                    // more such as "I-95 - Oak", the start point stays whole.
                                    string[] roadParts = road.Split(new char[] { '-' });
                                    if (roadParts.Length == 2)
                                    {
                                        road = roadParts[0].Trim();
                                        route = string.Format("{0} to {1}", roadParts[1].Trim(), route);
                                    }

                                    int recordID;
                                    // Existing rows get only their two times refreshed; road,
                                    // route and path name keep their first stored values.
                                    if (records.TryGetValue(pathId, out recordID))
                                    {
                                        this.dbCommand.CommandText = string.Format("UPDATE traffic SET currentDriveTime={0}, normalDriveTime={1} WHERE ID={2}", current_drive_time, normal_drive_time, recordID);
                                        this.dbCommand.ExecuteNonQuery();
                                        records.Remove(pathId);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Inserted with output 1, severity 0 and the
                                            // driving-time type. The pathId goes into datafeedChar
                                            // as the key for later reads.
                                            this.dbCommand.CommandText = string.Format("INSERT INTO traffic (roadName, route, updateText, currentDriveTime, normalDriveTime, output, typeID, severity, reportID, datafeedChar, sourceID, placeName) VALUES ('{0}', '{1}', '{2}', {3}, {4}, 1, {5}, 0, {6}, '{7}', {8}, '{9}')",
                                                MySqlHelper.EscapeString(road),
                                                MySqlHelper.EscapeString(route),
                                                MySqlHelper.EscapeString(DESC),
                                                current_drive_time,
                                                normal_drive_time,
                                                drivingTimesTypeID,
                                                reportID,
                                                MySqlHelper.EscapeString(pathId ?? string.Empty),
                                                this.dataSourceID,
                                                MySqlHelper.EscapeString(pathName)
                                            );

                                            this.dbCommand.ExecuteNonQuery();
                                        }
                                        catch (Exception ex)
                                        {
                                            this.errMsg = ex.Message;
                                            ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: {1}", this.instanceName, errMsg));

                                        }
                                    }


                                }
                            }
                            else
                            {
                                // End points without three parts carry no report name. These are
                                // synced into every report's driving-times record, with the normal
                                // time set equal to the current time on insert.
                                normal_drive_time = current_drive_time;
                                int recordID;
                                if (records.TryGetValue(pathId, out recordID))
                                {
                                    // The update leaves the stored normalDriveTime unchanged.
                                    this.dbCommand.CommandText = string.Format("UPDATE traffic SET currentDriveTime={0} WHERE ID={1}", current_drive_time, recordID);
                                    this.dbCommand.ExecuteNonQuery();
                                    records.Remove(pathId);
                                }
                                else
                                {
                                    try
                                    {
                                        this.dbCommand.CommandText = string.Format("INSERT INTO traffic (roadName, route, updateText, currentDriveTime, normalDriveTime, output, typeID, severity, reportID, datafeedChar, sourceID, placeName) VALUES ('{0}', '{1}', '{2}', {3}, {4}, 1, {5}, 0, {6}, '{7}', {8}, '{9}')",
                                            MySqlHelper.EscapeString(road),
                                            MySqlHelper.EscapeString(route),
                                            MySqlHelper.EscapeString(DESC),
                                            current_drive_time,
                                            normal_drive_time,
                                            drivingTimesTypeID,
                                            reportID,
                                            MySqlHelper.EscapeString(pathId ?? string.Empty),
                                            this.dataSourceID,
                                            MySqlHelper.EscapeString(pathName)
                                        );

                                            this.dbCommand.ExecuteNonQuery();
                                        }
                                        catch (Exception ex)
                                        {
                                            this.errMsg = ex.Message;
                                            ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: {1}", this.instanceName, errMsg));

                                        }
                                }

                            }
                        }
                    }

                    // Paths not seen in this read are kept rather than deleted. Any error from
                    // this statement is swallowed without setting errMsg, so it never marks the
                    // read as failed.
                    foreach (int recordID in records.Values)
                    {
                        try
                        {
                            this.dbCommand.CommandText = string.Format("UPDATE traffic SET currentDriveTime=(SELECT normalDriveTime WHERE ID={0}) WHERE ID={0}", recordID);
                            this.dbCommand.ExecuteNonQuery();
                        }
                        catch { }
                    }

                }
            }
            catch (Exception ex)
            {
                this.errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: {1}", this.instanceName, errMsg));
            }
        }

        /// <summary>
        /// Gets or creates one traffic_type row per feed incident code: 1 construction, 2 event, 3
        /// flow, 4 incident, 5 weather, 6 police. For example a feed incidentType of 4 maps to the
        /// ID of the 'incident' row. An exception stops the sequence, stores errMsg and returns the
        /// codes gathered so far.
        /// </summary>
        private Dictionary<int, int> GetIncidentTypes()
        {
            Dictionary<int, int> incidentTypeIDs = new Dictionary<int, int>(); // flow type vs db id 

            try
            {
                // construction
                this.dbCommand.CommandText = "SELECT ID FROM traffic_type WHERE name='construction'";
                MySqlDataReader msdr = this.dbCommand.ExecuteReader();
                if (msdr.HasRows)
                {
                    msdr.Read();
                    incidentTypeIDs.Add(1, msdr.GetInt32(0));
                    msdr.Close();
                }
                else
                {
                    msdr.Close();
                    this.dbCommand.CommandText = "INSERT INTO traffic_type (name) VALUES ('construction')";
                    this.dbCommand.ExecuteNonQuery();
                    incidentTypeIDs.Add(1, (int)this.dbCommand.LastInsertedId);
                }

                // event
                this.dbCommand.CommandText = "SELECT ID FROM traffic_type WHERE name='event'";
                msdr = this.dbCommand.ExecuteReader();
                if (msdr.HasRows)
                {
                    msdr.Read();
                    incidentTypeIDs.Add(2, msdr.GetInt32(0));
                    msdr.Close();
                }
                else
                {
                    msdr.Close();
                    this.dbCommand.CommandText = "INSERT INTO traffic_type (name) VALUES ('event')";
                    this.dbCommand.ExecuteNonQuery();
                    incidentTypeIDs.Add(2, (int)this.dbCommand.LastInsertedId);
                }

                // flow
                this.dbCommand.CommandText = "SELECT ID FROM traffic_type WHERE name='flow'";
                msdr = this.dbCommand.ExecuteReader();
                if (msdr.HasRows)
                {
                    msdr.Read();
                    incidentTypeIDs.Add(3, msdr.GetInt32(0));
                    msdr.Close();
                }
                else
                {
                    msdr.Close();
                    this.dbCommand.CommandText = "INSERT INTO traffic_type (name) VALUES ('flow')";
                    this.dbCommand.ExecuteNonQuery();
                    incidentTypeIDs.Add(3, (int)this.dbCommand.LastInsertedId);
                }

                // incidents
                this.dbCommand.CommandText = "SELECT ID FROM traffic_type WHERE name='incident'";
                msdr = this.dbCommand.ExecuteReader();
                if (msdr.HasRows)
                {
                    msdr.Read();
                    incidentTypeIDs.Add(4, msdr.GetInt32(0));
                    msdr.Close();
                }
                else
                {
                    msdr.Close();
                    this.dbCommand.CommandText = "INSERT INTO traffic_type (name) VALUES ('incident')";
                    this.dbCommand.ExecuteNonQuery();
                    incidentTypeIDs.Add(4, (int)this.dbCommand.LastInsertedId);
                }

                // weather
                this.dbCommand.CommandText = "SELECT ID FROM traffic_type WHERE name='weather'";
                msdr = this.dbCommand.ExecuteReader();
                if (msdr.HasRows)
                {
                    msdr.Read();
                    incidentTypeIDs.Add(5, msdr.GetInt32(0));
                    msdr.Close();
                }
                else
                {
                    msdr.Close();
                    this.dbCommand.CommandText = "INSERT INTO traffic_type (name) VALUES ('weather')";
                    this.dbCommand.ExecuteNonQuery();
                    incidentTypeIDs.Add(5, (int)this.dbCommand.LastInsertedId);
                }

                // police
                this.dbCommand.CommandText = "SELECT ID FROM traffic_type WHERE name='police'";
                msdr = this.dbCommand.ExecuteReader();
                if (msdr.HasRows)
                {
                    msdr.Read();
                    incidentTypeIDs.Add(6, msdr.GetInt32(0));
                    msdr.Close();
                }
                else
                {
                    msdr.Close();
                    this.dbCommand.CommandText = "INSERT INTO traffic_type (name) VALUES ('police')";
                    this.dbCommand.ExecuteNonQuery();
                    incidentTypeIDs.Add(6, (int)this.dbCommand.LastInsertedId);
                }
            }
            catch (Exception ex)
            {
                this.errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.FILE, string.Format("{0}: {1}", this.instanceName, errMsg));
            }

            return incidentTypeIDs;
        }

        /// <summary>
        /// Setting 1 and calling the tick handler directly makes it count down to 0 and start a
        /// read at once, whatever the remaining countdown.
        /// </summary>
        private void buttonReadNow_Click(object sender, EventArgs e)
        {
            this.clockSeconds = 1;
            this.timerDatafeed_Tick(null, null);
        }

        /// <summary>
        /// Runs on a worker thread at startup. Its result is not returned; the completion handler
        /// inspects the connection's State instead.
        /// </summary>
        private void bgWorkerLoading_DoWork(object sender, DoWorkEventArgs e)
        {
            this.DBInitGUI();
            this.DBConnectGUI();
        }

        private void bgWorkerLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On success ToggleDBStatus runs its queries over the open connection before it is
            // closed. In either case the stored enabled flag is then reapplied, which sets the
            // play icon, sends the heartbeat and starts the countdown if possible.
            if (this.dbConnGUI.State == ConnectionState.Open)
            {
                this.ToggleDBStatus(true);
                this.DBDisconnectGUI();
            }
            else
            {
                this.ToggleDBStatus(false);
            }

            this.ToggleEnabledStatus(this.enabled);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// A user change restarts the countdown from the full new interval, for example 5 becomes
        /// 300 seconds, shown as "5:00".
        /// </summary>
        private void numericUpDownDatafeedInterval_ValueChanged(object sender, EventArgs e)
        {
            if (this.ignoreEvents) return;
            this.clockInterval = (int)this.numericUpDownDatafeedInterval.Value;
            this.clockSeconds = this.clockInterval * 60;
        }

        private void pictureBoxEnabled_Click(object sender, EventArgs e)
        {
            ToggleEnabledStatus(!this.enabled);
        }

        /// <summary>
        /// Renaming changes the caption, the log prefix and the saved name, but the reports file is
        /// read only at load, so the report list stays the same.
        /// </summary>
        private void textBoxInstance_TextChanged(object sender, EventArgs e)
        {
            this.instanceName = this.Text = this.textBoxInstance.Text;
        }

        /// <summary>
        /// Closing a single instance means deleting it, so it asks first and cancels on No; during
        /// application exit it closes without asking.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!Globals.exit)
            {
                if (MessageBox.Show("Are you sure you want to delete this instance?", "Delete Instance", MessageBoxButtons.YesNo) == DialogResult.No) e.Cancel = true;
            }
        }

        private void radButtonPlayPause_Click(object sender, EventArgs e)
        {
            this.ToggleEnabledStatus(!this.enabled);

        }

        /// <summary>
        /// Runs on the UI thread. An unknown name leaves hubID at the out parameter's default of
        /// null, so it is treated as Global with " AND hubID IS NULL". Both values change inside
        /// one lock so ReadFeed never sees a mismatched pair.
        /// </summary>
        private void comboBoxContentGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.contentGroup = this.comboBoxContentGroup.Text;

            lock (this.locker)
            {
                this.contentGroups.TryGetValue(this.contentGroup, out this.hubID);
                if (this.hubID != null)
                {
                    this.hubClause = string.Format(" AND hubID={0}", this.hubID);
                }
                else
                {
                    this.hubClause = " AND hubID IS NULL";
                }
            }
        }

        /// <summary>
        /// Starts a retry only when the previous one has finished, since RunWorkerAsync throws
        /// while the worker is busy.
        /// </summary>
        private void timerTestDatabase_Tick(object sender, EventArgs e)
        {
            if (!this.bgWorkerTestDatabase.IsBusy) this.bgWorkerTestDatabase.RunWorkerAsync();
        }

        private void bgWorkerTestDatabase_DoWork(object sender, DoWorkEventArgs e)
        {
            this.DBInitGUI();
            this.DBConnectGUI();

        }

        /// <summary>
        /// Only success is handled. A failed retry leaves dbOK false and the retry timer running,
        /// while success stops the timer through ToggleDBStatus.
        /// </summary>
        private void bgWorkerTestDatabase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.dbConnGUI.State == ConnectionState.Open)
            {
                this.ToggleDBStatus(true);
                this.DBDisconnectGUI();
            }
        }

        /// <summary>
        /// Reads the database server and name from the Flow preferences at the given URL. It fills
        /// the setup boxes and triggers the Test button, which copies them into the fields and
        /// tests the connection. That click handler resets the cursor before this method does.
        /// </summary>
        private void radButtonGetDBInfo_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (this.textBoxFlowURL.Text.Length == 0)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show("Please enter a Flow URL");
                return;
            }

            this.flowURL = this.textBoxFlowURL.Text;
            FlowConnect flow = new FlowConnect(this.flowURL);
            if (flow != null)
            {
                var preferences = flow.GetPreferences();
                string dbServer = preferences.GetValue("DBLocation");
                string dbName = preferences.GetValue("DBName");
                if (dbServer.Length > 0 && dbName.Length > 0)
                {
                    this.textBoxMysqlServer.Text = dbServer;
                    this.textBoxMysqlDatabase.Text = dbName;
                    this.radButtonTestDBConnect.PerformClick();
                }
                else
                {
                    MessageBox.Show("Couldn't get attributes from that url");
                }
            }
            else
            {
                MessageBox.Show("Couldn't get attributes from that url");
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Prefers a file named after the instance, such as "Desk1.txt", and falls back to the
        /// default list; with neither file the report list stays empty and reads do nothing.
        /// </summary>
        private void ReadReports()
        {
            string[] lines = null;

            string filename = string.Format("{0}.txt", this.instanceName);
            if (File.Exists(filename))
            {
                lines = File.ReadAllLines(filename);
            }
            else if (File.Exists(DEFAULT_REPORTS))
            {
                lines = File.ReadAllLines(DEFAULT_REPORTS);
            }

            if (lines == null) return;

            // report,url,marketid
            foreach (string line in lines)
            {
                // Lines that do not split into exactly three comma parts are skipped, such as
                // blank lines or URLs containing commas. Values are not trimmed.
                string[] parts = line.Split(new char[] { ',' });
                if (parts.Length == 3)
                {
                    Report rpt = new Report();
                    rpt.report = parts[0];
                    rpt.url = parts[1];
                    rpt.marketID = parts[2];
                    this.reports.Add(rpt);
                }
            }
        }

        /// <summary>
        /// One incident element of the feed. Its string fields default to empty rather than null,
        /// so the road and direction logic can test lengths directly.
        /// </summary>
        private class Incident
        {
            public int incidentType = 0;
            public int severity = 0;
            public string id = string.Empty;
            public string shortDesc = string.Empty;
            public string fullDesc = string.Empty;
            public string road = string.Empty;
            public string direction = string.Empty;
            public string place = string.Empty;
        }

        /// <summary>
        /// One line of the reports file. Its name builds the report titles and is matched against
        /// drive-time end points, its url is loaded as XML, and its marketID filters incidents.
        /// </summary>
        public class Report
        {
            public string url = string.Empty;
            public string report = string.Empty;
            public string marketID = string.Empty;
        }

        /// <summary>
        /// An existing incident row, identified by its table ID and the feed incident ID stored in
        /// datafeedChar.
        /// </summary>
        private class CurrentReport
        {
            public int id = 0;
            public string datafeedChar = string.Empty;
        }
    }



}
