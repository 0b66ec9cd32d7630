/*
 * Checks shell pieces without opening WPF windows: the CustomLogger's list and change events, the
 * output panel's category and priority filters and counts over that logger, the registrations made
 * by the About and UserManagement modules, and the user-password dialogs. The output panel test
 * wires the logger through a Unity container as ILoggerFacadeData. The password test keeps its
 * Users.xml in a fresh temp folder that it deletes at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Logging;
using Unity;
using Xunit;
using Zaldato.CAL.About;
using Zaldato.CAL.About.Application;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.netOPCConfiguration;
using Zaldato.CAL.Output.Output;
using Zaldato.CAL.UserManagement;
using Zaldato.CAL.UserManagement.ViewModels;

namespace Zaldato.Tests.Shell
{
    public class ShellTests
    {
        /// <summary>
        /// Gives OutputPresentationModel a view to take without creating any WPF control.
        /// </summary>
        private class OutputViewDouble : IOutputView
        {
            public IOutputPresentationModel Model { get; set; }
        }

        [Fact]
        public void Logger_KeepsEntries_HandsOutSnapshots_ClearsAndRaisesItemsChanged()
        {
            var logger = new CustomLogger();
            int changes = 0;
            logger.ItemsChanged += (sender, e) => changes++;

            logger.Log("first", Category.Info, Priority.High);
            // Items hands back an array taken at this moment, so the later Log leaves this
            // one-entry snapshot unchanged.
            LoggerData[] snapshot = logger.Items;
            logger.Log("second", Category.Warn, Priority.Low);

            Assert.Equal(new[] { "first" }, snapshot.Select(d => d.Message));
            Assert.Equal(new[] { "first", "second" }, logger.Items.Select(d => d.Message));
            Assert.Equal(Category.Warn, logger.Items[1].Category);
            logger.Clear();
            Assert.Empty(logger.Items);
            // Three raises: one per Log call and one for Clear.
            Assert.Equal(3, changes);
        }

        [Fact]
        public void OutputPanel_ListsByCategoryAndPriorityFilters_CountsAll_AndClears()
        {
            // As the bootstrapper does: the shell's logger is the ILoggerFacadeData the panel reads.
            var container = new UnityContainer();
            var logger = new CustomLogger();
            // The model gets its logger from this container, so entries logged below reach its
            // Items.
            container.RegisterInstance<ILoggerFacadeData>(logger);
            var model = new OutputPresentationModel(container, new OutputViewDouble(), new EventAggregator());
            var changed = new List<string>();
            model.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            logger.Log("info", Category.Info, Priority.High);
            logger.Log("debug", Category.Debug, Priority.Low);
            logger.Log("warn", Category.Warn, Priority.None);
            logger.Log("exception", Category.Exception, Priority.Medium);

            // Low and None start hidden.
            Assert.Equal(new[] { "info", "exception" }, model.Items.Select(d => d.Message));
            Assert.Contains("Items", changed);

            // Low is switched on and Info off, so "debug" (Low) appears, "info" leaves, "warn"
            // (None) stays hidden and "exception" (Medium) stays.
            model.FilterPriorityLowCommand.Execute(null);
            model.FilterCategoryInfoCommand.Execute(null);
            Assert.Equal(new[] { "debug", "exception" }, model.Items.Select(d => d.Message));

            // The counts ignore the filters.
            Assert.Equal("1 Info", model.ContentToggleButtonCategoryInfo);
            Assert.Equal("1 Low", model.ContentToggleButtonPriorityLow);

            changed.Clear();
            // Clearing empties both the list and the counts and raises Items again.
            model.ClearErrorListCommand.Execute(null);
            Assert.Empty(model.Items);
            Assert.Equal("0 Info", model.ContentToggleButtonCategoryInfo);
            Assert.Contains("Items", changed);
        }

        [Fact]
        public void Modules_RegisterTheAboutBoxAndTheUserManagerTheRibbonResolves()
        {
            var container = new UnityContainer();

            // Only the registrations are checked, so neither AboutBox nor UserManager is built.
            new AboutModule(container).Initialize();
            new UserManagementModule(container).Initialize();

            Assert.Contains(container.Registrations, r => r.RegisteredType == typeof(IAboutBox) && r.MappedToType == typeof(AboutBox));
            Assert.Contains(container.Registrations, r => r.RegisteredType == typeof(IUserManager) && r.MappedToType == typeof(UserManager));
        }

        [Fact]
        public void UserConfig_SetsThePasswordOfTheSelectedLevel_AndOkKeepsItInTheFile()
        {
            // The GUID folder does not exist yet, so File.Exists stays false until OK writes the
            // file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Users.xml");
            string answer = null;
            // The second argument answers a password request for a level; a null answer counts as
            // cancelled.
            var model = new UserConfigViewModel(new UserPasswords(file), level => answer);
            bool closed = false;
            model.CloseWithOK = () => closed = true;

            Assert.Equal("observer operator maintenance planningEngineer administrator", string.Join(" ", model.Users.Select(u => u.Level)));
            model.SelectedUser = model.Users.Single(u => u.Level == UserLevel.maintenance);
            model.SetPasswordCommand.Execute(null);          // cancelled: nothing set
            Assert.False(model.SelectedUser.HasPassword);
            answer = "secret";
            model.SetPasswordCommand.Execute(null);
            Assert.True(model.SelectedUser.HasPassword);
            // Setting a password only changes the model; the file is written on OK.
            Assert.False(File.Exists(file));

            model.OkCommand.Execute(null);

            Assert.True(closed);
            // A new UserPasswords reads the file back, showing the set level was stored and the
            // others were not.
            var saved = new UserPasswords(file);
            Assert.True(saved.HasPassword(UserLevel.maintenance));
            Assert.False(saved.HasPassword(UserLevel.administrator));
            // The stored form does not contain the plain password.
            Assert.DoesNotContain("secret", File.ReadAllText(file));
            Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void ConfigPassword_TakesOnlyANonEmptyPasswordThatIsConfirmed()
        {
            var model = new ConfigPasswordViewModel();
            int closes = 0;
            model.CloseWithOK = () => closes++;

            // An empty password and a mismatched confirmation are both refused; they leave
            // Password null, set Error and do not close.
            Assert.False(model.Accept("", ""));
            Assert.False(model.Accept("abc", "abd"));
            Assert.Null(model.Password);
            Assert.NotNull(model.Error);
            Assert.Equal(0, closes);

            Assert.True(model.Accept("abc", "abc"));
            Assert.Equal("abc", model.Password);
            Assert.Null(model.Error);
            Assert.Equal(1, closes);
        }
    }
}
