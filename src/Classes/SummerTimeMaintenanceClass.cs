/*
 * Reads and updates a checklist of items that the methods look up by barcode, using the same
 * Type-header requests to the shared endpoint. GetSummertimeMaintenanceEquipment fetches all rows
 * and GetSummertimeMaintenanceCheckList fetches one by barcode.
 * UpdateSummertimeMaintenanceEquipmentValue changes a single named boolean column for a barcode
 * and returns the server's reply text. Each call builds its own request, so the calls share no
 * state.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace CalvaVan.Classes
{
    /// <summary>
    /// Each bool is one checklist item. A key missing from the JSON leaves its item false, which
    /// reads the same as an explicit false.
    /// </summary>
    public class SummerTimeMaintenanceClass
    {
        public string MakeModel { get; set; }
        public string Barcode { get; set; }
        public string Crew { get; set; }
        public bool GarbageRemoval { get; set; }
        public bool ExteriorWashed { get; set; }
        public bool InteriorWashed { get; set; }
        public bool WorkingHeat { get; set; }
        public bool BrakePedal { get; set; }
        public bool Radio { get; set; }
        public bool RadioWiring { get; set; }
        public bool Beacon { get; set; }
        public bool FuelFilter { get; set; }
        public bool HeadLights { get; set; }
        public bool TailLights { get; set; }
        public bool Oil { get; set; }
        public bool Antifreeze { get; set; }
        public bool Transmission { get; set; }
        public bool Hydraulic { get; set; }
        public bool VehiclePass { get; set; }
        public bool JBAATDimensions { get; set; }
        public bool JBAATFuelOil { get; set; }
        public bool JBAATTire { get; set; }
        public bool CrackedGlass { get; set; }
        public bool MissingBarcode { get; set; }
        public bool MissingLogo { get; set; }
        public bool CarBlinkers { get; set; }
        public bool Fuel { get; set; }
        public bool BroomBristles { get; set; }
        public bool GeneralFunctionTest { get; set; }

        /// <summary>
        /// Returns every row the server sends as a list; a JSON null body gives null instead of an
        /// empty list.
        /// </summary>
        public static async Task<List<SummerTimeMaintenanceClass>> GetSummertimeMaintenanceEquipment()
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Get;
            request.Headers.Add("Type", "GetSummertimeMaintenanceEquipment");
            request.Headers.Add("Key", "YOUR_API_KEY");


            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            List<SummerTimeMaintenanceClass> content = JsonConvert.DeserializeObject<List<SummerTimeMaintenanceClass>>(result);
            return content;
        }
        /// <summary>
        /// columnName is sent verbatim, and nothing here checks it against the properties above.
        /// value is sent as "True" or "False", the text that bool.ToString() produces.
        /// </summary>
        public static async Task<string> UpdateSummertimeMaintenanceEquipmentValue(string operatorID,string barcode, string columnName, bool value)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Post;
            request.Headers.Add("Type", "UpdateSummertimeMaintenanceEquipmentValue");
            request.Headers.Add("Key", "YOUR_API_KEY");
            request.Headers.Add("operatorID", operatorID);
            request.Headers.Add("barcode", barcode);
            request.Headers.Add("columnName", columnName);
            request.Headers.Add("value", value.ToString());
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Deserializes a single JSON object rather than an array, so a reply that is an array
        /// throws JsonSerializationException.
        /// </summary>
        public static async Task<SummerTimeMaintenanceClass> GetSummertimeMaintenanceCheckList(string barcode)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Get;
            request.Headers.Add("Type", "GetSummertimeMaintenanceCheckList");
            request.Headers.Add("Key", "YOUR_API_KEY");
            request.Headers.Add("barcode", barcode);
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            SummerTimeMaintenanceClass content = JsonConvert.DeserializeObject<SummerTimeMaintenanceClass>(result);
            return content;
        }
    }
}
