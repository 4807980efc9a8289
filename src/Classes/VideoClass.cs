/*
 * Fetches video records from the shared data endpoint, each holding a file name, a display name
 * and a question with one correct and three wrong answers. GetRandomVideoQuestion returns one
 * record. GetVideos returns a list for the clockInVideo flag, which it sends as a header. Each
 * call builds its own request and keeps no state.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace CalvaVan.Classes
{
    public class VideoClass
    {
        public string VideoPK { get; set; }
        public string VideoFileName { get; set; }
        public string VideoDisplayName { get; set; }
        public string Question { get; set; }
        public string CorrectAnswer { get; set; }
        public string WrongAnswer1 { get; set; }
        public string WrongAnswer2 { get; set; }
        public string WrongAnswer3 { get; set; }

        /// <summary>
        /// The server decides which video comes back; this method only deserializes the single
        /// object it returns, giving null for a JSON null body and throwing if the reply is an
        /// array.
        /// </summary>
        public static async Task<VideoClass> GetRandomVideoQuestion() 
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Get;
            request.Headers.Add("Type", "GetRandomVideoQuestion");
            request.Headers.Add("Key", "YOUR_API_KEY");
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            VideoClass content = JsonConvert.DeserializeObject<VideoClass>(result);
            return content;

        }
        public static async Task<List<VideoClass>> GetVideos(bool clockInVideo)
        {
            var request = new HttpRequestMessage();
            request.RequestUri = new Uri("https://schedule-service.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            request.Method = HttpMethod.Get;
            request.Headers.Add("Type", "GetVideos");
            request.Headers.Add("Key", "YOUR_API_KEY");
            // The flag goes out as "True" or "False", the text form from bool.ToString().
            request.Headers.Add("clockInVideo", clockInVideo.ToString());
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.SendAsync(request);
            var result = await response.Content.ReadAsStringAsync();
            List<VideoClass> content = JsonConvert.DeserializeObject<List<VideoClass>>(result);
            return content;

        }



    }
}
