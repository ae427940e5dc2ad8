/*
 * A TabControl that can swallow one selection change. While SuppressSelection is set, the next
 * change selects PendingTab instead, clears the flag and skips the base handler, so
 * SelectedIndexChanged subscribers are not notified of that change.
 */
using System;
using System.Windows.Forms;

public partial class SilentTabControl : TabControl {
    public SilentTabControl() : base() {
        InitializeComponent();
    }

    protected override void OnSelectedIndexChanged(EventArgs e) {
        if (SuppressSelection) {
            SelectedTab = PendingTab;
            SuppressSelection = false;
            return;
        }

        base.OnSelectedIndexChanged(e);
    }

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

  public bool SuppressSelection {
    get { return prvHideSwitchTabs; }
    set { prvHideSwitchTabs = value; }
  }

  public TabPage PendingTab {
    get { return prvTabSwitch; }
    set { prvTabSwitch = value; }
  }
}
