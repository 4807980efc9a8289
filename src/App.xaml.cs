using CalvaVan.Classes;
using CommunityToolkit.Mvvm.Messaging;

namespace CalvaVan {
    public partial class App {
        /// <summary>
        /// Process-wide values shared by every page and service class; the start loads them from
        /// Preferences and the login page sets them.
        /// </summary>
        public static string Version { get; set; }
        public static string OperatorUnique { get; set; }
        public static string OperatorName { get; set; }
        public static string IsPrivilaged { get; set; }
        public static string Barcode { get; set; }

        public static string SECRETKEY { get; set; }

        public static string UserPhone { get; set; }
        public static string ForemanAccessPassword { get; set; }

        // The ...Save members are the copies kept in Preferences across launches.
        public static string UserPhoneSave { get => Preferences.Get("UserPhone", ""); set => Preferences.Set("UserPhone", value); }
        public static string OperatorUniqueSave { get => Preferences.Get("OperatorUnique", ""); set => Preferences.Set("OperatorUnique", value); }
        public static bool IsUserLoggedInSave { get => Preferences.Get("IsUserLoggedIn", false); set => Preferences.Set("IsUserLoggedIn", value); }
        public static string ForemanAccessPasswordSave { get => Preferences.Get("ForemanAccessPassword", ""); set => Preferences.Set("ForemanAccessPassword", value); }

        public static void RemoveUserPhone() => Preferences.Remove("UserPhone");
        public static void RemoveOperatorUniqueSave() => Preferences.Remove("OperatorUnique");
        public static void RemoveForemanAccessPassword() => Preferences.Remove("ForemanAccessPassword");

        private CancellationTokenSource locationCts;

        public App()
        {
            InitializeComponent();
            Version = AppInfo.Current.VersionString;
            UserPhone = UserPhoneSave;
            OperatorUnique = OperatorUniqueSave;
            ForemanAccessPassword = ForemanAccessPasswordSave;

            // Stands in for the phone's background service that BackgroundLocation starts and stops.
            WeakReferenceMessenger.Default.Register<App, StartServiceMessage>(this, (app, m) =>
            {
                app.locationCts = new CancellationTokenSource();
                _ = new GetLocationService().Run(app.locationCts.Token);
            });
            WeakReferenceMessenger.Default.Register<App, StopServiceMessage>(this, (app, m) => app.locationCts?.Cancel());
            // The service ends with the app; one that was on when the app last closed runs again.
            if (Preferences.Get("LocationServiceRunning", false))
            {
                WeakReferenceMessenger.Default.Send(new StartServiceMessage());
            }
        }

        protected override Window CreateWindow(IActivationState activationState)
        {
            Page first = IsUserLoggedInSave ? new MainPage() : new LoginPage { Title = "Login Page" };
            return new Window(new NavigationPage(first));
        }

        protected override void OnResume()
        {
            MessagingService.NotifyAppResumed();
        }
    }

}
