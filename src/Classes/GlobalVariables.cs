/*
 * Defines the app's client-side calls to a single remote data endpoint, along with the small
 * message and data types that go with them. Every request method sends a GET (one sends a POST) to
 * the same URI. The server operation is picked through a "Type" header, the call authenticates
 * with a "Key" header, and any argument goes in one more header rather than in the query or body.
 * Responses come back as the raw body string, are parsed with Newtonsoft.Json into lists of these
 * classes, or are reduced to a bool. Several methods read the shared App.OperatorUnique or
 * App.UserPhone values, so those must be set before the calls are made.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalvaVan.Classes
{
    /// <summary>
    /// Static relay for a resume signal: a caller runs NotifyAppResumed and every handler
    /// subscribed to AppResumed runs. Because the event is static, subscribers stay referenced
    /// until they unsubscribe.
    /// </summary>
    public static class MessagingService
    {
        public static event EventHandler AppResumed;

        public static void NotifyAppResumed()
        {
            // Raised with a null sender and empty args, so handlers get no source object. The
            // null-conditional call makes this do nothing when no handler has subscribed.
            AppResumed?.Invoke(null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Empty type with no data; only its type carries meaning when it is passed around.
    /// </summary>
    public class StartServiceMessage { }

    /// <summary>
    /// Empty type like StartServiceMessage; it carries no fields.
    /// </summary>
    public class StopServiceMessage { }

    /// <summary>
    /// Carries one position sample: latitude, longitude, speed and the time it was taken.
    /// </summary>
    public class LocationMessage
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Speed { get; set; }
        public DateTime TimeStamp { get; set; }
    }

    /// <summary>
    /// Empty type, so no error details travel with it.
    /// </summary>
    public class LocationErrorMessage { }

    /// <summary>
    /// Holds one operator's ID, name and phone, which GetAllOperators fills from JSON. It also
    /// hosts the static request methods. Each method creates its own HttpRequestMessage and
    /// HttpClient, sends the request and returns the body text whatever the HTTP status code, so
    /// callers see error responses as ordinary strings.
    /// </summary>
    public class OperatorClass
    {
        public string OperatorID { get; set; }
        public string OperatorName { get; set; }
        public string PrimaryPhone { get; set; }
       
    /// <summary>
    /// Sends the operation name GetOSP with the caller's id in an "id" header; the id is not
    /// validated here.
    /// </summary>
    public static async Task<string> GetOSP(string id)
    {
        HttpRequestMessage _self = new HttpRequestMessage();
        // This is the same URI as every other request and its query string is fixed, so the server
        // can tell the operations apart only by the Type header set below.
        _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
        _self.Method = HttpMethod.Get;
        // The Type value must match an operation name the server recognises; in most of these
        // methods it is the only thing that differs.
        _self.Headers.Add("Type", "GetOSP");
        _self.Headers.Add("Key", "YOUR_API_KEY");
        _self.Headers.Add("id", id);

        HttpClient httpClient = new HttpClient();
        // Network failures surface as an exception from this await rather than as a return value.
        var webresp = await httpClient.SendAsync(_self);
        var result = webresp.Content;
        // Returns the raw body text; any parsing is left to the caller.
        return await result.ReadAsStringAsync();
    }

    /// <summary>
    /// Same request shape as GetOSP with Type GetIncidentCount. The result is a string, so the
    /// caller must parse any number from it.
    /// </summary>
    public static async Task<string> GetIncidentCount(string id)
    {
        HttpRequestMessage _self = new HttpRequestMessage();
        _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
        _self.Method = HttpMethod.Get;
        _self.Headers.Add("Type", "GetIncidentCount");
        _self.Headers.Add("Key", "YOUR_API_KEY");
        _self.Headers.Add("id", id);

        HttpClient httpClient = new HttpClient();
        var webresp = await httpClient.SendAsync(_self);
        var result = webresp.Content;
        return await result.ReadAsStringAsync();
    }

    /// <summary>
    /// Same id-header pattern with Type GetTrainingCount; the answer is returned as unparsed text.
    /// </summary>
    public static async Task<string> GetTrainingCount(string id)
    {
        HttpRequestMessage _self = new HttpRequestMessage();
        _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
        _self.Method = HttpMethod.Get;
        _self.Headers.Add("Type", "GetTrainingCount");
        _self.Headers.Add("Key", "YOUR_API_KEY");
        _self.Headers.Add("id", id);

        HttpClient httpClient = new HttpClient();
        var webresp = await httpClient.SendAsync(_self);
        var result = webresp.Content;
        return await result.ReadAsStringAsync();
    }

    /// <summary>
    /// Unlike its neighbours, this passes its argument in an "hours" header instead of "id", and
    /// the string is sent exactly as given.
    /// </summary>
    public static async Task<string> GetEmpPayInfo(string hours)
    {
        HttpRequestMessage _self = new HttpRequestMessage();
        _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
        _self.Method = HttpMethod.Get;
        _self.Headers.Add("Type", "GetEmpPayInfo");
        _self.Headers.Add("Key", "YOUR_API_KEY");
        _self.Headers.Add("hours", hours);

        HttpClient httpClient = new HttpClient();
        var webresp = await httpClient.SendAsync(_self);
        var result = webresp.Content;
        return await result.ReadAsStringAsync();
    }

    /// <summary>
    /// Same id-header pattern with Type CheckUserIDSchStatus; the status comes back as text.
    /// </summary>
    public static async Task<string> CheckUserIDSchStatus(string id)
    {
        HttpRequestMessage _self = new HttpRequestMessage();
        _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
        _self.Method = HttpMethod.Get;
        _self.Headers.Add("Type", "CheckUserIDSchStatus");
        _self.Headers.Add("Key", "YOUR_API_KEY");
        _self.Headers.Add("id", id);

        HttpClient httpClient = new HttpClient();
        var webresp = await httpClient.SendAsync(_self);
        var result = webresp.Content;
        return await result.ReadAsStringAsync();
    }

        /// <summary>
        /// GetCCInfo, GetForemanInfo and GetSSInfo below share this id-header shape and differ only
        /// in the Type value.
        /// </summary>
        public static async Task<string> GetCCInfo(string id)
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetCCInfo");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("id", id);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        public static async Task<string> GetForemanInfo(string id)
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetForemanInfo");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("id", id);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        public static async Task<string> GetSSInfo(string id)
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetSSInfo");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("id", id);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        /// <summary>
        /// Returns typed objects: the body must be a JSON array whose objects Newtonsoft maps onto
        /// OperatorID, OperatorName and PrimaryPhone by property name.
        /// </summary>
        public static async Task<List<OperatorClass>> GetAllOperators()
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetAllOperators");
            _self.Headers.Add("Key", "YOUR_API_KEY");

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            // A body of "null" yields a null list rather than an empty one, and a body that is not
            // JSON, such as an HTML error page, makes DeserializeObject throw.
            return JsonConvert.DeserializeObject<List<OperatorClass>>(await result.ReadAsStringAsync());
        }

        /// <summary>
        /// Sends only Type and Key, so no value specific to the caller reaches the server from this
        /// request.
        /// </summary>
        public static async Task<string> GetBusPassInfo()
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetBusPassInfo");
            _self.Headers.Add("Key", "YOUR_API_KEY");

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }
        /// <summary>
        /// Asks the IsClockedIn operation about the operator in App.OperatorUnique and turns the
        /// text answer into a bool.
        /// </summary>
        public static async Task<bool> IsOperatorClockedIn()
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "IsClockedIn");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            // Read at call time, so App.OperatorUnique must already hold the current operator's
            // value.
            _self.Headers.Add("ID", App.OperatorUnique);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
           
            // Only the exact, case-sensitive body "False" gives false. "True", "false", an empty
            // body or error text all give true; for example, a body of "False\n" compares unequal
            // and reports clocked in.
            if (await result.ReadAsStringAsync() == "False")
            {
                return false;
            }
            else{
                return true; 
                }
        }
        /// <summary>
        /// Sends the same IsClockedIn request as IsOperatorClockedIn and inverts the test, so it
        /// returns true only when the body is exactly "False". Any other body, including an error
        /// page, reads as not clocked out, so for the same response the two methods always return
        /// opposite values.
        /// </summary>
        public static async Task<bool> IsClockedOut(){
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "IsClockedIn");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("ID", App.OperatorUnique);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
           
            if (await result.ReadAsStringAsync() == "False")
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Keyed on App.OperatorUnique rather than on a parameter, like the clock-in checks above.
        /// </summary>
        public static async Task<string> GetClockedInEquipmentInfo(){
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetClockedInEquipmentInfo");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("ID", App.OperatorUnique);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        /// <summary>
        /// Passes the position value in a "position" header and returns the directory text
        /// unparsed.
        /// </summary>
        public static async Task<string> GetCallDirectory(string position){
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetCallDirectory");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("position", position);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        /// <summary>
        /// Takes the operator ID as an argument in an "operatorID" header, unlike the methods that
        /// read App.OperatorUnique themselves.
        /// </summary>
        public static async Task<string> GetCurrentCrewID(string operatorID){
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetCurrentCrewID");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("operatorID", operatorID);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        /// <summary>
        /// Expects a JSON array of strings: for example, ["25.00","31.50"] gives a two-item list,
        /// and the rates stay as text. A non-JSON body makes deserialization throw.
        /// </summary>
        public static async Task<List<string>> GetAllPayRates()
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetAllPayRates");
            _self.Headers.Add("Key", "YOUR_API_KEY");

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return JsonConvert.DeserializeObject<List<string>>(await result.ReadAsStringAsync());
        }

        /// <summary>
        /// Sent as a GET like the lookups and identified only by App.OperatorUnique. The returned
        /// text is the only sign of the outcome, since the status code is not examined.
        /// </summary>
        public static async Task<string> DeleteAccount()
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "DeleteAccount");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("ID", App.OperatorUnique);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        /// <summary>
        /// GetW4Link and GetWBadgeAppLink send only Type and Key and hand back whatever text the
        /// server returns.
        /// </summary>
        public static async Task<string> GetW4Link()
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetW4Link");
            _self.Headers.Add("Key", "YOUR_API_KEY");

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        public static async Task<string> GetWBadgeAppLink()
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetWBadgeAppLink");
            _self.Headers.Add("Key", "YOUR_API_KEY");

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }
             /// <summary>
             /// Id-header lookup with Type GetUserStatus; it differs from GetOperatorStatus below
             /// only in that Type value.
             /// </summary>
             public static async Task<string> GetUserStatus(string id)
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetUserStatus");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("id", id);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        /// <summary>
        /// Identified by App.OperatorUnique; the server's text is passed back unchanged.
        /// </summary>
        public static async Task<string> GetForemanPassword()
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetForemanPassword");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("ID", App.OperatorUnique);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }
        
            /// <summary>
            /// Uses the header name "ID" where most id lookups use "id". HTTP header names are
            /// case-insensitive, so both spellings name the same header.
            /// </summary>
            public static async Task<string> GetHours(string id)
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetHours");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("ID", id);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }

        /// <summary>
        /// Id-header lookup with Type GetOperatorStatus, returned as raw text.
        /// </summary>
        public static async Task<string> GetOperatorStatus(string id)
        {
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetOperatorStatus");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("id", id);

            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return await result.ReadAsStringAsync();
        }
          
            
    }
    /// <summary>
    /// One line of a pay breakdown. Every field, including rates and totals, is a string, so any
    /// arithmetic needs parsing first.
    /// </summary>
    class PayBreakDownClass
    {
        public string TheDate { get; set; }
        public string TheTime { get; set; }
        public string RT { get; set; }
        public string OT { get; set; }
        public string DT { get; set; }
        public string PayRate{ get; set; }
        public string Kicker { get; set; }
        public string LineTotal { get; set; }
        public string Notes { get; set; }
        public string SundaySurgeRate { get; set; }
        public string HolidayRate { get; set; }
    }

    /// <summary>
    /// Pictures are raw byte arrays. When Newtonsoft.Json reads one, it expects a base64 string in
    /// the JSON.
    /// </summary>
    class PreferredInfoClass{
        public string Barcode { get; set; }
        public string Info { get; set; }
        public byte[] Picture { get; set; }
        public string ClockInNotes { get; set; }
        public string ForemanName { get; set; }
        public byte[] ForemanPicture { get; set; }
        public string ForemanPhone { get; set; }
        public string TabletCode { get; set; }
        public bool LikedMachine { get; set; }
        
    }

    /// <summary>
    /// Holds profile fields plus the request that loads them. Birthdate is a DateTime here but a
    /// string in RegistrationClass, so converting between the two needs parsing.
    /// </summary>
    class ProfileClass{
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public DateTime Birthdate { get; set; }
        public string AirportID { get; set; }
        public string DriversID { get; set; }
        public string PrimaryPhone { get; set; }
        public string SecondaryPhone { get; set; }
        public string EmergencyContact { get; set; }
        public string EmergencyContactNumber { get; set; }
        public string CompanyName { get; set; }
        public string Reference { get; set; }
        public bool HaveCDL { get; set; }
        public string Email { get; set; }
                
        /// <summary>
        /// Looks the profile up by App.UserPhone in a "Phone" header; the server returns a list and
        /// only its first entry is used.
        /// </summary>
        public static async Task<ProfileClass> GetProfile(){

            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetProfileInfo");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("Phone", App.UserPhone);
 
            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            // Returns null when the body is "[]" or "null", and any entries beyond the first are
            // dropped.
            return JsonConvert.DeserializeObject<List<ProfileClass>>(await result.ReadAsStringAsync())?.FirstOrDefault();
        }
    }

    /// <summary>
    /// Sign-up data: the name is held both whole and in parts, and DriverIDScan carries raw bytes.
    /// </summary>
    public class RegistrationClass{
        public string Name {get; set;}
        public string FirstName {get; set;}
        public string MiddleName {get; set;}
        public string LastName {get; set;}
        public string Address {get; set;}
        public string City {get; set;}
        public string State {get; set;}
        public string Zip {get; set;}
        public string Birthdate {get; set;}
        public string AirportID {get; set;}
        public string DriversID {get; set;}
        public byte[] DriverIDScan {get; set;}
        public string PrimaryPhone {get; set;}
        public string SecondaryPhone {get; set;}
        public string EmergencyContact {get; set;}
        public string EmergencyContactNumber {get; set;}
        public string CompanyName {get; set;}
        public string Reference {get; set;}
        public bool HaveCDL {get; set;}
        public string Email {get; set;}
    }

    /// <summary>
    /// A question with one correct and three wrong answers in separate fields, so any shuffling for
    /// display has to be done by the caller.
    /// </summary>
    public class RegQuestionClass{
        public string QuestionPK {get; set;}
        public string Question {get; set;}
        public string CorrectAnswer {get; set;}
        public string WrongAnswer1 {get; set;}
        public string WrongAnswer2 {get; set;}
        public string WrongAnswer3 {get; set;}

        /// <summary>
        /// Sends the phone number and parses the body as a JSON array of questions. The list holds
        /// however many the server returns and is not checked to be three.
        /// </summary>
        public static async Task<List<RegQuestionClass>> GetThreeRandomQuestions(string phoneNumber){
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Get;
            _self.Headers.Add("Type", "GetThreeRandomQuestions");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("phoneNumber", phoneNumber);
 
            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            return JsonConvert.DeserializeObject<List<RegQuestionClass>>(await result.ReadAsStringAsync());
        }

        /// <summary>
        /// This is the only POST here, but it sends no body: the phone number and all three results
        /// travel as headers.
        /// </summary>
        public static async Task<string> SendQuestionResults(string phoneNumber, string q1Res, string q2Res, string q3Res){
            HttpRequestMessage _self = new HttpRequestMessage();
            _self.RequestUri = new Uri("https://service-host.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            _self.Method = HttpMethod.Post;
            _self.Headers.Add("Type", "SendQuestionResults");
            _self.Headers.Add("Key", "YOUR_API_KEY");
            _self.Headers.Add("phoneNumber", phoneNumber);
            _self.Headers.Add("q1Res", q1Res);
            _self.Headers.Add("q2Res", q2Res);
            _self.Headers.Add("q3Res", q3Res);
 
            HttpClient httpClient = new HttpClient();
            var webresp = await httpClient.SendAsync(_self);
            var result = webresp.Content;
            // Returns the server's reply text unparsed.
            return await result.ReadAsStringAsync();
        }
    }
}
