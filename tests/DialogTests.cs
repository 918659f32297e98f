/*
 * Checks that the settings dialog takes its starting state from the profile entries that
 * Host.Start writes, that a stored value replaces the default text, and that disposing the dialog
 * disposes its component container once. The dialog's controls are private fields, so Field reads
 * them by reflection.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using App;
using Xunit;

public class DialogTests
{
    [Theory]
    [InlineData(0, 0, 0, "subdivNone", "architectUnit", "conicTypeRectHipe", "0.25", true)]
    [InlineData(1, 1, 1, "subdivVertices", "specificStage", "conicTypeEquilatera", "604", false)]
    [InlineData(0, 7, 2, "subdivProportion", "engineeringUnit", "conicTypeRectHipe", "0.75", true)]
    [InlineData(1, 2, 3, "subdivProportion", "scientificUnit", "conicTypeEquilatera", "0.75", true)]
    [InlineData(0, 0, 4, "subdivNone", "decimalUnit", "conicTypeRectHipe", "0.25", true)]
    [InlineData(0, 0, -1, "subdivNone", "fractionalUnit", "conicTypeRectHipe", "0.25", true)]
    public void OpensOnTheSavedSettings(int subdiv, int edges, int units, string edgeButton, string unitButton, string typeButton, string value, bool editable)
    {
        // Only the second, third and fifth entries vary by row. The first parameter picks the type
        // button (0 rect, 1 equilatera). Edges 0 gives subdivNone, 1 gives subdivVertices, and 2
        // and 7 both give subdivProportion. Units 4 and -1 give decimalUnit and fractionalUnit.
        Host.Start("1/892=1", "1/905=" + subdiv, "1/916=" + edges, "1/925=1", "1/936=" + units);
        using (var dialog = new SettingsDialog())
        {
            Assert.True(Field<RadioButton>(dialog, edgeButton).Checked);
            Assert.True(Field<RadioButton>(dialog, unitButton).Checked);
            Assert.True(Field<RadioButton>(dialog, typeButton).Checked);
            Assert.Equal(value, Field<TextBox>(dialog, "subdivValue").Text);
            // Only the subdivVertices row expects the value box to be disabled.
            Assert.Equal(editable, Field<TextBox>(dialog, "subdivValue").Enabled);
            Assert.Equal(1, Field<ComboBox>(dialog, "subdivMethod").SelectedIndex);
        }
    }

    [Fact]
    public void ShowsAStoredValueInsteadOfTheDefault()
    {
        // A row with the same second and third entries expects the default 0.25, so seeing 0.5
        // shows that the stored entry wins.
        Host.Start("1/892=0", "1/905=0", "1/916=0", "1/925=0", "1/936=0", "1/959=0.5");
        using (var dialog = new SettingsDialog())
            Assert.Equal("0.5", Field<TextBox>(dialog, "subdivValue").Text);
    }

    [Fact]
    public void DisposingDisposesItsComponentsOnce()
    {
        Host.Start();
        var dialog = new SettingsDialog();
        var counter = new Counter();
        // The counter goes into the dialog's private container, so a second disposal by any path
        // would show up as 2.
        Field<IContainer>(dialog, "components").Add(counter);
        dialog.Dispose();
        Assert.Equal(1, counter.Disposals);
        Assert.True(dialog.IsDisposed);
    }

    private sealed class Counter : Component
    {
        public int Disposals;
        protected override void Dispose(bool disposing) { Disposals++; base.Dispose(disposing); }
    }

    /// <summary>
    /// GetField with these flags finds only private instance fields declared on the dialog's own
    /// type. It returns null for a wrong name, which then fails at GetValue.
    /// </summary>
    private static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
}
