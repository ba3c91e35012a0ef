/*
 * Initialize maps page rank parameter types to scan ParameterType values. LoadLinks builds
 * LinkModel lists from a ScanModel for a given PRServiceState, and GetLinks returns links.
 */
using System.Collections.Generic;
using VelneRio.Models.Modules.PageRank;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Dialogs.PageRank;

namespace Scanning
{
    interface IPageRankService
    {
        void Initialize(Dictionary<PageRankParameterType, ParameterType> parameterRelations);

        List<LinkModel> LoadLinks(ScanModel scanModel, PRServiceState state);

        List<LinkModel> GetLinks();
    }
}
