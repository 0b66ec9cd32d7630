/*
 * Shows a log store in a view. The log data is resolved from the container, and its entries are
 * filtered by two sets of on/off flags, one keyed by category and one by priority. Counts per
 * category and per priority are exposed as button labels. A toggle command flips one flag and
 * raises a change for Items, while a change in the log data raises changes for Items and all eight
 * labels. The flag tables are filled in the constructor, because every lookup in Items casts an
 * entry to bool and needs all eight keys present.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Zaldato.CAL.Infrastructure.Interface;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Unity;

namespace Zaldato.CAL.Output.Output
{
    public class OutputPresentationModel : IOutputPresentationModel, INotifyPropertyChanged
    {
        #region Ctor

        /// <summary>
        /// Log store resolved from the container. Both Items and the count labels read from it, and
        /// its ItemsChanged event drives the change notifications.
        /// </summary>
        private ILoggerFacadeData _logData;
        /// <summary>
        /// The view gets this instance as its model right after being stored. Then the flag tables
        /// get their default entries, and only then is the log store resolved and subscribed to.
        /// </summary>
        public OutputPresentationModel(IUnityContainer container, IOutputView view, IEventAggregator eventAgg)
        {
            Container = container;
            View = view;
            View.Model = this;
            EventAgg = eventAgg;
            // Hashtable.Add throws on a key that is already present, so these two fills must run
            // only once, here.
            AddFilterCategoryHashtableObjects();
            AddFilterPriorityHashtableObjects();

            _logData = Container.Resolve<ILoggerFacadeData>();
            _logData.ItemsChanged += logData_ItemsChanged;

        }

        /// <summary>
        /// A change in the log store can alter both the filtered list and every count, so all nine
        /// bound properties are announced. The filter flags themselves do not change here.
        /// </summary>
        void logData_ItemsChanged(object sender, System.EventArgs e)
        {
            OnPropertyChanged("Items");
            OnPropertyChanged("ContentToggleButtonCategoryDebug");
            OnPropertyChanged("ContentToggleButtonCategoryException");
            OnPropertyChanged("ContentToggleButtonCategoryInfo");
            OnPropertyChanged("ContentToggleButtonCategoryWarn");
            OnPropertyChanged("ContentToggleButtonPriorityNone");
            OnPropertyChanged("ContentToggleButtonPriorityHigh");
            OnPropertyChanged("ContentToggleButtonPriorityMedium");
            OnPropertyChanged("ContentToggleButtonPriorityLow");
        }

        #endregion

        #region Properties

        public IOutputView View { get; set; }
        IUnityContainer Container { get; set; }
        IEventAggregator EventAgg { get; set; }

        /// <summary>
        /// An entry is kept only when its category flag and its priority flag are both true. With
        /// the defaults, a Warn entry of High priority passes, but a Warn entry of Low priority is
        /// hidden because the Low flag starts false. A new array is built on each read. A missing
        /// key would unbox null and throw a NullReferenceException.
        /// </summary>
        public LoggerData[] Items {
            get {                
                return _logData.Items.Where(data => ((((((bool)FilterCategoryHashtable["Debug"]) && data.Category == Microsoft.Practices.Composite.Logging.Category.Debug) ||
                                         ((bool)FilterCategoryHashtable["Exception"]) && data.Category == Microsoft.Practices.Composite.Logging.Category.Exception) ||
                                        (((bool)FilterCategoryHashtable["Info"])) && data.Category == Microsoft.Practices.Composite.Logging.Category.Info) ||
                                        ((bool)FilterCategoryHashtable["Warn"]) && data.Category == Microsoft.Practices.Composite.Logging.Category.Warn) &&
                                       ((((((bool)FilterPriorityHashtable["High"]) && data.Priority == Microsoft.Practices.Composite.Logging.Priority.High) ||
                                         ((bool)FilterPriorityHashtable["Low"]) && data.Priority == Microsoft.Practices.Composite.Logging.Priority.Low) ||
                                        (((bool)FilterPriorityHashtable["Medium"])) && data.Priority == Microsoft.Practices.Composite.Logging.Priority.Medium) ||
                                        (bool)FilterPriorityHashtable["None"] && data.Priority == Microsoft.Practices.Composite.Logging.Priority.None)).ToArray();
            }
        }

        /// <summary>
        /// Counts every stored entry and ignores the filter flags, so the number stays the same
        /// whether the Debug toggle is on or off. For example, three Debug entries give "3 Debug".
        /// </summary>
        public string ContentToggleButtonCategoryDebug
        {
            get { return _logData.Items.Count(data => data.Category == Microsoft.Practices.Composite.Logging.Category.Debug).ToString() + " Debug"; }
        }

        public string ContentToggleButtonCategoryException
        {
            get { return _logData.Items.Count(data => data.Category == Microsoft.Practices.Composite.Logging.Category.Exception).ToString() + " Exception"; }
        }

        public string ContentToggleButtonCategoryInfo
        {
            get { return _logData.Items.Count(data => data.Category == Microsoft.Practices.Composite.Logging.Category.Info).ToString() + " Info"; }
        }

        public string ContentToggleButtonCategoryWarn
        {
            get { return _logData.Items.Count(data => data.Category == Microsoft.Practices.Composite.Logging.Category.Warn).ToString() + " Warn"; }
        }

        /// <summary>
        /// Works like the category labels: it counts every stored entry of this priority,
        /// regardless of the filters.
        /// </summary>
        public string ContentToggleButtonPriorityHigh
        {
            get { return _logData.Items.Count(data => data.Priority == Microsoft.Practices.Composite.Logging.Priority.High).ToString() + " High"; }
        }

        public string ContentToggleButtonPriorityLow
        {
            get { return _logData.Items.Count(data => data.Priority == Microsoft.Practices.Composite.Logging.Priority.Low).ToString() + " Low"; }
        }

        public string ContentToggleButtonPriorityMedium
        {
            get { return _logData.Items.Count(data => data.Priority == Microsoft.Practices.Composite.Logging.Priority.Medium).ToString() + " Medium"; }
        }

        public string ContentToggleButtonPriorityNone
        {
            get { return _logData.Items.Count(data => data.Priority == Microsoft.Practices.Composite.Logging.Priority.None).ToString() + " None"; }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers attached, this does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        #endregion

        #region ICommands

        /// <summary>
        /// Each command is created on first read and cached, so bindings get the same instance on
        /// every read.
        /// </summary>
        private DelegateCommand<object> _clearErrorListCommand;
        public ICommand ClearErrorListCommand
        {
            get
            {
                if (_clearErrorListCommand == null)
                {
                    _clearErrorListCommand = new DelegateCommand<object>(ClearErrorList);
                }
                return _clearErrorListCommand;
            }
        }
        /// <summary>
        /// Empties the log store. This method raises no change itself, so the view refreshes only
        /// if the store raises ItemsChanged.
        /// </summary>
        private void ClearErrorList(object parameter)
        {
            _logData.Clear();
        }

        private DelegateCommand<object> _filterCategoryDebugCommand;
        public ICommand FilterCategoryDebugCommand
        {
            get
            {
                if (_filterCategoryDebugCommand == null)
                {
                    _filterCategoryDebugCommand = new DelegateCommand<object>(FilterCategoryDebug);
                }
                return _filterCategoryDebugCommand;
            }
        }
        /// <summary>
        /// Inverts the Debug flag and announces only Items, since the count labels do not depend on
        /// the flags.
        /// </summary>
        private void FilterCategoryDebug(object parameter)
        {
            FilterCategoryHashtable["Debug"] = !(bool)FilterCategoryHashtable["Debug"];
            OnPropertyChanged("Items");
        }

        private DelegateCommand<object> _filterCategoryExceptionCommand;
        public ICommand FilterCategoryExceptionCommand
        {
            get
            {
                if (_filterCategoryExceptionCommand == null)
                {
                    _filterCategoryExceptionCommand = new DelegateCommand<object>(FilterCategoryException);
                }
                return _filterCategoryExceptionCommand;
            }
        }
        private void FilterCategoryException(object parameter)
        {
            FilterCategoryHashtable["Exception"] = !(bool)FilterCategoryHashtable["Exception"];
            OnPropertyChanged("Items");
        }

        private DelegateCommand<object> _filterCategoryInfoCommand;
        public ICommand FilterCategoryInfoCommand
        {
            get
            {
                if (_filterCategoryInfoCommand == null)
                {
                    _filterCategoryInfoCommand = new DelegateCommand<object>(FilterCategoryInfo);
                }
                return _filterCategoryInfoCommand;
            }
        }
        private void FilterCategoryInfo(object parameter)
        {
            FilterCategoryHashtable["Info"] = !(bool)FilterCategoryHashtable["Info"];
            OnPropertyChanged("Items");
        }

        private DelegateCommand<object> _filterCategoryWarnCommand;
        public ICommand FilterCategoryWarnCommand
        {
            get
            {
                if (_filterCategoryWarnCommand == null)
                {
                    _filterCategoryWarnCommand = new DelegateCommand<object>(FilterCategoryWarn);
                }
                return _filterCategoryWarnCommand;
            }
        }
        private void FilterCategoryWarn(object parameter)
        {
            FilterCategoryHashtable["Warn"] = !(bool)FilterCategoryHashtable["Warn"];
            OnPropertyChanged("Items");
        }

        private DelegateCommand<object> _filterPriorityNoneCommand;
        public ICommand FilterPriorityNoneCommand
        {
            get
            {
                if (_filterPriorityNoneCommand == null)
                {
                    _filterPriorityNoneCommand = new DelegateCommand<object>(FilterPriorityNone);
                }
                return _filterPriorityNoneCommand;
            }
        }
        /// <summary>
        /// Works like the category toggles: one flag is inverted and Items is re-read by the
        /// bindings.
        /// </summary>
        private void FilterPriorityNone(object parameter)
        {
            FilterPriorityHashtable["None"] = !(bool)FilterPriorityHashtable["None"];
            OnPropertyChanged("Items");
        }

        private DelegateCommand<object> _filterPriorityHighCommand;
        public ICommand FilterPriorityHighCommand
        {
            get
            {
                if (_filterPriorityHighCommand == null)
                {
                    _filterPriorityHighCommand = new DelegateCommand<object>(FilterPriorityHigh);
                }
                return _filterPriorityHighCommand;
            }
        }
        private void FilterPriorityHigh(object parameter)
        {
            FilterPriorityHashtable["High"] = !(bool)FilterPriorityHashtable["High"];
            OnPropertyChanged("Items");
        }

        private DelegateCommand<object> _filterPriorityMediumCommand;
        public ICommand FilterPriorityMediumCommand
        {
            get
            {
                if (_filterPriorityMediumCommand == null)
                {
                    _filterPriorityMediumCommand = new DelegateCommand<object>(FilterPriorityMedium);
                }
                return _filterPriorityMediumCommand;
            }
        }
        private void FilterPriorityMedium(object parameter)
        {
            FilterPriorityHashtable["Medium"] = !(bool)FilterPriorityHashtable["Medium"];
            OnPropertyChanged("Items");
        }

        private DelegateCommand<object> _filterPriorityLowCommand;
        public ICommand FilterPriorityLowCommand
        {
            get
            {
                if (_filterPriorityLowCommand == null)
                {
                    _filterPriorityLowCommand = new DelegateCommand<object>(FilterPriorityLow);
                }
                return _filterPriorityLowCommand;
            }
        }
        private void FilterPriorityLow(object parameter)
        {
            FilterPriorityHashtable["Low"] = !(bool)FilterPriorityHashtable["Low"];
            OnPropertyChanged("Items");
        }

        #endregion

        #region Methods 
        /// <summary>
        /// All four categories start enabled.
        /// </summary>
        private void AddFilterCategoryHashtableObjects()
        {
            FilterCategoryHashtable.Add("Debug", true);
            FilterCategoryHashtable.Add("Exception", true);
            FilterCategoryHashtable.Add("Info", true);
            FilterCategoryHashtable.Add("Warn", true);
        }

        /// <summary>
        /// High and Medium start enabled, while Low and None start disabled. Entries of those two
        /// priorities stay hidden until their toggles are used.
        /// </summary>
        private void AddFilterPriorityHashtableObjects()
        {
            FilterPriorityHashtable.Add("High", true);
            FilterPriorityHashtable.Add("Low", false);
            FilterPriorityHashtable.Add("Medium", true);
            FilterPriorityHashtable.Add("None", false);
        } 
        #endregion

        #region Fields
        /// <summary>
        /// Maps filter names to boxed bools. The keys must match exactly the strings used in Items
        /// and in the toggle methods.
        /// </summary>
        Hashtable FilterCategoryHashtable = new System.Collections.Hashtable();
        Hashtable FilterPriorityHashtable = new System.Collections.Hashtable();
        #endregion
    }
}
