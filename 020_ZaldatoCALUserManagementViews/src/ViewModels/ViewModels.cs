using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.UserManagement.ViewModels
{
    /// <summary>
    /// The model of the login window (UserLoginView); the view sets CloseWithOK.
    /// </summary>
    public class UserLoginViewModel
    {
        /// <summary>True on the first start, when the window also asks to confirm the password.</summary>
        public bool FirstStart { get; set; }

        public Action CloseWithOK { get; set; }
    }

    /// <summary>
    /// The model of the window that asks for a new password (ConfigPasswordView); the view sets
    /// CloseWithOK and hands over the two password boxes' text on OK.
    /// </summary>
    public class ConfigPasswordViewModel : NotificationObject
    {
        private string error;

        public Action CloseWithOK { get; set; }

        /// <summary>The accepted password; null until Accept succeeds.</summary>
        public string Password { get; private set; }

        public string Error
        {
            get { return error; }
            private set
            {
                error = value;
                RaisePropertyChanged("Error");
            }
        }

        /// <summary>
        /// Takes the password when it is not empty and the confirmation matches it, then closes
        /// the window with OK; otherwise sets Error.
        /// </summary>
        public bool Accept(string newPassword, string confirmPassword)
        {
            if (string.IsNullOrEmpty(newPassword))
                Error = "Enter a password.";
            else if (newPassword != confirmPassword)
                Error = "The passwords do not match.";
            else
            {
                Password = newPassword;
                Error = null;
                if (CloseWithOK != null)
                    CloseWithOK();
                return true;
            }
            return false;
        }
    }

    /// <summary>A user level and whether a password is set for it.</summary>
    public class UserEntry : NotificationObject
    {
        private bool hasPassword;

        public UserLevel Level { get; set; }

        public bool HasPassword
        {
            get { return hasPassword; }
            set
            {
                hasPassword = value;
                RaisePropertyChanged("HasPassword");
            }
        }
    }

    /// <summary>
    /// The model of the user configuration window (UserConfigView): a row per user level, a new
    /// password for the selected level (asked through askPassword), OK saving the passwords. The
    /// view sets CloseWithOK and Cancel.
    /// </summary>
    public class UserConfigViewModel
    {
        private readonly UserPasswords passwords;
        private readonly Func<UserLevel, string> askPassword;

        /// <param name="askPassword">Asks for a new password of a level; null when the user cancels.</param>
        public UserConfigViewModel(UserPasswords passwords, Func<UserLevel, string> askPassword)
        {
            this.passwords = passwords;
            this.askPassword = askPassword;
            Users = new ObservableCollection<UserEntry>(
                Enum.GetValues(typeof(UserLevel)).Cast<UserLevel>().Where(level => level != UserLevel.noUser)
                    .Select(level => new UserEntry { Level = level, HasPassword = passwords.HasPassword(level) }));
            SetPasswordCommand = new DelegateCommand<object>(parameter => SetPassword());
            OkCommand = new DelegateCommand<object>(parameter => Ok());
        }

        public Action CloseWithOK { get; set; }

        public Action Cancel { get; set; }

        public ObservableCollection<UserEntry> Users { get; private set; }

        public UserEntry SelectedUser { get; set; }

        public ICommand SetPasswordCommand { get; private set; }

        public ICommand OkCommand { get; private set; }

        private void SetPassword()
        {
            if (SelectedUser == null)
                return;
            string password = askPassword(SelectedUser.Level);
            if (password != null)
            {
                passwords.SetPassword(SelectedUser.Level, password);
                SelectedUser.HasPassword = true;
            }
        }

        private void Ok()
        {
            passwords.Save();
            if (CloseWithOK != null)
                CloseWithOK();
        }
    }
}
