<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" CodeFile="OrderEntry.aspx.cs" Inherits="OrderEntryPage" %>
<%@ Register Src="~/UserControls/OrderEntryUC.ascx" TagPrefix="uc" TagName="OrderEntryUC" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>Order Entry</title>
</head>
<body>
    <form id="frmOrderEntry" runat="server">
        <uc:OrderEntryUC ID="OE" runat="server" />
        <div id="divMessage"><asp:Literal ID="litMessage" runat="server" EnableViewState="false" /></div>
        <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnConfirm" runat="server" Text="Confirm" OnClick="btnConfirm_Click" Visible="false" />
        <asp:Button ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click" Visible="false" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
        <asp:Button ID="btnNewOrder" runat="server" Text="New order" OnClick="btnNewOrder_Click" Visible="false" />
    </form>
</body>
</html>
