/*
 * A WinForms window that works as a small command prompt: the user types into a rich text box, and
 * on Enter the last line is run through a hidden cmd.exe. Output is shown in white and errors in
 * red. When the window is resized, each child control is scaled in proportion to the layout
 * captured in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Process_Viewer
{
    public class Console : Form
    {
        public Console()
        {
            this.InitializeComponent();
            // The layout is captured only after InitializeComponent, so the designer's sizes and
            // positions become the baseline for every later resize.
            this.initialSizesAndPositions = new Dictionary<Control, ValueTuple<Size, Point>>();
            foreach (Control control in this.Controls)
            {
                this.initialSizesAndPositions[control] = new ValueTuple<Size, Point>(control.Size, control.Location);
            }
            this.initialFormSize = base.ClientSize;
        }

        private void Console_SizeChanged(object sender, EventArgs e)
        {
            // The scale factors below divide by these values, so a zero baseline skips scaling.
            if (this.initialFormSize.Width == 0 || this.initialFormSize.Height == 0)
            {
                return;
            }
            // Example: a client width that grows from 714 to 1428 gives scaleX 2, so a control at
            // X 10 moves to 20 and doubles its width.
            float scaleX = (float)base.ClientSize.Width / (float)this.initialFormSize.Width;
            float scaleY = (float)base.ClientSize.Height / (float)this.initialFormSize.Height;
            foreach (Control control in this.Controls)
            {
                (Size initialSize, Point initialLocation) = this.initialSizesAndPositions[control];
                control.Size = new Size((int)(initialSize.Width * scaleX), (int)(initialSize.Height * scaleY));
                control.Location = new Point((int)(initialLocation.X * scaleX), (int)(initialLocation.Y * scaleY));
            }
        }

        private void richTextBox1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            // KeyUp fires after Enter has added a newline, so the newline is trimmed. Only the last
            // line is the command: the lines above it are the output of the one before.
            string command = this.richTextBox1.Text.TrimEnd(new char[] { '\n', '\r' });
            command = command.Substring(command.LastIndexOf('\n') + 1);
            // The box is cleared, so it only ever shows the latest command and its result.
            this.richTextBox1.Clear();
            Process process = new Process();
            process.StartInfo.FileName = "cmd.exe";
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.StandardOutputEncoding = Encoding.GetEncoding(866);
            process.StartInfo.StandardErrorEncoding = Encoding.GetEncoding(866);
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            // Switching cmd to code page 866 makes its output match the encoding the streams are
            // decoded with.
            process.StandardInput.WriteLine("chcp 866");
            process.StandardInput.Flush();
            process.StandardInput.WriteLine(command);
            // Closing stdin lets cmd reach the end of its input and exit, which ends both output
            // streams.
            process.StandardInput.Close();
            // The error stream is read while the output is: read after it, a command that fills the
            // error pipe would wait for a reader, and the output would never end.
            Task<string> errorRead = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            string error = errorRead.Result;
            process.WaitForExit();
            process.Dispose();
            // Splitting on both CR and LF and dropping empty entries removes blank lines, and the
            // join then skips the first remaining line.
            string[] lines = output.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            output = string.Join(Environment.NewLine, lines, 1, lines.Length - 1);
            // SelectionFont and SelectionColor set before AppendText apply to the text being
            // appended.
            this.richTextBox1.SelectionFont = new Font("Consolas", 10f, FontStyle.Bold);
            this.richTextBox1.SelectionColor = Color.Green;
            this.richTextBox1.AppendText("Команда: " + command + "\n");
            this.richTextBox1.SelectionFont = new Font("Consolas", 10f, FontStyle.Regular);
            this.richTextBox1.SelectionColor = Color.White;
            this.richTextBox1.AppendText(output);
            if (!string.IsNullOrEmpty(error))
            {
                this.richTextBox1.SelectionFont = new Font("Consolas", 10f, FontStyle.Regular);
                this.richTextBox1.SelectionColor = Color.Red;
                this.richTextBox1.AppendText("Ошибка: " + error);
            }
            // The trailing newline puts the next typed command on its own line, so the next Enter
            // reads only that line.
            this.richTextBox1.AppendText("\n");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Console));
            this.richTextBox1 = new RichTextBox();
            base.SuspendLayout();
            this.richTextBox1.BackColor = SystemColors.ControlText;
            this.richTextBox1.BorderStyle = BorderStyle.None;
            this.richTextBox1.Dock = DockStyle.Fill;
            this.richTextBox1.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.richTextBox1.ForeColor = Color.White;
            this.richTextBox1.Location = new Point(0, 0);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new Size(714, 398);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            this.richTextBox1.KeyUp += this.richTextBox1_KeyUp;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlText;
            base.ClientSize = new Size(714, 398);
            base.Controls.Add(this.richTextBox1);
            this.ForeColor = Color.White;
            base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Console";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Коммандная  строка";
            base.SizeChanged += this.Console_SizeChanged;
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Maps each control to the size and location it had at construction.
        /// </summary>
        private Dictionary<Control, ValueTuple<Size, Point>> initialSizesAndPositions;

        /// <summary>
        /// The client size at construction, used as the divisor for both scale factors.
        /// </summary>
        private Size initialFormSize;

        private RichTextBox richTextBox1;

        private ContextMenuStrip contextMenu = new ContextMenuStrip();

        private IContainer components = null;
    }
}
