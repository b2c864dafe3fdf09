/*
 * Exercises the instance lifecycle around the main FormInstances window. In a fresh working
 * directory Start shows one instance with default settings; buttonNewInstance adds another; Exit
 * closes the main window and writes instances.xml, which the next Start reads back. Closing an
 * instance form asks for confirmation, and the Ui.Reply value picks the answer.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>
    /// Start, new instance, exit and restore, delete, rename.
    /// </summary>
    public class InstanceTests
    {
        [Fact]
        public void StartOpensOneDefaultInstanceAndNewInstanceAnother()
        {
            Ui.Run(() =>
            {
                FormInstances main = Ui.Start();
                FormMain form = Ui.Instances().Single();
                Assert.Equal("localhost", Ui.Find<TextBox>(form, "textBoxMysqlServer").Text);
                Assert.Equal("superticker", Ui.Find<TextBox>(form, "textBoxMysqlDatabase").Text);
                Assert.Equal("Updater", Ui.Find<TextBox>(form, "textBoxMysqlUserid").Text);
                Assert.Equal("localhost/superticker", Ui.Find<TextBox>(form, "textBoxFlowURL").Text);
                Assert.Equal("15:00", Ui.Find<TextBox>(form, "textBoxClock").Text);
                // Read Now stays disabled until Play is pressed.
                Assert.False(Ui.Find<Button>(form, "radButtonReadNow").Enabled);

                Ui.Click(main, "buttonNewInstance");
                Assert.Equal(2, Ui.Instances().Count);
            });
        }

        [Fact]
        public void ExitSavesEveryInstanceAndTheNextStartRestoresThem()
        {
            Ui.Run(() =>
            {
                FormInstances main = Ui.Start();
                FormMain form = Ui.Instances().Single();
                // Setting the instance name also sets the window title, as checked after restore.
                Ui.Find<TextBox>(form, "textBoxInstance").Text = "Alpha";
                Ui.Find<TextBox>(form, "textBoxMysqlServer").Text = "127.0.0.1";
                Ui.Click(form, "radButtonTestDBConnect");
                Assert.Equal(new[] { "Successful connection to database." }, Ui.Messages);
                Ui.Find<TextBox>(form, "textBoxFlowURL").Text = "127.0.0.1:1/superticker";
                // Get DB Info fails against port 1 here, yet the Flow URL is still saved.
                Ui.Click(form, "radButtonGetDBInfo");
                Ui.Find<NumericUpDown>(form, "numericUpDownDatafeedInterval").Value = 5;
                // Play is pressed so the restored instance shows Read Now enabled.
                Ui.Click(form, "radButtonPlayPause");
                Ui.Exit(main);
                Assert.Contains("<name>Alpha</name>", File.ReadAllText("instances.xml"));

                main = Ui.Start();
                form = Ui.Instances().Single();
                Assert.Equal("Alpha", form.Text);
                Assert.Equal("Alpha", Ui.Find<TextBox>(form, "textBoxInstance").Text);
                Assert.Equal("127.0.0.1", Ui.Find<TextBox>(form, "textBoxMysqlServer").Text);
                Assert.Equal("127.0.0.1:1/superticker", Ui.Find<TextBox>(form, "textBoxFlowURL").Text);
                Assert.Equal(5, Ui.Find<NumericUpDown>(form, "numericUpDownDatafeedInterval").Value);
                Assert.True(Ui.Find<Button>(form, "radButtonReadNow").Enabled);
            });
        }

        [Fact]
        public void ClosingAnInstanceAsksAndYesDeletesIt()
        {
            Ui.Run(() =>
            {
                FormInstances main = Ui.Start();
                Ui.Click(main, "buttonNewInstance");
                FormMain form = Ui.Instances().First();
                Ui.Find<TextBox>(form, "textBoxInstance").Text = "Doomed";

                // The answer timer clicks the button whose text matches Reply, so "No" keeps the
                // instance.
                Ui.Reply = "No";
                form.Close();
                Assert.Equal(new[] { "Are you sure you want to delete this instance?" }, Ui.Messages);
                Assert.Equal(2, Ui.Instances().Count);

                Ui.Reply = "Yes";
                // "Yes" removes the instance, and Exit then saves only the remaining one.
                form.Close();
                Assert.Single(Ui.Instances());
                Ui.Exit(main);
                string saved = File.ReadAllText("instances.xml");
                Assert.DoesNotContain("Doomed", saved);
                Assert.Contains("<Instance>", saved);
            });
        }

        [Fact]
        public void RenameSetsTheTitleAndTheReportsFileOfTheNextStart()
        {
            Ui.Run(() =>
            {
                // feed.xml is given by relative path, and both report files point at it.
                File.WriteAllText("feed.xml", "<feed><incident marketId=\"1\" incidentId=\"A1\" incidentType=\"4\" severity=\"2\" roadName=\"I-5\"/></feed>");
                File.WriteAllText("reports.txt", "Metro,feed.xml,1");
                // North.txt, named after the instance, takes the place of reports.txt once the
                // instance is renamed North.
                File.WriteAllText("North.txt", "North,feed.xml,1");
                FormInstances main = Ui.Start();
                FormMain form = Ui.Instances().Single();
                Ui.Find<TextBox>(form, "textBoxInstance").Text = "North";
                Assert.Equal("North", form.Text);
                Ui.Exit(main);

                form = Ui.StartEnabled();
                Ui.ReadNow(form);
                // Report names starting with North show the next start read North.txt; ORDER BY
                // name puts Driving Times before Incidents.
                Assert.Equal(new[] { "North Driving Times", "North Incidents" }, Ui.Rows("SELECT name FROM traffic_report ORDER BY name"));
            });
        }
    }
}
