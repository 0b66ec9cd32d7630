/*
 * Opens the user configuration dialog over the main window. Each call loads a fresh password store
 * from the default file. AskPassword is passed as the callback that prompts for one level's new
 * password.
 */
using System.Windows;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.UserManagement.ViewModels;
using Zaldato.CAL.UserManagement.Views;

namespace Zaldato.CAL.UserManagement
{
    /// <summary>
    /// Opens the user configuration: a password per user level, kept in UserPasswords.DefaultFilePath.
    /// </summary>
    public class UserManager : IUserManager
    {
        public void ConfigUsers()
        {
            var model = new UserConfigViewModel(new UserPasswords(UserPasswords.DefaultFilePath), AskPassword);
            var view = new UserConfigView { DataContext = model, Owner = Application.Current.MainWindow };
            view.ShowDialog();
        }

        private static string AskPassword(UserLevel level)
        {
            var model = new ConfigPasswordViewModel();
            var view = new ConfigPasswordView { DataContext = model, Title = string.Format("Password of {0}", level), Owner = Application.Current.MainWindow };
            // Returns null unless the dialog returned true; the configuration model treats null as
            // a cancel and leaves the level unchanged.
            return view.ShowDialog() == true ? model.Password : null;
        }
    }
}
