// The phone stand-in's console: starts the app as a phone does, prints the current page and each
// alert, and reads commands.
namespace Phone;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine("commands: tap <name or button text>, type <entry> <text>, check <radio button>, back, show, restart, resume, quit");
        CalvaVan.Classes.MessagingService.AppResumed += (s, e) => Console.WriteLine("app resumed (MessagingService.AppResumed)");
        Phone phone = Phone.Start();
        phone.Settle();
        Console.WriteLine(phone.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (phone.AnswerPrompt(line))
            {
                phone.Settle();
                Console.WriteLine(phone.Screen());
                continue;
            }
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "tap": phone.Tap(rest); break;
                    case "type":
                        string[] entry = rest.Split(' ', 2);
                        phone.Type(entry[0], entry.Length > 1 ? entry[1] : "");
                        break;
                    case "check": phone.Check(rest); break;
                    case "back": phone.Back(); break;
                    case "resume": phone.Resume(); break;
                    case "restart":
                        phone.Dispose();
                        phone = Phone.Start();
                        break;
                    case "quit": return;
                    case "show": case "": break;
                    default: Console.WriteLine("unknown command: " + words[0]); continue;
                }
            }
            catch (Exception ex) when (ex is ArgumentException or InvalidOperationException)
            {
                Console.WriteLine(ex.Message);
                continue;
            }
            phone.Settle();
            Console.WriteLine(phone.Screen());
        }
    }
}
