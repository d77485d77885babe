/*
 * Server resource snapshot on top of Resultado, with CPU and memory figures as ints, disk sizes as
 * longs and disk usage as an int percentage.
 */
namespace LANREDOR
{
    public class InfoServidor : Resultado
    {
        public int cpuUsage { get; set; }
        public int memoryAvaliable { get; set; }
        public int memoryTotal { get; set; }
        public int memoryUsage { get; set; }
        public long totalDiskSpace { get; set; }
        public long availableDiskSpace { get; set; }
        public int diskUsagePercentage { get; set; }
    }
}
