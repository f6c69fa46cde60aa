using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VMMonitor;
using VMProgressBar;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VMMonitor.Tests
{
    /// <summary>
    /// Host files that the tests write for the stand-in host, a settings file of their own, and
    /// the main window opened as the program opens it.
    /// </summary>
    static class TestHost
    {
        public static readonly String folder = Path.Combine(Path.GetTempPath(), "vmmonitor-tests-" + Guid.NewGuid());

        static TestHost()
        {
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("VIM_STANDIN_HOSTS", folder);
            GeneralUtil.settingsFile = Path.Combine(folder, "settings.xml");
        }

        /// <summary>
        /// Writes a host that accepts root / pw, with the given counters and VMs.
        /// </summary>
        public static void write(String name, String body)
        {
            File.WriteAllText(Path.Combine(folder, name + ".xml"),
                "<host product=\"VMware ESX\" version=\"4.1.0\" user=\"root\" password=\"pw\">" + body + "</host>");
        }

        public static String counter(String name, String values)
        {
            return "<counter name=\"" + name + "\" values=\"" + values + "\"/>";
        }

        public static VMHostDetails details(String name, int port, String user, String password)
        {
            VMHostDetails details = new VMHostDetails();
            details.HostName = name;
            details.PortNumber = port;
            details.UserName = user;
            details.Password = password;
            return details;
        }

        public static WorkerThread worker(String host, int port, String password, List<String> status)
        {
            WorkerThread worker = new WorkerThread();
            worker.setHostDetails(host, port, "root", password);
            worker.showConGUI += delegate { };
            worker.updateStatus += text => status.Add(text);
            return worker;
        }

        /// <summary>
        /// Opens the main window with no host, then enters the hosts in its settings dialog as a
        /// user does, and waits until each shows as a tab.
        /// </summary>
        public static Form1 mainWindow(params String[] hosts)
        {
            GeneralUtil.vmHostList = new Hashtable();
            Form1 form = new Form1();
            form.Show();
            enterHosts(form, hosts);
            pump(() => tables(form).Count == hosts.Length && find<Label>(form, "hostLabel" + hosts.Length).Text.Length > 0);
            return form;
        }

        /// <summary>
        /// Opens the settings dialog from the main window and enters the hosts in it.
        /// </summary>
        public static void enterHosts(Form1 form, params String[] hosts)
        {
            ServerSettings settings = ServerSettings.getInstance();
            EventHandler enter = delegate
            {
                if (!settings.Visible)
                    return;
                settings.BeginInvoke((MethodInvoker)delegate
                {
                    for (int i = 0; i < 2; i++)
                    {
                        find<TextBox>(settings, "hostName" + (i + 1)).Text = i < hosts.Length ? hosts[i] : "";
                        find<TextBox>(settings, "userName" + (i + 1)).Text = "root";
                        find<TextBox>(settings, "password" + (i + 1)).Text = "pw";
                    }
                    ((Button)settings.AcceptButton).PerformClick();
                });
            };
            settings.VisibleChanged += enter;
            form.SettingsClicked(null);
            settings.VisibleChanged -= enter;
        }

        public static Hashtable threads(Form1 form)
        {
            return (Hashtable)typeof(Form1).GetField("threadHash", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Closes the main window and stops its status timer, which would otherwise fire on the
        /// closed window while the tests go on.
        /// </summary>
        public static void close(Form1 form)
        {
            form.Close();
            form.Dispose();
            ((IDisposable)typeof(Form1).GetField("statusChanageTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Dispose();
        }

        public static void pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        public static T find<T>(Control parent, String name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The hosts' tables in the main window, the one in front first.
        /// </summary>
        public static List<TableLayoutPanel> tables(Form1 form)
        {
            return find<Panel>(form, "centerPanel").Controls.OfType<TableLayoutPanel>().ToList();
        }

        public static List<String> texts(Control control)
        {
            return control.Controls.OfType<Label>().Select(label => label.Text).ToList();
        }
    }
}
