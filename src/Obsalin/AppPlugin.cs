/*
 * Adapts one account to the host's plugin interface. The constructor builds the working form and
 * wraps it in a template form, and the host's start, stop and reset calls are passed to the
 * working form.
 */
using System;
using System.Threading.Tasks;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;

        public readonly FrmMudahMyX FrmPlugin;

        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            this.Account = account;

            // The working form is created first because the template form is given it when built.
            this.FrmPlugin = new FrmMudahMyX(account, frmMenu);

            this.FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }

        public String Name()
        {
            // The display name is the account code and id joined by a separator string that
            // Module1.SERT produces.
            return this.Account.Code + global::Module1.SERT("\uf3cb", 1307898854) + this.Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return this.FrmTemplate;
        }

        public async Task Start()
        {
            this.FrmPlugin.Start();
        }

        public void Stop()
        {
            // Stopping closes the working form instead of pausing it.
            this.FrmPlugin.Close();
        }

        public void ResetCount()
        {
            this.FrmPlugin.ResetCount();
        }
    }
}
