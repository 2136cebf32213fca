using System.Runtime.Serialization;

namespace LORVETRO.Trade.Interface
{
    /// <summary>
    /// 平台应答：resultCode 为 0 表示成功；PicType 为 1 时 result 是 base64 图片。
    /// </summary>
    [DataContract]
    public class Result<T> : IResponseEntry
    {
        [DataMember]
        public int resultCode { get; set; }

        [DataMember]
        public string msg { get; set; }

        [DataMember]
        public T result { get; set; }

        [DataMember]
        public string PicType { get; set; }
    }
}
