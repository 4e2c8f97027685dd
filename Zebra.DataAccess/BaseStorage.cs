/*
 * Base class for the Firebird data providers. It builds the connection string on demand and turns
 * an open data reader into a typed collection through a mapper that the caller supplies.
 * Connection reads the user directory from an ini file in the common documents folder and appends
 * a character set that LanguageCode picks from the system ANSI code page. Providers read
 * Connection once per operation, then pass their reader to PopulateCollection, which calls
 * MapRecord once for each row.
 */
using IniParser;
using System;
using System.Data;
using System.Runtime.InteropServices;
using Zebra.Entities;

namespace Zebra.DataAccess
{
    public class BaseStorage
    {
        [DllImport("kernel32.dll", EntryPoint = "GetACP", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern Int32 GetACP();

        public String LanguageCode
        {
            get
            {
                // GetACP returns the Windows ANSI code page. Each listed code page maps to the
                // matching Firebird charset name, so 1251 gives WIN1251, and any other value falls
                // back to WIN1252.
                switch (GetACP())
                {
                    case 932:
                        return "SJIS_0208";
                    case 936:
                        return "GB_2312";
                    case 949:
                        return "KSC_5601";
                    case 950:
                        return "BIG_5";
                    case 1250:
                        return "WIN1250";
                    case 1251:
                        return "WIN1251";
                    case 1252:
                        return "WIN1252";
                    case 1253:
                        return "WIN1253";
                    case 1254:
                        return "WIN1254";
                    case 1255:
                        return "WIN1255";
                    case 1256:
                        return "WIN1256";
                    case 1257:
                        return "WIN1257";
                    case 1258:
                        return "WIN1258";
                    default:
                        return "WIN1252";
                }
            }
        }

        public String Connection
        {
            get
            {

                // The ini file is read again on every access, so each database operation uses the
                // UserDir value the file holds at that moment.
                String allUsersDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                allUsersDir += "\\ES_HKLM.ini";


                IniParser.FileIniDataParser iniParser = new IniParser.FileIniDataParser();
                IniParser.Model.IniData data = iniParser.ReadFile(allUsersDir);

                var userDir = data["Software\\Ergosoft\\EsRip\\16\\Setup"]["UserDir"];

                // Pooling=false makes each FbConnection that a provider opens a new physical
                // connection.
                String str = "User=SYSDBA;Password=YOUR_DB_PASSWORD;Database=" + userDir + "\\Data\\Database\\PpDatabase.fdb;DataSource=localhost;Port=3050;Dialect=3;Charset=" + this.LanguageCode + ";Role=;con lifetime=15;Pooling=false;MinPoolSize=0;MaxPoolSize=50;Packet Size=8192;ServerType=0";

                return str;
            }
        }

        protected virtual T MapRecord<T>(IDataReader idr, Int32 siteId, string zGuid, Mapper<T> mapper)
        {
            return mapper(idr, siteId, zGuid);
        }

        protected virtual TC PopulateCollection<TC, T>(IDataReader idr, Int32 siteId, string zGuid, Mapper<T> mapper)
   where TC : EntityCollection<T>, new()
        {
            // Stays null until the first row arrives, so an empty result returns null rather than
            // an empty collection. Three rows give a collection of three.
            TC cc = null;

            while (idr.Read())
            {
                if (cc == null)
                {
                    cc = new TC();
                }
                cc.Add(MapRecord<T>(idr, siteId, zGuid, mapper));
            }
            return cc;
        }
    }
}
