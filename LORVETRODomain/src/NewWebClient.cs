/*
 * A WebClient subclass that sets one timeout on both the connection and the stream reads and
 * writes of every HTTP request it creates; the default is 6000 ms.
 */
using System;
using System.Net;

namespace LORVETRO.Domain
{
    //自定义WebClient
    public class NewWebClient : WebClient
    {
        //设置超时时间的参数
        private int _timeout;

        //设置请求的超时时间
        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary>
        /// 默认设置
        /// </summary>
        public NewWebClient()
        {
            // 默认6秒（HttpWebRequest 的超时以毫秒计）
            this._timeout = 6000;
        }

        /// <summary>
        /// 设置请求加载图片的时间
        /// </summary>
        public NewWebClient(int timeout)
        {
            this._timeout = timeout;
        }

        /// <summary>
        /// 这个是重载的获取请求，设置超时时间
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            // The direct cast assumes an HTTP or HTTPS address; for other schemes the base class
            // returns a different request type, and the cast throws.
            var result = (HttpWebRequest)base.GetWebRequest(address);

            result.Timeout = this.Timeout;   //添加超时时间设置
            result.ReadWriteTimeout = Timeout;

            return result;
        }
    }
}
