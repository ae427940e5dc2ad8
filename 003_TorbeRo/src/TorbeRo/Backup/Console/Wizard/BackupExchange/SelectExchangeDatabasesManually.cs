using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine.Plan.Exchange;

namespace TorbeRo.Backup.Console.Wizard.BackupExchange
{
    /// <summary>
    /// The Exchange databases typed in by hand: name, data file and log folder, one row each; at least one full row.
    /// </summary>
    public class SelectExchangeDatabasesManually : WizardStep
    {
        private readonly DataGridView grid = new DataGridView { Name = "grid", Left = 12, Top = 12, Width = 440, Height = 220, AllowUserToAddRows = true };

        public SelectExchangeDatabasesManually()
        {
            Title = "Exchange databases";
            Description = "Enter the databases to back up.";
            grid.Columns.Add("Name", "Name");
            grid.Columns.Add("DataFilePath", "Database file");
            grid.Columns.Add("LogFolderPath", "Log folder");
            Controls.Add(grid);
            // Any edited cell can make a row complete or incomplete, so validity is rechecked.
            grid.CellValueChanged += (s, e) => OnChanged();
        }

        public List<Database> SelectedDatabases
        {
            get
            {
                // A row counts only when it has a name and a data file; the log folder may be
                // empty. The grid's blank new row is never counted.
                return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && !string.IsNullOrEmpty((string)r.Cells[0].Value) && !string.IsNullOrEmpty((string)r.Cells[1].Value))
                    .Select(r => new Database { Name = (string)r.Cells[0].Value, DataFilePath = (string)r.Cells[1].Value, LogFolderPath = (string)r.Cells[2].Value }).ToList();
            }
            set
            {
                grid.Rows.Clear();
                // Null clears the grid.
                foreach (Database d in value ?? new List<Database>())
                    grid.Rows.Add(d.Name, d.DataFilePath, d.LogFolderPath);
                // Raised because replacing the rows changes IsValid.
                OnChanged();
            }
        }

        public override bool IsValid
        {
            get { return SelectedDatabases.Count > 0; }
        }

        public override string SummaryText
        {
            get { return "Databases: " + string.Join(", ", SelectedDatabases.Select(d => d.Name)); }
        }
    }
}
