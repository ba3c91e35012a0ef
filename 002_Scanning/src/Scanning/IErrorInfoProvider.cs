/*
 * Returns the IssueRecord for one ErrorType and the records for a ParameterType, and lists
 * ErrorType values.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface IErrorInfoProvider
    {
        IssueRecord GetInfo(ErrorType type);

        List<IssueRecord> GetErrors(ParameterType parameter);

        List<ErrorType> GetAllErrorTypes();
    }
}
