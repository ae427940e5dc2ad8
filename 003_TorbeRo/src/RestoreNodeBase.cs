using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan.VM;

/// <summary>
/// A node of the VM restore host picker whose children are loaded in the background (LoadChildren): OnDoWork on a
/// worker thread, then OnRunWorkerCompleted on the UI thread once the loader node is gone. It keeps the plan's
/// machines that its children have not matched yet.
/// </summary>
public abstract class RestoreNodeBase : RestoreStateBase
{
    protected BackupBrowser _backupBrowser;
    protected List<RestoredVirtualMachine> _existedRestoredVMs;

    public static TreeNode LoaderNode()
    {
        return new TreeNode(TorbeRo.Backup.Console.Properties.Resources.strRetrievingData, 3, 3);
    }

    public void LoadChildren()
    {
        BackgroundWorker worker = new BackgroundWorker();
        worker.DoWork += (s, e) => OnDoWork(e);
        worker.RunWorkerCompleted += (s, e) => { Nodes.Clear(); OnRunWorkerCompleted(e); };
        worker.RunWorkerAsync();
    }

    protected abstract void OnDoWork(DoWorkEventArgs e);
    protected abstract void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e);
}
