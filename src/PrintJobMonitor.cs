using System;
using System.Management;
using System.Threading;
using Com.HP.App.HPTools.HPDebug;

namespace Com.HP.App.HPTools
{
    /// <summary>
    /// Delegate type that is defined in order to allow consumers of the class to
    /// provide their own event handlers expected by class consumers.
    /// </summary>
    /// <param name="sender">Reference to the calling class</param>
    /// <param name="printJob">The WMI print job object that was found</param>
    public delegate void PrintJobEventHandler(object sender, ManagementObject printJob);


    /// <summary>
    /// Polls Win32_PrintJob on a timer and raises PrintJobChange once per job. Events are raised on
    /// thread-pool threads, not on the caller's thread.
    /// </summary>
    public class PrintJobMonitor : IDisposable
    {
        /// <summary>
        /// An event provided by the class that describes to consumers that changes have occurred
        /// in the backing store data.
        /// </summary>
        public event PrintJobEventHandler PrintJobChange;

        #region Private Members

        /// <summary>
        /// This thread object is the main thread that starts the polling timer.
        /// </summary>
        private System.Threading.Thread _tracker;

        /// <summary>
        /// WMI PrintJob Event Monitor
        /// </summary>
        private Timer _timer;
        private TimerCallback _timerDelegate;

        /// <summary>
        /// specifies whether or not the monitoring timer is created yet
        /// </summary>
        private bool _timerInitialized;

        /// <summary>
        /// The polling frequency to enumerate queues/jobs on queues.
        /// </summary>
        private int _timerDueTime;

        /// <summary>
        /// Holds Environment.TickCount in milliseconds from the last poll, or -1 before
        /// construction.
        /// </summary>
        private int _lastTimeAccessed = -1;

        private ManagementObjectSearcher _printJobSearch;

        /// <summary>
        ///  Timing for when WMI is most active and adds unnecessary usage
        /// </summary>
        private int _delayTime1;
        private int _delayTime2;
        private int _delayMinutes;
        private int _delayLength;

        #endregion // End Private Members

        /// <summary>
        /// Initializes queue monitoring so that we can detect when print jobs are added.
        /// </summary>
        public PrintJobMonitor()
        {
            Init();

            UpdateLastTimeAccessed();
            _printJobSearch = new ManagementObjectSearcher("select * from Win32_PrintJob");
            _delayLength = (int)Preferences.GetValue("WMIDelayLength");
            _delayMinutes = (int)Preferences.GetValue("WMIDelayMinutes");
            // WMIDelayTimes must be two hours separated by a comma; for example, "2,14" gives 2
            // and 14. Without a comma, IndexOf returns -1 and Substring throws.
            string delaySetting = (string)Preferences.GetValue("WMIDelayTimes");
            int separator = delaySetting.IndexOf(",");
            _delayTime1 = Convert.ToInt32(delaySetting.Substring(0, separator));
            _delayTime2 = Convert.ToInt32(delaySetting.Substring(separator+1));
        }

        private void UpdateLastTimeAccessed()
        {
            this._lastTimeAccessed = Environment.TickCount;
        }

        private void Init()
        {
            // Polling period in milliseconds.
            _timerDueTime = 1000;
        }

        private void Cleanup()
        {
            // The timer is disposed first so no new poll is scheduled before the searcher goes
            // away.
            _timer.Dispose();
            // Waits for a poll that is still running, so the searcher is not disposed under it.
            lock (this)
            {
                _printJobSearch.Dispose();
            }
        }

        /// <summary>
        /// Event tracking enables us to register with WMI and obtain notifications
        /// when a print job has been sent to <B>any</B> printer on the system.
        /// </summary>
        public void StartTracking()
        {
            DebugOutput.WriteLine(GetType().Name + ": Starting to track printers...", 3);

            // This thread only creates the timer and then ends; the polling itself runs on timer
            // threads.
            _tracker = new System.Threading.Thread(new System.Threading.ThreadStart(this.MonitorMain));
            _tracker.Start();
        }

        public void StopListening()
        {
            // Clean up our tracking events list
            if (_tracker != null)
            {
                DebugOutput.WriteLine(GetType().Name + ": Stop the tracker thread...", 3);

                // The tracker thread creates the timer, so it is let finish before the timer is disposed.
                _tracker.Join();
                Cleanup();
                _tracker.Abort();

                _tracker = null;
            }

        }

        /// <summary>
        /// This thread belongs to us, and it is the heartbeat of our functionality; this method is the real
        /// monitor, tickling of the WMI pump to provide a continuing set of events on the event
        /// queue that we can consume.
        /// <B>NOTE:</B> a problem with using a timer is that the timer restarts itself when a previous
        /// time expires, regardless of whether or not a thread is still running adding objects to a
        /// transaction log queue file.  This requires that a callback function consumed under
        /// this thread to be lock protected (yuck).
        /// </summary>
        private void MonitorMain()
        {
            // If the timer has not been initialized, initialize it once and allow it to
            // run forever, polling every second for print jobs...
            if (!_timerInitialized)
            {
                _timerDelegate = new TimerCallback(RetrievePrintJobs);
                // A due time of 0 makes the first poll run at once, then every _timerDueTime ms.
                _timer = new Timer(_timerDelegate, null, 0, _timerDueTime);
                _timerInitialized = true;
            }
        }

        /// <summary>
        /// Timer callback. It can start again while an earlier call is still running.
        /// </summary>
        private void RetrievePrintJobs(Object state)
        {
            UpdateLastTimeAccessed();

            // Skip polling during the configured daily windows when WMI is busiest.
            bool doPolling = true;

            DateTime currentDate = DateTime.Now;
            int currentHour = currentDate.Hour;
            int currentMinute = currentDate.Minute;
            // Example: hours "2,14", minutes 30 and length 15 skip 02:30 to 02:44 and 14:30 to
            // 14:44. A window never spans past the end of its hour, so minutes 50 with length 20
            // skips only :50 to :59.
            int minuteDiff = currentMinute - _delayMinutes;

            if((currentHour == _delayTime1 || currentHour == _delayTime2)  &&
                (minuteDiff >= 0 && minuteDiff < _delayLength ))
            {
                doPolling = false;
            }

            // A poll that comes while the last one still runs is skipped, so that the searcher and
            // the handlers run on one thread at a time.
            if (doPolling && Monitor.TryEnter(this))
            {
                try
                {
                    // Each job is disposed right after the handlers return, so a handler must not
                    // keep the ManagementObject.
                    using (ManagementObjectCollection queue = _printJobSearch.Get())
                    {
                        foreach (ManagementObject printObject in queue)
                        {
                            if (PrintJobChange != null)
                            {
                                this.PrintJobChange(this, printObject);
                            }

                            printObject.Dispose();
                        }
                    }
                }
                catch (Exception e)
                {
                    // A handler exception also lands here and ends the enumeration for this poll.
                    DebugOutput.WriteLine(this.GetType().Name + ":Print job enumeration is failing. {0}", 3, e.Message);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }

            // Forces garbage collection to clear out objects not being handled well - most likely
            // because of the timer being used to get this method called. If there are
            // performance issues we could change this.
            System.GC.Collect();
        }

        /// <summary>
        /// Stopping the timer and releasing the searcher happen in StopListening, not here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
