// Stand-in for the app's web server (appdata.aspx), not the real service. It takes HTTPS proxy
// CONNECTs on 127.0.0.1, speaks TLS with the test certificate in this folder, reads one request
// per connection and answers by its Type header from in-memory state seeded from data.json.
using System.Globalization;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;

namespace AppDataServer;

public class Server
{
    /// <summary>The whole state: data.json as loaded, changed by the requests.</summary>
    public JsonObject Data { get; }
    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    private readonly X509Certificate2 certificate;
    private TcpListener listener;

    public Server(string folder)
    {
        Data = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "data.json"))).AsObject();
        certificate = X509Certificate2.CreateFromPemFile(Path.Combine(folder, "appdata-test.pem"), Path.Combine(folder, "appdata-test.key.pem"));
        DateTime hour = DateTime.Today.AddHours(DateTime.Now.Hour);
        foreach (JsonNode shift in Data["Shifts"].AsArray())
        {
            shift["Start"] = hour.AddHours((int)shift["StartsInHours"]);
        }
    }

    /// <summary>Listens on 127.0.0.1; port 0 takes a free one.</summary>
    public void Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        _ = AcceptAll();
    }

    private async Task AcceptAll()
    {
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Serve(client));
        }
    }

    private async Task Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                Stream stream = client.GetStream();
                string connect = await ReadHead(stream);
                if (!connect.StartsWith("CONNECT "))
                {
                    return;
                }
                await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                using SslStream tls = new SslStream(stream);
                await tls.AuthenticateAsServerAsync(certificate);
                string[] lines = (await ReadHead(tls)).Split("\r\n");
                Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in lines.Skip(1))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                    {
                        headers[line[..colon].Trim()] = line[(colon + 1)..].Trim();
                    }
                }
                if (headers.TryGetValue("Content-Length", out string length))
                {
                    await tls.ReadExactlyAsync(new byte[int.Parse(length)]);
                }
                int status = 200;
                string body;
                try
                {
                    body = Answer(headers);
                }
                catch (Exception ex)
                {
                    status = 500;
                    body = "Fail~" + ex.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                string head = $"HTTP/1.1 {status} {(status == 200 ? "OK" : "Error")}\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
                await tls.WriteAsync(Encoding.ASCII.GetBytes(head));
                await tls.WriteAsync(bytes);
                await tls.FlushAsync();
            }
            catch (Exception ex) when (ex is IOException or System.Security.Authentication.AuthenticationException)
            {
                Console.WriteLine("connection dropped: " + ex.Message);
            }
        }
    }

    /// <summary>Reads up to the blank line that ends an HTTP head.</summary>
    private static async Task<string> ReadHead(Stream stream)
    {
        List<byte> head = new List<byte>();
        byte[] one = new byte[1];
        while (head.Count < 4 || head[^4] != '\r' || head[^3] != '\n' || head[^2] != '\r' || head[^1] != '\n')
        {
            if (await stream.ReadAsync(one) == 0)
            {
                throw new IOException("connection closed in the request head");
            }
            head.Add(one[0]);
        }
        return Encoding.ASCII.GetString(head.ToArray());
    }

    private IEnumerable<JsonNode> Operators => Data["Operators"].AsArray();
    private IEnumerable<JsonNode> Shifts => Data["Shifts"].AsArray();

    private JsonNode Operator(string id) => Operators.First(o => (string)o["OperatorID"] == id);

    private JsonNode Reserved(string id) => Shifts.FirstOrDefault(s => (string)s["Status"] == "Reserved" && (string)s["OperatorID"] == id);

    private static string List(IEnumerable<JsonNode> items) => new JsonArray(items.Select(i => i?.DeepClone()).ToArray()).ToJsonString();

    private static string Text(JsonNode node) => node?.ToString() ?? "";

    /// <summary>The reply to one request, by its Type header.</summary>
    public string Answer(IDictionary<string, string> headers)
    {
        string H(string name) => headers.TryGetValue(name, out string v) ? v : "";
        lock (Data)
        {
            switch (H("Type"))
            {
                case "GetAllOperators":
                    return List(Operators.Select(o => new JsonObject { ["OperatorID"] = Text(o["OperatorID"]), ["OperatorName"] = Text(o["OperatorName"]), ["PrimaryPhone"] = Text(o["PrimaryPhone"]) }));
                case "AppVersionAuth":
                    return VersionStatus(H("AppVersion"), H("Phone"));
                case "GetBadgeRenewalMonth":
                    return Text(Operator(H("ID"))["BadgeMonth"]);
                case "IsClockedIn":
                    return (bool)Operator(H("ID"))["ClockedIn"] ? "True" : "False";
                case "ResquestMaintenanceClockIn":
                    return Clock(Operator(H("ID")), true, H("Location"));
                case "ResquestMaintenanceClockOut":
                    return Clock(Operator(H("ID")), false, H("Location"));
                case "SendLocation":
                    Data["Locations"] ??= new JsonArray();
                    Data["Locations"].AsArray().Add(new JsonObject { ["OperatorID"] = H("operatorID"), ["Data"] = H("data") });
                    Console.WriteLine($"location from {H("operatorID")}: {H("data")}");
                    return "Ok";
                case "GetForemanPassword":
                    return Text(Data["ForemanPassword"]);
                case "CheckUserIDSchStatus":
                    if (Shifts.Any(s => (string)s["Status"] == "Accepted" && (string)s["OperatorID"] == H("id")))
                    {
                        return "Accepted";
                    }
                    return Shifts.Any(s => (string)s["Status"] == "Open") ? "Pending" : "None";
                case "ReserveShift":
                    return ReserveShift(H("operatorID"), int.Parse(H("length")));
                case "ReserveNewShift":
                    return ReserveNewShift(H("operatorID"), H("reason"));
                case "SetSchedulePoolAccepted":
                case "OperatorDeniedPool":
                    return SettleReserved(H("operatorID"), H("Type") == "SetSchedulePoolAccepted");
                case "GetUserEquipmentSchedule":
                    return List(Shifts.Where(s => (string)s["Status"] == "Accepted" && (string)s["OperatorID"] == H("userID"))
                        .OrderBy(s => (DateTime)s["Start"])
                        .Select(s => new JsonObject
                        {
                            ["MakeModel"] = Text(s["MakeModel"]),
                            ["Barcode"] = Text(s["Barcode"]),
                            ["AvailableTime"] = (DateTime)s["Start"],
                            ["AvailableTimeStr"] = ((DateTime)s["Start"]).ToString("MM/dd/yyyy h:mm tt", CultureInfo.InvariantCulture),
                            ["UserID"] = Text(s["OperatorID"]),
                            ["EquipmentType"] = Text(s["EquipmentType"]),
                        }));
                case "SendSchedulingReason":
                    Data["SchedulingReasons"] ??= new JsonArray();
                    Data["SchedulingReasons"].AsArray().Add(new JsonObject { ["OperatorID"] = H("operatorID"), ["Reason"] = H("reason") });
                    return "Ok~Thank you, " + Text(Operator(H("operatorID"))["OperatorName"]) + ". Scheduling has your reason.";
                case "GetWhoIsOnSchedule":
                    DateTime time = DateTime.ParseExact(H("timeString"), "yyyy/MM/dd htt", CultureInfo.InvariantCulture);
                    return List(Shifts.Where(s => (string)s["Status"] == "Accepted" && (DateTime)s["Start"] <= time && time < ((DateTime)s["Start"]).AddHours((int)s["Length"]))
                        .Select(s => new JsonObject
                        {
                            ["Barcode"] = Text(s["Barcode"]),
                            ["MakeModel"] = Text(s["MakeModel"]),
                            ["StartTime"] = (DateTime)s["Start"],
                            ["StartTimeStr"] = ((DateTime)s["Start"]).ToString("h:mm tt", CultureInfo.InvariantCulture),
                            ["EndTime"] = ((DateTime)s["Start"]).AddHours((int)s["Length"]),
                            ["EndTimeStr"] = ((DateTime)s["Start"]).AddHours((int)s["Length"]).ToString("h:mm tt", CultureInfo.InvariantCulture),
                            ["OperatorName"] = Text(Operator((string)s["OperatorID"])["OperatorName"]),
                        }));
                case "GetPreferredInfo":
                    return List(new[] { Operator(H("ID"))["Equipment"] }.Where(e => e != null));
                case "GetCrew":
                    return List(new[] { Operator(H("ID"))["Crew"] }.Where(c => c != null));
                case "LikeEquipment":
                    JsonNode equipment = Operator(H("operatorID"))["Equipment"];
                    if (equipment == null || (string)equipment["Barcode"] != H("barcode"))
                    {
                        return "Fail~That equipment is not assigned to you";
                    }
                    equipment["LikedMachine"] = H("isFavorite") == "True";
                    return "Ok";
                case "GetAllPayRates":
                    return Data["PayRates"].ToJsonString();
                case "GetExperience":
                    return Operator(H("userID"))["Experience"].ToJsonString();
                case "UpdateExpMatrix":
                    Operator(H("userID"))["Experience"][H("expType")] = H("isCert") == "True" ? "Certified" : "Experienced";
                    return "Ok";
                case "GetProfileInfo":
                    return List(Operators.Where(o => (string)o["PrimaryPhone"] == H("Phone")).Select(o => o["Profile"]));
                case "GetBusPassInfo":
                    return Text(Data["BusPassInfo"]);
                case "GetW4Link":
                    return Text(Data["W4Link"]);
                case "GetVideos":
                    return List(Data["Videos"].AsArray().Where(v => ((bool)v["ClockIn"]).ToString() == H("clockInVideo")));
                default:
                    return "Fail~unknown type";
            }
        }
    }

    private string VersionStatus(string appVersion, string phone)
    {
        if (appVersion != Text(Data["CurrentVersion"]))
        {
            return "NeedsUpdate";
        }
        JsonNode op = Operators.FirstOrDefault(o => (string)o["PrimaryPhone"] == phone);
        if (op == null || (bool)op["Temp"])
        {
            return "temp";
        }
        if ((bool)op["NeedsPicture"])
        {
            return "UpdateProfilePic";
        }
        if (op["Experience"].AsObject().All(kind => Text(kind.Value) == ""))
        {
            return "StartMatrix";
        }
        return (bool)op["W2Pending"] ? "UpdateW2" : "Current";
    }

    private static string Clock(JsonNode op, bool clockIn, string location)
    {
        string word = clockIn ? "in" : "out";
        if ((bool)op["ClockedIn"] == clockIn)
        {
            return $"You are already clocked {word}.";
        }
        op["ClockedIn"] = clockIn;
        op["Location"] = location;
        return $"Clock {word} request received for {op["OperatorName"]} at {location}.";
    }

    private string ReserveShift(string operatorID, int length)
    {
        return Reserve(Reserved(operatorID) ?? Shifts.FirstOrDefault(s => (string)s["Status"] == "Open" && (int)s["Length"] == length), operatorID);
    }

    private static string Reserve(JsonNode shift, string operatorID)
    {
        if (shift == null)
        {
            return "Waiting";
        }
        shift["Status"] = "Reserved";
        shift["OperatorID"] = operatorID;
        return "Ok";
    }

    /// <summary>
    /// Frees the reserved shift, if any, and reserves an open one of the same length that differs
    /// from the last one given up: in equipment type for "machine", in start time otherwise.
    /// </summary>
    private string ReserveNewShift(string operatorID, string reason)
    {
        if (Reserved(operatorID) != null)
        {
            SettleReserved(operatorID, false);
        }
        JsonNode op = Operator(operatorID);
        JsonNode last = Shifts.FirstOrDefault(s => (int)s["Id"] == ((int?)op["LastShiftId"] ?? 0));
        string key = reason == "machine" ? "EquipmentType" : "Start";
        return Reserve(Shifts.FirstOrDefault(s => (string)s["Status"] == "Open"
            && (last == null || ((int)s["Length"] == (int)last["Length"] && Text(s[key]) != Text(last[key])))), operatorID);
    }

    /// <summary>Accepts or gives up the operator's reserved shift.</summary>
    private string SettleReserved(string operatorID, bool accept)
    {
        JsonNode shift = Reserved(operatorID);
        if (shift == null)
        {
            return "Error~No shift is reserved for you";
        }
        if (accept)
        {
            shift["Status"] = "Accepted";
        }
        else
        {
            shift["Status"] = "Open";
            shift["OperatorID"] = null;
            Operator(operatorID)["LastShiftId"] = (int)shift["Id"];
        }
        return "Ok";
    }
}
