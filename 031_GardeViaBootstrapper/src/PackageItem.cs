/*
 * Represents one package as a bindable item in a tree of packages, with child items held in Items.
 * Each setter raises PropertyChanged only when the stored value actually changes, so bound views
 * refresh without redundant notifications. The read-only properties IsOptional, IsInstalled,
 * IsUnInstalled and StateName have no setters of their own, so the setters they are computed from
 * also raise change notifications for them. Setting ToBeInstalled pushes the new value down to the
 * direct children, and StateName takes its text from the Resources class.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using GardeVia.Bootstrapper.Properties;

namespace GardeVia.Bootstrapper
{
    public class PackageItem : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// A new item starts selected for installation, mandatory, treated as a real package, and
        /// with its state name visible; every other flag starts false.
        /// </summary>
        private bool toBeInstalled = true;
        private bool isEnabled;
        private bool isMandatory = true;
        private bool isVital;
        private bool isRealPackage = true;
        private PackageItemState state;
        private bool progressBarVisible;
        private double percent;
        private bool stateNameVisible = true;

        #endregion // Fields

        #region Constructor

        // Constructor.
        public PackageItem()
        {
            // Items starts as an empty collection so children can be added at once, but its setter
            // is public and can replace it with null.
            this.Items = new ObservableCollection<PackageItem>();
        }

        #endregion // Constructor

        #region Public properties

        /// <summary>
        /// Child packages whose ToBeInstalled flag follows this item's flag one level deep.
        /// </summary>
        public ObservableCollection<PackageItem> Items { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance will be installed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance will be installed; otherwise, <c>false</c>.
        /// </value>
        public bool ToBeInstalled
        {
            get { return this.toBeInstalled; }
            set
            {
                if (this.toBeInstalled != value)
                {
                    this.toBeInstalled = value;

                    // Needed because the public Items setter may have stored null.
                    if (this.Items != null)
                    {
                        foreach (PackageItem item in this.Items)
                        {
                            // Writes the child's field directly rather than going through its
                            // setter, so only direct children change. For example, setting a
                            // parent to false with child A, whose own child is B, sets A to false
                            // and leaves B unchanged. Each child raises its notification even if
                            // its value was already equal.
                            item.toBeInstalled = this.toBeInstalled;
                            item.OnPropertyChanged("ToBeInstalled");
                        }
                    }

                    // The parent's own notification is raised only after all children have been
                    // updated.
                    this.OnPropertyChanged("ToBeInstalled");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether selecting whether the installation will be installed or uninstalled is enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if selecting whether the installation will be installed or uninstalled is enabled; 
        /// otherwise<c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set
            {
                if (this.isEnabled != value)
                {
                    this.isEnabled = value;
                    this.OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mandatory.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is mandatory; otherwise, <c>false</c>.
        /// </value>
        public bool IsMandatory
        {
            get { return this.isMandatory; }
            set
            {
                if (this.isMandatory != value)
                {
                    this.isMandatory = value;
                    this.OnPropertyChanged("IsMandatory");
                    // IsOptional has no backing field, so its change must be announced here
                    // whenever isMandatory flips.
                    this.OnPropertyChanged("IsOptional");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is optional.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is optional; otherwise, <c>false</c>.
        /// </value>
        public bool IsOptional
        {
            // Always the inverse of IsMandatory; it cannot be set on its own.
            get { return !this.isMandatory; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is vital.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is vital; otherwise, <c>false</c>.
        /// </value>
        public bool IsVital
        {
            get { return this.isVital; }
            set
            {
                if (this.isVital != value)
                {
                    this.isVital = value;
                    this.OnPropertyChanged("IsVital");
                }
            }
        }

        public bool IsRealPackage
        {
            get { return this.isRealPackage; }
            set
            {
                if (this.isRealPackage != value)
                {
                    this.isRealPackage = value;
                    this.OnPropertyChanged("IsRealPackage");
                }
            }
        }

        public bool IsInstalled
        {
            get
            {
                // True only for the Installed state; any other state returns false.
                if (this.state != PackageItemState.Installed)
                {
                    return false;
                }

                return true;
            }
        }

        public bool IsUnInstalled
        {
            get
            {
                // True only for the Uninstalled state.
                if (this.state != PackageItemState.Uninstalled)
                {
                    return false;
                }

                return true;
            }
        }

        public string Name { get; set; }

        public PackageItemState State
        {
            get { return this.state; }
            set
            {
                if (this.state != value)
                {
                    this.state = value;
                    // StateName, IsInstalled and IsUnInstalled are all computed from state, so
                    // each one is announced along with State.
                    this.OnPropertyChanged("State");
                    this.OnPropertyChanged("StateName");
                    this.OnPropertyChanged("IsInstalled");
                    this.OnPropertyChanged("IsUnInstalled");
                }
            }
        }

        public double Percent
        {
            get { return this.percent; }
            set
            {
                // The comparison is exact, so any different double, however small the difference,
                // raises a notification.
                if (this.percent != value)
                {
                    this.percent = value;
                    this.OnPropertyChanged("Percent");
                }
            }
        }

        public bool ProgressBarVisible
        {
            get { return this.progressBarVisible; }
            set
            {
                if (this.progressBarVisible != value)
                {
                    this.progressBarVisible = value;
                    this.OnPropertyChanged("ProgressBarVisible");
                }
            }
        }

        public string StateName
        {
            get
            {
                // Any state other than Installed or Uninstalled yields this empty string.
                string retValue = string.Empty;

                switch (this.State)
                {
                    case PackageItemState.Installed:
                        retValue = Resources.StateInstalled;
                        break;
                    case PackageItemState.Uninstalled:
                        retValue = Resources.StateUninstalled;
                        break;
                    default:
                        break;
                }

                return retValue;
            }
        }

        public bool StateNameVisible
        {
            get { return this.stateNameVisible; }
            set
            {
                if (this.stateNameVisible != value)
                {
                    this.stateNameVisible = value;
                    this.OnPropertyChanged("StateNameVisible");
                }
            }
        }

        #endregion // Public properties

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Virtual so that a derived class can intercept or extend the notifications raised by
        /// every setter here.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised with the property's name, including the names of the computed properties
        /// announced by their source setters.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // INotifyPropertyChanged Members
    }
}
