using System.ComponentModel;

namespace TorbeRo.Wizard
{
    /// <summary>
    /// Handler of a wizard page's cancellable leave-forward event; setting Cancel keeps the page.
    /// </summary>
    public delegate void StepEventHandler(CancelEventArgs e);
}
