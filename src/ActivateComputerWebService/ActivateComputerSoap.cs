#pragma warning disable
namespace Ixbenix.ActivateComputerWebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ActivateComputerWebService.ActivateComputerSoap")]
    public interface ActivateComputerSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddComputer", ReplyAction="*")]
        AddComputerResponse AddComputer(AddComputerRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (AddComputer) of message AddComputerRequest does not match the default value (AddComputer)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddComputer", ReplyAction="*")]
        System.Threading.Tasks.Task<AddComputerResponse> AddComputerAsync(AddComputerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateKey", ReplyAction="*")]
        ValidateKeyResponse ValidateKey(ValidateKeyRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ValidateKey) of message ValidateKeyRequest does not match the default value (ValidateKey)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateKey", ReplyAction="*")]
        System.Threading.Tasks.Task<ValidateKeyResponse> ValidateKeyAsync(ValidateKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddNewComputerDK", ReplyAction="*")]
        AddNewComputerDKResponse AddNewComputerDK(AddNewComputerDKRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (AddNewComputerDK) of message AddNewComputerDKRequest does not match the default value (AddNewComputerDK)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AddNewComputerDK", ReplyAction="*")]
        System.Threading.Tasks.Task<AddNewComputerDKResponse> AddNewComputerDKAsync(AddNewComputerDKRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateNewKeyDK", ReplyAction="*")]
        ValidateNewKeyDKResponse ValidateNewKeyDK(ValidateNewKeyDKRequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (ValidateNewKeyDK) of message ValidateNewKeyDKRequest does not match the default value (ValidateNewKeyDK)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateNewKeyDK", ReplyAction="*")]
        System.Threading.Tasks.Task<ValidateNewKeyDKResponse> ValidateNewKeyDKAsync(ValidateNewKeyDKRequest request);
    }
}
#pragma warning restore
