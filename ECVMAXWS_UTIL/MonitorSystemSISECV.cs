/*
 * Reports CPU, memory and disk usage for the server. CPU is the load of this process alone,
 * measured by sampling its processor time over a 200 ms pause, so each call blocks for at least
 * that long. Memory comes from /proc/meminfo, which exists only on Linux, and disk figures come
 * from the drive holding the application base directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LANREDOR;

namespace ECVMAXWS_UTIL
{
    /// <summary>
    /// USO DE CPU, MEMORIA E DISCO DO SERVIDOR
    /// </summary>
    public class MonitorSystemSISECV
    {
        public InfoServidor GetAllInfo()
        {
            var info = new InfoServidor();
            var proc = Process.GetCurrentProcess();
            TimeSpan cpuInicio = proc.TotalProcessorTime;
            var relogio = Stopwatch.StartNew();
            System.Threading.Thread.Sleep(200);
            proc.Refresh();
            // CPU time is divided by wall time multiplied by the core count. On 4 cores, 400 ms of
            // CPU in 200 ms gives 400 * 100 / (200 * 4) = 50. The value is capped at 100.
            info.cpuUsage = (int)Math.Min(100, (proc.TotalProcessorTime - cpuInicio).TotalMilliseconds * 100 / (relogio.Elapsed.TotalMilliseconds * Environment.ProcessorCount));

            // MEMORIA EM MB, LIDA DE /proc/meminfo
            var mem = File.ReadAllLines("/proc/meminfo").Select(l => l.Split(':'))
                .ToDictionary(p => p[0], p => long.Parse(p[1].Trim().Split(' ')[0]) / 1024);
            info.memoryTotal = (int)mem["MemTotal"];
            info.memoryAvaliable = (int)mem["MemAvailable"];
            // The used share is (total - available) * 100 / total in integer math. A zero total
            // reports 0 instead of dividing by zero.
            info.memoryUsage = info.memoryTotal == 0 ? 0 : (info.memoryTotal - info.memoryAvaliable) * 100 / info.memoryTotal;

            var disco = new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory));
            info.totalDiskSpace = disco.TotalSize;
            info.availableDiskSpace = disco.AvailableFreeSpace;
            // Math.Max(1, ...) avoids a division by zero when the drive reports a total size of 0.
            info.diskUsagePercentage = (int)((disco.TotalSize - disco.AvailableFreeSpace) * 100 / Math.Max(1, disco.TotalSize));
            return info;
        }
    }
}
