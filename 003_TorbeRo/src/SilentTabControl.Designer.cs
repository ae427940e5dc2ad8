using System.ComponentModel;
using System.Windows.Forms;

partial class SilentTabControl {
  private IContainer components = null;

  private bool prvHideSwitchTabs = false;

  private TabPage prvTabSwitch = null;

  private void InitializeComponent() {
    components = new Container();
  }
}
