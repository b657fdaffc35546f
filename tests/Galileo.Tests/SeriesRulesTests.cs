/*
 * Checks the Series, Sequence, TTLSequence and Config rules directly, without a form. Each test
 * starts from the settings' defaults through Defaults. The tests cover range checks, how a
 * channel's on/off state, on time and off time move together, and how a download from the unit is
 * accepted, compared and refused. They also cover XML round trips and the refusal of files with
 * misnumbered sequences or channels.
 */
using System;
using System.IO;
using BeldaZa.Support;
using Xunit;

namespace Galileo.Tests
{
    // The series and sequence rules the editor, the files and the unit's downloads rest on.
    public class SeriesRulesTests
    {
        /// <summary>
        /// Resets the saved settings before loading, so each test reads the defaults and not values
        /// a form saved earlier.
        /// </summary>
        static Config Defaults()
        {
            Ui.ResetSettings();
            var config = new Config(null);
            config.GetAll();
            return config;
        }

        [Fact]
        public void DefaultSettingsMakeValidSeriesAndTTL()
        {
            Config config = Defaults();
            Assert.True(new Series(config).Validate());
            Assert.True(new TTLSequence(25, config).Validate());
            // The version poll interval must be shorter than the timeout.
            Assert.True(config.VersionPoll < config.TimeOut);
        }

        [Fact]
        public void SequenceRefusesOutOfRangeValues()
        {
            Config config = Defaults();
            var seq = new Sequence(3, config);
            // One above SeqRunMax is refused, and the reason is put in ErrorStr.
            seq.Runs = config.SeqRunMax + 1;
            Assert.False(seq.Validate());
            Assert.Contains("illegal repeats", seq.ErrorStr);
            seq.Runs = 1;

            // OnValid and OffValid only check a value; they change nothing.
            Assert.False(seq.OnValid(0, config.OnMax + 1));
            Assert.False(seq.OffValid(0, config.DurationMax + 1));
            Assert.True(seq.OffValid(0, 0));                       // 0 switches the channel off
            // The OffTime setter stores a value out of range, and Validate is what catches it.
            seq.OffTime(0, config.DurationMax + 1);
            Assert.False(seq.Validate());
            // The sequence is named by the number it was built with and the channel one-based, so
            // channel index 0 shows as Chan1.
            Assert.StartsWith("SEQ#3, Chan1", seq.ErrorStr);

            seq.OffTime(0, 0);                                      // an off channel's on time does not count
            Assert.True(seq.Validate());
            Assert.Equal(0, seq.OnTime(0));
        }

        [Fact]
        public void ChannelOnOffAndTimesFollowEachOther()
        {
            Config config = Defaults();
            var seq = new Sequence(1, config);
            seq.SetOnOff(2, false);
            Assert.False(seq.GetOnOff(2));
            Assert.Equal(0, seq.OffTime(2));
            seq.OnTime(2, 40);
            Assert.Equal(0, seq.OffTime(2));                        // still off
            seq.SetOnOff(2, true);
            // Switching on gives off time = on time + DurationDefault, with the 40 set while the
            // channel was off.
            Assert.Equal(40 + config.DurationDefault, seq.OffTime(2));
            seq.OnTime(2, 100);                                     // the duration moves with the on time
            Assert.Equal(100 + config.DurationDefault, seq.OffTime(2));

            seq.CycleTime = 1000;
            // 150 is channel 2's off time, 100 + DurationDefault, the latest any channel ends,
            // which implies a default duration of 50. The dead time is 1000 − 150 = 850.
            Assert.Equal(150, seq.CycleTime_MinLegal());
            Assert.Equal(850, seq.DeadTime());
        }

        [Fact]
        public void UnitDownloadIsCheckedAndComparedPerSequence()
        {
            Config config = Defaults();
            var seq = new Sequence(5, config);
            // Eight channels; off[1] = 60 with on time 0 makes channel 2 run from 0 to 60.
            int[] on = new int[8], off = new int[8];
            off[1] = 60;
            Assert.True(seq.Set(2, 500, on, off));
            Assert.Equal("VALID DOWNLOAD", seq.Description);
            // Data taken from the unit is not counted as an edit.
            Assert.False(seq.Changed);

            var other = new Sequence(5, config);
            // The fresh sequence has defaults, not the downloaded data, so the comparison fails;
            // after the same Set both match.
            Assert.Equal("SEQ5 FAILED" + Environment.NewLine, seq.Compare(other));
            other.Set(2, 500, on, off);
            Assert.Equal("SEQ5 OK" + Environment.NewLine, seq.Compare(other));

            // A duration beyond DurationMax makes the whole download invalid.
            off[1] = config.DurationMax + 1;
            Assert.False(seq.Set(2, 500, on, off));
            Assert.Equal("INVALID DOWNLOAD", seq.Description);
            // An array of seven channels is refused.
            Assert.False(seq.Set(2, 500, new int[7], off));
        }

        [Fact]
        public void RandomSeriesIsValidAndRoundTripsThroughXml()
        {
            Config config = Defaults();
            var series = new Series(config);
            // A fixed seed gives the same series on every run.
            series.Randomize(new Random(7));
            series.Description = "round trip";
            Assert.True(series.Validate(), series.ErrorStr);
            string file = Path.Combine(Ui.TempDir(), "series.xml");
            Assert.True(series.XMLWrite(file));

            var read = new Series(config);
            Assert.True(read.XMLRead(file, false));
            Assert.DoesNotContain("FAILED", read.Compare(series));
            Assert.Equal("round trip", read.Description);
            // Descriptions are checked one sequence at a time, for all 25.
            for (int i = 0; i < 25; i++)
                Assert.Equal(series.GetSeq(i).Description, read.GetSeq(i).Description);
        }

        [Fact]
        public void XmlWithWrongSequenceOrChannelNumbersIsRefused()
        {
            Config config = Defaults();
            string file = Path.Combine(Ui.TempDir(), "series.xml");
            // A default series is used as the template for both broken files.
            new Series(config).XMLWrite(file);
            string text = File.ReadAllText(file);

            // Renumbering sequence 2 as 3 leaves two sequences numbered 3 and none numbered 2.
            File.WriteAllText(file, text.Replace("<Sequence Num=\"2\">", "<Sequence Num=\"3\">"));
            Assert.False(new Series(config).XMLRead(file, false));
            // Replace changes every occurrence, so channel 2 becomes 5 in every sequence.
            File.WriteAllText(file, text.Replace("<Channel Num=\"2\">", "<Channel Num=\"5\">"));
            Assert.False(new Series(config).XMLRead(file, false));
        }
    }
}
