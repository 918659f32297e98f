namespace App
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal static class TextAssigner
    {
        internal static void SetText(Control control, string text) { control.Text = text; }
    }

    internal static class PictureColorSetter
    {
        internal static void ApplyBackgroundColour(PictureBox picture, Color colour) { picture.BackColor = colour; }
    }

    internal static class ColorFactory
    {
        internal static Color FromArgb(int red, int green, int blue) { return Color.FromArgb(red, green, blue); }
    }

    internal static class CheckSetter
    {
        internal static void SetRadioButtonByName(RadioButton button, bool value) { button.Checked = value; }
    }

    internal static class EnabledSetter
    {
        internal static void SetTextBoxActive(TextBox box, bool value) { box.Enabled = value; }
    }

    internal static class ComboSelector
    {
        internal static void SetSelection(ComboBox combo, int index) { combo.SelectedIndex = index; }
    }

    internal static class NumberFormatter
    {
        internal static string ToString(double value) { return value.ToString(); }
    }

    internal static class ComponentDisposer
    {
        internal static void DisposeComponents(IContainer components) { components.Dispose(); }
    }

    internal static class BaseDisposer
    {
        /// <summary>
        /// Runs the base Form.Dispose(bool), not the dialog's override.
        /// </summary>
        internal static void DisposeForm(SettingsDialog form, bool disposing) { form.DisposeBase(disposing); }
    }
}
