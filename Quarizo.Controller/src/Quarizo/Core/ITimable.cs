/*
 * Declares a timer contract with start and stop calls, a nullable elapsed time and a TimingInfo
 * accessor.
 */
using System;

namespace Quarizo.Core
{
    public interface ITimable
    {
        void StartTimer();
        TimeSpan? GetElapsedTime();
        TimingInfo GetTimingInfo();
        void StopTimer();
    }
}
