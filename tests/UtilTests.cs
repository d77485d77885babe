using System;
using System.Data;
using Xunit;

namespace wsecvmax.Tests
{
    public class UtilTests
    {
        [Fact]
        public void EncryptDecryptRoundTrip()
        {
            string cifrado = ECVMAXWS_UTIL.CRYPTO.Cryptography.Encrypt("senha do banco");
            Assert.NotEqual("senha do banco", cifrado);
            Assert.Equal("senha do banco", ECVMAXWS_UTIL.CRYPTO.Cryptography.Decrypt(cifrado));
        }

        [Fact]
        public void ToObjectMapsColumnsByNameAndType()
        {
            var tabela = new DataTable("TBL");
            tabela.Columns.Add("itemPagamento_id", typeof(decimal));
            tabela.Columns.Add("formaPagamento_id", typeof(object));
            tabela.Columns.Add("itemPagamento_valor", typeof(decimal));
            tabela.Columns.Add("coluna_sem_propriedade", typeof(string));
            tabela.Rows.Add(7m, DBNull.Value, 12.5m, "x");

            var item = ECVMAXWS_UTIL.ClsUtil.DataTableToList<LANREDOR.ItemPagamento>(tabela)[0];
            Assert.Equal(7L, item.itemPagamento_id);
            Assert.Equal(0L, item.formaPagamento_id);
            Assert.Equal(12.5m, item.itemPagamento_valor);
        }

        [Fact]
        public void IniReadsSectionKeyWithWindowsStylePath()
        {
            string pasta = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            System.IO.Directory.CreateDirectory(pasta);
            System.IO.File.WriteAllText(System.IO.Path.Combine(pasta, "filecnfg.ini"), "[A]\nSERVER=x\n[DATABASE]\nSERVER = banco.db\n");
            Assert.Equal("banco.db", ECVMAXWS_UTIL.INI.FileIni.IniReadValue(pasta + "/" + @"\filecnfg.ini", "DATABASE", "SERVER"));
            Assert.Equal("", ECVMAXWS_UTIL.INI.FileIni.IniReadValue(pasta + "/filecnfg.ini", "DATABASE", "USER"));
        }
    }
}
