/*
 * Opens a mass-spectrometry RAW file through the RawFileReader library and writes per-scan text to
 * an output file, driven by positional command-line arguments. Main picks one of two dumps: a
 * header line for every scan from the first to the last spectrum, or header lines plus peak lists
 * for the scan numbers listed in a separate file. Both dump methods open the file and stop if it
 * is not open, in error or still being acquired. They then select the first MS device and build
 * each '; '-separated header line from the scan filter, scan event, scan statistics and trailer
 * entries. Errors caught in either method set the shared exitCode field, which Main returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ThermoFisher.CommonCore.Data.FilterEnums;
using ThermoFisher.CommonCore.Data.Interfaces;
using ThermoFisher.CommonCore.RawFileReader;
using ThermoFisher.CommonCore.Data;
using ThermoFisher.CommonCore.Data.Business;

namespace RawFileReaderDotNetExample
{
    /// <summary>
    /// Holds the format strings and the exitCode that both dump methods use; Main creates one
    /// instance and calls one dump method on it.
    /// </summary>
    class ParserThermoFile
    {
        /// <summary>
        /// Writes one header line per scan for every scan number in the run, overwriting
        /// outputFileLocation. When the file cannot be opened or is still being acquired, it prints
        /// a message and returns before any output file is created.
        /// </summary>
        private void getScansHeaderInfo(string rawFileLocation, String outputFileLocation)
        {
            try
            {
                using IRawDataPlus rawFile = RawFileReaderAdapter.FileFactory(rawFileLocation);

                // The using declaration above disposes the reader on every exit from the try
                // block, including these early returns.
                if (!rawFile.IsOpen || rawFile.IsError)
                {
                    Console.WriteLine("Unable to access the RAW file using the RawFileReader class!");
                    return;
                }
                if (rawFile.InAcquisition)
                {
                    Console.WriteLine("RAW file still being acquired - " + rawFile);
                    return;
                }
                if (rawFile.IsError)
                {
                    Console.WriteLine("Error opening (" + rawFile.FileError + ") - " + rawFileLocation);
                    return;
                }

                // Scan numbers, filters and statistics below all refer to the selected device; the
                // index 1 picks the first MS device.
                rawFile.SelectInstrument(Device.MS, 1);

                // Both bounds are inclusive in the loop, so a run with FirstSpectrum 1 and
                // LastSpectrum 500 gives 500 lines.
                int firstScanNumber = rawFile.RunHeaderEx.FirstSpectrum;
                int lastScanNumber = rawFile.RunHeaderEx.LastSpectrum;
                StringBuilder lineData = new StringBuilder();
                using (StreamWriter rfileWriter = new StreamWriter(outputFileLocation))
                {
                    for (int scanNum = firstScanNumber; scanNum <= lastScanNumber; scanNum++)
                    {
                        // precursorMass and charge start at 0 for every scan, so MS1 scans report
                        // zeros rather than values from an earlier scan.
                        lineData = new StringBuilder();
                        string scanHeaderInfo = string.Empty;
                        double precursorMass = 0.0;
                        int charge = 0;
                        ThermoFisher.CommonCore.Data.Interfaces.IScanFilter scanFilter = rawFile.GetFilterForScanNumber(scanNum);
                        ThermoFisher.CommonCore.Data.Interfaces.IScanEvent scanEvent = rawFile.GetScanEventForScanNumber(scanNum);
                        int MSOrder = 0;
                        // MSOrder stays 0 when the filter's text is empty; otherwise it is the
                        // integer value of the filter's MSOrder enum.
                        if (!string.IsNullOrEmpty(scanFilter.ToString()))
                        {
                            MSOrder = (int)scanFilter.MSOrder;
                        }

                        double retentionTime = rawFile.RetentionTimeFromScanNumber(scanNum);
                        double peakIntensity = rawFile.GetScanStatsForScanNumber(scanNum).BasePeakIntensity;
                        double totalIonCurrent = rawFile.GetScanStatsForScanNumber(scanNum).TIC;

                        // Only scans with an MS order value above 1 get a precursor. The first
                        // reaction's precursor mass is the default, and a positive trailer
                        // monoisotopic m/z replaces it. For example, reaction mass 500.25 with a
                        // trailer value of 500.2431 writes 500.2431, while a trailer value of 0
                        // keeps 500.25.
                        if (!string.IsNullOrEmpty(scanFilter.ToString()) && (int)scanFilter.MSOrder > 1)
                        {
                            precursorMass = scanEvent.GetReaction(0).PrecursorMass;
                            ThermoFisher.CommonCore.Data.Business.LogEntry trailerData = rawFile.GetTrailerExtraInformation(scanNum);

                            double monoMZ = 0.0;
                            // Labels are matched exactly, including the trailing colon, and if a
                            // label repeats the last occurrence wins. Convert parses with the
                            // current culture and throws on text it cannot read, which lands in
                            // the catch below.
                            for (int i = 0; i < trailerData.Length; i++)
                            {
                                if (trailerData.Labels[i] == "Monoisotopic M/Z:")
                                {
                                    monoMZ = Convert.ToDouble(trailerData.Values[i]);
                                }
                                if (trailerData.Labels[i] == "Charge State:")
                                {
                                    charge = Convert.ToInt32(trailerData.Values[i]);
                                }
                            }
                            if (monoMZ > 0.0)
                            {
                                precursorMass = monoMZ;
                            }
                        }

                        // The field order is Scan, MSLevel, Precursor Ion, Charge State, Retention
                        // Time, Analyzer Type, Peak Intensity, TIC and Polarity, joined by '; '.
                        // An example is 'Scan: 12; MSLevel: 1; Precursor Ion: 0.000000000000000;
                        // Charge State: 0; ...'.
                        scanHeaderInfo += "Scan: " + scanNum;
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "MSLevel: " + MSOrder;
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Precursor Ion: " + precursorMass.ToString(FORMATTOR_UPTO_FIFTEENTH_DECIMAL);
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Charge State: " + charge;
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Retention Time: " + retentionTime.ToString(FORMATTOR_UPTO_FIFTEENTH_DECIMAL);
                        // The filter's MassAnalyzer enum is cast to int and turned into a label by
                        // getMassAnalyserData.
                        int massAnalyserType = (int)rawFile.GetFilterForScanNumber(scanNum).MassAnalyzer;
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Analyzer Type: " + getMassAnalyserData(massAnalyserType);
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Peak Intensity: " + peakIntensity.ToString(FORMATTOR_UPTO_FIFTEENTH_DECIMAL);
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "TIC: " + totalIonCurrent.ToString(FORMATTOR_UPTO_FIFTEENTH_DECIMAL);

                        // Polarity is NA when the filter text is empty or the filter reports Any;
                        // otherwise the integer value of the PolarityType enum is written.
                        if (string.IsNullOrEmpty(scanFilter.ToString()) || scanFilter.Polarity == PolarityType.Any)
                        {
                            scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Polarity: NA";
                        }
                        else
                        {
                            scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Polarity: " + (int)scanFilter.Polarity;//Positive or Negative
                        }

                        lineData.Append(scanHeaderInfo);
                        if (lineData.Length > 0)
                        {
                            rfileWriter.WriteLine(lineData);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Library and I/O errors are printed here, and Main returns 1.
                Console.WriteLine("Error accessing RAWFileReader library! - " + e);
                exitCode = 1;
            }
        }
        /// <summary>
        /// Maps the integer value of a MassAnalyzer enum to a short label. Values 0 through 5 have
        /// labels, and any other value, including a negative one, gives "NA".
        /// </summary>
        private string getMassAnalyserData(int massAnalyserType)
        {
            string massAnalyserData = string.Empty;
            switch (massAnalyserType)
            {
                case 0:
                    massAnalyserData = "ITMS";
                    break;
                case 1:
                    massAnalyserData = "TQMS";
                    break;
                case 2:
                    massAnalyserData = "SQMS";
                    break;
                case 3:
                    massAnalyserData = "TOFMS";
                    break;
                case 4:
                    massAnalyserData = "FTMS";
                    break;
                case 5:
                    massAnalyserData = "Sector";
                    break;
                default:
                    massAnalyserData = "NA";
                    break;
            }

            return massAnalyserData;
        }
        /// <summary>
        /// This custom format always shows fifteen digits after the point and at least one before
        /// it, so 1.5 becomes "1.500000000000000" and 0 becomes "0.000000000000000".
        /// </summary>
        private readonly string FORMATTOR_UPTO_FIFTEENTH_DECIMAL = "0.000000000000000";
        /// <summary>
        /// Used for the m/z and intensity columns of peak rows; for example, 445.12 becomes
        /// "445.12000".
        /// </summary>
        private readonly string MZ_INTENSITY_FORMATTOR_UPTO_FIVE_DECIMAL = "0.00000";
        /// <summary>
        /// Used only for the peak width in the summary line at the end of the scan-data output.
        /// </summary>
        private readonly string FORMATTOR_UPTO_FIVE_DECIMAL = "0.00000";
        /// <summary>
        /// Joins the fields of a header line.
        /// </summary>
        private readonly string HEADER_INFORMATION_SEPARATOR = "; ";
        /// <summary>
        /// Set to 1 only by the catch blocks of the two dump methods and returned by Main. The
        /// early returns for unopened or still-acquiring files leave it at 0.
        /// </summary>
        private int exitCode = 0;

        /// <summary>
        /// Writes one block per selected scan: a header line, zero or more tab-separated rows of
        /// m/z, intensity and charge, then a line holding one tab. After all scans comes a single
        /// summary line. isCentroided takes precedence over the profile switches.
        /// isProfile_LabelData_CustomTopPeaks is checked only when isProfileLabeled is set and the
        /// scan has no centroid stream.
        /// </summary>
        private void getSelectedScansData(string rawFileLocation, String outputFileLocation, int[] selectedScanNoArray, int totalScansCount, Boolean isCentroided, double centroidPeakWidth, Boolean isProfileLabeled, Boolean isProfile_LabelData_CustomTopPeaks)
        {
            try
            {
                using IRawDataPlus rawFile = RawFileReaderAdapter.FileFactory(rawFileLocation);

                if (!rawFile.IsOpen || rawFile.IsError)
                {
                    Console.WriteLine("Unable to access the RAW file using the RawFileReader class!");
                    return;
                }
                if (rawFile.InAcquisition)
                {
                    Console.WriteLine("RAW file still being acquired - " + rawFile);
                    return;
                }
                if (rawFile.IsError)
                {
                    Console.WriteLine("Error opening (" + rawFile.FileError + ") - " + rawFileLocation);
                    return;
                }

                rawFile.SelectInstrument(Device.MS, 1);
                // The peak width appears only in the summary line and is reported as 0 unless
                // centroid mode is on; it does not change which peaks are read.
                double centroidPeakWidthValue = 0.0;
                if (isCentroided)
                {
                    centroidPeakWidthValue = centroidPeakWidth;
                }
                double precursorMass = 0.0;
                int charge = 0;
                StringBuilder lineData = new StringBuilder();
                // The output file is created or overwritten only after the file checks pass. Every
                // scan goes through this one writer, which is flushed and closed when the block
                // ends.
                using (StreamWriter rfileWriter = new StreamWriter(outputFileLocation))
                {
                    // Only the first totalScansCount entries of the array are processed. The array
                    // is sized from the same count in Main, and its first unfilled (0) slot ends it.
                    for (int i = 0; i < totalScansCount && selectedScanNoArray[i] != 0; i++)
                    {
                        lineData = new StringBuilder();
                        int scanNum = selectedScanNoArray[i];
                        ThermoFisher.CommonCore.Data.Interfaces.IScanFilter scanFilter = rawFile.GetFilterForScanNumber(scanNum);
                        ThermoFisher.CommonCore.Data.Interfaces.IScanEvent scanEvent = rawFile.GetScanEventForScanNumber(scanNum);
                        int MSOrder = 0;
                        if (!string.IsNullOrEmpty(scanFilter.ToString()))
                        {
                            MSOrder = (int)scanFilter.MSOrder;
                        }

                        double retentionTime = rawFile.RetentionTimeFromScanNumber(scanNum);

                        // Reset for every scan so that an MS1 scan following an MS2 scan does not
                        // inherit its precursor and charge.
                        precursorMass = 0.0;
                        charge = 0;
                        string scanHeaderInfo = string.Empty;

                        // Uses the same precursor rule as the header dump: the first reaction's
                        // mass, replaced by a positive trailer monoisotopic m/z, with the charge
                        // taken from the trailer.
                        if (!string.IsNullOrEmpty(scanFilter.ToString()) && (int)scanFilter.MSOrder > 1)
                        {
                            precursorMass = scanEvent.GetReaction(0).PrecursorMass;
                            ThermoFisher.CommonCore.Data.Business.LogEntry trailerData = rawFile.GetTrailerExtraInformation(scanNum);

                            double monoMZ = 0.0;
                            for (int j = 0; j < trailerData.Length; j++)
                            {
                                if (trailerData.Labels[j] == "Monoisotopic M/Z:")
                                {
                                    monoMZ = Convert.ToDouble(trailerData.Values[j]);
                                }
                                if (trailerData.Labels[j] == "Charge State:")
                                {
                                    charge = Convert.ToInt32(trailerData.Values[j]);
                                }
                            }
                            if (monoMZ > 0.0)
                            {
                                precursorMass = monoMZ;
                            }
                        }
                        // This header has six fields: Scan, MSLevel, Precursor Ion, Charge State,
                        // Retention Time and Polarity. It has no analyzer, peak intensity or TIC
                        // fields.
                        scanHeaderInfo += "Scan: " + scanNum;
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "MSLevel: " + MSOrder;
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Precursor Ion: " + precursorMass.ToString(FORMATTOR_UPTO_FIFTEENTH_DECIMAL);
                        // A precursor without a trailer charge is written as the literal "Charge
                        // State: 2, 3". MS1 scans, whose precursor stays 0, still get "Charge
                        // State: 0".
                        if (charge == 0 && precursorMass > 0.0)
                        {
                            scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Charge State: 2, 3";
                        }
                        else
                        {
                            scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Charge State: " + charge;
                        }
                        scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Retention Time: " + retentionTime.ToString(FORMATTOR_UPTO_FIFTEENTH_DECIMAL);
                        if (string.IsNullOrEmpty(scanFilter.ToString()) || scanFilter.Polarity == PolarityType.Any)
                        {
                            scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Polarity: NA";
                        }
                        else
                        {
                            scanHeaderInfo += HEADER_INFORMATION_SEPARATOR + "Polarity: " + (int)scanFilter.Polarity;//Positive or Negative
                        }

                        lineData.Append(scanHeaderInfo);
                        lineData.Append(Environment.NewLine);
                        // Centroid mode writes peaks only for scans whose statistics mark them as
                        // centroided; other scans get just the header and the closing tab line.
                        if (isCentroided)
                        {
                            if (rawFile.GetScanStatsForScanNumber(scanNum).IsCentroidScan)
                            {
                                ThermoFisher.CommonCore.Data.Business.CentroidStream centroidCScan = rawFile.GetCentroidStream(scanNum, false);

                                // Every centroid is written with no intensity threshold, and the
                                // charge column is the centroid's own charge truncated to int.
                                for (int k = 0; k < centroidCScan.Length; k++)
                                {
                                    int charge_centroid = (int)centroidCScan.Charges[k];

                                    lineData.Append(centroidCScan.Masses[k].ToString(MZ_INTENSITY_FORMATTOR_UPTO_FIVE_DECIMAL) + "\t" + centroidCScan.Intensities[k].ToString(MZ_INTENSITY_FORMATTOR_UPTO_FIVE_DECIMAL) + "\t" + charge_centroid);
                                    lineData.Append(Environment.NewLine);
                                }
                            }
                        }
                        else if (!isCentroided && !isProfileLabeled)
                        {
                            // Profile mode without labels writes each segmented-scan point whose
                            // intensity is above 0.001, with a charge column of 0. For example,
                            // points with intensities 0.0005, 12.3 and 0 yield one row.
                            ThermoFisher.CommonCore.Data.Business.ScanStatistics scanStat = rawFile.GetScanStatsForScanNumber(scanNum);
                            Int32 charge_profile_data = 0;
                            ThermoFisher.CommonCore.Data.Business.SegmentedScan profileScan = rawFile.GetSegmentedScanFromScanNumber(scanNum, scanStat);
                            for (int j = 0; j < profileScan.Positions.Length; j++)
                            {
                                if (profileScan.Intensities[j] > 0.001)
                                {
                                    lineData.Append(profileScan.Positions[j].ToString(MZ_INTENSITY_FORMATTOR_UPTO_FIVE_DECIMAL) + "\t" + profileScan.Intensities[j].ToString(MZ_INTENSITY_FORMATTOR_UPTO_FIVE_DECIMAL) + "\t" + charge_profile_data);
                                    lineData.Append(Environment.NewLine);
                                }
                            }
                        }
                        else if (!isCentroided && isProfileLabeled)
                        {
                            // Labeled mode builds a Scan object; when it has a centroid stream,
                            // every centroid is written with its own charge and no intensity
                            // threshold.
                            ThermoFisher.CommonCore.Data.Business.Scan scan = ThermoFisher.CommonCore.Data.Business.Scan.FromFile(rawFile, scanNum);
                            Boolean isCentroidFound = false;
                            if (scan.HasCentroidStream)
                            {
                                isCentroidFound = true;
                            }
                            if (isCentroidFound)
                            {
                                int charge_scan = 0;
                                for (int j = 0; j < scan.CentroidScan.Length; j++)
                                {
                                    double monoisotopicMass = scan.CentroidScan.Masses[j];
                                    charge_scan = (int)scan.CentroidScan.Charges[j];
                                    lineData.Append(monoisotopicMass.ToString(MZ_INTENSITY_FORMATTOR_UPTO_FIVE_DECIMAL) + "\t" + scan.CentroidScan.Intensities[j].ToString(MZ_INTENSITY_FORMATTOR_UPTO_FIVE_DECIMAL) + "\t" + charge_scan);
                                    lineData.Append(Environment.NewLine);
                                }
                            }
                            // Peak picking runs only when no centroid stream was found. Preferred
                            // points with intensity above 0.001 are collected, and then only local
                            // maxima among them are written.
                            if (isProfile_LabelData_CustomTopPeaks && !isCentroidFound)
                            {
                                List<RawPeaks> rawPeaks = new List<RawPeaks>();
                                Int32 charge_custom = 0;
                                if (scan.PreferredMasses != null)
                                {
                                    // PreferredIntensities is read with the same index, so it must
                                    // be at least as long as PreferredMasses.
                                    for (long j = 0; j < scan.PreferredMasses.Length; j++)
                                    {
                                        if (scan.PreferredIntensities[j] > 0.001)
                                        {
                                            RawPeaks peaks = new RawPeaks();
                                            peaks.Mass = scan.PreferredMasses[j];
                                            peaks.Intensity = scan.PreferredIntensities[j];
                                            rawPeaks.Add(peaks);
                                        }
                                    }
                                }
                                Boolean isLocalMaxima = false;
                                int count = rawPeaks.Count;
                                // A point is kept when it is strictly higher than both neighbours.
                                // An end point is compared with its single neighbour, and a lone
                                // point is always kept. For example, intensities [5, 9, 3, 3, 7]
                                // keep index 1 (9 > 5 and 9 > 3) and index 4 (7 > 3); index 3
                                // fails because 3 is not greater than 3.
                                for (int j = 0; j < count; j++)
                                {
                                    isLocalMaxima = false;
                                    if (j > 0 && (j + 1) < count && rawPeaks[j].Intensity > rawPeaks[j - 1].Intensity && rawPeaks[j].Intensity > rawPeaks[j + 1].Intensity)
                                    {
                                        isLocalMaxima = true;
                                    }
                                    // With one collected point there are no neighbours to compare,
                                    // so it is kept.
                                    if (count == 1)
                                    {
                                        isLocalMaxima = true;
                                    }
                                    // The first point has no left neighbour, so it only has to
                                    // beat the next point.
                                    if (!isLocalMaxima && j == 0 && count > 1 && rawPeaks[j].Intensity > rawPeaks[j + 1].Intensity)
                                    {
                                        isLocalMaxima = true;
                                    }
                                    // The last point has no right neighbour, so it only has to
                                    // beat the previous point.
                                    if (!isLocalMaxima && (j + 1) == count && count > 1 && rawPeaks[j].Intensity > rawPeaks[j - 1].Intensity)
                                    {
                                        isLocalMaxima = true;
                                    }
                                    if (isLocalMaxima)
                                    {
                                        RawPeaks peaks = rawPeaks[j];
                                        // The charge column is always 0 for picked peaks.
                                        lineData.Append(peaks.Mass.ToString(MZ_INTENSITY_FORMATTOR_UPTO_FIVE_DECIMAL) + "\t" + peaks.Intensity.ToString(MZ_INTENSITY_FORMATTOR_UPTO_FIVE_DECIMAL) + "\t" + charge_custom);
                                        lineData.Append(Environment.NewLine);
                                    }
                                }
                            }
                        }

                        // The tab plus the newline from WriteLine closes each scan block with a
                        // line holding only a tab, even when no peak rows were written.
                        lineData.Append("\t");
                        if (lineData.Length > 0)
                        {
                            rfileWriter.WriteLine(lineData);
                        }
                    }
                    // Written once after all scans. A width of 0.02 in centroid mode gives
                    // "CentroidPeakWidth Value =0.02000   isCentroided = 1".
                    lineData = new StringBuilder();
                    lineData.Append("CentroidPeakWidth Value =" + centroidPeakWidthValue.ToString(FORMATTOR_UPTO_FIVE_DECIMAL) + "   isCentroided = " + Convert.ToInt32(isCentroided));
                    if (lineData.Length > 0)
                    {
                        rfileWriter.WriteLine(lineData);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error accessing RAWFileReader library! - " + e);
                exitCode = 1;
            }
        }

        /// <summary>
        /// A mutable mass and intensity pair that holds the filtered preferred points for the
        /// local-maximum pass.
        /// </summary>
        private class RawPeaks
        {
            private double mass;
            private double intensity;

            public double Mass
            {
                get { return mass; }
                set { mass = value; }
            }
            public double Intensity
            {
                get { return intensity; }
                set { intensity = value; }
            }
        }

        /// <summary>
        /// Main returns 1 when fewer than four arguments are given or a library or I/O error is
        /// caught, and 0 otherwise.
        /// </summary>
        static int Main(string[] args)
        {
            string rawFileLocation = string.Empty;
            string outputFileLocation = string.Empty;

            ParserThermoFile obj = new ParserThermoFile();
            if (args.Length < 4)
            {
                Console.WriteLine("Please check for the correct options: " + string.Join(" ", args) + " analysis1");
                return 1;
            }

            // args[0] is the mode, args[1] the RAW file path and args[3] the output path. For
            // -getScansData, the values are read from indices 5, 7, 9, 11, 13 and 15, each
            // following an option name at the index before it.
            string getScansHeaders = "-getScansHeaders";
            string getScansData = "-getScansData";
            String switchOn_y = "y";
            String switchOn_Y = "Y";
            String subOption = args[0];
            rawFileLocation = args[1];
            String threadCount = args[2];
            outputFileLocation = args[3];

            // Mode names are matched exactly and case-sensitively; any other first argument prints
            // a message and Main returns 0.
            if (subOption.Equals(getScansHeaders))
            {
                obj.getScansHeaderInfo(rawFileLocation, outputFileLocation);
            }
            else if (subOption.Equals(getScansData))
            {
                String isToReadCentroidedDataOption = args[4];
                String isToReadCentroidedData = args[5];
                Boolean isCentroided = false;
                // A switch is on only for exactly "y" or "Y"; anything else, including "yes",
                // leaves it off.
                if (isToReadCentroidedData.Equals(switchOn_y) || isToReadCentroidedData.Equals(switchOn_Y))
                {
                    isCentroided = true;
                }
                String centroidPeakWidthOption = args[6];
                String centroidPeakWidthV = args[7];
                double centroidPeakWidth = 0.0;
                // The peak width is parsed only in centroid mode and only when it is non-blank,
                // using the current culture.
                if (isCentroided && centroidPeakWidthV != null && !centroidPeakWidthV.Trim().Equals(""))
                {
                    centroidPeakWidth = Convert.ToDouble(centroidPeakWidthV);
                }
                String isToReadProfileModeLabelDataOption = args[8];
                String isToReadProfileModeLabelData = args[9];

                Boolean isProfileLabeled = false;
                if (isToReadProfileModeLabelData.Equals(switchOn_y) || isToReadProfileModeLabelData.Equals(switchOn_Y))
                {
                    isProfileLabeled = true;
                }

                String isToReadProfileMode_LabelData_CustomTopPeaksOption = args[10];
                String isToReadProfileMode_LabelData_CustomTopPeaks = args[11];
                Boolean isProfile_LabelData_CustomTopPeaks = false;
                if (isToReadProfileMode_LabelData_CustomTopPeaks.Equals(switchOn_y) || isToReadProfileMode_LabelData_CustomTopPeaks.Equals(switchOn_Y))
                {
                    isProfile_LabelData_CustomTopPeaks = true;
                }
                String selectedScansCountOption = args[12];
                int selectedScansCount = Convert.ToInt32(args[13]);
                String selectedScanNoOption = args[14];
                String selectedScanNumberFilePath = args[15];
                // The array length is the count from args[13], and each nonzero line of the scan
                // file fills the next slot while zero lines are skipped. For example, lines "5",
                // "0" and "9" with a count of 3 give [5, 9, 0], and the trailing 0 stops
                // getSelectedScansData after two scans.
                int[] selectedScanNoArray = new int[selectedScansCount];

                int tempSelectedScan = -1;
                using (StreamReader sr = File.OpenText(selectedScanNumberFilePath))
                {
                    string str = string.Empty;
                    int i = 0;
                    while ((str = sr.ReadLine()) != null)
                    {
                        tempSelectedScan = Convert.ToInt32(str);
                        if (tempSelectedScan != 0)
                        {
                            selectedScanNoArray[i] = tempSelectedScan;
                            i++;
                        }
                    }
                }
                obj.getSelectedScansData(rawFileLocation, outputFileLocation, selectedScanNoArray, selectedScansCount, isCentroided, centroidPeakWidth, isProfileLabeled, isProfile_LabelData_CustomTopPeaks);
                selectedScanNoArray = null;
            }
            else
            {
                Console.WriteLine(" There may be some error in command like arguments, please check.... " + string.Join(" ", args));
            }

            return obj.exitCode;
        }
    }
}
