using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    public sealed partial class SettingsDialog
    {
        /// <summary>
        /// The designer part: every control in its group, laid out in rows; the picture stays blank.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.conicType = new GroupBox();
            this.conicTypeRectHipe = new RadioButton();
            this.conicTypeEquilatera = new RadioButton();
            this.subdivEdges = new GroupBox();
            this.subdivNone = new RadioButton();
            this.subdivVertices = new RadioButton();
            this.subdivProportion = new RadioButton();
            this.subdivMethodLabel = new Label();
            this.subdivMethod = new ComboBox();
            this.subdivValueLabel = new Label();
            this.subdivValue = new TextBox();
            this.conicUnits = new GroupBox();
            this.architectUnit = new RadioButton();
            this.specificStage = new RadioButton();
            this.engineeringUnit = new RadioButton();
            this.scientificUnit = new RadioButton();
            this.decimalUnit = new RadioButton();
            this.fractionalUnit = new RadioButton();
            this.imagenCuadro = new PictureBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.revertButton = new Button();
            this.helpButton = new Button();

            Place(this.conicType, this, "Conic type", 12, 12, 250, 80);
            Place(this.conicTypeRectHipe, this.conicType, "Rectangular hyperbola", 12, 22, 220, 24);
            Place(this.conicTypeEquilatera, this.conicType, "Equilateral", 12, 48, 220, 24);

            Place(this.subdivEdges, this, "Subdivision", 12, 100, 250, 200);
            Place(this.subdivNone, this.subdivEdges, "None", 12, 22, 220, 24);
            Place(this.subdivVertices, this.subdivEdges, "Vertices", 12, 48, 220, 24);
            Place(this.subdivProportion, this.subdivEdges, "Proportion", 12, 74, 220, 24);
            Place(this.subdivMethodLabel, this.subdivEdges, "Method", 12, 106, 80, 20);
            Place(this.subdivMethod, this.subdivEdges, string.Empty, 100, 102, 136, 24);
            this.subdivMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.subdivMethod.Items.AddRange(new object[] { "Equal parameter", "Equal arc length", "Equal angle" });
            Place(this.subdivValueLabel, this.subdivEdges, "Value", 12, 140, 80, 20);
            Place(this.subdivValue, this.subdivEdges, string.Empty, 100, 136, 136, 24);

            Place(this.conicUnits, this, "Units", 274, 12, 250, 184);
            Place(this.architectUnit, this.conicUnits, "Architectural", 12, 22, 220, 24);
            Place(this.specificStage, this.conicUnits, "Specific stage", 12, 48, 220, 24);
            Place(this.engineeringUnit, this.conicUnits, "Engineering", 12, 74, 220, 24);
            Place(this.scientificUnit, this.conicUnits, "Scientific", 12, 100, 220, 24);
            Place(this.decimalUnit, this.conicUnits, "Decimal", 12, 126, 220, 24);
            Place(this.fractionalUnit, this.conicUnits, "Fractional", 12, 152, 220, 24);

            Place(this.imagenCuadro, this, string.Empty, 274, 204, 250, 96);
            this.imagenCuadro.BorderStyle = BorderStyle.FixedSingle;

            Place(this.okButton, this, "OK", 12, 312, 120, 28);
            this.okButton.DialogResult = DialogResult.OK;
            Place(this.cancelButton, this, "Cancel", 142, 312, 120, 28);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            Place(this.revertButton, this, "Revert", 274, 312, 120, 28);
            Place(this.helpButton, this, "Help", 404, 312, 120, 28);

            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(536, 352);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        private static void Place(Control control, Control parent, string text, int x, int y, int width, int height)
        {
            control.Text = text;
            control.SetBounds(x, y, width, height);
            parent.Controls.Add(control);
        }

        /// <summary>
        /// Each control in a group, and each button, shows its own text as its tip.
        /// </summary>
        private void InitializeToolTips()
        {
            foreach (Control group in new Control[] { this.conicType, this.subdivEdges, this.conicUnits })
                foreach (Control control in group.Controls)
                    this.conicToolTip.SetToolTip(control, control.Text);
            foreach (Button button in new[] { this.okButton, this.cancelButton, this.revertButton, this.helpButton })
                this.conicToolTip.SetToolTip(button, button.Text);
        }
    }
}
