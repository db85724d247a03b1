namespace Common.Util {
    using AppResource;

    public class ProdManager {
        private static ProdManager instance;

        //------------
        // Properties
        //------------
        public MyProd CurrentProd { get; set; }

        public string ProductVer => "1.1.1.3";
        /// <summary>
        /// Joins three lines with CRLF breaks, taking the version from ProductVer.
        /// </summary>
        public string ProductInfo =>
            "Version " + ProductVer
            + "\r\nCopyright 2019 Northwind Labs Inc."
            + "\r\nAll rights reserved.";

        //---------
        // Methods
        //---------
        public string ProductToName(MyProd prod) {
            var name = "";
            // Only Client has a display name; any other value returns an empty string.
            if (prod.Equals(MyProd.Client)) {
                name = SchedulerResource.Prod_Client;
            } 

            return name;
        }


        //--------------
        // Constructors
        //--------------
        private ProdManager() { }

        public static ProdManager Instance {
            get { 
                // Created on first access; later calls return the same object.
                if (instance == null) instance = new ProdManager();
                return instance; 
            }
        }
    }
}
