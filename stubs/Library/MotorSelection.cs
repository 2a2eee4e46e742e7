// Stand-in for the motor-selection tool, a separate program of the drive's maker that is not
// available here. It only shows a window that says so, so that the Tools menu entry runs.
using System.Drawing;
using System.Windows.Forms;

namespace MotorSelection.Definition.Enum
{
    public enum MotorSelectionToolType
    {
        Digial
    }
}

namespace MotorSelection
{
    using MotorSelection.Definition.Enum;

    public class MotorSelectionForm : Form
    {
        private static MotorSelectionForm _instance;

        public static MotorSelectionForm GetInstance(MotorSelectionToolType type)
        {
            if (_instance == null || _instance.IsDisposed) _instance = new MotorSelectionForm(type);
            return _instance;
        }

        private MotorSelectionForm(MotorSelectionToolType type)
        {
            Text = "Motor selection";
            ClientSize = new Size(420, 120);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = $"Motor selection tool ({type}): stand-in.\nThe real tool is a separate program and is not installed here."
            });
        }
    }
}
