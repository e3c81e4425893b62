namespace Ixbenix.ActivateComputerWebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ActivateComputerSoapClient : System.ServiceModel.ClientBase<ActivateComputerSoap>, ActivateComputerSoap {
        
        public ActivateComputerSoapClient() {
        }
        
        public ActivateComputerSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ActivateComputerSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ActivateComputerSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ActivateComputerSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddComputerResponse ActivateComputerSoap.AddComputer(AddComputerRequest request) {
            return base.Channel.AddComputer(request);
        }
        
        public string AddComputer(ArrayOfString customer, string computerId, int keyTypeId) {
            AddComputerRequest inValue = new AddComputerRequest();
            inValue.Body = new AddComputerRequestBody();
            inValue.Body.customer = customer;
            inValue.Body.computerId = computerId;
            inValue.Body.keyTypeId = keyTypeId;
            AddComputerResponse retVal = ((ActivateComputerSoap)(this)).AddComputer(inValue);
            return retVal.Body.AddComputerResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddComputerResponse> ActivateComputerSoap.AddComputerAsync(AddComputerRequest request) {
            return base.Channel.AddComputerAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddComputerResponse> AddComputerAsync(ArrayOfString customer, string computerId, int keyTypeId) {
            AddComputerRequest inValue = new AddComputerRequest();
            inValue.Body = new AddComputerRequestBody();
            inValue.Body.customer = customer;
            inValue.Body.computerId = computerId;
            inValue.Body.keyTypeId = keyTypeId;
            return ((ActivateComputerSoap)(this)).AddComputerAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValidateKeyResponse ActivateComputerSoap.ValidateKey(ValidateKeyRequest request) {
            return base.Channel.ValidateKey(request);
        }
        
        public string ValidateKey(string computerId, string key) {
            ValidateKeyRequest inValue = new ValidateKeyRequest();
            inValue.Body = new ValidateKeyRequestBody();
            inValue.Body.computerId = computerId;
            inValue.Body.key = key;
            ValidateKeyResponse retVal = ((ActivateComputerSoap)(this)).ValidateKey(inValue);
            return retVal.Body.ValidateKeyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ValidateKeyResponse> ActivateComputerSoap.ValidateKeyAsync(ValidateKeyRequest request) {
            return base.Channel.ValidateKeyAsync(request);
        }
        
        public System.Threading.Tasks.Task<ValidateKeyResponse> ValidateKeyAsync(string computerId, string key) {
            ValidateKeyRequest inValue = new ValidateKeyRequest();
            inValue.Body = new ValidateKeyRequestBody();
            inValue.Body.computerId = computerId;
            inValue.Body.key = key;
            return ((ActivateComputerSoap)(this)).ValidateKeyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddNewComputerDKResponse ActivateComputerSoap.AddNewComputerDK(AddNewComputerDKRequest request) {
            return base.Channel.AddNewComputerDK(request);
        }
        
        public string AddNewComputerDK(ArrayOfString customer, string computerId) {
            AddNewComputerDKRequest inValue = new AddNewComputerDKRequest();
            inValue.Body = new AddNewComputerDKRequestBody();
            inValue.Body.customer = customer;
            inValue.Body.computerId = computerId;
            AddNewComputerDKResponse retVal = ((ActivateComputerSoap)(this)).AddNewComputerDK(inValue);
            return retVal.Body.AddNewComputerDKResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<AddNewComputerDKResponse> ActivateComputerSoap.AddNewComputerDKAsync(AddNewComputerDKRequest request) {
            return base.Channel.AddNewComputerDKAsync(request);
        }
        
        public System.Threading.Tasks.Task<AddNewComputerDKResponse> AddNewComputerDKAsync(ArrayOfString customer, string computerId) {
            AddNewComputerDKRequest inValue = new AddNewComputerDKRequest();
            inValue.Body = new AddNewComputerDKRequestBody();
            inValue.Body.customer = customer;
            inValue.Body.computerId = computerId;
            return ((ActivateComputerSoap)(this)).AddNewComputerDKAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValidateNewKeyDKResponse ActivateComputerSoap.ValidateNewKeyDK(ValidateNewKeyDKRequest request) {
            return base.Channel.ValidateNewKeyDK(request);
        }
        
        public string ValidateNewKeyDK(string computerId, int licenseId) {
            ValidateNewKeyDKRequest inValue = new ValidateNewKeyDKRequest();
            inValue.Body = new ValidateNewKeyDKRequestBody();
            inValue.Body.computerId = computerId;
            inValue.Body.licenseId = licenseId;
            ValidateNewKeyDKResponse retVal = ((ActivateComputerSoap)(this)).ValidateNewKeyDK(inValue);
            return retVal.Body.ValidateNewKeyDKResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ValidateNewKeyDKResponse> ActivateComputerSoap.ValidateNewKeyDKAsync(ValidateNewKeyDKRequest request) {
            return base.Channel.ValidateNewKeyDKAsync(request);
        }
        
        public System.Threading.Tasks.Task<ValidateNewKeyDKResponse> ValidateNewKeyDKAsync(string computerId, int licenseId) {
            ValidateNewKeyDKRequest inValue = new ValidateNewKeyDKRequest();
            inValue.Body = new ValidateNewKeyDKRequestBody();
            inValue.Body.computerId = computerId;
            inValue.Body.licenseId = licenseId;
            return ((ActivateComputerSoap)(this)).ValidateNewKeyDKAsync(inValue);
        }
    }
}
