// Stand-in for the data types of Thermo Fisher's RawFileReader library: only the types and
// members that ParserThermoFile uses, filled from a plain-text description of a RAW file.
using System;
using ThermoFisher.CommonCore.Data.Business;
using ThermoFisher.CommonCore.Data.FilterEnums;

namespace ThermoFisher.CommonCore.Data
{
    /// <summary>
    /// Only MS is declared here, while the library's Device enum also names other kinds of device,
    /// such as UV and analog detectors.
    /// </summary>
    public enum Device
    {
        MS
    }
}

namespace ThermoFisher.CommonCore.Data.FilterEnums
{
    public enum PolarityType
    {
        Negative,
        Positive,
        Any
    }

    public enum MassAnalyzerType
    {
        ITMS,
        TQMS,
        SQMS,
        TOFMS,
        FTMS,
        Sector,
        Any
    }

    public enum MSOrderType
    {
        MS = 1,
        MS2,
        MS3,
        MS4,
        MS5,
        MS6,
        MS7,
        MS8,
        MS9,
        MS10
    }
}

namespace ThermoFisher.CommonCore.Data.Interfaces
{
    public interface IRawDataPlus : IDisposable
    {
        bool IsOpen { get; }
        bool IsError { get; }
        bool InAcquisition { get; }
        string FileError { get; }
        RunHeader RunHeaderEx { get; }
        void SelectInstrument(Device device, int number);
        IScanFilter GetFilterForScanNumber(int scanNumber);
        IScanEvent GetScanEventForScanNumber(int scanNumber);
        double RetentionTimeFromScanNumber(int scanNumber);
        ScanStatistics GetScanStatsForScanNumber(int scanNumber);
        LogEntry GetTrailerExtraInformation(int scanNumber);
        CentroidStream GetCentroidStream(int scanNumber, bool includeReferenceAndExceptionPeaks);
        SegmentedScan GetSegmentedScanFromScanNumber(int scanNumber, ScanStatistics stats);
    }

    /// <summary>
    /// ToString() gives the filter text.
    /// </summary>
    public interface IScanFilter
    {
        MSOrderType MSOrder { get; }
        MassAnalyzerType MassAnalyzer { get; }
        PolarityType Polarity { get; }
    }

    public interface IScanEvent
    {
        IReaction GetReaction(int index);
    }

    public interface IReaction
    {
        double PrecursorMass { get; }
    }
}

namespace ThermoFisher.CommonCore.Data.Business
{
    public class RunHeader
    {
        public int FirstSpectrum { get; set; }
        public int LastSpectrum { get; set; }
    }

    public class LogEntry
    {
        public string[] Labels { get; set; }
        public string[] Values { get; set; }
        public int Length
        {
            get { return Labels.Length; }
        }
    }

    public class ScanStatistics
    {
        public double BasePeakIntensity { get; set; }
        public double TIC { get; set; }
        public bool IsCentroidScan { get; set; }
    }

    public class SegmentedScan
    {
        public double[] Positions { get; set; }
        public double[] Intensities { get; set; }
    }

    public class CentroidStream
    {
        public double[] Masses { get; set; }
        public double[] Intensities { get; set; }
        public double[] Charges { get; set; }
        public int Length
        {
            get { return Masses.Length; }
        }
    }

    public class Scan
    {
        public CentroidStream CentroidScan { get; private set; }
        public double[] PreferredMasses { get; private set; }
        public double[] PreferredIntensities { get; private set; }
        public bool HasCentroidStream
        {
            get { return CentroidScan.Length > 0; }
        }

        /// <summary>
        /// Reads a scan's centroid stream and points; the preferred arrays come from the centroid
        /// stream where the scan has one, else from the points.
        /// </summary>
        public static Scan FromFile(Interfaces.IRawDataPlus rawFile, int scanNumber)
        {
            Scan scan = new Scan();
            scan.CentroidScan = rawFile.GetCentroidStream(scanNumber, false);
            if (scan.HasCentroidStream)
            {
                scan.PreferredMasses = scan.CentroidScan.Masses;
                scan.PreferredIntensities = scan.CentroidScan.Intensities;
            }
            else
            {
                SegmentedScan points = rawFile.GetSegmentedScanFromScanNumber(scanNumber, rawFile.GetScanStatsForScanNumber(scanNumber));
                scan.PreferredMasses = points.Positions;
                scan.PreferredIntensities = points.Intensities;
            }
            return scan;
        }
    }
}
