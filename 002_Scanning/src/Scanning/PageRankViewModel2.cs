/*
 * Runs a PageRank calculation over a scan's internal links for a dialog and writes the results
 * back into the scan. GetProjectState decides whether the loaded scan can be used. Start runs
 * Process on a background thread, which loads links through the page-rank service and iterates in
 * GetResults, raising AddColumn after each iteration past the first. Pause sets a flag that the
 * loop checks, leaving the run resumable. Progress, values and the column set all live in the
 * shared State object, which New replaces. Save copies the last iteration's values and link-state
 * errors onto scan items and enables the PageRank parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VelneRio.Common.Extensions;
using VelneRio.Models.Modules.PageRank;
using VelneRio.Models.Project;
using VelneRio.Models.Scan;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewHelper;
using VelneRio.ViewModels.Dialogs.PageRank;

namespace Scanning
{
    internal sealed class PageRankViewModel2 : IPageRankDialog
    {
        private readonly IPageRankService _linksPageRankService;
        private readonly IScanModelHolder _scanModelBridge;
        private readonly ICultureService _langService;
        private readonly ISettingsProvider _settings;
        /// <summary>
        /// Taken once in the constructor; every check and write in this class uses this snapshot
        /// and never calls GetScanModel again.
        /// </summary>
        private readonly ScanModel _scanModel;
        private readonly ExportModule _dialogs;
        private readonly ISettingsApplier _scanManager;

        /// <summary>
        /// Raised through State.Invoke with the column type of each iteration after the first.
        /// </summary>
        public event Action<PageRankParameterType> AddColumn;
        /// <summary>
        /// Raised only when Process ends with State.IsFinished set, so a paused run never raises
        /// it.
        /// </summary>
        public event Action CalculationFinished;

        /// <summary>
        /// Replaced as a whole by New; the background thread reads and writes it for the whole run.
        /// </summary>
        public PRServiceState State { get; private set; }

        public PageRankViewModel2(
            IPageRankService linksPageRankService,
            IScanModelHolder scanModelBridge,
            ICultureService langService,
            ISettingsProvider settings,
            ExportModule dialogs,
            ISettingsApplier scanManager
        )
        {
            _linksPageRankService = linksPageRankService;
            _scanModelBridge = scanModelBridge;
            _langService = langService;
            _settings = settings;
            _dialogs = dialogs;
            _scanManager = scanManager;

            // Must be assigned before New, because GetDefaultState reads this model's scan
            // settings to choose the starting columns.
            _scanModel = _scanModelBridge.GetScanModel();

            New();
            _linksPageRankService.Initialize(this.GetPageRankParametersMap());
        }

        /// <summary>
        /// The checks run in a fixed order and the first failing one decides the result; only the
        /// ignored-URL case returns a warning that still allows the calculation.
        /// </summary>
        public PRViewState GetProjectState()
        {
            var scanModel = _scanModel;

            if (scanModel == null)
            {
                return Error(() => Resources.PageRank_ProjectState_TextBlock_EmptyResults);
            }

            var scanSettings = _scanModel.ScanSettings;

            if (!_scanModel.Items.Any())
            {
                return Error(() => Resources.PageRank_ProjectState_TextBlock_EmptyResults);
            }

            // When ScanSettings is null, the link and version checks are skipped and only the
            // ignored-URL warning can still apply.
            if (scanSettings != null)
            {
                if (scanSettings.Parameters.Contains(ParameterType.OutgoingLinks) == false)
                {
                    return Error(() => Resources.PageRank_ProjectState_TextBlock_DisabledOutgoingLinks);
                }
                if (scanSettings.Parameters.Contains(ParameterType.InternalLinks) == false)
                {
                    return Error(() => Resources.PageRank_ProjectState_TextBlock_DisabledInternalLinks);
                }

                var project = scanModel.ProjectModel;

                // Only saved scans are checked; an unsaved scan passes whatever its project's
                // Version is.
                if (scanModel.IsSaved && project != null && project.Version < 5)
                {
                    return Error(() => Resources.PageRank_ProjectState_TextBlock_OldProjects);
                }
            }

            var ignored = _settings.Roaming.PageRankIgnoreURLs;
            if (ignored != null && ignored.Any())
            {
                // For example, three ignored URLs put the count 3 into the formatted warning text.
                return Warning(() => string.Format(Resources.PageRank_ProjectState_Warning_TextFormat_IgnoredURLs, ignored.Count));
            }

            return new PRViewState(true);
        }

        public void Start()
        {
            // Process runs on its own background thread, so the dialog keeps responding;
            // IsBackground lets the app exit without waiting for it.
            var th = new Thread(this.Process);
            th.IsBackground = true;
            // Applied before th.Start, so the culture is already set when Process begins.
            _langService.SetAppCulture(th);
            th.Start();
        }

        public void Pause()
        {
            // Only sets the flag; the loop in GetResults sees it at its next iteration and returns
            // without setting IsFinished, so Process reports the paused status.
            State.IsPaused = true;
            State.SetStatus(() => Resources.PageRank_Status_TextBlock_Pausing);
        }

        public void New()
        {
            State = this.GetDefaultState();
        }

        public void Save()
        {
            // Nothing is written without results or when IterationIndex is 5 or lower.
            if (!State.HasResults || State.IterationIndex <= 5)
            {
                return;
            }

            // Every item is reset first, so items with no matching link end with PageRank 0 and no
            // PageRank errors left over from an earlier save.
            foreach (var item in _scanModel.GetItems())
            {
                item.Params.AddOrReplace(ParameterType.PageRank, 0d);

                item.Errors.Remove(ErrorType.PageRankDeadNode);
                item.Errors.Remove(ErrorType.PageRankRedirected);
                item.Errors.Remove(ErrorType.PageRankUnlinked);
            }

            // IterationIndex is incremented after each iteration is stored, so the last written
            // iteration is one below it; after iterations 0 to 20 it is 21 and f is 20.
            var f = State.IterationIndex - 1;
            var m = State.Multiplier;
            foreach (var linkModel in _linksPageRankService.GetLinks())
            {
                if (linkModel.ScanItem != null)
                {
                    decimal resultingPr;
                    if (linkModel.PageRankValues.TryGetValue(f, out resultingPr))
                    {
                        // The stored value is scaled by State.Multiplier and rounded to 7
                        // decimals; when iteration f has no value, the item keeps the 0 set above.
                        linkModel.ScanItem.Params.AddOrReplace(ParameterType.PageRank, (double)Math.Round(resultingPr * m, 7));
                    }
                    // Link-state errors are added even when no PageRank value was found.
                    switch (linkModel.LinkStateType)
                    {
                        case LinkStateType.DeadNode:
                            linkModel.ScanItem.Errors.Add(ErrorType.PageRankDeadNode);
                            break;
                        case LinkStateType.Redirected:
                            linkModel.ScanItem.Errors.Add(ErrorType.PageRankRedirected);
                            break;
                        case LinkStateType.Unlinked:
                            linkModel.ScanItem.Errors.Add(ErrorType.PageRankUnlinked);
                            break;
                    }
                }
            }

            // Adds PageRank to the project's parameters and applies it, naming PageRank as the
            // parameter being added.
            var parameters = _scanModel.ScanSettings.Parameters;

            parameters.Add(ParameterType.PageRank);
            _scanManager.ApplyProjectParameters(parameters, new List<ParameterType>
            {
                ParameterType.PageRank
            });
            AlertService.RaiseAlertShown(Alert.PageRankSavedInScanResults);
        }

        private void Process()
        {
            var scanModel = _scanModel;

            if (scanModel == null)
            {
                return;
            }

            // Clears a pause left over from a previous run, so the loop can run again.
            var state = State;
            state.IsPaused = false;

            State.Invoke(this.StartWork);

            // Initialize runs only on a state without results; otherwise the stored iteration
            // index and values carry over, so a paused run continues where it stopped.
            if (!State.HasResults)
            {
                State.Initialize(_settings.Roaming);
            }

            var links = _linksPageRankService.LoadLinks(_scanModel, State);
            GetResults(links);

            // Runs after the loop, whether it finished or was paused, so the status text from
            // GetResultsStateDescription matches IsFinished.
            State.UpdateCanContinue();
            State.Invoke(this.FinishWork);
            State.SetStatus(this.GetResultsStateDescription);

            if (State.IsFinished)
            {
                CalculationFinished?.Invoke();
            }
        }

        /// <summary>
        /// Iterates PageRank from IterationIndex up to the configured iteration count, storing each
        /// node's value per iteration and a display cell per column.
        /// </summary>
        private void GetResults(List<LinkModel> linksList)
        {
            if (State.IsPaused)
            {
                return;
            }

            // An empty or null link list counts as a finished run with no iterations.
            if (linksList == null || linksList.Count == 0)
            {
                State.IsFinished = true;
                return;
            }

            State.SetStatus(() => Resources.PageRank_Status_TextBlock_CalculationPageRank);

            // Allowed links both pass rank on and receive it; dead nodes only receive it, since
            // their IncomingPR is never updated here; redirected and unlinked links get zero cells
            // and no value.
            var allowedNodes = linksList.Where(o => o.LinkStateType == LinkStateType.Allowed).ToList();
            var nodes = linksList.Where(o => o.LinkStateType == LinkStateType.Allowed || o.LinkStateType == LinkStateType.DeadNode).ToList();
            var warnedInternalLinks = linksList.Where(o => o.LinkStateType == LinkStateType.Redirected || o.LinkStateType == LinkStateType.Unlinked).ToList();

            var n = nodes.Count;
            decimal damping = 0.85m;

            Func<decimal, DisplayableValue> createCell;
            Func<decimal, DisplayableValue> createSumCell;

            this.SetFormats(n, out createCell, out createSumCell);

            State.Invoke(() => State.ItemCount = nodes.Count);

            decimal initPR;

            // Each node gets the base share (1 − 0.85) / n per iteration; with n = 4 that is
            // 0.0375.
            if (n <= 0)
            {
                initPR = 0;
            }
            else
            {
                initPR = (1 - damping) / n;
            }

            // The bound is inclusive, so iterations 0 through PageRankIterations all run.
            while (State.IterationIndex <= _settings.Roaming.PageRankIterations)
            {
                if (State.IsPaused)
                {
                    return;
                }

                this.SetProgress(State.IterationIndex, _settings.Roaming.PageRankIterations);

                var paramName = State.IterationIndex.ToString(CultureInfo.InvariantCulture);

                foreach (var item in warnedInternalLinks)
                {
                    item.ParametersDictionary.AddOrReplace(paramName, createCell(decimal.Zero));
                }

                // Iteration 0 only seeds every node with 1/n (0.25 for four nodes) and a footer
                // sum of 1.0, adding no column.
                if (State.IterationIndex == 0)
                {
                    decimal defaultPageRank = n > 0 ? 1 / (decimal)n : 0;
                    foreach (var node in nodes)
                    {
                        node.PageRankValues.AddOrReplace(0, defaultPageRank);
                        node.Parameters.InitialValue = createCell(defaultPageRank);
                    }

                    State.Invoke(() =>
                    {
                        // The footer is created only here, so later iterations need iteration 0 to
                        // have run, either in this call or in an earlier one.
                        State.LinksFooter = new LinksFooterModel();
                        State.LinksFooter.Parameters.InitialValue = createSumCell(1.0m);
                    });

                    State.IterationIndex++;
                    continue;
                }

                var index = State.IterationIndex - 1;
                // Uses the previous iteration's value divided by the node's L; each allowed node
                // must have a stored value at index, or the indexer throws.
                foreach (var node in allowedNodes)
                {
                    node.IncomingPR = node.PageRankValues[index] / node.L;
                }

                decimal sumCell = default(decimal);

                foreach (var node in nodes)
                {
                    // A node's new value is the base share plus 0.85 times the IncomingPR summed
                    // over its incoming links; with n = 4, two incoming links giving 0.125 each
                    // yield 0.0375 + 0.85 × 0.25 = 0.25.
                    var resultingPr = initPR + damping * (node.IncomingLinks?.Sum(l => l.IncomingPR) ?? 0);

                    node.PageRankValues.AddOrReplace(State.IterationIndex, resultingPr);
                    sumCell += resultingPr;
                    node.ParametersDictionary.AddOrReplace(paramName, createCell(resultingPr));
                }

                State.LinksFooter.ParametersDictionary.AddOrReplace(paramName, createSumCell(sumCell));

                // Enum.Parse accepts a numeric string, so iteration 7 yields the
                // PageRankParameterType with value 7.
                var parameterType = (PageRankParameterType)Enum.Parse(typeof(PageRankParameterType), paramName);
                State.Invoke(() =>
                {
                    State.Parameters.Add(parameterType);
                    AddColumn?.Invoke(parameterType);
                });

                // Pauses 100 ms between iterations.
                Thread.Sleep(100);

                State.IterationIndex++;
            }

            // Reached only when the loop ends without a pause.
            State.IsFinished = true;
        }

        /// <summary>
        /// Error states pass false to PRViewState, while Warning passes true like the plain success
        /// state in GetProjectState.
        /// </summary>
        private PRViewState Error(Func<string> func)
        {
            var state = new PRViewState(false);
            state.SetMessage(func, isError: true);
            return state;
        }

        private PRViewState Warning(Func<string> func)
        {
            var state = new PRViewState(true);
            state.SetMessage(func, isWarning: true);
            return state;
        }

        private void SetProgress(int i, int iterations)
        {
            State.SetProgress(() => Resources.PageRank_Status_PartsName_TextBlock_Iterations, i, iterations, isInitialize: false);
        }

        private PRServiceState GetDefaultState()
        {
            // Starts from every enum value below 5 or above 54, then adds each mapped column whose
            // real parameter is enabled in the scan settings; the HashSet merges duplicates.
            var cells = typeof(PageRankParameterType).GetEnumValues().Cast<PageRankParameterType>().Where(o => (int)o < 5 || (int)o > 54).ToList();
            var scanSettings = _scanModel?.ScanSettings;
            if (scanSettings != null)
            {
                foreach (var item in this.GetPageRankParametersMap())
                {
                    if (scanSettings.Parameters.Contains(item.Value))
                    {
                        cells.Add(item.Key);
                    }
                }
            }
            return new PRServiceState(new HashSet<PageRankParameterType>(cells));
        }

        /// <summary>Сопоставляет параметр PR с его реальным параметром.</summary>
        private Dictionary<PageRankParameterType, ParameterType> GetPageRankParametersMap()
        {
            var dict = new Dictionary<PageRankParameterType, ParameterType>();
            dict.Add(PageRankParameterType.StatusCode, ParameterType.StatusCode);
            dict.Add(PageRankParameterType.ContentType, ParameterType.ContentType);
            dict.Add(PageRankParameterType.RobotsTxt, ParameterType.RobotsTxt);
            dict.Add(PageRankParameterType.TargetRedirect, ParameterType.TargetRedirect);
            dict.Add(PageRankParameterType.CanonicalURL, ParameterType.CanonicalURL);
            dict.Add(PageRankParameterType.Refresh, ParameterType.MetaRefresh);
            dict.Add(PageRankParameterType.XRobotsTag, ParameterType.XRobotsTag);
            dict.Add(PageRankParameterType.MetaRobots, ParameterType.MetaRobots);
            return dict;
        }

        /// <summary>
        /// Builds the cell factories for node values and for the footer sum; the number of decimals
        /// shown depends on the node count and State.ValueType.
        /// </summary>
        private void SetFormats(int nodesCount, out Func<decimal, DisplayableValue> valueFactory, out Func<decimal, DisplayableValue> sumValueFactory)
        {
            decimal divider;

            // With no nodes, both factories show 0 whatever value they are given.
            if (nodesCount == 0)
            {
                string zeroFormat = "N" + 4;
                valueFactory = value => new DisplayableValue(0d, null, zeroFormat);
                sumValueFactory = value => new DisplayableValue(0d, null, zeroFormat);
                return;
            }

            if (State.ValueType == PageRankValueType.Real)
            {
                const int defaultAccuracy = 4;

                // Counts how many tenfold steps bring 1/n to at least 1; for n = 2000, 0.0005
                // takes four steps, giving 5 decimals, while small counts use at least 4.
                divider = 1 / (decimal)nodesCount;

                var needAccuracy = 1;
                while (divider < 1)
                {
                    divider *= 10;
                    needAccuracy++;
                }

                if (needAccuracy < defaultAccuracy)
                {
                    needAccuracy = defaultAccuracy;
                }

                string format = "N" + needAccuracy;
                valueFactory = value => new DisplayableValue((double)Math.Round(value, needAccuracy), null, format);
                sumValueFactory = valueFactory;
                return;
            }
            else if (State.ValueType == PageRankValueType.Multiplied)
            {
                // The multiplier is the largest power of ten not above n, so values read near 1;
                // for n = 250 it is 100, with 2 trailing zeros, so the footer sum (about 100)
                // shows 2 decimals. It is stored in State for Save to reuse.
                var multiplied = Multiply(1 / (decimal)nodesCount);
                State.Multiplier = multiplied;
                var accuracy = CountTrailingZeros(multiplied);
                var format = "N" + 4;
                var sumAccuracy = 4 - accuracy;
                if (sumAccuracy < 0)
                {
                    sumAccuracy = 0;
                }
                var sumFormat = "N" + sumAccuracy;
                valueFactory = value => new DisplayableValue((double)Math.Round(value * multiplied, 4), null, format);
                sumValueFactory = value => new DisplayableValue((double)Math.Round(value * multiplied, sumAccuracy), null, sumFormat);
                return;
            }
            throw new InvalidOperationException("Should not reach here.");
        }

        /// <summary>
        /// Takes the reciprocal back to about n and divides by ten until it is below 10, counting
        /// the steps as a power of ten; 250 becomes 25, then 2.5, returning 100.
        /// </summary>
        private decimal Multiply(decimal divider)
        {
            if (divider == 0)
            {
                return 0;
            }
            decimal result = 1 / divider;
            decimal o = 1;

            while (result >= 10)
            {
                result /= 10;
                o *= 10;
            }
            return o;
        }

        private int CountTrailingZeros(decimal num)
        {
            int i = 0;
            // The nonzero test stops the loop at zero, where num % 10 would stay 0 forever.
            while (num != 0 && num % 10 == 0)
            {
                num /= 10;
                i++;
            }
            return i;
        }

        #region States

        /// <summary>Только выставляет состояния.</summary>
        private void StartWork()
        {
            State.IsWorking = true;
        }

        /// <summary>Только выставляет состояния.</summary>
        private void FinishWork()
        {
            State.IsWorking = false;
        }

        /// <summary>
        /// A run that ends without IsFinished was stopped by a pause, so the paused text is shown.
        /// </summary>
        private string GetResultsStateDescription()
        {
            if (State.IsFinished == false)
            {
                return Resources.PageRank_Status_TextBlock_Paused;
            }
            return Resources.PageRank_Status_TextBlock_CalculationFinished;
        }

        #endregion
    }
}
