/*
 * Holds the state of one analysis session: a source EDF file, an optional XML markup file, the
 * signals to load and the symptoms to compute. Each stage is a property whose setter raises
 * PropertyChanged and starts the next stage. Setting IsSourceFileSet to true reads the EDF headers
 * and signal labels. Setting RequiredSignals loads annotations and data records on a
 * BackgroundWorker, reusing a buffer of signals already read. Setting Symptoms builds segments
 * from the annotations and computes per-segment values into ComputedSymptoms, while null or false
 * clears the later stages. Two time axes, created when the segmentation window shows, copy each
 * other's zoom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZaltaNor.Controls;
using ZaltaNor.Converters;
using ZaltaNor.Helpers;
using ZaltaNor.Models;
using EDFToolkit;
using OxyPlot.Axes;

namespace ZaltaNor
{
    /// <summary>
    /// Besides raising PropertyChanged, calls back into the owning MainWindow to start and end the
    /// loading indicator and to close the segmentation window.
    /// </summary>
    public class ApplicationDataContext : INotifyPropertyChanged
    {
        #region change property names

        /// <summary>
        /// Passed to NotifyPropertyChanged; each string equals its property's name, so bindings by
        /// name receive the events.
        /// </summary>
        public static readonly string SourceFilePropertyName = "SourceFile";
        public static readonly string MarkupFilePropertyName = "MarkupFile";
        public static readonly string IsSourceFileSetPropertyName = "IsSourceFileSet";
        public static readonly string EdfHeaderPropertyName = "EdfHeader";
        public static readonly string EdfSignalsHeaderPropertyName = "EdfSignalsHeader";
        public static readonly string EdfSignalsInfoBySignalLabelPropertyName = "EdfSignalsInfoBySignalLabel";
        public static readonly string MarkupAnnotationsPropertyName = "MarkupAnnotations";
        public static readonly string SignalsPropertyName = "Signals";
        public static readonly string RequiredSignalsPropertyName = "RequiredSignals";
        public static readonly string EdfDataRecordsPropertyName = "EdfDataRecords";
        public static readonly string EdfRecordsBySignalLabelPropertyName = "EdfRecordsBySignalLabel";
        public static readonly string SymptomsPropertyName = "Symptoms";
        public static readonly string ComputedSymptomsPropertyName = "ComputedSymptoms";
        public static readonly string MarkupgramDateTimeAxisPropertyName = "MarkupgramDateTimeAxis";
        public static readonly string SymptogramDateTimeAxisPropertyName = "SymptogramDateTimeAxis";

        #endregion

        #region fields

        /// <summary>
        /// Set once in the constructor and used only for loading and window callbacks.
        /// </summary>
        private readonly MainWindow _mainWindow;
        private string _sourceFile;
        private string _markupFile;
        private bool _isSourceFileSet;
        private EdfHeader _edfHeader;
        private EdfSignalsHeader _edfSignalsHeader;
        private Dictionary<string, EdfSignal> _edfSignalsInfoBySignalLabel;
        private List<Annotation> _markupAnnotations;
        private string[] _signals;
        private string[] _requiredSignals;
        /// <summary>
        /// Records for every signal read so far from the current source file. A key's part after
        /// its first '.' is the signal label, or the whole key if it has no '.'.
        /// </summary>
        private EdfDataRecord[] _dataRecordsBuffer;
        /// <summary>
        /// The buffer narrowed to RequiredSignals; on a first load it is the buffer array itself.
        /// </summary>
        private EdfDataRecord[] _edfDataRecords;
        private Dictionary<string, List<float>> _edfRecordsBySignalLabel;
        /// <summary>
        /// Zero until SetDurationOfSubsegments is called; Segmentation passes whatever value is
        /// here to each Segment.
        /// </summary>
        private TimeSpan _durationOfSubsegments;
        /// <summary>
        /// Filled by Segmentation with one entry per markup annotation, then read by
        /// ComputeSymptoms.
        /// </summary>
        private Segment[] _segments;
        private Symptom[] _symptoms;
        private Symptom[] _computedSymptoms;
        private DateTimeAxis _markupgramDateTimeAxis;
        private DateTimeAxis _symptogramDateTimeAxis;

        #endregion

        #region properties

        public string SourceFile
        {
            get { return _sourceFile; }
            set
            {
                // Like every setter here, an unchanged value returns early, so no event fires and
                // no follow-up runs; strings compare by text, arrays and other objects by
                // reference.
                if (value == _sourceFile) return;
                _sourceFile = value;
                NotifyPropertyChanged(SourceFilePropertyName);
            }
        }

        public string MarkupFile
        {
            get { return _markupFile; }
            set
            {
                if (value == _markupFile) return;
                _markupFile = value;
                NotifyPropertyChanged(MarkupFilePropertyName);
                // A failed validation sets MarkupFile back to null, which re-enters this setter
                // and skips validation because the value is null.
                if (value != null)
                    ValidateMarkupFile();
            }
        }

        /// <summary>
        /// Deserializes only to test that the file parses and discards the result; any exception
        /// shows the localized error and clears both the file path and the annotations.
        /// </summary>
        private void ValidateMarkupFile()
        {
            try
            {
                XmlHelper.Deserialize<MarkingModel>(MarkupFile);
            }
            catch (Exception)
            {
                var markupFileErrorMessage = (string) Application.Current.Resources["MarkupFileError"];
                MessageBox.Show(markupFileErrorMessage, "",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);

                MarkupFile = null;
                MarkupAnnotations = null;
            }
        }

        public bool IsSourceFileSet
        {
            get { return _isSourceFileSet; }
            set
            {
                if (value == _isSourceFileSet) return;
                _isSourceFileSet = value;
                NotifyPropertyChanged(IsSourceFileSetPropertyName);
                // True reads the headers at once on the caller's thread; false tears down
                // everything derived from the file.
                if (value)
                    OnSourceFileSet();
                else
                    OnSourceFileRemove();
            }
        }

        private void OnSourceFileSet()
        {
            // Order matters: the signal header read takes the EDF header, and both the label
            // dictionary and Signals come from the signal header.
            EdfHeader = EdfReader.ReadEdfHeader(SourceFile);
            EdfSignalsHeader = EdfReader.ReadEdfSignalHeader(SourceFile, _edfHeader);
            // ToDictionary throws ArgumentException if two signals share a label.
            EdfSignalsInfoBySignalLabel = EdfSignalsHeader.Signals.ToDictionary(x => x.Label);
            Signals = EdfSignalsHeader.Signals.Select(x => x.Label).ToArray();
        }

        private void OnSourceFileRemove()
        {
            EdfHeader = null;
            EdfSignalsHeader = null;
            EdfSignalsInfoBySignalLabel = null;
            Signals = null;
            // Setting RequiredSignals to null runs OnRequiredSignalsRemove, which also drops the
            // records buffer, so a new source file never reuses old records.
            RequiredSignals = null;

            // The segmentation window depends on the loaded file, so it is closed along with the
            // file's data.
            _mainWindow.CloseSegmentationWindow();
        }


        public EdfHeader EdfHeader
        {
            get { return _edfHeader; }
            set
            {
                if (value == _edfHeader) return;
                _edfHeader = value;
                NotifyPropertyChanged(EdfHeaderPropertyName);
            }
        }

        public EdfSignalsHeader EdfSignalsHeader
        {
            get { return _edfSignalsHeader; }
            set
            {
                if (value == _edfSignalsHeader) return;
                _edfSignalsHeader = value;
                NotifyPropertyChanged(EdfSignalsHeaderPropertyName);
            }
        }

        public Dictionary<string, EdfSignal> EdfSignalsInfoBySignalLabel
        {
            get { return _edfSignalsInfoBySignalLabel; }
            set
            {
                if (value == _edfSignalsInfoBySignalLabel) return;
                _edfSignalsInfoBySignalLabel = value;
                NotifyPropertyChanged(EdfSignalsInfoBySignalLabelPropertyName);
            }
        }

        public List<Annotation> MarkupAnnotations
        {
            get { return _markupAnnotations; }
            set
            {
                if (value == _markupAnnotations) return;
                _markupAnnotations = value;
                NotifyPropertyChanged(MarkupAnnotationsPropertyName);
            }
        }

        public string[] Signals
        {
            get { return _signals; }
            set
            {
                if (value == _signals) return;
                _signals = value;
                NotifyPropertyChanged(SignalsPropertyName);
            }
        }

        public string[] RequiredSignals
        {
            get { return _requiredSignals; }
            set
            {
                if (value == _requiredSignals) return;
                _requiredSignals = value;
                NotifyPropertyChanged(RequiredSignalsPropertyName);
                // Non-null starts a background load; null clears annotations, records and the
                // buffer.
                if (value != null)
                    OnRequiredSignalsSet();
                else
                    OnRequiredSignalsRemove();
            }
        }

        /// <summary>
        /// The three steps run in this order because SetEdfRecordsBySignalLabel reads the
        /// EdfDataRecords that SetEdfDataRecords assigns.
        /// </summary>
        private void OnRequiredSignalsSet()
        {
            _mainWindow.LoadingStart();

            var worker = new BackgroundWorker();
            worker.DoWork += (sender, args) =>
            {
                SetMarkupAnnotations();
                SetEdfDataRecords();
                SetEdfRecordsBySignalLabel();
            };
            // Polysomnogram ends a successful load. A failed one drops what was half loaded, ends
            // the loading and tells the user.
            worker.RunWorkerCompleted += (sender, args) =>
            {
                if (args.Error == null) return;
                // Setting RequiredSignals to null runs OnRequiredSignalsRemove, so the next
                // selection reads from the file instead of a partly filled buffer.
                RequiredSignals = null;
                _mainWindow.LoadingEnd();
                MessageBox.Show((string) Application.Current.Resources["LoadingError"], "",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Without a markup file, MarkupAnnotations keeps whatever value it had.
        /// </summary>
        private void SetMarkupAnnotations()
        {
            if (MarkupFile == null)
                return;

            var markingModel = XmlHelper.Deserialize<MarkingModel>(MarkupFile);
            MarkupAnnotations = MarkupConverter.MarkingToAnnotations(markingModel);
        }

        /// <summary>
        /// The first load reads RequiredSignals from the file into the buffer. Later loads read
        /// only labels not yet buffered and merge them in. For example, with EEG and ECG buffered
        /// and ECG and EMG required, only EMG is read; the buffer then holds all three and
        /// EdfDataRecords gets ECG and EMG.
        /// </summary>
        private void SetEdfDataRecords()
        {
            if (_dataRecordsBuffer != null)
            {
                // Buffered labels come from the first record only; the other records are taken to
                // hold the same signals.
                var signals =
                    _dataRecordsBuffer.First()
                        .Select(x => x.Key.Substring(x.Key.IndexOf('.') + 1))
                        .ToArray();

                var signalsForRead = RequiredSignals.Except(signals).ToArray();

                if (signalsForRead.Length > 0)
                {
                    var edfDataRecords = EdfReader.ReadEdfDataRecords(SourceFile, signalsForRead, EdfHeader, EdfSignalsHeader);
                    AddDataRecordsToBuffer(edfDataRecords);
                }

                // Always rebuilt, even when nothing new was read, so buffered labels that are no
                // longer required drop out of EdfDataRecords.
                EdfDataRecords = GetRequiredDataRecordsFromBuffer();
            }
            else
            {
                // Buffer and EdfDataRecords share one array here, which holds exactly the required
                // signals.
                _dataRecordsBuffer = EdfReader.ReadEdfDataRecords(SourceFile, RequiredSignals, EdfHeader, EdfSignalsHeader);
                EdfDataRecords = _dataRecordsBuffer;
            }
        }

       

        private void SetEdfRecordsBySignalLabel()
        {
            EdfRecordsBySignalLabel = EdfHelpers.ToRecordsBySignalLabel(EdfDataRecords);
        }

        private void OnRequiredSignalsRemove()
        {
            MarkupAnnotations = null;
            EdfDataRecords = null;
            EdfRecordsBySignalLabel = null;
            _dataRecordsBuffer = null;
        }

        /// <summary>
        /// Builds one new record per buffered record, keeping entries whose label (the key after
        /// its first '.') is in RequiredSignals; entries follow the buffer's order, not
        /// RequiredSignals' order.
        /// </summary>
        private EdfDataRecord[] GetRequiredDataRecordsFromBuffer()
        {
            var records = new List<EdfDataRecord>();
            foreach (var record in _dataRecordsBuffer)
            {
                var edfDataRecord = new EdfDataRecord();
                var requiredSignals = record.Where(x=>RequiredSignals.Contains(x.Key.Substring(x.Key.IndexOf('.') + 1)));
                foreach (var signal in requiredSignals)
                {
                    edfDataRecord.Add(signal.Key, signal.Value);
                }
                records.Add(edfDataRecord);
            }

            return records.ToArray();
        }

        /// <summary>
        /// Merges by position: new record i goes into buffered record i, with Keys[j] and Values[j]
        /// read as parallel lists. It relies on both reads listing the file's records in the same
        /// order.
        /// </summary>
        private void AddDataRecordsToBuffer(EdfDataRecord[] edfDataRecords)
        {
            for (var i = 0; i < edfDataRecords.Length; i++)
            {
                for (var j = 0; j < edfDataRecords[i].Keys.Count; j++)
                {
                    _dataRecordsBuffer[i].Add(edfDataRecords[i].Keys[j], edfDataRecords[i].Values[j]);
                }
            }
        }

        public EdfDataRecord[] EdfDataRecords
        {
            get { return _edfDataRecords; }
            set
            {
                if (value == _edfDataRecords) return;
                _edfDataRecords = value;
                NotifyPropertyChanged(EdfDataRecordsPropertyName);
            }
        }

        public Dictionary<string, List<float>> EdfRecordsBySignalLabel
        {
            get { return _edfRecordsBySignalLabel; }
            set
            {
                if (value == _edfRecordsBySignalLabel) return;
                _edfRecordsBySignalLabel = value;
                NotifyPropertyChanged(EdfRecordsBySignalLabelPropertyName);
            }
        }

        public void SetDurationOfSubsegments(string s)
        {
            // Every 's' is removed before parsing, so "30s" becomes 30 and a TimeSpan of 00:00:30;
            // anything that is not then an integer makes int.Parse throw FormatException.
            s = s.Replace("s", "");
            var seconds = int.Parse(s);
            _durationOfSubsegments = new TimeSpan(0, 0, seconds);
        }

        public Symptom[] Symptoms
        {
            get { return _symptoms; }
            set
            {
                if (value == _symptoms) return;
                _symptoms = value;
                NotifyPropertyChanged(SymptomsPropertyName);
                // Null starts nothing and leaves ComputedSymptoms as it is;
                // SegmentationWindowClosed clears both.
                if (value != null)
                    OnSymptomsSet();
            }
        }

        private void OnSymptomsSet()
        {
            _mainWindow.LoadingStart();

            var worker = new BackgroundWorker();
            worker.DoWork += (sender, args) =>
            {
                // Segmentation must run first because ComputeSymptoms reads the _segments it
                // builds.
                Segmentation();
                ComputeSymptoms();
            };
            // Symptogram ends a successful computation. A failed one ends the loading and tells
            // the user.
            worker.RunWorkerCompleted += (sender, args) =>
            {
                if (args.Error == null) return;
                _mainWindow.LoadingEnd();
                MessageBox.Show((string) Application.Current.Resources["ComputationError"], "",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
            };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Each annotation's X range from MinimumX to MaximumX becomes one segment, colored with
        /// the annotation fill and alpha fixed at 128 of 255. If MarkupAnnotations is null, the
        /// foreach throws and the worker reports the computation error.
        /// </summary>
        private void Segmentation()
        {
            var segments = new List<Segment>();
            foreach (var markupAnnotation in MarkupAnnotations)
            {
                var segment = new Segment(markupAnnotation.MinimumX, markupAnnotation.MaximumX,
                    _durationOfSubsegments);
                segment.Color = new SegmentColor()
                {
                    R = markupAnnotation.Fill.R,
                    G = markupAnnotation.Fill.G,
                    B = markupAnnotation.Fill.B,
                    A = 128
                };
                segments.Add(segment);
            }

            _segments = segments.ToArray();
        }

        /// <summary>
        /// Each symptom's signal label must be among the loaded signals, or the dictionary lookups
        /// throw KeyNotFoundException. The symptom objects are updated in place with unit, sampling
        /// frequency and per-segment values.
        /// </summary>
        private void ComputeSymptoms()
        {
            foreach (var symptom in Symptoms)
            {
                var series = EdfRecordsBySignalLabel[symptom.Signal];
                var edfSignal = EdfSignalsInfoBySignalLabel[symptom.Signal];
                symptom.PhysicalDimension = edfSignal.PhysicalDimension;
                symptom.SamplingFrequency = edfSignal.SamplingFrequency;
                symptom.ValuesBySegments = ComputationHelper.ComputeSymptomsForSegments(_segments, series,
                    symptom.SymptomRange, edfSignal.SamplingFrequency, symptom.ComputationalMethod);
            }
            // Same array instance as Symptoms, so the setter raises PropertyChanged only if
            // ComputedSymptoms held a different array before.
            ComputedSymptoms = Symptoms;
        }

        public Symptom[] ComputedSymptoms
        {
            get { return _computedSymptoms; }
            set
            {
                if (value == _computedSymptoms) return;
                _computedSymptoms = value;
                NotifyPropertyChanged(ComputedSymptomsPropertyName);
            }
        }

        public DateTimeAxis MarkupgramDateTimeAxis
        {
            get { return _markupgramDateTimeAxis; }
            set
            {
                if (value == _markupgramDateTimeAxis) return;
                _markupgramDateTimeAxis = value;
                NotifyPropertyChanged(MarkupgramDateTimeAxisPropertyName);
                if (value != null)
                    SetMarkupgramEvent();
            }
        }

        /// <summary>
        /// When the markupgram's visible range changes, the symptogram is zoomed to the same range
        /// and redrawn. The inequality check stops the two mirrored handlers once both ranges
        /// agree.
        /// </summary>
        private void SetMarkupgramEvent()
        {
            MarkupgramDateTimeAxis.AxisChanged += (sender, args) =>
            {
                if (SymptogramDateTimeAxis == null)
                    return;

                var markupgramAxis = ((DateTimeAxis)sender);
                if (SymptogramDateTimeAxis.ActualMinimum != markupgramAxis.ActualMinimum
                    || SymptogramDateTimeAxis.ActualMaximum != markupgramAxis.ActualMaximum)
                {
                    SymptogramDateTimeAxis.Zoom(markupgramAxis.ActualMinimum, markupgramAxis.ActualMaximum);
                    // PlotModel is null until the axis belongs to a model; InvalidatePlot(true)
                    // also refreshes the series data.
                    if (SymptogramDateTimeAxis.PlotModel != null)
                        SymptogramDateTimeAxis.PlotModel.InvalidatePlot(true);
                }
            };
        }

        public DateTimeAxis SymptogramDateTimeAxis
        {
            get { return _symptogramDateTimeAxis; }
            set
            {
                if (value == _symptogramDateTimeAxis) return;
                _symptogramDateTimeAxis = value;
                NotifyPropertyChanged(SymptogramDateTimeAxisPropertyName);
                if (value != null)
                    SetSymptogramEvent();

            }
        }

        /// <summary>
        /// Mirror of SetMarkupgramEvent: symptogram range changes are copied to the markupgram
        /// axis.
        /// </summary>
        private void SetSymptogramEvent()
        {
            SymptogramDateTimeAxis.AxisChanged += (sender, args) =>
            {
                if (MarkupgramDateTimeAxis == null)
                    return;

                var symptogramAxis = ((DateTimeAxis)sender);
                if (MarkupgramDateTimeAxis.ActualMinimum != symptogramAxis.ActualMinimum
                    || MarkupgramDateTimeAxis.ActualMaximum != symptogramAxis.ActualMaximum)
                {
                    MarkupgramDateTimeAxis.Zoom(symptogramAxis.ActualMinimum, symptogramAxis.ActualMaximum);
                    if (MarkupgramDateTimeAxis.PlotModel != null)
                        MarkupgramDateTimeAxis.PlotModel.InvalidatePlot(true);
                }
            };
        }

        #endregion

        #region ctor

        public ApplicationDataContext(MainWindow mainWindow)
        {
            _mainWindow = mainWindow;
        }

        #endregion

        #region property changes

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing while suppressed. Otherwise the OnPropertyChanged hook runs first and then
        /// the subscribers; the handler is copied to a local so it cannot turn null between the
        /// check and the call.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (IsNotifyPropertyChangedSupress)
                return;

            var e = new PropertyChangedEventArgs(propertyName);
            OnPropertyChanged(e);
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
        }

        protected bool IsNotifyPropertyChangedSupress;

        /// <summary>
        /// Turning suppression off after it was on raises one event with a null name, which
        /// bindings take as all properties having changed.
        /// </summary>
        protected virtual void SetSupressNotifyPropertyChangedEvent(bool supress)
        {
            var oldSuppress = IsNotifyPropertyChangedSupress;
            IsNotifyPropertyChangedSupress = supress;
            if (oldSuppress && supress == false)
            {
                NotifyPropertyChanged(null);
            }
        }

        #endregion
        #region logic

        public void SegmentationWindowShow()
        {
            SetDateTimeAxis();
        }

        /// <summary>
        /// Total length is record duration times record count; for example, 30 s × 960 records =
        /// 28800 s, so both axes span 00:00:00 to 08:00:00. New axis objects each time mean both
        /// setters subscribe their zoom handlers.
        /// </summary>
        private void SetDateTimeAxis()
        {
            var totalNumberOfSeconds = EdfHeader.DurationOfDataRecordInSeconds * EdfHeader.NumberOfDataRecords;
            MarkupgramDateTimeAxis = GetDateTimeAxis(totalNumberOfSeconds);
            SymptogramDateTimeAxis = GetDateTimeAxis(totalNumberOfSeconds);
        }

        /// <summary>
        /// Minimum and AbsoluteMinimum are set to the start and Maximum and AbsoluteMaximum to the
        /// end, with zero padding, so zoom and pan stay inside the recording.
        /// </summary>
        private DateTimeAxis GetDateTimeAxis(int duration)
        {
            var dateTimeAxis = new DateTimeAxis();

            dateTimeAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            dateTimeAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            dateTimeAxis.Position = OxyPlot.Axes.AxisPosition.Bottom;

            dateTimeAxis.IntervalType = DateTimeIntervalType.Milliseconds;
            dateTimeAxis.MinorIntervalType = DateTimeIntervalType.Milliseconds;
            dateTimeAxis.MaximumPadding = 0;
            dateTimeAxis.MinimumPadding = 0;
            const string dateFormat = "HH:mm:ss";
            dateTimeAxis.StringFormat = dateFormat;
            dateTimeAxis.Title = (string) Application.Current.Resources["TimeAxis"];

            dateTimeAxis.IsZoomEnabled = true;
            dateTimeAxis.IsPanEnabled = true;

            
            // Starts at today's UTC midnight, so the HH:mm:ss labels read as time elapsed since
            // the recording began.
            var currentTime = DateTime.UtcNow.Date;
            dateTimeAxis.Minimum = DateTimeAxis.ToDouble(currentTime);
            dateTimeAxis.AbsoluteMinimum = dateTimeAxis.Minimum;

            currentTime = currentTime.AddSeconds(duration);
            dateTimeAxis.Maximum = DateTimeAxis.ToDouble(currentTime);
            dateTimeAxis.AbsoluteMaximum = dateTimeAxis.Maximum;

            return dateTimeAxis;
        }

        /// <summary>
        /// Nulling Symptoms starts no computation and nulling the axes adds no handlers, so this
        /// only clears the window's state.
        /// </summary>
        public void SegmentationWindowClosed()
        {
            Symptoms = null;
            ComputedSymptoms = null;
            MarkupgramDateTimeAxis = null;
            SymptogramDateTimeAxis = null;
        }
        #endregion

    }
}
