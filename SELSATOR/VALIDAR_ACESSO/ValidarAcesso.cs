/*
 * Decides whether a device may access the system, starting from an encrypted verification code,
 * and returns the decision as JSON. The code is decrypted and split on '|' into CNPJ, MAC address
 * and networking value. The company is looked up by CNPJ, and the access request stored under the
 * same code is checked. Depending on that request's status, the result either reuses the request
 * id with a permission flag or records a newly inserted pending request. Any failure becomes
 * codigoResultado -1 with the exception message, so the caller always receives a serialized
 * DadosAcesso.
 */
using LANREDOR;
using Newtonsoft.Json;
using System;

namespace SELSATOR.VALIDAR_ACESSO
{
    public class ValidarAcesso
    {
        /// <summary>
        /// Reassigned on every call to ValidaPermissaoAcesso, so no company state carries over
        /// between calls.
        /// </summary>
        private TELRERA.EMPRESA.Empresa objEmpresa = null;

        /// <summary>
        /// clientIP is used only when a new request is inserted; it plays no part in choosing the
        /// result for an existing request.
        /// </summary>
        public string ValidaPermissaoAcesso(string codeVerify,string clientIP)
        {
            string codeDecript = "";
            string[] dadosDecript;
            DadosAcesso Dados = null;
            try {

                codeDecript = ECVMAXWS_UTIL.CRYPTO.Cryptography.Decrypt(codeVerify);

                // Both a null and an empty decryption result are rejected, so a code that decrypts
                // to nothing never reaches the split and index reads below.
                if (codeDecript == null)
                    throw new Exception("Código de Verificação inválido.");
                if (codeDecript == "")
                    throw new Exception("Código de Verificação inválido.");

                // Expects at least three '|'-separated parts, in the order CNPJ, MAC, networking;
                // extra parts are ignored. For example "12345678000199|AA-BB|LAN" gives cnpj
                // "12345678000199". With fewer parts the index reads throw, and the catch turns
                // that into codigoResultado -1.
                dadosDecript = codeDecript.Split('|');

                Dados = new DadosAcesso();
                Dados.cnpj = dadosDecript[0];
                Dados.macAddress = dadosDecript[1];
                Dados.netWorking = dadosDecript[2];

                
                objEmpresa = new TELRERA.EMPRESA.Empresa();
                // The CNPJ text must be digits that fit in a long; otherwise Convert.ToInt64
                // throws and the method returns the error result.
                Empresa objEmp = objEmpresa.GetEmpresaByCnpj(Convert.ToInt64(Dados.cnpj));

                // A nonzero result from the company lookup aborts the call, using its own
                // description as the error message.
                if(objEmp.codigoResultado != 0)
                    throw new Exception(objEmp.descricaoResultado);

                SOLICITACAO_ACESSO.SolicitacaoAcesso objSolAcesso = new SOLICITACAO_ACESSO.SolicitacaoAcesso();
                // The lookup uses the whole encrypted code, not the decrypted fields, so
                // presenting the same code again finds the same request.
                SolicitacaoAcesso SolicitacaoRetorno = objSolAcesso.VerificaSolicitacaoAcesso(codeVerify);
                if (SolicitacaoRetorno.codigoResultado == 0)
                {

                    // The status is upper-cased, so "a" and "A" match the same case. A status
                    // matching no case leaves solicitacao_id and permitido unset. A null status
                    // throws and ends in the error result.
                    switch (SolicitacaoRetorno.solicitacaoAcesso_status.ToUpper())
                    {
                        //LIBERA ACESSO COM POSS PERMITIDO
                        case "A":
                            Dados.solicitacao_id = SolicitacaoRetorno.solicitacaoAcesso_id;
                            // Status A maps to permitido 1; statuses P and M both map to 2.
                            Dados.permitido = 1;
                            break;
                        case "P":
                            Dados.solicitacao_id = SolicitacaoRetorno.solicitacaoAcesso_id;
                            Dados.permitido = 2;
                            break;
                        case "R":
                            //insere uma nova solicitacao 
                            SolicitacaoRetorno = new SolicitacaoAcesso();
                            SolicitacaoRetorno.solicitacaoAcesso_mac = Dados.macAddress;
                            SolicitacaoRetorno.solicitacaoAcesso_ip = clientIP;
                            SolicitacaoRetorno.solicitacaoAcesso_networking = Dados.netWorking;
                            SolicitacaoRetorno.empresa_id = objEmp.empresa_id;
                            SolicitacaoRetorno.solicitacaoAcesso_token = codeVerify;
                            SolicitacaoRetorno.solicitacaoAcesso_status = "P";
                            SolicitacaoRetorno.solicitacaoAcesso_id = 0;
                            SolicitacaoRetorno = objSolAcesso.InsertSolicitacaoAcesso(SolicitacaoRetorno);
                            // An id still at 0 after the insert is treated as a failed save.
                            if (SolicitacaoRetorno.solicitacaoAcesso_id == 0)
                                throw new Exception("Ocorreu um problema ao salvar solicitacao de acesso.");

                            Dados.solicitacao_id = SolicitacaoRetorno.solicitacaoAcesso_id;
                            break;
                        //MARCADO PARA REMOCAO
                        case "M":
                            Dados.solicitacao_id = SolicitacaoRetorno.solicitacaoAcesso_id;
                            Dados.permitido = 2;
                            break;
                    }
                }
                else {
                    //não existe solicitacao para esse mac
                    SolicitacaoRetorno = new SolicitacaoAcesso();
                    SolicitacaoRetorno.solicitacaoAcesso_mac = Dados.macAddress;
                    SolicitacaoRetorno.solicitacaoAcesso_ip = clientIP;
                    SolicitacaoRetorno.solicitacaoAcesso_networking = Dados.netWorking;
                    SolicitacaoRetorno.empresa_id = objEmp.empresa_id;
                    SolicitacaoRetorno.solicitacaoAcesso_token = codeVerify;
                    SolicitacaoRetorno.solicitacaoAcesso_status = "P";
                    SolicitacaoRetorno.solicitacaoAcesso_id = 0;
                    SolicitacaoRetorno = objSolAcesso.InsertSolicitacaoAcesso(SolicitacaoRetorno);
                    if (SolicitacaoRetorno.solicitacaoAcesso_id == 0)
                        throw new Exception("Ocorreu um problema ao salvar solicitacao de acesso.");

                    Dados.solicitacao_id = SolicitacaoRetorno.solicitacaoAcesso_id;
                }
            }
            catch (Exception e) { if (Dados == null) Dados = new DadosAcesso(); Dados.codigoResultado = -1; Dados.descricaoResultado = e.Message; }

            // If the failure happened after the split, Dados already holds cnpj, MAC and
            // networking, and these are serialized together with codigoResultado -1.
            return JsonConvert.SerializeObject(Dados);
        }
    }
}
