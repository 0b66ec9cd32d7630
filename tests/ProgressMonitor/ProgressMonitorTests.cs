/*
 * Exercises two monitors from the ProgressMonitor assembly, reaching their types by full name
 * through the assembly that holds ProgressMonitorModule. RecordingLogger keeps each log call as
 * one "category priority: message" string, so the first test can compare the null monitor's whole
 * log at once. The second test calls the download view model's non-public HandleProgressBar
 * through reflection and reads back its BusyText and Error properties.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Composite.Logging;
using Xunit;
using Zaldato.CAL.Infrastructure;
using Zaldato.Interfaces;

namespace Zaldato.Tests.Base.ProgressMonitor
{
    public class ProgressMonitorTests
    {
        const string Monitors = "Zaldato.CAL.ProgressMonitor.Monitors.";

        class RecordingLogger : ILoggerFacade
        {
            public readonly List<string> Lines = new List<string>();
            public void Log(string message, Category category, Priority priority) { Lines.Add(category + " " + priority + ": " + message); }
        }

        /// <summary>
        /// Passing true makes GetType throw for a wrong name instead of returning null, so a
        /// renamed type fails here; Activator then picks the constructor that fits args, such as
        /// the logger for NullProgressMonitor.
        /// </summary>
        static object Create(string type, params object[] args)
        {
            var t = typeof(Zaldato.CAL.ProgressMonitor.ProgressMonitorModule).Assembly.GetType(Monitors + type, true);
            return Activator.CreateInstance(t, args);
        }

        [Fact]
        public void NullProgressMonitorLogsEachStep()
        {
            var log = new RecordingLogger();
            var monitor = (INullProgressMonitor)Create("ProgressBarMonitor.NullProgressMonitor", log);

            monitor.BeginTask("Save", 2);
            // A second BeginTask before Done writes nothing and keeps "Save" and total 2, as the
            // expected lines show.
            monitor.BeginTask("Ignored", 9);
            // SubTask is logged as a Worked line with 0 worked so far.
            monitor.SubTask("Files");
            monitor.Worked(1);
            monitor.Done();

            Assert.Equal(new[] {
                "Debug Low: BeginTask: Save (Total Work:2)",
                "Debug Low: Worked: Save with the SubTask Files (Worked 0 from Total Work 2)",
                "Debug Low: Worked: Save (Worked 1 from Total Work 2)",
                "Debug Low: Done: Save (Total Work:2)" }, log.Lines);
        }

        [Fact]
        public void DownloadDialogTextShowsThisEventsPercentage()
        {
            // The view model's own WPF calls (dispatcher, MessageBox) don't run under Mono: drive its text handling directly.
            var model = Create("DownloadProgressMonitor.DownloadProgressMonitorViewModel");
            // HandleProgressBar is a non-public instance method, so both binding flags are needed
            // to find it.
            var handle = model.GetType().GetMethod("HandleProgressBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Func<string> text = () => (string)model.GetType().GetProperty("BusyText").GetValue(model);

            handle.Invoke(model, new object[] { new DownloadEventArgs(0, 4, "Copy (", 0, 0) });
            Assert.Equal("Copy (0%)", text());
            // 3 of 4 is 75%; the code 5 and the text from the "(" on go into Error instead.
            handle.Invoke(model, new object[] { new DownloadEventArgs(3, 4, "Copy (disk full", 5, 0) });
            Assert.Equal("Copy (75%)", text());
            Assert.Equal("Error: 5 (disk full", model.GetType().GetProperty("Error").GetValue(model));
        }
    }
}
