/*
 * Wraps a JSON API reply whose payload of type T can only be read through GetDataAsync. Code 100
 * means success and returns the payload. Any other code clears the payload and, when a dialog
 * service is passed, shows Message in an alert with an OK button. A 403 code with a navigation
 * service also opens the login page.
 */
using Synolin.Constants;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;

namespace Synolin.Models
{
    public class ApiResponse<T>
    {
        [JsonProperty("isAuthorised")]
        public int isAuthorised { get; set; }
        [JsonProperty("Code")]
        public int Code { get; set; }
        [JsonProperty("Message")]
        public string Message { get; set; }
        [JsonProperty("Succeeded")]
        public int Succeeded { get; set; }
        [JsonProperty("Data")]
        T Data { get; set; }
        
        public ApiResponse() => Data = default(T);
       

        public void SetData(T data) => Data = data;

        public async Task<T> GetDataAsync(INavigationService navigationService = null, IPageDialogService dialogService = null)
        {
            if (Code == 100)
            {
                
                    return Data;
            }

            // Any code other than 100 discards whatever payload arrived, so the caller gets
            // default(T), which is null for reference types.
            Data = default(T);
            if (dialogService != null)
                await dialogService.DisplayAlertAsync("Synolin", Message, "OK");

            // This runs only after the alert is awaited. A 403 with no navigation service just
            // shows the alert.
            if (Code == 403 && navigationService != null)
                await navigationService.NavigateAsync(Pages.Login);

            return Data;
        }
            
    }
}
