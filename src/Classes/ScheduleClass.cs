/*
 * Wraps calls to one schedule web endpoint in static async methods, each of which builds a fresh
 * request to the same URL and names the operation in a "Type" header. Every argument travels as
 * another header; AcceptOpenSchedule alone also sends a body. Read operations deserialize the
 * response text with Json.NET into lists of ScheduleClass rows. Of the POST methods, most return
 * the raw reply text unchanged, GenerateSchedule deserializes a string list, and the two
 * schedule-time methods parse the text as a DateTime. The methods share no state, so they can be
 * called in any order.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace CalvaVan.Classes
{
    /// <summary>
    /// One schedule row as the service returns it. Json.NET fills these properties from JSON keys,
    /// matching names case-insensitively, and leaves a property whose key is absent at its default:
    /// null for the strings and DateTime.MinValue for the two DateTime values.
    /// </summary>
    public class ScheduleClass
    {
        public string Barcode { get; set; }
        public string MakeModel { get; set; }
        /// <summary>
        /// StartTime and StartTimeStr are filled independently from separate keys, and nothing here
        /// keeps them consistent; the same holds for EndTime and EndTimeStr.
        /// </summary>
        public DateTime StartTime { get; set; }
        public string StartTimeStr { get; set; }
        public DateTime EndTime { get; set; }
        public string EndTimeStr { get; set; }
        public string OperatorName { get; set; }
        /// <summary>
        /// Fetches the clock-ins scheduled for the hour that contains time, sending that hour key
        /// in a timeString header. The whole body is deserialized as a JSON array, so a JSON null
        /// body returns null rather than an empty list, and text that is not an array throws from
        /// DeserializeObject.
        /// </summary>
        public static async Task<List<ScheduleClass>> GetScheduledClockIns(DateTime time)
        {
            var request = new HttpRequestMessage();
            // The operation is selected by the Type header below, not by this URL; every method in
            // this class posts or gets the same address.
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Get;
            request.Headers.Add("Type", "GetScheduledClockIns");
            // A Key header goes with every request in this class.
            request.Headers.Add("Key", "YOUR_API_KEY");
            // The "htt" format keeps only the date and the hour, so minutes are dropped: 14:45 on
            // 5 March 2024 gives "2024/03/05 2PM", on every device whatever its culture.
            string timeString = time.ToString("yyyy/MM/dd htt", CultureInfo.InvariantCulture);
            request.Headers.Add("timeString", timeString);

            HttpClient client = new HttpClient();
            // SendAsync does not throw for HTTP error statuses, so the body of an error response
            // is still read and handed to the deserializer.
            HttpResponseMessage response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            List<ScheduleClass> content = JsonConvert.DeserializeObject<List<ScheduleClass>>(result);
            return content;


        }

        /// <summary>
        /// Location-restricted form of GetScheduledClockIns; locationID is added as one more
        /// header, sent exactly as given.
        /// </summary>
        public static async Task<List<ScheduleClass>> GetScheduledClockInsLocation(DateTime time, string locationID)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Get;
            request.Headers.Add("Type", "GetScheduledClockInsLocation");
            request.Headers.Add("Key", "YOUR_API_KEY");
            // This uses the same hour-level key as GetScheduledClockIns, so a time of 14:05 and a
            // time of 14:55 on the same day query the same slot.
            string timeString = time.ToString("yyyy/MM/dd htt", CultureInfo.InvariantCulture);
            request.Headers.Add("timeString", timeString);
            request.Headers.Add("locationID", locationID);
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            List<ScheduleClass> content = JsonConvert.DeserializeObject<List<ScheduleClass>>(result);
            return content;
        }
        /// <summary>
        /// The request differs from GetScheduledClockIns only in its Type value, and the reply has
        /// the same ScheduleClass row shape.
        /// </summary>
        public static async Task<List<ScheduleClass>> GetWhoIsOnSchedule(DateTime time)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Get;
            request.Headers.Add("Type", "GetWhoIsOnSchedule");
            request.Headers.Add("Key", "YOUR_API_KEY");
            string timeString = time.ToString("yyyy/MM/dd htt", CultureInfo.InvariantCulture);
            request.Headers.Add("timeString", timeString);

            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            List<ScheduleClass> content = JsonConvert.DeserializeObject<List<ScheduleClass>>(result);
            return content;
        }
        /// <summary>
        /// Location-restricted form of GetWhoIsOnSchedule, adding locationID as an extra header.
        /// </summary>
        public static async Task<List<ScheduleClass>> GetWhoIsOnScheduleLocation(DateTime time,string locationID)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Get;
            request.Headers.Add("Type", "GetWhoIsOnScheduleLocation");
            request.Headers.Add("Key", "YOUR_API_KEY");
            string timeString = time.ToString("yyyy/MM/dd htt", CultureInfo.InvariantCulture);
            request.Headers.Add("timeString", timeString);
            request.Headers.Add("locationID", locationID);

            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            List<ScheduleClass> content = JsonConvert.DeserializeObject<List<ScheduleClass>>(result);
            return content;
        }

        /// <summary>
        /// Posts with no body, carrying operatorID in a header, and returns the reply text unparsed
        /// whatever the HTTP status.
        /// </summary>
        public static async Task<string> ClearUserSchedule(string operatorID)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "ClearUserSchedule");
            request.Headers.Add("Key", "YOUR_API_KEY");
            request.Headers.Add("operatorID", operatorID);
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Requests a generated schedule and returns the server's JSON string array. startDateTime
        /// and lastBarcode are sent exactly as given, with no formatting applied here, while
        /// shiftLength is sent as its decimal text, for example 8 becomes "8".
        /// </summary>
        public static async Task<List<string>> GenerateSchedule(string startDateTime, int shiftLength, string equipmentType, string operatorID, string lastBarcode)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "GenerateSchedule");
            request.Headers.Add("Key", "YOUR_API_KEY");
            request.Headers.Add("operatorID", operatorID);
            request.Headers.Add("startDateTime", startDateTime);
            request.Headers.Add("shiftLength", shiftLength.ToString());
            request.Headers.Add("equipmentType", equipmentType);
            request.Headers.Add("lastBarcode", lastBarcode);

            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            // A JSON null body yields null rather than an empty list.
            return JsonConvert.DeserializeObject<List<string>>(result);

        }

        /// <summary>
        /// pkList is the only value sent in the request body, serialized as a JSON array such as
        /// ["12","15"]. The operator, barcode and both times go as headers, and the times are
        /// strings passed through unchanged, so the caller decides their format.
        /// </summary>
        public static async Task<string> AcceptOpenSchedule(string operatorID,List<string> pkList,string barcode,string endTime,string startTime)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            string pkJSON = JsonConvert.SerializeObject(pkList);
            // StringContent labels this body text/plain with UTF-8, not application/json.
            request.Content = new StringContent(pkJSON);
            request.Headers.Add("Type", "AcceptOpenSchedule");
            request.Headers.Add("Key", "YOUR_API_KEY");
            request.Headers.Add("operatorID", operatorID);
            request.Headers.Add("barcode", barcode);
            request.Headers.Add("endTime", endTime);
            request.Headers.Add("startTime", startTime);

            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            return await response.Content.ReadAsStringAsync();
        }
        /// <summary>
        /// Convert.ToDateTime parses with the device's current culture, unlike the invariant format
        /// used for timeString above. A reply such as "03/05/2024" therefore reads as March 5 under
        /// en-US but 3 May under en-GB. An empty or unparsable reply throws FormatException.
        /// </summary>
        public static async Task<DateTime> GetScheduleStartTime()
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "GetScheduleStartTime");
            request.Headers.Add("Key", "YOUR_API_KEY");
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            return Convert.ToDateTime(await response.Content.ReadAsStringAsync());
        }
        /// <summary>
        /// Parsed the same way as GetScheduleStartTime, so the same culture dependence and
        /// FormatException apply.
        /// </summary>
        public static async Task<DateTime> GetScheduleEndTime()
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "GetScheduleEndTime");
            request.Headers.Add("Key", "YOUR_API_KEY");
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            return Convert.ToDateTime(await response.Content.ReadAsStringAsync());
        }
        /// <summary>
        /// Sends length as decimal text alongside the operator header and returns the reply text as
        /// is.
        /// </summary>
        public static async Task<string> ReserveShift(int length, string operatorID)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "ReserveShift");
            request.Headers.Add("Key", "YOUR_API_KEY");
            request.Headers.Add("operatorID", operatorID);
            request.Headers.Add("length", length.ToString());
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            return await response.Content.ReadAsStringAsync();
        }
        /// <summary>
        /// reason goes in a header, so it must be a valid header value; a line break in it makes
        /// Headers.Add throw FormatException before anything is sent.
        /// </summary>
        public static async Task<string> ReserveNewShift(string reason, string operatorID)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "ReserveNewShift");
            request.Headers.Add("Key", "YOUR_API_KEY");
            request.Headers.Add("operatorID", operatorID);
            request.Headers.Add("reason", reason);
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            return await response.Content.ReadAsStringAsync();
        }
        /// <summary>
        /// Posts only the operator ID under this Type value and returns the reply text.
        /// </summary>
        public static async Task<string> SetSchedulePoolAccepted(string operatorID)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "SetSchedulePoolAccepted");
            request.Headers.Add("Key", "YOUR_API_KEY");
            request.Headers.Add("operatorID", operatorID);
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Uses the same headers as SetSchedulePoolAccepted; only the Type value differs.
        /// </summary>
        public static async Task<string> OperatorDeniedPool(string operatorID)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "OperatorDeniedPool");
            request.Headers.Add("Key", "YOUR_API_KEY");
            request.Headers.Add("operatorID", operatorID);
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            return await response.Content.ReadAsStringAsync();
        }

    }
}
