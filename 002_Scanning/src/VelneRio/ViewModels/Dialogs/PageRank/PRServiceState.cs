using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Shell;
using VelneRio.Models.Modules.PageRank;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using VelneRio.Properties;
using Scanning;

namespace VelneRio.ViewModels.Dialogs.PageRank
{
	/// <summary>
	/// Сервис состояния ПР
	/// </summary>
	internal sealed class PRServiceState : ObservableViewModel
	{
		#region Вспомогательные поля

		/// <summary>
		/// Настройки
		/// </summary>
		private RoamingSettings _roamingSettings;

		/// <summary>
		/// Таймер
		/// </summary>
		private readonly TickTimer _timer;

		/// <summary>
		/// True, когда процесс выполнения на паузе
		/// </summary>
		public bool IsPaused;

		/// <summary>
		/// True, когда процесс выполнения действительно завершён
		/// </summary>
		public bool IsFinished;

		/// <summary>
		/// True, когда после применения фильтров не осталось ни одного <see cref="LinkModel"/>
		/// </summary>
		public bool AllItemsAreFiltered;

		public bool ItemsIsNotIsFiltered;

		/// <summary>
		/// True, когда все <see cref="LinkModel"/> игнорируются 
		/// </summary>
		public bool AllLinksAreIgnored;

		/// <summary>
		/// Номер текущей итерации
		/// </summary>
		public int IterationIndex;

		/// <summary>
		/// Этап инициализации
		/// </summary>
		public int InitializedStepIndex;

		/// <summary>
		/// Множитель
		/// </summary>
		public decimal Multiplier;

		private HashSet<PageRankParameterType> _parameters;
		private HashSet<string> _ignoreURLs;
		private PageRankValueType _valueType;
		private bool _onlyInternalLinks;
		private bool _onlyForPagesOnTab;
		private TabType _targetTab;
		private bool _isInitialized;
		private bool _canContinue;
		private ObservableRangeCollection<LinkModel> _links;
		private LinksFooterModel _linksFooter;
		private int _currentIteration;
		private bool _isWorking;
		private bool _hasResults;
		private string _status;
		private float _progress;
		private bool _showParts;
		private string _partsName;
		private int _currentPart;
		private int _totalParts;
		private int _n;
		private TimeSpan _timeSpan;
		private TaskbarItemProgressState _taskbarItemProgressState;

		/// <summary>
		/// <see cref="PageRankParameterType"/>
		/// </summary>
		public HashSet<PageRankParameterType> Parameters
		{
			get { return _parameters; }
			private set
			{
				_parameters = value;
			}
		}

		/// <summary>
		/// Игнорируемые страницы
		/// </summary>
		public HashSet<string> IgnoreURLs
		{
			get { return _ignoreURLs; }
			private set
			{
				_ignoreURLs = value;
			}
		}

		/// <summary>
		/// Тип значения, по которому будут экспортироваться данные
		/// </summary>
		public PageRankValueType ValueType
		{
			get { return _valueType; }
			private set
			{
				_valueType = value;
			}
		}

		/// <summary>
		/// True, когда расчет распределения ссылочных ПР будет производиться только по тем ссылкам, которые ведут на страницы, находящиеся на вкладке, указанной в TargetTab
		/// </summary>
		public bool OnlyInternalLinks
		{
			get { return _onlyInternalLinks; }
			private set
			{
				_onlyInternalLinks = value;
			}
		}

		/// <summary>
		/// True, когда список ссылок будет содержать ссылки только на те страницы, которые находятся на вкладке, указанной в TargetTab
		/// </summary>
		public bool OnlyForPagesOnTab
		{
			get { return _onlyForPagesOnTab; }
			private set
			{
				_onlyForPagesOnTab = value;
			}
		}

		/// <summary>
		/// Тип вкладки, по которой будет производиться выборка страниц в том случае, когда
		/// <see cref="OnlyInternalLinks"/> или <see cref="OnlyForPagesOnTab"/> равно true
		/// </summary>
		public TabType TargetTab
		{
			get { return _targetTab; }
			private set
			{
				_targetTab = value;
			}
		}

		#endregion Вспомогательные поля

		/// <summary>
		/// Settings are not loaded here; Initialize must be called before UpdateCanContinue can
		/// change anything and before IgnoreURLs is non-null.
		/// </summary>
		public PRServiceState(HashSet<PageRankParameterType> parameters)
		{
			Parameters = parameters;
			_timer = new TickTimer();
			// Timer ticks may arrive off the UI thread, so the elapsed time is marshalled through
			// Invoke before the bound property changes.
			_timer.Ticked += t => { Invoke(() => TimeSpan = t); };
			// A factor of 1 leaves values unchanged until something else sets it.
			Multiplier = 1;

			// The dialog opens showing the ready text before any settings are loaded.
			SetStatus(() => Resources.PageRank_Status_TextBlock_Ready);
		}

		/// <param name="roamingSettings">Настройки</param>
		public void Initialize(RoamingSettings roamingSettings)
		{
			_roamingSettings        = roamingSettings;
			// A missing ignore list becomes an empty set, so callers can test IgnoreURLs without a
			// null check; a present list is copied into a new set rather than shared.
			IgnoreURLs              = roamingSettings.PageRankIgnoreURLs != null ? new HashSet<string>(roamingSettings.PageRankIgnoreURLs) : new HashSet<string>();
			ValueType               = roamingSettings.PageRankValueType;
			OnlyInternalLinks       = roamingSettings.PageRankOnlyInternalLinks;
			OnlyForPagesOnTab       = roamingSettings.PageRankOnlyForPagesOnTab;
			// Set last, so anything reacting to IsInitialized sees the settings already applied.
			IsInitialized           = true;
		}

		/// <param name="targetTab">Вкладка</param>
		public void SetTargetTab(TabType targetTab)
		{
			// Kept without change notification; it is only read when OnlyInternalLinks or
			// OnlyForPagesOnTab is true.
			TargetTab = targetTab;
		}

		#region PRServiceState после загрузки

		/// <summary>
		/// Словарь: Name | Link
		/// </summary>
		public Dictionary<string, LinkModel> LinksDictionary { get; set; }

		#endregion PRServiceState после загрузки

		#region Свойства

		/// <summary>
		/// True, когда сервис состояния инициализирован
		/// </summary>
		public bool IsInitialized
		{
			get { return _isInitialized; }
			private set { SetProperty(ref _isInitialized, value, StringTable.a(9337), null); }
		}

		/// <summary>
		/// True, когда доступно "Продолжить"
		/// </summary>
		public bool CanContinue
		{
			get { return _canContinue; }
			set { SetProperty(ref _canContinue, value, StringTable.a(2195), null); }
		}

		/// <summary>
		/// <see cref="LinkModel"/>
		/// </summary>
		public ObservableRangeCollection<LinkModel> Links
		{
			get { return _links; }
			set { SetProperty(ref _links, value, StringTable.a(9413), null); }
		}

		/// <summary>
		/// Данные для подвала грида ссылок
		/// </summary>
		public LinksFooterModel LinksFooter
		{
			get { return _linksFooter; }
			set { SetProperty(ref _linksFooter, value, StringTable.a(9295), null); }
		}

		/// <summary>
		/// Номер текущей итерации
		/// </summary>
		public int CurrentIteration
		{
			get { return _currentIteration; }
			set { SetProperty(ref _currentIteration, value, StringTable.a(9299), null); }
		}

		/// <summary>
		/// True, когда обрабатываются ссылки
		/// </summary>
		public bool IsWorking
		{
			get { return _isWorking; }
			// Every change of IsWorking also drives the timer and the taskbar state through
			// IsWorkingChanged.
			set { SetProperty(ref _isWorking, value, StringTable.a(2228), IsWorkingChanged); }
		}

		/// <summary>
		/// True, когда завершён анализ
		/// </summary>
		public bool HasResults
		{
			get { return _hasResults; }
			set { SetProperty(ref _hasResults, value, StringTable.a(2152), null); }
		}

		/// <summary>
		/// Статус состояния
		/// </summary>
		public string Status
		{
			get { return _status; }
			set { SetProperty(ref _status, value, StringTable.a(3209), null); }
		}

		/// <summary>
		/// Значение прогресса
		/// </summary>
		public float Progress
		{
			get { return _progress; }
			set { SetProperty(ref _progress, value, StringTable.a(2211), null); }
		}

		/// <summary>
		/// True, когда используются части и их нужно отобразить
		/// </summary>
		public bool ShowParts
		{
			get { return _showParts; }
			set { SetProperty(ref _showParts, value, StringTable.a(9260), null); }
		}

		/// <summary>
		/// Название этапа
		/// </summary>
		public string PartsName
		{
			get { return _partsName; }
			set { SetProperty(ref _partsName, value, StringTable.a(9270), null); }
		}

		/// <summary>
		/// Номер этапа
		/// </summary>
		public int CurrentPart
		{
			get { return _currentPart; }
			set { SetProperty(ref _currentPart, value, StringTable.a(9272), null); }
		}

		/// <summary>
		/// Суммарное количество этапов
		/// </summary>
		public int TotalParts
		{
			get { return _totalParts; }
			set { SetProperty(ref _totalParts, value, StringTable.a(9228), null); }
		}

		/// <summary>
		/// Количество страниц
		/// </summary>
		public int ItemCount
		{
			get { return _n; }
			set { SetProperty(ref _n, value, StringTable.a(9239), null); }
		}

		/// <summary>
		/// Продолжительность
		/// </summary>
		public TimeSpan TimeSpan
		{
			get { return _timeSpan; }
			set { SetProperty(ref _timeSpan, value, StringTable.a(2142), null); }
		}

		/// <summary>
		/// Стадия прогресса
		/// </summary>
		public TaskbarItemProgressState TaskbarItemProgressState
		{
			get { return _taskbarItemProgressState; }
			set { SetProperty(ref _taskbarItemProgressState, value, StringTable.a(2091), null); }
		}

		#endregion Свойства

		#region Методы

		/// <summary>
		/// Задать статус состояния
		/// </summary>
		/// <param name="res">Текст из ресурсов</param>
		public void SetStatus(Func<string> res)
		{
			Invoke(() => { Status = res(); });
		}

		/// <summary>
		/// Задать прогресс
		/// </summary>
		/// <param name="nameRes">Текст состояния из ресурсов</param>
		/// <param name="current"> Текущее количество</param>
		/// <param name="total">Общее количество</param>
		/// <param name="isInitialize">True, когда инициализация</param>
		public void SetProgress(Func<string> nameRes, int current, int total, bool isInitialize)
		{
			Invoke(() =>
			{
				// Any progress report switches the stage display on.
				ShowParts = true;
				PartsName = nameRes();
				CurrentPart = current;
				TotalParts = total;
				if (total != 0)
				{
					// Initialization and the main pass each fill half of the bar: with current 3
					// of total 4 the initialization stage shows 0.375 and the main pass 0.875.
					Progress = current / (float)total / 2 + (!isInitialize ? 0.5f : 0);
					return;
				}

				// A total of zero leaves the bar empty instead of dividing by zero.
				Progress = 0;
			});
		}

		/// <summary>
		/// Проверить возможность продолжить выполнение
		/// </summary>
		public void UpdateCanContinue()
		{
			// Before Initialize has run there are no settings, so CanContinue keeps its last
			// value.
			if (_roamingSettings != null)
			{
				// Continuing stays allowed while IterationIndex has not passed the configured
				// iteration count, so the last configured iteration itself can still run.
				Invoke(() => CanContinue = IterationIndex <= _roamingSettings.PageRankIterations);
			}
		}

		/// <summary>
		/// Обновить данные подвала грида ссылок
		/// </summary>
		public void UpdateLinksFooter()
		{
			// Raises a change notification for the footer without replacing the footer object, so
			// bindings reread values changed inside it.
			Invoke(() => OnPropertyChanged(StringTable.a(9295)));
		}

		/// <param name="action">Обработчик</param>
		public void Invoke(Action action)
		{
			RunOnUiThread(action);
		}

		#endregion Методы

		#region Обработчики событий

		/// <param name="isWorking">True, когда сервис состояния работает</param>
		private void IsWorkingChanged(bool isWorking)
		{
			// Stopping keeps the elapsed time on screen and clears the taskbar indicator.
			if (!isWorking)
			{
				_timer.Stop();
				TaskbarItemProgressState = TaskbarItemProgressState.None;
				return;
			}
			// A new run clears the finished flag and restarts the timer from zero, so each run
			// reports its own duration.
			IsFinished = false;
			_timer.StopWithReset(false);
			TaskbarItemProgressState = TaskbarItemProgressState.Normal;
		}

		#endregion Обработчики событий
	}
}
