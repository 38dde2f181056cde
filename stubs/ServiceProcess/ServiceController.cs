// Stand-in for System.ServiceProcess.ServiceController off Windows: one service, "Hid2Ser", which
// exists when its program is where a Windows system would have it and whose status lives in this
// process only.
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7,
    }

    public class TimeoutException : SystemException
    {
        public TimeoutException(string message)
            : base(message)
        {
        }
    }

    public class ServiceController
    {
        private static readonly object _lock = new object();
        private static ServiceControllerStatus _hid2serStatus = ServiceControllerStatus.Stopped;
        private ServiceControllerStatus _status;

        private ServiceController()
        {
            Refresh();
        }

        public string ServiceName
        {
            get { return "Hid2Ser"; }
        }

        public ServiceControllerStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// In this stub only Hid2Ser is listed, and only when its program is in the system
        /// directory; on Windows GetServices lists every installed service.
        /// </summary>
        public static ServiceController[] GetServices()
        {
            if (File.Exists(Environment.SystemDirectory + "\\hid2ser.exe"))
                return new ServiceController[] { new ServiceController() };
            return new ServiceController[0];
        }

        public void Refresh()
        {
            lock (_lock)
                _status = _hid2serStatus;
        }

        /// <summary>
        /// Sets Running at once in this stub, where Windows reports StartPending until the service
        /// has started.
        /// </summary>
        public void Start()
        {
            SetStatus(ServiceControllerStatus.Running);
        }

        public void Stop()
        {
            SetStatus(ServiceControllerStatus.Stopped);
        }

        private void SetStatus(ServiceControllerStatus status)
        {
            lock (_lock)
            {
                _hid2serStatus = status;
                Monitor.PulseAll(_lock);
            }
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            lock (_lock)
            {
                while (_hid2serStatus != desiredStatus)
                {
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        throw new TimeoutException("Time out has expired and the operation has not been completed.");
                    Monitor.Wait(_lock, left);
                }
                _status = _hid2serStatus;
            }
        }
    }
}
