using System;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace StormsSoundMind.Code
{
#if WINDOWS || LINUX

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            try
            {
                using (var game = new Game1())
                {
                    game.Run();
                }
            }
            catch (Exception ex)
            {
                if (File.Exists("error.txt"))
                {
                    File.Delete("error.txt");
                }
                using (var wr = File.CreateText("error.txt"))
                {
                    wr.WriteLine(ex.Message);
                    wr.WriteLine(ex.ToString());
                }
                Thread.Sleep(10);
                Process.Start(new ProcessStartInfo("error.txt") { UseShellExecute = true });
            }
        }
    }
#endif
}
