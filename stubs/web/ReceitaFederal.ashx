<%-- Stand-in for the Receita Federal CNPJ look-up (called by SELSATOR.RF.ReceitaFederal). --%>
<%@ WebHandler Language="C#" Class="Stubs.ReceitaFederal" %>
