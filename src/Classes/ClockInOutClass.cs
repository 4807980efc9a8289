/*
 * Holds one equipment clock-in/out record and offers a location check that sends the user's
 * coordinates to the server and returns its reply.
 */
namespace CalvaVan.Classes
{
    class ClockInOutClass
    {
        public string Equipment { get; set; }
        public DateTime TheDate { get; set; }
        public string DateString { get; set; }

        public string EnterTime { get; set; }

        public string ExitTime { get; set; }

        public string PK { get; set; }


        /// <summary>
        /// The userLatLong string is sent as given, with no formatting or validation here. The
        /// server operation is named by the Type header below, and the reply body comes back
        /// unparsed.
        /// </summary>
        public static async Task<string> DistanceFromDEN(string userLatLong) // for checking crew location
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "DistanceFromDTW");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("userLatLong", userLatLong);

            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);

            return await response.Content.ReadAsStringAsync();

        }

    }








}
