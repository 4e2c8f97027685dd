/*
 * Declares a contract for web service calls; every method takes credentials and a
 * WebServiceCallBack and returns a string.
 */
namespace PelveRix
{
    public interface IServiceCall
    {
        /// <summary>
        /// Data is passed by ref, so an implementation can replace the caller's string.
        /// </summary>
        string ServiceCall(string credentials, string httpMethod, string serviceName, ref string data, WebServiceCallBack callback);
        string ServiceCall2(string credentials, string httpMethod, string serviceName, ref byte[] data, WebServiceCallBack callback);
        /// <summary>
        /// DestFileName is passed by ref, so an implementation can change the file name the caller
        /// holds.
        /// </summary>
        string ServiceCallGetImg(string credentials, string httpMethod, string serviceName, ref string DestFileName, WebServiceCallBack callback);
        string ZebraSync(string credentials, int numberOfRowsToSync, bool bPreviews, WebServiceCallBack callback);
        string ServiceCallBackUp(string credentials, string httpMethod, string serviceName, ref string inData, string xmlData, WebServiceCallBack callback);
    }
    public delegate bool WebServiceCallBack(string strCallbackType, string szCallbackData, long NumberOfBytes);
}
