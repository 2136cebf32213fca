/*
 * Performs JSON calls over HTTP. GetHttpData sends a GET and deserializes the body into T, while
 * PostHttpData serializes a data contract object as the request body and deserializes the reply
 * into T2. Both read the whole response as text before deserializing it.
 */
using System;
using System.Net;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Updater
{
    public class HttpWebService
    {
        public HttpWebService()
        {
        }

        /// <summary>
        /// Any exception returns false and leaves result unchanged, because result is assigned only
        /// at the end. This includes timeouts, non-success statuses (which GetResponse throws as
        /// WebException) and JSON that does not match T.
        /// </summary>
        public bool GetHttpData<T>(string httpUrl, ref T result, int timeOut = 15000)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(httpUrl);
                req.Timeout = timeOut;
                req.Method = "GET";
                string strRet;
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                using (StreamReader sr = new StreamReader(res.GetResponseStream()))
                {
                    strRet = sr.ReadToEnd();
                }
                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(T));
                // The response text is re-encoded as UTF-16 bytes, and the JSON reader detects
                // that encoding from the bytes themselves.
                using (MemoryStream ms = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(strRet)))
                {
                    result = (T)json.ReadObject(ms);
                }
                return true;
            }
            catch(System.Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike GetHttpData, failures are thrown as a new Exception that wraps the original. A
        /// null param sends the POST with no body.
        /// </summary>
        public void PostHttpData<T1,T2>(string httpUrl, T1 param, ref T2 result, int timeOut = 15000)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(httpUrl);
                req.Timeout = timeOut;
                req.Method = "POST";
                req.ContentType = "application/json;charset=UTF-8";
                if (param != null)
                {
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T1));                    
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        serializer.WriteObject(memStream, param);
                        // ContentLength must be set before GetRequestStream is called. GetBuffer
                        // may be longer than the serialized data, so only Length bytes are
                        // written.
                        req.ContentLength = memStream.Length;
                        using (Stream httpReqStream = req.GetRequestStream())
                        {
                            httpReqStream.Write(memStream.GetBuffer(), 0, (int)memStream.Length);
                            httpReqStream.Close();
                        }
                        memStream.Close();
                    }
                }
                string strRet;
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                using (StreamReader sr = new StreamReader(res.GetResponseStream()))
                {
                    strRet = sr.ReadToEnd();
                }
                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(T2));
                using (MemoryStream ms = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(strRet)))
                {
                    result = (T2)json.ReadObject(ms);
                    ms.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("调用Json公共方法失败", ex);
            }
        }
    }
}
