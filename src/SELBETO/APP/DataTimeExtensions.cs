/*
 * Converts between DateTime and whole-second Unix timestamps held in int, and checks whether a
 * timestamp is older than given limits. IsTimeOut turns the timestamp into local time via
 * ToLocalDateTime, measures it against the local clock, and leaves the elapsed span in the shared
 * timeSpan field.
 */
using System;

namespace SELBETO.APP
{
    public  static  class DataTimeExtensions
    {
        /// <summary>
        /// Elapsed span from the latest IsTimeOut call; it is shared by all callers and overwritten
        /// on each call.
        /// </summary>
        public static TimeSpan timeSpan;

        public static int ToUnixTimestamp(this DateTime target)
        {
            if (target.Kind == DateTimeKind.Local)
                target = target.ToLocalTime();

            // 621355968000000000 is the tick count at 1970-01-01 UTC; dividing by 10,000,000 ticks
            // per second gives whole seconds, so one day after the epoch gives 86400.
            return (int)((target.ToUniversalTime().Ticks - 621355968000000000L) / 10000000);
        } //转化为时间戳。


        public static DateTime ToLocalDateTime(this int target)
        {
            var date = new DateTime(621355968000000000L + ((long)target * 10000000), DateTimeKind.Utc);
            return date.ToLocalTime();
        }//时间戳转化为时间

        /// <summary>
        /// 测试时间戳是否超时
        /// <para>maxDay       最大天数</para>
        /// <para>maxHours     最大时间 </para>
        /// <para>maxMinutes   最大分钟</para>
        /// <para>maxSecond    最大秒数</para>
        /// </summary>

        public static bool IsTimeOut(int _timeStamp, int maxDay = 0, int maxHours = 0, int maxMinutes = 0, int maxSecond = 30)
        {
            bool flag = false;
            DateTime accesstoken = _timeStamp.ToLocalDateTime();
            TimeSpan minDate = System.DateTime.Now - accesstoken;
            int day = minDate.Days;
            int hour = minDate.Hours;
            int Minute = minDate.Minutes;
            int Second = minDate.Seconds;
            timeSpan = minDate;
            
            // Each component is checked against its own limit in turn, not against the total span;
            // with the defaults, 40 s flags on seconds and 1 min 10 s flags on minutes because 1 >
            // 0.
            if (Second > maxSecond) flag = true;

            else if (Minute > maxMinutes) flag = true;

            else if (hour > maxHours) flag = true;

            else if (day > maxDay) flag = true;

            return flag;
        } //测试是否超时


    }    // 时间戳类   
} // 命名空间
