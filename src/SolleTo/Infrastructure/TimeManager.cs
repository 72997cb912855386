/*
 * Estimates current time as a received start timestamp plus unscaled game time elapsed since it
 * arrived, and stores an end timestamp, raising an event when it arrives.
 */
using System;
using UnityEngine;

namespace SolleTo.Infrastructure {
    public class TimeManager : PermanentSingleton {
        public int StartTimestamp { get; private set; }
        public int EndTimestamp { get; private set; }

        public DateTime CurrentDateTime {
            get {
                // Unix epoch; the timestamp is in seconds.
                var time = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                return time.AddSeconds(CurrentTimestamp);
            }
        }

        public int CurrentTimestamp {
            // E.g. start 1000 set at unscaledTime 5, read at 12: 1000 - 5 + 12 = 1007.
            get { return StartTimestamp - timeOffset_ + (int)Time.unscaledTime; }
        }

        public event EventHandler<EventArgs> OnEndTimeReceived;

        private int timeOffset_ = 0;

        public void SetStartTime(int timestamp) {
            StartTimestamp = timestamp;
            timeOffset_ = (int)Time.unscaledTime;
        }

        public void SetEndTime(int timestamp) {
            EndTimestamp = timestamp;
            if (OnEndTimeReceived != null) {
                OnEndTimeReceived(this, new EventArgs());
            }
        }
    }
}
