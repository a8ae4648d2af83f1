/*
 * Starts the application. The constructor sets up logging, copies user settings over from an
 * earlier install's user.config when the settings ask for an upgrade, and adds a resolver that
 * loads missing assemblies from embedded resources. At startup, crash reporting through a Raven
 * client is turned on only for Windows accounts in a fixed list. That client receives both
 * unhandled exceptions and events published through the Mediator under "GVSentryEvent". The main
 * window is then created, and it is shown only if its pump information view model asks for the
 * GUI.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using GALRAVIO.Log;
using GALRAVIO.Properties;
using GALRAVIO.ViewModels;
using GALRAVIO.Views;
using Newtonsoft.Json;
using SharpRaven;
using SharpRaven.Data;
using GALRAVIO.Helpers;

namespace GALRAVIO
{
    public partial class App : Application
    {
        /// <summary>
        /// Full account names, matched exactly and case-sensitively against the current Windows
        /// identity in App_Startup; only these accounts get crash reporting.
        /// </summary>
        private List<String> names = new List<string> { "ZENROFEN\\jdoe", "ZENROFEN\\asmith", "ZENROFEN\\bjones", "ZENROFEN\\TESTLAB", "ZENROFEN\\cwhite" };

        public App()
        {
            // Set up before the first Logging call below, which the IfLogging checks guard.
            Logging.SetupTracers(true, true);

            if (Logging.IfLogging())
            {
                Logging.Info("App()");
            }

            // Bring over the old settings for a software Upgrade
            if (Settings.Default.UpgradeRequired)
            {
                if (Logging.IfLogging())
                {
                    Logging.Info("App() Settings UpgradeRequired");
                }
                // Runs before the flag is cleared and saved. Save stores whatever UpgradeSettings
                // assigned, even if it stopped early on an exception, and the cleared flag keeps
                // the copy from running again on later starts.
                UpgradeSettings();
                GALRAVIO.Properties.Settings.Default.UpgradeRequired = false;
                GALRAVIO.Properties.Settings.Default.Save();
            }

            // load the assembly from the main resource
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var myAssembly = Assembly.GetExecutingAssembly();
                var name = args.Name.Substring(0, args.Name.IndexOf(',')) + ".dll";

                var res = Array.FindAll(myAssembly.GetManifestResourceNames(), (s) => s.EndsWith(name));
                if (res.Length > 0)
                {
                    var resource = res[0];

                    using (var stream = myAssembly.GetManifestResourceStream(resource))
                    {
                        if (stream == null) return null;
                        var block = new byte[stream.Length];

                        stream.Read(block, 0, block.Length);

                        return Assembly.Load(block);
                    }
                }
                else
                {
                    // Returning null lets the runtime report the load failure as usual.
                    return null;
                }
            };

            // -1 is the Win32 parent-process value, so console output goes to the console that
            // launched the app, if there is one.
            AttachConsole(-1);
        }


        /// <summary>
        /// Copies values from the highest-versioned earlier user.config under the local application
        /// data folder into the current settings. Matching directories are searched at any depth,
        /// and the highest version tag picks one. Its highest version subfolder holds user.config,
        /// and each setting and value pair read from that file goes to the matching writable
        /// property of type bool, string, float or int. Any exception is logged and ends the copy,
        /// and assignments made before it stay in place.
        /// </summary>
        void UpgradeSettings()
        {
            try
            {
                var parentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\GALRAVIO";

                DirectoryInfo dirInfo = new DirectoryInfo(parentDirectory);
                String lastDir = String.Empty;
                String lastVersion = String.Empty;

                // The search is recursive. lastDir ends as the qualifying directory with the highest
                // version digits, compared as numbers (more digits, after leading zeros, is higher).
                foreach (var dir in dirInfo.GetDirectories("InVue_GV148HMI-*", SearchOption.AllDirectories))
                {
                    // find version tagged directory
                    var tagInfo = dir.Name.Split(new Char[] { '_' });
                    // The name needs at least four parts split on '_', and the third part carries
                    // the version. E.g. "InVue_GV148HMI-x_v0120_tag" gives tagInfo[2] = "v0120",
                    // digits "0120", trimmed to "120", which beats an earlier "99" because it has
                    // more digits.
                    if (tagInfo.Length > 3)
                    {
                        // there may be a tag in there, look for the version number
                        String versionString = new string(tagInfo[2].Where(char.IsDigit).ToArray());
                        if (versionString.Length > 0)
                        {
                            versionString = versionString.TrimStart('0');
                            // At equal length an ordinal compare orders digit strings numerically,
                            // e.g. "120" over "119". The >= lets a later directory with the same
                            // version replace an earlier one.
                            if (versionString.Length > lastVersion.Length ||
                                (versionString.Length == lastVersion.Length && String.CompareOrdinal(versionString, lastVersion) >= 0))
                            {
                                lastDir = dir.FullName;
                                lastVersion = versionString;
                            }
                            continue;
                        }
                    }
                }

                if (Logging.IfLogging())
                {
                    Logging.Info("UpgradeSettings() lastDir=" + lastDir );
                }

                // An empty lastDir means no directory qualified, and nothing is copied.
                if (lastDir != String.Empty )
                {
                    DirectoryInfo dirInfo_versionDir = new DirectoryInfo(lastDir);

                    // Folder names that Version.TryParse rejects sort as null, which comes before
                    // every version, so a versioned folder is chosen whenever one exists.
                    string middleDir = String.Empty;

                    // The highest version directory comes last, so middleDir ends as that one.
                    foreach (var dir in dirInfo_versionDir.GetDirectories("*.*").OrderBy(d => Version.TryParse(d.Name, out var v) ? v : null))
                    {
                        if(Logging.IfLogging())
                        {
                            Logging.Info("UpgradeSettings() middleDir=" + dir.FullName ); 
                        }
                        middleDir = dir.FullName;
                    }

                    // A missing or unreadable file throws here and is caught below, before any
                    // setting changes.
                    var lines = System.IO.File.ReadAllLines(middleDir + @"\user.config" );
                    var Name = String.Empty;
                    var value = String.Empty;

                    var delimiters = new [] { '<', '>' };
                    
                    // Two-state scan. While Name is empty the loop looks for a setting line;
                    // otherwise it looks for the value line that follows, and Name is cleared once
                    // a value is read.
                    foreach (var line in lines)
                    {
                        if( Name == String.Empty)
                        {
                            // find the next Name string
                            if (line.Contains("<setting name="))
                            {
                                // get the name
                                var splitLine = line.Split(new Char[] { '"' });
                                // E.g. <setting name="Port" serializeAs="String"> splits on quotes
                                // into five parts, and part 1 is the name "Port".
                                if (splitLine.Length >= 4)
                                {
                                    Name = splitLine[1];
                                }
                            }
                        }
                        else
                        {
                            // look for the corresponding value
                            if (line.Contains("<value>"))
                            {
                                var splitLine = line.Split( delimiters );
                                // E.g. <value>12.5</value> splits on the angle brackets into "",
                                // "value", "12.5", "/value", "", so part 2 is the text.
                                if (splitLine.Length >= 4)
                                {
                                    // The value is stored XML-escaped (&amp; &quot; &lt; ...).
                                    value = System.Net.WebUtility.HtmlDecode(splitLine[2]);

                                    // find the setting that the name matches, add the value
                                    foreach (SettingsProperty Setting in GALRAVIO.Properties.Settings.Default.Properties)
                                    {
                                        // Read-only properties and names with no matching property
                                        // are skipped. Name is still cleared below, so the scan
                                        // moves on.
                                        if (Name == Setting.Name && !Setting.IsReadOnly)
                                        {
                                            if(Setting.PropertyType == typeof(bool))
                                            {
                                                // Only the exact text "True" gives true; anything
                                                // else, "true" included, gives false.
                                                if (value == "True")
                                                {                                                    
                                                    GALRAVIO.Properties.Settings.Default[Setting.Name] = true;
                                                }
                                                else
                                                { 
                                                    GALRAVIO.Properties.Settings.Default[Setting.Name] = false;
                                                }
                                            } else if(Setting.PropertyType == typeof(String))
                                            {
                                                GALRAVIO.Properties.Settings.Default[Setting.Name] = value; 
                                            } else if(Setting.PropertyType == typeof(float))
                                            {
                                                float tempF = 0.0f;
                                                // A value that fails to parse leaves the current
                                                // default in place.
                                                // user.config holds floats in the invariant format.
                                                if (float.TryParse( value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tempF ) == true) {
                                                    // add if it is a float
                                                    GALRAVIO.Properties.Settings.Default[Setting.Name] = tempF;
                                                } 
                                            } else if(Setting.PropertyType == typeof(int))
                                            {
                                                int tempI = 0;
                                                // Parsed with the current culture, unlike the float
                                                // case.
                                                if (int.TryParse( value, out tempI ) == true) {
                                                    // add if it is an int
                                                    GALRAVIO.Properties.Settings.Default[Setting.Name] = tempI;
                                                }
                                            } else
                                            {
                                                // Properties of any other type keep their current
                                                // values.
                                                if(Logging.IfLogging())
                                                {
                                                    Logging.Info("UpgradeSettings() type not handled: " + Name + " " + Setting.PropertyType.ToString() );
                                                }
                                            }

                                            if(Logging.IfLogging())
                                            {
                                                Logging.Info("UpgradeSettings() " + Setting.Name + "=" + value );
                                            }
                                            break;
                                        }
                                    }

                                    // found the match, search again...
                                    Name = String.Empty;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Catches every exception so that a failed copy does not escape the constructor;
                // the caller still clears the upgrade flag afterwards.
                if(Logging.IfLogging())
                {
                    Logging.Info("UpgradeSettings() Exception: " + e.Message.ToString() );
                }
            }
        }
        [DllImport("Kernel32.dll")]
        private static extern bool AttachConsole(int processId);
 
        private void App_Startup(object sender, StartupEventArgs e)
        {
            #region Exception logging w/ Raven

            if (names.Contains(WindowsIdentity.GetCurrent().Name))
            {
                new JsonTextReader(new StringReader("{}"));
                // One client serves both handlers below; the lambdas capture it for the life of
                // the process.
                var client = new RavenClient("https://PUBLIC_KEY@sentry.io/PROJECT_ID");
                AppDomain.CurrentDomain.UnhandledException += (s, eventArgs) =>
                {
                    // ExceptionObject need not be an Exception, and the as cast gives null in that
                    // case.
                    var exception = eventArgs.ExceptionObject as Exception;
                    var sentry = new SentryEvent(exception);
                    client.Capture(sentry);
                };

                // Publish Raven exception events to all subscribers
                Mediator.Register("GVSentryEvent", (arg) =>
                {
                    // The published argument is carried in the Data dictionary of a new exception
                    // under the key "GVSentryEvent", because SentryEvent is built from an
                    // exception.
                    var exception = new Exception();
                    exception.Data.Add("GVSentryEvent", arg);
                    var sentry = new SentryEvent(exception);
                    client.Capture(sentry);
                });
            }
            #endregion

            var mw = new MainWindow();
            // The cast needs the window's DataContext to be a PumpInformationViewModel. When
            // GuiShow is false the window and its view model are still built, but the window is
            // not shown here.
            if (((PumpInformationViewModel)mw.DataContext).GuiShow)
            {
                mw.Show();
            }
        }

    }
}
