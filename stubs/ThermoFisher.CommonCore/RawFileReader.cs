// Stand-in for Thermo Fisher's RawFileReader library: opens a plain-text description of a RAW
// file (the format is in README.md) in place of a real RAW file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ThermoFisher.CommonCore.Data;
using ThermoFisher.CommonCore.Data.Business;
using ThermoFisher.CommonCore.Data.FilterEnums;
using ThermoFisher.CommonCore.Data.Interfaces;

namespace ThermoFisher.CommonCore.RawFileReader
{
    public static class RawFileReaderAdapter
    {
        public static IRawDataPlus FileFactory(string path)
        {
            return new TextRawFile(path);
        }
    }

    /// <summary>
    /// One RAW file read from its text description. A file that cannot be read is left closed,
    /// with the reason in FileError.
    /// </summary>
    internal class TextRawFile : IRawDataPlus
    {
        private readonly string path;
        private readonly Dictionary<int, TextScan> scans = new Dictionary<int, TextScan>();
        private bool isInstrumentSelected;

        public bool IsOpen { get; private set; }
        public bool IsError { get; private set; }
        public bool InAcquisition { get; private set; }
        public string FileError { get; private set; }
        public RunHeader RunHeaderEx { get; } = new RunHeader();

        public TextRawFile(string path)
        {
            this.path = path;
            try
            {
                TextScan scan = null;
                foreach (string fileLine in File.ReadAllLines(path))
                {
                    string line = fileLine.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    int space = line.IndexOf(' ');
                    string keyword = space < 0 ? line : line.Substring(0, space);
                    string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
                    if (keyword == "Acquiring")
                    {
                        InAcquisition = true;
                    }
                    else if (keyword == "Scan")
                    {
                        scan = new TextScan();
                        int scanNumber = int.Parse(rest, CultureInfo.InvariantCulture);
                        scans.Add(scanNumber, scan);
                        if (scans.Count == 1)
                        {
                            RunHeaderEx.FirstSpectrum = scanNumber;
                        }
                        RunHeaderEx.LastSpectrum = scanNumber;
                    }
                    else if (scan == null)
                    {
                        throw new FormatException("'" + keyword + "' stands before the first Scan line");
                    }
                    else if (keyword == "Filter")
                    {
                        scan.Filter = new TextFilter(rest);
                    }
                    else if (keyword == "RetentionTime")
                    {
                        scan.RetentionTime = ParseNumbers(rest, 1)[0];
                    }
                    else if (keyword == "Trailer")
                    {
                        int colon = rest.IndexOf(':');
                        if (colon < 0)
                        {
                            throw new FormatException("Trailer line without ':' - " + line);
                        }
                        scan.TrailerLabels.Add(rest.Substring(0, colon + 1));
                        scan.TrailerValues.Add(rest.Substring(colon + 1).Trim());
                    }
                    else if (keyword == "Profile")
                    {
                        scan.Profile.Add(ParseNumbers(rest, 2));
                    }
                    else if (keyword == "Centroid")
                    {
                        scan.Centroids.Add(ParseNumbers(rest, 3));
                    }
                    else
                    {
                        throw new FormatException("Unknown line - " + line);
                    }
                }
                IsOpen = true;
            }
            catch (Exception e)
            {
                IsError = true;
                FileError = e.Message;
            }
        }

        private static double[] ParseNumbers(string text, int count)
        {
            double[] numbers = text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(number => double.Parse(number, CultureInfo.InvariantCulture)).ToArray();
            if (numbers.Length != count)
            {
                throw new FormatException("Expected " + count + " numbers - " + text);
            }
            return numbers;
        }

        public override string ToString()
        {
            return path;
        }

        /// <summary>
        /// Marks the file closed. No handle is held: the whole file is read when it is opened.
        /// </summary>
        public void Dispose()
        {
            IsOpen = false;
        }

        public void SelectInstrument(Device device, int number)
        {
            // Only device MS number 1 counts here, and any other call leaves nothing selected, so
            // every later scan read throws InvalidOperationException. The library selects
            // whichever device of that kind the file holds.
            isInstrumentSelected = device == Device.MS && number == 1;
        }

        private TextScan GetScan(int scanNumber)
        {
            if (!isInstrumentSelected)
            {
                throw new InvalidOperationException("No MS device is selected");
            }
            TextScan scan;
            if (!scans.TryGetValue(scanNumber, out scan))
            {
                throw new ArgumentOutOfRangeException(nameof(scanNumber), scanNumber, "The file holds no such scan");
            }
            return scan;
        }

        public IScanFilter GetFilterForScanNumber(int scanNumber)
        {
            return GetScan(scanNumber).Filter;
        }

        public IScanEvent GetScanEventForScanNumber(int scanNumber)
        {
            return GetScan(scanNumber).Filter;
        }

        public double RetentionTimeFromScanNumber(int scanNumber)
        {
            return GetScan(scanNumber).RetentionTime;
        }

        public ScanStatistics GetScanStatsForScanNumber(int scanNumber)
        {
            TextScan scan = GetScan(scanNumber);
            ScanStatistics stats = new ScanStatistics();
            stats.IsCentroidScan = scan.Filter.IsCentroid;
            // TIC and base-peak intensity are worked out on each call as the sum and the largest
            // intensity of the scan's points, with its centroids used where it has no profile
            // points. The library reads these values as stored with the scan and fills many more
            // statistics.
            foreach (double[] point in scan.Points)
            {
                stats.TIC += point[1];
                stats.BasePeakIntensity = Math.Max(stats.BasePeakIntensity, point[1]);
            }
            return stats;
        }

        public LogEntry GetTrailerExtraInformation(int scanNumber)
        {
            TextScan scan = GetScan(scanNumber);
            return new LogEntry { Labels = scan.TrailerLabels.ToArray(), Values = scan.TrailerValues.ToArray() };
        }

        /// <summary>
        /// includeReferenceAndExceptionPeaks is ignored because this file has no reference or
        /// exception peaks, whereas the library adds such peaks when the flag is true.
        /// </summary>
        public CentroidStream GetCentroidStream(int scanNumber, bool includeReferenceAndExceptionPeaks)
        {
            List<double[]> centroids = GetScan(scanNumber).Centroids;
            return new CentroidStream
            {
                Masses = centroids.Select(peak => peak[0]).ToArray(),
                Intensities = centroids.Select(peak => peak[1]).ToArray(),
                Charges = centroids.Select(peak => peak[2]).ToArray()
            };
        }

        public SegmentedScan GetSegmentedScanFromScanNumber(int scanNumber, ScanStatistics stats)
        {
            List<double[]> points = GetScan(scanNumber).Points;
            return new SegmentedScan
            {
                Positions = points.Select(point => point[0]).ToArray(),
                Intensities = points.Select(point => point[1]).ToArray()
            };
        }
    }

    /// <summary>
    /// One scan block: its profile points are (mass, intensity), its centroids (mass, intensity, charge).
    /// </summary>
    internal class TextScan
    {
        public TextFilter Filter = new TextFilter(string.Empty);
        public double RetentionTime;
        public readonly List<string> TrailerLabels = new List<string>();
        public readonly List<string> TrailerValues = new List<string>();
        public readonly List<double[]> Profile = new List<double[]>();
        public readonly List<double[]> Centroids = new List<double[]>();

        /// <summary>
        /// The scan's points: its profile points, or its centroids where it has no profile points.
        /// </summary>
        public List<double[]> Points
        {
            get { return Profile.Count > 0 ? Profile : Centroids; }
        }
    }

    /// <summary>
    /// The scan filter and scan event read from a filter text such as
    /// "ITMS + c NSI d Full ms2 445.1200@cid35.00 [110.0000-1000.0000]".
    /// </summary>
    internal class TextFilter : IScanFilter, IScanEvent, IReaction
    {
        private readonly string text;

        public MSOrderType MSOrder { get; }
        public MassAnalyzerType MassAnalyzer { get; }
        public PolarityType Polarity { get; }
        public double PrecursorMass { get; }
        public bool IsCentroid { get; }

        public TextFilter(string text)
        {
            this.text = text;
            string[] tokens = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The enum's names are in value order, so a name's index is its value; no name gives Any.
            int analyzer = tokens.Length > 0 ? Array.IndexOf(Enum.GetNames(typeof(MassAnalyzerType)), tokens[0]) : -1;
            MassAnalyzer = analyzer < 0 ? MassAnalyzerType.Any : (MassAnalyzerType)analyzer;
            Polarity = tokens.Contains("+") ? PolarityType.Positive : tokens.Contains("-") ? PolarityType.Negative : PolarityType.Any;
            IsCentroid = tokens.Contains("c");
            for (int i = 0; i < tokens.Length; i++)
            {
                int order = 1;
                if (tokens[i].StartsWith("ms") && (tokens[i] == "ms" || int.TryParse(tokens[i].Substring(2), NumberStyles.None, CultureInfo.InvariantCulture, out order)))
                {
                    MSOrder = (MSOrderType)order;
                    int at = i + 1 < tokens.Length ? tokens[i + 1].IndexOf('@') : -1;
                    if (at > 0)
                    {
                        PrecursorMass = double.Parse(tokens[i + 1].Substring(0, at), CultureInfo.InvariantCulture);
                    }
                    break;
                }
            }
        }

        public IReaction GetReaction(int index)
        {
            // Every index gives this same object, so all stages share the one precursor parsed
            // from the filter text, whereas the library gives a separate reaction for each MSn
            // stage.
            return this;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
