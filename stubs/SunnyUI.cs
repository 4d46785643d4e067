/*
 * Stands in for the SunnyUI controls, which no registry here serves: plain Windows Forms controls.
 */
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIEditForm : Form
    {
        public UIEditForm()
        {
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            bar.Controls.Add((Control)(CancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel }));
            bar.Controls.Add((Control)(AcceptButton = new Button { Text = "OK", DialogResult = DialogResult.OK }));
            Controls.Add(bar);
        }
    }

    public class UITabControl : TabControl { }
    /// <summary>
    /// Here a plain TextBox; SunnyUI's UITextBox is a panel holding one, so a cast to TextBox works
    /// only with this stub.
    /// </summary>
    public class UITextBox : TextBox { }
    public class UILabel : Label { }
    public class UISymbolButton : Button { }
    public class UICheckBox : CheckBox { }
    public class UIComboBox : ComboBox { }

    public class BaseConfig<TConfig> where TConfig : new()
    {
        public static TConfig Current { get; } = new TConfig();
    }
}
