using System;
using System.IO;
using System.Reflection;
using System.Security;
using Microsoft.Win32;

namespace CaldaVan.CommonUtil
{
    /// <summary>
    /// The program's product details (brand, name, company, version, install folder) and access
    /// to its registry keys.
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// The company name used when the assembly names none.
        /// </summary>
        public const string DefaultCompanyName = "CaldaVan";

        /// <summary>
        /// The product name used when the assembly names none.
        /// </summary>
        public const string DefaultProductName = "CaldaVan";

        private static readonly object syncRoot = new object();

        private static ProductInfo current;

        static ProductInfo()
        {
            LoadFromBrandedRegistry = true;
        }

        /// <summary>
        /// Reads the product details of the given assembly.
        /// </summary>
        private ProductInfo(Assembly assembly, bool loadFromBrandedRegistry)
        {
            var company = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute));
            var product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            var informational = (AssemblyInformationalVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyInformationalVersionAttribute));
            var fileVersion = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));

            this.CompanyName = company != null && !string.IsNullOrEmpty(company.Company) ? company.Company : DefaultCompanyName;
            this.ProductName = product != null && !string.IsNullOrEmpty(product.Product) ? product.Product : DefaultProductName;
            this.Brand = this.ProductName;

            if (informational != null && !string.IsNullOrEmpty(informational.InformationalVersion))
            {
                this.Version = informational.InformationalVersion;
            }
            else if (fileVersion != null && !string.IsNullOrEmpty(fileVersion.Version))
            {
                this.Version = fileVersion.Version;
            }
            else
            {
                this.Version = assembly.GetName().Version.ToString();
            }

            string location = assembly.Location;
            this.InstallPath = string.IsNullOrEmpty(location) ? AppDomain.CurrentDomain.BaseDirectory : Path.GetDirectoryName(location);

            if (loadFromBrandedRegistry)
            {
                // A branded installation names its brand and product in the machine's product key.
                this.ReadProductKey(RegistryHive.LocalMachine, null, key =>
                {
                    if (key != null)
                    {
                        this.Brand = key.GetValue("Brand", this.Brand) as string ?? this.Brand;
                        this.ProductName = key.GetValue("ProductName", this.ProductName) as string ?? this.ProductName;
                    }
                });
            }
        }

        /// <summary>
        /// When true (the default), Current also reads the brand and product name from the
        /// machine's product key. Set it before Current is first read.
        /// </summary>
        public static bool LoadFromBrandedRegistry { get; set; }

        /// <summary>
        /// The product details of this program, read on first use.
        /// </summary>
        public static ProductInfo Current
        {
            get
            {
                lock (syncRoot)
                {
                    if (current == null)
                    {
                        current = new ProductInfo(typeof(ProductInfo).Assembly, LoadFromBrandedRegistry);
                    }

                    return current;
                }
            }
        }

        /// <summary>
        /// The brand shown in titles.
        /// </summary>
        public string Brand { get; private set; }

        /// <summary>
        /// The product name.
        /// </summary>
        public string ProductName { get; private set; }

        /// <summary>
        /// The company name.
        /// </summary>
        public string CompanyName { get; private set; }

        /// <summary>
        /// The program version.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// The folder the program runs from.
        /// </summary>
        public string InstallPath { get; private set; }

        /// <summary>
        /// The registry path of the product key: Software\Company\Product.
        /// </summary>
        public string ProductKeyPath
        {
            get { return @"Software\" + this.CompanyName + @"\" + this.ProductName; }
        }

        /// <summary>
        /// Opens Software\Company\Product\subKey of the hive for reading and passes it to the
        /// callback, or passes null when the key is absent or cannot be read.
        /// </summary>
        public void ReadProductKey(RegistryHive hive, string subKey, Action<RegistryKey> callback)
        {
            string path = string.IsNullOrEmpty(subKey) ? this.ProductKeyPath : this.ProductKeyPath + @"\" + subKey;
            RegistryKey key = null;
            try
            {
                RegistryKey root = GetHiveRoot(hive);
                if (root != null)
                {
                    key = root.OpenSubKey(path, false);
                }
            }
            catch (SecurityException)
            {
                key = null;
            }
            catch (UnauthorizedAccessException)
            {
                key = null;
            }
            catch (IOException)
            {
                key = null;
            }

            try
            {
                callback(key);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        /// <summary>
        /// Returns the root key of a hive.
        /// </summary>
        private static RegistryKey GetHiveRoot(RegistryHive hive)
        {
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    return Registry.ClassesRoot;
                case RegistryHive.CurrentUser:
                    return Registry.CurrentUser;
                case RegistryHive.LocalMachine:
                    return Registry.LocalMachine;
                case RegistryHive.Users:
                    return Registry.Users;
                case RegistryHive.CurrentConfig:
                    return Registry.CurrentConfig;
                case RegistryHive.PerformanceData:
                    return Registry.PerformanceData;
                default:
                    return null;
            }
        }
    }
}
