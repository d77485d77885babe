/*
 * Static lookup from upper-case Brazilian state names, written without accents, to their
 * two-letter codes; the federal district is keyed as BRASILIA.
 */
using System.Collections.Generic;

namespace LANREDOR
{
    public static class DicUFS
    {
        /// <summary>
        /// Uses the default case-sensitive comparer, so "São Paulo" or "sao paulo" miss. On a miss
        /// the indexer throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public static Dictionary<string, string> dic1 = new Dictionary<string, string>
        {
            {"ACRE","AC" },{"ALAGOAS","AL" },{"AMAZONAS","AM" },{"AMAPA","AP" },{"BAHIA","BA" },{"CEARA","CE" },
            {"BRASILIA","DF" },{"ESPIRITO SANTO","ES" },{"GOIAS","GO" },{"MARANHAO","MA" },{"MINAS GERAIS","MG" },
            {"MATO GROSSO DO SUL","MS" },{"MATO GROSSO","MT" },{"PARA","PA" },{"PARAIBA","PB" },
            {"PERNAMBUCO","PE" },{"PIAUI","PI" },{"PARANA","PR" },{"RIO DE JANEIRO","RJ" },{"RIO GRANDE DO NORTE","RN" },
            {"RONDONIA","RO" },{"RORAIMA","RR" },{"RIO GRANDE DO SUL","RS" },{"SANTA CATARINA","SC" },{"SERGIPE","SE" },
            {"SAO PAULO","SP" },{"TOCANTINS","TO" },
        };
        
    }
}
