/*
 * Sends the engine's Google sign-in requests to a dialog that runs on the console form's UI
 * thread. The MainControl constructor registers one static handler, cached in s_googleInteractive,
 * with AuthRegistry. interactiveAction moves the call onto the form's thread through Invoke when
 * needed. authenticateDrive then shows the sign-in form and writes the token it returns into the
 * request's AuthenticationToken.
 */
using System;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Controls.Pages;

namespace TorbeRo.Backup.Console.Controls
{
    public partial class MainControl
    {
        private static EventHandler<GoogleAuthRequest> s_googleInteractive;


        private static Action<object, GoogleAuthRequest> s_interactiveAction;
        private static void interactiveAction(object a_sender, GoogleAuthRequest e)
        {
            if (s_interactiveAction == null)
                s_interactiveAction = MainControl.authenticateDrive;
            Action<object, GoogleAuthRequest> gridAction = s_interactiveAction;

            if(ErrorReporter.ConsoleForm().InvokeRequired)
            {
                // Control.Invoke runs the dialog on the form's thread and blocks until it returns,
                // so the token is already set on the request when interactiveAction returns.
                ErrorReporter.ConsoleForm().Invoke(gridAction, a_sender, e);
                return;
            }
            gridAction(a_sender, e);
        }


        private static void authenticateDrive(object a_sender, GoogleAuthRequest a_e)
        {
            Shared.Dialogs.GoogleInteractiveAuthenticationForm l_form
                = new Shared.Dialogs.GoogleInteractiveAuthenticationForm()
                {
                    Icon = ErrorReporter.GetIcon(),
                    Text = Engine.EngineSettings.ProductName,
                    ConsoleForm = ErrorReporter.ConsoleForm(),
                };

            string[] l_token = l_form.GetAuthToken(a_e.AuthorizationUrl, a_e.DriveName, a_e.Scopes);
            a_e.AuthenticationToken = l_token;
        }
    }
}
