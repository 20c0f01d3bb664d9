using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT;
using FT.GenericBL;
using FT.TradingBL;
using FT.Constant;

/// <summary>
/// Control to provide functionalities and Look and Feel for Order Entry/ Modify/ Confirm Control.
/// </summary>

public partial class UserControls_OrderEntryUC : FT.BaseUC
{
    #region Protected and Private Variables/Constants

    /// <summary>
    /// Replaced on every Page_Load by the logged-in user's manager version; protected so the
    /// derived markup class can read it.
    /// </summary>
    protected string strManagerVersion = "9.1.0.5";
    /// <summary>
    /// Set in Page_Load to "false" when the session entry "BuySellChange" matches either the modify
    /// or the confirm request marker, and to "true" in every other case, including when no session
    /// entry exists.
    /// </summary>
    protected string strBuySellChangeIdentifier = string.Empty;
    /// <summary>
    /// Variable to store response gateway order no.
    /// </summary>
    private string _GatewayOrderNo = "";
    /// <summary>
    /// Variable to store response exchange order no.
    /// </summary>
    private string _ExchnageOrderNo = "";
    /// <summary>
    /// Variable to store response amo id.
    /// </summary>
    private string _AMOId = "";
    /// <summary>
    /// Variable to store response order time.
    /// </summary>
    private string _OrderTime = "";
    /// <summary>
    /// Variable to store response net qty. 
    /// </summary>
    private string _NetQty = "";
    /// <summary>
    /// Variable to store from page no. 
    /// </summary>
    private string _FromPageNo = "";
    /// <summary>
    /// Variable to store manually for yield calculation. 
    /// </summary>
    private string manual = "";
    /// <summary>
    /// Variable to store Count for excecuting javascript. 
    /// </summary>
    private string strCount = "";

    /// <summary>
    /// This field and the three below hold the allowed exchange/instrument, product type, order
    /// type and validity lists built by CommonMethods in the Populate* methods; they stay null
    /// until those methods run, and are protected so the markup class can emit them.
    /// </summary>
    protected string strExAllowed;
    protected string strProductTypeAllowed;
    protected string strOrderTypeAllowed;
    protected string strValidityAllowed;
    /// <summary>
    /// Filled by FillClientID from the user's UserId.
    /// </summary>
    protected string strClientID;
    /// <summary>
    /// Filled by SetDefaultProductType from the user's UserProduct; null until that method has run.
    /// </summary>
    protected string strDefaultProducttype;
    /// <summary>
    /// Filled by GetLoggedInMode from the user's LoginMode; stays 0 until then.
    /// </summary>
    protected int intGetLoginMode;
    /// <summary>
    /// Created fresh at the start of each formOrderString call; addToOrderString appends to it, so
    /// it needs formOrderString to have created the builder first.
    /// </summary>
    protected StringBuilder sbOrderString;
    /// <summary>
    /// Loaded on demand from SessionManager.GetLoggedinUser by nearly every method; as a plain
    /// field it is empty again on each request and reloaded the first time it is needed.
    /// </summary>
    private FT.TradingBL.User objUser;
    /// <summary>
    /// Page_Load overwrites this flag and the next one from Utility; the tablet flag decides
    /// throughout whether the radio lists (rblBS, rblOrdType) or the dropdown and checkbox controls
    /// (selOrdType, chkBS, hidBuySell) carry the user's choices.
    /// </summary>
    protected bool bMobileDevice;
    protected bool bTabletDevice;
    /// <summary>
    /// Set only through RequestMarketSegment, already trimmed and upper-cased; the codes "1" to "6"
    /// pick the segment flags in PopulateExInstProdTypeValdforMobile and the hidden blocks in
    /// EnableDisableControls.
    /// </summary>
    protected string strReqMktSegment;
    protected string strNSEEQParticipantID;
    protected string strNSEDERVParticipantID;
    /// <summary>
    /// Copied from the user in Page_Load; EnableDisableCOL and ClearOrder read
    /// objUser.IsNSEFAOCOLAllowed directly rather than this copy.
    /// </summary>
    protected bool bNSEFAOCOLAllowed;
    /// <summary>
    /// Taken from BaseUC.IMAGESFolder in Page_Load for use by the markup.
    /// </summary>
    protected string strImagePath;
    /// <summary>
    /// This field and the next two hold disclosed-quantity allowances: one from configuration, two
    /// from the logged-in user.
    /// </summary>
    protected int intBSEDQSysAllowed;
    protected int intMCXSXEQDQAllowed;
    protected int intMCXSXFODQAllowed;
    /// <summary>
    /// Configuration flag compared with "ON" and "OFF"; Page_Load and the modify branch of
    /// PopulateOrderEntry copy it into hidStopLossFlag so the value is also posted with the form.
    /// </summary>
    protected string strStopLossEnhancenent;
    /// <summary>
    /// Disclaimer texts for message codes OE103 and OE104; an empty text hides the margin-plus icon
    /// instead of showing it with a tooltip.
    /// </summary>
    protected string strMarginPlusBuyDislaimer;
    protected string strMarginPlusSellDislaimer;
    /// <summary>
    /// These three hold the user's protection percentages read from MarketProtectionPercentage
    /// under the keys 16, 512 and 4096; each falls back to 0 when its key is absent.
    /// </summary>
    protected int intMCXProtPerc;
    protected int intMSXCASHProtPerc;
    protected int intMCXFAOProtPerc;
    protected double intMPProtPerc;
    /// <summary>
    /// When this configuration value is "ON", Page_Load and EnableDisableCOL keep the cover-order
    /// block hidden.
    /// </summary>
    protected string strIsVersionSP16B;

    private int flag = 0;
    /// <summary>
    /// Backed by ViewState so it survives postbacks; Convert.ToInt32 of a missing entry returns 0.
    /// It holds the originating page number set by PopulateOrderEntry, 8 after a margin-plus symbol
    /// lookup, and 0 after ClearOrder, and formOrderString and Page_Load branch on it.
    /// </summary>
    private int OrderBookFlagPage
    {
        get
        {
            // ViewState returns null for an unset key and Convert.ToInt32(null) is 0, so reading
            // before any assignment is allowed.
            return Convert.ToInt32(ViewState["OrderBookFlagPage"]);
        }
        set
        {
            ViewState["OrderBookFlagPage"] = value;
        }
    }

    public int _iMktSegID;
    /// <summary>
    /// The fields from here to MPLimitPriceHighRange are filled by MarginPlusDataRetrieved and the
    /// Compute* helpers; being plain fields they reset each request, so values that validation
    /// needs later are mirrored into ViewState, and SubmitOrder reads only those ViewState copies.
    /// </summary>
    private double HighPr;
    private double LowPr;
    private string DecLoc;
    private double MPLimitTrigPerc;
    private double MPTrigLimitPerc;
    private string DPRFlag;
    private double DPRRange;
    private double MPLTP;
    private double Closeprice;
    private double PriceTick;
    private double BasePrice;
    private string ExpiryValue;
    private string StrikeValue;
    /// <summary>
    /// Virtual bounds are the reference price plus or minus reference times DPRRange; actual bounds
    /// narrow them to the fetched high and low prices whenever those are non-zero. Example:
    /// reference 200 and range 0.1 give 220 and 180; a high price of 215 then makes the actual high
    /// 215.
    /// </summary>
    private double virtualHighPrice;
    private double virtualLowPrice;
    private double ActualHighPrice;
    private double ActualLowPrice;
    /// <summary>
    /// Limit and trigger price bands computed by the Compute* helpers, rounded inward to the price
    /// tick, and stored in ViewState as formatted strings.
    /// </summary>
    private double MPTriggerPriceLowRange;
    private double MPTriggerPriceHighRange;
    private double MPLimitPriceLowRange;
    private double MPLimitPriceHighRange;
    private string OrderBookFlag;
    private int ValueMethod;
    private int Frequency;
    private int CouponRate;
    private int NIP;
    private int LIP;
    private int FaceValue;
    private int Redumption;
    private int DaysInYear;
    private int DaysInMonth;
    private Dictionary<string, int> dMSXFIMYieldParameters;

    #endregion

    #region Page Events

    /// <summary>
    /// Runs on every request: loads the user, copies user and configuration flags into fields and
    /// hidden inputs, sets the visibility of optional blocks, on mobile presets the buy/sell toggle
    /// from the "SD" query string, and finally shows or hides the margin-plus disclaimer icon. Any
    /// exception is logged and swallowed, so the steps after the failing one are skipped but the
    /// page still renders.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            // Needs a logged-in user; a null session user throws here and the catch skips the rest
            // of Page_Load.
            strManagerVersion = objUser.ManagerVersion;

            // Set User specific Flags
            bNSEFAOCOLAllowed = objUser.IsNSEFAOCOLAllowed;
            intBSEDQSysAllowed = ConfigManager.CONST_BSEDQ_ALLOWED;
            strStopLossEnhancenent = ConfigManager.STOPLOSS_ENHANCEMENT_FLAG;
            // The hidden input posts the stop-loss flag with the form, so the browser side sees
            // the same value as the server.
            hidStopLossFlag.Value = strStopLossEnhancenent;
            strMarginPlusBuyDislaimer = MsgManager.GetMsgCodeValue("OE103");
            strMarginPlusSellDislaimer = MsgManager.GetMsgCodeValue("OE104");
            // PopulateOrderEntry, selProdType_SelectedIndexChnage and rblLBS_SelectedindexChange
            // later use these hidden copies as the icon tooltip.
            hidMarginplusBuyDisclaimer.Value = strMarginPlusBuyDislaimer;
            hidMarginplusSellDisclaimer.Value = strMarginPlusSellDislaimer;
            // Cover-order tooltip text for message code OE106, which EnableDisableCOL also assigns
            // directly to imgCOL.
            hidCOL.Value = MsgManager.GetMsgCodeValue("OE106");
            intMCXSXEQDQAllowed = objUser.MCXSXEQ_DQPerc;
            intMCXSXFODQAllowed = objUser.MCXSXFAO_DQPerc;
            // A non-numeric configuration value throws here, and the catch then skips every later
            // step of Page_Load, including the device flags and the icon logic.
            intMPProtPerc = Convert.ToDouble(ConfigManager.MARGINPLUS_PROTPERC);
            strIsVersionSP16B = ConfigManager.VERSION_IS_SP16B;
            // An empty display value removes the inline rule and lets the stylesheet decide, so
            // "ON" hides the cover-order row and any other value restores it.
            if (strIsVersionSP16B == "ON")
            {
                divCOL.Style.Add("display", "none");
                tdCOL.Style.Add("display", "none");
            }
            else
            {
                divCOL.Style.Add("display", "");
                tdCOL.Style.Add("display", "");
            }
            // ContainsKey guards each lookup, so a user without a percentage for that key gets 0
            // instead of a KeyNotFoundException.
            if (objUser.MarketProtectionPercentage.ContainsKey(16))
                intMCXProtPerc = objUser.MarketProtectionPercentage[16];
            else
                intMCXProtPerc = 0;

            if (objUser.MarketProtectionPercentage.ContainsKey(512))
                intMSXCASHProtPerc = objUser.MarketProtectionPercentage[512];
            else
                intMSXCASHProtPerc = 0;

            if (objUser.MarketProtectionPercentage.ContainsKey(4096))
                intMCXFAOProtPerc = objUser.MarketProtectionPercentage[4096];
            else
                intMCXFAOProtPerc = 0;

            //set isMobileDevice Flag
            bMobileDevice = Utility.IsMobileDevice();
            // These flags are reassigned on every load, so any value set earlier through
            // IsMobileDevice or IsTabletDevice does not survive past this point.
            bTabletDevice = Utility.IsTabletDevice();
            // The result decides whether the buy/sell side may still be switched: the modify and
            // confirm requests lock it, everything else leaves it open.
            if (Session["BuySellChange"] == "ModifyReq" || Session["BuySellChange"] == "ConfirmReq")
            {
                strBuySellChangeIdentifier = "false";
            }
            else
            {
                strBuySellChangeIdentifier = "true";
            }
            //Call functionality in code behind if page is loaded from Mobile browser
            if (bMobileDevice)
            {
                if (bMobileDevice)
                    divMOE.Attributes.Add("class", "stTxt pA2");

                //Hide controls
                if (selEx.Items[selEx.SelectedIndex].Text != "BSE" &&
                    selEx.Items[selEx.SelectedIndex].Text != "MSE-FIM" &&
                    selEx.Items[selEx.SelectedIndex].Text != "MCX" &&
                    selEx.Items[selEx.SelectedIndex].Text != "MSE CASH" &&
                    selEx.Items[selEx.SelectedIndex].Text != "MSE DERIVATIVES")
                    divProt.Style.Add("display", "none");

                //Hide COL
                if (selEx.Items[selEx.SelectedIndex].Text == "NCDEX")
                {
                    divCOL.Style.Add("display", "none");
                    tdCOL.Style.Add("display", "none");
                }

                // Only the exchange that uses yield keeps the trigger-yield, dirty-price and yield
                // rows; for that exchange the price label is renamed instead. An empty exchange
                // list makes the index lookup throw, and the catch ends Page_Load.
                if (selEx.Items[selEx.SelectedIndex].Text != "MSE-FIM")
                {
                    divTrigYield.Style.Add("display", "none");
                    divDirtyPrice.Style.Add("display", "none");
                    divYield.Style.Add("display", "none");
                }
                else
                {
                    FTWebLiteral11.Text = "Price/Clean Price";
                }

                if (selEx.Items[selEx.SelectedIndex].Text == "MSE-FIM")
                {
                    // The same exchange also relabels the expiry field as a maturity date.
                    FTWebLiteral5.Text = "Maturity Date";
                }
                // Invoke function to populate order entry                
                if (Request.QueryString.Count > 0)
                {
                    // "SD" holds pipe-separated "tag=value" pairs; the loop stops at the first
                    // entry whose tag is 11 or 12.
                    string strQueryString = Request.QueryString["SD"];
                    // If no entry matches, index 0 stays selected, so the side rules below fire
                    // only when that first entry itself starts with "11=" or "12=".
                    int intPositionValue = 0;
                    string strBuySellBuffer = null;
                    if (strQueryString != null)
                    {
                        string[] strQParams = strQueryString.Split(Convert.ToChar("|"));
                        //Loop to find 11 or 12 is present in StreamingString
                        for (int i = 0; i < strQParams.Length; i++)
                        {
                            if (strQParams[i].StartsWith("11=") || strQParams[i].StartsWith("12="))
                            {
                                intPositionValue = i;
                                break;
                            }
                        }

                        //Function invoked only when LM:12=
                        if (strQParams[intPositionValue].StartsWith("12="))
                        {
                            // The value after "12=" picks the side by sign: "12=0" gives "No
                            // SquareOff", "12=30" gives "Sell" and "12=-50" gives "Buy". A
                            // non-integer value makes Convert.ToInt32 throw, which the outer catch
                            // logs.
                            string[] strBuySellFlag = strQParams[intPositionValue].Split('=');

                            if (strBuySellFlag[1] == "0")
                                strBuySellBuffer = "No SquareOff";
                            else if (Convert.ToInt32(strBuySellFlag[1]) > 0)
                                strBuySellBuffer = "Sell";
                            else if (Convert.ToInt32(strBuySellFlag[1]) < 0)
                                strBuySellBuffer = "Buy";
                        }

                        //Setting class for BuySell toggle.
                        spanBuySell.Attributes.Add("class", "toggleS col_1_5 wid63");

                        //Setting the colour for Buy Sell toggle.
                        if (strQParams[intPositionValue] == "11=1" || strBuySellBuffer == "Buy")
                        {
                            // The sell style is applied first as a default and replaced here for a
                            // buy; hidBuySell carries "B" or "S" to formOrderString, where it
                            // takes priority over the tablet checkbox.
                            spanBuySell.Attributes.Add("class", "toggleB col_1_5 wid63");
                            hidBuySell.Value = "B";
                        }
                        else if (strQParams[intPositionValue] == "11=2" || strBuySellBuffer == "Sell")
                        {
                            spanBuySell.Attributes.Add("class", "toggleS col_1_5 wid63");
                            hidBuySell.Value = "S";
                        }
                    }
                }
            }

            // Read on every load so the markup builds image URLs from the shared images folder.
            strImagePath = BaseUC.IMAGESFolder;
         

            //Check for MP
            if (selProdType.SelectedValue == "MP")
            {
                // For the margin-plus product the second-leg block is shown; the tablet branches
                // below only repeat or reverse this for tablets.
                divsLegOrder.Attributes.Add("Style", "display:block");


                // Page 3 is the modify flow written by PopulateOrderEntry; there the icon is shown
                // without choosing a side-specific tooltip.
                if (OrderBookFlagPage == 3)
                {
                    imgMP.Attributes.Add("Style", "display:inline");
                    if (bTabletDevice == true)
                    {
                        divsLegOrder.Attributes.Add("Style", "display:block");
                    }
                }
                else if (txtOrdSide.Value == "BUY" || rblBS.SelectedIndex == 0 || selOrder.SelectedIndex == 0 || chkBS.Checked == false)
                {
                    // The buy branch is taken when any of the four controls points to buy,
                    // including an unchecked chkBS or the first item of either list, so the sell
                    // branch runs only when all four point the other way.
                    if (strMarginPlusBuyDislaimer.Length != 0)
                    {
                        imgMP.Attributes.Add("Style", "display:inline");
                        imgMP.ToolTip = hidMarginplusBuyDisclaimer.Value;
                    }
                    else
                    {
                        imgMP.Attributes.Add("Style", "display:none");
                    }
                }
                else if (strMarginPlusSellDislaimer.Length != 0)
                {
                    imgMP.ToolTip = hidMarginplusSellDisclaimer.Value;
                    imgMP.Attributes.Add("Style", "display:inline");
                }
                else
                {
                    imgMP.Attributes.Add("Style", "display:none");
                }
            }
            else
            {
                // Outside margin-plus the icon is always hidden, while the second-leg block is
                // hidden only on tablets.
                imgMP.Attributes.Add("Style", "display:none");
                if (bTabletDevice == true)
                {
                    divsLegOrder.Attributes.Add("Style", "display:none");
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void selProdType_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// To get IsMobileDevice in the Page.
    /// </summary>
    /// <value>Deciding flag.</value>
    public bool IsMobileDevice
    {
        // Write-only; Page_Load reassigns the field from Utility.IsMobileDevice, so a value set
        // here before this control loads is replaced.
        set
        {
            bMobileDevice = value;
        }
    }
    /// <summary>
    /// Write-only, and replaced by Page_Load from Utility.IsTabletDevice in the same way as
    /// IsMobileDevice.
    /// </summary>
    public bool IsTabletDevice
    {
        set
        {
            bTabletDevice = value;
        }
    }
    /// <summary>
    /// To get RequestMarketSegment in the Page.
    /// </summary>
    /// <value>RequestMarketSegment flag.</value>
    public string RequestMarketSegment
    {
        set
        {
            // Trimming and upper-casing let callers pass " 1 " and still match the "1" cases; a
            // null value throws NullReferenceException from Trim.
            strReqMktSegment = value.Trim().ToUpper();
        }
    }

    /// <summary>
    /// To get From page in the Page.
    /// </summary>
    /// <value>Deciding flag.</value>
    public string FromPageNo
    {
        // Empty until PopulateOrderEntry or SetVariablesFromHidden sets it; it then holds the
        // originating page number as text, such as "3" for modify.
        get
        {
            return _FromPageNo;
        }
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Function is used to populate Exchange and Instruments based on user privileges.
    /// </summary>
    public void PopulateDataonPageLoad()
    {
        // Builds the allowed exchange/instrument list from the user's LoginAllowed value and
        // MCXSXFIM instrument list; on error the field stays null and the failure is only logged.
        try
        {
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            strExAllowed = CommonMethods.AllowedExchInstForOE(true,
               true,
               true,
               true,
               objUser.LoginAllowed, objUser.LstMCXSXFIMInstruments, true);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateDataonPageLoad", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Function is used to get the user's default product type based on which loginallwed, common for both web and mobile.
    /// </summary>
    public void SetDefaultProductType()
    {
        // Only copies the user's product; the lazy load keeps the method usable before Page_Load
        // has run.
        try
        {
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            strDefaultProducttype = objUser.UserProduct;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "SetDefaultProductType", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to get the user's client id, common for both web and mobile.
    /// </summary>
    public void FillClientID()
    {
        try
        {
            // The lazy load makes this callable from the parent page at any point in the life
            // cycle.
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            strClientID = objUser.UserId;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateDataonPageLoad", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// To Get Logged in mode for required validation
    /// </summary>
    public void GetLoggedInMode()
    {
        try
        {
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            // Stored for validation done elsewhere; errors are logged and leave the field at 0.
            intGetLoginMode = objUser.LoginMode;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateDataonPageLoad", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to populate Product types based on user privileges.
    /// </summary>
    public void PopulateProductTypes()
    {
        try
        {
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            // Passes the user's login, version, product, CRP, margin-plus and connection settings;
            // the result string is kept in strProductTypeAllowed for the markup.
            strProductTypeAllowed = CommonMethods.AllowedProductTypes(true,
               true,
               true,
               true,
               objUser.LoginAllowed, objUser.ManagerVersion, objUser.ProductAllowedForUser, objUser.CRPProductTypesAllowed, objUser.MarginPlusAllowed, objUser.UserInfo.WEBADMINConString, true, 0L, 0);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateProductTypes", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to populate Order Types based on user privileges.
    /// </summary>
    public void PopulateOrderTypes()
    {
        try
        {
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            // Order types depend only on the user's LoginAllowed value.
            strOrderTypeAllowed = CommonMethods.ReturnOrderTypes(objUser.LoginAllowed);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateProductTypes", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to populate the validty types based on user privileges.
    /// </summary>
    public void PopulateValidity()
    {
        try
        {
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            // Same pattern as the other Populate* methods; the result string feeds the markup.
            strValidityAllowed = CommonMethods.AllowedValidity(true,
               true,
               true,
               true,
               objUser.LoginAllowed, true);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateValidity", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Populate Exchange,Instrument & ProductType based on Path the user has 
    /// come in and pre-filled values
    /// </summary>
    public void PopulateExInstProdTypeValdforMobile(string strSelExchange, string strSelInstrument, string strBuySell)
    {
        // Chooses segment flags from strReqMktSegment, asks CommonMethods for a DataSet
        // pre-filtered by the given exchange, instrument and side, and binds its first four tables
        // to the exchange, instrument, product and validity lists. Errors are logged and the lists
        // keep whatever they held before.
        try
        {

            bool bIsBSE = false;
            bool bIsBonds = false;
            bool bIsBSECurr = false;
            bool bIsMT = false;
            bool bIsMSXFIM = false;

            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            // Each known code enables exactly one segment flag. Any other code, including null (a
            // switch on a null string reaches default), enables four flags but leaves bIsMSXFIM
            // false.
            switch (strReqMktSegment)
            {
                case "1":
                    bIsBSE = true;
                    break;
                case "2":
                    bIsBonds = true;
                    break;
                case "4":
                    bIsBSECurr = true;
                    break;
                case "3":
                    bIsMT = true;
                    break;
                case "6":
                    bIsMSXFIM = true;
                    break;
                default:
                    bIsBSE = true;
                    bIsBonds = true;
                    bIsBSECurr = true;
                    bIsMT = true;
                    break;
            }

            //Populate the Data
            DataSet dstempTables = CommonMethods.GetExInstProdTypeValdforMobile(bIsBSE,
             bIsBonds,
             bIsBSECurr,
             bIsMT,
             objUser.LoginAllowed, strSelExchange, strSelInstrument, strBuySell, objUser.ManagerVersion, objUser.ProductAllowedForUser, objUser.CRPProductTypesAllowed, objUser.MarginPlusAllowed, objUser.UserInfo.WEBADMINConString, objUser.LstMCXSXFIMInstruments, bIsMSXFIM);

            //Set Datasource, Data Value Field and Data Text field for the Controls
            selEx.DataTextField = "Text";
            selEx.DataValueField = "Value";
            // Tables 0 to 3 are bound in a fixed order: exchange, instrument, product type,
            // validity. A DataSet with fewer tables throws, and the lists bound before the failure
            // keep their new data.
            selEx.DataSource = dstempTables.Tables[0];
            selEx.DataBind();

            cboInstName.DataTextField = "Text";
            cboInstName.DataValueField = "Value";
            cboInstName.DataSource = dstempTables.Tables[1];
            cboInstName.DataBind();

            selProdType.DataTextField = "Text";
            selProdType.DataValueField = "Value";
            selProdType.DataSource = dstempTables.Tables[2];
            selProdType.DataBind();

            selVal.DataTextField = "Text";
            // Validity uses its text as the value as well, which is why other methods match
            // validity by Text.
            selVal.DataValueField = "Text";
            selVal.DataSource = dstempTables.Tables[3];
            selVal.DataBind();

            //Set Focus on Ex 
            selEx.Focus();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateDataforMobile", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to populate Buy and Sell flag on web page.
    /// </summary>
    public void PopulateBuySell()
    {
        try
        {
            // Appends items on every call, so calling this twice shows BUY and SELL twice.
            // SubmitOrder and rblLBS_SelectedindexChange test the values "1" and "2", while
            // formOrderString sends the item text.
            ListItem lstiBuy = new ListItem();

            lstiBuy.Value = "1";
            lstiBuy.Text = "BUY";
            lstiBuy.Selected = true;

            ListItem lstiSell = new ListItem();
            lstiSell.Value = "2";
            lstiSell.Text = "SELL";


            rblBS.Items.Add(lstiBuy);
            rblBS.Items.Add(lstiSell);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateBuySell", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to populate Order Type flag on web page.
    /// </summary>
    public void PopulateOrderType()
    {
        try
        {
            // Builds RL, SL and CA items with values 1, 3 and 11; the order string sends the text,
            // and SL must stay at index 1 because the trigger-price logic in
            // rblOrdType_SelectedIndexChanged tests index 1.
            ListItem lstiRegular = new ListItem();

            lstiRegular.Value = "1";
            lstiRegular.Text = "RL";
            lstiRegular.Selected = true;

            ListItem lstiStopLoss = new ListItem();
            lstiStopLoss.Value = "3";
            lstiStopLoss.Text = "SL";

            ListItem lstiCA = new ListItem();
            lstiCA.Value = "11";
            lstiCA.Text = "CA";

            // On tablets the RL and SL items go to both the main and the second-leg dropdowns.
            if (!bTabletDevice)
            {
                rblOrdType.Items.Add(lstiRegular);
                rblOrdType.Items.Add(lstiStopLoss);

            }
            else
            {
                selOrdType.Items.Add(lstiRegular);
                selOrdType.Items.Add(lstiStopLoss);
                sLegselOrdType.Items.Add(lstiRegular);
                sLegselOrdType.Items.Add(lstiStopLoss);

            }
            // CA is added only for segment "1", and on tablets only to the main dropdown; other
            // methods check Items.Count == 3 before touching a third item.
            if (strReqMktSegment == "1")
            {
                if (!bTabletDevice)
                    rblOrdType.Items.Add(lstiCA);
                else
                    selOrdType.Items.Add(lstiCA);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateOrderType", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }    

    /// <summary>
    /// Function is used to display the corresponding label depending of the segment.
    /// </summary>
    public void EnableDisableControls()
    {
        // Shows four blocks first so a segment chosen earlier in the request does not leave them
        // hidden; the series, days and cover-order blocks are not reset here and stay hidden once
        // a segment hides them. An unknown segment code leaves the four blocks shown.
        try
        {
            // make the definations
            divProt.Style.Add("display", "block");
            divExpDate.Style.Add("display", "block");
            divStkPrice.Style.Add("display", "block");
            divOptType.Style.Add("display", "block");

            // enable/disable based on the market segment id
            switch (strReqMktSegment)
            {
                case "1":
                    divExpDate.Style.Add("display", "none");
                    divStkPrice.Style.Add("display", "none");
                    divOptType.Style.Add("display", "none");
                    divDays.Style.Add("display", "none");
                    divCOL.Style.Add("display", "none");
                    break;
                case "2":
                    divSeries.Style.Add("display", "none");
                    divProt.Style.Add("display", "none");
                    break;
                case "4":
                    divSeries.Style.Add("display", "none");
                    divStkPrice.Style.Add("display", "none");
                    divOptType.Style.Add("display", "none");
                    divProt.Style.Add("display", "none");
                    divCOL.Style.Add("display", "none");
                    break;
                case "3":
                    divSeries.Style.Add("display", "none");
                    divProt.Style.Add("display", "none");
                    break;
                case "5":
                    divStkPrice.Style.Add("display", "none");
                    divOptType.Style.Add("display", "none");
                    divSeries.Style.Add("display", "none");
                    divProt.Style.Add("display", "none");
                    divCOL.Style.Add("display", "none");
                    break;
                case "6":
                    divStkPrice.Style.Add("display", "none");
                    divOptType.Style.Add("display", "none");
                    divCOL.Style.Add("display", "none");
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "EnableDisableControls", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to handle cover order scenario for NSE.
    /// </summary>
    public void EnableDisableCOL()
    {
        // Shows the cover-order block only for non-equity instruments of the first exchange tested
        // or for the two other listed exchanges, and decides whether the checkbox is usable only
        // for the first exchange's non-equity case. With an empty exchange list nothing changes.
        try
        {
            if (selEx.Items.Count > 0)
            {
                if ((selEx.Items[selEx.SelectedIndex].Text == "NSE" && cboInstName.Items[cboInstName.SelectedIndex].Text != "EQUITIES") || (selEx.Items[selEx.SelectedIndex].Text == "NSECDS" || selEx.Items[selEx.SelectedIndex].Text == "BSECDS"))
                {
                    // Configuration "ON" keeps the block hidden even for qualifying selections.
                    if (ConfigManager.VERSION_IS_SP16B == "ON")
                        divCOL.Style.Add("display", "none");
                    else
                        divCOL.Style.Add("display", "");

                    imgCOL.ToolTip = MsgManager.GetMsgCodeValue("OE106");

                    if (objUser == null)
                        objUser = SessionManager.GetLoggedinUser;

                    // For the other two listed exchanges the checkbox keeps its current enabled
                    // state; only this case depends on the user's IsNSEFAOCOLAllowed flag.
                    if (selEx.Items[selEx.SelectedIndex].Text == "NSE" && cboInstName.Items[cboInstName.SelectedIndex].Text != "EQUITIES")
                    {
                        if (objUser.IsNSEFAOCOLAllowed)
                        {
                            chkCOL.Disabled = false;
                        }
                        else
                        {
                            chkCOL.Disabled = true;
                        }
                    }


                }
                else
                {
                    divCOL.Style.Add("display", "none");
                }

            }

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "EnableDisableCOL", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

    }

    /// <summary>
    /// Function is used to display the corresponding label depending of the segment.
    /// </summary>
    public void EnableDisableControls(string strExchnage, string strInstrument)
    {
        // Only hides fields and never shows them back, so callers such as
        // selEx_SelectedIndexChanged run the parameterless overload first to reset visibility.
        try
        {
            if (strExchnage == "NSE" && strInstrument == "EQUITIES")
            {
                divProt.Style.Add("display", "none");

                //Hide COL
                divCOL.Style.Add("display", "none");
            }

            // The listed futures instrument names have no strike or option type, so those inputs
            // are hidden.
            if (strInstrument == "FUTIDX" || strInstrument == "FUTSTK" || strInstrument == "FUTIVX")
            {
                divStkPrice.Style.Add("display", "none");
                divOptType.Style.Add("display", "none");
            }
            // Commodity instruments get their extra hiding and read-only rules from the shared
            // helper.
            EnableDisableForComdtyFlds(strInstrument);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "EnableDisableControls", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

    }

    /// <summary>
    /// Function is used to form the order seperated with pipe character.
    /// </summary>
    public string formOrderString()
    {
        // Builds the order string as "TAG=value|" pairs in a fixed tag order, ending with a
        // trailing pipe, from the controls, hidden inputs and order-number fields. The same string
        // feeds symbol lookup, validation and submission. Exceptions inside the try are logged and
        // give an empty string.
        string strOrderString = "";
        // Becomes "1" when a margin-plus price is taken from the stored band instead of the price
        // box; it is sent as MP_MFFLAG.
        string strLecFlag = "0";
        
        // Fetched before the try, so a failure here reaches the caller rather than the catch
        // below.
        Hashtable mktStatus = CommonMethods.GetMarketStatus(SessionManager.GetLoggedinUser.UserInfo.OFConString, null);

        try
        {
            sbOrderString = new StringBuilder();

            // Non-tablet pages send the radio text. Tablets prefer hidBuySell ("B" or "S", set
            // from the query string) and fall back to chkBS when it is empty; any other hidBuySell
            // value adds no ORDERSIDE tag at all.
            if (!bTabletDevice)
            {
                addToOrderString("ORDERSIDE", rblBS.SelectedItem.Text);
            }
            else
            {
                if (hidBuySell.Value == "")
                {
                    if (chkBS.Checked == false)
                        addToOrderString("ORDERSIDE", "BUY");

                    else
                        addToOrderString("ORDERSIDE", "SELL");
                }
                else if (hidBuySell.Value == "B")
                {
                    addToOrderString("ORDERSIDE", "BUY");
                    // The toggle style is restored here because a postback may have rebuilt the
                    // span without the class chosen in Page_Load.
                    spanBuySell.Attributes.Add("class", "toggleB col_1_5 wid63");
                }
                else if (hidBuySell.Value == "S")
                {
                    addToOrderString("ORDERSIDE", "SELL");
                    spanBuySell.Attributes.Add("class", "toggleS col_1_5 wid63");
                }
            }

            // Exchange and instrument go as display text; symbol and the scrip fields are
            // upper-cased and trimmed so lookups see a normalized form.
            addToOrderString("EXCHANGE", selEx.Items[selEx.SelectedIndex].Text);
            addToOrderString("INSTRUMENT", cboInstName.Items[cboInstName.SelectedIndex].Text);
            addToOrderString("SYMBOL", txtSymbol.Text.ToUpper().Trim());
            addToOrderString("SERIES", txtSeries.Value.ToUpper().Trim());
            addToOrderString("EXPIRYDATE", txtExpDate.Value.ToUpper().Trim());
            addToOrderString("STRIKEPRICE", txtStrPrice.Value.ToUpper().Trim());
            addToOrderString("OPTIONTYPE", txtOptType.Value.ToUpper().Trim());
            if (!bTabletDevice)
            {
                // Sends the order-type text (RL, SL or CA), not the numeric value.
                addToOrderString("ORDERTYPE", rblOrdType.SelectedItem.Text);
            }
            else
            {
                addToOrderString("ORDERTYPE", selOrdType.Items[selOrdType.SelectedIndex].Text);
            }
            addToOrderString("QUANTITY", txtQty.Value.Trim());
            // For margin-plus with no manual lookup in this request, a blank or zero price is
            // replaced by a band edge kept in ViewState. The buy and sell tests are separate ifs,
            // so each is checked on its own.
            if (selProdType.Items[selProdType.SelectedIndex].Text == FT.Constant.Constants.C_S_PRODUCTTYPE_MP_TEXT)
            {
                // manual is "1" only after a margin-plus symbol lookup started in this same
                // request; as a plain field it is "" on other requests, so the band substitution
                // applies.
                if (manual != "1")
                {
                    if (txtOrdSide.Value == "BUY" || rblBS.SelectedValue == "1" || selOrder.SelectedIndex == 0 || chkBS.Checked == false)
                    {
                        if (txtPrice.Text.Trim() == "" || Convert.ToDouble(txtPrice.Text) == 0)
                        {
                            // Buy side, blank price: pages 1 and 8 send ActualLowPrice and page 3
                            // sends ActualHighPrice; any other page value adds no PRICE tag here.
                            if (OrderBookFlagPage == 1 || OrderBookFlagPage == 8)
                            {
                                addToOrderString("PRICE", Convert.ToString(ViewState["ActualLowPrice"]));
                                strLecFlag = "1";
                            }
                            else if (OrderBookFlagPage == 3)
                            {
                                addToOrderString("PRICE", Convert.ToString(ViewState["ActualHighPrice"]));
                                strLecFlag = "1";
                            }
                        }
                        else
                        {
                            addToOrderString("PRICE", txtPrice.Text.Trim());
                        }
                    }
                    // The sell test reads _FromPageNo for pages 1 and 3 but OrderBookFlagPage for
                    // page 8; page 1 or 8 sends ActualHighPrice and page 3 sends ActualLowPrice.
                    if (txtOrdSide.Value == "SELL" || rblBS.SelectedValue == "2" || selOrder.SelectedIndex == 1 || chkBS.Checked == true)
                    {
                        if (txtPrice.Text.Trim() == "" || Convert.ToDouble(txtPrice.Text) == 0)
                        {
                            if (_FromPageNo == "1" || OrderBookFlagPage == 8)
                            {
                                addToOrderString("PRICE", Convert.ToString(ViewState["ActualHighPrice"]));
                                strLecFlag = "1";
                            }
                            else if (_FromPageNo == "3")
                            {
                                addToOrderString("PRICE", Convert.ToString(ViewState["ActualLowPrice"]));
                                strLecFlag = "1";
                            }
                        }
                        else
                        {
                            addToOrderString("PRICE", txtPrice.Text.Trim());
                        }
                    }
                }
                else
                {
                    // After a manual lookup the typed price is sent unchanged, even when blank.
                    addToOrderString("PRICE", txtPrice.Text.Trim());
                }
            }
            else
            {
                addToOrderString("PRICE", txtPrice.Text.Trim());
            }
            // The tags from here to PRICETICK come from the text boxes and from hidden inputs
            // filled by symbol lookup or PopulateOrderEntry.
            addToOrderString("DISCLOSEDQTY", txtDiscQty.Value.Trim());
            addToOrderString("TRIGGERPRICE", txtTrigPrice.Value.Trim());
            addToOrderString("PROTECTIONPERCENTAGE", txtProt.Value.Trim());
            addToOrderString("PRODUCTTYPE", selProdType.Items[selProdType.SelectedIndex].Text);
            addToOrderString("VALIDITY", selVal.Items[selVal.SelectedIndex].Text);
            addToOrderString("DAYS", txtDays.Value.Trim());
            addToOrderString("TOKEN", hidToken.Value);
            addToOrderString("DECIMALLOCATOR", hidDCLoc.Value);
            addToOrderString("MARKETLOT", hidMktLot.Value);
            addToOrderString("PRICETICK", hidPriceTick.Value);
            // For this exchange the box shows a caption from GetPartTypeCaption, so it is mapped
            // back to its code, for example "BANK" to "66"; a caption the mapper does not know
            // becomes an empty value.
            if (selEx.Items[selEx.SelectedIndex].Text == "BSE")
            {
                addToOrderString("PARTICIPANTID", GetPartTypeValue(txtPartCode.Value));
            }
            else
            {
                addToOrderString("PARTICIPANTID", txtPartCode.Value);
            }

            // These four fields are set only by SetVariablesFromHidden; without that call earlier
            // in the request they are sent empty.
            addToOrderString("AMOID", _AMOId);
            addToOrderString("GWORDERNO", _GatewayOrderNo);
            addToOrderString("EXCHANGEORDNO", _ExchnageOrderNo);
            addToOrderString("ORDERTIME", _OrderTime);
            addToOrderString("987", "");
            // The market status hashtable is keyed by integer segment ID; a segment with no entry
            // gives null, ToString throws, and the catch returns an empty string.
            addToOrderString("MARKETSTATUS", mktStatus[Convert.ToInt32(CommonMethods.GetMarketSegmentID(selEx.Items[selEx.SelectedIndex].Text, cboInstName.Items[cboInstName.SelectedIndex].Text))].ToString());
            addToOrderString("NSESPOSMARKETSTATUS", mktStatus[20].ToString());
            
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            addToOrderString("CLIENTORDERNO", "");
            addToOrderString("ISSOR", "");
            addToOrderString("DUALLUT", "");
            addToOrderString("SORID", "");
            addToOrderString("PAGENAME","OE");
            
            
            // Margin-plus orders carry extra tags. The base price is sent only when the stored DPR
            // flag is "2", and the expiry and strike values come from ViewState, where
            // MarginPlusDataRetrieved writes "-1" for blanks.
            if (selProdType.Items[selProdType.SelectedIndex].Text == FT.Constant.Constants.C_S_PRODUCTTYPE_MP_TEXT)
            {
                if (manual != "1")
                {
                    // BasePrice is a plain field, so it is non-zero only when
                    // MarginPlusDataRetrieved ran in this request; otherwise "0" is sent even when
                    // the flag is "2".
                    if (Convert.ToString(ViewState["DPRFlag"]) == "2")
                        addToOrderString("BASEPRICE", Convert.ToString(BasePrice));
                    else
                        addToOrderString("BASEPRICE", "0");

                    addToOrderString("EXPIRYVALUE", Convert.ToString(ViewState["ExpiryValue"]));
                    addToOrderString("STRIKEVALUE", Convert.ToString(ViewState["StrikeValue"]));

                    addToOrderString("MP_MFFLAG", strLecFlag);
                    addToOrderString("MARGINPLUS_PROTPERC", "");
                }
                else
                {
                    // After a manual lookup no band data is used, so the margin-plus tags are sent
                    // with neutral values.
                    addToOrderString("BASEPRICE", "0");
                    addToOrderString("EXPIRYVALUE", "");
                    addToOrderString("STRIKEVALUE", "");
                    addToOrderString("MP_MFFLAG", strLecFlag);
                    addToOrderString("MARGINPLUS_PROTPERC", "");
                }
            }

            addToOrderString("462", hidSPOS.Value); //Parameters for Special Pre Open Session

            // For Cover Order
            if (chkCOL.Checked && selVal.Items[selVal.SelectedIndex].Text != "IOC")
            {
                // COL is "2" only when the cover-order box is checked and validity is not IOC;
                // every other case sends "1".
                addToOrderString("COL", "2");
            }
            else
            {
                addToOrderString("COL", "1");
            }
            
            // Assign string value to variable and return back to calling function
            strOrderString = sbOrderString.ToString();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "formOrderString", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        // An empty return means the string could not be built, and the caller's parse of it will
        // fail.
        return strOrderString;
    }

    /// <summary>
    /// Function is used to create individual fields of the net order string.
    /// </summary>
    /// <param name="strTag">Tag of the order string.</param>
    /// <param name="strValue">Value of concerned tag of the order string.</param>
    private void addToOrderString(string strTag, string strValue)
    {
        // Values are appended as they are; a value containing '|' or '=' would change how the
        // receiver splits the string.
        try
        {
            sbOrderString.Append(strTag).Append("=").Append(strValue).Append("|");
        }
        catch (Exception ex)
        {
            // Passes any error to formOrderString, whose catch logs it and returns an empty
            // string.
            throw ex;
        }
    }

    /// <summary>
    /// Function is used to submit order to the exchnage through symbol look up transaction.
    /// </summary>
    public string[] SubmitOrder()
    {
        // Returns { status, message }. "0" with an empty message means the order passed
        // validation; "1" carries an HTML list or a single message. When a margin-plus check
        // leaves text in lblErrMsgMP, both entries stay empty and only the label reports the
        // problem.
        int intStatus = 1;
        string[] strResult = { "", "" };
        string strMessage = "";
        
        try
        {
            string triggerPrice = txtTrigPrice.Value;
            string price = txtPrice.Text;
            if (selProdType.Items[selProdType.SelectedIndex].Text == FT.Constant.Constants.C_S_PRODUCTTYPE_MP_TEXT)
            {
                string strOrderType = bTabletDevice ? selOrdType.Items[selOrdType.SelectedIndex].Text : rblOrdType.SelectedItem.Text;
                // A margin-plus RL order with a positive price sets the message, which later
                // blocks submission because only an empty label lets it continue; for example
                // "101.5" is rejected, while "" or "0" is not.
                if (strOrderType == "RL")
                {
                    if (price != "")
                    {
                        if (Convert.ToDouble(price) > 0)
                        {
                            lblErrMsgMP.Text = "Only RL Market order allowed";
                        }
                    }
                }
                Boolean IsLtpNotSet = false;
                Boolean IsLimitPriceOutOfRange = false;

                string decloc = Convert.ToString(ViewState["DecLoc"]);
                if (decloc.Trim() == "")
                {
                    decloc = "100";
                }

                // The range checks run only after MarginPlusDataRetrieved has stored bands in
                // ViewState; before that Convert.ToString(null) gives "" and both checks are
                // skipped.
                if (Convert.ToString(ViewState["MPLimitPriceLowRange"]) != "")
                {
                    if (price != "")
                    {
                        if (Convert.ToDouble(price) != 0)
                        {
                            // Inclusive range test against the stored strings: with a band of
                            // 99.00 to 100.50, a price of 100 passes and 100.55 is out of range.
                            if (Convert.ToDouble(price) >= Convert.ToDouble(ViewState["MPLimitPriceLowRange"]) && Convert.ToDouble(price) <= Convert.ToDouble(ViewState["MPLimitPriceHighRange"]))
                            {
                                // The label is cleared only if still empty, so the RL message set
                                // above survives.
                                if (lblErrMsgMP.Text.Length == 0)
                                {
                                    lblErrMsgMP.Visible = false;
                                    lblErrMsgMP.Text = "";
                                }

                                // Buy side is refused when LTP is above the actual high, or when
                                // the actual low exceeds LTP minus LTP times MPTrigLimitPerc.
                                // Example: LTP 100 and percentage 0.01 give 99, so an actual low
                                // of 99.5 refuses the order.
                                if (txtOrdSide.Value == "BUY" || rblBS.SelectedValue == "1" || selOrder.SelectedIndex == 0 || chkBS.Checked == false)
                                {
                                    if (Convert.ToDouble(ViewState["MPLTP"]) > Convert.ToDouble(ViewState["ActualHighPrice"]) || Convert.ToDouble(ViewState["ActualLowPrice"]) > Convert.ToDouble(ViewState["MPLTP"]) - Convert.ToDouble(ViewState["MPLTP"]) * Convert.ToDouble(ViewState["MPTrigLimitPerc"]))
                                    {
                                        IsLtpNotSet = true;
                                    }
                                    if (IsLtpNotSet)
                                    {
                                        FTWebLiteralLTP.Text = "";
                                        FTWebLiteralLPR.Text = "";
                                        FTWebLiteralTPR.Text = "";

                                        lblErrMsgMP.Visible = true;

                                        lblErrMsgMP.Text = "MarginPlus order not allowed for this scrip";

                                    }
                                }
                                // Sell side mirrors the buy test: LTP below the actual low, or the
                                // actual high below LTP plus LTP times MPTrigLimitPerc, refuses
                                // the order.
                                if (txtOrdSide.Value == "SELL" || rblBS.SelectedValue == "2" || selOrder.SelectedIndex == 1 || chkBS.Checked == true)
                                {
                                    if (Convert.ToDouble(ViewState["MPLTP"]) < Convert.ToDouble(ViewState["ActualLowPrice"]) || Convert.ToDouble(ViewState["ActualHighPrice"]) < Convert.ToDouble(ViewState["MPLTP"]) + Convert.ToDouble(ViewState["MPLTP"]) * Convert.ToDouble(ViewState["MPTrigLimitPerc"]))
                                    {
                                        IsLtpNotSet = true;
                                    }
                                    if (IsLtpNotSet)
                                    {
                                        lblErrMsgMP.Visible = true;
                                        FTWebLiteralLTP.Text = "";
                                        FTWebLiteralLPR.Text = "";
                                        FTWebLiteralTPR.Text = "";

                                        lblErrMsgMP.Text = "MarginPlus order not allowed for this scrip";
                                    }
                                }
                            }
                            else
                            {
                                // The flag lets the trigger check below keep this message instead
                                // of clearing it.
                                IsLimitPriceOutOfRange = true;
                                lblErrMsgMP.Visible = true;
                                lblErrMsgMP.Text = "Limit Price out of range";
                            }
                        }
                    }

                }
                // Trigger checks also depend on the limit-range key, because all four band values
                // are written together; a blank trigger skips them.
                if (Convert.ToString(ViewState["MPLimitPriceLowRange"]) != "")
                {
                    if (triggerPrice != "")
                    {
                        if (Convert.ToDouble(triggerPrice) >= Convert.ToDouble(ViewState["MPTriggerPriceLowRange"]) && Convert.ToDouble(triggerPrice) <= Convert.ToDouble(ViewState["MPTriggerPriceHighRange"]))
                        {
                            // A valid trigger clears the label only when the limit price was not
                            // out of range.
                            if (!IsLimitPriceOutOfRange)
                            {
                                lblErrMsgMP.Visible = false;
                                lblErrMsgMP.Text = "";
                            }
                            if (txtOrdSide.Value == "BUY" || rblBS.SelectedValue == "1" || selOrder.SelectedIndex == 0 || chkBS.Checked == false)
                            {
                                if (Convert.ToDouble(ViewState["MPLTP"]) > Convert.ToDouble(ViewState["ActualHighPrice"]) || Convert.ToDouble(ViewState["ActualLowPrice"]) > Convert.ToDouble(ViewState["MPLTP"]) - Convert.ToDouble(ViewState["MPLTP"]) * Convert.ToDouble(ViewState["MPTrigLimitPerc"]))
                                {
                                    IsLtpNotSet = true;
                                }
                                if (IsLtpNotSet)
                                {
                                    lblErrMsgMP.Visible = true;
                                    FTWebLiteralLTP.Text = "";
                                    FTWebLiteralLPR.Text = "";
                                    FTWebLiteralTPR.Text = "";

                                    lblErrMsgMP.Text = "MarginPlus order not allowed for this scrip";
                                }
                            }

                            if (txtOrdSide.Value == "SELL" || rblBS.SelectedValue == "2" || selOrder.SelectedIndex == 1 || chkBS.Checked == true)
                            {
                                if (Convert.ToDouble(ViewState["MPLTP"]) < Convert.ToDouble(ViewState["ActualLowPrice"]) || Convert.ToDouble(ViewState["ActualHighPrice"]) < Convert.ToDouble(ViewState["MPLTP"]) + Convert.ToDouble(ViewState["MPLTP"]) * Convert.ToDouble(ViewState["MPTrigLimitPerc"]))
                                {
                                    IsLtpNotSet = true;
                                }
                                if (IsLtpNotSet)
                                {
                                    lblErrMsgMP.Visible = true;
                                    FTWebLiteralLTP.Text = "";
                                    FTWebLiteralLPR.Text = "";
                                    FTWebLiteralTPR.Text = "";

                                    lblErrMsgMP.Text = "MarginPlus order not allowed for this scrip";
                                }
                            }
                        }
                        else
                        {
                            // A limit-price message takes priority, so the trigger message is
                            // written only when no limit message is present.
                            lblErrMsgMP.Visible = true;
                            if (lblErrMsgMP.Text != "Limit Price out of range")
                            {
                                lblErrMsgMP.Text = "Trigger Price out of range";
                            }
                        }
                    }
                }
            }

            // For other products stale margin-plus messages are dropped so they cannot block
            // submission.
            if (selProdType.Items[selProdType.SelectedIndex].Text != FT.Constant.Constants.C_S_PRODUCTTYPE_MP_TEXT)
            {
                lblErrMsgMP.Text = "";
            }
            // Submission proceeds only when no margin-plus message is left in the label.
            if (lblErrMsgMP.Text == "")
            {
                char[] cSplitChar = { '|' };
                OrderEntry objOrderEntry = new OrderEntry();

                // Without a token the scrip must be resolved first: a "1|message" response is a
                // failure, while any other response carries a '$'-separated "key=value" list in
                // part 1 for PopulateOrderEntry.
                if (hidToken.Value.Length == 0)
                {
                    string symbolLookUpResponse = objOrderEntry.ProcessSymbolLookUpRequest(this.formOrderString(), FT.SessionManager.GetLoggedinUser);
                    string[] symbolLookUpResponseParts = symbolLookUpResponse.Split(cSplitChar);

                    if (symbolLookUpResponseParts[0] == "1")
                    {
                        strMessage = symbolLookUpResponseParts[1];
                        intStatus = 1;
                    }
                    else
                    {
                        if (PopulateOrderEntry(symbolLookUpResponseParts[1]))
                        {
                            intStatus = 0;
                        }
                        else
                        {
                            intStatus = 1;
                        }
                    }
                }
                else
                    intStatus = 0;

                // A status of 0 comes from an existing token or a successful lookup, and leads to
                // server validation of the same order.
                if (intStatus == 0)
                {
                    strMessage = "<ul>";
                    // The string is rebuilt so that fields filled by the lookup, such as TOKEN and
                    // PRICETICK, are included.
                    string tempMessage = objOrderEntry.ValidateOrder(this.formOrderString());

                    string[] tempParts = tempMessage.Split(cSplitChar);
                    // A leading "1" means errors; each non-blank later part becomes a list item,
                    // so "1|Qty required|" turns into "<ul><li>Qty required</li></ul>".
                    if (tempParts[0] == "1")
                    {
                        intStatus = 1;
                        for (int intCount = 1; intCount < tempParts.Length; intCount++)
                        {
                            if (tempParts[intCount].Trim().Length != 0)
                            {
                                strMessage = strMessage + "<li>" + tempParts[intCount] + "</li>";
                            }
                        }
                    }
                    else
                    {
                        intStatus = 0;
                    }
                    if (_FromPageNo == "5" || _FromPageNo == "6")
                    {
                        double dblQty = 0;
                        if (double.TryParse(txtQty.Value, out dblQty))
                        {
                            if (dblQty > Convert.ToDouble(_NetQty))
                            {
                                intStatus = 1;

                                if (_FromPageNo == "5")
                                {
                                    strMessage = strMessage + "<li>" + MsgManager.GetMsgCodeValue("OE89") + "</li>";
                                }
                                else if (_FromPageNo == "6")
                                {
                                    strMessage = strMessage + "<li>" + MsgManager.GetMsgCodeValue("OE90") + _NetQty + "</li>";
                                }
                            }
                        }
                    }

                    strMessage += "</ul>";

                    // On success the "<ul></ul>" shell is discarded so callers see an empty
                    // message.
                    if (intStatus == 0)
                    {
                        strMessage = "";
                    }
                }

                strResult.SetValue(intStatus.ToString(), 0);
                strResult.SetValue(strMessage, 1);
            }
        }
        catch (Exception ex)
        {
            // Any exception becomes status "1" with the generic GM1 message, so callers always get
            // two filled entries on failure.
            intStatus = 1;
            strMessage = MsgManager.GetMsgCodeValue("GM1");
            strResult.SetValue(intStatus.ToString(), 0);
            strResult.SetValue(strMessage, 1);
            ErrorLog.WriteLog("OrderEntryUC", "SubmitOrder", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        return strResult;
    }       
    /// <summary>
    /// Function is used to confirm order to the exchnage.
    /// </summary>
    public string[] ConfirmOrder()
    {
        // Sends the current order string through OrderEntry.SubmitOrder. A reply starting with "1"
        // becomes status "1" with its later parts as an HTML list; any other reply gives status
        // "0" with part 1 as the message. A reply with no second part throws and ends as the
        // generic GM1 failure.
        int intStatus = 1;
        string[] strResult = { "", "" };
        string strMessage = "";

        try
        {
            char[] cSplitChar = { '|' };

            OrderEntry objOrderEntry = new OrderEntry();
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            string response = objOrderEntry.SubmitOrder(this.formOrderString(), objUser);
            string[] responseparts = response.Split(cSplitChar);
            if (((responseparts[0] == "1")))
            {
                strMessage = "<ul>";
                for (int intCount = 1; intCount < responseparts.Length; intCount++)
                {
                    if (responseparts[intCount].Trim().Length != 0)
                    {
                        strMessage = strMessage + "<li>" + responseparts[intCount] + "</li>";
                    }
                }

                strMessage += "</ul>";

                intStatus = 1;
            }
            else
            {
                strMessage = responseparts[1];

                intStatus = 0;
            }

            strResult.SetValue(intStatus.ToString(), 0);
            strResult.SetValue(strMessage, 1);
        }
        catch (Exception ex)
        {
            intStatus = 1;
            strMessage = MsgManager.GetMsgCodeValue("GM1");
            strResult.SetValue(intStatus.ToString(), 0);
            strResult.SetValue(strMessage, 1);
            ErrorLog.WriteLog("OrderEntryUC", "ConfirmOrder", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        return strResult;
    }

    /// <summary>
    /// Function is used to populate the order entry controls based on the values
    /// returned by the symbol look up request.
    /// </summary>
    private bool PopulateOrderEntry(string strResponse)
    {
        // Parses the lookup reply, a '$'-separated list of "key=value" items, into the scrip
        // controls and hidden inputs, then sets the participant code. Example:
        // "31=ABC$7=1234$48=5" fills the symbol, token and price tick. A non-numeric key makes
        // Convert.ToInt32 throw, the method returns false, and the items already applied stay in
        // place.
        bool boolResult = false;

        try
        {
            char[] cSplitChar = { '$' };
            char[] cassignment = { '=' };
            string[] strResultValue;
            string[] strResponseValue = strResponse.Split(cSplitChar);


                       
            string strStrPrice = string.Empty;
            for (int intCount = 0, intTotal = strResponseValue.Length; intCount < intTotal; intCount++)
            {
                // Only the text up to a second '=' is kept, because index 1 is the piece between
                // the first and second '='.
                strResultValue = strResponseValue[intCount].Split(cassignment);
                switch (Convert.ToInt32(strResultValue[0]))
                {
                    case 31:
                        txtSymbol.Text = strResultValue[1];
                        break;
                    case 32:
                        // "XX" is treated as no series and shown blank; key 35 uses the same rule
                        // for option type.
                        if (strResultValue[1] != "XX")
                        {
                            txtSeries.Value = strResultValue[1];
                        }
                        else
                        {
                            txtSeries.Value = "";
                        }
                        break;
                    case 7:
                        hidToken.Value = strResultValue[1];
                        break;
                    case 33:
                        // This fixed date string is treated as no expiry and shown blank.
                        if (strResultValue[1] != "01Jan1980")
                        {
                            txtExpDate.Value = strResultValue[1];
                        }
                        else
                        {
                            txtExpDate.Value = "";
                        }
                        break;
                    case 34:
                        // The raw strike is kept so it can be converted again after the loop, once
                        // the decimal locator is known.
                        if (strResultValue[1].Length > 0)
                        {
                            strStrPrice = strResultValue[1];
                            txtStrPrice.Value = CommonMethods.ConvertToRe(strResultValue[1]);
                        }
                        else
                        {
                            txtStrPrice.Value = "";
                        }
                        break;
                    case 35:
                        if (strResultValue[1] != "XX")
                        {
                            txtOptType.Value = strResultValue[1];
                        }
                        else
                        {
                            txtOptType.Value = "";
                        }
                        break;
                    case 47:
                        hidMktLot.Value = strResultValue[1];
                        break;
                    case 48:
                        hidPriceTick.Value = strResultValue[1];
                        break;
                    case 399:
                        hidDCLoc.Value = strResultValue[1];
                        break;
                    case 462:
                        hidSPOS.Value = strResultValue[1];
                        break;
                    default:
                        // Unknown keys are skipped; inside the switch, continue moves to the next
                        // item of the for loop.
                        continue;
                }
            }

            //Reading Name for RE values
            if (selEx.Items[selEx.SelectedIndex].Text == "NSECDS" && txtOptType.Value.Trim() == "CE")
            {
                // Done after the loop because the decimal locator (key 399) may arrive after the
                // strike (key 34); this exchange and option type reconvert the raw strike with
                // segment 2048 and that locator.
                txtStrPrice.Value = CommonMethods.ConvertToRe(strStrPrice, 2048, hidDCLoc.Value.Trim());
            }

            //For Fetching the txtPartCode value
            if (selEx.Items[selEx.SelectedIndex].Text == "NSE")
                if (cboInstName.Items[cboInstName.SelectedIndex].Text == "EQUITIES")
                    txtPartCode.Value = objUser.NSEEQParticipantID.ToString().Trim();
                else
                    txtPartCode.Value = objUser.NSEDERVParticipantID.ToString().Trim();
            else if (selEx.Items[selEx.SelectedIndex].Text == "BSE")
                txtPartCode.Value = GetPartTypeCaption(objUser.BSEPartType.ToString().Trim());
            else
                txtPartCode.Value = "";

            // Reaching this line means every item parsed and the participant code was set.
            boolResult = true;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateOrderEntry", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            boolResult = false;
        }

        return boolResult;
    }

    /// <summary>
    /// Function is used to enable/disable the sepecific controls.
    /// </summary>
    public void EnableDisableAll(bool bTrueOrFalse)
    {
        // true locks the form for confirmation and false unlocks it. Server list controls use
        // Enabled, so they get the inverted flag, while HTML controls use Disabled directly.
        try
        {
            selEx.Enabled = (!bTrueOrFalse);
            cboInstName.Disabled = bTrueOrFalse;
            selOrdType.Disabled = bTrueOrFalse;
            selProdType.Enabled = (!bTrueOrFalse);
            selVal.Disabled = bTrueOrFalse;

            if (bTrueOrFalse)
            {
                rblBS.Enabled = false;
                rblOrdType.Enabled = false;
                chkBS.Disabled = true;
            }
            else
            {
                rblBS.Enabled = true;
                rblOrdType.Enabled = true;
                chkBS.Disabled = false;
            }

            // Locking hides the side radio on non-tablets and copies the chosen side into
            // txtOrdSide; if no radio item is selected, SelectedItem is null and the catch skips
            // everything after.
            if (bTrueOrFalse == true)
            {
                if (!bTabletDevice)
                    rblBS.Visible = false;

                if (!bTabletDevice)
                    txtOrdSide.Value = rblBS.SelectedItem.Text;
                else
                {
                    if (chkBS.Checked)
                        txtOrdSide.Value = "SELL";
                    else
                        txtOrdSide.Value = "BUY";
                }

                // On tablets the checkbox is resynced from txtOrdSide, so unchecked always means
                // BUY.
                if (bTabletDevice)
                {
                    if (txtOrdSide.Value == "BUY")
                        chkBS.Checked = false;
                    else
                        chkBS.Checked = true;
                }

                txtSymbol.Attributes.Add("readonly", "readonly");
                txtSeries.Attributes.Add("readonly", "readonly");
                txtExpDate.Attributes.Add("readonly", "readonly");
                txtStrPrice.Attributes.Add("readonly", "readonly");
                txtOptType.Attributes.Add("readonly", "readonly");
                txtPartCode.Attributes.Add("readonly", "readonly");
                txtQty.Attributes.Add("readonly", "readonly");
                txtPrice.Attributes.Add("readonly", "readonly");
                txtDiscQty.Attributes.Add("readonly", "readonly");
                txtTrigPrice.Attributes.Add("readonly", "readonly");
                // ListControl.Text is the selected item's value, so this compares against the
                // value, not the displayed text.
                if (selEx.Text == "BSE")
                    txtProt.Attributes.Add("readonly", "readonly");
                txtDays.Attributes.Add("readonly", "readonly");
                txtPartCode.Attributes.Add("readonly", "readonly");
            }
            else
            {
                if (!bTabletDevice)
                    rblBS.Visible = true;

                txtOrdSide.Visible = false;

                selEx.Visible = true;
                txtExch.Visible = false;

                cboInstName.Visible = true;
                txtInst.Visible = false;
                txtSymbol.Attributes.Remove("readonly");
                txtSeries.Attributes.Remove("readonly");
                txtExpDate.Attributes.Remove("readonly");
                txtStrPrice.Attributes.Remove("readonly");
                txtOptType.Attributes.Remove("readonly");
                txtPartCode.Attributes.Remove("readonly");
                txtQty.Attributes.Remove("readonly");
                txtPrice.Attributes.Remove("readonly");
                txtDiscQty.Attributes.Remove("readonly");
                txtTrigPrice.Attributes.Remove("readonly");
                // The protection box stays read-only when the selected value matches this
                // exchange, even after unlocking.
                if (selEx.Text != "BSE")
                    txtProt.Attributes.Remove("readonly");
                txtDays.Attributes.Remove("readonly");
                txtPartCode.Attributes.Remove("readonly");
            }

            // Enable/Disable Controls based upon Input argument flag.
            string classToApply = "";
            // Class names differ by device: "txBxDis"/"txBxEn" on desktop, "txtDis w100"/"txtEn
            // w100" on tablets.
            if (bTrueOrFalse)
            {
                if (!bTabletDevice)
                    classToApply = "txBxDis";
                else
                    classToApply = "txtDis w100";
            }
            else
            {
                if (!bTabletDevice)
                    classToApply = "txBxEn";
                else
                    classToApply = "txtEn w100";
            }

            selEx.Attributes.Add("class", classToApply);
            cboInstName.Attributes.Add("class", classToApply);
            txtSymbol.Attributes.Add("class", classToApply);
            txtSeries.Attributes.Add("class", classToApply);
            txtExpDate.Attributes.Add("class", classToApply);
            txtStrPrice.Attributes.Add("class", classToApply);
            txtOptType.Attributes.Add("class", classToApply);
            selOrdType.Attributes.Add("class", classToApply);
            txtQty.Attributes.Add("class", classToApply);
            txtPrice.Attributes.Add("class", classToApply);
            txtDiscQty.Attributes.Add("class", classToApply);
            txtTrigPrice.Attributes.Add("class", classToApply);
            if (selEx.Text == "BSE")
                txtProt.Attributes.Add("class", classToApply);
            selProdType.Attributes.Add("class", classToApply);
            selVal.Attributes.Add("class", classToApply);
            txtDays.Attributes.Add("class", classToApply);
            txtPartCode.Attributes.Add("class", classToApply);
            //End of Enable/Disable Controls
            if (bTabletDevice)
            {
                // Tablets also swap their dropdowns for read-only text boxes.
                ReplaceControl(bTrueOrFalse);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "EnableDisableAll", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Based on passed true or false value, this function replaces the web controls listed below
    /// with read only text boxes or restores them.
    /// List of controls:
    /// 1. Order Type
    /// 2. Product Type
    /// 3. Validity.
    /// </summary>
    /// <param name="bTrueOrFalse"></param>
    public void ReplaceControl(bool bTrueOrFalse)
    {
        try
        {
            // Locking copies each current selection's text into a read-only box and hides the
            // dropdown; unlocking only swaps visibility back, so the boxes keep their old text.
            if (bTrueOrFalse)
            {
                txtOrderType.Value = selOrdType.Items[selOrdType.SelectedIndex].Text;
                txtOrderType.Visible = true;
                txtOrderType.Attributes.Add("readonly", "readonly");
                selOrdType.Visible = false;

                txtProductType.Value = selProdType.SelectedItem.Text;
                txtProductType.Visible = true;
                txtProductType.Attributes.Add("readonly", "readonly");
                selProdType.Visible = false;

                txtValidity.Value = selVal.Items[selVal.SelectedIndex].Text;
                txtValidity.Visible = true;
                txtValidity.Attributes.Add("readonly", "readonly");
                selVal.Visible = false;
            }
            else
            {
                txtOrderType.Visible = false;
                selOrdType.Visible = true;

                txtProductType.Visible = false;
                selProdType.Visible = true;

                txtValidity.Visible = false;
                selVal.Visible = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "ReplaceControl", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to enable/disable the sepecific controls that are not required during confirm order.
    /// </summary>
    public void PartlyDisableInput()
    {
        // Locks the scrip identity fields for modify and confirm flows while leaving quantity and
        // price editable, then applies auction, page-3 and commodity rules. The side is copied
        // into txtOrdSide as in EnableDisableAll.
        try
        {
            chkBS.Disabled = true;
            chkBS.Visible = false;

            if (!bTabletDevice)
                txtOrdSide.Value = rblBS.SelectedItem.Text;
            else
            {
                if (chkBS.Checked)
                    txtOrdSide.Value = "SELL";
                else
                    txtOrdSide.Value = "BUY";
            }

            if (bTabletDevice)
            {
                if (txtOrdSide.Value == "BUY")
                    chkBS.Checked = false;
                else
                    chkBS.Checked = true;
            }

            selEx.Enabled = false;

            cboInstName.Disabled = true;

            txtSymbol.Attributes.Add("readonly", "readonly");
            txtSeries.Attributes.Add("readonly", "readonly");
            txtExpDate.Attributes.Add("readonly", "readonly");
            txtStrPrice.Attributes.Add("readonly", "readonly");
            txtOptType.Attributes.Add("readonly", "readonly");
            txtPartCode.Attributes.Add("readonly", "readonly");

            // disable controls
            string strInstType = txtInst.Value;

            // The four auction instrument names, read from txtInst rather than the dropdown, lock
            // disclosed quantity, trigger and days, and force validity to "EOS" when that item
            // exists.
            if (strInstType == "AUCBI" || strInstType == "AUCSO" || strInstType == "AUCTBI" || strInstType == "AUCTSO")
            {
                txtDiscQty.Disabled = true;
                txtTrigPrice.Disabled = true;
                txtDays.Disabled = true;

                if (!bTabletDevice)
                {
                    txtDiscQty.Attributes.Add("class", "txBxDis");
                    txtTrigPrice.Attributes.Add("class", "txBxDis");
                    txtDays.Attributes.Add("class", "txBxDis");
                }
                else
                {
                    txtDiscQty.Attributes.Add("class", "txtDis w100");
                    txtTrigPrice.Attributes.Add("class", "txtDis w100");
                    txtDays.Attributes.Add("class", "txtDis w100");
                }

                for (int intLoop = 0; intLoop < selVal.Items.Count; intLoop++)
                {
                    if (selVal.Items[intLoop].Text == "EOS")
                    {
                        selVal.Items[intLoop].Selected = true;
                        selVal.Disabled = true;
                        break;
                    }
                }
            }

            // On the modify page the product type cannot change; the protection box is shown only
            // when the selected value is one of the three listed.
            if (FromPageNo == "3")
            {
                selProdType.Enabled = false;
                if (selEx.Text == "MSE DERIVATIVES"
                    || selEx.Text == "MSE CASH"
                    || selEx.Text == "MCX")
                {
                    txtProt.Visible = true;
                }
                FTWebLiteral14.Visible = false;
            }

            if (!bTabletDevice)
            {
                selEx.Attributes.Add("class", "txBxDis");
                cboInstName.Attributes.Add("class", "txBxDis");
                txtSymbol.Attributes.Add("class", "txBxDis");
                txtSeries.Attributes.Add("class", "txBxDis");
                txtExpDate.Attributes.Add("class", "txBxDis");
                txtStrPrice.Attributes.Add("class", "txBxDis");
                txtOptType.Attributes.Add("class", "txBxDis");
                txtPartCode.Attributes.Add("class", "txBxDis");
            }
            else
            {
                selEx.Attributes.Add("class", "txtDis w100");
                cboInstName.Attributes.Add("class", "txtDis w100");
                txtSymbol.Attributes.Add("class", "txtDis w100");
                txtSeries.Attributes.Add("class", "txtDis w100");
                txtExpDate.Attributes.Add("class", "txtDis w100");
                txtStrPrice.Attributes.Add("class", "txtDis w100");
                txtOptType.Attributes.Add("class", "txtDis w100");
                txtPartCode.Attributes.Add("class", "txtDis w100");
            }

            // Commodity rules come last so they win over the styles set above.
            EnableDisableForComdtyFlds(cboInstName.Items[cboInstName.SelectedIndex].Text);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PartlyDisableInput", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to clear the all the fields of the web control.
    /// </summary>
    public void ClearOrder()
    {
        // Resets every input, hidden field and selection to defaults, clears the page flag in
        // ViewState, rebinds the lists with no filters, and then applies the cover-order rule for
        // the new default selection.
        try
        {
            hidToken.Value = "";
            hidMktLot.Value = "";
            hidPriceTick.Value = "";
            hidDCLoc.Value = "";
            hidDetails.Value = "";
            hidSPOS.Value = "";
            hidPreOpen.Value = "";
            lblScripDiscription.Text = "";
            txtSymbol.Text = "";
            txtSymbol.Enabled = true;
            txtSeries.Value = "";
            txtSeries.Disabled = false;
            txtExpDate.Value = "";
            txtExpDate.Disabled = false;
            txtStrPrice.Value = "";
            txtStrPrice.Disabled = false;
            txtOptType.Value = "";
            txtOptType.Disabled = false;
            txtQty.Value = "";
            txtQty.Disabled = false;
            txtPrice.Text = "";
            txtPrice.Enabled = true;
            txtDiscQty.Value = "";
            txtDiscQty.Disabled = false;
            txtTrigPrice.Value = "";
            txtTrigPrice.Disabled = false;
            txtProt.Value = "";
            txtProt.Disabled = false;
            txtDays.Value = "";
            txtDays.Disabled = false;


            selEx.Enabled = true;
            selEx.SelectedIndex = 0;

            cboInstName.Disabled = false;
            cboInstName.SelectedIndex = 0;

            rblBS.Enabled = true;
            rblBS.SelectedIndex = 0;

            chkBS.Disabled = false;
            chkBS.Checked = false;

            if (!bTabletDevice)
            {
                rblOrdType.Enabled = true;
                rblOrdType.SelectedIndex = 0;
            }
            else
            {
                selOrdType.Disabled = false;
                selOrdType.SelectedIndex = 0;
            }

            selProdType.Enabled = true;
            selProdType.SelectedIndex = 0;

            selVal.Disabled = false;
            selVal.SelectedIndex = 0;
            lblErrMsgMP.Text = "";
            divMOE.Attributes.Add("class", "stTxt pA2");

            if (!bTabletDevice)
            {
                selEx.Attributes.Add("class", "txBxEn");
                cboInstName.Attributes.Add("class", "txBxEn");
                txtSymbol.Attributes.Add("class", "txBxEn");
                txtSeries.Attributes.Add("class", "txBxEn");
                txtExpDate.Attributes.Add("class", "txBxEn");
                txtStrPrice.Attributes.Add("class", "txBxEn");
                txtOptType.Attributes.Add("class", "txBxEn");
            }
            else
            {
                selEx.Attributes.Add("class", "txtEn w100");
                cboInstName.Attributes.Add("class", "txtEn w100");
                txtSymbol.Attributes.Add("class", "txtEn w100");
                txtSeries.Attributes.Add("class", "txtEn w100");
                txtExpDate.Attributes.Add("class", "txtEn w100");
                txtStrPrice.Attributes.Add("class", "txtEn w100");
                txtOptType.Attributes.Add("class", "txtEn w100");
            }

            // COL for NSE.           
            chkCOL.Checked = false;
            chkCOL.Disabled = false;
            // Resetting the page flag stops formOrderString from choosing band prices for a
            // previous flow.
            OrderBookFlagPage = 0;

            // Rebinding happens after the selections were reset, so the first items of the new
            // lists become current.
            PopulateExInstProdTypeValdforMobile("", "","");

            // The cover-order box is disabled again when the default selection is a non-equity
            // instrument and the user lacks the permission.
            if (selEx.Items[selEx.SelectedIndex].Text == "NSE" && cboInstName.Items[cboInstName.SelectedIndex].Text != "EQUITIES" && objUser.IsNSEFAOCOLAllowed == false)
            {
                chkCOL.Disabled = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "ClearOrder", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to ensure that there is no blank value in price field because
    /// N.T. Front End won't accept.
    /// </summary>
    public void CheckAndSetPriceField()
    {
        try
        {
            // Only an empty string is replaced; whitespace-only text stays as it is.
            if (txtPrice.Text.Length == 0)
            {
                txtPrice.Text = "0";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "CheckAndSetPriceField", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to populate web controls for modify and confirm scenarios.
    /// </summary>
    public void PopulateOrderEntry(string strBuySell, string strExch, string strInst, string strSymbol, string strSeries,
                                    string strExpDate, string strStkPrice, string strOptType, string strMktLot,
                                    string strPriceTick, string strDecLoc, string strToken,
                                    int intMarketSegmentId, int intFromPageNo, string strPrice,
                                    string strOriginalQty, string strProdType, string strExchangeOrderNo,
                                    string strGatewayOrderNo, string strOrderType, string strValidity,
                                    string strDays, string strAMOId, string strTriggerPrice, string strDisclosedQty, string strOrderTime, string strParticipantID, string strSPOS, string strPreOpen, string strCOL,
                                    Dictionary<string, int> MSXFIMYieldParameters = null)
    {
        // Fills the form for a known scrip. intFromPageNo picks the flow: 1, 2 and 4 prefill a new
        // order, 5 and 6 square off a position, and 3 modifies an existing order. Each flow writes
        // its details into hidDetails for SetVariablesFromHidden. Errors are logged and leave the
        // form partly filled.
        try
        {
            _FromPageNo = intFromPageNo.ToString();

            // These exchange/instrument pairs are treated as plain equities, so the expiry is
            // dropped.
            if ((strExch == "MSE" && (strInst == "EQUITIES" || strInst == "SPTCOM")) || (strExch == "DSE" && strInst == "EQUITIES"))
            {
                strInst = "EQUITIES";
                strExpDate = "";
            }

            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            // Renames the currently selected item rather than selecting another one, so the item's
            // value, which selEx.Text returns, stays unchanged.
            if (selEx.Items.Count > 0)
                selEx.Items[selEx.SelectedIndex].Text = strExch;

            // HtmlSelect.Value selects the item whose value equals the instrument text.
            cboInstName.Value = strInst;
            txtSymbol.Text = strSymbol;
            txtSeries.Value = strSeries;
            // This fixed expiry string is not shown, and the box keeps its previous value.
            if (strExpDate.ToUpper() != "01JAN2020")
                txtExpDate.Value = strExpDate;
            txtStrPrice.Value = strStkPrice;
            txtOptType.Value = strOptType;
            hidMktLot.Value = strMktLot;
            hidPriceTick.Value = strPriceTick;
            hidDCLoc.Value = strDecLoc;
            hidToken.Value = strToken;
            // An SPOS value of "12" is stored as "1"; every other value passes through unchanged.
            if (strSPOS == "12")
            {
                strSPOS = "1";
            }
            hidSPOS.Value = strSPOS;
            hidPreOpen.Value = strPreOpen;

            string strMarketSegmentID = intMarketSegmentId.ToString();

            //Convert the Basket Segment into mapped segment for Tablet
            string strMappedSegment = CommonMethods.ConvertToMappedSegmentTablet(strMarketSegmentID, strInst);
            string scripDescription = strSymbol + " " + strExpDate + " " + strStkPrice + "  " + strOptType + " " + strSeries + " " + strMappedSegment;

            lblScripDiscription.Text = scripDescription;

            // This exchange needs MSXFIMYieldParameters; a null dictionary throws here and the
            // catch skips the rest. MarginTypeIndicator 6 makes price read-only and enables
            // trigger yield; any other value locks yield. The dictionary is saved in ViewState for
            // txtPriceChange.
            if (strExch == "MSE-FIM")
            {
                if (MSXFIMYieldParameters["MarginTypeIndicator"].ToString() == "6")
                {
                    txtPrice.Enabled = false;
                    txtTrigYield.Disabled = false;
                }
                else
                {
                    txtYield.Enabled = false;
                    txtTrigYield.Disabled = true;
                }
                txtDirtyPrice.Disabled = true;

                ViewState["YieldParameters"] = MSXFIMYieldParameters;
            }
            // For these two auction instruments the side comes from the instrument: AUCBI selects
            // index 1 and checks chkBS, AUCSO selects buy, and strBuySell is ignored.
            if (strInst == "AUCBI" || strInst == "AUCSO")
            {
                if (strInst == "AUCBI")
                {
                    rblBS.SelectedIndex = 1;
                    chkBS.Checked = true;
                    divMOE.Attributes.Add("class", "stTxt pA2 oeS");
                }
                else if (strInst == "AUCSO")
                {
                    rblBS.SelectedIndex = 0;
                    chkBS.Checked = false;
                    divMOE.Attributes.Add("class", "stTxt pA2 oeB");
                }
            }
            else
            {
                // For all other instruments "2" selects sell and any other value selects buy.
                if (strBuySell == "2")
                {
                    rblBS.SelectedIndex = 1;
                    chkBS.Checked = true;
                    divMOE.Attributes.Add("class", "stTxt pA2 oeS");
                }
                else
                {
                    rblBS.SelectedIndex = 0;
                    chkBS.Checked = false;
                    divMOE.Attributes.Add("class", "stTxt pA2 oeB");
                }
            }

            // Identity fields are locked before the order-type rules below adjust individual
            // items.
            PartlyDisableInput();

            // Series "SM" allows only the third order type. Items[2] exists only when
            // PopulateOrderType added CA for segment "1"; with two items it throws and the catch
            // ends the method. Validity item 1 is forced.
            if (strSeries == "SM")
            {
                rblOrdType.Items[0].Enabled = false;
                rblOrdType.Items[1].Enabled = false;
                rblOrdType.Items[2].Selected = true;
                selVal.Items[1].Selected = true;
                selVal.Disabled = true;
                txtTrigPrice.Disabled = true;
                txtDiscQty.Value = "";
                txtDiscQty.Disabled = true;
                txtDiscQty.Attributes.Add("class", "txBxDis");
                txtTrigPrice.Attributes.Add("class", "txBxDis");
            }
            else
            {
                // Other series get RL and SL enabled and CA disabled when present.
                if (!bTabletDevice)
                {
                    rblOrdType.Items[0].Enabled = true;
                    rblOrdType.Items[1].Enabled = true;
                    if (rblOrdType.Items.Count == 3)
                    {
                        rblOrdType.Items[2].Enabled = false;
                    }
                }
                else
                {
                    selOrdType.Items[0].Enabled = true;
                    selOrdType.Items[1].Enabled = true;
                    if (selOrdType.Items.Count == 3)
                    {
                        selOrdType.Items[2].Enabled = false;
                    }
                }
                // Modifying a yield-exchange order placed as RL keeps SL disabled; otherwise both
                // stay enabled.
                if (_FromPageNo == "3" && strExch == "MSE-FIM" && rblOrdType.SelectedIndex == 0)
                {
                    rblOrdType.Items[0].Enabled = true;
                    rblOrdType.Items[1].Enabled = false;
                }
                else if (_FromPageNo == "3" && strExch == "MSE-FIM")
                {
                    rblOrdType.Items[0].Enabled = true;
                    rblOrdType.Items[1].Enabled = true;
                }
            }

            // Auction instruments again lose SL, disclosed quantity, trigger and days, and
            // validity is forced to "EOS" as in PartlyDisableInput.
            if (strInst == "AUCBI" || strInst == "AUCSO" || strInst == "AUCTBI" || strInst == "AUCTSO")
            {
                rblOrdType.Items[1].Enabled = false;
                txtDiscQty.Disabled = true;
                txtTrigPrice.Disabled = true;
                txtDays.Disabled = true;

                txtDiscQty.Attributes.Add("class", "txBxDis");
                txtTrigPrice.Attributes.Add("class", "txBxDis");
                txtDays.Attributes.Add("class", "txBxDis");

                for (int intLoop = 0; intLoop < selVal.Items.Count; intLoop++)
                {
                    if (selVal.Items[intLoop].Text == "EOS")
                    {
                        selVal.Items[intLoop].Selected = true;
                        selVal.Disabled = true;
                        break;
                    }
                }
            }

            // New-order pages default the quantity: 1 for the exchanges in the first list, the
            // market lot for equity and index/stock derivative instruments on the next one, and
            // the lot elsewhere. Example: a lot of 50 on the third exchange gives quantity 50 and,
            // unless the series is "SM", disclosed quantity 50.
            if (intFromPageNo == 1 || intFromPageNo == 2 || intFromPageNo == 4)
            {
                if (strExch == "MCX" || strExch == "DGCX" ||
                    strExch == "BFX" || strExch == "NSECDS" ||
                    strExch == "NSEL" || strExch == "NSECOMM" || strExch == "UCX")
                {
                    txtQty.Value = "1";
                }
                else if (strExch == "MSE")
                {
                    if (strExch == "MSE" && (strInst == "EQUITIES" || strInst == "FUTIDX" || strInst == "FUTSTK" || strInst == "OPTSTK" || strInst == "OPTIDX"))
                    {
                        txtQty.Value = strMktLot;
                    }
                    else
                    {
                        txtQty.Value = "1";
                    }
                }
                else if (strExch == "NSE")
                {
                    txtQty.Value = strMktLot;
                    if (strSeries != "SM")
                    {
                        txtDiscQty.Value = strMktLot;
                    }
                }
                else
                {
                    txtQty.Value = strMktLot;
                }
                // Stored in ViewState so formOrderString can choose the band price on the next
                // postback.
                OrderBookFlagPage = intFromPageNo;

                // Margin-plus on mobile or tablet forces SL (index 1), enables the trigger box,
                // fetches the margin-plus parameters for the current scrip and computes the bands.
                if (bMobileDevice || bTabletDevice)
                {
                    if (selProdType.SelectedValue == "MP")
                    {
                        imgMP.Attributes.Add("Style", "display:inline");
                        if (txtOrdSide.Value == "BUY" || rblBS.SelectedIndex == 0 || selOrder.SelectedIndex == 0 || chkBS.Checked == false)
                        {
                            if (hidMarginplusBuyDisclaimer.Value.Length != 0)
                            {
                                imgMP.ToolTip = hidMarginplusBuyDisclaimer.Value;
                            }
                            else
                            {
                                imgMP.Attributes.Add("Style", "display:none");
                            }
                        }
                        else if (hidMarginplusSellDisclaimer.Value.Length != 0)
                            imgMP.ToolTip = hidMarginplusSellDisclaimer.Value;
                        else
                            imgMP.Attributes.Add("Style", "display:none");

                        rblOrdType.SelectedIndex = 1;
                        rblOrdType.Enabled = false;
                        txtTrigPrice.Disabled = false;

                        txtPrice.Focus();
                        string strInstName = cboInstName.Items[cboInstName.SelectedIndex].Text;
                        string strSym = txtSymbol.Text.ToUpper().Trim();
                        string strExp = txtExpDate.Value.ToUpper().Trim();
                        string strStk = txtStrPrice.Value.ToUpper().Trim();
                        string strTok = hidToken.Value;
                        string strOption = txtOptType.Value.ToUpper().Trim();
                        string strSeri = txtSeries.Value.ToUpper().Trim();
                        string strMrkID = CommonMethods.GetMarketSegmentID(selEx.Items[selEx.SelectedIndex].Text, cboInstName.Items[cboInstName.SelectedIndex].Text);
                        string strDecLoc1 = hidDCLoc.Value;
                        OrderEntry objMPOrderEntry = new OrderEntry();
                        // Returns a pipe-delimited parameter string that MarginPlusDataRetrieved
                        // parses into prices, percentages and bands.
                        string margindata = objMPOrderEntry.FetchMarginPlusParams(strTok, strMrkID, strInstName, strSym, strSeri, strExp, strStk, strOption, objUser.UserInfo.OMConString, objUser.UserInfo.OFConString, strDecLoc1, "MP", true, "", false);
                        MarginPlusDataRetrieved(margindata);

                    }
                    else
                    {
                        // For other products the band labels are cleared and RL is selected, with
                        // CA disabled when present.
                        FTWebLiteralLTP.Text = "";
                        FTWebLiteralLPR.Text = "";
                        FTWebLiteralTPR.Text = "";
                        rblOrdType.Enabled = true;
                        rblOrdType.SelectedIndex = 0;
                        if (rblOrdType.Items.Count == 3)
                        {
                            rblOrdType.Items[2].Enabled = false;
                        }
                        imgMP.Attributes.Add("Style", "display:none");
                    }
                }
            }
            else if (intFromPageNo == 5 || intFromPageNo == 6)
            {
                //Remove margin plus from product type list for netpositon and carryfarward tab
                if (_FromPageNo == "5")
                {
                    // Square-off from page 5 removes the margin-plus product from the list.
                    for (int intLoop = 0; intLoop < selProdType.Items.Count; intLoop++)
                    {
                        if (selProdType.Items[intLoop].Text == FT.Constant.Constants.C_S_PRODUCTTYPE_MP_TEXT)
                        {
                            ListItem liMP;
                            liMP = selProdType.Items[intLoop];
                            selProdType.Items.Remove(liMP);
                        }
                    }
                }

                double dblQty = 0;
                // Negative position quantities are shown as positive: "-25" becomes "25".
                // Non-numeric text is left as it is.
                if (double.TryParse(strOriginalQty, out dblQty))
                {
                    if (dblQty < 0)
                    {                    
                        dblQty = (dblQty * -1);
                        strOriginalQty = dblQty.ToString();
                    }
                }

                txtQty.Value = strOriginalQty;

                // Writes "990=<page>|12=<qty>|"; SetVariablesFromHidden reads these back into
                // _FromPageNo and _NetQty for the quantity check in SubmitOrder.
                string strFromApplication = "990" + "=" + intFromPageNo + "|";

                // Add Net Quantity for validation purpose
                strFromApplication = strFromApplication + "12" + "=" + strOriginalQty + "|";

                hidDetails.Value = strFromApplication;

                // Disclosed quantity defaults to the full position, except for "SM" series on the
                // first exchange and for commodity instruments, where it is left blank.
                if (strExch == "NSE")
                {
                    if (strSeries == "SM")
                        txtDiscQty.Value = "";
                    else
                        txtDiscQty.Value = strOriginalQty;
                }
                else if (strInst == "COMDTY")
                {
                    txtDiscQty.Value = "";
                }
                else
                {
                    txtDiscQty.Value = strOriginalQty;
                }

                // Series "SM" selects the third order type and validity item 1; other series
                // select RL.
                if (strSeries == "SM")
                {
                    rblOrdType.SelectedIndex = 2;
                    selVal.Items[1].Selected = true;
                }
                else
                {
                    rblOrdType.SelectedIndex = 0;
                }
                // Page 6 selects product index 1 and leaves validity open; page 5 keeps the
                // position's product and locks validity.
                if (intFromPageNo == 6)
                {
                    selProdType.SelectedIndex = 1;
                }
                else
                {
                    selProdType.SelectedValue = strProdType;
                    selVal.Disabled = true;
                }
                selProdType.Enabled = true;
                txtTrigPrice.Disabled = true;
                txtDays.Disabled = true;

                selProdType.Attributes.Add("class", "txBxDis");
                txtTrigPrice.Attributes.Add("class", "txBxDis");
                txtDays.Attributes.Add("class", "txBxDis");
            }
            else if (intFromPageNo == 3)
            {

                // Modifying an SL order selects SL. The stop-loss configuration flag is read again
                // here: "OFF" locks the order type for the listed exchange and "ON" unlocks it.
                if (strOrderType == "SL" || strOrderType == "SL MKT")
                {
                    if (bTabletDevice)
                    {
                        selOrdType.SelectedIndex = 1;
                    }
                    rblOrdType.SelectedIndex = 1;

                    // Get current value of the stop loss enhancement flag
                    
                    strStopLossEnhancenent = ConfigManager.STOPLOSS_ENHANCEMENT_FLAG;

                    hidStopLossFlag.Value = strStopLossEnhancenent;


                    if (hidStopLossFlag.Value == "OFF" && strExch == "BSE")
                    {
                        rblOrdType.Enabled = false;
                        selOrdType.Disabled = true;
                    }
                    if (hidStopLossFlag.Value == "ON" && strExch == "BSE")
                    {
                        rblOrdType.Enabled = true;
                        selOrdType.Disabled = false;
                    }
                    // SL orders on this exchange cannot carry a disclosed quantity.
                    if (txtExch.Value == "NSE" || selEx.Items[selEx.SelectedIndex].Text == "NSE")
                    {
                        txtDiscQty.Disabled = true;
                    }
                }
                else
                {
                    // For non-SL orders on the listed exchanges the order type cannot be changed
                    // while modifying.
                    if (strExch == "MCX" || strExch == "DGCX" || strExch == "UCX"
                        || strExch == "BFX" || strExch == "BSE" || strExch == "NCDEX" || strExch == "MSE" || strExch == "NSEL")
                    {
                        rblOrdType.Enabled = false;
                    }
                    if (txtExch.Value == "NSE" || selEx.Items[selEx.SelectedIndex].Text == "NSE")
                    {
                        txtDiscQty.Disabled = false;
                    }
                }
                // On tablets the order-type dropdown stays usable for the listed exchanges or for
                // SL orders, and is locked otherwise.
                if (bTabletDevice)
                {
                    if (strExch == "NSE" || strExch == "NCDEX" || strExch == "NSE CASH" || strExch == "NSE DERIVATIVES")
                    {
                        selOrdType.Disabled = false;
                    }
                    else if (strOrderType == "SL" || strOrderType == "SL MKT")
                    {
                        selOrdType.Disabled = false;
                    }
                    else
                    {
                        selOrdType.Disabled = true;
                    }
                }
                txtQty.Value = strOriginalQty;

                // "MKT" prices become "0"; other prices are converted with the segment and decimal
                // locator before being shown.
                if (strPrice == "MKT")
                {
                    strPrice = "0";
                }
                else
                {
                    strPrice = CommonMethods.ConvertToRe(strPrice, intMarketSegmentId, strDecLoc);
                }
                txtPrice.Text = strPrice;
                // The yield is derived from the converted price using the passed parameters.
                txtYield.Text = Convert.ToString(ComputeYield(Convert.ToDouble(strPrice.Trim()), MSXFIMYieldParameters));

                txtDiscQty.Value = strDisclosedQty;
                // Disclosed quantity is capped at the order quantity: 100 ordered with 150
                // disclosed shows 100. A zero disclosed value is not capped and is blanked below.
                if (Convert.ToDouble(strDisclosedQty) != 0 && Convert.ToDouble(strOriginalQty) < Convert.ToDouble(strDisclosedQty))
                {
                    txtDiscQty.Value = strOriginalQty;
                }

                if (strOrderType == "SL" || strOrderType == "SL MKT")
                {
                    txtTrigPrice.Disabled = false;
                }
                else
                {
                    txtTrigPrice.Disabled = true;
                }

                // RL orders and auction instruments show no trigger; other orders show the
                // converted trigger price.
                if (strOrderType == "RL" || strOrderType.Trim() == "RL MKT")
                {
                    txtTrigPrice.Value = "";
                }
                else if (strInst == "AUCBI" || strInst == "AUCSO" || strInst == "AUCTBI" || strInst == "AUCTSO")
                {
                    txtTrigPrice.Value = "";
                }
                else
                {
                    txtTrigPrice.Value = CommonMethods.ConvertToRe(strTriggerPrice, intMarketSegmentId, strDecLoc);
                }

                // Zero values are shown as empty boxes.
                if (txtDiscQty.Value == "0")
                {
                    txtDiscQty.Value = "";
                }

                if (txtTrigPrice.Value == "0")
                {
                    txtTrigPrice.Value = "";
                }

                // Writes "990=3|28=<gateway no>|254=<time>|18=<exchange no>|383=<AMO id>" with no
                // trailing pipe; SetVariablesFromHidden maps each tag back to its field.
                string strFromApplication = "990" + "=" + intFromPageNo + "|";

                strFromApplication = strFromApplication + "28" + "=" + strGatewayOrderNo + "|";

                strFromApplication = strFromApplication + "254" + "=" + strOrderTime + "|";

                strFromApplication = strFromApplication + "18" + "=" + strExchangeOrderNo + "|";

                strFromApplication = strFromApplication + "383" + "=" + strAMOId;

                hidDetails.Value = strFromApplication;

                // Validity is matched by text because the validity list uses its text as the
                // value.
                for (int intLoop = 0; intLoop < selVal.Items.Count; intLoop++)
                {
                    if (strValidity == selVal.Items[intLoop].Text)
                    {
                        selVal.Items[intLoop].Selected = true;
                        break;
                    }
                }
                // Days are shown only for GTD validity.
                if (strValidity == "GTD")
                {
                    txtDays.Value = strDays;
                }
                // Selects the product by text. When the first item does not match, the AMO checks
                // run at once, so an AMO product text relabels the currently selected item with
                // the non-AMO text and value "M" or "D" and ends the loop.
                for (int intLoop = 0; intLoop < selProdType.Items.Count; intLoop++)
                {
                    if (strProdType == selProdType.Items[intLoop].Text)
                    {
                        selProdType.Items[intLoop].Selected = true;
                        break;
                    }
                    else if (strProdType == FT.Constant.Constants.C_S_PRODUCTTYPE_AMO_MARGIN_TEXT.Trim())
                    {
                        selProdType.Items[selProdType.SelectedIndex].Text = FT.Constant.Constants.C_S_PRODUCTTYPE_MARGIN_TEXT;
                        selProdType.Items[selProdType.SelectedIndex].Value = "M";
                        break;
                    }
                    else if (strProdType == FT.Constant.Constants.C_S_PRODUCTTYPE_AMO_DELIVERY_TEXT.Trim())
                    {
                        selProdType.Items[selProdType.SelectedIndex].Text = FT.Constant.Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT;
                        selProdType.Items[selProdType.SelectedIndex].Value = "D";
                        break;
                    }
                    else if (strProdType == FT.Constant.Constants.C_S_PRODUCTTYPE_AMO_INTRADAY_TEXT.Trim())
                    {
                        selProdType.Items[selProdType.SelectedIndex].Text = FT.Constant.Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT;
                        selProdType.Items[selProdType.SelectedIndex].Value = "M";
                        break;
                    }
                    else if (strProdType == FT.Constant.Constants.C_S_PRODUCTTYPE_AMO_CARRYFORWARD_TEXT.Trim())
                    {
                        selProdType.Items[selProdType.SelectedIndex].Text = FT.Constant.Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT;
                        selProdType.Items[selProdType.SelectedIndex].Value = "D";
                        break;
                    }
                }

                // The product type is fixed for modification.
                selProdType.Enabled = false;
                selProdType.Attributes.Add("class", "txBxDis");

                OrderBookFlagPage = intFromPageNo;

                // Margin-plus modification on mobile or tablet re-reads the disclaimers, locks
                // quantity, disclosed quantity and validity, and keeps RL orders fixed to RL
                // before fetching bands.
                if (bMobileDevice || bTabletDevice)
                {
                    if (selProdType.SelectedValue == "MP")

                    {
                        strMarginPlusBuyDislaimer = MsgManager.GetMsgCodeValue("OE103");
                        strMarginPlusSellDislaimer = MsgManager.GetMsgCodeValue("OE104");
                        hidMarginplusBuyDisclaimer.Value = strMarginPlusBuyDislaimer;
                        hidMarginplusSellDisclaimer.Value = strMarginPlusSellDislaimer;
                        imgMP.Attributes.Add("Style", "display:inline");
                        if (txtOrdSide.Value == "BUY" || rblBS.SelectedIndex == 0 || selOrder.SelectedIndex == 0 || chkBS.Checked == false)
                        {
                            if (hidMarginplusBuyDisclaimer.Value.Length != 0)
                            {
                                imgMP.ToolTip = hidMarginplusBuyDisclaimer.Value;
                            }
                            else
                            {
                                imgMP.Attributes.Add("Style", "display:none");
                            }
                        }
                        else if (hidMarginplusSellDisclaimer.Value.Length != 0)
                            imgMP.ToolTip = hidMarginplusSellDisclaimer.Value;
                        else
                            imgMP.Attributes.Add("Style", "display:none");
                        
                        txtQty.Disabled = true;
                        txtDiscQty.Disabled = true;
                        selVal.Disabled = true;
                        rblOrdType.Enabled = true;
                        txtTrigPrice.Disabled = false;

                        txtPrice.Focus();
                        if (strOrderType == "RL" || strOrderType == "RL MKT")
                        {
                            rblOrdType.SelectedIndex = 0;
                            rblOrdType.Enabled = false;
                        }
                        else
                        {
                            rblOrdType.Enabled = true;
                        }
                        string strInstName = cboInstName.Items[cboInstName.SelectedIndex].Text;
                        string strSym = txtSymbol.Text.ToUpper().Trim();
                        string strExp = txtExpDate.Value.ToUpper().Trim();
                        string strStk = txtStrPrice.Value.ToUpper().Trim();
                        string strTok = hidToken.Value;
                        string strOption = txtOptType.Value.ToUpper().Trim();
                        string strSeri = txtSeries.Value.ToUpper().Trim();
                        string strMrkID = CommonMethods.GetMarketSegmentID(selEx.Items[selEx.SelectedIndex].Text, cboInstName.Items[cboInstName.SelectedIndex].Text);
                        string strDecLoc1 = hidDCLoc.Value;
                        OrderEntry objMPOrderEntry = new OrderEntry();
                        string margindata = objMPOrderEntry.FetchMarginPlusParams(strTok, strMrkID, strInstName, strSym, strSeri, strExp, strStk, strOption, objUser.UserInfo.OMConString, objUser.UserInfo.OFConString, strDecLoc1, "MP", true, "", false);
                        MarginPlusDataRetrieved(margindata);
                    }
                    else
                    {
                        FTWebLiteralLTP.Text = "";
                        FTWebLiteralLPR.Text = "";
                        FTWebLiteralTPR.Text = "";
                        imgMP.Attributes.Add("Style", "display:none");
                    }

                    // For segment IDs "2", "13" and "38" the cover-order box reflects strCOL ("ON"
                    // checks it) and is disabled in both cases.
                    string strNSEMarketSegmentID = CommonMethods.GetMarketSegmentID(selEx.Items[selEx.SelectedIndex].Text, cboInstName.Items[cboInstName.SelectedIndex].Text);

                    if (strNSEMarketSegmentID == "2" || strNSEMarketSegmentID == "13" || strNSEMarketSegmentID == "38")
                    {
                        if (strCOL == "ON")
                        {
                            chkCOL.Checked = true;
                            chkCOL.Disabled = true;
                        }
                        else
                        {
                            chkCOL.Checked = false;
                            chkCOL.Disabled = true;
                        }
                    }
                }
            }

            // Modify keeps the order's own participant ID, except on the exchange that uses
            // captions; other flows take the value from the user profile.
            if (intFromPageNo == 3)
            {
                if (strExch == "BSE")
                {
                    txtPartCode.Value = GetPartTypeCaption(objUser.BSEPartType.ToString().Trim());
                }
                else
                {
                    txtPartCode.Value = strParticipantID.Trim();
                }
            }
            else
            {
                if (strExch == "NSE")
                {
                    if (strInst == "EQUITIES")
                        txtPartCode.Value = objUser.NSEEQParticipantID.ToString().Trim();
                    else
                        txtPartCode.Value = objUser.NSEDERVParticipantID.ToString().Trim();
                }
                else if (strExch == "BSE")
                {
                    txtPartCode.Value = GetPartTypeCaption(objUser.BSEPartType.ToString().Trim());
                }
                else
                {
                    txtPartCode.Value = "";
                }
            }

            // On the modify path strPrice already holds the converted price; on other paths it is
            // the price passed in, and blank becomes "0".
            if (strPrice.Trim().Length == 0)
            {
                strPrice = "0";
            }
            txtPrice.Text = strPrice;
            txtPartCode.Disabled = true;
            txtQty.Focus();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "PopulateOrderEntry", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Function is used to set the public variable from the hidden details.
    /// </summary>
    public void SetVariablesFromHidden()
    {
        // Parses hidDetails, written by PopulateOrderEntry, as "key=value|" pairs and copies the
        // known tags into the order-number, page and net-quantity fields. Example:
        // "990=3|28=G1|254=T1|18=E1|383=A1" sets _FromPageNo "3" and the four order fields.
        // Missing tags leave their fields unchanged.
        Hashtable htValues = new Hashtable();
        string[] strTempArray = null;

        try
        {
            string strHidDetails = hidDetails.Value.Trim();
            if (strHidDetails.Length != 0)
            {
                string[] parts = strHidDetails.Split(Convert.ToChar("|"));
                foreach (string strPart in parts)
                {
                    strTempArray = strPart.Split("=".ToCharArray());
                    // Empty pieces from a trailing pipe are skipped. A repeated key makes
                    // Hashtable.Add throw, and a piece without '=' has no index 1; either way the
                    // catch runs before any field is assigned.
                    if (strTempArray[0].Trim().Length != 0)
                    {
                        htValues.Add(strTempArray[0], strTempArray[1]);
                    }
                }

                if (htValues.ContainsKey("28"))
                {
                    _GatewayOrderNo = htValues["28"].ToString();
                }

                if (htValues.ContainsKey("254"))
                {
                    _OrderTime = htValues["254"].ToString();
                }

                if (htValues.ContainsKey("18"))
                {
                    _ExchnageOrderNo = htValues["18"].ToString();
                }

                if (htValues.ContainsKey("383"))
                {
                    _AMOId = htValues["383"].ToString();
                }

                if (htValues.ContainsKey("990"))
                {
                    _FromPageNo = htValues["990"].ToString();
                }

                if (htValues.ContainsKey("12"))
                {
                    _NetQty = htValues["12"].ToString();
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "SetVariablesFromHidden", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        finally
        {
            htValues = null;
        }

    }

    /// <summary>
    /// Function is used to get the PartType caption on the basis of the retrived value.
    /// </summary>
    public string GetPartTypeCaption(string strPartType)
    {
        // Maps participant type codes to captions: "66" becomes "BANK" and "78" becomes "NRI".
        // "32" and any unknown code give an empty caption.
        string strPartCaption = "";

        try
        {
            if (strPartType == "32")
            {
                strPartCaption = "";
            }
            else if (strPartType == "66")
            {
                strPartCaption = "BANK";
            }
            else if (strPartType == "68")
            {
                strPartCaption = "DFI";
            }
            else if (strPartType == "77")
            {
                strPartCaption = "MF";
            }
            else if (strPartType == "70")
            {
                strPartCaption = "FII";
            }
            else if (strPartType == "73")
            {
                strPartCaption = "INS";
            }
            else if (strPartType == "78")
            {
                strPartCaption = "NRI";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "GetPartTypeCaption", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        return strPartCaption;
    }

    /// <summary>
    /// Function is used to get the PartType value on the basis of the caption.
    /// </summary>
    public string GetPartTypeValue(string strPartType)
    {
        // Inverse of GetPartTypeCaption: an empty caption becomes "32" and "BANK" becomes "66".
        // Unknown captions give an empty string, so a value typed outside this list is sent blank.
        string strPartValue = "";

        try
        {
            if (strPartType == "")
            {
                strPartValue = "32";
            }
            else if (strPartType == "BANK")
            {
                strPartValue = "66";
            }
            else if (strPartType == "DFI")
            {
                strPartValue = "68";
            }
            else if (strPartType == "MF")
            {
                strPartValue = "77";
            }
            else if (strPartType == "FII")
            {
                strPartValue = "70";
            }
            else if (strPartType == "INS")
            {
                strPartValue = "73";
            }
            else if (strPartType == "NRI")
            {
                strPartValue = "78";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "GetPartTypeValue", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

        return strPartValue;
    }   

    protected void rblOrdType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 1 is SL: it enables the trigger box, while any other type disables it and clears
        // its value.
        if (rblOrdType.SelectedIndex == 1)
        {
            txtTrigPrice.Disabled = false;
        }
        else
        {
            txtTrigPrice.Disabled = true;
            txtTrigPrice.Value = string.Empty;
        }

        if (rblOrdType.SelectedIndex == 1)
        {
            // SL on the two listed exchanges clears and locks disclosed quantity.
            if (txtExch.Value == "NSE" || selEx.Items[selEx.SelectedIndex].Text == "NSE" || txtExch.Value == "NSECDS" || selEx.Items[selEx.SelectedIndex].Text == "NSECDS")
            {
                txtDiscQty.Value = "";
                txtDiscQty.Disabled = true;
            }
        }
        else
        {
            // For non-SL on the first exchange, disclosed quantity stays locked unless either the
            // text box or the dropdown shows an equity instrument; other exchanges unlock it.
            if (txtExch.Value == "NSE" || selEx.Items[selEx.SelectedIndex].Text == "NSE")
            {
                if (txtInst.Value != "EQUITIES" && cboInstName.Items[cboInstName.SelectedIndex].Text != "EQUITIES")
                    txtDiscQty.Disabled = true;
                else
                    txtDiscQty.Disabled = false;
            }
            else
            {
                txtDiscQty.Disabled = false;
            }
        }
    }
    #endregion

    /// <summary>
    /// Shows or hides the whole order-entry block through its inline display style.
    /// </summary>
    public void ShowHideOrderEntry(bool isVisible)
    {
        if (isVisible)
        {
            divMOE.Style.Add("display", "block");
        }
        else
        {
            divMOE.Style.Add("display", "none");
        }
    }

    protected void selProdType_SelectedIndexChnage(object sender, EventArgs e)
    {

        // Runs only on mobile or tablet and returns at once when the product list is locked, as in
        // modify and square-off flows. Margin-plus forces SL, resolves the scrip when no token is
        // known, then fetches the parameters and recomputes the bands; any other product restores
        // normal order types.
        if (bMobileDevice || bTabletDevice)
        {
            if (selProdType.Enabled == false)
            {
                return;
            }
          
            if (selProdType.SelectedValue == "MP")
            {

                imgMP.Attributes.Add("Style", "display:inline");
                if (txtOrdSide.Value == "BUY" || rblBS.SelectedValue == "1" || selOrder.SelectedIndex == 0 || chkBS.Checked == false)
                {
                    if (strMarginPlusBuyDislaimer.Length != 0)
                    {
                        imgMP.ToolTip = hidMarginplusBuyDisclaimer.Value;
                    }
                    else
                    {
                        imgMP.Attributes.Add("Style", "display:none");
                    }
                }
                else if (strMarginPlusSellDislaimer.Length != 0)
                    imgMP.ToolTip = hidMarginplusSellDisclaimer.Value;
                else
                    imgMP.Attributes.Add("Style", "display:none");

                rblOrdType.SelectedIndex = 1;
                rblOrdType.Enabled = false;
                txtTrigPrice.Disabled = false;
                txtPrice.Focus();
                string strInstName = cboInstName.Items[cboInstName.SelectedIndex].Text;
                string strMrkID = CommonMethods.GetMarketSegmentID(selEx.Items[selEx.SelectedIndex].Text, cboInstName.Items[cboInstName.SelectedIndex].Text);
                string strTok = "";
                string strSym = txtSymbol.Text.ToUpper().Trim();
                string strExp = txtExpDate.Value.ToUpper().Trim();
                string strStk = txtStrPrice.Value.ToUpper().Trim();
                string strOption = txtOptType.Value.ToUpper().Trim();
                string strSeri = txtSeries.Value.ToUpper().Trim();
                string strDecLoc1;
                string strMessage = "";

                if (hidToken.Value == "")
                {
                    // Page 8 makes formOrderString treat a later blank margin-plus price like page
                    // 1, and manual "1" makes the lookup string send the typed price unchanged.
                    OrderBookFlagPage = 8;

                    OrderEntry objOrderEntry = new OrderEntry();

                    manual = "1";
                    string symbolLookUpResponse = objOrderEntry.ProcessSymbolLookUpRequest(this.formOrderString(), FT.SessionManager.GetLoggedinUser);
                    char[] cSplitChar = { '|' };
                    string[] symbolLookUpResponseParts = symbolLookUpResponse.Split(cSplitChar);

                    if (symbolLookUpResponseParts[0] == "1")
                    {
                        strMessage = symbolLookUpResponseParts[1];
                    }
                    else
                    {
                        // The result is not checked; when the lookup fails, hidToken stays empty
                        // and the fetch below runs with an empty token.
                        PopulateOrderEntry(symbolLookUpResponseParts[1]);
                        
                    }
                }

                // Read after the lookup so a token and decimal locator resolved above are used.
                strTok = hidToken.Value;
                strDecLoc1 = hidDCLoc.Value;
                OrderEntry objMPOrderEntry = new OrderEntry();
                string margindata = objMPOrderEntry.FetchMarginPlusParams(strTok, strMrkID, strInstName, strSym, strSeri, strExp, strStk, strOption, objUser.UserInfo.OMConString, objUser.UserInfo.OFConString, strDecLoc1, "MP", true, "", false);
                MarginPlusDataRetrieved(margindata);
            }
            else
            {
                FTWebLiteralLTP.Text = "";
                FTWebLiteralLPR.Text = "";
                FTWebLiteralTPR.Text = "";
                // RL is reselected only when margin-plus had locked the order type; otherwise the
                // current choice is kept.
                if (rblOrdType.Enabled == false)
                {
                    rblOrdType.SelectedIndex = 0;
                    rblOrdType.Enabled = true;
                    if (rblOrdType.Items.Count == 3)
                    {
                        rblOrdType.Items[2].Enabled = false;
                    }
                }
                else
                {
                    rblOrdType.Enabled = true;
                }
                imgMP.Attributes.Add("Style", "display:none");
                lblErrMsgMP.Visible = false;
            }
            // Commodity rules are applied again after the product change.
            EnableDisableForComdtyFlds(cboInstName.Items[cboInstName.SelectedIndex].Text);
        }
    }

    /// <summary>
    /// Acts only for "COMDTY": hides strike, option, protection and cover order, locks expiry,
    /// order type, disclosed quantity, trigger, validity and days. It never undoes these changes,
    /// and any error is ignored.
    /// </summary>
    private void EnableDisableForComdtyFlds(string strInstrument)
    {
        try
        {
            if (strInstrument == "COMDTY")
            {
                divStkPrice.Style.Add("display", "none");
                divOptType.Style.Add("display", "none");
                divProt.Style.Add("display", "none");
                divCOL.Style.Add("display", "none");

                string classToApply = String.Empty;
                if (!bTabletDevice)
                    classToApply = "txBxDis";
                else
                    classToApply = "txtDis w100";

                txtExpDate.Attributes.Add("readonly", "readonly");
                txtExpDate.Attributes.Add("class", classToApply);
                rblOrdType.Enabled = false;
                txtDiscQty.Attributes.Add("readonly", "readonly");
                txtDiscQty.Attributes.Add("class", classToApply);
                txtTrigPrice.Attributes.Add("readonly", "readonly");
                txtTrigPrice.Attributes.Add("class", classToApply);
                selVal.Disabled = true;
                selVal.Attributes.Add("class", classToApply);
                txtDays.Attributes.Add("readonly", "readonly");
                txtDays.Attributes.Add("class", classToApply);
            }
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Parses the pipe-delimited margin-plus reply. Status "1" gives high, low, decimal locator,
    /// the two percentages, DPR flag, DPR range, LTP, close, tick, base, expiry and strike at
    /// indexes 1 to 13; any other status shows part 1 as the message. From these it derives the
    /// actual band, decides whether the side is allowed, computes and rounds the limit and trigger
    /// ranges, stores them in ViewState and shows them.
    /// </summary>
    private void MarginPlusDataRetrieved(string data)
    {
        try
        {
            if (data.Length > 0)
            {
                // Order type as displayed; RL hides the range text on the modify page.
                string strRblOrdType = bTabletDevice ? selOrdType.Items[selOrdType.SelectedIndex].Text : rblOrdType.SelectedItem.Text;

                string[] strMPdataArray;
                char[] cSplitChar = { '|' };
                strMPdataArray = data.Split(cSplitChar);
                if (strMPdataArray.Length > 0)
                {
                    if (strMPdataArray[0] == "1")
                    {
                        // An empty LTP shows "LTP Not Set". Fewer than 14 parts throw on a later
                        // index, and the catch logs it.
                        if (strMPdataArray[8] != "")
                        {
                            strCount = strMPdataArray[0];
                            HighPr = Convert.ToDouble(strMPdataArray[1]);
                            ViewState["HighPr"] = HighPr;
                            LowPr = Convert.ToDouble(strMPdataArray[2]);
                            ViewState["LowPr"] = LowPr;
                            DecLoc = strMPdataArray[3];
                            ViewState["DecLoc"] = DecLoc;
                            MPLimitTrigPerc = Convert.ToDouble(strMPdataArray[4]);
                            ViewState["MPLimitTrigPerc"] = MPLimitTrigPerc;
                            MPTrigLimitPerc = Convert.ToDouble(strMPdataArray[5]);
                            ViewState["MPTrigLimitPerc"] = MPTrigLimitPerc;
                            DPRFlag = strMPdataArray[6];
                            ViewState["DPRFlag"] = DPRFlag;
                            DPRRange = Convert.ToDouble(strMPdataArray[7]);
                            ViewState["DPRRange"] = DPRRange;
                            MPLTP = Convert.ToDouble(strMPdataArray[8]);
                            ViewState["MPLTP"] = MPLTP;
                            Closeprice = Convert.ToDouble(strMPdataArray[9]);
                            ViewState["Closeprice"] = Closeprice;
                            PriceTick = Convert.ToDouble(strMPdataArray[10]);
                            ViewState["PriceTick"] = PriceTick;
                            BasePrice = Convert.ToDouble(strMPdataArray[11]);
                            ViewState["BasePrice"] = BasePrice;
                            // Blank expiry and strike are stored as "-1", which formOrderString
                            // sends as EXPIRYVALUE and STRIKEVALUE.
                            if (strMPdataArray[12] != "")
                            {
                                ExpiryValue = strMPdataArray[12];
                            }
                            else
                            {
                                ExpiryValue = "-1";
                            }
                            ViewState["ExpiryValue"] = ExpiryValue;
                            if (strMPdataArray[13] != "")
                            {
                                StrikeValue = strMPdataArray[13];
                            }
                            else
                            {
                                StrikeValue = "-1";
                            }
                            ViewState["StrikeValue"] = StrikeValue;


                            string decloc;
                            decloc = DecLoc;
                            // A blank decimal locator is treated as "100"; "10000" switches the
                            // display format to four decimals and any other value uses two.
                            if (DecLoc.Trim() == "")
                            {
                                decloc = "100";
                            }
                            string strPriceFormat;
                            if (decloc.Trim() == "10000")
                            {
                                strPriceFormat = "0.0000";
                            }
                            else
                            {
                                strPriceFormat = "0.00";
                            }

                            double Refprice = 0;
                            // An LTP of "0" shows the NA placeholders below. Otherwise the DPR
                            // flag picks the reference: "0" close, "2" base, "1" LTP; any other
                            // flag leaves the reference at 0, which collapses the band to 0.
                            if (strMPdataArray[8] != "" && strMPdataArray[8] != "0")
                            {
                                if (DPRFlag == "0")
                                    Refprice = Closeprice;
                                if (DPRFlag == "2")
                                    Refprice = BasePrice;
                                if (DPRFlag == "1")
                                    Refprice = MPLTP;


                                // Example: reference 200 and DPRRange 0.1 give a virtual band of
                                // 180 to 220; a fetched high of 215 lowers the actual high, and a
                                // low of 0 keeps the actual low at 180.
                                virtualHighPrice = Refprice + Refprice * DPRRange;
                                virtualLowPrice = Refprice - Refprice * DPRRange;

                                string strtrigprice = txtTrigPrice.Value.Trim();
                                string strprice = txtPrice.Text.Trim();

                                if (HighPr != 0)
                                    ActualHighPrice = Math.Min(HighPr, virtualHighPrice);
                                else
                                    ActualHighPrice = virtualHighPrice;

                                if (LowPr != 0)
                                    ActualLowPrice = Math.Max(LowPr, virtualLowPrice);
                                else
                                    ActualLowPrice = virtualLowPrice;
                                ViewState["ActualHighPrice"] = ActualHighPrice;
                                ViewState["ActualLowPrice"] = ActualLowPrice;
                                Boolean IsLtpNotSet = false;
                                
                                // Buy test, worked: LTP 200 with MPTrigLimitPerc 0.05 gives 190,
                                // so an actual low of 180 allows the order, while an actual high
                                // below 200 refuses it.
                                if (txtOrdSide.Value == "BUY" || rblBS.SelectedValue == "1" || selOrder.SelectedIndex == 0 || chkBS.Checked == false)
                                {
                                    if (MPLTP > ActualHighPrice || ActualLowPrice > MPLTP - MPLTP * MPTrigLimitPerc)
                                    {
                                        IsLtpNotSet = true;
                                    }
                                    if (IsLtpNotSet)
                                    {

                                        FTWebLiteralLTP.Text = "";
                                        FTWebLiteralLPR.Text = "";
                                        FTWebLiteralTPR.Text = "";
                                        lblErrMsgMP.Visible = true;
                                        lblErrMsgMP.Text = "MarginPlus order not allowed for this scrip";
                                    }
                                    else
                                    {


                                        // On the modify page the buy branch uses the sell-side
                                        // trigger calculation, and the sell branch below uses the
                                        // buy-side one.
                                        if (_FromPageNo == "3")
                                        {
                                            ComputeSellSideTrigPrFirst(strtrigprice);
                                            TriggerPriceFlag = "1";
                                            ViewState["TriggerPriceFlag"] = TriggerPriceFlag;
                                        }
                                        else if (_FromPageNo == "5")
                                        {
                                            ComputeBuySideLimitPrFirst(strprice);
                                            LimitPriceFlag = "1";
                                            ViewState["LimitPriceFlag"] = LimitPriceFlag;
                                        }
                                        else
                                        {
                                            // && binds tighter than ||. Both boxes blank, or
                                            // TriggerPriceFlag "1", computes from the trigger;
                                            // otherwise the limit branch runs. LimitPriceFlag
                                            // starts as "1" and is only ever set to "1" here, so
                                            // that branch runs whenever the first does not.
                                            if (strprice == "" && strtrigprice == "" || TriggerPriceFlag == "1")
                                            {

                                                ComputeBuySideTrigPrFirst(strtrigprice);
                                                TriggerPriceFlag = "1";
                                                ViewState["TriggerPriceFlag"] = TriggerPriceFlag;
                                            }
                                            else if (strprice != "" && strtrigprice == "" || LimitPriceFlag == "1")
                                            {
                                                ComputeBuySideLimitPrFirst(strprice);
                                                LimitPriceFlag = "1";
                                                ViewState["LimitPriceFlag"] = LimitPriceFlag;

                                            }

                                        }
                                        // Bands are rounded inward to the tick: with tick 0.05 a
                                        // high of 101.23 becomes 101.20 and a low of 98.71 becomes
                                        // 98.75.
                                        MPLimitPriceHighRange = RoundDown(MPLimitPriceHighRange, PriceTick);
                                        MPLimitPriceLowRange = RoundUp(MPLimitPriceLowRange, PriceTick);
                                        MPTriggerPriceHighRange = RoundDown(MPTriggerPriceHighRange, PriceTick);
                                        MPTriggerPriceLowRange = RoundUp(MPTriggerPriceLowRange, PriceTick);


                                        // Stored as formatted strings; SubmitOrder converts them
                                        // back for its range checks.
                                        string MPLimitPriceHigh = MPLimitPriceHighRange.ToString(strPriceFormat);
                                        string MPLimitPriceLow = MPLimitPriceLowRange.ToString(strPriceFormat);
                                        string MPTriggerPriceHigh = MPTriggerPriceHighRange.ToString(strPriceFormat);
                                        string MPTriggerPriceLow = MPTriggerPriceLowRange.ToString(strPriceFormat);
                                        ViewState["MPLimitPriceHighRange"] = MPLimitPriceHigh;
                                        ViewState["MPLimitPriceLowRange"] = MPLimitPriceLow;
                                        ViewState["MPTriggerPriceHighRange"] = MPTriggerPriceHigh;
                                        ViewState["MPTriggerPriceLowRange"] = MPTriggerPriceLow;


                                        // On the buy side an empty or inverted band (low at or
                                        // above high) refuses the order and clears the range
                                        // labels.
                                        if (Convert.ToDouble(MPLimitPriceLow) >= Convert.ToDouble(MPLimitPriceHigh) || Convert.ToDouble(MPTriggerPriceLow) >= Convert.ToDouble(MPTriggerPriceHigh))
                                        {
                                            lblErrMsgMP.Visible = true;
                                            lblErrMsgMP.Text = "Margin Plus order Not allowed for this LTP";
                                            FTWebLiteralLTP.Text = "";
                                            FTWebLiteralLPR.Text = "";
                                            FTWebLiteralTPR.Text = "";
                                        }
                                        else
                                        {
                                            // For RL the range text is cleared only on the modify
                                            // page; other pages keep whatever the labels showed
                                            // before.
                                            if (strRblOrdType == "RL")
                                            {
                                                if (_FromPageNo == "3")
                                                {
                                                    FTWebLiteralLTP.Text = "";
                                                    FTWebLiteralLPR.Text = "";
                                                    FTWebLiteralTPR.Text = "";
                                                }
                                            }
                                            else
                                            {
                                                // Non-RL orders show, for example, "(LTP:200)",
                                                // "LPR:180.00-196.00" and "TPR:196.00-200.00".
                                                string ltp = "LTP:" + Convert.ToString(MPLTP);
                                                string lpr = "LPR:" + MPLimitPriceLow + "-" + MPLimitPriceHigh;
                                                string tpr = "TPR:" + MPTriggerPriceLow + "-" + MPTriggerPriceHigh;
                                                FTWebLiteralLTP.Text = "(" + ltp + ")";
                                                FTWebLiteralLPR.Text = lpr;
                                                FTWebLiteralTPR.Text = tpr;
                                                lblErrMsgMP.Visible = false;
                                            }
                                        }
                                    }
                                }

                                // The sell test is a separate if; IsLtpNotSet is shared with the
                                // buy branch, so a true value from there carries into this check.
                                if (txtOrdSide.Value == "SELL" || rblBS.SelectedValue == "2" || selOrder.SelectedIndex == 1 || chkBS.Checked == true)
                                {
                                    if ((MPLTP < ActualLowPrice || ActualHighPrice < MPLTP + MPLTP * MPTrigLimitPerc))
                                    {
                                        IsLtpNotSet = true;
                                    }
                                    if (IsLtpNotSet)
                                    {
                                        lblErrMsgMP.Visible = true;
                                        lblErrMsgMP.Text = "MarginPlus Not Allowed";

                                    }
                                    else
                                    {
                                        if (_FromPageNo == "3")
                                        {
                                            ComputeBuySideTrigPrFirst(strtrigprice);
                                        }
                                        else if (_FromPageNo == "5")
                                        {
                                            ComputeSellSideLimitPrFirst(strprice);
                                            LimitPriceFlag = "1";
                                            ViewState["LimitPriceFlag"] = LimitPriceFlag;
                                        }
                                        else
                                        {
                                            if (strprice == "" && strtrigprice == "" || TriggerPriceFlag == "1")
                                            {
                                                ComputeSellSideTrigPrFirst(strtrigprice);
                                                TriggerPriceFlag = "1";
                                                ViewState["TriggerPriceFlag"] = TriggerPriceFlag;
                                            }
                                            else if (strprice != "" && strtrigprice == "" || LimitPriceFlag == "1")
                                            {
                                                ComputeSellSideLimitPrFirst(strprice);
                                                LimitPriceFlag = "1";
                                                ViewState["LimitPriceFlag"] = LimitPriceFlag;
                                            }
                                        }
                                        MPLimitPriceHighRange = RoundDown(MPLimitPriceHighRange, PriceTick);
                                        MPLimitPriceLowRange = RoundUp(MPLimitPriceLowRange, PriceTick);
                                        MPTriggerPriceHighRange = RoundDown(MPTriggerPriceHighRange, PriceTick);
                                        MPTriggerPriceLowRange = RoundUp(MPTriggerPriceLowRange, PriceTick);
                                        string MPLimitPriceHigh = MPLimitPriceHighRange.ToString(strPriceFormat);
                                        string MPLimitPriceLow = MPLimitPriceLowRange.ToString(strPriceFormat);

                                        string MPTriggerPriceHigh = MPTriggerPriceHighRange.ToString(strPriceFormat);
                                        string MPTriggerPriceLow = MPTriggerPriceLowRange.ToString(strPriceFormat);
                                        ViewState["MPLimitPriceHighRange"] = MPLimitPriceHigh;
                                        ViewState["MPLimitPriceLowRange"] = MPLimitPriceLow;
                                        ViewState["MPTriggerPriceHighRange"] = MPTriggerPriceHigh;
                                        ViewState["MPTriggerPriceLowRange"] = MPTriggerPriceLow;
                                        // The sell side refuses only a strictly inverted band, so
                                        // a band whose low equals its high is still accepted.
                                        if (Convert.ToDouble(MPLimitPriceLow) > Convert.ToDouble(MPLimitPriceHigh) || Convert.ToDouble(MPTriggerPriceLow) > Convert.ToDouble(MPTriggerPriceHigh))
                                        {
                                            lblErrMsgMP.Visible = true;
                                            lblErrMsgMP.Text = "Margin Plus order Not allowed for this LTP";
                                            FTWebLiteralLTP.Text = "";
                                            FTWebLiteralLPR.Text = "";
                                            FTWebLiteralTPR.Text = "";
                                        }
                                        else
                                        {
                                            if (strRblOrdType == "RL")
                                            {
                                                if (_FromPageNo == "3")
                                                {
                                                    FTWebLiteralLTP.Text = "";
                                                    FTWebLiteralLPR.Text = "";
                                                    FTWebLiteralTPR.Text = "";
                                                }
                                            }
                                            else
                                            {
                                                string ltp = "LTP:" + Convert.ToString(MPLTP);
                                                string lpr = "LPR:" + MPLimitPriceLow + "-" + MPLimitPriceHigh;
                                                string tpr = "TPR:" + MPTriggerPriceLow + "-" + MPTriggerPriceHigh;

                                                FTWebLiteralLTP.Text = "(" + ltp + ")";
                                                FTWebLiteralLPR.Text = lpr;
                                                FTWebLiteralTPR.Text = tpr;
                                                lblErrMsgMP.Visible = false;
                                                lblErrMsgMP.Text = "";
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A zero LTP shows NA ranges and no error, and leaves the
                                // ViewState bands as they were.
                                string ltp = "LTP:NA";
                                string lpr = "LPR:NA - NA";
                                string tpr = "TPR:NA-NA";
                                FTWebLiteralLTP.Text = "(" + ltp + ")";
                                FTWebLiteralLPR.Text = lpr;
                                FTWebLiteralTPR.Text = tpr;
                                lblErrMsgMP.Visible = false;
                                lblErrMsgMP.Text = "";
                            }
                        }
                        else
                        {
                            lblErrMsgMP.Visible = true;
                            lblErrMsgMP.Text = "LTP Not Set";
                        }
                    }
                    else
                    {
                        // A failed fetch shows its own message when part 1 has one, and a generic
                        // refusal otherwise.
                        if (strMPdataArray[1] != "")
                        {
                            lblErrMsgMP.Visible = true;
                            lblErrMsgMP.Text = strMPdataArray[1];
                        }
                        else
                        {
                            lblErrMsgMP.Visible = true;
                            FTWebLiteralLTP.Text = "";
                            FTWebLiteralLPR.Text = "";
                            FTWebLiteralTPR.Text = "";
                            lblErrMsgMP.Text = "MarginPlus order not allowed for this scrip";
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "MarginPlusDataRetrieved", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Divides by the tick, rounds the quotient to six places to absorb binary error, floors it and
    /// multiplies back: 100.15 / 0.05 = 2002.9999… rounds to 2003, so 100.15 stays 100.15. A zero
    /// tick gives infinity or NaN, not an exception.
    /// </summary>
    private double RoundDown(double dblPrice, double dblPriceTick)
    {
        return (Math.Floor(Math.Round(dblPrice / dblPriceTick, 6)) * dblPriceTick);
    }

    /// <summary>
    /// Ceiling counterpart of RoundDown: 98.71 / 0.05 = 1974.2 rounds up to 1975, giving 98.75.
    /// </summary>
    private double RoundUp(double dblPrice, double dblPriceTick)
    {
        return (Math.Ceiling(Math.Round(dblPrice / dblPriceTick, 6)) * dblPriceTick);
    }

    /// <summary>
    /// Buy side, trigger-first. Example with LTP 200, MPLimitTrigPerc 0.02, MPTrigLimitPerc 0.01,
    /// actual band 180 to 215: trigger range max(196, 182) = 196 to 200, limit low 180, and with no
    /// valid trigger a limit high of min(198, 196) = 196, clamped into the actual band. Errors are
    /// ignored and the fields keep their earlier values.
    /// </summary>
    private void ComputeBuySideTrigPrFirst(string strTriggerPrice)
    {
        try
        {
            MPTriggerPriceLowRange = RoundUp((Math.Max(((MPLTP - (MPLTP * MPLimitTrigPerc))), (ActualLowPrice + (MPLTP * MPTrigLimitPerc)))), PriceTick);
            MPTriggerPriceHighRange = RoundDown(MPLTP, PriceTick);

            MPLimitPriceLowRange = RoundUp(ActualLowPrice, PriceTick);

            double dblTriggerPrice = 0;
            if (strTriggerPrice != "")
            {
                dblTriggerPrice = Convert.ToDouble(strTriggerPrice);
            }
            else
            {
                dblTriggerPrice = double.NaN;
            }

            // A blank, zero or out-of-range trigger falls back to the LTP-based formula; a valid
            // trigger of 197 gives min(197 − 2, 196) = 195 as the limit high.
            if (double.IsNaN(dblTriggerPrice) || dblTriggerPrice == 0 || (dblTriggerPrice > MPTriggerPriceHighRange | dblTriggerPrice < MPTriggerPriceLowRange))
            {
                double dblMPLimitPriceHighRange = (System.Math.Min(((MPLTP - (MPLTP * MPTrigLimitPerc))), ((MPLTP - (MPLTP * MPLimitTrigPerc)))));

                MPLimitPriceHighRange = Math.Max((Math.Min(dblMPLimitPriceHighRange, ActualHighPrice)), ActualLowPrice);

            }
            else
            {
                double dblMPLimitPriceHighRange = (Math.Min(((dblTriggerPrice) - (MPLTP * MPTrigLimitPerc)), (MPLTP - (MPLTP * MPLimitTrigPerc))));

                MPLimitPriceHighRange =
                Math.Max((Math.Min(dblMPLimitPriceHighRange, ActualHighPrice)), ActualLowPrice);
            }
            MPLimitPriceHighRange = RoundDown(MPLimitPriceHighRange, PriceTick);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Sell side, trigger-first. With the same example numbers the trigger range is 200 to min(204,
    /// 211) = 204; a blank or out-of-range trigger is replaced by LTP, giving a limit low of
    /// max(202, 204) = 204 clamped into 180–215 and rounded up, and a limit high equal to the
    /// actual high, 215.
    /// </summary>
    public void ComputeSellSideTrigPrFirst(string strTriggerPrice)
    {
        try
        {
            MPTriggerPriceLowRange = RoundUp(MPLTP, PriceTick);
            MPTriggerPriceHighRange = Math.Min(MPLTP + (MPLTP * MPLimitTrigPerc), ActualHighPrice - (MPLTP * MPLimitTrigPerc));
            MPTriggerPriceHighRange = RoundDown(MPTriggerPriceHighRange, PriceTick);

            double dblTriggerPricetemp = 0;
            double dblTriggerOrgValue = 0;

            if (strTriggerPrice != "")
            {
                dblTriggerOrgValue = Convert.ToDouble(strTriggerPrice);
            }
            else
            {
                dblTriggerOrgValue = double.NaN;
            }

            if (double.IsNaN(dblTriggerOrgValue) || dblTriggerOrgValue == 0 || (dblTriggerOrgValue > MPTriggerPriceHighRange || dblTriggerOrgValue < MPTriggerPriceLowRange))
            {
                dblTriggerPricetemp = MPLTP;
            }
            else
            {
                dblTriggerPricetemp = dblTriggerOrgValue;
            }
            MPLimitPriceLowRange = dblTriggerOrgValue;
            double dblMPLimitPrice =
                Math.Max((dblTriggerPricetemp + (MPLTP * MPTrigLimitPerc)), (MPLTP + (MPLTP * MPLimitTrigPerc)));
            MPLimitPriceLowRange = Math.Min(Math.Max(dblMPLimitPrice, ActualLowPrice), ActualHighPrice);
            MPLimitPriceLowRange = RoundUp(MPLimitPriceLowRange, PriceTick);

            MPLimitPriceHighRange = RoundDown(ActualHighPrice, PriceTick);
        }
        catch (Exception)
        {
        }

    }

    /// <summary>
    /// Buy side, limit-first. With the same numbers the limit range is 180 to max(min(198, 196,
    /// 215), 180) = 196; a typed limit inside it, such as 190, gives a trigger low of max(192, 196)
    /// = 196, otherwise the actual low is used, and the trigger high is LTP, 200.
    /// </summary>
    public void ComputeBuySideLimitPrFirst(string strLimitPrice)
    {
        try
        {
            // The low bound reads ActualLowPrice from ViewState, which MarginPlusDataRetrieved
            // writes just before calling this method.
            MPLimitPriceLowRange = RoundUp(Convert.ToDouble(ViewState["ActualLowPrice"]), PriceTick);

            double dblMPLimitPrice = Math.Min(((MPLTP - (MPLTP * MPTrigLimitPerc))), ((MPLTP - (MPLTP * MPLimitTrigPerc))));
            double dblMPLimitPriceHighRange = Math.Min(dblMPLimitPrice, ActualHighPrice);

            MPLimitPriceHighRange = RoundDown(Math.Max(dblMPLimitPriceHighRange, ActualLowPrice), PriceTick);

            double dblMPLimitPricetemp;
            double dblLimitOrgValue = 0;
            if (strLimitPrice != "")
            {
                dblLimitOrgValue = Convert.ToDouble(strLimitPrice);
            }
            else
            {
                dblLimitOrgValue = Double.NaN;
            }

            if (double.IsNaN(dblLimitOrgValue) || dblLimitOrgValue == 0 || (dblLimitOrgValue > MPLimitPriceHighRange || dblLimitOrgValue < MPLimitPriceLowRange))
            {
                dblMPLimitPricetemp = ActualLowPrice;
            }
            else
            {
                dblMPLimitPricetemp = dblLimitOrgValue;
            }

            MPTriggerPriceLowRange = RoundUp(Math.Max(
                   (dblMPLimitPricetemp + (MPLTP * MPTrigLimitPerc)), (MPLTP - (MPLTP * MPLimitTrigPerc))), PriceTick);

            MPTriggerPriceHighRange = RoundDown(MPLTP, PriceTick);
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Sell side, limit-first. With the same numbers the limit range is 204 to 215 and the trigger
    /// low is 200; a blank or out-of-range limit is replaced by the actual high, giving a trigger
    /// high of min(215 − 2, 204) = 204.
    /// </summary>
    public void ComputeSellSideLimitPrFirst(string LimitPrice)
    {
        try
        {
            double dblMPLimitPrice = Math.Max((MPLTP + (MPLTP * MPTrigLimitPerc)), (MPLTP + (MPLTP * MPLimitTrigPerc)));

            MPLimitPriceLowRange = RoundUp(Math.Min(Math.Max(
                dblMPLimitPrice, ActualLowPrice), ActualHighPrice), PriceTick);

            MPLimitPriceHighRange = RoundDown(ActualHighPrice, PriceTick);

            MPTriggerPriceLowRange = RoundUp(MPLTP, PriceTick);

            double dblMPLimitPricetemp = 0;
            double dblLimitOrgValue = 0;
            if (LimitPrice != "")
            {
                dblLimitOrgValue = Convert.ToDouble(LimitPrice);
            }
            else
            {
                dblLimitOrgValue = Double.NaN;
            }

            if (double.IsNaN(dblLimitOrgValue) || dblLimitOrgValue == 0 || (dblLimitOrgValue > MPLimitPriceHighRange || dblLimitOrgValue < MPLimitPriceLowRange))
            {
                dblMPLimitPricetemp = ActualHighPrice;
            }
            else
            {
                dblMPLimitPricetemp = dblLimitOrgValue;
            }


            MPTriggerPriceHighRange = Math.Min(dblMPLimitPricetemp - (MPLTP * MPTrigLimitPerc), (MPLTP + (MPLTP * MPLimitTrigPerc)));
            MPTriggerPriceHighRange = RoundDown(MPTriggerPriceHighRange, PriceTick);
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Marks the limit as entered first unless the trigger already is; both flags are plain fields,
    /// so the mark lasts only for the current request.
    /// </summary>
    public void ValidatePriceMarginPlusFlag()
    {
        if (TriggerPriceFlag == "1")
        {
        }
        else
        {
            LimitPriceFlag = "1";
        }
    }

    /// <summary>
    /// Mirror of ValidatePriceMarginPlusFlag for the trigger flag.
    /// </summary>
    public void ValidateTrigPriceMarginPlusFlag()
    {
        if (LimitPriceFlag == "1")
        {

        }
        else
        {
            TriggerPriceFlag = "1";
        }
    }



    protected void rblLBS_SelectedindexChange(object sender, EventArgs e)
    {

        try
        {

            // After a side change on mobile or tablet, margin-plus picks the disclaimer for the
            // new side, forces SL and recomputes the bands for the current scrip; other products
            // restore the order type and reapply the commodity rules.
            if (bMobileDevice || bTabletDevice)
            {
                if (selProdType.SelectedValue == "MP")
                {

                    // Unlike the other handlers, the buy test here looks only at the radio index
                    // and the checkbox.
                    if (rblBS.SelectedIndex == 0 || chkBS.Checked == false)
                    {
                        if (strMarginPlusBuyDislaimer.Length != 0)
                        {
                            imgMP.Attributes.Add("Style", "display:inline");
                            imgMP.ToolTip = hidMarginplusBuyDisclaimer.Value;
                        }
                        else
                        {
                            imgMP.Attributes.Add("Style", "display:none");
                        }
                    }
                    else if (strMarginPlusSellDislaimer.Length != 0)
                    {
                        imgMP.ToolTip = hidMarginplusSellDisclaimer.Value;
                        imgMP.Attributes.Add("Style", "display:inline");
                    }
                    else
                        imgMP.Attributes.Add("Style", "display:none");

                    rblOrdType.SelectedIndex = 1;
                    rblOrdType.Enabled = false;
                    txtTrigPrice.Disabled = false;

                    string strInstName = cboInstName.Items[cboInstName.SelectedIndex].Text;
                    string strSym = txtSymbol.Text.ToUpper().Trim();
                    string strExp = txtExpDate.Value.ToUpper().Trim();
                    string strStk = txtStrPrice.Value.ToUpper().Trim();
                    string strTok = hidToken.Value;
                    string strOption = txtOptType.Value.ToUpper().Trim();
                    string strSeri = txtSeries.Value.ToUpper().Trim();
                    string strMrkID = CommonMethods.GetMarketSegmentID(selEx.Items[selEx.SelectedIndex].Text, cboInstName.Items[cboInstName.SelectedIndex].Text);

                    string strDecLoc1 = hidDCLoc.Value;
                    OrderEntry objMPOrderEntry = new OrderEntry();
                    string margindata = objMPOrderEntry.FetchMarginPlusParams(strTok, strMrkID, strInstName, strSym, strSeri, strExp, strStk, strOption, objUser.UserInfo.OMConString, objUser.UserInfo.OFConString, strDecLoc1, "MP", true, "", false);
                    MarginPlusDataRetrieved(margindata);
                }
                else
                {
                    FTWebLiteralLTP.Text = "";
                    FTWebLiteralLPR.Text = "";
                    FTWebLiteralTPR.Text = "";
                    rblOrdType.Enabled = true;
                    imgMP.Attributes.Add("Style", "display:none");
                    EnableDisableForComdtyFlds(cboInstName.Items[cboInstName.SelectedIndex].Text);
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "rblLBS_SelectedindexChange", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Initial values make MarginPlusDataRetrieved compute from the limit whenever its
    /// trigger-first test fails; the ViewState copies written later are not read back into these
    /// fields.
    /// </summary>
    private string LimitPriceFlag = "1";
    private string TriggerPriceFlag = "0";





    protected void txtPriceChange(object sender, EventArgs e)
    {

        try
        {
            // On mobile or tablet a price change recomputes the margin-plus bands with the typed
            // price, first resolving the scrip from the database when no token is known; for other
            // products it restores the order type and, on the exchange that uses yield, recomputes
            // the yield.
            if (bMobileDevice || bTabletDevice)
            {
                string strExch = selEx.Items[selEx.SelectedIndex].Text;
                DataSet dsTemp = new DataSet();
                if (selProdType.SelectedValue == "MP")
                {

                    imgMP.Attributes.Add("Style", "display:inline");
                    if (txtOrdSide.Value == "BUY" || rblBS.SelectedValue == "1" || selOrder.SelectedIndex == 0 || chkBS.Checked == false)
                    {
                        if (strMarginPlusBuyDislaimer.Length != 0)
                        {
                            imgMP.ToolTip = hidMarginplusBuyDisclaimer.Value;
                        }
                        else
                        {
                            imgMP.Attributes.Add("Style", "display:none");
                        }
                    }
                    else if (strMarginPlusSellDislaimer.Length != 0)
                        imgMP.ToolTip = hidMarginplusSellDisclaimer.Value;
                    else
                        imgMP.Attributes.Add("Style", "display:none");


                    string strInstName = cboInstName.Items[cboInstName.SelectedIndex].Text;
                    string strSym = txtSymbol.Text.ToUpper().Trim();
                    string strExp = txtExpDate.Value.ToUpper().Trim();
                    string strStk = txtStrPrice.Value.ToUpper().Trim();
                    string strMrkID = CommonMethods.GetMarketSegmentID(selEx.Items[selEx.SelectedIndex].Text, cboInstName.Items[cboInstName.SelectedIndex].Text);
                    string strTok = hidToken.Value;

                    if (strTok == "")
                    {
                        // Tables 0 and 4 to 9 must each have a row; an empty one throws, and the
                        // catch logs it before any parameter fetch.
                        dsTemp = ExchangeManager.GetScripDetailsForLBS(objUser.UserInfo.OMConString, strMrkID, "", strSym, strExp, strStk, "850");
                        txtSeries.Value = dsTemp.Tables[0].Rows[0][0].ToString().Trim();
                        if (dsTemp.Tables[1].Rows.Count > 0)
                        {
                            txtExpDate.Value = dsTemp.Tables[1].Rows[0][0].ToString();
                        }
                        if (dsTemp.Tables[2].Rows.Count > 0)
                        {
                            txtStrPrice.Value = dsTemp.Tables[2].Rows[0][0].ToString();
                        }
                        if (dsTemp.Tables[3].Rows.Count > 0)
                        {
                            txtOptType.Value = dsTemp.Tables[3].Rows[0][0].ToString();
                        }

                        txtSymbol.Text = dsTemp.Tables[4].Rows[0][0].ToString();
                        hidToken.Value = dsTemp.Tables[5].Rows[0][0].ToString().Trim();
                        hidDCLoc.Value = dsTemp.Tables[6].Rows[0][0].ToString().Trim();
                        hidMktLot.Value = dsTemp.Tables[7].Rows[0][0].ToString().Trim();
                        hidPriceTick.Value = dsTemp.Tables[8].Rows[0][0].ToString().Trim();
                        // Table 9 fills both the SPOS and the pre-open hidden fields.
                        hidSPOS.Value = dsTemp.Tables[9].Rows[0][0].ToString().Trim();
                        hidPreOpen.Value = dsTemp.Tables[9].Rows[0][0].ToString().Trim();

                        // The locals are refreshed so the fetch below uses the resolved symbol,
                        // expiry and strike.
                        strSym = txtSymbol.Text.ToUpper().Trim();
                        strExp = txtExpDate.Value.ToUpper().Trim();
                        strStk = txtStrPrice.Value.ToUpper().Trim();
                    }

                    string strOption = txtOptType.Value.ToUpper().Trim();
                    string strSeri = txtSeries.Value.ToUpper().Trim();
                    strTok = hidToken.Value;
                    string strDecLoc1 = hidDCLoc.Value;
                    OrderEntry objMPOrderEntry = new OrderEntry();
                    string margindata = objMPOrderEntry.FetchMarginPlusParams(strTok, strMrkID, strInstName, strSym, strSeri, strExp, strStk, strOption, objUser.UserInfo.OMConString, objUser.UserInfo.OFConString, strDecLoc1, "MP", true, "", false);
                    MarginPlusDataRetrieved(margindata);


                }
                else
                {
                    FTWebLiteralLTP.Text = "";
                    FTWebLiteralLPR.Text = "";
                    FTWebLiteralTPR.Text = "";
                    if (bTabletDevice)
                    {
                        selOrdType.Disabled = false;
                    }
                    else
                    {
                        rblOrdType.Enabled = true;
                    }


                    imgMP.Attributes.Add("Style", "display:none");

                    if (strExch == "MSE-FIM")
                    {
                        if ((txtPrice.Text != ""))
                        {
                            // The yield parameters come from ViewState, saved by
                            // PopulateOrderEntry; the result is shown in fixed-point "F" format,
                            // and a blank price clears the yield.
                            txtYield.Text = ComputeYield(Convert.ToDouble(txtPrice.Text.Trim()), (Dictionary<string, int>)ViewState["YieldParameters"]).ToString("F");
                        }
                        else
                        {
                            txtYield.Text = "";
                        }
                    }

                }
            
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("OrderEntryUC", "txtPriceChange", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }



    protected void txtSymbol_TextChanged(object sender, EventArgs e)
    {
        // On mobile or tablet with margin-plus selected and no token, a symbol change runs the
        // lookup with manual "1" and page flag 8; with a token, manual is set to "0". Other
        // products only reapply the commodity rules.
        if (bMobileDevice || bTabletDevice)
        {
            if (selProdType.SelectedValue == "MP")
            {
                if (hidToken.Value.Length == 0)
                {
                    OrderBookFlagPage = 8;

                    OrderEntry objOrderEntry = new OrderEntry();

                    manual = "1";
                    string symbolLookUpResponse = objOrderEntry.ProcessSymbolLookUpRequest(this.formOrderString(), FT.SessionManager.GetLoggedinUser);
                    char[] cSplitChar = { '|' };
                    string[] symbolLookUpResponseParts = symbolLookUpResponse.Split(cSplitChar);
                    string strMessage = "";

                    if (symbolLookUpResponseParts[0] == "1")
                    {
                        strMessage = symbolLookUpResponseParts[1];
                    }
                    else
                    {
                        PopulateOrderEntry(symbolLookUpResponseParts[1]);
                    }
                }
                else
                    manual = "0";
            }
            else
            {
                EnableDisableForComdtyFlds(cboInstName.Items[cboInstName.SelectedIndex].Text);
            }
        }
    }






    protected void selEx_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebinds all lists filtered by the chosen exchange text, selects the first exchange item,
        // resets visibility, then applies the instrument-specific hiding for the new selection.
        PopulateExInstProdTypeValdforMobile(selEx.Items[selEx.SelectedIndex].Text, "", "");
        selEx.SelectedIndex = 0;
        EnableDisableControls();
        EnableDisableControls(selEx.Items[selEx.SelectedIndex].Text, cboInstName.Value);
        // With SL selected, disclosed quantity is cleared and locked on the two listed exchanges,
        // and unlocked elsewhere.
        if (rblOrdType.SelectedIndex == 1)
        {
            if (txtExch.Value == "NSE" || selEx.Items[selEx.SelectedIndex].Text == "NSE" || txtExch.Value == "NSECDS" || selEx.Items[selEx.SelectedIndex].Text == "NSECDS")
            {
                txtDiscQty.Value = "";
                txtDiscQty.Disabled = true;
            }
            else
            {
                txtDiscQty.Disabled = false;
            }
        }
    }

    /// <summary>
    /// Delegates to a new MCXSXFIM instance on each call, passing the price and yield parameters
    /// unchanged.
    /// </summary>
    private double ComputeYield(double price, Dictionary<string, int> dMSXFIMYieldParameters)
    {
        MCXSXFIM obj = new MCXSXFIM();
        return obj.ComputeYield(price, dMSXFIMYieldParameters);
    }
}
