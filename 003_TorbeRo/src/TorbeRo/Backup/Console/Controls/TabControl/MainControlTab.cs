/*
 * Names the five main console tabs, numbered from Welcome at zero to RestorePlans at four.
 */
using System;

namespace TorbeRo.Backup.Console.Controls.TabControl
{
    public enum MainControlTab
    {
        Welcome,
        BackupPlans,
        Storage,
        History,
        RestorePlans
    }
}
