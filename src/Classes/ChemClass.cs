/*
 * Holds one chemical pay-rate row and makes two server calls. GetChemTypes fetches the rows for an
 * operator, matter type and crew, and Newtonsoft deserializes them from JSON. AddChemEntry posts
 * one usage entry and returns the reply text. Both calls name the server operation in a "Type"
 * header and pass every argument as a further header.
 */
using Newtonsoft.Json;

namespace CalvaVan.Classes
{
    public class ChemClass
    {

        public string ChemPayRatePK { get; set; }
        public string MatterType { get; set; }

        public string ChemType { get; set; }

        public string AreaApplied { get; set; }
        public string AmountUsed { get; set; }
        public string PayRateAmount { get; set; }



        public static async Task<List<ChemClass>> GetChemTypes(string operatorID, string matterType, string crew)
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetChemTypes");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("operatorID", operatorID);
            claimRequest.Headers.Add("matterType", matterType);
            claimRequest.Headers.Add("crew", crew);

            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);

            string results = await response.Content.ReadAsStringAsync();

            try
            {
                // The reply is checked for a failure marker before JSON parsing. Split on an empty
                // reply yields one empty element, so this test does not throw on empty input.
                if (results.Split("~")[0] == "Fail") // sometimes server outages would time out we need to catch this and allow the user to try anything.
                {
                    var emptyList = new List<ChemClass>();
                    var temp = new ChemClass();
                    // Example: for the reply "Fail~timeout", the caller gets a one-item list whose
                    // ChemType is "Fail~timeout". Callers must check for this item before treating
                    // the list as chemical types.
                    temp.ChemType = results; // yup really hacky but its not worth the effort to create anther way to return the results and allow the user to press a canel or ok.
                    emptyList.Add(temp);
                    return emptyList;

                }
            }
            catch
            {

            }

            // A JSON null reply gives null here. Text that is not JSON throws from Newtonsoft, and
            // that exception reaches the caller.
            return JsonConvert.DeserializeObject<List<ChemClass>>(results);

        }

        /// <summary>
        /// Every value is passed as a string header, and the server's reply is returned without any
        /// interpretation.
        /// </summary>
        public static async Task<string> AddChemEntry(string amountUsed, string crew, string areaApplied, string operatorID, string chemPrice)
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Post;
            claimRequest.Headers.Add("Type", "AddChemEntry");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("operatorID", operatorID);
            claimRequest.Headers.Add("amountUsed", amountUsed);
            claimRequest.Headers.Add("crew", crew);
            claimRequest.Headers.Add("areaApplied", areaApplied);
            claimRequest.Headers.Add("chemPrice", chemPrice);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);

            string results = await response.Content.ReadAsStringAsync();

            return results;
        }


    }








}
