#pragma warning disable 1591

namespace VeldeVan.Dradevo.com.dradevopro.www {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3053")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GetSimulatorsSoap", Namespace="http://simulator-service.example/webservice/")]
    public class GetSimulators : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetSimulatorByNameOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsScreeningSimulatorsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetListOfAvailableSimsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ZZ_Test_GetPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback ZZ_TEST_GetMainSimulatorOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public GetSimulators() {
            this.Url = "http://www.simulator-service.example/webservice/getsimulators.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GetSimulatorByNameCompletedEventHandler GetSimulatorByNameCompleted;
        
        public event IsScreeningSimulatorsCompletedEventHandler IsScreeningSimulatorsCompleted;
        
        public event GetListOfAvailableSimsCompletedEventHandler GetListOfAvailableSimsCompleted;
        
        public event ZZ_Test_GetPathCompletedEventHandler ZZ_Test_GetPathCompleted;
        
        public event ZZ_TEST_GetMainSimulatorCompletedEventHandler ZZ_TEST_GetMainSimulatorCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://simulator-service.example/webservice/GetSimulatorByName", RequestNamespace="http://simulator-service.example/webservice/", ResponseNamespace="http://simulator-service.example/webservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SimData GetSimulatorByName(string In_strSerialNum, string In_strDradeVoVersion, string In_strSimName, ref bool Ret_bCNX, ref string Ret_strMessage) {
            object[] results = this.Invoke("GetSimulatorByName", new object[] {
                        In_strSerialNum,
                        In_strDradeVoVersion,
                        In_strSimName,
                        Ret_bCNX,
                        Ret_strMessage});
            Ret_bCNX = ((bool)(results[1]));
            Ret_strMessage = ((string)(results[2]));
            return ((SimData)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSimulatorByName(string In_strSerialNum, string In_strDradeVoVersion, string In_strSimName, bool Ret_bCNX, string Ret_strMessage, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSimulatorByName", new object[] {
                        In_strSerialNum,
                        In_strDradeVoVersion,
                        In_strSimName,
                        Ret_bCNX,
                        Ret_strMessage}, callback, asyncState);
        }
        
        public SimData EndGetSimulatorByName(System.IAsyncResult asyncResult, out bool Ret_bCNX, out string Ret_strMessage) {
            object[] results = this.EndInvoke(asyncResult);
            Ret_bCNX = ((bool)(results[1]));
            Ret_strMessage = ((string)(results[2]));
            return ((SimData)(results[0]));
        }
        
        public void GetSimulatorByNameAsync(string In_strSerialNum, string In_strDradeVoVersion, string In_strSimName, bool Ret_bCNX, string Ret_strMessage) {
            this.GetSimulatorByNameAsync(In_strSerialNum, In_strDradeVoVersion, In_strSimName, Ret_bCNX, Ret_strMessage, null);
        }
        
        public void GetSimulatorByNameAsync(string In_strSerialNum, string In_strDradeVoVersion, string In_strSimName, bool Ret_bCNX, string Ret_strMessage, object userState) {
            if ((this.GetSimulatorByNameOperationCompleted == null)) {
                this.GetSimulatorByNameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSimulatorByNameOperationCompleted);
            }
            this.InvokeAsync("GetSimulatorByName", new object[] {
                        In_strSerialNum,
                        In_strDradeVoVersion,
                        In_strSimName,
                        Ret_bCNX,
                        Ret_strMessage}, this.GetSimulatorByNameOperationCompleted, userState);
        }
        
        private void OnGetSimulatorByNameOperationCompleted(object arg) {
            if ((this.GetSimulatorByNameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSimulatorByNameCompleted(this, new GetSimulatorByNameCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://simulator-service.example/webservice/IsScreeningSimulators", RequestNamespace="http://simulator-service.example/webservice/", ResponseNamespace="http://simulator-service.example/webservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsScreeningSimulators(string In_strSerialNum, string In_strDradeVoVersion, ref bool Ret_bCNX, ref string Ret_strMessage) {
            object[] results = this.Invoke("IsScreeningSimulators", new object[] {
                        In_strSerialNum,
                        In_strDradeVoVersion,
                        Ret_bCNX,
                        Ret_strMessage});
            Ret_bCNX = ((bool)(results[1]));
            Ret_strMessage = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsScreeningSimulators(string In_strSerialNum, string In_strDradeVoVersion, bool Ret_bCNX, string Ret_strMessage, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsScreeningSimulators", new object[] {
                        In_strSerialNum,
                        In_strDradeVoVersion,
                        Ret_bCNX,
                        Ret_strMessage}, callback, asyncState);
        }
        
        public bool EndIsScreeningSimulators(System.IAsyncResult asyncResult, out bool Ret_bCNX, out string Ret_strMessage) {
            object[] results = this.EndInvoke(asyncResult);
            Ret_bCNX = ((bool)(results[1]));
            Ret_strMessage = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        public void IsScreeningSimulatorsAsync(string In_strSerialNum, string In_strDradeVoVersion, bool Ret_bCNX, string Ret_strMessage) {
            this.IsScreeningSimulatorsAsync(In_strSerialNum, In_strDradeVoVersion, Ret_bCNX, Ret_strMessage, null);
        }
        
        public void IsScreeningSimulatorsAsync(string In_strSerialNum, string In_strDradeVoVersion, bool Ret_bCNX, string Ret_strMessage, object userState) {
            if ((this.IsScreeningSimulatorsOperationCompleted == null)) {
                this.IsScreeningSimulatorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsScreeningSimulatorsOperationCompleted);
            }
            this.InvokeAsync("IsScreeningSimulators", new object[] {
                        In_strSerialNum,
                        In_strDradeVoVersion,
                        Ret_bCNX,
                        Ret_strMessage}, this.IsScreeningSimulatorsOperationCompleted, userState);
        }
        
        private void OnIsScreeningSimulatorsOperationCompleted(object arg) {
            if ((this.IsScreeningSimulatorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsScreeningSimulatorsCompleted(this, new IsScreeningSimulatorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://simulator-service.example/webservice/GetListOfAvailableSims", RequestNamespace="http://simulator-service.example/webservice/", ResponseNamespace="http://simulator-service.example/webservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OnlineSimulators GetListOfAvailableSims(string In_strSerialNum, string In_strDradeVoVersion, ref bool Ret_bCNX, ref string Ret_strMessage, string In_strDifficulty, bool In_bSingleOutputDOEReqd, bool In_DualOutputDOEReqd, bool In_BasicStatsReqd, bool In_MSAReqd, bool In_DFSSReqd) {
            object[] results = this.Invoke("GetListOfAvailableSims", new object[] {
                        In_strSerialNum,
                        In_strDradeVoVersion,
                        Ret_bCNX,
                        Ret_strMessage,
                        In_strDifficulty,
                        In_bSingleOutputDOEReqd,
                        In_DualOutputDOEReqd,
                        In_BasicStatsReqd,
                        In_MSAReqd,
                        In_DFSSReqd});
            Ret_bCNX = ((bool)(results[1]));
            Ret_strMessage = ((string)(results[2]));
            return ((OnlineSimulators)(results[0]));
        }
        
        public System.IAsyncResult BeginGetListOfAvailableSims(string In_strSerialNum, string In_strDradeVoVersion, bool Ret_bCNX, string Ret_strMessage, string In_strDifficulty, bool In_bSingleOutputDOEReqd, bool In_DualOutputDOEReqd, bool In_BasicStatsReqd, bool In_MSAReqd, bool In_DFSSReqd, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetListOfAvailableSims", new object[] {
                        In_strSerialNum,
                        In_strDradeVoVersion,
                        Ret_bCNX,
                        Ret_strMessage,
                        In_strDifficulty,
                        In_bSingleOutputDOEReqd,
                        In_DualOutputDOEReqd,
                        In_BasicStatsReqd,
                        In_MSAReqd,
                        In_DFSSReqd}, callback, asyncState);
        }
        
        public OnlineSimulators EndGetListOfAvailableSims(System.IAsyncResult asyncResult, out bool Ret_bCNX, out string Ret_strMessage) {
            object[] results = this.EndInvoke(asyncResult);
            Ret_bCNX = ((bool)(results[1]));
            Ret_strMessage = ((string)(results[2]));
            return ((OnlineSimulators)(results[0]));
        }
        
        public void GetListOfAvailableSimsAsync(string In_strSerialNum, string In_strDradeVoVersion, bool Ret_bCNX, string Ret_strMessage, string In_strDifficulty, bool In_bSingleOutputDOEReqd, bool In_DualOutputDOEReqd, bool In_BasicStatsReqd, bool In_MSAReqd, bool In_DFSSReqd) {
            this.GetListOfAvailableSimsAsync(In_strSerialNum, In_strDradeVoVersion, Ret_bCNX, Ret_strMessage, In_strDifficulty, In_bSingleOutputDOEReqd, In_DualOutputDOEReqd, In_BasicStatsReqd, In_MSAReqd, In_DFSSReqd, null);
        }
        
        public void GetListOfAvailableSimsAsync(string In_strSerialNum, string In_strDradeVoVersion, bool Ret_bCNX, string Ret_strMessage, string In_strDifficulty, bool In_bSingleOutputDOEReqd, bool In_DualOutputDOEReqd, bool In_BasicStatsReqd, bool In_MSAReqd, bool In_DFSSReqd, object userState) {
            if ((this.GetListOfAvailableSimsOperationCompleted == null)) {
                this.GetListOfAvailableSimsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetListOfAvailableSimsOperationCompleted);
            }
            this.InvokeAsync("GetListOfAvailableSims", new object[] {
                        In_strSerialNum,
                        In_strDradeVoVersion,
                        Ret_bCNX,
                        Ret_strMessage,
                        In_strDifficulty,
                        In_bSingleOutputDOEReqd,
                        In_DualOutputDOEReqd,
                        In_BasicStatsReqd,
                        In_MSAReqd,
                        In_DFSSReqd}, this.GetListOfAvailableSimsOperationCompleted, userState);
        }
        
        private void OnGetListOfAvailableSimsOperationCompleted(object arg) {
            if ((this.GetListOfAvailableSimsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetListOfAvailableSimsCompleted(this, new GetListOfAvailableSimsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://simulator-service.example/webservice/ZZ_Test_GetPath", RequestNamespace="http://simulator-service.example/webservice/", ResponseNamespace="http://simulator-service.example/webservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ZZ_Test_GetPath() {
            object[] results = this.Invoke("ZZ_Test_GetPath", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginZZ_Test_GetPath(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ZZ_Test_GetPath", new object[0], callback, asyncState);
        }
        
        public string EndZZ_Test_GetPath(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void ZZ_Test_GetPathAsync() {
            this.ZZ_Test_GetPathAsync(null);
        }
        
        public void ZZ_Test_GetPathAsync(object userState) {
            if ((this.ZZ_Test_GetPathOperationCompleted == null)) {
                this.ZZ_Test_GetPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnZZ_Test_GetPathOperationCompleted);
            }
            this.InvokeAsync("ZZ_Test_GetPath", new object[0], this.ZZ_Test_GetPathOperationCompleted, userState);
        }
        
        private void OnZZ_Test_GetPathOperationCompleted(object arg) {
            if ((this.ZZ_Test_GetPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ZZ_Test_GetPathCompleted(this, new ZZ_Test_GetPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://simulator-service.example/webservice/ZZ_TEST_GetMainSimulator", RequestNamespace="http://simulator-service.example/webservice/", ResponseNamespace="http://simulator-service.example/webservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SimData ZZ_TEST_GetMainSimulator() {
            object[] results = this.Invoke("ZZ_TEST_GetMainSimulator", new object[0]);
            return ((SimData)(results[0]));
        }
        
        public System.IAsyncResult BeginZZ_TEST_GetMainSimulator(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ZZ_TEST_GetMainSimulator", new object[0], callback, asyncState);
        }
        
        public SimData EndZZ_TEST_GetMainSimulator(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SimData)(results[0]));
        }
        
        public void ZZ_TEST_GetMainSimulatorAsync() {
            this.ZZ_TEST_GetMainSimulatorAsync(null);
        }
        
        public void ZZ_TEST_GetMainSimulatorAsync(object userState) {
            if ((this.ZZ_TEST_GetMainSimulatorOperationCompleted == null)) {
                this.ZZ_TEST_GetMainSimulatorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnZZ_TEST_GetMainSimulatorOperationCompleted);
            }
            this.InvokeAsync("ZZ_TEST_GetMainSimulator", new object[0], this.ZZ_TEST_GetMainSimulatorOperationCompleted, userState);
        }
        
        private void OnZZ_TEST_GetMainSimulatorOperationCompleted(object arg) {
            if ((this.ZZ_TEST_GetMainSimulatorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ZZ_TEST_GetMainSimulatorCompleted(this, new ZZ_TEST_GetMainSimulatorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

#pragma warning restore 1591
