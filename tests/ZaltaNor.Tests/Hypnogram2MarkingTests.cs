/*
 * Runs the converter end to end: a hypnogram of stage codes becomes a marking XML next to the
 * input, and a missing input only prints a message.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ZaltaNor.Tests
{
    public class Hypnogram2MarkingTests
    {
        [Fact]
        public void Writes_one_mark_per_line_every_thirty_seconds()
        {
            var folder = Hypnogram2MarkingRunner.NewFolder();
            // The expected marks below pair codes 5, 2 and 4 with WAKE, NREM2 and REM, each
            // lasting thirty seconds.
            File.WriteAllLines(Path.Combine(folder, "night.txt"), new[] {"5", "2", "4"});

            Hypnogram2MarkingRunner.Run(folder, "night.txt");

            var marks = XDocument.Load(Path.Combine(folder, "night.marking.xml")).Root.Elements("mark")
                .Select(x => ((string)x.Attribute("name"), (string)x.Attribute("start"), (string)x.Attribute("duration")));
            Assert.Equal(new[]
            {
                ("WAKE", "00:00:00", "00:00:30"),
                ("NREM2", "00:00:30", "00:00:30"),
                ("REM", "00:01:00", "00:00:30")
            }, marks);
        }

        [Fact]
        public void Missing_file_is_reported_and_nothing_is_written()
        {
            var folder = Hypnogram2MarkingRunner.NewFolder();

            var output = Hypnogram2MarkingRunner.Run(folder, "missing.txt");

            Assert.Equal("Soubor neexistuje!", output.Trim());
            // Run has already asserted exit code 0, so a missing file does not end the program
            // with an error code.
            Assert.Empty(Directory.GetFiles(folder));
        }
    }
}
