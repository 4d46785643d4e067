/*
 * A settings dialog that copies the session's AppSettings into its controls, writes the phone
 * format, the phone-only option and the phone-prefix filter back to Session.Cfg as soon as they
 * change, and commits the login, interval and URL fields only when the form closes with OK. Load
 * fills the controls through SetCfg and only then sets SdhInit, so the change handlers start
 * rebuilding the phone-prefix preview only after loading. SetCfg and FormClosed mirror each other:
 * one formats and decrypts the values, the other parses and encrypts them.
 */
using AngleSharp;
using Newtonsoft.Json;
using Obsalin.Net;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmMudahMyXSetting : Sunny.UI.UIEditForm
    {
        private AppSession Session;
        /// <summary>
        /// Stays false until Load has filled the controls, so change events raised while the form
        /// is being built do not call SetFilterPhoneInitial.
        /// </summary>
        private bool SdhInit;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Sunny.UI.UITabControl Tab1;
        private System.Windows.Forms.TabPage TabOptions;
        private System.Windows.Forms.TabPage TabFilters;
        private Sunny.UI.UITextBox FilterUrls;
        private Sunny.UI.UILabel LblFilterUrls;
        private Sunny.UI.UILabel LblSecond1;
        private Sunny.UI.UITextBox IntervalListMin;
        private Sunny.UI.UILabel LblIntervalList;
        private Sunny.UI.UILabel LblDash1;
        private Sunny.UI.UITextBox IntervalListMax;
        private Sunny.UI.UILabel LblDash2;
        private Sunny.UI.UITextBox IntervalNextPageMax;
        private Sunny.UI.UILabel LblSecond2;
        private Sunny.UI.UITextBox IntervalNextPageMin;
        private Sunny.UI.UILabel LblIntervalNextPage;
        private Sunny.UI.UILabel LblDash3;
        private Sunny.UI.UITextBox IntervalDetailMax;
        private Sunny.UI.UILabel LblSecond3;
        private Sunny.UI.UITextBox IntervalDetailMin;
        private Sunny.UI.UILabel LblIntervalDetail;
        private Sunny.UI.UISymbolButton BtnReset;
        private Sunny.UI.UITextBox Password;
        private Sunny.UI.UILabel LblPassword;
        private Sunny.UI.UITextBox Username;
        private Sunny.UI.UILabel LblUsername;
        private Sunny.UI.UILabel LblLogin;
        private Sunny.UI.UILabel LblInterval;
        private Sunny.UI.UILabel LblOptions;
        private Sunny.UI.UICheckBox IsSaveOnlyHasPhone;
        private Sunny.UI.UILabel FilterPhoneInitialInfo;
        private Sunny.UI.UITextBox FilterPhoneInitial;
        private Sunny.UI.UILabel LblPhoneFormat;
        private Sunny.UI.UILabel LblFilterPhoneInitial;
        private Sunny.UI.UIComboBox PhoneFormat;

        public FrmMudahMyXSetting(AppSession session)
        {
            SdhInit = false;
            InitializeComponent();
            Session = session;

            // Tab pages get the form's own background colour.
            this.TabOptions.BackColor = this.BackColor;
            this.TabFilters.BackColor = this.BackColor;

            // Registers the form in App.TranslateForms and applies the current language once
            // straight away.
            App.TranslateForms.Add(this);
            this.TranslateForm();
        }

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Written to the session immediately, so the new format is kept even if the dialog is
            // later cancelled.
            Session.Cfg.PhoneFormat = PhoneFormat.Text;
            if (SdhInit) SetFilterPhoneInitial();
        }

        private void FrmMudahMyXSetting_Load(object sender, EventArgs e)
        {
            SetCfg(Session.Cfg);
            SdhInit = true;
            SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // Only the controls are reset to a fresh AppSettings. Text fields reach the session
            // only through the OK close handler.
            var cfg = new AppSettings();
            SetCfg(cfg);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            // Like PhoneFormat, this option skips the OK/Cancel step and updates the session on
            // every toggle.
            Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void FrmMudahMyXSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cancel or any other result discards edits to the text fields below. Options already
            // written by the change handlers stay in Session.Cfg.
            if (DialogResult != DialogResult.OK) return;
            var cfg = Session.Cfg;
            // Keeps the old value when the box does not parse as an int. For example, "abc" leaves
            // the setting unchanged, while "7" stores 7.
            int Num(TextBox box, int old) => int.TryParse(box.Text, out var n) ? n : old;
            cfg.Username = Username.Text;
            // An empty box stores an empty password. Anything else is stored only in encrypted
            // form.
            cfg.Password = Password.Text == "" ? "" : Password.Text.EncryptRSA("pw".SERT(1006353081));
            cfg.IntervalListMin = Num(IntervalListMin, cfg.IntervalListMin);
            cfg.IntervalListMax = Num(IntervalListMax, cfg.IntervalListMax);
            cfg.IntervalNextPageMin = Num(IntervalNextPageMin, cfg.IntervalNextPageMin);
            cfg.IntervalNextPageMax = Num(IntervalNextPageMax, cfg.IntervalNextPageMax);
            cfg.IntervalDetailMin = Num(IntervalDetailMin, cfg.IntervalDetailMin);
            cfg.IntervalDetailMax = Num(IntervalDetailMax, cfg.IntervalDetailMax);
            cfg.FilterUrls = FilterUrls.Text;
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            if (SdhInit) SetFilterPhoneInitial();
        }

        public void SetCfg(AppSettings cfg)
        {
            Username.Text = cfg.Username;
            // Cleared first, so a config with no stored password shows a blank box. DecryptRSA is
            // called only when there is something to decrypt.
            Password.Text = "";
            FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact needs an exact match to a list entry. Otherwise it returns -1, which
            // leaves no format selected.
            PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);

            if (!string.IsNullOrEmpty(cfg.Password))
                Password.Text = cfg.Password.DecryptRSA("pw".SERT(1006353081));

            IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;

            IntervalListMin.Text = cfg.IntervalListMin.ToString();
            IntervalListMax.Text = cfg.IntervalListMax.ToString();
            IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            FilterUrls.Text = cfg.FilterUrls;
        }

        public void TranslateForm()
        {
            // Every label text comes from the current CT instance. The title, the options tab and
            // the options label share t.Options, and the three seconds labels share t.Seconds.
            CT t = BaseConfig<CT>.Current;

            this.Text = t.Options;
            TabOptions.Text = t.Options;
            TabFilters.Text = t.Filters;

            LblLogin.Text = t.Login;
            LblUsername.Text = t.Username;
            LblPassword.Text = t.Password;
            LblOptions.Text = t.Options;
            IsSaveOnlyHasPhone.Text = t.IsSaveOnlyHasPhone;
            LblInterval.Text = t.Interval;
            LblIntervalList.Text = t.GetList;
            LblIntervalNextPage.Text = t.NextPage;
            LblIntervalDetail.Text = t.GetDetail;
            LblSecond1.Text = t.Seconds;
            LblSecond2.Text = t.Seconds;
            LblSecond3.Text = t.Seconds;
            LblFilterUrls.Text = t.FilterBlockedUrls;
            BtnReset.Text = t.ResetDefault;
        }

        public void SetFilterPhoneInitial()
        {
            // Default preview text, shown when the format or the filter is empty, or when building
            // the list throws.
            string phone = "✿✢✦✬❬❬".SERT(1316497172);
            try
            {
                // Removes a character from the user's input, then saves the cleaned text to the
                // session straight away.
                FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace("\uDC9C".SERT(2001460411), "");
                Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
                if (!String.IsNullOrEmpty(PhoneFormat.Text) && !String.IsNullOrEmpty(FilterPhoneInitial.Text))
                {
                    // Takes the part of the selected format text between two markers. It becomes
                    // the leading part of every preview entry.
                    var digit = PhoneFormat.Text.GetBetween("睓".SERT(682719099), "\uE8DC".SERT(2083514613));
                    if (!String.IsNullOrEmpty(FilterPhoneInitial.Text))
                    {
                        // One preview entry per separated prefix. For example, two prefixes A and
                        // B give digit+A+suffix and digit+B+suffix, joined into one string.
                        var arr = FilterPhoneInitial.Text.Split("䎹".SERT(387793794), StringSplitOptions.None);
                        var texts = new List<string>();
                        foreach (var ph in arr)
                            texts.Add(digit + ph + "洵洵".SERT(379874637));
                        phone = string.Join("쵝쵑".SERT(1443024241), texts);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged through App.Debug. The preview then keeps whatever
                // value phone had reached.
                App.Debug("൝൫ൺൈ൧ൢൺ൫ർ൞൦ൡൠ൫േൠ൧ൺ൧൯ൢഴമ".SERT(1003949326) +
                   ex.Message
                   , "ꮠꮗꮗꮊꮗ".SERT(462597093)
                   );
            }

            // The label always ends with the translated PhoneInitial text, after a separator.
            FilterPhoneInitialInfo.Text = phone + "\uDD7E\uDD70".SERT(198434128) +
                Sunny.UI.BaseConfig<CT>.Current.PhoneInitial;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only set by designer code. When it is null, only the base class
            // disposes.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
