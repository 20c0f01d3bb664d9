<%@ Control Language="C#" AutoEventWireup="true" CodeFile="OrderEntryUC.ascx.cs" Inherits="UserControls_OrderEntryUC" %>
<script type="text/javascript">
    var strManagerVersion = '<%= HttpUtility.JavaScriptStringEncode(strManagerVersion) %>';
    var strBuySellChangeIdentifier = '<%= HttpUtility.JavaScriptStringEncode(strBuySellChangeIdentifier) %>';
    var strExAllowed = '<%= HttpUtility.JavaScriptStringEncode(strExAllowed) %>';
    var strProductTypeAllowed = '<%= HttpUtility.JavaScriptStringEncode(strProductTypeAllowed) %>';
    var strOrderTypeAllowed = '<%= HttpUtility.JavaScriptStringEncode(strOrderTypeAllowed) %>';
    var strValidityAllowed = '<%= HttpUtility.JavaScriptStringEncode(strValidityAllowed) %>';
    var strClientID = '<%= HttpUtility.JavaScriptStringEncode(strClientID) %>';
    var strDefaultProducttype = '<%= HttpUtility.JavaScriptStringEncode(strDefaultProducttype) %>';
    var intGetLoginMode = <%= intGetLoginMode %>;
    var bMobileDevice = <%= bMobileDevice.ToString().ToLower() %>;
    var bTabletDevice = <%= bTabletDevice.ToString().ToLower() %>;
    var strReqMktSegment = '<%= HttpUtility.JavaScriptStringEncode(strReqMktSegment) %>';
    var strNSEEQParticipantID = '<%= HttpUtility.JavaScriptStringEncode(strNSEEQParticipantID) %>';
    var strNSEDERVParticipantID = '<%= HttpUtility.JavaScriptStringEncode(strNSEDERVParticipantID) %>';
    var bNSEFAOCOLAllowed = <%= bNSEFAOCOLAllowed.ToString().ToLower() %>;
    var strImagePath = '<%= HttpUtility.JavaScriptStringEncode(strImagePath) %>';
    var intBSEDQSysAllowed = <%= intBSEDQSysAllowed %>;
    var intMCXSXEQDQAllowed = <%= intMCXSXEQDQAllowed %>;
    var intMCXSXFODQAllowed = <%= intMCXSXFODQAllowed %>;
    var strStopLossEnhancenent = '<%= HttpUtility.JavaScriptStringEncode(strStopLossEnhancenent) %>';
    var strMarginPlusBuyDislaimer = '<%= HttpUtility.JavaScriptStringEncode(strMarginPlusBuyDislaimer) %>';
    var strMarginPlusSellDislaimer = '<%= HttpUtility.JavaScriptStringEncode(strMarginPlusSellDislaimer) %>';
    var intMCXProtPerc = <%= intMCXProtPerc %>;
    var intMSXCASHProtPerc = <%= intMSXCASHProtPerc %>;
    var intMCXFAOProtPerc = <%= intMCXFAOProtPerc %>;
    var intMPProtPerc = <%= intMPProtPerc.ToString(System.Globalization.CultureInfo.InvariantCulture) %>;
    var strIsVersionSP16B = '<%= HttpUtility.JavaScriptStringEncode(strIsVersionSP16B) %>';
</script>
<div id="divMOE" runat="server" class="stTxt">
    <p>Client: <span id="spanClientID"><%= HttpUtility.HtmlEncode(strClientID) %></span></p>
    <table>
        <tr>
            <td>Buy/Sell</td>
            <td>
                <% if (!bTabletDevice) { %><asp:RadioButtonList ID="rblBS" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rblLBS_SelectedindexChange" /><% } %>
                <% if (!rblBS.Visible) { %><input type="text" id="txtOrdSide" runat="server" readonly="readonly" /><% } %>
                <% if (bTabletDevice) { %><span id="spanBuySell" runat="server"><input type="checkbox" id="chkBS" runat="server" /> Sell</span><% } %>
                <input type="hidden" id="hidBuySell" runat="server" />
            </td>
        </tr>
        <tr>
            <td>Exchange</td>
            <td>
                <asp:DropDownList ID="selEx" runat="server" AutoPostBack="true" OnSelectedIndexChanged="selEx_SelectedIndexChanged" />
                <input type="text" id="txtExch" runat="server" visible="false" />
            </td>
        </tr>
        <tr>
            <td>Instrument</td>
            <td>
                <select id="cboInstName" runat="server"></select>
                <input type="text" id="txtInst" runat="server" visible="false" />
            </td>
        </tr>
        <tr>
            <td>Symbol</td>
            <td>
                <asp:TextBox ID="txtSymbol" runat="server" AutoPostBack="true" OnTextChanged="txtSymbol_TextChanged" />
                <asp:Label ID="lblScripDiscription" runat="server" />
            </td>
        </tr>
        <tr><td colspan="2"><div id="divSeries" runat="server">Series <input type="text" id="txtSeries" runat="server" /></div></td></tr>
        <tr><td colspan="2"><div id="divExpDate" runat="server"><asp:Literal ID="FTWebLiteral5" runat="server" Text="Expiry Date" /> <input type="text" id="txtExpDate" runat="server" /></div></td></tr>
        <tr><td colspan="2"><div id="divStkPrice" runat="server">Strike Price <input type="text" id="txtStrPrice" runat="server" /></div></td></tr>
        <tr><td colspan="2"><div id="divOptType" runat="server">Option Type <input type="text" id="txtOptType" runat="server" /></div></td></tr>
        <tr>
            <td>Order Type</td>
            <td>
                <% if (!bTabletDevice) { %><asp:RadioButtonList ID="rblOrdType" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rblOrdType_SelectedIndexChanged" /><% } %>
                <% if (bTabletDevice) { %><select id="selOrdType" runat="server"></select><% } %>
                <input type="text" id="txtOrderType" runat="server" visible="false" />
                <select id="selOrder" runat="server" style="display:none"></select>
            </td>
        </tr>
        <tr><td>Quantity</td><td><input type="text" id="txtQty" runat="server" /></td></tr>
        <tr>
            <td><asp:Literal ID="FTWebLiteral11" runat="server" Text="Price" /></td>
            <td>
                <asp:TextBox ID="txtPrice" runat="server" AutoPostBack="true" OnTextChanged="txtPriceChange" />
                <asp:Literal ID="FTWebLiteralLTP" runat="server" />
            </td>
        </tr>
        <tr><td colspan="2"><div id="divYield" runat="server">Yield <asp:TextBox ID="txtYield" runat="server" /></div></td></tr>
        <tr><td colspan="2"><div id="divDirtyPrice" runat="server">Dirty Price <input type="text" id="txtDirtyPrice" runat="server" /></div></td></tr>
        <tr><td>Disclosed Quantity</td><td><input type="text" id="txtDiscQty" runat="server" /></td></tr>
        <tr>
            <td>Trigger Price</td>
            <td>
                <input type="text" id="txtTrigPrice" runat="server" />
                <asp:Literal ID="FTWebLiteralLPR" runat="server" />
                <asp:Literal ID="FTWebLiteralTPR" runat="server" />
            </td>
        </tr>
        <tr><td colspan="2"><div id="divTrigYield" runat="server">Trigger Yield <input type="text" id="txtTrigYield" runat="server" /></div></td></tr>
        <tr><td colspan="2"><div id="divProt" runat="server"><asp:Literal ID="FTWebLiteral14" runat="server" Text="Protection %" /> <input type="text" id="txtProt" runat="server" /></div></td></tr>
        <tr>
            <td>Product Type</td>
            <td>
                <asp:DropDownList ID="selProdType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="selProdType_SelectedIndexChnage" />
                <input type="text" id="txtProductType" runat="server" visible="false" />
                <asp:Image ID="imgMP" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Margin Plus" />
                <asp:Label ID="lblErrMsgMP" runat="server" />
            </td>
        </tr>
        <tr><td colspan="2"><div id="divsLegOrder" runat="server">Stop Loss Leg Order Type <select id="sLegselOrdType" runat="server"></select></div></td></tr>
        <tr>
            <td>Validity</td>
            <td>
                <select id="selVal" runat="server"></select>
                <input type="text" id="txtValidity" runat="server" visible="false" />
            </td>
        </tr>
        <tr><td colspan="2"><div id="divDays" runat="server">Days <input type="text" id="txtDays" runat="server" /></div></td></tr>
        <tr><td>Participant Code</td><td><input type="text" id="txtPartCode" runat="server" /></td></tr>
        <tr>
            <td id="tdCOL" runat="server" colspan="2">
                <div id="divCOL" runat="server"><input type="checkbox" id="chkCOL" runat="server" /> Cover Order <asp:Image ID="imgCOL" runat="server" ImageUrl="~/Images/blank.gif" AlternateText="Cover Order" /></div>
            </td>
        </tr>
    </table>
    <input type="hidden" id="hidStopLossFlag" runat="server" />
    <input type="hidden" id="hidMarginplusBuyDisclaimer" runat="server" />
    <input type="hidden" id="hidMarginplusSellDisclaimer" runat="server" />
    <input type="hidden" id="hidCOL" runat="server" />
    <input type="hidden" id="hidToken" runat="server" />
    <input type="hidden" id="hidDCLoc" runat="server" />
    <input type="hidden" id="hidMktLot" runat="server" />
    <input type="hidden" id="hidPriceTick" runat="server" />
    <input type="hidden" id="hidSPOS" runat="server" />
    <input type="hidden" id="hidPreOpen" runat="server" />
    <input type="hidden" id="hidDetails" runat="server" />
</div>
