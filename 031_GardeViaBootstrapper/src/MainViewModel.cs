/*
 * A view model for a WiX managed bootstrapper window: it holds a two-level tree of PackageItem
 * entries, the visibility and enabled flags of the Install, Uninstall and Exit buttons, and the
 * license checkbox state, all published through INotifyPropertyChanged and RelayCommands. Engine
 * events drive it. Package detection marks each item installed or not, and detection completion
 * decides which buttons appear. The Install and Uninstall commands write per-package variables and
 * call Plan; a successful plan triggers Apply, execute events update the items, and apply
 * completion reports the outcome. Texts for the user are queued in a shared list and shown later
 * by a timer. launchAction records the planned action so later handlers can interpret results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using MelraRen;

namespace GardeVia.Bootstrapper
{
    public class MainViewModel: INotifyPropertyChanged
    {
        /// <summary>
        /// Subscribes the engine handlers, builds the package tree and creates the message timer.
        /// The timer is created disabled; it is only started by ShowMessage or by the detect, plan
        /// and apply handlers once messages are queued.
        /// </summary>
        public MainViewModel(BootstrapperApplication bootstrapper)
        {
            IsThinking = false;
            LicenseCheckboxEnabled = true;
            this.Bootstrapper = bootstrapper;
            this.Bootstrapper.DetectPackageComplete += new EventHandler<DetectPackageCompleteEventArgs>(OnDetectPackageComplete);
            this.Bootstrapper.DetectComplete += new EventHandler<DetectCompleteEventArgs>(OnDetectComplete);
            this.Bootstrapper.PlanPackageBegin += new EventHandler<PlanPackageBeginEventArgs>(OnPlanPackageBegin);
            this.Bootstrapper.PlanMsiFeature += new EventHandler<PlanMsiFeatureEventArgs>(OnPlanMsiFeature);
            this.Bootstrapper.PlanComplete += new EventHandler<PlanCompleteEventArgs>(OnPlanComplete);
            this.Bootstrapper.ApplyComplete += new EventHandler<ApplyCompleteEventArgs>(OnApplyComplete);
            this.Bootstrapper.ExecuteProgress += new EventHandler<ExecuteProgressEventArgs>(OnExecuteProgress);
            this.Bootstrapper.ExecutePackageComplete += new EventHandler<ExecutePackageCompleteEventArgs>(OnExecutePackageComplete);

            // The 64-bit flag is set by the mere presence of the variable, whatever its value, and
            // only changes the wording of the "another version exists" message.
            if (bootstrapper.Engine.StringVariables.Contains("VersionNT64"))
            {
                isVersionNT64 = true;
            }
            // The first interval is one second; OnApplyComplete lowers it to 100 ms, and it stays
            // at that value afterwards.
            this.messageTimer = new System.Timers.Timer(1000);
            this.messageTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
            InitializePackages();
        }
        /// <summary>
        /// Top-level items, each of which may have children. FindPackage and DoActionWithPackages
        /// walk only these two levels.
        /// </summary>
        public ObservableCollection<PackageItem> Items { get; set; }
                
        /// <summary>
        /// Starts false and is recomputed by EnableInstallButton, so Install stays disabled until
        /// the license is accepted and a missing package is selected; InstallCommand's can-execute
        /// reads it.
        /// </summary>
        private bool installEnabled = false;
        public bool InstallEnabled
        {
            get
            {
                return installEnabled;
            }
            set
            {
                installEnabled = value;
                this.RaisePropertyChanged("InstallEnabled");
            }
        }
        private bool uninstallEnabled = true;
        public bool UninstallEnabled
        {
            get
            {
                return uninstallEnabled;
            }
            set
            {
                uninstallEnabled = value;
                this.RaisePropertyChanged("UninstallEnabled");
            }
        }
        private bool exitEnabled = true;
        public bool ExitEnabled
        {
            get
            {
                return exitEnabled;
            }
            set
            {
                exitEnabled = value;
                this.RaisePropertyChanged("ExitEnabled");
            }
        }        
        private bool installVisible = true;
        public bool InstallVisible
        {
            get
            {
                return installVisible;
            }
            set
            {
                installVisible = value;
                this.RaisePropertyChanged("InstallVisible");
            }
        }
        private bool uninstallVisible = true;
        public bool UninstallVisible
        {
            get
            {
                return uninstallVisible;
            }
            set
            {
                uninstallVisible = value;
                this.RaisePropertyChanged("UninstallVisible");
            }
        }
        /// <summary>
        /// The setter re-runs EnableInstallButton, so ticking or clearing the license immediately
        /// enables or disables Install.
        /// </summary>
        private bool licenseIsChecked = false;
        public bool LicenseIsChecked
        {
            get
            {
                return licenseIsChecked;
            }
            set
            {
                licenseIsChecked = value;
                this.RaisePropertyChanged("LicenseIsChecked");
                this.EnableInstallButton();
            }
        }
        /// <summary>
        /// Private setter: only this class locks the checkbox, which happens when Install is
        /// hidden, when an action starts, or when a related product is found.
        /// </summary>
        private bool licenseCheckboxEnabled = true;
        public bool LicenseCheckboxEnabled
        {
            get
            {
                return licenseCheckboxEnabled;
            }
            private set
            {
                licenseCheckboxEnabled = value;
                this.RaisePropertyChanged("LicenseCheckboxEnabled");
            }
        }
        /// <summary>
        /// True from the start of planning until a plan failure or apply completion; InstallExecute
        /// ignores further clicks while it is set.
        /// </summary>
        private bool isThinking = false;
        public bool IsThinking
        {
            get
            {
                return isThinking;
            }
            set
            {
                isThinking = value;
                this.RaisePropertyChanged("IsThinking");
            }
        }
        public BootstrapperApplication Bootstrapper
        {
            get;
            private set;
        }

        // Culture properties
        public string SelectPackage
        {
            get
            {
                return Properties.Resources.SelectPackage;
            }
        }
        public string Install
        {
            get
            {
                return Properties.Resources.InstallButtonText;
            }
        }
        public string Uninstall
        {
            get
            {
                return Properties.Resources.UninstallButtonText;
            }
        }
        public string LicenseAgreement
        {
            get
            {
                return Properties.Resources.LicenseAgreementText;
            }
        }
        public string LicenseAgreementAcceptBegin
        {
            get
            {
                return Properties.Resources.LicenseAgreementAcceptBegin;
            }
        }
        public string LicenseAgreementAcceptEnd
        {
            get
            {
                return Properties.Resources.LicenseAgreementAcceptEnd;
            }
        }
        public string Exit
        {
            get
            {
                return Properties.Resources.ExitButtonText;
            }
        }
                

        // 检查是否安装了相关产品
        public bool IsSynconRelatedProductsInstalled()
        {
            // Checks the three upgrade codes in order and stops at the first one that has any
            // related product. On a match, both action buttons are hidden, the license checkbox is
            // locked, and a message naming the first product found is queued. The method returns
            // true if any code matched. The message is only queued; ShowMessage or another path
            // that enables the timer is still needed for it to appear.
            List<string> upgradeCodeList = new List<string>();
            // 相关产品的升级代码
            string upgradeCode = "{CF0B5B3B-4BE5-4CDE-89FA-1C470A82CE4C}";
            upgradeCodeList.Add(upgradeCode);
            upgradeCode = "{5EEB24DE-0909-4D0C-AE1E-7186E0C38CB7}";
            upgradeCodeList.Add(upgradeCode);
            upgradeCode = "{8D451E72-594D-4002-B2F7-FE69DE403BB2}";
            upgradeCodeList.Add(upgradeCode);
            bool typeIsInstalled = false;
            foreach (string uCode in upgradeCodeList)
            {
                List<string> productList = null;
                // productList can be empty even when a product was found, because name lookups
                // that fail are skipped, hence the Count check below.
                typeIsInstalled = this.IsRelatedProductsInstalled(uCode, out productList);
                if (typeIsInstalled)
                {
                    this.InstallVisible = false;
                    this.UninstallVisible = false;
                    this.LicenseCheckboxEnabled = false;
                    if (productList.Count > 0)
                    {
                        string message = string.Format(Properties.Resources.AnotherProductInstalled, productList[0]);
                        this.messages.Add(message);
                    }
                    break;
                }
            }
            return typeIsInstalled;
        }

        // 显示提示信息
        public void ShowMessage()
        {
            // With an empty queue the timer stays off. Otherwise the messages appear when the
            // current interval next elapses, not immediately.
            if (this.messages.Count > 0)
            {
                this.messageTimer.Enabled = true;
            }
        }

        #region Methods of the class: MsiAPI

        // 检测类型产品是否已安装
        private bool IsRelatedProductsInstalled(string upgradeCode, out List<string> productList)
        {
            // Enumerates related products by index, starting at 0, until a call returns anything
            // other than zero, and tries at most 255 indexes. Every enumerated product makes the
            // result true, even when its name cannot be read.
            const uint ERROR_SUCCESS = 0;
            bool isFounded = false;
            productList = new List<string>();
            for (uint index = 0; index < 0xFF; index++)
            {
                // 39 characters hold a braced GUID string (38 characters) plus its terminator.
                StringBuilder sb = new StringBuilder(39);
                uint ret = MsiAPI.MsiEnumRelatedProducts(upgradeCode, 0, index, sb);
                if (ret != ERROR_SUCCESS)
                {
                    break;
                }
                else
                {
                    isFounded = true;
                    // The buffer size is passed by reference as 255 characters; a name lookup that
                    // does not return zero adds nothing to the list.
                    int size = byte.MaxValue;
                    StringBuilder valueBuf = new StringBuilder(size);
                    ret = MsiAPI.MsiGetProductInfo(sb.ToString(), "ProductName", valueBuf, ref size);
                    if (ret == ERROR_SUCCESS)
                    {
                        productList.Add(valueBuf.ToString());
                    }
                }
            }
            return isFounded;
        }

        #endregion

        #region Methods of messages
        /// <summary>
        /// The single queue shared by detection, planning, apply and related-product checks. It is
        /// emptied only by OnTimedEvent.
        /// </summary>
        private List<string> messages = new List<string>();
        /// <summary>
        /// Disables the timer first, so each enabling shows the queue once. It then shows every
        /// queued text in its own OK box, in the order queued, and clears the list.
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            this.messageTimer.Enabled = false;
            foreach (string message in this.messages)
            {
                MessageBox.Show(message, Properties.Resources.WindowTitle, MessageBoxButton.OK);
            }
            this.messages.Clear();
        }
        #endregion

        /// <summary>
        /// With no subscribers nothing happens; otherwise one event is raised carrying the property
        /// name string.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, args);
            }
        }
        /// <summary>
        /// Steps run in this order: items are locked first, the package variables are then written
        /// from the current selection, the busy and button flags are set, and finally Plan is
        /// called, so the variables already hold the selection when planning starts. The action is
        /// Install unless the command line asked for Repair or Modify, in which case that action is
        /// passed on and stored.
        /// </summary>
        private void InstallExecute()
        {
            if (!this.IsThinking)
            {
                this.EnablePackages(false);
                this.ChangePackageFlag();
                this.IsThinking = true;
                this.InstallEnabled = false;
                this.UninstallEnabled = false;
                this.ExitEnabled = false;
                this.LicenseCheckboxEnabled = false;
                LaunchAction action = LaunchAction.Install;
                if (LaunchAction.Repair == this.Bootstrapper.Command.Action ||
                    LaunchAction.Modify == this.Bootstrapper.Command.Action)
                {
                    action = this.Bootstrapper.Command.Action;
                }
                this.Plan(action);
            }
        }
        /// <summary>
        /// Asks for confirmation; on No nothing changes. Unlike install, it does not consult
        /// IsThinking and does not rewrite the package variables before planning.
        /// </summary>
        private void UninstallExecute()
        {
            MessageBoxResult result = MessageBox.Show(Properties.Resources.ConfirmUninstall, Properties.Resources.WindowTitle, MessageBoxButton.YesNo, MessageBoxImage.Information);
            if (result == MessageBoxResult.Yes)
            {
                this.IsThinking = true;
                this.InstallEnabled = false;
                this.UninstallEnabled = false;
                this.ExitEnabled = false;
                this.LicenseCheckboxEnabled = false;
                this.EnablePackages(false);
                this.Plan(LaunchAction.Uninstall);
            }
        }
        /// <summary>
        /// launchAction is stored before Plan is called, so every plan and apply handler that
        /// follows sees the action that was requested.
        /// </summary>
        private void Plan(LaunchAction action)
        {
            this.launchAction = action;
            this.Bootstrapper.Engine.Plan(action);
        }
        /// <summary>
        /// Shutting down the bootstrapper dispatcher ends the UI loop; this happens only after
        /// CanExit agrees.
        /// </summary>
        private void ExitExecute()
        {
            var canExit = this.CanExit();
            if (canExit)
            {
                GardeViaBootstrapperApplication.BootstrapperDispatcher.InvokeShutdown();
            }
        }
        /// <summary>
        /// No confirmation is asked when both Install and Uninstall are hidden, which is the case
        /// after apply, after a plan failure, or when detection found nothing to do. Otherwise a
        /// Yes/No box decides.
        /// </summary>
        private bool CanExit()
        {
            bool canExit = false;

            if (!this.InstallVisible && !this.UninstallVisible)
            {
                canExit = true;
            }
            else
            {
                MessageBoxResult result = MessageBox.Show(Properties.Resources.ConfirmExit, Properties.Resources.WindowTitle, MessageBoxButton.YesNo, MessageBoxImage.Information);
                if (result == MessageBoxResult.Yes)
                {
                    canExit = true;
                }
            }
            return canExit;
        }
        /// <summary>
        /// Applies the same rule when the window is closed directly: the close is cancelled unless
        /// CanExit returns true.
        /// </summary>
        public void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var canExit = this.CanExit();
            if (!canExit)
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Whatever the outcome, this hides both action buttons and re-enables Exit. A failure is
        /// shown immediately in a modal box rather than queued. Success messages are queued for the
        /// timer.
        /// </summary>
        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            this.IsThinking = false;
            bool isInstallOrUninstall = false;
            this.InstallVisible = false;
            this.UninstallVisible = false;
            this.ExitEnabled = true;
            // The outcome is Status, an HRESULT: any negative value counts as failure. (Result is
            // this application's reply to the engine, not the outcome.)
            if (!this.IsStatusOK(e.Status))
            {
                // On failure every item goes back to showing its state name instead of a progress
                // bar.
                this.DoActionWithPackages((item) =>
                {
                    item.StateNameVisible = true;
                    item.ProgressBarVisible = false;
                });
                // Only Install and Uninstall have failure texts; for Modify or Repair the box
                // shows the empty string.
                string errorMessage = string.Empty;
                if (this.launchAction == LaunchAction.Install)
                {
                    errorMessage = Properties.Resources.InstallFailed;
                }
                else if (this.launchAction == LaunchAction.Uninstall)
                {
                    errorMessage = Properties.Resources.UninstallFailed;
                }
                MessageBox.Show(errorMessage, Properties.Resources.WindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else 
            {
                // A successful install with no restart request queues nothing. An uninstall queues
                // a success text. A restart request queues "restart and continue" if a selected
                // real package is still not installed, otherwise "restart and complete".
                if (this.launchAction == LaunchAction.Uninstall)
                {
                    this.messages.Add(Properties.Resources.UninstallSucceeded);
                    isInstallOrUninstall = true;
                }                
                if (this.isRestartRequired)
                {
                    PackageItem item = FindPackage((package) =>
                    {
                        return package.IsRealPackage && package.ToBeInstalled && !package.IsInstalled;
                    });
                    if (item != null) // 安装未完成
                    {
                        this.messages.Add(Properties.Resources.RestartAndContinue);
                    }
                    else // 安装完成
                    {
                        this.messages.Add(Properties.Resources.RestartAndComplete);
                    }
                    isInstallOrUninstall = true;
                }
            }
            // 如果需要重启，或者卸载成功，则启动定时器显示提示信息。
            if (isInstallOrUninstall)
            {
                // A 100 ms interval shows the queued texts almost at once. This value is kept for
                // any later enabling of the timer.
                this.messageTimer.Interval = 100;
                this.messageTimer.Enabled = true;
            }
        }
        /// <summary>
        /// Treats the value as an HRESULT, where only the sign matters: 0 and S_FALSE (1) pass,
        /// while any value with the high bit set, such as E_FAIL, is negative as an int and fails.
        /// </summary>
        private bool IsStatusOK(int hr)
        {
            if (hr < 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Logs the package id and the Result value at verbose level. On a successful Status it
        /// marks the package Installed for install, modify or repair, or Uninstalled for uninstall,
        /// without touching IsEnabled. A failed package keeps whatever state progress gave it.
        /// </summary>
        private void OnExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            string msg = string.Format("{0} : {1}", e.PackageId, e.Result);
            this.Bootstrapper.Engine.Log(LogLevel.Verbose, msg);

            if (this.IsStatusOK(e.Status))
            {
                if (this.launchAction == LaunchAction.Install ||
                    this.launchAction == LaunchAction.Modify ||
                    this.launchAction == LaunchAction.Repair)
                {
                    this.ChangePackageState(packageId: e.PackageId, 
                        changeEnabledFlag: false, 
                        state: PackageItemState.Installed);
                }
                else if (this.launchAction == LaunchAction.Uninstall)
                {
                    this.ChangePackageState(packageId: e.PackageId,
                        changeEnabledFlag: false,
                        state: PackageItemState.Uninstalled);
                }
                
                // Did we get a restart request?
                if (e.Restart != ApplyRestart.None)
                {
                    // Once set, the flag is never cleared, so one restart request from any package
                    // affects the apply summary.
                    this.isRestartRequired = true;
                }
            }
        }
        /// <summary>
        /// Ids that are not in the two-level tree are ignored. Percent is updated on every event,
        /// but the switch from state name to progress bar happens only on the first event for each
        /// item.
        /// </summary>
        private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            PackageItem item = FindPackage((package) =>
            {
                return package.Id == e.PackageId;
            });
            if (item == null)
            {
                return;
            }
            item.Percent = e.ProgressPercentage;
            if (item.State != PackageItemState.InProgress)
            {
                item.State = PackageItemState.InProgress;
                item.StateNameVisible = false;
                item.ProgressBarVisible = true;
            }
        }
        /// <summary>
        /// Maps the engine state by its enum name: "Absent" gives NotInstalled, "Present" gives
        /// Installed, and any other name stays Unknown. Passing true locks installed items and
        /// their children. The Install button is then re-evaluated, because IsInstalled feeds its
        /// rule.
        /// </summary>
        private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            PackageItemState state = PackageItemState.Unknown;
            string packageState = e.State.ToString();
            if (string.Equals(packageState, "Absent", StringComparison.OrdinalIgnoreCase))
            {
                state = PackageItemState.NotInstalled;
            }
            else if (string.Equals(packageState, "Present", StringComparison.OrdinalIgnoreCase))
            {
                state = PackageItemState.Installed;
            }
            this.ChangePackageState(e.PackageId, true, state);
            this.EnableInstallButton();
        }
        /// <summary>
        /// Decides which buttons appear once every package has been detected. Uninstall starts
        /// visible and Install hidden. For a command-line Uninstall, parents with no installed
        /// children are deselected; Modify changes nothing. Any other action is decided by
        /// comparing versions. A nonzero detect Status then overrides everything by hiding both
        /// buttons.
        /// </summary>
        private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            bool showUninstall = true;
            bool showInstall = false;
            string message = string.Empty;
            LaunchAction installAction = this.Bootstrapper.Command.Action;
            if (LaunchAction.Uninstall == installAction || LaunchAction.Modify == installAction)
            {
                if (LaunchAction.Uninstall == installAction)
                {
                    foreach (PackageItem item in this.Items)
                    {
                        // Items without children are left untouched, and a parent is deselected
                        // only when none of its direct children is installed.
                        if (item.Items.Count > 0)
                        {
                            bool hasChildInstalled = false;
                            foreach (PackageItem childItem in item.Items)
                            {
                                if (childItem.IsInstalled)
                                {
                                    hasChildInstalled = true;
                                }
                            }
                            if (!hasChildInstalled)
                            {
                                item.ToBeInstalled = hasChildInstalled;
                            }
                        }
                    }
                }
            }
            else // display UI
            {
                // Fresh install: a Windows version that is too old hides Uninstall (Install is
                // already hidden) and queues the reason. Otherwise Install appears if any selected
                // real package is missing, and Uninstall appears only if some real, non-vital
                // package is installed.
                InstallState installState = this.GetInstallState();
                if (installState == InstallState.NotInstalled)
                {
                    bool isWindowsVersionOK = this.CheckWindowsVersion(out message);
                    if (!isWindowsVersionOK)
                    {
                        showUninstall = false;
                    }
                    else
                    {
                        PackageItem item = this.FindPackage(package =>
                        {
                            return package.IsRealPackage && package.ToBeInstalled && !package.IsInstalled;
                        });
                        if (item != null)
                        {
                            showInstall = true;
                        }
                        item = this.FindPackage(package =>
                        {
                            return package.IsRealPackage && !package.IsVital && package.IsInstalled;
                        });
                        if (item == null) // 没有安装
                        {
                            showUninstall = false;
                        }
                    }
                }
                else if (InstallState.OtherVersion == installState)
                {
                    // A different installed version hides both buttons (Install is still false)
                    // and queues a message whose placeholder depends on the 64-bit flag.
                    showUninstall = false;
                    string productName = Properties.Resources.Software;
                    if (this.isVersionNT64)
                    {
                        productName = Properties.Resources.ProgramAndFunction;
                    }
                    message = string.Format(Properties.Resources.AnotherVersionExists, productName);
                }
                else if (InstallState.SameVersion == installState)
                {
                    // The same version keeps Uninstall visible and shows Install only when a
                    // selected real package is still missing.
                    PackageItem item = this.FindPackage(package =>
                    {
                        return package.IsRealPackage && package.ToBeInstalled && !package.IsInstalled;
                    });
                    if (item != null)
                    {
                        showInstall = true;
                    }
                }
            }

            if (!String.IsNullOrEmpty(message))
            {
                messages.Add(message);
            }
            // The status is formatted into the message as a plain integer.
            if (e.Status != 0)
            {
                showInstall = false;
                showUninstall = false;
                message = string.Format(Properties.Resources.FailedToDetectPackages, e.Status);
                messages.Add(message);
            }

            UninstallVisible = showUninstall;
            // Item selection is unlocked only when Install is shown, and even then items detected
            // as installed stay locked.
            InstallVisible = showInstall;
            // Item selection is allowed exactly when Install is shown (installed items stay locked).
            this.EnablePackages(showInstall);

            // 如果Install按钮不显示，锁定Checkbox
            if (!showInstall)
            {
                this.LicenseCheckboxEnabled = false;
            }
            // show message.
            if (this.messages.Count > 0)
            {
                // This is the first point at which texts queued during detection are shown.
                this.messageTimer.Enabled = true;
            }
        }
        private void OnPlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
        }
        private void OnPlanMsiFeature(object sender, PlanMsiFeatureEventArgs e)
        {
        }
        /// <summary>
        /// A status of zero or above starts Apply with no owner window handle. A negative status
        /// resets the UI the same way OnApplyComplete does. Modify and Repair failures are reported
        /// with the install failure text.
        /// </summary>
        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // Start execute if no errors.
            if (e.Status >= 0)
            {
                this.Bootstrapper.Engine.Apply(IntPtr.Zero);
            }
            else
            {
                this.IsThinking = false;
                this.InstallVisible = false;
                this.UninstallVisible = false;
                this.ExitEnabled = true;
                string errorMessage = string.Empty;
                if (this.launchAction == LaunchAction.Uninstall)
                {
                    errorMessage = Properties.Resources.UninstallFailed;
                }
                else
                {
                    errorMessage = Properties.Resources.InstallFailed;
                }
                // Shown by the message timer, as the detection messages are.
                this.messages.Add(errorMessage);
                this.messageTimer.Enabled = true;
            }
        }

        #region Item changed events
        /// <summary>
        /// Only selection and enabled changes re-run EnableInstallButton; progress, percent and
        /// state changes on items are ignored.
        /// </summary>
        private void OnPackagePropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args != null)
            {
                if (args.PropertyName == "ToBeInstalled" ||
                    args.PropertyName == "IsEnabled")
                {
                    this.EnableInstallButton();
                }
            }
        }
        #endregion

        #region Private methods
        // 改变某一个Item的显示。
        private void ChangePackageState(string packageId, bool changeEnabledFlag, PackageItemState state)
        {
            // An id that is not in the tree does nothing. The state name is always shown and the
            // progress bar hidden. The item and its direct children are locked only when
            // changeEnabledFlag is true and the state is Installed, which is the case for
            // detection and not for execution.
            PackageItem package = this.FindPackage((item) =>
            {
                return item.Id == packageId;
            });
            if (package != null)
            {
                package.State = state;
                package.StateNameVisible = true;
                package.ProgressBarVisible = false;
                if (changeEnabledFlag &&
                    state == PackageItemState.Installed)
                {
                    package.IsEnabled = false;
                    foreach (PackageItem child in package.Items)
                    {
                        child.IsEnabled = false;
                    }
                }
            }
        }
        // 设置所有Items是否可用
        private void EnablePackages(bool enabled)
        {
            // Covers parents and their direct children only. Items detected as installed stay
            // locked.
            this.DoActionWithPackages((item) =>
            {
                // Example: with enabled true, an item already installed still gets false, while a
                // missing item gets true.
                item.IsEnabled = enabled && !item.IsInstalled;
            });
        }
        // 如果至少有一个Item被选中，并且许可协议被接受，则可以安装。否则禁用Install按钮。
        private void EnableInstallButton()
        {
            // Install is enabled only when the license is accepted and at least one real package
            // is selected and not installed, searching two levels. Grouping items, which are not
            // real packages, never count themselves.
            bool itemIsChecked = false;
            if (this.LicenseIsChecked)
            {
                PackageItem item = this.FindPackage((package) =>
                {
                    return package.IsRealPackage 
                        && package.ToBeInstalled
                        && !package.IsInstalled;
                });
                if (item != null)
                {
                    itemIsChecked = true;
                }
            }
            this.InstallEnabled = itemIsChecked;
        }
        /// <summary>
        /// Searches in order: each top-level item is tested before its children, and the search
        /// stops at the first match. Grandchildren are never tested. Returns null when nothing
        /// matches.
        /// </summary>
        private PackageItem FindPackage(Func<PackageItem, bool> func)
        {
            PackageItem item = null;

            foreach (PackageItem package in this.Items)
            {
                if (func.Invoke(package))
                {
                    item = package;
                    break;
                }
                else
                {
                    foreach (PackageItem child in package.Items)
                    {
                        if (func.Invoke(child))
                        {
                            item = child;
                            break;
                        }
                    }
                    if (item != null)
                    {
                        break;
                    }
                }
            }
            return item;
        }
        /// <summary>
        /// Applies the action to each top-level item and then to its direct children, in collection
        /// order.
        /// </summary>
        private void DoActionWithPackages(Action<PackageItem> action)
        {
            foreach (PackageItem package in this.Items)
            {
                action.Invoke(package);
                foreach (PackageItem child in package.Items)
                {
                    action.Invoke(child);
                }
            }
        }
        // 改变Items的ToBeInstalled标志值，用于执行
        private void ChangePackageFlag()
        {
            // For every item whose Id exists as an engine string variable, writes "1" if the item
            // is installed or selected, otherwise "0", and logs the choice. Installed items
            // therefore stay at "1" during install. Items without a matching variable are skipped.
            // An exception on one item is logged and does not stop the others.
            var vars = this.Bootstrapper.Engine.StringVariables;
            Action<PackageItem> action = (item) =>
            {
                try
                {
                    if (vars.Contains(item.Id))
                    {
                        bool bToBeInstalled = false;
                        string resultMessage = string.Empty;
                        if (item.IsInstalled)
                        {
                            bToBeInstalled = true;
                        }
                        else if (item.ToBeInstalled)
                        {
                            bToBeInstalled = true;
                        }
                        if (bToBeInstalled)
                        {
                            this.Bootstrapper.Engine.StringVariables[item.Id] = INSTALL_PACKAGE_YES;
                            resultMessage = string.Format("Set variable [{0}] to 1!", item.Id);
                        }
                        else
                        {
                            this.Bootstrapper.Engine.StringVariables[item.Id] = INSTALL_PACKAGE_NO;
                            resultMessage = string.Format("Set variable [{0}] to 0!", item.Id);
                        }
                        this.Bootstrapper.Engine.Log(LogLevel.Verbose, resultMessage);
                    }
                }
                catch (Exception ex)
                {
                    string failMessage = string.Format("Exception of ChangePackageFlag(): {0}", ex.ToString());
                    this.Bootstrapper.Engine.Log(LogLevel.Error, failMessage);
                }
            };
            this.DoActionWithPackages(action);
        }
        // 判断操作系统版本是否符合要求
        private bool CheckWindowsVersion(out string errorMessage)
        {
            // Reads the two leading digit runs of VersionNT as major and minor, and
            // ServicePackLevel as the service pack. A missing or unmatched value leaves 0. The
            // version is major*100+minor: for example "6.1" gives 601 and passes; "5.1" with SP2
            // gives 501 and asks for SP3; "6.0" with SP1 gives 600 and asks for Vista SP2. A
            // missing VersionNT gives 0, which fails the first check.
            int iMajor = 0;
            int iMinor = 0;
            int iSPLevel = 0;
            var vars = this.Bootstrapper.Engine.StringVariables;
            if (vars.Contains(WINDOWS_VERSION_NT))
            {
                string pattern = @"(?m)^(?'major'\d+).(?'minor'\d+)";
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(this.Bootstrapper.Engine.StringVariables[WINDOWS_VERSION_NT], pattern);
                if (m.Success)
                {
                    System.Text.RegularExpressions.Group major = m.Groups["major"];
                    System.Text.RegularExpressions.Group minor = m.Groups["minor"];
                    if (major != null)
                    {
                        int.TryParse(major.Value, out iMajor);
                    }
                    if (minor != null)
                    {
                        int.TryParse(minor.Value, out iMinor);
                    }
                }
            }
            if (vars.Contains(WINDOWS_SERVICE_PACK_LEVEL))
            {
                // A missing or non-numeric value leaves the level at 0.
                int.TryParse(this.Bootstrapper.Engine.StringVariables[WINDOWS_SERVICE_PACK_LEVEL], out iSPLevel);
            }

            int iVersion = iMajor * 100 + iMinor;
            bool bFlag = false;
            errorMessage = string.Empty;
            if (iVersion < 501) // 5.1 is Windows XP
            {
                errorMessage = Properties.Resources.RequireWindowXP;
            }
            else if (iVersion == 501 && iSPLevel < 3) // Windows XP 
            {
                errorMessage = Properties.Resources.RequireWindowXPSP3;
            }
            else if (iVersion == 600 && iSPLevel < 2) // 6.0 is Windows Vista
            {
                errorMessage = Properties.Resources.RequireWindowVistaSP2;
            }
            else
            {
                bFlag = true;
            }
            return bFlag;
        }      
        /// <summary>
        /// The result of comparing this bundle's version with the installed bundle version.
        /// </summary>
        private enum InstallState // 与已经安装的比较
        {
            NotInstalled, // 没有安装
            SameVersion, // 相同版本
            OtherVersion // 其他版本
        }
        /// <summary>
        /// Returns NotInstalled when no installed-version variable exists. It returns SameVersion
        /// when both versions parse and are equal, and OtherVersion when they differ, including
        /// when the current version variable is absent. Version equality compares each component,
        /// so "1.2" and "1.2.0" count as different. A parse exception is logged and leaves
        /// NotInstalled, because it is thrown before any assignment.
        /// </summary>
        private InstallState GetInstallState()
        {
            var vars = this.Bootstrapper.Engine.StringVariables;
            InstallState installState = InstallState.NotInstalled;
            try
            {
                Version bootstrapperVersion = null;
                if (vars.Contains(BOOTSTRAPPER_VERSION))
                {
                    bootstrapperVersion = new Version(vars[BOOTSTRAPPER_VERSION]);
                }
                else
                {
                    this.Bootstrapper.Engine.Log(LogLevel.Error, "Failed to get current bootstrapper version.");
                }
                if (vars.Contains(INSTALLED_BOOTSTRAPPER_VERSION))
                {
                    Version installedBootstrapperVersion = new Version(vars[INSTALLED_BOOTSTRAPPER_VERSION]);
                    if (installedBootstrapperVersion != null)
                    {
                        if (installedBootstrapperVersion == bootstrapperVersion)
                        {
                            installState = InstallState.SameVersion;
                        }
                        else
                        {
                            installState = InstallState.OtherVersion;
                        }
                    }
                }
            }
            catch (Exception)
            {
                this.Bootstrapper.Engine.Log(LogLevel.Error, "Failed to get current or installed bootstrapper version.");
            }
            return installState;
        }
        
        // 指定要自动安装的Packages
        private void InitializePackages()
        {
            // Builds the fixed tree. A non-real RequiredComponents group holds the two vital
            // framework items, followed by three top-level packages and the BelveVikEC1 group.
            // Every item, parent or child, is subscribed so that selection changes re-evaluate
            // Install. Ids are matched against engine package ids in execute and detect events,
            // and against variable names in ChangePackageFlag.
            PackageItem parent = new PackageItem()
            {
                Id = "RequiredComponents",
                Name = Properties.Resources.RequiredComponents,
                IsRealPackage = false
            };
            parent.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPackagePropertyChanged);
            PackageItem child1 = new PackageItem()
            {
                Id = "Netfx4Full",
                Name = Properties.Resources.PackageNetFramework4,
                IsVital = true
            };
            child1.PropertyChanged += new PropertyChangedEventHandler(OnPackagePropertyChanged);
            PackageItem child2 = new PackageItem()
            {
                Id = "Netfx35sp1",
                IsVital = true,
                Name = Properties.Resources.PackageNetFramework35sp1
            };
            child2.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPackagePropertyChanged);
            PackageItem child3 = new PackageItem()
            {
                Id = "Frame",
                Name = Properties.Resources.PackageFrame
            };
            child3.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPackagePropertyChanged);
            PackageItem child4 = new PackageItem()
            {
                Id = "ProfibusMasterDTM",
                Name = Properties.Resources.PackageProfibusMasterDTM
            };           
            child4.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPackagePropertyChanged);
            PackageItem child5 = new PackageItem()
            {
                Id = "ProfibusGSDTM",
                Name = Properties.Resources.PackageProfibusGSDTM
            };            
            child5.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPackagePropertyChanged);
            PackageItem child6 = new PackageItem()
            {
                Id = "BelveVikEC1",
                IsMandatory = false,
                IsRealPackage = false,
                Name = Properties.Resources.PackageBelveVikEC1
            };
            child6.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPackagePropertyChanged);
            PackageItem child7 = new PackageItem()
            {
                Id = "BelveVikProfibusMasterDTM",
                Name = Properties.Resources.PackageBelveVikProfibusMasterDTM                
            };
            child7.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPackagePropertyChanged);
            PackageItem child8 = new PackageItem()
            {
                Id = "BelveVikProfibusGSDTM",
                Name = Properties.Resources.PackageBelveVikProfibusGSDTM
            };
            child8.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnPackagePropertyChanged);
            child6.Items.Add(child7);
            child6.Items.Add(child8);

            this.Items = new ObservableCollection<PackageItem>();
            // Children are added in this order, so Netfx35sp1 is listed, searched and flagged
            // before Netfx4Full.
            parent.Items.Add(child2);
            parent.Items.Add(child1);
            this.Items.Add(parent);
            this.Items.Add(child3);
            this.Items.Add(child4);
            this.Items.Add(child5);
            // BelveVikEC1 is a top-level grouping with two children, so the tree stays within the
            // two levels that FindPackage walks.
            this.Items.Add(child6);
        }
        #endregion

        #region Commands
        //Install
        private RelayCommand installCommand;
        public RelayCommand InstallCommand
        {
            get
            {
                if (installCommand == null)
                {
                    // Created on first access and reused afterwards. Its can-execute delegate
                    // reads InstallEnabled at call time.
                    installCommand = new RelayCommand(() => this.InstallExecute(), () => this.InstallEnabled);
                }
                return installCommand;
            }
        }
        //Uninstall
        private RelayCommand uninstallCommand;
        public RelayCommand UninstallCommand
        {
            get
            {
                if (uninstallCommand == null)
                {
                    // Its can-execute delegate reads UninstallEnabled, which is cleared as soon as
                    // either action starts.
                    uninstallCommand = new RelayCommand(() => this.UninstallExecute(), () => this.UninstallEnabled);
                }
                return uninstallCommand;
            }
        }
        //Exit
        private RelayCommand exitCommand;
        public RelayCommand ExitCommand
        {
            get
            {
                if (exitCommand == null)
                {
                    // Built without a can-execute delegate; ExitExecute itself decides through
                    // CanExit whether to shut down.
                    exitCommand = new RelayCommand(() => this.ExitExecute());
                }
                return exitCommand;
            }
        }
        #endregion

        #region fields
        public event PropertyChangedEventHandler PropertyChanged;
        private bool isVersionNT64 = false;
        /// <summary>
        /// Latched by any successfully executed package that requests a restart, and read in
        /// OnApplyComplete.
        /// </summary>
        private bool isRestartRequired = false;
        /// <summary>
        /// Stays Unknown until the first Plan call. OnApplyComplete and OnPlanComplete read it to
        /// pick their texts.
        /// </summary>
        private LaunchAction launchAction = LaunchAction.Unknown;
        private System.Timers.Timer messageTimer;

        /// <summary>
        /// The values ChangePackageFlag writes into each package's variable: "1" for install or
        /// keep, "0" otherwise.
        /// </summary>
        private static string INSTALL_PACKAGE_YES = "1";
        private static string INSTALL_PACKAGE_NO = "0";
        /// <summary>
        /// Names of engine variables read by CheckWindowsVersion and GetInstallState; a missing
        /// variable falls back to 0 or NotInstalled.
        /// </summary>
        private static string WINDOWS_VERSION_NT = "VersionNT";
        private static string WINDOWS_SERVICE_PACK_LEVEL = "ServicePackLevel";
        private static string BOOTSTRAPPER_VERSION = "BootstrapperVersion";
        private static string INSTALLED_BOOTSTRAPPER_VERSION = "InstalledBootstrapperVersion";
        #endregion
    }
}
