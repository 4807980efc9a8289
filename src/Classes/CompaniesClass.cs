/*
 * Fetches the list of company names from the server as a JSON string array. Newtonsoft
 * deserializes it, and a JSON null reply gives null.
 */
using Microsoft.Maui.Controls;
using Newtonsoft.Json;


namespace CalvaVan.Classes
{
    class CompaniesClass
    {

        public static async Task<List<string>> GetCompanies()
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetCompanies");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            // Text that is not JSON throws from the deserializer and reaches the caller.
            return JsonConvert.DeserializeObject<List<string>>(results);

        }

    }


}
