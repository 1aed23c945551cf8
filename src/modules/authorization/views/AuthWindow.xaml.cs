/*
 * Login dialog: clicking the button or pressing Return in the password field checks the
 * credentials; success sets the result and closes the window, failure shows a message and keeps it
 * open. Closing it any other way leaves the result false.
 */
using torsaTo.common;
using torsaTo.modules.authorization.services;
using System.Windows;
using System.Windows.Input;

namespace torsaTo.modules.authorization.views
{
    public partial class AuthWindow : Window, IAuthWindow
	{
		IAuthorizationWorkItem workItem;
		bool result = false;

		public AuthWindow()
		{
			InitializeComponent();
			workItem = Container.GetService<IAuthorizationWorkItem>("authorizationWorkItem");
		}

		public bool GetResult()
		{
			return result;
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			auth();
		}

		private void auth()
		{
			if (workItem.authorize(loginField.Text, passwordField.Password))
			{
				result = true;
				Close();
			}else{
				MessageBox.Show("Login lub hasło jest nieprawidłowe");
			}
		}

		private void passwordField_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				auth();
			}
		}
		
	}
}
