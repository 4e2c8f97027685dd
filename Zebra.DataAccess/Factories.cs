/*
 * Factory classes that each return a new provider for one data area, typed as its interface. In
 * every class the parameterless Create passes an empty name to Create(String). That overload
 * ignores the name and builds the same concrete provider whatever is passed. The service classes
 * shown call the parameterless form once, from their static constructors.
 */
using System;

namespace Zebra.DataAccess
{
    public class DataVersionFactory
    {
        public static IDataVersion Create()
        {
            return Create(string.Empty);
        }
        /// <summary>
        /// The name is not consulted: Create("x") and Create() both return a new
        /// DataVersionProvider, and no instance is reused between calls.
        /// </summary>
        public static IDataVersion Create(String _providerName)
        {
            return new DataVersionProvider();
        }
    }

    public class ZCustomerRespFactory
    {
        /// <summary>
        /// ZCustomerRespService's static constructor calls this once.
        /// </summary>
        public static IZCustomerResp Create()
        {
            return Create(string.Empty);
        }
        public static IZCustomerResp Create(String _providerName)
        {
            return new ZCustomerRespProvider();
        }
    }

    public class ZRipFactory
    {
        public static IZRip Create()
        {
            return Create(string.Empty);
        }
        /// <summary>
        /// Returns a ZRipProvider, whose GetZRipList yields null rather than an empty collection
        /// when no unconsumed rows exist.
        /// </summary>
        public static IZRip Create(String _providerName)
        {
            return new ZRipProvider();
        }
    }

    public class ZPrinterFactory
    {
        public static IZPrinter Create()
        {
            return Create(string.Empty);
        }
        public static IZPrinter Create(String _providerName)
        {
            return new ZPrinterProvider();
        }
    }

    public class ZPrintEnvFactory
    {
        public static IZPrintEnv Create()
        {
            return Create(string.Empty);
        }
        public static IZPrintEnv Create(String _providerName)
        {
            return new ZPrintEnvProvider();
        }
    }

    public class ZMediaTypeFactory
    {
        public static IZMediaType Create()
        {
            return Create(string.Empty);
        }
        public static IZMediaType Create(String _providerName)
        {
            return new ZMediaTypeProvider();
        }
    }

    public class ZJobFactory
    {
        public static IZJob Create()
        {
            return Create(string.Empty);
        }
        public static IZJob Create(String _providerName)
        {
            return new ZJobProvider();
        }
    }

    public class ZInkFactory
    {
        public static IZInk Create()
        {
            return Create(string.Empty);
        }
        public static IZInk Create(String _providerName)
        {
            return new ZInkProvider();
        }
    }

    public class ZImageFactory
    {
        public static IZImage Create()
        {
            return Create(string.Empty);
        }
        public static IZImage Create(String _providerName)
        {
            return new ZImageProvider();
        }
    }

    public class ZDespoolFactory
    {
        public static IZDespool Create()
        {
            return Create(string.Empty);
        }
        public static IZDespool Create(String _providerName)
        {
            return new ZDespoolProvider();
        }
    }

    public class ZCustomerProjectFactory
    {
        public static IZCustomerProject Create()
        {
            return Create(string.Empty);
        }
        public static IZCustomerProject Create(String _providerName)
        {
            return new ZCustomerProjectProvider();
        }
    }

    public class ZCustomerOrderFactory
    {
        public static IZCustomerOrder Create()
        {
            return Create(string.Empty);
        }
        /// <summary>
        /// ZCustomerOrderProvider passes database errors on to the caller, unlike the
        /// DataVersionProvider built above, which discards them.
        /// </summary>
        public static IZCustomerOrder Create(String _providerName)
        {
            return new ZCustomerOrderProvider();
        }
    }

    public class ZCustomerFactory
    {
        public static IZCustomer Create()
        {
            return Create(string.Empty);
        }
        public static IZCustomer Create(String _providerName)
        {
            return new ZCustomerProvider();
        }
    }


}
