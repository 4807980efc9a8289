/*
 * Equipment record plus static server calls for listing, scheduling, availability, photos and
 * favorites. Each call builds a fresh request to the same endpoint, names the operation in a
 * "Type" header, sends the API key in "Key" and passes its arguments as further headers, then
 * reads the reply as text. List calls deserialize that text with Newtonsoft into EquipmentClass,
 * CrewClass, string or byte arrays; the others return it raw. Scheduling calls format times to the
 * hour, and no call shares state with another.
 */
using Newtonsoft.Json;

namespace CalvaVan.Classes
{
    public class EquipmentClass
    {
        public string MakeModel { get; set; }
        public string Barcode { get; set; }
        /// <summary>
        /// Newtonsoft fills these from matching JSON names. A reply can supply the time as a
        /// DateTime, as a preformatted string, or both.
        /// </summary>
        public DateTime AvailableTime { get; set; }
        public string AvailableTimeStr { get; set; }
        public string UserID { get; set; }
        public string EquipmentType { get; set; }
        public string RowColor { get; set; }
        public string LocationName { get; set; }
        public string ClockInNotes { get; set; }
        public string OperatorName { get; set; }

        /// <summary>
        /// Returns null when the reply is JSON null, and throws when the reply is not JSON. The
        /// same holds for every deserializing call below.
        /// </summary>
        public static async Task<List<EquipmentClass>> GetEquipmentListByLocation(string locationID) // Get The avaliable equipment for the location this operator is using.
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetEquipmentListByLocation");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("locationID", locationID);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<EquipmentClass>>(results);

        }

        /// <summary>
        /// Works the same as the location lookup, keyed by equipment type instead.
        /// </summary>
        public static async Task<List<EquipmentClass>> GetEquipmentListByType(string equipType) // Get The avaliable equipment for the type selected.
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetEquipmentListByType");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("equipType", equipType);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<EquipmentClass>>(results);

        }



        /// <summary>
        /// Works the same as the type lookup, but sends a classification header.
        /// </summary>
        public static async Task<List<EquipmentClass>> GetEquipmentListByClassification(string classification) // Get The avaliable equipment for the classification selected.
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetEquipmentListByClassification");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("classification", classification);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<EquipmentClass>>(results);

        }




        /// <summary>
        /// Asks for the scheduled entries of one machine, identified by its barcode.
        /// </summary>
        public static async Task<List<EquipmentClass>> GetEquipmentSchedule(string barcode)
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetEquipmentSchedule");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("barcode", barcode);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<EquipmentClass>>(results);

        }


        /// <summary>
        /// Sends no argument header, so the server decides which schedule entries come back.
        /// </summary>
        public static async Task<List<EquipmentClass>> GetCompleteEquipmentSchedule()
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetCompleteEquipmentSchedule");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<EquipmentClass>>(results);

        }


        /// <summary>
        /// Asks for the schedule entries of one user, sent in the "userID" header.
        /// </summary>
        public static async Task<List<EquipmentClass>> GetUserEquipmentSchedule(string userID)
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetUserEquipmentSchedule");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("userID", userID);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<EquipmentClass>>(results);

        }

        public static async Task<string> SetEquipmentSchedule(string barcode, DateTime time, string operatorID)
        {
            // Example: 14:45 becomes "… 02PM" after the date. Minutes are dropped, so any two
            // times within the same hour produce the same string. With no culture argument, the
            // date separator and the AM/PM marker follow the device's current culture.
            string timeString = time.ToString("MM/dd/yyyy hhtt");
            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Post;
            claimRequest.Headers.Add("Type", "SetEquipmentSchedule");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            // Here the operator is sent in an "ID" header rather than an "operatorID" header.
            claimRequest.Headers.Add("ID", operatorID);
            claimRequest.Headers.Add("barcode", barcode);
            claimRequest.Headers.Add("time", timeString);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            var results = response.Content.ReadAsStringAsync().Result;
            // The reply text is returned unparsed, so the caller decides what counts as success.
            return results;

        }




        /// <summary>
        /// Builds its time string in the same hour-level format as SetEquipmentSchedule and sends
        /// the same three headers under a different operation name.
        /// </summary>
        public static async Task<string> RemoveTime(string barcode, DateTime time, string operatorID)
        {
            string timeString = time.ToString("MM/dd/yyyy hhtt");
            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Post;
            claimRequest.Headers.Add("Type", "RemoveTime");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("ID", operatorID);
            claimRequest.Headers.Add("barcode", barcode);
            claimRequest.Headers.Add("time", timeString);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            var results = response.Content.ReadAsStringAsync().Result;
            return results;

        }



        /// <summary>
        /// Returns the availability reply as raw text, with no parsing.
        /// </summary>
        public static async Task<string> GetEquipmentAvailability(string equipType)
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetEquipmentAvailability");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("equipType", equipType);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return results;

        }




        /// <summary>
        /// Same as GetEquipmentAvailability, keyed by classification instead of equipment type.
        /// </summary>
        public static async Task<string> GetEquipmentAvailabilityClassification(string classification)
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetEquipmentAvailabilityClassification");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("classification", classification);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return results;

        }


        /// <summary>
        /// Deserializes the reply into EquipmentClass items. Only properties whose names match the
        /// JSON are filled.
        /// </summary>
        public static async Task<List<EquipmentClass>> GetPreferredOperatorInfo(string userID)
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetPreferredOperatorInfo");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("userID", userID);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<EquipmentClass>>(results);

        }


        /// <summary>
        /// Sends no arguments, and returns the reply text as is for the caller to interpret.
        /// </summary>
        public static async Task<string> IsEnrollmentOpen()
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "IsEnrollmentOpen");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");



            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return results;

        }




        /// <summary>
        /// The reply is read as CrewClass items, so location data arrives through fields such as
        /// LocationAreaPK and CrewName.
        /// </summary>
        public static async Task<List<CrewClass>> GetLocationNamesList()
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetLocationNamesList");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<CrewClass>>(results);

        }

        /// <summary>
        /// Returns equipment type names as a list of strings.
        /// </summary>
        public static async Task<List<string>> GetEquipmentTypes()
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetEquipmentTypes");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<string>>(results);

        }







        /// <summary>
        /// The barcode travels in an "equipmentID" header. Newtonsoft reads a JSON string as base64
        /// when the target type is byte[].
        /// </summary>
        public static async Task<byte[]> GetEquipmentPic(string barcode)
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "GetEquipmentPic");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("equipmentID", barcode);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<byte[]>(results);

        }

        /// <summary>
        /// The call uses GET even though it changes a favorite. bool.ToString sends "True" or
        /// "False".
        /// </summary>
        public static async Task<string> LikeEquipment(string barcode, string operatorID, bool isFavorite)
        {
            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "LikeEquipment");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("barcode", barcode);
            claimRequest.Headers.Add("operatorID", operatorID);
            claimRequest.Headers.Add("isFavorite", isFavorite.ToString());



            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return results;


        }



        /// <summary>
        /// The userID argument is sent in the "operatorID" header.
        /// </summary>
        public static async Task<List<EquipmentClass>> WhoIsScheduled(string userID)
        {

            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Get;
            claimRequest.Headers.Add("Type", "WhoIsScheduled");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("operatorID", userID);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            string results = await response.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<List<EquipmentClass>>(results);

        }







    }




}
