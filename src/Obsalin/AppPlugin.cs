/*
 * Wraps one account as a host plugin: the working form is built first, then handed to the template
 * form, which the host shows, while start, stop and count resets all go to the working form.
 */
using System.Threading.Tasks;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;

        public readonly FrmBakecaIt FrmPlugin;

        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            Account = account;
            FrmPlugin = new FrmBakecaIt(account, frmMenu);
            FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }

        public string Name()
        {
            // The separator comes from Module1.SERT, so only callers in this assembly get it.
            string separator = Module1.SERT("서", 1955971377);
            return Account.Code + separator + Account.Id;
        }

        public FrmTemplate PluginForm()
        {
            return FrmTemplate;
        }

        public void Stop()
        {
            FrmPlugin.Close();
        }

        public void ResetCount()
        {
            FrmPlugin.ResetCount();
        }

        public async Task Start()
        {
            // Start runs synchronously, so the returned task is already complete.
            FrmPlugin.Start();
        }
    }
}
