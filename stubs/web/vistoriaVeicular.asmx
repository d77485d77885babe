<%-- Stand-in for DETRANNET (DETRAN-TO) vistoriaVeicular: vehicle consult, result of a report informed and report consult, answered as XML tables. --%>
<%@ WebService Language="C#" Class="Stubs.vistoriaVeicular" %>
