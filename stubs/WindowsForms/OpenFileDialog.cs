// Stand-in for the Windows Forms file dialog, which .NET on Linux doesn't have. It asks for the
// file's path on the terminal (standard input) instead of opening a window.
using System;

namespace System.Windows.Forms
{
    public enum DialogResult
    {
        OK,
        Cancel
    }

    public class OpenFileDialog
    {
        public string InitialDirectory { get; set; }
        public bool Multiselect { get; set; }
        public string Title { get; set; }
        public bool RestoreDirectory { get; set; }
        public string Filter { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Reads one line from standard input: the path of the file to open. An empty line or the
        /// end of input cancels.
        /// </summary>
        public DialogResult ShowDialog()
        {
            Console.WriteLine("{0} ({1}), empty to cancel:", Title, Filter);
            string answer = Console.ReadLine();
            if (string.IsNullOrWhiteSpace(answer))
                return DialogResult.Cancel;

            FileName = answer.Trim();
            return DialogResult.OK;
        }
    }
}
