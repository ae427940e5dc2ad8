/*
 * Event data holding one MainControlTab. The constructor stores it through a private setter, so
 * subscribers can only read it back through GetTab.
 */
using System;

using TorbeRo.Backup.Console.Controls.TabControl;

/// <summary>
/// Carries the tab that became selected.
/// </summary>
public class MainControlTabEventArgs : EventArgs
{
    private MainControlTab m_tab;

    public MainControlTab GetTab()
    {
        return m_tab;
    }

    private void SetTab(MainControlTab a_tab)
    {
        m_tab = a_tab;
    }

    public MainControlTabEventArgs(MainControlTab a_tab)
    {
        SetTab(a_tab);
    }
}
