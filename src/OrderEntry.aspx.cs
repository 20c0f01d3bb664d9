using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT;

/// <summary>
/// Start page: hosts the order entry control and sets it going. Other lists of the site (order book,
/// net position, market watch) open it with the row's values in the query and FromPageNo.
/// </summary>
public partial class OrderEntryPage : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        OE.IsMobileDevice = Utility.IsMobileDevice();
        OE.IsTabletDevice = Utility.IsTabletDevice();
        OE.RequestMarketSegment = QueryValue("MS");

        // A symbol changed since the last response is looked up again
        if (IsPostBack && ((TextBox)OE.FindControl("txtSymbol")).Text != (string)ViewState["Symbol"])
            ((System.Web.UI.HtmlControls.HtmlInputHidden)OE.FindControl("hidToken")).Value = "";

        if (!IsPostBack)
        {
            OE.PopulateDataonPageLoad();
            OE.SetDefaultProductType();
            OE.FillClientID();
            OE.GetLoggedInMode();
            OE.PopulateProductTypes();
            OE.PopulateOrderTypes();
            OE.PopulateValidity();
            OE.PopulateBuySell();
            OE.PopulateOrderType();
            OE.PopulateExInstProdTypeValdforMobile(QueryValue("Exch"), QueryValue("Inst"), QueryValue("BuySell"));
            OE.EnableDisableControls();
            OE.EnableDisableControls(((DropDownList)OE.FindControl("selEx")).SelectedItem.Text, ((System.Web.UI.HtmlControls.HtmlSelect)OE.FindControl("cboInstName")).Value);

            if (QueryValue("FromPageNo") != "")
            {
                OE.PopulateOrderEntry(QueryValue("BuySell"), QueryValue("Exch"), QueryValue("Inst"), QueryValue("Symbol"), QueryValue("Series"),
                    QueryValue("ExpDate"), QueryValue("StkPrice"), QueryValue("OptType"), QueryValue("MktLot"),
                    QueryValue("PriceTick"), QueryValue("DecLoc"), QueryValue("Token"),
                    QueryNumber("MarketSegmentId"), QueryNumber("FromPageNo"), QueryValue("Price"),
                    QueryValue("OriginalQty"), QueryValue("ProdType"), QueryValue("ExchangeOrderNo"),
                    QueryValue("GatewayOrderNo"), QueryValue("OrderType"), QueryValue("Validity"),
                    QueryValue("Days"), QueryValue("AMOId"), QueryValue("TriggerPrice"), QueryValue("DisclosedQty"), QueryValue("OrderTime"),
                    QueryValue("ParticipantID"), QueryValue("SPOS"), QueryValue("PreOpen"), QueryValue("COL"), YieldParameters());
            }

            if (QueryValue("FromPageNo") == "3")
                Session["BuySellChange"] = "ModifyReq";
            else
                Session.Remove("BuySellChange");
        }
    }

    protected void Page_PreRender(object sender, EventArgs e)
    {
        // The control's own Page_Load shows the cover order again on every request
        OE.EnableDisableCOL();
        ViewState["Symbol"] = ((TextBox)OE.FindControl("txtSymbol")).Text;
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        OE.SetVariablesFromHidden();
        OE.CheckAndSetPriceField();
        string[] strResult = OE.SubmitOrder();
        if (strResult[0] == "0")
        {
            OE.EnableDisableAll(true);
            ShowButtons(false, true, false);
        }
        else
        {
            litMessage.Text = strResult[1];
        }
    }

    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        OE.SetVariablesFromHidden();
        string[] strResult = OE.ConfirmOrder();
        litMessage.Text = strResult[1];
        if (strResult[0] == "0")
        {
            OE.ShowHideOrderEntry(false);
            ShowButtons(false, false, true);
        }
    }

    protected void btnEdit_Click(object sender, EventArgs e)
    {
        OE.EnableDisableAll(false);
        ShowButtons(true, false, false);
    }

    protected void btnClear_Click(object sender, EventArgs e)
    {
        OE.ClearOrder();
    }

    protected void btnNewOrder_Click(object sender, EventArgs e)
    {
        // The confirmed order left the fields read only
        OE.EnableDisableAll(false);
        OE.ClearOrder();
        OE.ShowHideOrderEntry(true);
        ShowButtons(true, false, false);
    }

    /// <summary>
    /// Shows the buttons of the entry view, the confirm view or the view after a confirmed order.
    /// </summary>
    private void ShowButtons(bool bEntry, bool bConfirm, bool bDone)
    {
        btnSubmit.Visible = bEntry;
        btnClear.Visible = bEntry;
        btnConfirm.Visible = bConfirm;
        btnEdit.Visible = bConfirm;
        btnNewOrder.Visible = bDone;
    }

    /// <summary>
    /// The yield parameters of an MSE-FIM bond from the query; null for the other exchanges.
    /// </summary>
    private Dictionary<string, int> YieldParameters()
    {
        if (QueryValue("Exch") != "MSE-FIM")
            return null;

        Dictionary<string, int> dParameters = new Dictionary<string, int>();
        foreach (string strName in new string[] { "CouponRate", "Frequency", "FaceValue", "Redumption", "NIP", "LIP", "DaysInYear", "MarginTypeIndicator" })
            dParameters[strName] = QueryNumber(strName);
        return dParameters;
    }

    private string QueryValue(string strName)
    {
        return Request.QueryString[strName] ?? "";
    }

    private int QueryNumber(string strName)
    {
        int intValue;
        int.TryParse(QueryValue(strName), out intValue);
        return intValue;
    }
}
