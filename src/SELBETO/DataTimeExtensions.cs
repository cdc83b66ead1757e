/*
 * Converts between DateTime values and whole-second timestamps held in int, and checks how old a
 * timestamp is. IsTimeOut builds on ToLocalDateTime and leaves the measured span in the shared
 * static timeSpan, which each call overwrites.
 */
using System;
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 时间戳
    /// </summary>
    public static class DataTimeExtensions
    {
        /// <summary>
        /// 两个时间的间隔
        /// </summary>
        public static TimeSpan timeSpan;

        /// <summary>
        /// 时间转时间戳
        /// </summary>
        public static int ToUnixTimestamp(this DateTime target)
        {
            // ToLocalTime treats an Unspecified value as UTC, and ToUniversalTime below converts
            // it back, so Unspecified input is read as UTC.
            if (target.Kind == DateTimeKind.Unspecified)
            {
                target = target.ToLocalTime();
            }
            // A tick is 100 ns, so dividing by 10,000,000 gives seconds; integer division drops
            // any fraction.
            var date_ = (int)((target.ToUniversalTime().Ticks - 621355968000000000L) / 10000000);
            return date_;
        }
        /// <summary>
        /// 时间戳转本地时间
        /// </summary>
        public static DateTime ToLocalDateTime(this int target)
        {
            DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The long casts keep seconds times 10,000,000 from overflowing int before AddTicks.
            DateTime localTime = start.AddTicks(((long)target * (long)10000000));
            return localTime.ToLocalTime();
        }

        /// <summary>
        /// 判断时间戳是否超时
        /// 根据传入的判断进行判断
        /// 默认判断致1分钟
        /// </summary>
        public static bool IsTimeOut(int _timeStamp, int maxDay = 0, int maxHours = 0, int maxMinutes = 1, int maxSecond = 60)
        {
            bool isOut = false;
            DateTime currentStamp = _timeStamp.ToLocalDateTime();
            var ts = DateTime.Now - currentStamp;
            // Each part of the span is tested on its own, not the total. Seconds runs from 0 to
            // 59, so the default maxSecond of 60 never trips. With the defaults, 2 min 5 s gives
            // Minutes 2 > 1 and returns true, while 1 min 59 s returns false. A future timestamp
            // gives negative parts and returns false.
            var days = ts.Days;
            var hours = ts.Hours;
            var minitus = ts.Minutes;
            var seconds = ts.Seconds;
            DataTimeExtensions.timeSpan = ts;
            {
                // 根据最大秒判断
                if (seconds > maxSecond)
                {
                    isOut = true;
                    return isOut;
                }

                // 根据最大分钟判断
                if (minitus > maxMinutes)
                {
                    isOut = true;
                    return isOut;
                }

                // 根据最大小时判断
                if (hours > maxHours)
                {
                    isOut = true;
                    return isOut;
                }

                // 根据最大天数判断
                if (days > maxDay)
                {
                    isOut = true;
                    return isOut;
                }
            }


            return isOut;
        }
    }
}
