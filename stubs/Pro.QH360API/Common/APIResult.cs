// Stand-in for the 360 ad platform API (Pro.QH360API): the answer of a platform call.
using System.Collections.Generic;

namespace Pro.QH360API.Common
{
    /// <summary>Outcome of a platform call.</summary>
    public enum ResultStatus { Success, Failure }

    /// <summary>One error the platform reports (code and message as the platform sends them).</summary>
    public class APIFailure
    {
        public long code { get; set; }
        public string message { get; set; }
    }

    /// <summary>Answer of a platform write call: status, errors, and the returned data.</summary>
    public class APIResult
    {
        public ResultStatus Status { get; set; }
        public List<APIFailure> Failures { get; set; }
        public object Data { get; set; }

        public static APIResult Ok(object data) { return new APIResult { Status = ResultStatus.Success, Data = data }; }

        public static APIResult Fail(long code, string message)
        {
            return new APIResult { Status = ResultStatus.Failure, Failures = new List<APIFailure> { new APIFailure { code = code, message = message } } };
        }
    }
}
