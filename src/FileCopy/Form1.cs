using System.Windows.Forms;

namespace FileCopy
{
    /// <summary>
    /// The update window: the list of notes and extracted files above a progress bar.
    /// </summary>
    class Form1 : Form
    {
        public ProgressBar progressBar;
        public ListBox listBox;

        public Form1()
        {
            Text = "FileCopy";
            progressBar = new ProgressBar();
            progressBar.Dock = DockStyle.Bottom;
            listBox = new ListBox();
            listBox.Dock = DockStyle.Fill;
            Controls.Add(listBox);
            Controls.Add(progressBar);
        }
    }
}
