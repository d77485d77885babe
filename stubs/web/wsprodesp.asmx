<%-- Stand-in for the Prodesp relay wsprodesp.asmx (DETRAN-SP), called by TELROZO.PRODESP.wsprodesp. --%>
<%@ WebService Language="C#" Class="Stubs.wsprodesp" %>
