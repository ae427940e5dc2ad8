/*
 * Contract for one wizard tab page that validates, initializes its controls and reports change,
 * validity, initialization and error state. It can also save on a background worker and lets
 * callers subscribe to state-change notifications.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public interface IWizardPage
{
    bool Validate();

    void InitializeControls();

    void PreInit();

    SilentTabControl CustomTabControl { get; set; }

    TabPage TabPage { get; set; }

    bool IsChanged { get; }

    bool IsValid { get; }

    string ErrorMessage { get; }

    bool IsInit { get; }

    bool IsSaveInBackground { get; }

    /// <summary>
    /// The signature matches BackgroundWorker.DoWork, and SaveCompleted matches RunWorkerCompleted,
    /// so both can be attached directly.
    /// </summary>
    void SaveInBackground(object sender, DoWorkEventArgs e);

    void SaveCompleted(object sender, RunWorkerCompletedEventArgs e);

    void AddStateChanged(EventHandler handler);

    void RemoveStateChanged(EventHandler handler);

    void HandleStateChanged(object sender, EventArgs e);

    void SetFocusToInvalidControl();
}
