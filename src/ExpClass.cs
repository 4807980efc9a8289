/*
 * Reads and updates one operator's experience record through a single web endpoint, which tells
 * the two requests apart by the Type header. GetExperience sends a GET that names the operator via
 * App.OperatorUnique and turns the JSON reply into this class. UpdateExperience posts the
 * experience type and certification flag as headers and reports success from the status code.
 */
namespace CalvaVan;

class ExpClass
{
    /// <summary>
    /// Each property is filled from the JSON field of the same name; fields missing from the reply
    /// stay null.
    /// </summary>
    public string Trucking { get; set; }
    public string Broom { get; set; }
    public string LoaderPlow { get; set; }
    public string LoadingLoader { get; set; }
    public string SnowBlower { get; set; }
    public string Dozer { get; set; }
    public string ChemicalTruck { get; set; }
    public string LargeSnowPusher { get; set; }
    public string SmallFormatLoader { get; set; }
    public string Melter { get; set; }
    public string Foreman { get; set; }

    public static async Task<ExpClass> GetExperience()
    {
        var request = new HttpRequestMessage();
        request.RequestUri = new Uri("https://snowapp.example/appdata.aspx?ufds87ojsdan=ACCESS_TOKEN_PLACEHOLDER");
        request.Method = HttpMethod.Get;
        request.Headers.Add("Type", "GetExperience");
        request.Headers.Add("Key", "API_KEY_PLACEHOLDER");
        request.Headers.Add("userID", App.OperatorUnique);
        HttpClient client = new HttpClient();


        // Nothing here catches exceptions, so a failed send reaches the caller, unlike in
        // UpdateExperience.
        var response = await client.SendAsync(request);

        var resultObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ExpClass>(await response.Content.ReadAsStringAsync());

        return resultObject;
    }

    /// <summary>
    /// True when the service took the change. Any exception inside the try is caught here and
    /// comes back as false.
    /// </summary>
    public async static Task<bool> UpdateExperience(string expType, bool isCert)
    {
        try
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://snowapp.example/appdata.aspx?ufds87ojsdan=ACCESS_TOKEN_PLACEHOLDER");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "UpdateExpMatrix");
            request.Headers.Add("Key", "API_KEY_PLACEHOLDER");
            request.Headers.Add("userID", App.OperatorUnique);
            // bool.ToString gives "True" or "False", capitalised, so the header carries those
            // exact strings.
            request.Headers.Add("isCert", isCert.ToString());
            request.Headers.Add("expType", expType);
            HttpClient client = new HttpClient();
            var response = await client.SendAsync(request);
            // Only the status code is read; the response body is ignored.
            return response.IsSuccessStatusCode;
        }
        catch (Exception exc)
        {
            return false;
        }
    }
}
