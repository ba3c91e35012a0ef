namespace VelneRio.Launcher.WCF {
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// The argument of ICommunicationService.Analytics; the app never sends it, so it carries no members.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AnalyticsModel", Namespace="http://schemas.datacontract.org/2004/07/VelneRio.Launcher.WCF")]
    internal partial class AnalyticsModel {
    }
}
