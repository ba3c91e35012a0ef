using System;
using VelneRio.Properties;
using Scanning;

namespace VelneRio.ViewModels.Dialogs.PageRank
{
	/// <summary>
	/// Сервис состояния ViewModel
	/// </summary>
	internal sealed class PRViewState : ObservableViewModel
	{
		private bool _canStart;
		private string _message;
		private bool _isError;
		private bool _isWarning;

		public PRViewState(bool canStart)
		{
			CanStart = canStart;

			// A new dialog starts with the prompt to press start, with neither the error nor the
			// warning flag set.
			SetMessage(() => Resources.PageRank_ProjectState_TextBlock_ClickStart);
		}

		#region Свойства

		/// <summary>
		/// True, когда можно начать анализ
		/// </summary>
		public bool CanStart
		{
			get { return _canStart; }
			private set { SetProperty(ref _canStart, value, StringTable.a(2151), null); }
		}

		/// <summary>
		/// Информация о состоянии
		/// </summary>
		public string Message
		{
			get { return _message; }
			private set { SetProperty(ref _message, value, StringTable.a(2073), null); }
		}

		/// <summary>
		/// True, когда анализ невозможен
		/// </summary>
		public bool IsError
		{
			get { return _isError; }
			private set { SetProperty(ref _isError, value, StringTable.a(440), null); }
		}

		/// <summary>
		/// True, когда такое условие, при котором результаты анализа будут не совсем корректны
		/// </summary>
		public bool IsWarning
		{
			get { return _isWarning; }
			private set { SetProperty(ref _isWarning, value, StringTable.a(9233), null); }
		}

		#endregion Свойства

		#region Методы

		/// <summary>
		/// Задать сообщение о состоянии
		/// </summary>
		/// <param name="res">Текст для сообщения из ресурсов</param>
		/// <param name="isError">True, когда анализ невозможен</param>
		/// <param name="isWarning">True, когда результаты анализа будут не совсем корректны</param>
		public void SetMessage(Func<string> res, bool isError = false, bool isWarning = false)
		{
			// All three values are set together on the UI thread so the message and its error or
			// warning flags never disagree.
			RunOnUiThread(() =>
			{
				Message = res();
				IsError = isError;
				IsWarning = isWarning;
			});
		}

		#endregion Методы
	}
}
