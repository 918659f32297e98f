/*
 * The settings form's constructor builds the controls, reads saved options and mirrors them into
 * radio buttons, the method combo and the value box, then sets up tooltips. A single stored value,
 * subdiv, decides both the conic type button and whether the value box can be edited.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    public sealed partial class SettingsDialog : Form
    {
        private string minValue;
        private string maxValue;
        private double resultParam;
        private bool isMetric;
        private Autodesk.Internal.Windows.ControlToolTip conicToolTip;
        private IContainer components;
        private GroupBox conicType;
        private RadioButton conicTypeRectHipe;
        private RadioButton conicTypeEquilatera;
        private GroupBox subdivEdges;
        private RadioButton subdivVertices;
        private RadioButton subdivNone;
        private ComboBox subdivMethod;
        private Label subdivMethodLabel;
        private RadioButton subdivProportion;
        private TextBox subdivValue;
        private Label subdivValueLabel;
        private GroupBox conicUnits;
        private RadioButton engineeringUnit;
        private RadioButton specificStage;
        private RadioButton architectUnit;
        private RadioButton fractionalUnit;
        private RadioButton decimalUnit;
        private RadioButton scientificUnit;
        private PictureBox imagenCuadro;
        private Button cancelButton;
        private Button okButton;
        private Button revertButton;
        private Button helpButton;
        private static Autodesk.Windows.TaskDialogCallback helpRequested;
        public SettingsDialog()
        {
            InitializeComponent();
            this.Text = ResourceLoader.GetString(449);
            imagenCuadro.BackColor = Color.FromArgb(254, 252, 240);
            int subdiv = 0;
            int subdivKind = 0;
            int subdivMethodIndex = 0;
            int unitKind = 0;
            ConfigurationLoader parameters;
            // If opening or any read throws, the later values keep their starting values: 0 for
            // the ints and null for the two strings. That leads to the 0 cases in the switches
            // below.
            try
            {
                parameters = new ConfigurationLoader(ResourceLoader.GetString(1));
                // isMetric is true only when the stored value is 0.
                isMetric = parameters.GetInt(ResourceLoader.GetString(892)) == 0;
                subdiv = parameters.GetInt(ResourceLoader.GetString(905));
                subdivKind = parameters.GetInt(ResourceLoader.GetString(916));
                subdivMethodIndex = parameters.GetInt(ResourceLoader.GetString(925));
                unitKind = parameters.GetInt(ResourceLoader.GetString(936));
                // The defaults 0.25 and 0.75 apply when the keys are absent; ToString uses the
                // current culture, so 0.25 shows as 0,25 where the comma is the decimal separator.
                minValue = parameters.GetDouble(ResourceLoader.GetString(959), 0.25).ToString();
                maxValue = parameters.GetDouble(ResourceLoader.GetString(968), 0.75).ToString();
            }
            catch
            {
            }

            // 0 selects no subdivision and shows the minimum value; 1 selects vertices with a
            // fixed text and a disabled box; any other kind selects proportion and shows the
            // maximum value.
            switch (subdivKind)
            {
                case 0:
                    subdivNone.Checked = true;
                    subdivValueLabel.Text = ResourceLoader.GetString(514);
                    subdivValue.Text = minValue;
                    // The box is enabled only when subdiv is 0; otherwise its Enabled state is not
                    // changed here.
                    if (subdiv == 0)
                        subdivValue.Enabled = true;
                    break;
                case 1:
                    subdivVertices.Checked = true;
                    subdivValueLabel.Text = ResourceLoader.GetString(577);
                    subdivValue.Text = ResourceLoader.GetString(604);
                    subdivValue.Enabled = false;
                    break;
                default:
                    subdivProportion.Checked = true;
                    subdivValueLabel.Text = ResourceLoader.GetString(611);
                    subdivValue.Text = maxValue;
                    if (subdiv == 0) subdivValue.Enabled = true;
                    break;
            }
            // subdivMethodIndex is used directly as the combo index, so it must lie within the item
            // count.
            subdivMethod.SelectedIndex = subdivMethodIndex;
            // Values 0 to 4 each pick one unit button; anything else, including a negative value,
            // picks fractional.
            switch (unitKind)
            {
                case 0:
                    architectUnit.Checked = true;
                    break;
                case 1:
                    specificStage.Checked = true;
                    break;
                case 2:
                    engineeringUnit.Checked = true;
                    break;
                case 3:
                    scientificUnit.Checked = true;
                    break;
                case 4:
                    decimalUnit.Checked = true;
                    break;
                default:
                    fractionalUnit.Checked = true;
                    break;
            }
            // subdiv 0 checks conicTypeRectHipe, and any other value checks conicTypeEquilatera.
            if (subdiv == 0)
                conicTypeRectHipe.Checked = true;
            else
                conicTypeEquilatera.Checked = true;
            conicToolTip = new Autodesk.Internal.Windows.ControlToolTip();
            InitializeToolTips();
        }

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
