// 替身：代替 360 推广平台接口（Pro.QH360API）：平台调用的应答。
using System.Collections.Generic;

namespace Pro.QH360API.Common
{
    /// <summary>平台调用的结果。</summary>
    public enum ResultStatus { Success, Failure }

    /// <summary>平台报告的一个错误（代码和消息照平台所发）。</summary>
    public class APIFailure
    {
        public long code { get; set; }
        public string message { get; set; }
    }

    /// <summary>平台写操作的应答：状态、错误和返回的数据。</summary>
    public class APIResult
    {
        public ResultStatus Status { get; set; }
        public List<APIFailure> Failures { get; set; }
        public object Data { get; set; }

        public static APIResult Ok(object data)
        {
            return new APIResult { Status = ResultStatus.Success, Data = data };
        }

        public static APIResult Fail(long code, string message)
        {
            return new APIResult { Status = ResultStatus.Failure, Failures = new List<APIFailure> { new APIFailure { code = code, message = message } } };
        }
    }
}
