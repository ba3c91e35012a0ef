namespace VelneRio.Launcher.WCF {
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    
    
    /// <summary>
    /// The WCF client of the launcher's ICommunicationService; each call goes over the binding and
    /// address it is made with.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class LicenseServiceClient : System.ServiceModel.ClientBase<ICommunicationService>, ICommunicationService {
        
        public LicenseServiceClient(Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool IsRunning() {
            return base.Channel.IsRunning();
        }
        
        public string Culture() {
            return base.Channel.Culture();
        }
        
        public LicenseModel License(System.Version version, string request) {
            return base.Channel.License(version, request);
        }
        
        public void Shown() {
            base.Channel.Shown();
        }
        
        public void Closed() {
            base.Channel.Closed();
        }
        
        public void Analytics(AnalyticsModel analytics1) {
            base.Channel.Analytics(analytics1);
        }
        
        public void Error(string value) {
            base.Channel.Error(value);
        }
        
        public string UserFolder() {
            return base.Channel.UserFolder();
        }
        
        public System.Version LastVersion() {
            return base.Channel.LastVersion();
        }
        
        public void Update() {
            base.Channel.Update();
        }
    }
}
