namespace VelneRio.Launcher.WCF {
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// The launcher's licence reply: an error code, or the encrypted licence, its key and the
    /// signed answer to the request.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseModel", Namespace="http://schemas.datacontract.org/2004/07/VelneRio.Launcher.WCF")]
    internal partial class LicenseModel {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Error { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string License { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Response { get; set; }
    }
}
