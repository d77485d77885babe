<%-- Stand-in for the DENATRAN (SERPRO) relay wsSISECVDenatran: registers inspection reports (cadastrarLaudoDENATRAN) and answers the BIN vehicle consult (consultarVeiculo). --%>
<%@ WebService Language="C#" Class="Stubs.wsSISECVDenatran" %>
