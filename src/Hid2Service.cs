/*
 * Wraps the Windows service named Hid2Ser: the constructor looks it up and reads the product
 * version of hid2ser.exe in the system directory, and the other members query, stop, start or
 * restart it. VCOM deletion runs hid2ser.exe as a hidden child process and returns its captured
 * standard output. RebuildVsp stops a running service around that deletion and starts it again
 * afterwards. Each control method throws when the service was not found.
 */
using System;
using System.Linq;
using System.Text;
using System.ServiceProcess;
using System.Diagnostics;

namespace evbelor
{
    public class Hid2Service
    {
        private ServiceController _hid2ser = null;
        private FileVersionInfo _serviceVersion = null;
        private string _serviceVersionString = "Unknown";

        public Hid2Service()
        {
            // Matching is by exact, case-sensitive service name. If the service is found, a
            // missing hid2ser.exe makes GetVersionInfo throw, so construction fails; without the
            // service the version stays "Unknown".
            ServiceController[] scServices = ServiceController.GetServices();
            foreach (ServiceController scTemp in scServices)
            {
                if (scTemp.ServiceName == "Hid2Ser")
                {
                    _hid2ser = scTemp;
                    _serviceVersion = FileVersionInfo.GetVersionInfo(System.Environment.SystemDirectory + "\\hid2ser.exe");
                    _serviceVersionString = String.Format("{0}.{1}.{2}.{3}", _serviceVersion.ProductMajorPart, _serviceVersion.ProductMinorPart, _serviceVersion.ProductBuildPart, _serviceVersion.ProductPrivatePart);
                }
            }
        }
        
        public bool Exists
        {
            get { return _hid2ser != null; }
        }

        public string ServiceVersion
        {
            get { return _serviceVersionString; }
        }

        /// <summary>
        /// Refresh is needed because ServiceController caches Status; pending states such as
        /// StartPending count as not running.
        /// </summary>
        public bool Running
        {
            get
            {
                if (_hid2ser != null)
                {
                    _hid2ser.Refresh();
                    if (_hid2ser.Status == ServiceControllerStatus.Running)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Deletes one VCOM and returns hid2ser.exe's output. Names containing a space, tab or
        /// double quote return an empty string without running anything, which keeps one name from
        /// becoming several command-line arguments; a null name runs the command with nothing after
        /// the switch.
        /// </summary>
        protected string DeleteVSP(string vsp)
        {
            if (vsp != null && vsp.IndexOfAny(new char[] { ' ', '\t', '"' }) >= 0)
                return String.Empty;

            System.Diagnostics.Process hid2serUninstall = new System.Diagnostics.Process();
            hid2serUninstall.StartInfo.WorkingDirectory = System.Environment.SystemDirectory;
            hid2serUninstall.StartInfo.FileName = "hid2ser.exe";
            hid2serUninstall.StartInfo.Arguments = "-delete-vcoms " + vsp;
            hid2serUninstall.StartInfo.UseShellExecute = false;
            hid2serUninstall.StartInfo.RedirectStandardOutput = true;
            hid2serUninstall.StartInfo.CreateNoWindow = true;
            hid2serUninstall.Start();
            // Output is read only after the process has exited.
            hid2serUninstall.WaitForExit();
            string result = hid2serUninstall.StandardOutput.ReadToEnd();
            hid2serUninstall.Close();

            return result;
        }

        /// <summary>
        /// Runs each deletion in turn and keeps only outputs beginning with "VSP"; rejected names
        /// yield an empty string and so add nothing. An empty list returns an empty string.
        /// </summary>
        protected string DeleteVSP(string[] vspList)
        {
            StringBuilder result = new StringBuilder();
            foreach (string vsp in vspList)
            {
                string vspResult = DeleteVSP(vsp);
                if (vspResult.StartsWith("VSP"))
                    result.Append(vspResult);
            }

            return result.ToString();
        }

        /// <summary>
        /// A null list deletes all VCOMs with -delete-all-vcoms; otherwise only the listed ones are
        /// deleted, and an empty array deletes none. The service is stopped first only if it was
        /// running, and started again only in that case.
        /// </summary>
        public string RebuildVsp(string[] vspList)
        {
            if (!Exists)
                throw new Exception("Cannot rebuild VSP. Hid2Ser is not installed!");

            bool serviceIsRunning = Running;
            if (serviceIsRunning)
                Stop();

            string result = "";
            if (vspList == null)
            {
                System.Diagnostics.Process hid2serUninstall = new System.Diagnostics.Process();
                hid2serUninstall.StartInfo.WorkingDirectory = System.Environment.SystemDirectory;
                hid2serUninstall.StartInfo.FileName = "hid2ser.exe";
                hid2serUninstall.StartInfo.Arguments = "-delete-all-vcoms";
                hid2serUninstall.StartInfo.UseShellExecute = false;
                hid2serUninstall.StartInfo.RedirectStandardOutput = true;
                hid2serUninstall.StartInfo.CreateNoWindow = true;
                hid2serUninstall.Start();
                hid2serUninstall.WaitForExit();
                result = hid2serUninstall.StandardOutput.ReadToEnd();
                hid2serUninstall.Close();
            }
            else
            {
                result = DeleteVSP(vspList);
            }

            if (serviceIsRunning)
                Start();

            return result;
        }

        /// <summary>
        /// Waits up to 10 seconds for Stopped. If stopping throws, including on that timeout, every
        /// process named hid2ser is killed and the service is awaited again for up to 10 seconds
        /// per killed process; an exception there leaves this method.
        /// </summary>
        public void Stop()
        {
            if (!Exists)
                throw new Exception("Cannot stop Hid2Ser. It is not installed!");

            _hid2ser.Refresh();
            try
            {
                if (_hid2ser.Status != ServiceControllerStatus.Stopped)
                {
                    _hid2ser.Stop();
                    _hid2ser.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
                }
            }
            catch (Exception)
            {
                // Try to kill the process if it could not be stopped via hid2ser service
                Process[] localByName = Process.GetProcessesByName("hid2ser");
                foreach (Process p in localByName)
                {
                    // this call is nonblocking, run synchrony
                    p.Kill();
                    _hid2ser.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
                }
            }
        }

        /// <summary>
        /// Does nothing if the service is already Running; otherwise it starts it and waits up to
        /// 10 seconds, and WaitForStatus throws a timeout exception if Running is not reached.
        /// </summary>
        public void Start()
        {
            if (!Exists)
                throw new Exception("Cannot start Hid2Ser. It is not installed!");

            _hid2ser.Refresh();
            if (_hid2ser.Status != ServiceControllerStatus.Running)
            {
                _hid2ser.Start();
                _hid2ser.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
            }
        }

        /// <summary>
        /// Runs the same stop sequence as Stop, followed by the same start sequence as Start,
        /// checked against the status left by the stop phase.
        /// </summary>
        public void Restart()
        {
            if (!Exists)
                throw new Exception("Cannot restart Hid2Ser. It is not installed!");

            _hid2ser.Refresh();
            try
            {
                if (_hid2ser.Status != ServiceControllerStatus.Stopped)
                {
                    _hid2ser.Stop();
                    _hid2ser.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
                }
            }
            catch (Exception)
            {
                // Try to kill the process if it could not be stopped via hid2ser service
                Process[] localByName = Process.GetProcessesByName("hid2ser");
                foreach (Process p in localByName)
                {
                    // this call is nonblocking, run synchrony
                    p.Kill();
                    _hid2ser.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
                }
            }
            if (_hid2ser.Status != ServiceControllerStatus.Running)
            {
                _hid2ser.Start();
                _hid2ser.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
            }
        }
    }
}
