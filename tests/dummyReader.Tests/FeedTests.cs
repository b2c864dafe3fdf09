/*
 * Checks what a feed read writes to the traffic tables. Ui.Feed writes feed.xml from the given
 * elements plus a reports.txt naming one report, Metro, for market 1; StartEnabled presses Play;
 * Ui.ReadNow clicks Read Now and returns the status text once reading ends. Queries then compare
 * joined rows, with NULL shown as an empty column.
 */
using System.Linq;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>
    /// The feed read, and the rules it rests on.
    /// </summary>
    public class FeedTests
    {
        [Fact]
        public void FeedReadWritesIncidentsAndDriveTimes()
        {
            Ui.Run(() =>
            {
                Ui.Feed("<incident marketId=\"1\" incidentId=\"A1\" incidentType=\"4\" severity=\"3\" shortDescription=\"Crash\" fullDescription=\"Crash at exit 4\" roadName=\"I-5\" direction=\"N\"/>",
                    "<drivetime pathId=\"P1\" pathStartPoint=\"Bridge\" pathEndPoint=\"Harbor\" driveTimeMinutes=\"12\" pathName=\"Harbor run\"/>");
                FormMain form = Ui.StartEnabled();
                Assert.EndsWith("Feed read successfully.", Ui.ReadNow(form));
                // The single source row is the one every traffic row must reference.
                string source = Ui.Rows("SELECT ID FROM sources").Single();
                // The incident row gets road and direction joined as "I-5 N", output 0 and no
                // drive times; the drive time row puts start point in roadName, path name in
                // placeName, end point in route, output 1, severity 0, and its 12 minutes as both
                // current and normal time.
                Assert.Equal(new[]
                {
                    "I-5 N||0|incident|Crash at exit 4|Crash|A1|3|Metro Incidents|||" + source,
                    "Bridge|Harbor run|1|driving time|" + "The start point is in field Road and the end point is in field Route Text. Path name is put into field Place." + "|Harbor|P1|0|Metro Driving Times|12|12|" + source
                }, Ui.Rows("SELECT roadName, placeName, output, traffic_type.name, updateText, route, datafeedChar, severity, traffic_report.name, currentDriveTime, normalDriveTime, traffic.sourceID FROM traffic JOIN traffic_type ON typeID=traffic_type.ID JOIN traffic_report ON reportID=traffic_report.ID ORDER BY traffic.ID"));
                Assert.Equal(new[] { "True|Feed read successfully." }, Ui.Rows("SELECT ok, message FROM agent_status"));
            });
        }

        [Fact]
        public void SecondReadUpdatesKeptIncidentsDeletesGoneOnesAndSkipsOtherMarkets()
        {
            Ui.Run(() =>
            {
                // B1 belongs to market 2, so only A1 and A2 are read.
                Ui.Feed("<incident marketId=\"1\" incidentId=\"A1\" incidentType=\"1\" severity=\"1\" shortDescription=\"Works\" roadName=\"I-5\"/>",
                    "<incident marketId=\"1\" incidentId=\"A2\" incidentType=\"2\" severity=\"1\" roadName=\"I-90\"/>",
                    "<incident marketId=\"2\" incidentId=\"B1\" incidentType=\"1\" severity=\"1\" roadName=\"I-405\"/>");
                FormMain form = Ui.StartEnabled();
                Ui.ReadNow(form);
                string kept = Ui.Rows("SELECT ID FROM traffic WHERE datafeedChar='A1'").Single();
                Assert.Equal(new[] { "A1", "A2" }, Ui.Rows("SELECT datafeedChar FROM traffic ORDER BY ID"));

                // The second feed keeps A1 with new fields and leaves out A2.
                Ui.Feed("<incident marketId=\"1\" incidentId=\"A1\" incidentType=\"1\" severity=\"4\" shortDescription=\"Lanes closed\" roadName=\"I-5\" direction=\"S\"/>");
                Ui.ReadNow(form);
                // The unchanged ID shows A1 was updated in place, and A2's absence shows it was
                // deleted.
                Assert.Equal(new[] { kept + "|A1|I-5 S|Lanes closed|4" }, Ui.Rows("SELECT ID, datafeedChar, roadName, route, severity FROM traffic"));
            });
        }

        [Fact]
        public void DriveTimesTakeTheirRouteAndNormalTimeAndAreResetWhenAbsent()
        {
            Ui.Run(() =>
            {
                // P1 splits into parts: "Downtown - Uptown" on the dash and "Airport | 25 | Metro"
                // on the bars; P3's last part is Suburbs rather than Metro.
                Ui.Feed("<drivetime pathId=\"P1\" pathStartPoint=\"Downtown - Uptown\" pathEndPoint=\"Airport | 25 | Metro\" driveTimeMinutes=\"40\"/>",
                    "<drivetime pathId=\"P2\" pathStartPoint=\"Bridge\" pathEndPoint=\"Harbor\" driveTimeMinutes=\"12\"/>",
                    "<drivetime pathId=\"P3\" pathStartPoint=\"Mall\" pathEndPoint=\"Park | 10 | Suburbs\" driveTimeMinutes=\"15\"/>");
                FormMain form = Ui.StartEnabled();
                Ui.ReadNow(form);
                // P1 takes Downtown as road, "Uptown to Airport" as route and 25 as normal time;
                // P2 has no parts, so normal equals current; P3 writes no row.
                Assert.Equal(new[] { "P1|Downtown|Uptown to Airport|40|25", "P2|Bridge|Harbor|12|12" }, Ui.Rows("SELECT datafeedChar, roadName, route, currentDriveTime, normalDriveTime FROM traffic ORDER BY ID"));

                Ui.Feed("<drivetime pathId=\"P2\" pathStartPoint=\"Bridge\" pathEndPoint=\"Harbor\" driveTimeMinutes=\"20\"/>");
                Ui.ReadNow(form);
                // P1, missing from the second feed, keeps its row with current time reset to its
                // normal 25; P2 takes 20 and keeps normal 12.
                Assert.Equal(new[] { "P1|25|25", "P2|20|12" }, Ui.Rows("SELECT datafeedChar, currentDriveTime, normalDriveTime FROM traffic ORDER BY ID"));
            });
        }

        [Fact]
        public void AnUnknownIncidentTypeIsLoggedAndTheReadGoesOn()
        {
            Ui.Run(() =>
            {
                // Type 9 has no matching traffic type while type 6 maps to police, so the first is
                // skipped and the second still written.
                Ui.Feed("<incident marketId=\"1\" incidentId=\"X1\" incidentType=\"9\" severity=\"1\" roadName=\"I-5\"/>",
                    "<incident marketId=\"1\" incidentId=\"A1\" incidentType=\"6\" severity=\"1\" roadName=\"I-90\"/>");
                FormMain form = Ui.StartEnabled();
                string status = Ui.ReadNow(form);
                Assert.Equal(new[] { "A1|police" }, Ui.Rows("SELECT datafeedChar, traffic_type.name FROM traffic JOIN traffic_type ON typeID=traffic_type.ID"));
                Assert.DoesNotContain("Feed read successfully.", status);
                // The status holds the error text after a double space, and that text must also be
                // in the error log.
                Assert.Contains(status.Substring(status.IndexOf("  ") + 2), Ui.ErrorLog());
            });
        }

        [Fact]
        public void ReadWithTheDatabaseDownReportsTheConnectError()
        {
            Ui.Run(() =>
            {
                Ui.Feed("<incident marketId=\"1\" incidentId=\"A1\" incidentType=\"4\" severity=\"1\" roadName=\"I-5\"/>");
                FormMain form = Ui.StartEnabled();
                // The database is stopped after start so the read itself fails, then started again
                // because Ui.Rows needs it.
                Ui.Database(false);
                string status = Ui.ReadNow(form);
                Ui.Database(true);
                Assert.DoesNotContain("Feed read successfully.", status);
                Assert.Contains("Error connecting to the database", Ui.ErrorLog());
                Assert.Contains(status.Substring(status.IndexOf("  ") + 2), Ui.ErrorLog());
                // A failed connect writes no traffic rows.
                Assert.Empty(Ui.Rows("SELECT ID FROM traffic"));
            });
        }
    }
}
