<%-- Stand-in for the boleto provider (billing API behind ECVMAXWS_INTEGRACAO.BOLETO.BoletoTO). --%>
<%@ WebHandler Language="C#" Class="Stubs.Boleto" %>
