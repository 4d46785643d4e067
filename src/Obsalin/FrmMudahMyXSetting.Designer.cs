using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmMudahMyXSetting
    {
        private void InitializeComponent()
        {
            UILabel Dash() => new UILabel { Text = "-", Width = 10 };
            UITextBox Seconds() => new UITextBox { Width = 50 };
            Tab1 = new UITabControl { Dock = DockStyle.Fill };
            TabOptions = new TabPage(); TabFilters = new TabPage();
            LblLogin = new UILabel(); LblUsername = new UILabel(); LblPassword = new UILabel(); LblOptions = new UILabel();
            LblInterval = new UILabel(); LblIntervalList = new UILabel(); LblIntervalNextPage = new UILabel(); LblIntervalDetail = new UILabel();
            LblSecond1 = new UILabel(); LblSecond2 = new UILabel(); LblSecond3 = new UILabel(); LblFilterUrls = new UILabel { AutoSize = true };
            LblPhoneFormat = new UILabel { Text = "Phone format" };
            LblFilterPhoneInitial = new UILabel { Text = "Phone initials" };
            FilterPhoneInitialInfo = new UILabel { AutoSize = true };
            LblDash1 = Dash(); LblDash2 = Dash(); LblDash3 = Dash();
            Username = new UITextBox { Width = 200 };
            Password = new UITextBox { Width = 200, PasswordChar = '*' };
            FilterPhoneInitial = new UITextBox { Width = 200 };
            IntervalListMin = Seconds(); IntervalListMax = Seconds(); IntervalNextPageMin = Seconds();
            IntervalNextPageMax = Seconds(); IntervalDetailMin = Seconds(); IntervalDetailMax = Seconds();
            FilterUrls = new UITextBox { Top = 30, Size = new Size(500, 340), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical };
            IsSaveOnlyHasPhone = new UICheckBox { Width = 320 };
            PhoneFormat = new UIComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            PhoneFormat.Items.Add(new AppSettings().PhoneFormat);
            BtnReset = new UISymbolButton { Width = 130 };

            int top = 10;
            void Row(params Control[] controls)
            {
                int x = 10;
                foreach (var c in controls)
                {
                    c.Location = new Point(x, top);
                    x += c.Width + 5;
                    TabOptions.Controls.Add(c);
                }
                top += 30;
            }
            Row(LblLogin); Row(LblUsername, Username); Row(LblPassword, Password);
            Row(LblOptions); Row(IsSaveOnlyHasPhone); Row(LblPhoneFormat, PhoneFormat); Row(LblFilterPhoneInitial, FilterPhoneInitial);
            Row(new UILabel(), FilterPhoneInitialInfo); Row(LblInterval);
            Row(LblIntervalList, IntervalListMin, LblDash1, IntervalListMax, LblSecond1);
            Row(LblIntervalNextPage, IntervalNextPageMin, LblDash2, IntervalNextPageMax, LblSecond2);
            Row(LblIntervalDetail, IntervalDetailMin, LblDash3, IntervalDetailMax, LblSecond3);
            Row(BtnReset);
            TabFilters.Controls.AddRange(new Control[] { LblFilterUrls, FilterUrls });
            Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });
            Controls.Add(Tab1);
            Tab1.BringToFront();
            ClientSize = new Size(540, 480);

            Load += FrmMudahMyXSetting_Load;
            FormClosed += FrmMudahMyXSetting_FormClosed;
            PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
            FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
            IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
            BtnReset.Click += BtnReset_Click;
        }
    }
}
