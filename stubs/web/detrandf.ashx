<%-- Stand-in for the DETRAN-DF API (OAuth2 token, R921 vehicle query, debts, inspection sending) --%>
<%@ WebHandler Language="C#" Class="Stubs.DetranDF" %>
