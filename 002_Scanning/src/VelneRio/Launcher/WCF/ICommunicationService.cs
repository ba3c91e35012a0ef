namespace VelneRio.Launcher.WCF {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Launcher.WCF.ICommunicationService")]
    internal interface ICommunicationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/IsRunning", ReplyAction="http://tempuri.org/ICommunicationService/IsRunningResponse")]
        bool IsRunning();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/Culture", ReplyAction="http://tempuri.org/ICommunicationService/CultureResponse")]
        string Culture();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/License", ReplyAction="http://tempuri.org/ICommunicationService/LicenseResponse")]
        LicenseModel License(System.Version version, string request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/Shown", ReplyAction="http://tempuri.org/ICommunicationService/ShownResponse")]
        void Shown();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/Closed", ReplyAction="http://tempuri.org/ICommunicationService/ClosedResponse")]
        void Closed();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/Analytics", ReplyAction="http://tempuri.org/ICommunicationService/AnalyticsResponse")]
        void Analytics([System.ServiceModel.MessageParameterAttribute(Name="analytics")] AnalyticsModel analytics1);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/Error", ReplyAction="http://tempuri.org/ICommunicationService/ErrorResponse")]
        void Error(string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/UserFolder", ReplyAction="http://tempuri.org/ICommunicationService/UserFolderResponse")]
        string UserFolder();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/LastVersion", ReplyAction="http://tempuri.org/ICommunicationService/LastVersionResponse")]
        System.Version LastVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICommunicationService/Update", ReplyAction="http://tempuri.org/ICommunicationService/UpdateResponse")]
        void Update();
    }
}
