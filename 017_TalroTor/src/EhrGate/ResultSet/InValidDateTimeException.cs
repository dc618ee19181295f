using System;

namespace TalroTor.EhrGate.ResultSet{
    /// <summary>非法的日期时间值</summary>
    public class InValidDateTimeException:ApplicationException{
        /// <summary>构造方法</summary>
        public InValidDateTimeException(string message) : base(message) {}
        /// <summary>构造方法</summary>
        public InValidDateTimeException(string message, Exception ex) : base(message, ex) {}
    }
}
