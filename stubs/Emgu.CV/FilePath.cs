// Stand-in for Emgu.CV (OpenCV's .NET wrapper), written for this project.
using System;
using System.IO;

namespace Emgu.CV
{
    /// <summary>
    /// Callers build paths with Windows separators; where '/' is the separator,
    /// backslashes become slashes and doubled slashes collapse.
    /// </summary>
    internal static class FilePath
    {
        internal static string Normalize(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (Path.DirectorySeparatorChar != '/') return path;
            string p = path.Replace('\\', '/');
            while (p.Contains("//")) p = p.Replace("//", "/");
            return p;
        }
    }
}
