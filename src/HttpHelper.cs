/*
 * Sends a form body as UTF-8 by POST and returns the whole response body as UTF-8 text, blocking
 * the calling thread until the response is read.
 */
using System.IO;
using System.Net;
using System.Text;

namespace RenbeVio
{
    public class HttpHelper
    {
        //以表单方式POST，返回内容
        public static string HttpPost(string url, string postData)
        {
            // postData is sent exactly as given, so the caller must have url-encoded it already.
            byte[] data = Encoding.UTF8.GetBytes(postData);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // ContentLength counts bytes, not characters: "名=1" has 3 characters but 5 UTF-8
            // bytes.
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            // GetResponse throws WebException for error statuses, so only a successful reply's
            // body is returned.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
