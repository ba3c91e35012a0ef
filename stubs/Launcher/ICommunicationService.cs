// Stand-in launcher (another program, not part of this repository): the service contract and data
// contracts VelneRio calls (002_Scanning/src/VelneRio/Launcher/WCF), declared again on this side
// with the same names, actions and namespaces so that the two meet over the pipe.
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Launcher
{
    [ServiceContract(Name = "ICommunicationService", Namespace = "http://tempuri.org/")]
    public interface ICommunicationService
    {
        [OperationContract(Action = "http://tempuri.org/ICommunicationService/IsRunning", ReplyAction = "http://tempuri.org/ICommunicationService/IsRunningResponse")]
        bool IsRunning();

        [OperationContract(Action = "http://tempuri.org/ICommunicationService/Culture", ReplyAction = "http://tempuri.org/ICommunicationService/CultureResponse")]
        string Culture();

        [OperationContract(Action = "http://tempuri.org/ICommunicationService/License", ReplyAction = "http://tempuri.org/ICommunicationService/LicenseResponse")]
        LicenseModel License(Version version, string request);

        [OperationContract(Action = "http://tempuri.org/ICommunicationService/Shown", ReplyAction = "http://tempuri.org/ICommunicationService/ShownResponse")]
        void Shown();

        [OperationContract(Action = "http://tempuri.org/ICommunicationService/Closed", ReplyAction = "http://tempuri.org/ICommunicationService/ClosedResponse")]
        void Closed();

        [OperationContract(Action = "http://tempuri.org/ICommunicationService/Analytics", ReplyAction = "http://tempuri.org/ICommunicationService/AnalyticsResponse")]
        void Analytics(AnalyticsModel analytics);

        [OperationContract(Action = "http://tempuri.org/ICommunicationService/Error", ReplyAction = "http://tempuri.org/ICommunicationService/ErrorResponse")]
        void Error(string value);

        [OperationContract(Action = "http://tempuri.org/ICommunicationService/UserFolder", ReplyAction = "http://tempuri.org/ICommunicationService/UserFolderResponse")]
        string UserFolder();

        [OperationContract(Action = "http://tempuri.org/ICommunicationService/LastVersion", ReplyAction = "http://tempuri.org/ICommunicationService/LastVersionResponse")]
        Version LastVersion();

        [OperationContract(Action = "http://tempuri.org/ICommunicationService/Update", ReplyAction = "http://tempuri.org/ICommunicationService/UpdateResponse")]
        void Update();
    }

    [DataContract(Name = "LicenseModel", Namespace = "http://schemas.datacontract.org/2004/07/VelneRio.Launcher.WCF")]
    public sealed class LicenseModel
    {
        [DataMember]
        public string Error { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string License { get; set; }

        [DataMember]
        public string Response { get; set; }
    }

    [DataContract(Name = "AnalyticsModel", Namespace = "http://schemas.datacontract.org/2004/07/VelneRio.Launcher.WCF")]
    public sealed class AnalyticsModel
    {
    }
}
