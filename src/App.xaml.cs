namespace CalvaVan {
    public partial class App {
        /// <summary>
        /// Process-wide values shared by every page and service class; nothing here sets them.
        /// </summary>
        public static string Version { get; set; }
        public static string OperatorUnique { get; set; }
        public static string OperatorName { get; set; }
        public static string IsPrivilaged { get; set; }
        public static string Barcode { get; set; }

        public static string SECRETKEY { get; set; }
    }

}
