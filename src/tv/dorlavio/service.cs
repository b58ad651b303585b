namespace DralaRix.tv.dorlavio {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;


    /// <summary>
    /// Client of the licence web service; its address is the setting DralaRix_tv_dorlavio_MathService.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="mathServiceBinding", Namespace="urn:mathService")]
    public partial class MathService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        private System.Threading.SendOrPostCallback activateOperationCompleted;

        public MathService() {
            this.Url = global::DralaRix.Properties.Settings.Default.DralaRix_tv_dorlavio_MathService;
        }

        public event activateCompletedEventHandler activateCompleted;

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:mathService#activate", RequestNamespace="urn:mathService", ResponseNamespace="urn:mathService")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string activate(string code) {
            object[] results = this.Invoke("activate", new object[] {
                        code});
            return ((string)(results[0]));
        }

        public void activateAsync(string code) {
            if ((this.activateOperationCompleted == null)) {
                this.activateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnactivateOperationCompleted);
            }
            this.InvokeAsync("activate", new object[] {
                        code}, this.activateOperationCompleted, null);
        }

        private void OnactivateOperationCompleted(object arg) {
            if ((this.activateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.activateCompleted(this, new activateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void activateCompletedEventHandler(object sender, activateCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void addCompletedEventHandler(object sender, addCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class activateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal activateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class addCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        internal addCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }
}
