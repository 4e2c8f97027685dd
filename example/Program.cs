// Example: does a host's part for one IServiceCall call. Reads the credentials XML from the file
// named first, creates CWebServiceWrapper, runs the call the next arguments name with a callback
// that prints each report, then prints the result and the data handed back.
using System;
using System.IO;
using PelveRix;

static class Program
{
    const string Usage = "usage: Example.exe <credentials.xml> sync <rows> <true|false>\n" +
                         "                                    call <GET|POST|PUT|DELETE> <serviceName> [data]\n" +
                         "                                    backup <GET|POST> <serviceName> <inData> [xmlData]\n" +
                         "                                    getimg <serviceName> <destFile>\n" +
                         "                                    bytes <serviceName> <firstByte>";

    /// <summary>
    /// Runs one wrapper call chosen by args[1] and returns the exit code: 0 when the result is
    /// empty (success), 1 when the call returns a message, and 2 for a usage error.
    /// </summary>
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
        // The whole file goes to every call as one unparsed XML string.
        string credentials = File.ReadAllText(args[0]);
        IServiceCall service = new CWebServiceWrapper();
        // Receives a report's type, text and byte count, prints them, and answers true so the call
        // goes on; in the tests, a callback answering false makes a sync return "Callback error".
        WebServiceCallBack callback = (type, text, bytes) =>
        {
            Console.WriteLine("report: " + type + " | " + text + " | " + bytes);
            return true;
        };

        // data starts empty so that the sync case, which takes no data argument, still prints a
        // data line.
        string result, data = "";
        switch (args[1])
        {
            case "sync":
                // args[2] is the row count and args[3] says whether previews go along; the tests
                // show that the count limits the rows each list receives.
                result = service.ZebraSync(credentials, int.Parse(args[2]), bool.Parse(args[3]), callback);
                break;
            case "call":
                // data is passed by ref because the call can replace it with the service's answer;
                // the tests read the registered site's JSON from it.
                data = args.Length > 4 ? args[4] : "";
                result = service.ServiceCall(credentials, args[2], args[3], ref data, callback);
                break;
            case "backup":
                // As the tests use it, inData holds the upload description for POST or the
                // destination file path for GET; xmlData defaults to empty when it is not given.
                data = args[4];
                result = service.ServiceCallBackUp(credentials, args[2], args[3], ref data, args.Length > 5 ? args[5] : "", callback);
                break;
            case "getimg":
                data = args[3];
                // The method is always GET, and data names the file that receives the downloaded
                // bytes.
                result = service.ServiceCallGetImg(credentials, "GET", args[2], ref data, callback);
                break;
            case "bytes":
                // byte.Parse accepts only 0 to 255, and the array that comes back is printed as
                // dashed hex, so {10, 255} prints "0A-FF".
                byte[] bytes = { byte.Parse(args[3]) };
                result = service.ServiceCall2(credentials, "GET", args[2], ref bytes, callback);
                data = BitConverter.ToString(bytes);
                break;
            default:
                Console.Error.WriteLine(Usage);
                return 2;
        }

        Console.WriteLine("result: " + result);
        Console.WriteLine("data: " + data);
        return string.IsNullOrEmpty(result) ? 0 : 1;
    }
}
