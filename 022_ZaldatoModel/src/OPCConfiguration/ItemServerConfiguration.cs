/*
 * Keeps the OPC server settings for a fieldbus process-data configuration. It parses process data
 * from the fieldbus configuration's XML or from a saved stream, shows each OPC-enabled signal as
 * an editable SignalData row, and writes the edited values back as encoded signal properties when
 * saving. DeviceDataCollection rebuilds the rows from Data, carries user-entered values over by
 * systemTag and subscribes to each row's change events; those events feed the signalErrors list
 * behind HasError and set IsDirty. Save and GetProcessData clone Data, keep only OPC signals, and
 * assign byte/bit access paths in one running sequence. They also append a generated block of four
 * status signals and merge the row values into each signal's Property array. SetProjectService
 * must be called before fieldbus changes can arrive, and Dispose removes that subscription through
 * the same service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Model.OPCConfiguration;
using Zaldato.XML.ProssesData;

namespace Zaldato.Model.OPCConfiguration
{
    public class ItemServerConfiguration : Zaldato.CAL.Infrastructure.Interface.IItemServerConfiguration, Zaldato.CAL.Infrastructure.Interface.IPersistStream, Zaldato.CAL.Infrastructure.Interface.IPersist, Zaldato.CAL.Infrastructure.Interface.IWithError, System.IDisposable
    {
        /// <summary>
        /// Set by Load and consumed by the next PDIXMLChanged event. That event then keeps the
        /// status GUIDs just restored from the stream instead of generating new ones; every later
        /// fieldbus change replaces them.
        /// </summary>
        private bool loading = false;

        private Zaldato.CAL.Infrastructure.IProjectService projectService = null;
        /// <summary>
        /// Rows from the last read of DeviceDataCollection. ContainsLogicalName,
        /// AddPropertiesToSignal and the next rebuild all look values up here by systemTag, so
        /// saved output reflects these rows and not Data alone. Null until DeviceDataCollection has
        /// been read once.
        /// </summary>
        private SignalData[] deviceDataCollection = null;
        /// <summary>
        /// System tags for the generated status block. Null until Load restores them or
        /// CreateStatus creates them on first use. A fieldbus change other than the one right after
        /// Load replaces them with fresh GUIDs.
        /// </summary>
        private StatusGuids statusGuids = null;
        /// <summary>
        /// Keys of the form systemTag:PropertyName for rows whose last change reported an error.
        /// HasError is true while any key remains. The list is emptied whenever rows are rebuilt
        /// from new data, in Load and in the fieldbus change handler.
        /// </summary>
        private List<string> signalErrors = new List<string>();

        /// <summary>
        /// Five system tag strings for the status block: one for the Status node and one for each
        /// of its four signals. Values are fixed once constructed.
        /// </summary>
        public class StatusGuids
        {
            /// <summary>
            /// Generates five new GUID strings. Used when no saved status block exists, or after
            /// the fieldbus configuration changes.
            /// </summary>
            public StatusGuids()
            {
                StatusGUID = Guid.NewGuid().ToString();
                StatusSignal1GUID = Guid.NewGuid().ToString();
                StatusSignal2GUID = Guid.NewGuid().ToString();
                StatusSignal3GUID = Guid.NewGuid().ToString();
                StatusSignal4GUID = Guid.NewGuid().ToString();
            }

            /// <summary>
            /// Rebuilds the set from tags read out of saved process data, so a reload followed by a
            /// save reproduces the same systemTags.
            /// </summary>
            public StatusGuids(string statusGUID, string statusSignal1GUID, string statusSignal2GUID, string statusSignal3GUID, string statusSignal4GUID)
            {
                StatusGUID = statusGUID;
                StatusSignal1GUID = statusSignal1GUID;
                StatusSignal2GUID = statusSignal2GUID;
                StatusSignal3GUID = statusSignal3GUID;
                StatusSignal4GUID = statusSignal4GUID;
            }

            public string StatusGUID { get; private set; }

            public string StatusSignal1GUID { get; private set; }

            public string StatusSignal2GUID { get; private set; }

            public string StatusSignal3GUID { get; private set; }

            public string StatusSignal4GUID { get; private set; }
        }

        [Serializable]
        public class SignalData : System.ComponentModel.INotifyPropertyChanged
        {
            private string normalizationMulti;
            private string highLimit;
            private string normalizationAdd;
            private string lowLimit;
            private string logicalName;
            private string endiannessRepres;

            /// <summary>
            /// Parent is kept for the logical-name uniqueness check in LogicalName, which asks the
            /// owning configuration whether a name is already taken.
            /// </summary>
            public SignalData(ItemServerConfiguration parent)
            {
                this.Parent = parent;
            }

            public ItemServerConfiguration Parent { get; private set; }

            /// <summary>
            /// Position of the row in the rebuilt array. It is reassigned 0..n-1 on every read of
            /// DeviceDataCollection, so it is not stable across rebuilds.
            /// </summary>
            public int Index { get; set; }

            public string systemTag { get; set; }

            public string dataType { get; set; }

            public string displayName { get; set; }

            /// <summary>
            /// Built from the device and module display names joined with " / ". ModuleCaption
            /// therefore shows three parts.
            /// </summary>
            public string displayNameDevice { get; set; }

            public string ModuleSystemTag { get; set; }

            public string moduleAddress { get; set; }

            public string ModuleCaption
            {
                // Example: displayNameDevice "Dev / Mod" and moduleAddress "3" give "Dev / Mod /
                // 3".
                get { return string.Format("{0} / {1}", this.displayNameDevice, this.moduleAddress); }
            }

            public bool Opc { get; set; }

            public string signalType { get; set; }

            public string SignalAccessPath { get; set; }

            public string StatusPath { get; set; }

            /// <summary>
            /// Set when the row is built, true only for signals whose arrayElements is 0.
            /// </summary>
            public bool NormalizationEnabled { get; set; }

            /// <summary>
            /// True only when the data type is 2 or 4 bytes wide, the only sizes for which
            /// EndiannessItems has options.
            /// </summary>
            public bool EndiannessEnabled { get; set; }

            public System.Windows.Visibility EndiannessVisibility
            {
                get
                {
                    if (!EndiannessEnabled)
                    {
                        return System.Windows.Visibility.Collapsed;
                    }
                    return System.Windows.Visibility.Visible;
                }
            }

            /// <summary>
            /// Byte size of one element, from GetOffsetFromDataType. It selects which option list
            /// EndiannessItems returns, so it must be set before EndiannessRepres.
            /// </summary>
            public int EndiannessByteCount { get; set; }

            public string EndiannessRepres
            {
                get
                {
                    return endiannessRepres;
                }
                set
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        if (EndiannessItems != null)
                        {
                            endiannessRepres = EndiannessItems[0].ToString();
                        }
                        else
                        {
                            endiannessRepres = null;
                        }
                    }
                    else
                    {
                        endiannessRepres = value;
                    }
                    OnPropertyChanged("EndiannessRepres", false);
                }
            }

            /// <summary>
            /// Option lists for 2-byte and 4-byte types. The first entry of each is the default a
            /// row falls back to, and CreateSignalProperties does not write it out.
            /// </summary>
            string[] EndiannessTypes16bit = new string[] { "0.1", "1.0" };
            string[] EndiannessTypes32bit = new string[] { "0.1.2.3", "1.0.3.2", "3.2.1.0" };
            public string[] EndiannessItems
            {
                get
                {
                    string[] items = null;

                    // Any other count, including 0 for bit, string and wstring, and odd sizes such
                    // as 3, yields null.
                    switch (EndiannessByteCount)
                    {
                        case 2: items = EndiannessTypes16bit; break;
                        case 4: items = EndiannessTypes32bit; break;
                    }

                    return items;
                }
            }

            public string NormalizationMulti
            {
                get { return this.normalizationMulti; }
                set
                {
                    // Non-empty text must parse as a double under the invariant culture with
                    // NumberStyles.Float. "1.5" and "2e3" pass, but "1,5" fails because thousands
                    // separators are not allowed by that style. A valid value equal to the stored
                    // one raises no event.
                    if (!string.IsNullOrEmpty(value))
                    {
                        double wNormalizationMulti = 0;
                        if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wNormalizationMulti))
                        {
                            if (value != normalizationMulti)
                            {
                                normalizationMulti = value;
                                OnPropertyChanged("NormalizationMulti", false);
                            }
                        }
                        else
                        {
                            // On failure the field is cleared and the error event raised before
                            // throwing. The parent's error list therefore already holds
                            // systemTag:NormalizationMulti when the exception reaches the caller.
                            this.normalizationMulti = null;
                            OnPropertyChanged("NormalizationMulti", true);
                            throw new System.ApplicationException("Type 64-bit IEEE floating point value");
                        }
                    }
                    else
                    {
                        // Null or empty is accepted as "no value", stored as given and reported
                        // without error. This also removes an earlier error entry for this
                        // property.
                        this.normalizationMulti = value;
                        OnPropertyChanged("NormalizationMulti", false);
                    }
                }
            }

            public string HighLimit
            {
                get { return this.highLimit; }
                set
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        double wHighLimit = 0;
                        if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wHighLimit))
                        {
                            double wLowLimit;
                            // The low limit is cross-checked only when one is set and parses.
                            // Example: with LowLimit "10", value "5" fails here, while "10" passes
                            // because equal limits are allowed.
                            if (!string.IsNullOrEmpty(this.LowLimit) && double.TryParse(this.LowLimit, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wLowLimit) && (wHighLimit < wLowLimit))
                            {
                                // A rejected high limit leaves the field null, so it no longer
                                // constrains LowLimit until a valid value is set.
                                this.highLimit = null;
                                OnPropertyChanged("HighLimit", true);
                                throw new System.ApplicationException("High Limit must be greater or equal than Low Limit");
                            }
                            else if (value != this.highLimit)
                            {
                                this.highLimit = value;
                                OnPropertyChanged("HighLimit", false);
                            }
                        }
                        else
                        {
                            this.highLimit = null;
                            OnPropertyChanged("HighLimit", true);
                            throw new System.ApplicationException("Type 64-bit IEEE floating point value");
                        }

                    }
                    else
                    {
                        this.highLimit = value;
                        OnPropertyChanged("HighLimit", false);
                    }
                }
            }

            /// <summary>
            /// Same parsing rule as NormalizationMulti, without any cross-check against other
            /// values.
            /// </summary>
            public string NormalizationAdd
            {
                get { return this.normalizationAdd; }
                set
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        double wNormalizationAdd = 0;
                        if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wNormalizationAdd))
                        {
                            if (value != this.normalizationAdd)
                            {
                                this.normalizationAdd = value;
                                OnPropertyChanged("NormalizationAdd", false);
                            }
                        }
                        else
                        {
                            this.normalizationAdd = null;
                            OnPropertyChanged("NormalizationAdd", true);
                            throw new System.ApplicationException("Type 64-bit IEEE floating point value");
                        }

                    }
                    else
                    {
                        this.normalizationAdd = value;
                        OnPropertyChanged("NormalizationAdd", false);
                    }
                }
            }

            public string LowLimit
            {
                get { return this.lowLimit; }
                set
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        double wLowLimit = 0;
                        if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wLowLimit))
                        {
                            double wHighLimit;
                            // Mirror of the HighLimit check. Example: with HighLimit "100", value
                            // "150" is rejected and "100" is accepted.
                            if (!string.IsNullOrEmpty(this.HighLimit) && double.TryParse(this.HighLimit, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wHighLimit) && (wLowLimit > wHighLimit))
                            {
                                this.lowLimit = null;
                                OnPropertyChanged("LowLimit", true);
                                throw new System.ApplicationException("Low Limit must be small or equal than High Limit");
                            }
                            else if (value != this.lowLimit)
                            {
                                this.lowLimit = value;
                                OnPropertyChanged("LowLimit", false);
                            }
                        }
                        else
                        {
                            this.lowLimit = null;
                            OnPropertyChanged("LowLimit", true);
                            throw new System.ApplicationException("Type 64-bit IEEE floating point value");
                        }
                    }
                    else
                    {
                        this.lowLimit = value;
                        OnPropertyChanged("LowLimit", false);
                    }
                }
            }

            public string LogicalName
            {
                get { return this.logicalName; }
                set
                {
                    // Setting the current name again does nothing. This also keeps a row from
                    // clashing with its own name in ContainsLogicalName.
                    if (value != this.logicalName)
                    {
                        // The check searches the parent's current rows with a case-sensitive
                        // comparison. Empty names skip it, so any number of rows may have no name.
                        // A clash clears this row's name, records an error through the event, and
                        // then throws.
                        if (!string.IsNullOrEmpty(value) && Parent.ContainsLogicalName(value))
                        {
                            this.logicalName = null;
                            OnPropertyChanged("LogicalName", true);
                            throw new System.ApplicationException(String.Format("Logical Name {0} already exists in this OPC configuration", value));
                        }
                        else
                        {
                            this.logicalName = value;
                            OnPropertyChanged("LogicalName", false);
                        }
                    }
                }
            }

            /// <summary>
            /// Stores the name with no uniqueness check and no event. It is used while rows are
            /// built and carried over. At that point the parent's collection still holds the
            /// previous rows with the same names, so the checked setter would report every name as
            /// a duplicate.
            /// </summary>
            public string LogicalNameWithoutCheck
            {
                set
                {
                    this.logicalName = value;
                }
            }

            /// <summary>
            /// NonSerialized on the backing field keeps handlers, such as the parent's, out of
            /// serialization of this [Serializable] type.
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Every notification carries SignalPropertyChangedEventArgs, and
            /// SignalData_PropertyChanged relies on that to read HasError. With no subscribers, as
            /// while rows are being built, nothing is raised.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName, bool hasError)
            {
                var propertyChanged = this.PropertyChanged;
                if (propertyChanged != null)
                {
                    var e = new SignalPropertyChangedEventArgs(propertyName, hasError);
                    propertyChanged(this, e);
                }
            }
        }

        /// <summary>
        /// HasError true means the named property was just rejected and cleared. False means it now
        /// holds an accepted value.
        /// </summary>
        public class SignalPropertyChangedEventArgs : System.ComponentModel.PropertyChangedEventArgs
        {
            public SignalPropertyChangedEventArgs(string propertyName, bool hasError)
                : base(propertyName)
            {
                this.HasError = hasError;
            }

            public bool HasError { get; private set; }
        }

        /// <summary>
        /// Truncates first so that no bytes of an earlier, longer document remain. It writes the
        /// filtered, path-extended copy from GetExtendetProcessData, not Data itself, then clears
        /// IsDirty.
        /// </summary>
        public void Save(Stream stream)
        {
            stream.SetLength(0);
            ProcessData data = GetExtendetProcessData();
            var serializer = new XmlSerializer(typeof(ProcessData));
            serializer.Serialize(stream, data);
            this.IsDirty = false;
        }

        /// <summary>
        /// Reads process data in the form Save writes it. That data already contains only the saved
        /// signals, their access paths, the encoded properties and the status block.
        /// </summary>
        public void Load(Stream stream)
        {
            // Marks the next fieldbus change event as part of loading, so that event keeps the
            // status GUIDs restored below.
            loading = true;
            XmlSerializer serializer = new XmlSerializer(typeof(ProcessData));
            try
            {
                this.Data = serializer.Deserialize(stream) as ProcessData;
                // Read only for its side effect. It rebuilds deviceDataCollection from the new
                // Data and subscribes to the rows, so ContainsLogicalName and later saves see the
                // loaded signals.
                var x = DeviceDataCollection;
                // Takes the status tags from the loaded status block, so the next save reuses them
                // instead of generating new ones.
                RestoreStatusGuids();
            }
            catch (InvalidOperationException)
            {
                // no signal configuration. maybe a fresh new one
            }
            // Rows built from a stream start with no errors, and the configuration starts clean.
            // Building them went through the setters, but no handler was attached yet.
            this.signalErrors.Clear();
            this.IsDirty = false;
        }

        public bool IsDirty { get; private set; }

        /// <summary>
        /// The service is used only through the OPCConfiguration cast. Its fieldbus configuration's
        /// PDIXMLChanged event then drives reparsing. Dispose removes the handler through the same
        /// path, so the service must still be set when Dispose runs.
        /// </summary>
        public void SetProjectService(IProjectService projectService)
        {
            this.projectService = projectService;
            this.OPCConfiguration.FiledbusConfiguration.PDIXMLChanged += this.FiledbusConfiguration_PDIXMLChanged;
        }

        /// <summary>
        /// Rebuilds the rows from Data on every read, so each read returns new objects and repeats
        /// the full query. Settings that live in rows, such as edited limits, survive because they
        /// are copied from the previous row with the same systemTag. Rows for signals that no
        /// longer exist are dropped.
        /// </summary>
        public object[] DeviceDataCollection
        {
            get
            {
                SignalData[] signalDatas = GetItemsSignals();

                //copy of value properties to new loaded opc signals 
                if (deviceDataCollection != null)
                {
                    foreach (SignalData signal in signalDatas)
                    {
                        // Rows are matched by systemTag. A signal new to the data keeps the values
                        // decoded from its own properties.
                        var oldSignal = deviceDataCollection.FirstOrDefault(d => d.systemTag == signal.systemTag);
                        if (oldSignal != null)
                        {
                            // The limits are checked against each other, so the high limit
                            // is cleared before the carried-over pair is set.
                            signal.HighLimit = null;
                            signal.LowLimit = oldSignal.LowLimit;
                            signal.HighLimit = oldSignal.HighLimit;
                            signal.NormalizationAdd = oldSignal.NormalizationAdd;
                            signal.NormalizationMulti = oldSignal.NormalizationMulti;
                            // Unchecked, because the old rows are still in deviceDataCollection
                            // and carry the same names.
                            signal.LogicalNameWithoutCheck = oldSignal.LogicalName;
                            signal.NormalizationEnabled = oldSignal.NormalizationEnabled;
                            // EndiannessByteCount is copied before EndiannessRepres, so an empty
                            // representation falls back to the option list for the right size.
                            signal.EndiannessByteCount = oldSignal.EndiannessByteCount;
                            signal.EndiannessEnabled = oldSignal.EndiannessEnabled;
                            signal.EndiannessRepres = oldSignal.EndiannessRepres;
                        }
                    }
                }

                if (signalDatas != null && signalDatas.Length > 0)
                {
                    int index = 0;
                    foreach (SignalData value in signalDatas)
                    {
                        value.Index = index++;
                    }
                }

                // The new array replaces the old one only after the carry-over, which still reads
                // the old rows through this field.
                deviceDataCollection = signalDatas;

                if (deviceDataCollection != null)
                {
                    // Subscribing only after all values are set means the build itself neither
                    // marks the configuration dirty nor records errors.
                    foreach (SignalData signalData in deviceDataCollection)
                    {
                        signalData.PropertyChanged += SignalData_PropertyChanged;
                    }
                }

                return deviceDataCollection;
            }
        }

        public void SetDirty()
        {
            this.IsDirty = true;
        }

        /// <summary>
        /// When non-empty, it is written into the first communication device's ConfigMD5 in saved
        /// data. When empty, the value already in Data is kept.
        /// </summary>
        public string ConfigMD5Hash { get; set; }

        /// <summary>
        /// When non-empty, it replaces DeviceAccessPath of the first communication device in saved
        /// data. When empty, the stored value is kept.
        /// </summary>
        public string DeviceAccessPath { get; set; }

        /// <summary>
        /// Searches only deviceDataCollection, so before the first rebuild every name is reported
        /// as free. The comparison is ordinal and case-sensitive, so "Temp" and "temp" count as
        /// different names.
        /// </summary>
        public bool ContainsLogicalName(string logicalName)
        {
            bool hasLogicalName = false;
            if (deviceDataCollection != null)
            {
                var signal = deviceDataCollection.FirstOrDefault(s => s.LogicalName == logicalName);
                if (signal != null)
                {
                    hasLogicalName = true;
                }
            }
            return hasLogicalName;
        }

        /// <summary>
        /// Returns the same filtered, extended copy that Save writes. As a side effect it assigns
        /// SignalAccessPath and StatusPath on the matching rows, and it creates status GUIDs if
        /// none exist yet.
        /// </summary>
        public ProcessData GetProcessData()
        {
            return GetExtendetProcessData();
        }

        /// <summary>
        /// Null when the project service is not an OPCConfiguration or has been cleared by Dispose.
        /// </summary>
        private OPCConfiguration OPCConfiguration
        {
            get { return this.projectService as OPCConfiguration; }
        }

        /// <summary>
        /// Parses the fieldbus configuration's XML into Data. An empty string leaves Data
        /// unchanged.
        /// </summary>
        private void SetPDIXMLStringToProcessData(string value)
        {
            string wValue = value;

            if (wValue.Length > 0)
            {
                // Necessary since ODM does not handle empty fields
                wValue = wValue.Replace("arrayElements=\"\"", "");
                // XmlSerializer cannot read an empty string into a numeric attribute, so empty
                // arrayElements and blockNumber attributes are removed and deserialize as their
                // defaults. An empty moduleAddress is given "0".
                wValue = wValue.Replace("blockNumber=\"\"", "");
                wValue = wValue.Replace("moduleAddress=\"\"", "moduleAddress=\"0\"");

                XmlReaderSettings settings = new XmlReaderSettings();
                // No schema validation is done; the text is only parsed and mapped onto
                // ProcessData.
                settings.ValidationType = ValidationType.None;

                var reader = XmlReader.Create(new StringReader(wValue), settings);
                XmlSerializer serializer = new XmlSerializer(typeof(ProcessData));
                ProcessData pData = serializer.Deserialize(reader) as ProcessData;
                // Replaces Data entirely. The caller refreshes rows and error state afterwards.
                this.Data = pData;
            }
        }

        /// <summary>
        /// Flattens the process data into rows for OPC-enabled signals only. Rows come from cyclic
        /// and then acyclic signals of the first controller's first channel; adapter signals are
        /// used otherwise. A module with submodules contributes its submodules' signals instead of
        /// its own. Null Data gives null.
        /// </summary>
        private SignalData[] GetItemsSignals()
        {
            IEnumerable<SignalData> wSignals = null;

            if (this.Data == null)
                return null;

            if (this.Data.Controller != null && this.Data.Controller.Length > 0 && this.Data.Controller[0].Channel != null)
            {
                // Deferred LINQ: nothing runs until ToArray at the end. Property 308 feeds
                // HighLimit, 309 LowLimit, 5001 NormalizationMulti and 5002 NormalizationAdd, each
                // as a base64 double. 5007 and 5006 hold base64 UTF-16 text. Missing values become
                // empty, and undecodable doubles become null, which the setters accept. HighLimit
                // is set before LowLimit, so only the low limit is checked against the other.
                wSignals = this.Data.Controller[0].Channel[0].Device
                    .Where(device => device.Module != null)
                    .SelectMany(device => device.Module, (device, module) => new { device, module })
                    .Select(d => new
                    {
                        d.device,
                        d.module,
                        signals = (d.module.SubModule != null && d.module.SubModule.Length > 0 ? d.module.SubModule.SelectMany(sm => sm.Signal, (sm, s) => s) : d.module.Signal)
                    })
                    .Where(d => d.signals != null)
                    .SelectMany(d => d.signals, (d, signal) => new { d.device, d.module, signal })
                    .Where(d => d.signal.opc)
                    .Select(d => new
                    {
                        d.device,
                        d.module,
                        d.signal,
                        highLimit = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 308)),
                        lowLimit = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 309)),
                        normalizationMulti = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 5001)),
                        normalizationAdd = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 5002)),
                        logicalName = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 5007)),
                        endiannessRepres = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 5006))
                    })
                    .Select(d => new SignalData(this)
                    {
                        systemTag = d.signal.systemTag,
                        ModuleSystemTag = d.module.systemTag,
                        moduleAddress = d.module.moduleAddress,
                        displayNameDevice = d.device.displayName + " / " + d.module.displayName,
                        displayName = d.signal.displayName,
                        signalType = d.signal.signalType.ToString(),
                        dataType = d.signal.dataType.ToString(),
                        Opc = d.signal.opc,
                        NormalizationEnabled = d.signal.arrayElements == 0,
                        HighLimit =
                            d.highLimit != null && !string.IsNullOrEmpty(d.highLimit.value)
                            ? Base64StringToDoubleString(d.highLimit.value)
                            : string.Empty,
                        LowLimit =
                            d.lowLimit != null && !string.IsNullOrEmpty(d.lowLimit.value)
                            ? Base64StringToDoubleString(d.lowLimit.value)
                            : string.Empty,
                        NormalizationMulti =
                            d.normalizationMulti != null && !string.IsNullOrEmpty(d.normalizationMulti.value)
                            ? Base64StringToDoubleString(d.normalizationMulti.value)
                            : string.Empty,
                        NormalizationAdd =
                            d.normalizationAdd != null && !string.IsNullOrEmpty(d.normalizationAdd.value)
                            ? Base64StringToDoubleString(d.normalizationAdd.value)
                            : string.Empty,
                        LogicalNameWithoutCheck =
                            d.logicalName != null && !string.IsNullOrEmpty(d.logicalName.value)
                            ? System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(d.logicalName.value))
                            : string.Empty,
                        EndiannessByteCount = GetOffsetFromDataType(d.signal.dataType),
                        EndiannessEnabled = GetOffsetFromDataType(d.signal.dataType) == 2 ||
                            GetOffsetFromDataType(d.signal.dataType) == 4,
                        EndiannessRepres =
                            d.endiannessRepres != null && !string.IsNullOrEmpty(d.endiannessRepres.value)
                            ? System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(d.endiannessRepres.value))
                            : string.Empty
                    });

                // Same mapping for acyclic signals, whose type text comes from signalTypeAcyclic.
                // They are appended after the cyclic ones, so row indexes list all cyclic signals
                // first.
                var items = this.Data.Controller[0].Channel[0].Device
                    .Where(device => device.Module != null)
                    .SelectMany(device => device.Module, (device, module) => new { device, module })
                    .Select(d => new
                    {
                        d.device,
                        d.module,
                        signalAcyclics = (d.module.SubModule != null && d.module.SubModule.Length > 0 ? d.module.SubModule.SelectMany(sm => sm.SignalAcyclic, (sm, s) => s) : d.module.SignalAcyclic)
                    })
                    .Where(d => d.signalAcyclics != null)
                    .SelectMany(d => d.signalAcyclics, (d, signalAcyclic) => new { d.device, d.module, signalAcyclic })
                    .Where(d => d.signalAcyclic.opc)
                    .Select(d => new
                    {
                        d.device,
                        d.module,
                        d.signalAcyclic,
                        highLimit = (d.signalAcyclic.Property == null ? null : d.signalAcyclic.Property.FirstOrDefault(p => p.id == 308)),
                        lowLimit = (d.signalAcyclic.Property == null ? null : d.signalAcyclic.Property.FirstOrDefault(p => p.id == 309)),
                        normalizationMulti = (d.signalAcyclic.Property == null ? null : d.signalAcyclic.Property.FirstOrDefault(p => p.id == 5001)),
                        normalizationAdd = (d.signalAcyclic.Property == null ? null : d.signalAcyclic.Property.FirstOrDefault(p => p.id == 5002)),
                        logicalName = (d.signalAcyclic.Property == null ? null : d.signalAcyclic.Property.FirstOrDefault(p => p.id == 5007)),
                        endiannessRepres = (d.signalAcyclic.Property == null ? null : d.signalAcyclic.Property.FirstOrDefault(p => p.id == 5006))
                    })
                    .Select(d => new SignalData(this)
                    {
                        systemTag = d.signalAcyclic.systemTag,
                        ModuleSystemTag = d.module.systemTag,
                        moduleAddress = d.module.moduleAddress,
                        displayNameDevice = d.device.displayName + " / " + d.module.displayName,
                        displayName = d.signalAcyclic.displayName,
                        signalType = d.signalAcyclic.signalTypeAcyclic.ToString(),
                        dataType = d.signalAcyclic.dataType.ToString(),
                        Opc = d.signalAcyclic.opc,
                        NormalizationEnabled = d.signalAcyclic.arrayElements == 0,
                        HighLimit =
                            d.highLimit != null && !string.IsNullOrEmpty(d.highLimit.value)
                            ? Base64StringToDoubleString(d.highLimit.value)
                            : string.Empty,
                        LowLimit =
                            d.lowLimit != null && !string.IsNullOrEmpty(d.lowLimit.value)
                            ? Base64StringToDoubleString(d.lowLimit.value)
                            : string.Empty,
                        NormalizationMulti =
                            d.normalizationMulti != null && !string.IsNullOrEmpty(d.normalizationMulti.value)
                            ? Base64StringToDoubleString(d.normalizationMulti.value)
                            : string.Empty,
                        NormalizationAdd =
                            d.normalizationAdd != null && !string.IsNullOrEmpty(d.normalizationAdd.value)
                            ? Base64StringToDoubleString(d.normalizationAdd.value)
                            : string.Empty,
                        LogicalNameWithoutCheck =
                            d.logicalName != null && !string.IsNullOrEmpty(d.logicalName.value)
                            ? System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(d.logicalName.value))
                            : string.Empty,
                        EndiannessByteCount = GetOffsetFromDataType(d.signalAcyclic.dataType),
                        EndiannessEnabled = GetOffsetFromDataType(d.signalAcyclic.dataType) == 2 ||
                            GetOffsetFromDataType(d.signalAcyclic.dataType) == 4,
                        EndiannessRepres =
                            d.endiannessRepres != null && !string.IsNullOrEmpty(d.endiannessRepres.value)
                            ? System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(d.endiannessRepres.value))
                            : string.Empty
                    });

                if (wSignals != null)
                    wSignals = wSignals.Concat(items);
                else
                    wSignals = items;
            }

            if (this.Data.Adapter != null)
            {
                var items = this.Data.Adapter
                    .Where(device => device.Module != null)
                    .SelectMany(device => device.Module, (device, module) => new { device, module })
                    .Select(d => new
                    {
                        d.device,
                        d.module,
                        signals = (d.module.SubModule != null && d.module.SubModule.Length > 0 ? d.module.SubModule.SelectMany(sm => sm.Signal, (sm, s) => s) : d.module.Signal)
                    })
                    .Where(d => d.signals != null)
                    .SelectMany(d => d.signals, (d, signal) => new { d.device, d.module, signal })
                    .Where(d => d.signal.opc)
                    .Select(d => new
                    {
                        d.device,
                        d.module,
                        d.signal,
                        highLimit = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 308)),
                        lowLimit = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 309)),
                        normalizationMulti = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 5001)),
                        normalizationAdd = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 5002)),
                        logicalName = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 5007)),
                        endiannessRepres = (d.signal.Property == null ? null : d.signal.Property.FirstOrDefault(p => p.id == 5006))
                    })
                    .Select(d => new SignalData(this)
                    {
                        systemTag = d.signal.systemTag,
                        ModuleSystemTag = d.module.systemTag,
                        moduleAddress = d.module.moduleAddress,
                        displayNameDevice = d.device.displayName + " / " + d.module.displayName,
                        displayName = d.signal.displayName,
                        signalType = d.signal.signalType.ToString(),
                        dataType = d.signal.dataType.ToString(),
                        Opc = d.signal.opc,
                        NormalizationEnabled = d.signal.arrayElements == 0,
                        HighLimit =
                            d.highLimit != null && !string.IsNullOrEmpty(d.highLimit.value)
                            ? Base64StringToDoubleString(d.highLimit.value)
                            : string.Empty,
                        LowLimit =
                            d.lowLimit != null && !string.IsNullOrEmpty(d.lowLimit.value)
                            ? Base64StringToDoubleString(d.lowLimit.value)
                            : string.Empty,
                        NormalizationMulti =
                            d.normalizationMulti != null && !string.IsNullOrEmpty(d.normalizationMulti.value)
                            ? Base64StringToDoubleString(d.normalizationMulti.value)
                            : string.Empty,
                        NormalizationAdd =
                            d.normalizationAdd != null && !string.IsNullOrEmpty(d.normalizationAdd.value)
                            ? Base64StringToDoubleString(d.normalizationAdd.value)
                            : string.Empty,
                        LogicalNameWithoutCheck =
                            d.logicalName != null && !string.IsNullOrEmpty(d.logicalName.value)
                            ? System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(d.logicalName.value))
                            : string.Empty,
                        EndiannessByteCount = GetOffsetFromDataType(d.signal.dataType),
                        EndiannessEnabled = GetOffsetFromDataType(d.signal.dataType) == 2 ||
                            GetOffsetFromDataType(d.signal.dataType) == 4,
                        EndiannessRepres =
                            d.endiannessRepres != null && !string.IsNullOrEmpty(d.endiannessRepres.value)
                            ? System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(d.endiannessRepres.value))
                            : string.Empty
                    });

                // Adapter rows are used only when the controller condition above did not apply;
                // otherwise this query is not used.
                if (wSignals == null)
                    wSignals = items;
            }

            // ToArray runs the queries and creates fresh SignalData objects on every call.
            return wSignals.ToArray();
        }

        private ProcessData Data { get; set; }

        /// <summary>
        /// Deep copy by an XML round trip through a MemoryStream. GetExtendetProcessData can then
        /// filter signals and rewrite paths and properties without touching Data. Only what
        /// XmlSerializer maps is carried into the copy.
        /// </summary>
        private ProcessData CloneProcessData(ProcessData data)
        {
            if (data == null)
                return null;

            var serializer = new XmlSerializer(typeof(ProcessData));
            System.IO.Stream stream = new System.IO.MemoryStream();
            serializer.Serialize(stream, data);
            stream.Seek(0, SeekOrigin.Begin);
            ProcessData clone = serializer.Deserialize(stream) as ProcessData;
            stream.Close();

            return clone;
        }

        /// <summary>
        /// This gives the length in bits for the access path. bit is always 1, even for arrays.
        /// Other types give byte size times 8 times arrayElements when that is above 0. Example:
        /// signed16 with 3 elements gives 48.
        /// </summary>
        private int GetLengthFromDataType(SignalDataType dataType, uint arrayElements)
        {
            int res = 0;

            if (dataType == SignalDataType.bit)
            {
                res = 1;
            }
            else
            {
                res = GetOffsetFromDataType(dataType) * 8;

                if (arrayElements > 0)
                {
                    res *= (int)arrayElements;
                }
            }
            return res;
        }

        /// <summary>
        /// This gives the size in bytes of one element. bit, string, wstring and any unlisted type
        /// give 0, so such signals do not advance the byte offset.
        /// </summary>
        private int GetOffsetFromDataType(SignalDataType dataType)
        {
            switch (dataType)
            {
                case SignalDataType.bit:
                    return 0;

                case SignalDataType.unsigned8:
                    return 1;
                case SignalDataType.signed8:
                    return 1;
                case SignalDataType.@byte:
                    return 1;

                case SignalDataType.unsigned16:
                    return 2;
                case SignalDataType.signed16:
                    return 2;
                case SignalDataType.word:
                    return 2;

                case SignalDataType.signed24:
                    return 3;
                case SignalDataType.unsigned24:
                    return 3;

                case SignalDataType.unsigned32:
                    return 4;
                case SignalDataType.signed32:
                    return 4;
                case SignalDataType.real32:
                    return 4;

                case SignalDataType.signed40:
                    return 5;
                case SignalDataType.unsigned40:
                    return 5;

                case SignalDataType.signed48:
                    return 6;
                case SignalDataType.unsigned48:
                    return 6;

                case SignalDataType.unsigned56:
                    return 7;
                case SignalDataType.signed56:
                    return 7;

                case SignalDataType.real64:
                    return 8;
                case SignalDataType.signed64:
                    return 8;
                case SignalDataType.unsigned64:
                    return 8;

                case SignalDataType.dword:
                    return 4;

                case SignalDataType.lword:
                    return 8;

                case SignalDataType.@string:
                    return 0;

                case SignalDataType.wstring:
                    return 0;
            }
            return 0;
        }

        /// <summary>
        /// This assigns access paths in sequence and advances the running offsets. A bit signal
        /// gives "byte.bit" and takes one bit. Eight bits fill a byte. Any other type starts on a
        /// fresh byte after a partly used bit byte, and it takes its byte size times arrayElements.
        /// Example: offsets 0/0, then bit, bit, signed16 give "0.0", "0.1", "1", and the byte offset
        /// ends at 3.
        /// </summary>
        private string CalculateSignalAccessPath(SignalDataType signalDataType, uint arrayElements, ref int byteOffset, ref int bitOffset, ref bool wasBit)
        {
            string signalAccessPath = string.Empty;

            if (signalDataType == SignalDataType.bit)
            {
                signalAccessPath = string.Format("{0}.{1}", byteOffset, bitOffset);
                wasBit = true;
                bitOffset += 1;

                // After the eighth bit (offset 7), the offsets move to the next byte and wasBit is
                // cleared, so a following non-bit signal does not skip another byte. Example:
                // eight bits from 0/0 leave the offsets at 1/0.
                if (bitOffset > 7)
                {
                    bitOffset = 0;
                    byteOffset += 1;
                    wasBit = false;
                }
            }
            else
            {
                if (wasBit == true)
                {
                    byteOffset += 1;
                }

                signalAccessPath = string.Format("{0}", byteOffset);
                int lenght_Offset = GetOffsetFromDataType(signalDataType);

                // arrayElements 0 counts as one element. A string or wstring takes 0 bytes, so the
                // next signal gets the same byte offset.
                if (arrayElements > 0)
                {
                    lenght_Offset *= (int)arrayElements;
                }
                byteOffset += lenght_Offset;
                wasBit = false;
                bitOffset = 0;
            }
            return signalAccessPath;
        }

        /// <summary>
        /// Save and GetProcessData both use the OPC-only form.
        /// </summary>
        private ProcessData GetExtendetProcessData()
        {
            return GetExtendetProcessData(false);
        }

        /// <summary>
        /// With allSignals false, non-OPC signals are removed and take no positions, so access
        /// paths are packed over OPC signals only. Example: an OPC signed16, a non-OPC real32 and
        /// an OPC bit, in that order, get "0" and "2.0".
        /// </summary>
        private ProcessData GetExtendetProcessData(bool allSignals)
        {
            if (Data == null)
                return null;

            bool isBit = false;
            // One running offset set for the whole image. Every device, module, signal and status
            // block continues the same sequence.
            int c_bit_Offset = 0, c_Byte_Offset = 0;

            // Create process data with all configured signals
            ProcessData pData = CloneProcessData(this.Data);

            // Without rows, signals stay as cloned, with no filtering, paths or status block; only
            // the communication device fields below are applied.
            if (deviceDataCollection != null)
            {
                if (pData.Controller != null && pData.Controller.Length > 0 && pData.Controller[0].Channel != null)
                {
                    foreach (var device in pData.Controller[0].Channel[0].Device)
                    {
                        // The device's status signal is the first signal in the controller's
                        // existing status block whose nodeReference is the device's systemTag and
                        // whose display name contains "state" in any letter case. This uses the
                        // cloned status as it stood before CreateStatus replaces it below.
                        var deviceStatusSignal = (pData.Controller[0].Status == null ? null : pData.Controller[0].Status.Signal.FirstOrDefault(s => s.nodeReference == device.systemTag && s.displayName.ToLower().Contains("state")));

                        if (device.Module != null)
                        {
                            foreach (var module in device.Module)
                            {
                                // A module with submodules is processed through its submodules
                                // instead, the same choice GetItemsSignals makes.
                                var modules = module.SubModule != null && module.SubModule.Length > 0 ? module.SubModule : new[] { module };
                                foreach (var m in modules)
                                {
                                    // The module-level lookup is used only when the device has no
                                    // status signal of its own.
                                    var moduleStatusSignal = (deviceStatusSignal == null ? (pData.Controller[0].Status == null ? null : pData.Controller[0].Status.Signal.FirstOrDefault(s => s.nodeReference == m.systemTag && s.displayName.ToLower().Contains("state"))) : deviceStatusSignal);

                                    // Add signal information
                                    if (m.Signal != null)
                                    {
                                        List<Zaldato.XML.ProssesData.Signal> wEnabledSignal = new List<Zaldato.XML.ProssesData.Signal>();

                                        foreach (Zaldato.XML.ProssesData.Signal signal in m.Signal)
                                        {
                                            // Add all configured signals if allSignal == true or add only opc signals if allSignal == false
                                            if (allSignals || signal.opc)
                                            {
                                                // The access path is computed first, because
                                                // AddPropertiesToSignal builds property 6004 from it.
                                                signal.signalAccessPath = CalculateSignalAccessPath(signal.dataType, signal.arrayElements, ref c_Byte_Offset, ref c_bit_Offset, ref isBit);

                                                AddPropertiesToSignal(signal, moduleStatusSignal);

                                                wEnabledSignal.Add(signal);
                                            }
                                        }
                                        // Replacing the array drops the signals that were not
                                        // included from the output copy.
                                        m.Signal = wEnabledSignal.ToArray();
                                    }

                                    // Add acyclic signal information
                                    if (m.SignalAcyclic != null)
                                    {
                                        List<Zaldato.XML.ProssesData.SignalAcyclic> wEnabledSignalAcyclic = new List<Zaldato.XML.ProssesData.SignalAcyclic>();

                                        foreach (Zaldato.XML.ProssesData.SignalAcyclic signalAcyclic in m.SignalAcyclic)
                                        {
                                            if (allSignals || signalAcyclic.opc)
                                            {
                                                // A module's acyclic signals follow its cyclic
                                                // signals in the same offset sequence.
                                                signalAcyclic.signalAccessPath = CalculateSignalAccessPath(signalAcyclic.dataType, signalAcyclic.arrayElements, ref c_Byte_Offset, ref c_bit_Offset, ref isBit);

                                                AddPropertiesToSignalAcyclic(signalAcyclic, moduleStatusSignal);

                                                wEnabledSignalAcyclic.Add(signalAcyclic);
                                            }
                                        }
                                        m.SignalAcyclic = wEnabledSignalAcyclic.ToArray();
                                    }
                                }
                            }
                        }
                    }
                    // One status block for the controller, placed after all device signals and
                    // replacing the cloned one.
                    pData.Controller[0].Status = CreateStatus(ref c_Byte_Offset, ref c_bit_Offset, ref isBit);
                }
                else if (pData.Adapter != null)
                {
                    foreach (var device in pData.Adapter)
                    {
                        if (device.Module != null)
                        {
                            // Adapters look up status in their own Status block, and only when the
                            // adapter has modules.
                            var deviceStatusSignal = (device.Status == null ? null : device.Status.Signal.FirstOrDefault(s => s.nodeReference == device.systemTag && s.displayName.ToLower().Contains("state")));
                            foreach (var module in device.Module)
                            {
                                var modules = module.SubModule != null && module.SubModule.Length > 0 ? module.SubModule : new[] { module };
                                foreach (var m in modules)
                                {
                                    var moduleStatusSignal = (deviceStatusSignal == null ? (device.Status == null ? null : device.Status.Signal.FirstOrDefault(s => s.nodeReference == m.systemTag && s.displayName.ToLower().Contains("state"))) : deviceStatusSignal);

                                    // Add signal information
                                    if (m.Signal != null)
                                    {
                                        List<Zaldato.XML.ProssesData.Signal> wEnabledSignal = new List<Zaldato.XML.ProssesData.Signal>();

                                        foreach (Zaldato.XML.ProssesData.Signal signal in m.Signal)
                                        {
                                            if (allSignals || signal.opc)
                                            {
                                                signal.signalAccessPath = CalculateSignalAccessPath(signal.dataType, signal.arrayElements, ref c_Byte_Offset, ref c_bit_Offset, ref isBit);

                                                AddPropertiesToSignal(signal, moduleStatusSignal);

                                                wEnabledSignal.Add(signal);
                                            }
                                        }
                                        m.Signal = wEnabledSignal.ToArray();
                                    }
                                }
                            }
                            // Each adapter with modules gets its own status block, placed right
                            // after its signals, and the next adapter's signals continue after it.
                            // Acyclic signals are not handled in this branch.
                            device.Status = CreateStatus(ref c_Byte_Offset, ref c_bit_Offset, ref isBit);
                        }
                    }
                }
            }

            // Applied whether or not rows exist, so a hash or path set here reaches the output
            // even for unfiltered data.
            if (pData.CommunicationDevices != null && pData.CommunicationDevices.Length > 0)
            {
                if (!string.IsNullOrEmpty(this.ConfigMD5Hash))
                {
                    pData.CommunicationDevices[0].ConfigMD5 = this.ConfigMD5Hash;
                }

                if (!string.IsNullOrEmpty(this.DeviceAccessPath))
                {
                    pData.CommunicationDevices[0].DeviceAccessPath = this.DeviceAccessPath;
                }
            }

            return pData;
        }

        /// <summary>
        /// Only signals that have a row are changed. The row receives the computed paths, which
        /// CreateSignalProperties then encodes as properties 6004 and 6005.
        /// </summary>
        private void AddPropertiesToSignal(Zaldato.XML.ProssesData.Signal signal, Zaldato.XML.ProssesData.Signal statusSignal)
        {
            // find additional signle data
            var signalData = deviceDataCollection != null
                ? deviceDataCollection.FirstOrDefault(d => d.systemTag == signal.systemTag)
                : null;

            if (signalData != null)
            {
                // signal and status signal access path
                signalData.SignalAccessPath = string.Format("C0#{0}0#A{1}#L{2}",
                                                signal.signalType == SignalSignalType.input ? "I" : "O",
                                                signal.signalAccessPath,
                                                GetLengthFromDataType(signal.dataType, signal.arrayElements).ToString());
                // The status path always ends in "#L1" and uses the status signal's access path
                // from the cloned data. Without a status signal it is null, and no 6005 property
                // is written.
                signalData.StatusPath = statusSignal != null
                                                ? string.Format("C0#{0}0#A{1}#L1",
                                                    statusSignal.signalType == SignalSignalType.input ? "I" : "O",
                                                    statusSignal.signalAccessPath)
                                                : null;

                // signal properties
                var properties = CreateSignalProperties(signal.Property, signalData);
                // A null result means the signal had no properties and none were added, so its
                // Property array stays as it was.
                if (properties != null)
                {
                    signal.Property = properties;
                }
            }
        }

        private void AddPropertiesToSignalAcyclic(Zaldato.XML.ProssesData.SignalAcyclic signalAcyclic, Zaldato.XML.ProssesData.Signal statusSignal)
        {
            // find additional signle data
            var signalData = deviceDataCollection != null
                ? deviceDataCollection.FirstOrDefault(d => d.systemTag == signalAcyclic.systemTag)
                : null;

            // Acyclic read_only, read and read_write signals are marked I; any other acyclic type
            // is marked O.
            if (signalData != null)
            {
                // signal and status signal access path
                signalData.SignalAccessPath = string.Format("C0#{0}0#A{1}#L{2}",
                                                signalAcyclic.signalTypeAcyclic == SignalAcyclicSignalTypeAcyclic.read_only || signalAcyclic.signalTypeAcyclic == SignalAcyclicSignalTypeAcyclic.read || signalAcyclic.signalTypeAcyclic == SignalAcyclicSignalTypeAcyclic.read_write ? "I" : "O",
                                                signalAcyclic.signalAccessPath,
                                                GetLengthFromDataType(signalAcyclic.dataType, signalAcyclic.arrayElements).ToString());
                // Same status path rule as for cyclic signals.
                signalData.StatusPath = statusSignal != null
                                                ? string.Format("C0#{0}0#A{1}#L1",
                                                    statusSignal.signalType == SignalSignalType.input ? "I" : "O",
                                                    statusSignal.signalAccessPath)
                                                : null;

                // signal properties
                var properties = CreateSignalProperties(signalAcyclic.Property, signalData);
                if (properties != null)
                {
                    signalAcyclic.Property = properties;
                }
            }
        }

        /// <summary>
        /// The four status signals are real32 inputs. They take access paths from the running
        /// offsets, 4 bytes each. The fixed device path is shared by all of them, and each has its
        /// own fixed signal path. The systemTags come from statusGuids, so they stay stable between
        /// saves until the fieldbus configuration changes.
        /// </summary>
        private Status CreateStatus(ref int byteOffset, ref int bitOffset, ref bool wasBit)
        {
            if (this.statusGuids == null)
            {
                this.statusGuids = new StatusGuids();
            }

            Status statusDevice = new Status();
            statusDevice.systemTag = this.statusGuids.StatusGUID;
            statusDevice.displayName = "Status";
            // The device path and each signal path below are fixed texts, not derived from the
            // running offsets. They are stored as base64 of UTF-16 bytes, like other text
            // properties.
            List<Zaldato.XML.ProssesData.Signal> statusSignals = new List<Zaldato.XML.ProssesData.Signal>();

            // Common properties for all status signals
            string devicePath = Convert.ToBase64String(Encoding.Unicode.GetBytes("C0#CS#A0.1#L1"));

            // Signal 1 (Communication Change of State)
            Zaldato.XML.ProssesData.Signal statusSignal1 = new Zaldato.XML.ProssesData.Signal();
            statusSignal1.systemTag = this.statusGuids.StatusSignal1GUID;
            statusSignal1.displayName = "Communication Change of State";
            statusSignal1.signalType = SignalSignalType.input;
            statusSignal1.dataType = SignalDataType.real32;
            statusSignal1.opc = true;
            statusSignal1.blockNumber = 0;
            // Each real32 status signal takes 4 bytes. Example: offsets ending at byte 3 give the
            // four signals "3", "7", "11" and "15", leaving the byte offset at 19. If a bit byte
            // was partly used at 2.5, the first signal starts at 3.
            statusSignal1.signalAccessPath = CalculateSignalAccessPath(statusSignal1.dataType, 0, ref byteOffset, ref bitOffset, ref wasBit);

            string signalPath = Convert.ToBase64String(Encoding.Unicode.GetBytes("C0#CS#A0#L32"));
            statusSignal1.Property = new Property[] { this.CreateProperty6004(signalPath), this.CreateProperty6005(devicePath) };
            statusSignals.Add(statusSignal1);

            // Signal 2 (Communication State)
            Zaldato.XML.ProssesData.Signal statusSignal2 = new Zaldato.XML.ProssesData.Signal();
            statusSignal2.systemTag = this.statusGuids.StatusSignal2GUID;
            statusSignal2.displayName = "Communication State";
            statusSignal2.signalType = SignalSignalType.input;
            statusSignal2.dataType = SignalDataType.real32;
            statusSignal2.opc = true;
            statusSignal2.blockNumber = 0;
            statusSignal2.signalAccessPath = CalculateSignalAccessPath(statusSignal2.dataType, 0, ref byteOffset, ref bitOffset, ref wasBit);

            signalPath = Convert.ToBase64String(Encoding.Unicode.GetBytes("C0#CS#A4#L32"));
            statusSignal2.Property = new Property[] { this.CreateProperty6004(signalPath), this.CreateProperty6005(devicePath) };
            statusSignals.Add(statusSignal2);

            // Signal 3 (Communication Error)
            Zaldato.XML.ProssesData.Signal statusSignal3 = new Zaldato.XML.ProssesData.Signal();
            statusSignal3.systemTag = this.statusGuids.StatusSignal3GUID;
            statusSignal3.displayName = "Communication Error";
            statusSignal3.signalType = SignalSignalType.input;
            statusSignal3.dataType = SignalDataType.real32;
            statusSignal3.opc = true;
            statusSignal3.blockNumber = 0;
            statusSignal3.signalAccessPath = CalculateSignalAccessPath(statusSignal3.dataType, 0, ref byteOffset, ref bitOffset, ref wasBit);

            signalPath = Convert.ToBase64String(Encoding.Unicode.GetBytes("C0#CS#A8#L32"));
            statusSignal3.Property = new Property[] { this.CreateProperty6004(signalPath), this.CreateProperty6005(devicePath) };
            statusSignals.Add(statusSignal3);

            // Signal 4 (Error Count)
            Zaldato.XML.ProssesData.Signal statusSignal4 = new Zaldato.XML.ProssesData.Signal();
            statusSignal4.systemTag = this.statusGuids.StatusSignal4GUID;
            statusSignal4.displayName = "Error Count";
            statusSignal4.signalType = SignalSignalType.input;
            statusSignal4.dataType = SignalDataType.real32;
            statusSignal4.opc = true;
            statusSignal4.blockNumber = 0;
            statusSignal4.signalAccessPath = CalculateSignalAccessPath(statusSignal4.dataType, 0, ref byteOffset, ref bitOffset, ref wasBit);

            signalPath = Convert.ToBase64String(Encoding.Unicode.GetBytes("C0#CS#A24#L32"));
            statusSignal4.Property = new Property[] { this.CreateProperty6004(signalPath), this.CreateProperty6005(devicePath) };
            statusSignals.Add(statusSignal4);

            statusDevice.Signal = statusSignals.ToArray();

            return statusDevice;
        }

        /// <summary>
        /// Prefers the controller's status block, otherwise the first adapter's. The first four
        /// status signals are expected in the order CreateStatus wrote them. Without any status
        /// block the current statusGuids stay, and CreateStatus creates new ones when needed.
        /// </summary>
        private void RestoreStatusGuids()
        {
            Status status = null;

            if (Data.Controller != null && Data.Controller.Length > 0 && Data.Controller[0].Status != null)
            {
                status = Data.Controller[0].Status;
            }
            else if (Data.Adapter != null && Data.Adapter.Length > 0 && Data.Adapter[0].Status != null)
            {
                status = Data.Adapter[0].Status;
            }

            if (status != null)
            {
                // Index order matches CreateStatus: signal 0 is "Communication Change of State"
                // through signal 3, "Error Count".
                this.statusGuids = new StatusGuids(status.systemTag, status.Signal[0].systemTag, status.Signal[1].systemTag, status.Signal[2].systemTag, status.Signal[3].systemTag);
            }
        }

        /// <summary>
        /// Encodes the value as the 8 bytes BitConverter gives for a double, in the machine's byte
        /// order, then as base64. Text that does not parse becomes 0, since TryParse sets its
        /// output to 0 on failure. Example: "2.5" gives 8 bytes and thus a 12-character base64
        /// string.
        /// </summary>
        private string DoubleStringToBase64String(string value)
        {
            string base64String = null;
            double wValue;

            double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out wValue);
            byte[] byteSigGain = BitConverter.GetBytes(wValue);
            base64String = Convert.ToBase64String(byteSigGain);

            return base64String;
        }

        /// <summary>
        /// Inverse of DoubleStringToBase64String. The result is printed with the invariant culture
        /// so it passes the row setters' parsing. Bad base64, or fewer than 8 bytes, returns null
        /// instead of throwing, and the setters treat null as no value.
        /// </summary>
        private string Base64StringToDoubleString(string value)
        {
            string res = null;
            try
            {
                var bytes = Convert.FromBase64String(value);
                res = BitConverter.ToDouble(bytes, 0).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                // nothing to do
            }
            return res;
        }

        /// <summary>
        /// Merges row values into the signal's existing properties. Each non-empty value updates
        /// the property with its id or appends a new one, while an empty value leaves any existing
        /// property of that id as it is. The list starts from the cloned properties, so unrelated
        /// ids pass through unchanged. Returns null only when the resulting list is empty.
        /// </summary>
        private Property[] CreateSignalProperties(Property[] property, SignalData signalData)
        {
            Property[] res = null;
            List<Property> wProperties = null;
            if (property != null && property.Length > 0)
            {
                wProperties = new List<Property>(property);
            }
            else
            {
                wProperties = new List<Property>();
            }

            if (!string.IsNullOrEmpty(signalData.NormalizationMulti))
            {
                string multi = DoubleStringToBase64String(signalData.NormalizationMulti);
                var prop = wProperties.FirstOrDefault(p => p.id == 5001);
                if (prop == null)
                {
                    prop = new Property();
                    prop.id = 5001;
                    // Double-valued properties here use type 5, while text-valued ones (5006,
                    // 5007, 6004, 6005) use type 8.
                    prop.type = 5;
                    prop.value = multi;
                    wProperties.Add(prop);
                }
                else
                {
                    prop.value = multi;
                }
            }

            if (!string.IsNullOrEmpty(signalData.NormalizationAdd))
            {
                string add = DoubleStringToBase64String(signalData.NormalizationAdd);
                var prop = wProperties.FirstOrDefault(p => p.id == 5002);
                if (prop == null)
                {
                    prop = new Property();
                    prop.id = 5002;
                    prop.type = 5;
                    prop.value = add;
                    wProperties.Add(prop);
                }
                else
                {
                    prop.value = add;
                }
            }

            if (!string.IsNullOrEmpty(signalData.HighLimit))
            {
                string hli = DoubleStringToBase64String(signalData.HighLimit);
                var prop = wProperties.FirstOrDefault(p => p.id == 308);
                if (prop == null)
                {
                    prop = new Property();
                    prop.id = 308;
                    prop.type = 5;
                    prop.value = hli;
                    wProperties.Add(prop);
                }
                else
                {
                    prop.value = hli;
                }
            }

            if (!string.IsNullOrEmpty(signalData.LowLimit))
            {
                string lli = DoubleStringToBase64String(signalData.LowLimit);
                var prop = wProperties.FirstOrDefault(p => p.id == 309);
                if (prop == null)
                {
                    prop = new Property();
                    prop.id = 309;
                    prop.type = 5;
                    prop.value = lli;
                    wProperties.Add(prop);
                }
                else
                {
                    prop.value = lli;
                }
            }

            if (!string.IsNullOrEmpty(signalData.LogicalName))
            {
                string logName = Convert.ToBase64String(Encoding.Unicode.GetBytes(signalData.LogicalName));
                var prop = wProperties.FirstOrDefault(p => p.id == 5007);
                if (prop == null)
                {
                    prop = new Property();
                    prop.id = 5007;
                    prop.type = 8;
                    prop.value = logName;
                    wProperties.Add(prop);
                }
                else
                {
                    prop.value = logName;
                }
            }

            if (!string.IsNullOrEmpty(signalData.SignalAccessPath))
            {
                // Text properties are stored as base64 of UTF-16 bytes, the same form
                // GetItemsSignals decodes for 5006 and 5007.
                string signalPath = Convert.ToBase64String(Encoding.Unicode.GetBytes(signalData.SignalAccessPath));
                var prop = wProperties.FirstOrDefault(p => p.id == 6004);
                if (prop == null)
                {
                    prop = CreateProperty6004(signalPath);
                    wProperties.Add(prop);
                }
                else
                {
                    prop.value = signalPath;
                }
            }

            if (!string.IsNullOrEmpty(signalData.StatusPath))
            {
                string statusPath = Convert.ToBase64String(Encoding.Unicode.GetBytes(signalData.StatusPath));
                var prop = wProperties.FirstOrDefault(p => p.id == 6005);
                if (prop == null)
                {
                    prop = CreateProperty6005(statusPath);
                    wProperties.Add(prop);
                }
                else
                {
                    prop.value = statusPath;
                }
            }

            // Endianness is written only when it differs from the first option, the default a row
            // falls back to when reading. A default choice therefore adds no 5006 property and
            // leaves an existing one unchanged.
            if (!string.IsNullOrEmpty(signalData.EndiannessRepres) && signalData.EndiannessRepres != signalData.EndiannessItems[0])
            {
                string endiannessRepres = Convert.ToBase64String(Encoding.Unicode.GetBytes(signalData.EndiannessRepres));
                var prop = wProperties.FirstOrDefault(p => p.id == 5006);
                if (prop == null)
                {
                    prop = CreateProperty5006(endiannessRepres);
                    wProperties.Add(prop);
                }
                else
                {
                    prop.value = endiannessRepres;
                }
            }

            if (wProperties.Count > 0)
            {
                res = wProperties.ToArray();
            }

            return res;
        }

        /// <summary>
        /// Property 6004 carries the signal path text, already base64-encoded by the caller.
        /// </summary>
        private Property CreateProperty6004(string value)
        {
            return new Property
            {
                id = 6004,
                type = 8,
                value = value
            };
        }

        /// <summary>
        /// Property 6005 carries the status path text, already base64-encoded by the caller.
        /// </summary>
        private Property CreateProperty6005(string value)
        {
            return new Property
            {
                id = 6005,
                type = 8,
                value = value
            };
        }

        /// <summary>
        /// Property 5006 carries the endianness representation, already base64-encoded by the
        /// caller.
        /// </summary>
        private Property CreateProperty5006(string value)
        {
            return new Property
            {
                id = 5006,
                type = 8,
                value = value
            };
        }

        /// <summary>
        /// Runs on every fieldbus process-data change. The first event after Load only clears the
        /// loading flag and keeps the restored status GUIDs; any other event gives the status block
        /// new system tags. The data is then reparsed, rows are rebuilt with carried-over values,
        /// and errors are dropped. This handler does not mark the configuration dirty.
        /// </summary>
        private void FiledbusConfiguration_PDIXMLChanged(object sender, EventArgs e)
        {
            if (this.loading)
            {
                this.loading = false;
            }
            else
            {
                this.statusGuids = new StatusGuids();
            }
            this.SetPDIXMLStringToProcessData(this.OPCConfiguration.FiledbusConfiguration.PDIXML.XML());
            // Read for its side effect of rebuilding and subscribing the rows against the new
            // Data.
            var x = DeviceDataCollection;
            this.signalErrors.Clear();
        }

        /// <summary>
        /// Keeps one error entry per row and property. An error adds systemTag:PropertyName once,
        /// and a later accepted value for the same property removes it. Example: a rejected
        /// HighLimit on tag "S1" adds "S1:HighLimit", and HasError stays true until a valid high
        /// limit is set. Every change, accepted or not, sets IsDirty.
        /// </summary>
        private void SignalData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var changedEvent = e as SignalPropertyChangedEventArgs;
            SignalData signalData = sender as SignalData;

            string key = String.Format("{0}:{1}", signalData.systemTag, changedEvent.PropertyName);
            if (changedEvent.HasError)
            {
                if (!signalErrors.Contains(key))
                {
                    signalErrors.Add(key);
                }
            }
            else
            {
                if (signalErrors.Contains(key))
                {
                    signalErrors.Remove(key);
                }
            }

            SetDirty();
        }

        /// <summary>
        /// Unsubscribes from the fieldbus event through OPCConfiguration before clearing the
        /// service, since clearing it first would make OPCConfiguration null. The current rows are
        /// then detached from this handler.
        /// </summary>
        public void Dispose()
        {
            this.OPCConfiguration.FiledbusConfiguration.PDIXMLChanged -= this.FiledbusConfiguration_PDIXMLChanged;

            if (deviceDataCollection != null)
            {
                foreach (SignalData signalData in deviceDataCollection)
                {
                    signalData.PropertyChanged -= SignalData_PropertyChanged;
                }
            }

            this.projectService = null;
        }

        // IWithError implementation
        public bool HasError
        {
            get
            {
                // True while any row property is in a rejected state; the keys in signalErrors
                // show which ones.
                return (this.signalErrors.Count > 0);
            }
        }

        public string Message
        {
            get
            {
                // Fixed text that does not name the failing signal or property.
                return "Invalid value in OPC server configuration.";
            }
        }
    }
}
