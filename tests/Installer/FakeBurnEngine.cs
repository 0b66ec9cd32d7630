/*
 * Stands in for the Burn engine behind the managed bootstrapper API. It serves and stores string
 * variables using the engine's buffer-size protocol, records Plan actions, counts Apply calls, and
 * throws for every other member. Start uses reflection to build the setup's application and view
 * model around it. Tests then call the application's engine callbacks and read what it asked for
 * through Variables, Plans and Applies.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using GardeVia.Bootstrapper;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldato.Tests.Installer
{
    // Plays the Burn engine: keeps the bundle's string variables and what the application asks of it.
    internal sealed class FakeBurnEngine : IBootstrapperEngine
    {
        /// <summary>
        /// Returned for a variable name that is not in Variables.
        /// </summary>
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        /// <summary>
        /// Returned, together with the needed length, when the caller's buffer is missing or too
        /// small.
        /// </summary>
        private const int E_MOREDATA = unchecked((int)0x800700EA);

        public readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
        public readonly List<LaunchAction> Plans = new List<LaunchAction>();
        public int Applies;

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            string value;
            if (!this.Variables.TryGetValue(wzVariable, out value))
            {
                return E_NOTFOUND;
            }
            if (wzValue == IntPtr.Zero || pcchValue <= value.Length)
            {
                pcchValue = value.Length;
                return E_MOREDATA;
            }
            // Appending "\0" writes the terminator, and Marshal.Copy of a char array writes UTF-16
            // at two bytes per character.
            char[] chars = (value + "\0").ToCharArray();
            Marshal.Copy(chars, 0, wzValue, chars.Length);
            pcchValue = value.Length;
            return 0;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            // Reads the NUL-terminated UTF-16 string the application passes; a later set replaces
            // an earlier one.
            this.Variables[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        /// <summary>
        /// Each Plan call is kept in order, while Apply is only counted.
        /// </summary>
        public void Plan(LaunchAction action) { this.Plans.Add(action); }
        public void Apply(IntPtr hwndParent) { this.Applies++; }
        public void Log(LogLevel level, string wzMessage) { }

        /// <summary>
        /// A call to any of these throws NotSupportedException, so a test that reaches one fails
        /// instead of getting a made-up answer.
        /// </summary>
        public void GetPackageCount(out int pcPackages) { throw new NotSupportedException(); }
        public int GetVariableNumeric(string wzVariable, out long pllValue) { throw new NotSupportedException(); }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { throw new NotSupportedException(); }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotSupportedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotSupportedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }
        public void SetVariableNumeric(string wzVariable, long llValue) { throw new NotSupportedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotSupportedException(); }
        public void CloseSplashScreen() { throw new NotSupportedException(); }
        public void Detect(IntPtr hwndParent) { throw new NotSupportedException(); }
        public int Elevate(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void Quit(int dwExitCode) { throw new NotSupportedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotSupportedException(); }

        // Starts the setup's application as Burn's managed host does: the class the assembly
        // attribute names, given the engine and the command line's action; then the view model
        // that Run() creates. Returns the application as the engine sees it.
        public IBootstrapperApplication Start(LaunchAction action, out MainViewModel viewModel)
        {
            // The assembly that holds MainViewModel carries the attribute naming the application
            // type to create.
            var attribute = (BootstrapperApplicationAttribute)Attribute.GetCustomAttribute(
                typeof(MainViewModel).Assembly, typeof(BootstrapperApplicationAttribute));
            var application = (BootstrapperApplication)Activator.CreateInstance(attribute.BootstrapperApplicationType);
            const BindingFlags internals = BindingFlags.Instance | BindingFlags.NonPublic;
            // Engine has a non-public constructor taking the raw engine interface, so it is built
            // through reflection around this fake.
            object engine = Activator.CreateInstance(typeof(Engine), internals, null, new object[] { this }, null);
            // Engine and Command have non-public setters, which are reached the same way.
            typeof(BootstrapperApplication).GetProperty("Engine").GetSetMethod(true).Invoke(application, new[] { engine });
            // Kept as object so that, if Command is a value type, the field set next changes the
            // same boxed copy that is then passed to the setter.
            object command = new Command();
            typeof(Command).GetField("action", internals).SetValue(command, action);
            typeof(BootstrapperApplication).GetProperty("Command").GetSetMethod(true).Invoke(application, new[] { command });
            // Built directly once Engine and Command are set, so both are in place when the view
            // model's constructor runs.
            viewModel = new MainViewModel(application);
            return (IBootstrapperApplication)application;
        }
    }
}
