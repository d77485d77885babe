<%-- Stand-in for the CEP (postal code) address look-up (called by SELSATOR.CEP.Cep). --%>
<%@ WebHandler Language="C#" Class="Stubs.Cep" %>
