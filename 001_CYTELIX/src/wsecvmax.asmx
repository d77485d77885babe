<%@ WebService Language="C#" Class="CYTELIX.wsecvmax" %>
