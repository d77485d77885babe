namespace TELROZO.PRODESP {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="wsprodespSoap", Namespace="http://tempuri.org/")]
    public partial class wsprodesp : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public wsprodesp() {
            this.Url = global::TELROZO.Properties.Settings.Default.TELROZO_PRODESP_wsprodesp;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ConsultarVeiculo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ConsultarVeiculo(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token) {
            object[] results = this.Invoke("ConsultarVeiculo", new object[] {
                        placa, renavam, chassi, vistoriadorCPF, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaTransferenciaEstadual", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaTransferenciaEstadual(string empresa_token, string json) {
            object[] results = this.Invoke("EnviarVistoriaTransferenciaEstadual", new object[] {
                        empresa_token, json});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaTransferenciaInterestadual", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaTransferenciaInterestadual(string empresa_token, string json) {
            object[] results = this.Invoke("EnviarVistoriaTransferenciaInterestadual", new object[] {
                        empresa_token, json});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaTransferenciaMera", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaTransferenciaMera(string empresa_token, string json) {
            object[] results = this.Invoke("EnviarVistoriaTransferenciaMera", new object[] {
                        empresa_token, json});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarRetificacaoVistoria", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarRetificacaoVistoria(string empresa_token, string json) {
            object[] results = this.Invoke("EnviarRetificacaoVistoria", new object[] {
                        empresa_token, json});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarCarroceria", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListarCarroceria(string empresa_token) {
            object[] results = this.Invoke("ListarCarroceria", new object[] {
                        empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarCategoria", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListarCategoria(string empresa_token) {
            object[] results = this.Invoke("ListarCategoria", new object[] {
                        empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarCombustivel", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListarCombustivel(string empresa_token) {
            object[] results = this.Invoke("ListarCombustivel", new object[] {
                        empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarCor", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListarCor(string empresa_token) {
            object[] results = this.Invoke("ListarCor", new object[] {
                        empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarEspecie", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListarEspecie(string empresa_token) {
            object[] results = this.Invoke("ListarEspecie", new object[] {
                        empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarItensVistoria", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListarItensVistoria(string empresa_token) {
            object[] results = this.Invoke("ListarItensVistoria", new object[] {
                        empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarMarcaModelo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListarMarcaModelo(string empresa_token) {
            object[] results = this.Invoke("ListarMarcaModelo", new object[] {
                        empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarMunicipio", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListarMunicipio(string empresa_token) {
            object[] results = this.Invoke("ListarMunicipio", new object[] {
                        empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarTipoVeiculo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ListarTipoVeiculo(string empresa_token) {
            object[] results = this.Invoke("ListarTipoVeiculo", new object[] {
                        empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MovelConsultarVeiculo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string MovelConsultarVeiculo(string placa, long renavam, string chassi, string vistoriadorCPF, string empresa_token) {
            object[] results = this.Invoke("MovelConsultarVeiculo", new object[] {
                        placa, renavam, chassi, vistoriadorCPF, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ValidarPatioPrivado", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ValidarPatioPrivado(long NumeroPosto, string empresa_token) {
            object[] results = this.Invoke("ValidarPatioPrivado", new object[] {
                        NumeroPosto, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AutorizarVistoriaTransferenciaPatioPrivado", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AutorizarVistoriaTransferenciaPatioPrivado(double latitude, double longitude, string cnpjAutorizada, string cnpjPosto, string cpfPosto, long consulta, string empresa_token) {
            object[] results = this.Invoke("AutorizarVistoriaTransferenciaPatioPrivado", new object[] {
                        latitude, longitude, cnpjAutorizada, cnpjPosto, cpfPosto, consulta, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AutorizarVistoriaTransferenciaPatioPublico", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AutorizarVistoriaTransferenciaPatioPublico(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token) {
            object[] results = this.Invoke("AutorizarVistoriaTransferenciaPatioPublico", new object[] {
                        latitude, longitude, cnpjPosto, consulta, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AutorizarVistoriaTransferenciaVeiculoPesado", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AutorizarVistoriaTransferenciaVeiculoPesado(double latitude, double longitude, long consulta, string empresa_token) {
            object[] results = this.Invoke("AutorizarVistoriaTransferenciaVeiculoPesado", new object[] {
                        latitude, longitude, consulta, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AutorizarVistoriaTransferenciaMera", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AutorizarVistoriaTransferenciaMera(double latitude, double longitude, string cnpjPosto, string cnpjAutorizada, long consulta, string empresa_token) {
            object[] results = this.Invoke("AutorizarVistoriaTransferenciaMera", new object[] {
                        latitude, longitude, cnpjPosto, cnpjAutorizada, consulta, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AutorizarVistoriaPreparacaoLeilao", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AutorizarVistoriaPreparacaoLeilao(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token) {
            object[] results = this.Invoke("AutorizarVistoriaPreparacaoLeilao", new object[] {
                        latitude, longitude, cnpjPosto, consulta, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AutorizarVistoriaProcedimentoAdministrativo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AutorizarVistoriaProcedimentoAdministrativo(double latitude, double longitude, long consulta, string empresa_token) {
            object[] results = this.Invoke("AutorizarVistoriaProcedimentoAdministrativo", new object[] {
                        latitude, longitude, consulta, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AutorizarVistoriaMunicipioSemECV", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AutorizarVistoriaMunicipioSemECV(double latitude, double longitude, long municipio, long consulta, string empresa_token) {
            object[] results = this.Invoke("AutorizarVistoriaMunicipioSemECV", new object[] {
                        latitude, longitude, municipio, consulta, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AutorizarVistoriaTransferenciaComercio", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AutorizarVistoriaTransferenciaComercio(double latitude, double longitude, string cnpjPosto, long consulta, string empresa_token) {
            object[] results = this.Invoke("AutorizarVistoriaTransferenciaComercio", new object[] {
                        latitude, longitude, cnpjPosto, consulta, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaComercio", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaComercio(string json, string empresa_token) {
            object[] results = this.Invoke("EnviarVistoriaComercio", new object[] {
                        json, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaPatioPrivado", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaPatioPrivado(string json, string empresa_token) {
            object[] results = this.Invoke("EnviarVistoriaPatioPrivado", new object[] {
                        json, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaPatioPublico", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaPatioPublico(string json, string empresa_token) {
            object[] results = this.Invoke("EnviarVistoriaPatioPublico", new object[] {
                        json, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaVeiculosPesados", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaVeiculosPesados(string json, string empresa_token) {
            object[] results = this.Invoke("EnviarVistoriaVeiculosPesados", new object[] {
                        json, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaMeraIdentificacao", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaMeraIdentificacao(string json, string empresa_token) {
            object[] results = this.Invoke("EnviarVistoriaMeraIdentificacao", new object[] {
                        json, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaPreparacaoLeilao", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaPreparacaoLeilao(string json, string empresa_token, double latitude_posto, double longitude_posto) {
            object[] results = this.Invoke("EnviarVistoriaPreparacaoLeilao", new object[] {
                        json, empresa_token, latitude_posto, longitude_posto});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaProcedimentosAdministrativos", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaProcedimentosAdministrativos(string json, string empresa_token) {
            object[] results = this.Invoke("EnviarVistoriaProcedimentosAdministrativos", new object[] {
                        json, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarVistoriaMunicipioSemECV", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarVistoriaMunicipioSemECV(string json, string empresa_token) {
            object[] results = this.Invoke("EnviarVistoriaMunicipioSemECV", new object[] {
                        json, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EmitirLaudoVistoriaMovel", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EmitirLaudoVistoriaMovel(string numeroLaudo, string cpfVistoriador, string empresa_token, string signUser) {
            object[] results = this.Invoke("EmitirLaudoVistoriaMovel", new object[] {
                        numeroLaudo, cpfVistoriador, empresa_token, signUser});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/EnviarReemissaoLaudo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnviarReemissaoLaudo(string placa, string empresa_token) {
            object[] results = this.Invoke("EnviarReemissaoLaudo", new object[] {
                        placa, empresa_token});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ConsultarPosto", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ConsultarPosto(string cnpjPosto, string cpfPosto, long NumeroPosto, string empresa_token) {
            object[] results = this.Invoke("ConsultarPosto", new object[] {
                        cnpjPosto, cpfPosto, NumeroPosto, empresa_token});
            return ((string)(results[0]));
        }
    }
}
