/*
 * Refreshes rows from ItemModel items, given the link parameter set.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface ILinkRowsUpdater
    {
        void RefreshRows(List<ItemModel> items, HashSet<LinkParameterType> linkParameters);
    }
}
