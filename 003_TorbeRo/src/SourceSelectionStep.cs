/*
 * Holds a wizard step's source choices as overridable properties with no logic of their own: VSS,
 * custom path, differential mode, simple mode and connection.
 */
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Backup.Console.Wizard.Base;

public class SourceSelectionStep : WizardStep
{
	public virtual bool ForceUseVss { get; set; }
	public virtual string CustomPath { get; set; }
	public virtual bool UseDifferential { get; set; }
	
	public virtual bool IsSimpleMode { get; set; }
	public virtual BaseConnection SelectedConnection { get; set; }
}
