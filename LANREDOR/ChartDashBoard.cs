/*
 * Serializable name-and-total pair, one labelled count for a dashboard chart.
 */
using System;
using System.Web;

namespace LANREDOR
{
    [Serializable]
    public class ChartDashBoard
    {
        public string nome { get; set; }
        public Int64 total { get; set; }
    }
}
