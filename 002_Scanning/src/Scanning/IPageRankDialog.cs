/*
 * Controls a page rank run through Start, Pause, New and Save, and exposes a PRServiceState and a
 * PRViewState through GetProjectState. Events signal a column to add and the end of a calculation.
 */
using System;
using VelneRio.ViewModels.Dialogs.PageRank;
using VelneRio.Models.Types;

namespace Scanning
{
    interface IPageRankDialog
    {
        event Action<PageRankParameterType> AddColumn;
        event Action CalculationFinished;

        PRServiceState State { get; }

        PRViewState GetProjectState();

        void Start();

        void Pause();

        void New();

        void Save();
    }
}
