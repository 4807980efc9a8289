/*
 * Handles maintenance clock-in and clock-out for the current operator. Every call reads
 * App.OperatorUnique at the moment it runs, so that value must be set first, either at start from
 * Preferences or by the login page. The clock calls post a location string and return the reply
 * text. IsClockedIntoMaintenance parses its reply as a boolean, while AllowMaintenanceClockIn
 * returns its reply raw.
 */
using Newtonsoft.Json;

namespace CalvaVan.Classes
{
    public class MaintenanceClass
    {

        /// <summary>
        /// The latlong argument is sent as given in a "Location" header, with no formatting done
        /// here.
        /// </summary>
        public static async Task<string> ResquestMaintenanceClockIn(string latlong)
        {
            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Post;
            claimRequest.Headers.Add("Type", "ResquestMaintenanceClockIn");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("ID", App.OperatorUnique);
            claimRequest.Headers.Add("Location", latlong);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            var results = response.Content.ReadAsStringAsync().Result;
            return results;
        }



        /// <summary>
        /// Mirrors the clock-in call under a different operation name, with the same headers.
        /// </summary>
        public static async Task<string> ResquestMaintenanceClockOut(string latlong)
        {
            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Post;
            claimRequest.Headers.Add("Type", "ResquestMaintenanceClockOut");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("ID", App.OperatorUnique);
            claimRequest.Headers.Add("Location", latlong);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            var results = response.Content.ReadAsStringAsync().Result;
            return results;
        }

        /// <summary>
        /// Asks the server whether the current operator is clocked into maintenance and turns the
        /// reply into a bool.
        /// </summary>
        public static async Task<bool> IsClockedIntoMaintenance()
        {
            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "IsClockedIntoMaintenance");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("ID", App.OperatorUnique);

            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            var results = response.Content.ReadAsStringAsync().Result;
            // Convert.ToBoolean accepts "True" or "False" in any case, with surrounding spaces.
            // Any other reply, such as an empty string or "1", throws FormatException.
            return Convert.ToBoolean(results);
        }


        /// <summary>
        /// The reply text is returned unchanged, and the nullable return type has no effect on it.
        /// </summary>
        public static async Task<string?> AllowMaintenanceClockIn()
        {
            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "AllowMaintenanceClockIn");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("ID", App.OperatorUnique);

            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            var results = response.Content.ReadAsStringAsync().Result;
            return results;
        }

    }



}
