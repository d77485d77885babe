<%-- Stand-in for the DETRAN-PA vistoria-api (POST laudoVistoria) --%>
<%@ WebHandler Language="C#" Class="Stubs.DetranPA" %>
