/*
 * Checks the program's two modes, scan headers and scan data, and its error exits by comparing
 * exit code, console text and every line of out.txt exactly. That exact comparison fixes field
 * order, decimal places and the closing CentroidPeakWidth line. Most tests reuse the three-scan
 * Raw text, and a few write a small file of their own for one edge case. The expected values
 * follow from how the text reader turns Profile, Centroid, Trailer and Filter lines into
 * statistics, trailer entries and filter fields.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace ParserThermoFile.Tests
{
    /// <summary>
    /// Runs the program through its entry point, as a user does, on stand-in RAW files written to a
    /// temporary folder. All tests share Console, so they stay in this one class and run in turn.
    /// </summary>
    public class ParserThermoFileTests
    {
        /// <summary>
        /// Scan 1's intensities give a TIC of 5 + 0.001 + 9 + 4 + 7 = 25.001 and a peak of 9. Scan
        /// 2 has no Profile lines, so its centroids serve as its points (TIC 10 + 30 = 40, peak
        /// 30), and its header shows the trailer's Monoisotopic M/Z of 445.5 instead of the
        /// filter's 445.12. Scan 3 has both profile points and one centroid.
        /// </summary>
        private const string Raw =
            "Scan 1\n" +
            "Filter FTMS + p NSI Full ms [350.0000-1800.0000]\n" +
            "RetentionTime 1.5\n" +
            "Profile 400.1 5\n" +
            "Profile 400.2 0.001\n" +
            "Profile 400.3 9\n" +
            "Profile 400.4 4\n" +
            "Profile 400.5 7\n" +
            "Scan 2\n" +
            "Filter ITMS - c NSI d Full ms2 445.1200@cid35.00 [110.0000-1000.0000]\n" +
            "RetentionTime 2.25\n" +
            "Trailer Monoisotopic M/Z: 445.5\n" +
            "Trailer Charge State: 2\n" +
            "Centroid 120.5 10 0\n" +
            "Centroid 130.25 30 1\n" +
            "Scan 3\n" +
            "Filter FTMS + p NSI d Full ms2 512.25@hcd30.00 [100.0000-1100.0000]\n" +
            "RetentionTime 3\n" +
            "Trailer Charge State: 3\n" +
            "Profile 200 1\n" +
            "Profile 201 2\n" +
            "Centroid 200.5 3 2\n";

        /// <summary>
        /// Data-mode headers stop at Polarity and have no analyzer, peak or TIC fields. Polarity is
        /// written as the enum value, 1 for "+" and 0 for "-".
        /// </summary>
        private const string Scan1Header = "Scan: 1; MSLevel: 1; Precursor Ion: 0.000000000000000; Charge State: 0; Retention Time: 1.500000000000000; Polarity: 1";
        private const string Scan2Header = "Scan: 2; MSLevel: 2; Precursor Ion: 445.500000000000000; Charge State: 2; Retention Time: 2.250000000000000; Polarity: 0";
        private const string Scan3Header = "Scan: 3; MSLevel: 2; Precursor Ion: 512.250000000000000; Charge State: 3; Retention Time: 3.000000000000000; Polarity: 1";

        /// <summary>
        /// Writes raw (unless null) and scans to raw.txt and scans.txt in a new folder, runs Main with
        /// args whose .txt names point into that folder, and returns its result, what it printed and
        /// the lines of out.txt (null when it wrote none).
        /// </summary>
        private static (int Code, string Printed, string[] Lines) Run(string raw, string scans, params string[] args)
        {
            // Each call gets its own folder, so an out.txt from another test can never be read as
            // this run's output.
            string folder = Directory.CreateTempSubdirectory("ParserThermoFile").FullName;
            if (raw != null)
            {
                File.WriteAllText(Path.Combine(folder, "raw.txt"), raw);
            }
            File.WriteAllText(Path.Combine(folder, "scans.txt"), scans);
            // Only arguments ending in .txt are moved into the folder, so bare names, as in the
            // unknown-mode case, pass through unchanged.
            string[] arguments = args.Select(arg => arg.EndsWith(".txt") ? Path.Combine(folder, arg) : arg).ToArray();
            StringWriter printed = new StringWriter();
            // The previous writer is put back in the finally block even when Main throws, so later
            // tests print to the real console again.
            TextWriter console = Console.Out;
            Console.SetOut(printed);
            // The expected lines use "." as the decimal point, so the run is set to the invariant
            // culture before Main is called.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // The cast needs Main to return an int. An exception thrown inside Main reaches
                // the test wrapped in a TargetInvocationException.
                int code = (int)Assembly.Load("ParserThermoFile").EntryPoint.Invoke(null, new object[] { arguments });
                string output = Path.Combine(folder, "out.txt");
                // Lines is null rather than empty when Main wrote no out.txt, which the error
                // cases check.
                return (code, printed.ToString(), File.Exists(output) ? File.ReadAllLines(output) : null);
            }
            finally
            {
                Console.SetOut(console);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void HeadersHaveOneLinePerScanFromFirstToLast()
        {
            // No scan list is used here: every scan from the reader's first to its last number (1
            // to 3) gets one line, and nothing is printed on success.
            var result = Run(Raw, "", "-getScansHeaders", "raw.txt", "1", "out.txt");

            Assert.Equal(0, result.Code);
            Assert.Equal("", result.Printed);
            Assert.Equal(new[]
            {
                "Scan: 1; MSLevel: 1; Precursor Ion: 0.000000000000000; Charge State: 0; Retention Time: 1.500000000000000; Analyzer Type: FTMS; Peak Intensity: 9.000000000000000; TIC: 25.001000000000000; Polarity: 1",
                "Scan: 2; MSLevel: 2; Precursor Ion: 445.500000000000000; Charge State: 2; Retention Time: 2.250000000000000; Analyzer Type: ITMS; Peak Intensity: 30.000000000000000; TIC: 40.000000000000000; Polarity: 0",
                "Scan: 3; MSLevel: 2; Precursor Ion: 512.250000000000000; Charge State: 3; Retention Time: 3.000000000000000; Analyzer Type: FTMS; Peak Intensity: 2.000000000000000; TIC: 3.000000000000000; Polarity: 1"
            }, result.Lines);
        }

        [Fact]
        public void CentroidModeWritesCentroidScansOnly()
        {
            // Scans are written in scans.txt order, 3 before 2. Scan 3's filter marks it as
            // profile ("p", not "c"), so only its header and the tab line appear. Scan 2's
            // centroids each give a mass, intensity and charge line, and the closing line repeats
            // the width 0.5 with isCentroided 1.
            var result = Run(Raw, "3\n2\n", "-getScansData", "raw.txt", "1", "out.txt", "-isToReadCentroidedData", "y", "-centroidPeakWidth", "0.5", "-isToReadProfileModeLabelData", "n", "-isToReadProfileMode_LabelData_CustomTopPeaks", "n", "-selectedScansCount", "2", "-selectedScanNumberFilePath", "scans.txt");

            Assert.Equal("", result.Printed);
            Assert.Equal(new[]
            {
                Scan3Header, "\t",
                Scan2Header, "120.50000\t10.00000\t0", "130.25000\t30.00000\t1", "\t",
                "CentroidPeakWidth Value =0.50000   isCentroided = 1"
            }, result.Lines);
        }

        [Fact]
        public void ProfileModeWritesPointsAboveThreshold()
        {
            // Of scan 1's five profile points, only the one with intensity 0.001 is left out, and
            // the rest are written with charge 0. The 0.5 width is passed, yet the closing line
            // reports 0 because centroid mode is off.
            var result = Run(Raw, "1\n", "-getScansData", "raw.txt", "1", "out.txt", "-isToReadCentroidedData", "n", "-centroidPeakWidth", "0.5", "-isToReadProfileModeLabelData", "n", "-isToReadProfileMode_LabelData_CustomTopPeaks", "n", "-selectedScansCount", "1", "-selectedScanNumberFilePath", "scans.txt");

            Assert.Equal(new[]
            {
                Scan1Header, "400.10000\t5.00000\t0", "400.30000\t9.00000\t0", "400.40000\t4.00000\t0", "400.50000\t7.00000\t0", "\t",
                "CentroidPeakWidth Value =0.00000   isCentroided = 0"
            }, result.Lines);
        }

        [Fact]
        public void LabeledModeWritesTheCentroidStream()
        {
            // The upper-case "Y" is accepted, and the output is scan 3's centroid (200.5,
            // intensity 3, charge 2) rather than its two profile points.
            var result = Run(Raw, "3\n", "-getScansData", "raw.txt", "1", "out.txt", "-isToReadCentroidedData", "n", "-centroidPeakWidth", "0", "-isToReadProfileModeLabelData", "Y", "-isToReadProfileMode_LabelData_CustomTopPeaks", "n", "-selectedScansCount", "1", "-selectedScanNumberFilePath", "scans.txt");

            Assert.Equal(new[]
            {
                Scan3Header, "200.50000\t3.00000\t2", "\t",
                "CentroidPeakWidth Value =0.00000   isCentroided = 0"
            }, result.Lines);
        }

        [Fact]
        public void LabeledModeWithCustomTopPeaksPicksLocalMaxima()
        {
            // From scan 1's intensities 5, 0.001, 9, 4, 7 the output keeps 9 and the last point 7.
            // It drops the first point 5, even though 5 is higher than its only neighbour.
            var result = Run(Raw, "1\n", "-getScansData", "raw.txt", "1", "out.txt", "-isToReadCentroidedData", "n", "-centroidPeakWidth", "0", "-isToReadProfileModeLabelData", "y", "-isToReadProfileMode_LabelData_CustomTopPeaks", "y", "-selectedScansCount", "1", "-selectedScanNumberFilePath", "scans.txt");

            Assert.Equal(new[]
            {
                Scan1Header, "400.30000\t9.00000\t0", "400.50000\t7.00000\t0", "\t",
                "CentroidPeakWidth Value =0.00000   isCentroided = 0"
            }, result.Lines);
        }

        [Fact]
        public void PrecursorAndChargeAreResetForEachScan()
        {
            // None of these scans has RetentionTime or point lines, so every header shows time 0
            // and each data block is only the tab line.
            string raw =
                "Scan 5\nFilter ITMS + c NSI d Full ms2 300.5@cid35.00 [100.0000-1000.0000]\nTrailer Monoisotopic M/Z: 0\nTrailer Charge State: 3\n" +
                "Scan 6\nFilter ITMS + c NSI Full ms [100.0000-1000.0000]\n" +
                "Scan 7\nFilter ITMS + c NSI d Full ms2 410.75@cid35.00 [100.0000-1000.0000]\n";

            // Scan 5's Monoisotopic M/Z of 0 leaves the filter's 300.5 as the precursor, and its
            // charge 3 comes from the trailer. Scan 6 is MS1 and must not inherit scan 5's values,
            // so it shows 0 and 0. Scan 7 has no trailer lines: its precursor 410.75 comes from
            // the filter and its charge field reads "2, 3".
            var result = Run(raw, "5\n6\n7\n", "-getScansData", "raw.txt", "1", "out.txt", "-isToReadCentroidedData", "n", "-centroidPeakWidth", "0", "-isToReadProfileModeLabelData", "n", "-isToReadProfileMode_LabelData_CustomTopPeaks", "n", "-selectedScansCount", "3", "-selectedScanNumberFilePath", "scans.txt");

            Assert.Equal(new[]
            {
                "Scan: 5; MSLevel: 2; Precursor Ion: 300.500000000000000; Charge State: 3; Retention Time: 0.000000000000000; Polarity: 1", "\t",
                "Scan: 6; MSLevel: 1; Precursor Ion: 0.000000000000000; Charge State: 0; Retention Time: 0.000000000000000; Polarity: 1", "\t",
                "Scan: 7; MSLevel: 2; Precursor Ion: 410.750000000000000; Charge State: 2, 3; Retention Time: 0.000000000000000; Polarity: 1", "\t",
                "CentroidPeakWidth Value =0.00000   isCentroided = 0"
            }, result.Lines);
        }

        [Fact]
        public void EmptyFilterAndUnknownAnalyzerAndPolarityGiveNA()
        {
            // Scan 7's bare Filter line gives an empty filter text, so the missing ms token leaves
            // MSLevel 0, and the missing analyzer name and missing "+" or "-" give NA. Scan 8 has
            // an MS order but no analyzer or polarity, and with no points its peak and TIC are 0.
            string raw = "Scan 7\nFilter\nRetentionTime 1\nProfile 100 2\nScan 8\nFilter Full ms\nRetentionTime 2\n";

            var result = Run(raw, "", "-getScansHeaders", "raw.txt", "1", "out.txt");

            Assert.Equal(new[]
            {
                "Scan: 7; MSLevel: 0; Precursor Ion: 0.000000000000000; Charge State: 0; Retention Time: 1.000000000000000; Analyzer Type: NA; Peak Intensity: 2.000000000000000; TIC: 2.000000000000000; Polarity: NA",
                "Scan: 8; MSLevel: 1; Precursor Ion: 0.000000000000000; Charge State: 0; Retention Time: 2.000000000000000; Analyzer Type: NA; Peak Intensity: 0.000000000000000; TIC: 0.000000000000000; Polarity: NA"
            }, result.Lines);
        }

        [Fact]
        public void ScanFileSkipsZerosAndBlankPeakWidthStaysZero()
        {
            // The list puts zeros around scan 2, and with a count of 1 only scan 2 is written, so
            // the zero lines are passed over. A blank peak width is reported as 0 even in centroid
            // mode.
            var result = Run(Raw, "0\n2\n0\n", "-getScansData", "raw.txt", "1", "out.txt", "-isToReadCentroidedData", "y", "-centroidPeakWidth", " ", "-isToReadProfileModeLabelData", "n", "-isToReadProfileMode_LabelData_CustomTopPeaks", "n", "-selectedScansCount", "1", "-selectedScanNumberFilePath", "scans.txt");

            Assert.Equal(new[]
            {
                Scan2Header, "120.50000\t10.00000\t0", "130.25000\t30.00000\t1", "\t",
                "CentroidPeakWidth Value =0.00000   isCentroided = 1"
            }, result.Lines);
        }

        [Fact]
        public void WrongUsePrintsItsMessage()
        {
            // Giving only the mode leads to exit code 1 and a usage message naming that mode.
            var usage = Run(Raw, "", "-getScansHeaders");
            Assert.Equal((1, "Please check for the correct options: -getScansHeaders analysis1\n"), (usage.Code, usage.Printed));

            // An unknown mode exits with 0, echoes the arguments and writes no out.txt.
            var unknownMode = Run(Raw, "", "-getScans", "raw", "1", "out");
            Assert.Equal((0, " There may be some error in command like arguments, please check.... -getScans raw 1 out\n", (string[])null), unknownMode);

            // raw.txt is never written, so the text reader fails to read it and reports IsError.
            // The program prints its message and still exits with 0.
            var missing = Run(null, "1\n", "-getScansData", "raw.txt", "1", "out.txt", "-isToReadCentroidedData", "y", "-centroidPeakWidth", "0.5", "-isToReadProfileModeLabelData", "n", "-isToReadProfileMode_LabelData_CustomTopPeaks", "n", "-selectedScansCount", "1", "-selectedScanNumberFilePath", "scans.txt");
            Assert.Equal((0, "Unable to access the RAW file using the RawFileReader class!\n", (string[])null), missing);

            // The Acquiring line sets InAcquisition, and the run stops before any out.txt is
            // written.
            var acquiring = Run("Acquiring\n" + Raw, "", "-getScansHeaders", "raw.txt", "1", "out.txt");
            Assert.StartsWith("RAW file still being acquired - ", acquiring.Printed);
            Assert.Null(acquiring.Lines);

            // Scan 99 is not in the file, so the reader's scan lookup throws. The program prints
            // the exception message after its prefix and returns 1.
            var unknownScan = Run(Raw, "99\n", "-getScansData", "raw.txt", "1", "out.txt", "-isToReadCentroidedData", "y", "-centroidPeakWidth", "0.5", "-isToReadProfileModeLabelData", "n", "-isToReadProfileMode_LabelData_CustomTopPeaks", "n", "-selectedScansCount", "1", "-selectedScanNumberFilePath", "scans.txt");
            Assert.Equal(1, unknownScan.Code);
            Assert.StartsWith("Error accessing RAWFileReader library! - ", unknownScan.Printed);
        }
    }
}
