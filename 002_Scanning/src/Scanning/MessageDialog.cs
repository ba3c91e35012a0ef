/*
 * A view model for a message dialog with a single confirm button, whose command marks the dialog
 * result as true. The button caption comes from a localized resource unless a custom caption has
 * been set.
 */
using System.Windows;
using System.Windows.Input;

using VelneRio.Properties;

namespace Scanning
{
	internal sealed class MessageDialog : DialogViewModel
	{
		System.Windows.Input.ICommand _okCommand;
		public System.Windows.Input.ICommand OkCommand
		{
			get
			{
				return _okCommand;
			}
			private set
			{
				_okCommand = value;
			}
		}

		public MessageDialog()
		{
			OkCommand = new RelayCommand(ExecuteOk);
		}

		private string _okButtonName;
		public string OkButtonName
		{
			get
			{
				// Storing null brings back the resource caption.
				return _okButtonName ?? Resources.All_Button_OK;
			}
			set
			{
				SetProperty(ref _okButtonName, value, StringTable.a(92));
			}
		}

		string _message;
		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				SetProperty(ref _message, value, StringTable.a(2073));
			}
		}
		
		/// <summary>
		/// The command parameter is ignored.
		/// </summary>
		void ExecuteOk(object parameter) => DialogResult = true;
	}
}
