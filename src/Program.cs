/*
 * Starts the game as a single instance, taking an optional quiz data path from the first argument.
 * Any exception thrown while the game is created, run or disposed is shown in an ErrorDialog.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace QNA
{
    public static class Program
    {
        [STAThread]
        static void Main(string[] argv)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The count includes this process, so two or more means another instance with the same
            // name is running and this one quits.
            if (CountProcesses() >= 2)
                return;

            if (argv != null && argv.Length > 0)
            {
                Game.QuizDataPath = argv[0];
            }



            try
            {
                using (Game game = new Game())
                {
                    game.Run();
                }
            }
            catch (Exception ex)
            {
                new ErrorDialog(ex).ShowDialog();
            }
            
        }


        /// <summary>
        /// Counts running processes whose name matches this one, disposing each Process handle
        /// after use.
        /// </summary>
        static int CountProcesses()
        {
            int cnt = 0;
            string thisName;
            using (Process thisProc = Process.GetCurrentProcess())
            {
                thisName = thisProc.ProcessName;
            }
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    if (p.ProcessName == thisName)
                    {
                        ++cnt;
                    }
                }
                catch (InvalidOperationException)
                {
                    // The process exited after it was listed, so its name can't be read; it isn't counted.
                }
                p.Dispose();
            }
            return cnt;
        }
    }
}
