/*
 * Starts the Windows Forms app; when saved server details cannot be read, it shows the server
 * settings dialog, keeps and writes out the host list it returns, then runs the main form, while
 * cancelling the dialog ends the program before any form runs.
 */
using System;
using System.Windows.Forms;

namespace VMMonitor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ServerSettings serverSettings=null;

            if (GeneralUtil.readServerDetails() == false)
            {
                serverSettings = ServerSettings.getInstance();
                serverSettings.enableComponents();
                serverSettings.ShowDialog();

                if( serverSettings.isCancelled()== true)                
                    return;
                
                //get vmHostList
                GeneralUtil.vmHostList = serverSettings.getVMHostList();
                GeneralUtil.writeToFile(GeneralUtil.vmHostList);
            }
            // Reached either when the server details were read or after the dialog supplied a host
            // list and it was written out.
            Form1 form1 = new Form1();
            Application.Run(form1);
        }
    }
}
