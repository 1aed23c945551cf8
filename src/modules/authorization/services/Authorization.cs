/*
 * open shows the login dialog modally, centered, and keeps it; isAuthorized returns that dialog's
 * result, so calling it before open throws NullReferenceException.
 */
using System.Windows;
using torsaTo.modules.authorization.views;
using torsaTo.modules.authorization.repository;
using torsaTo.common;

namespace torsaTo.modules.authorization.services
{
    public class Authorization : IAuthorization
	{
		IAuthWindow window;

		public void open() {
			AuthWindow dialog = new AuthWindow();
			dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			dialog.ShowDialog();
			window = dialog;
		}

		public bool isAuthorized()
		{
			return window.GetResult();
		}
	}

}
